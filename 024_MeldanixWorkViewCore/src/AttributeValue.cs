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
            Meldanix.Common.Guard.VerifyArgumentNotNull(attribute, nameof(attribute), null, Array.Empty<object>());

            IAttributeValue attrValue;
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
                    throw new ArgumentException("Attribute '" + attribute.Name + "' (#" + attribute.ID + ") has no attribute value type for " + attribute.Type + ".", nameof(attribute));
            }

            AttributeValueLongString longString = attrValue as AttributeValueLongString;
            if (longString != null)
                longString.RelatedId = relatedId;

            if (value != null)
                attrValue.RawValue = value;
            return attrValue;
        }
    }
}
