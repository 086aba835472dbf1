using System;
using System.Runtime.InteropServices;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// WorkView object doc.
    /// </summary>
    public sealed class OpenObject : BaseObject
    {
        private readonly Object _wvObject;

        /// <summary>
        /// Changes are held in this list separately from the loaded values. AttributeValues does
        /// not reflect them.
        /// </summary>
        private readonly AttributeValueList _wvModifiedAttributeValues = new AttributeValueList();

        /// <summary>
        /// Gets the complete set of attribute values for the object.
        /// </summary>
        /// <value>The attribute values.</value>
        /// <remarks>
        /// In WorkView, the term "attribute" in general means a data element without any actual
        /// data values. The term "attribute value" is a single data value associated with an
        /// attribute. This list allows you to retrieve the full set of available values for the
        /// object's fields.
        /// </remarks>
        public AttributeValueList AttributeValues
        {
            // This returns the wrapped object's values, and the pending changes are not merged in.
            // It throws when built through the app-only constructor, because _wvObject is then
            // null.
            get { return _wvObject.AttributeValues; }
        }

        /// <summary>
        /// Gets the class of the object. See the class for additional informative properties on the object.
        /// </summary>
        /// <value>The class.</value>
        public Class Class
        {
            get { return _wvObject.Class; }
        }

        /// <summary>
        /// _wvObject stays null here, so every member that reads it throws until an instance made
        /// with wvObject is used.
        /// </summary>
        internal OpenObject(Meldanix.Unity.Application app) : base(app) { }

        internal OpenObject(Meldanix.Unity.Application app, Object wvObject) : base(app, wvObject)
        {
            _wvObject = wvObject;
        }

        /// <summary>
        /// Gets the related object specified by a relationship in the dotted address from this object.
        /// </summary>
        /// <param name="dottedAddress">The dotted address.</param>
        /// <returns>The related object.</returns>
        public Object GetRelatedObject(string dottedAddress)
        {
            return _wvObject.GetRelatedObject(dottedAddress);
        }

        /// <summary>
        /// Adds the attribute value.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Thrown when attribute is null.</exception>
        private void addAttributeValue(Attribute attribute, AttributeType type, object value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            var newValue = new AttributeValue(Application, attribute);
            switch (type)
            {
                case AttributeType.Alphanumeric:
                case AttributeType.Text:
                case AttributeType.ExternalTable:
                // Unlike ExternalObject, EncryptedAlphanumeric is stored as a string here.
                case AttributeType.EncryptedAlphanumeric:
                    newValue.AlphanumericValue = value as string;
                    break;
                case AttributeType.Integer:
                    newValue.IntegerValue = System.Convert.ToInt64(value);
                    break;
                case AttributeType.DateTime:
                    newValue.DateTimeValue = System.Convert.ToDateTime(value);
                    break;
                case AttributeType.Date:
                    newValue.DateValue = System.Convert.ToDateTime(value).Date;
                    break;
                case AttributeType.Currency:
                    newValue.CurrencyValue = System.Convert.ToDecimal(value);
                    break;
                case AttributeType.Boolean:
                    newValue.BooleanValue = System.Convert.ToBoolean(value);
                    break;
                case AttributeType.Float:
                    newValue.FloatingPointValue = System.Convert.ToDouble(value);
                    break;
                case AttributeType.Decimal:
                    newValue.DecimalValue = System.Convert.ToDecimal(value);
                    break;
                case AttributeType.Relation:
                    newValue.RelationshipValue = System.Convert.ToInt64(value);
                    break;
                default:
                    // FormattedText has no case of its own and lands here, so it is stored through
                    // the generic Value.
                    newValue.Value = value as string;
                    break;
            }
            // New values go only to the modified list. The loaded AttributeValues is never changed
            // by the setters.
            _wvModifiedAttributeValues.Add(newValue);
        }
        #region SetAttribute...

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="value">The value.</param>
        private void SetAttributeValue(string attributeName, string value)
        {
            // Null or empty names are rejected before lookup. An unknown name still yields null
            // and is rejected by the Attribute overload.
            if (string.IsNullOrEmpty(attributeName))
            {
                throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);
            }

            var attr = _wvObject.Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value is not of the correct type: ({0}).</exception>
        private void SetAttributeValue(Attribute attribute, string value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            var attrType = attribute.AttributeType;
            if (attrType != AttributeType.Alphanumeric && attrType != AttributeType.Text
                && attrType != AttributeType.FormattedText 
                && attrType != AttributeType.EncryptedAlphanumeric)
            {
                throw new System.InvalidOperationException(string.Format("Attribute value is not of the correct type: ({0}).", attrType));
            }

            // The search is by ID in the modified list only, so setting a value twice updates the
            // pending entry instead of adding a second one.
            var newAttrValue = _wvModifiedAttributeValues.Find(attribute.ID);
            switch (attrType)
            {
                case AttributeType.Alphanumeric:
                    if (newAttrValue == null)
                    {
                        addAttributeValue(attribute, attrType, value);
                    }
                    else
                    {
                        newAttrValue.AlphanumericValue = value;
                    }
                    break;
                case AttributeType.Text:
                    if (newAttrValue == null)
                    {
                        addAttributeValue(attribute, attrType, value);
                    }
                    else
                    {
                        newAttrValue.TextValue = value;
                    }
                    break;
                case AttributeType.FormattedText:
                    if (newAttrValue == null)
                    {
                        addAttributeValue(attribute, attrType, value);
                    }
                    else
                    {
                        newAttrValue.FormattedTextValue = value;
                    }
                    break;
                case AttributeType.EncryptedAlphanumeric:
                    if (newAttrValue == null)
                    {
                        addAttributeValue(attribute, attrType, value);
                    }
                    else
                    {
                        newAttrValue.EncryptedAlphanumericValue = value;
                    }
                    break;
                default:
                    throw new NotImplementedException();      
            }
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="value">The value.</param>
        private void SetAttributeValue(string attributeName, long value)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);
            }

            var attr = _wvObject.Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value is not of the correct type: ({0}).</exception>
        private void SetAttributeValue(Attribute attribute, long value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            // Unlike ExternalObject, Document is not accepted for long values here.
            if (attribute.AttributeType != AttributeType.Integer && attribute.AttributeType != AttributeType.Relation)
            {
                throw ArgumentExceptions.Custom("attribute", string.Format("Attribute value is not of {0} type.", attribute.AttributeType));
            }

            var newAttrValue = _wvModifiedAttributeValues.Find(attribute.ID);
            if (newAttrValue == null)
            {
                addAttributeValue(attribute, attribute.AttributeType, value);
            }
            else
            {
                // A Relation fills RelationshipValue, as a first set does; an Integer fills
                // IntegerValue.
                if (attribute.AttributeType == AttributeType.Relation)
                {
                    _wvModifiedAttributeValues.Find(attribute.ID).RelationshipValue = value;
                }
                else
                {
                    _wvModifiedAttributeValues.Find(attribute.ID).IntegerValue = value;
                }
            }
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="value">The value.</param>
        private void SetAttributeValue(string attributeName, decimal value)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);
            }

            var attr = _wvObject.Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value is not of the correct type: ({0}).</exception>
        private void SetAttributeValue(Attribute attribute, decimal value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            if (attribute.AttributeType != AttributeType.Currency && attribute.AttributeType != AttributeType.Decimal)
            {
                throw new System.InvalidOperationException("Attribute value is not of Currency or Decimal type.");
            }

            var newAttrValue = _wvModifiedAttributeValues.Find(attribute.ID);
            if (newAttrValue == null)
            {
                addAttributeValue(attribute, attribute.AttributeType, value);
            }
            else if (attribute.AttributeType == AttributeType.Currency)
            {
                _wvModifiedAttributeValues.Find(attribute.ID).CurrencyValue = value;
            }
            else
            {
                _wvModifiedAttributeValues.Find(attribute.ID).DecimalValue = value;
            }
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="value">The value.</param>
        private void SetAttributeValue(string attributeName, DateTime value)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);
            }

            var attr = _wvObject.Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value type is not of type.</exception>
        private void SetAttributeValue(Attribute attribute, DateTime value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            if (attribute.AttributeType != AttributeType.DateTime && attribute.AttributeType != AttributeType.Date)
            {
                throw new System.InvalidOperationException("Attribute value type is not of type: " + attribute.AttributeType);
            }

            var newAttrValue = _wvModifiedAttributeValues.Find(attribute.ID);
            if (newAttrValue == null)
            {
                addAttributeValue(attribute, attribute.AttributeType, value);
            }
            else
            {
                switch (attribute.AttributeType)
                {
                    case AttributeType.Date:
                        // Unlike ExternalObject, the time part is not removed on update, although
                        // a first insert through addAttributeValue does remove it.
                        _wvModifiedAttributeValues.Find(attribute.ID).DateValue = value;
                        break;
                    case AttributeType.DateTime:
                        _wvModifiedAttributeValues.Find(attribute.ID).DateTimeValue = value;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="value">The value.</param>
        private void SetAttributeValue(string attributeName, bool value)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);
            }

            var attr = _wvObject.Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value is not of Boolean type.</exception>
        private void SetAttributeValue(Attribute attribute, bool value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            if (attribute.AttributeType != AttributeType.Boolean)
            {
                throw new System.InvalidOperationException("Attribute value is not of Boolean type.");
            }

            var newAttrValue = _wvModifiedAttributeValues.Find(attribute.ID);
            if (newAttrValue == null)
            {
                addAttributeValue(attribute, attribute.AttributeType, value);
            }
            else
            {
                _wvModifiedAttributeValues.Find(attribute.ID).BooleanValue = value;
            }
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="value">The value.</param>
        private void SetAttributeValue(string attributeName, double value)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);
            }

            var attr = _wvObject.Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value of the given type. No validation is performed.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value is not of Floating Point type.</exception>
        private void SetAttributeValue(Attribute attribute, double value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            if (attribute.AttributeType != AttributeType.Float)
            {
                throw new System.InvalidOperationException("Attribute value is not of Floating Point type.");
            }

            var newAttrValue = _wvModifiedAttributeValues.Find(attribute.ID);
            if (newAttrValue == null)
            {
                addAttributeValue(attribute, attribute.AttributeType, value);
            }
            else
            {
                _wvModifiedAttributeValues.Find(attribute.ID).FloatingPointValue = value;
            }
        }
        #endregion
    }
}
