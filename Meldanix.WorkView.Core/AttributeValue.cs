/*
 * Builds typed attribute values. CreateAttributeValue picks the concrete class from the
 * attribute's type, attaches a text-table row id where the class takes one, and then sets the
 * first value through RawValue, which turns it into a string and parses it. The three shorter
 * overloads fill in a related id of 0 and a null culture, which the base constructor replaces with
 * the current culture. GetStockAttributeValueBy reads one property of an object and hands it to
 * the same factory with the object's session.
 */
using System;
using System.Globalization;
using Meldanix;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Makes the attribute value class that fits an attribute's type.
    /// </summary>
    public static class AttributeValue {
        public static IAttributeValue CreateAttributeValue(ISession session, IAttribute attribute, object value) {
            return CreateAttributeValue(session, attribute, value, 0L, null);
        }

        public static IAttributeValue CreateAttributeValue(ISession session, IAttribute attribute, object value, CultureInfo culture) {
            return CreateAttributeValue(session, attribute, value, 0L, culture);
        }

        public static IAttributeValue CreateAttributeValue(ISession session, IAttribute attribute, object value, long relatedId) {
            return CreateAttributeValue(session, attribute, value, relatedId, null);
        }

        /// <summary>
        /// Makes the value for the attribute's type and sets it from <paramref name="value"/>;
        /// for values kept in the separate text tables <paramref name="relatedId"/> is the id of
        /// their row.
        /// </summary>
        public static IAttributeValue CreateAttributeValue(ISession session, IAttribute attribute, object value, long relatedId, CultureInfo culture) {
            // Only the attribute is checked; the session is passed on and stored as given.
            Meldanix.Common.Guard.VerifyArgumentNotNull(attribute, nameof(attribute), null, Array.Empty<object>());

            IAttributeValue attrValue;
            // The attribute's type alone picks the class, except for Char, where the data length
            // decides between short and long text. ShortInt and LargeInt share one integer class,
            // whose Type reads back which of the two it was made for.
            switch (attribute.Type) {
                case AttributeType.ShortInt:
                case AttributeType.LargeInt:
                    attrValue = new AttributeValueInteger(session, attribute, culture);
                    break;
                case AttributeType.Currency:
                    attrValue = new AttributeValueCurrency(session, attribute, culture);
                    break;
                case AttributeType.Float:
                    attrValue = new AttributeValueFloat(session, attribute, culture);
                    break;
                case AttributeType.Date:
                    attrValue = new AttributeValueDate(session, attribute, culture);
                    break;
                case AttributeType.DateTime:
                    attrValue = new AttributeValueDateTime(session, attribute, culture);
                    break;
                case AttributeType.Char:
                    // Char attributes that the helper counts as long text go to the long
                    // alphanumeric class, which keeps its text under a related row id. The rest
                    // stay in the ordinary string class.
                    if (Meldanix.WorkView.Extensions.Extensions.IsLongTextAttribute(attribute.Type, attribute.DataLen))
                        attrValue = new AttributeValueLongAlphanumeric(session, attribute, culture);
                    else
                        attrValue = new AttributeValueString(session, attribute, culture);
                    break;
                case AttributeType.Text:
                    attrValue = new AttributeValueText(session, attribute, culture);
                    break;
                case AttributeType.Relation:
                    attrValue = new AttributeValueRelationship(session, attribute, culture);
                    break;
                case AttributeType.Boolean:
                    attrValue = new AttributeValueBoolean(session, attribute, culture);
                    break;
                case AttributeType.Document:
                    attrValue = new AttributeValueDocument(session, attribute, culture);
                    break;
                case AttributeType.FormattedText:
                    attrValue = new AttributeValueFormattedText(session, attribute, culture);
                    break;
                case AttributeType.Decimal:
                    attrValue = new AttributeValueDecimal(session, attribute, culture);
                    break;
                case AttributeType.EncryptedAlphanumeric:
                    attrValue = new AttributeValueEncryptedAlphanumeric(session, attribute, culture);
                    break;
                default:
                    // Any type without a case above ends here, so values of such a type cannot be
                    // made until a case is added.
                    throw new ArgumentException("Attribute '" + attribute.Name + "' (#" + attribute.ID + ") has no attribute value type for " + attribute.Type + ".", nameof(attribute));
            }

            // Only classes deriving from AttributeValueLongString take the row id. For every other
            // class, relatedId is ignored. The id is assigned before the value is set.
            AttributeValueLongString longString = attrValue as AttributeValueLongString;
            if (longString != null)
                longString.RelatedId = relatedId;

            // A null value skips parsing and leaves the type's default, such as null, or
            // DateTime.MinValue for dates. Any other object goes through RawValue, which in the
            // base class calls ToString and parses the text. Text the type cannot parse throws
            // InvalidAttributeValueException, e.g. "abc" for an integer attribute.
            if (value != null)
                attrValue.RawValue = value;
            return attrValue;
        }

        /// <summary>
        /// The value of a stock attribute (one kept on the object row itself, not in the class's
        /// attributes) for the object; a stock attribute the object row does not hold gives an
        /// empty value.
        /// </summary>
        public static IAttributeValue GetStockAttributeValueBy(IObject wvObject, IStockAttribute stockAttribute) {
            Meldanix.Common.Guard.VerifyArgumentNotNull(wvObject, nameof(wvObject), null, Array.Empty<object>());
            Meldanix.Common.Guard.VerifyArgumentNotNull(stockAttribute, nameof(stockAttribute), null, Array.Empty<object>());

            object value;
            // Several pairs of column ids read the same property (ObjectID and ID, Name and
            // RMObjectName, and so on), so either id of a pair gives the same value.
            switch (stockAttribute.ColumnID) {
                case StockAttributeID.ObjectID:
                case StockAttributeID.ID:
                    value = wvObject.ID;
                    break;
                case StockAttributeID.RMObjectName:
                case StockAttributeID.Name:
                    value = wvObject.Name;
                    break;
                case StockAttributeID.ParentObjectID:
                case StockAttributeID.ParentID:
                    value = wvObject.ParentObjectID;
                    break;
                case StockAttributeID.ClassID:
                    value = wvObject.ClassID;
                    break;
                case StockAttributeID.RMCreatedBy:
                case StockAttributeID.CreatedBy:
                    value = wvObject.CreatedBy;
                    break;
                case StockAttributeID.CreateDate:
                    value = wvObject.CreatedDate;
                    break;
                case StockAttributeID.WriteStatus:
                    value = wvObject.WriteStatus;
                    break;
                case StockAttributeID.StatusID:
                    value = wvObject.StatusID;
                    break;
                case StockAttributeID.RevisionDate:
                    value = wvObject.RevisionDate;
                    break;
                case StockAttributeID.RevisionBy:
                    value = wvObject.RevisionBy;
                    break;
                case StockAttributeID.ActiveStatus:
                    // Cast to long so the value's string form is a number when it is parsed.
                    value = (long)wvObject.ActiveStatus;
                    break;
                case StockAttributeID.InstitutionID:
                    value = wvObject.Institution;
                    break;
                case StockAttributeID.ClassName:
                    // An object with no class gives a null name and so an empty value.
                    value = wvObject.Class == null ? null : wvObject.Class.Name;
                    break;
                default:
                    // Ids with no case here give null, which leaves the created value at its
                    // default instead of throwing.
                    value = null;
                    break;
            }
            // The stock attribute's own type picks the class, with a related id of 0 and the
            // current culture.
            return CreateAttributeValue(wvObject.Session, stockAttribute, value);
        }
    }
}
