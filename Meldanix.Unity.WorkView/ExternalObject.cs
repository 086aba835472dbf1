using System;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a WorkView external table object, which is a record of data in an external table.
    /// </summary>
    public class ExternalObject : UnityObject
    {
        /// <summary>
        /// Gets a collection of attribute values for the object.
        /// </summary>
        /// <value>The attribute values.</value>
        public AttributeValueList AttributeValues { get; } = new AttributeValueList();

        /// <summary>
        /// Gets the class for the external object.
        /// </summary>
        /// <value>The class.</value>
        public Class Class { get; }

        /// <summary>
        /// Gets or sets the ID of the external object.
        /// </summary>
        /// <value>The ID.</value>
        public long ID { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalObject"/> class.
        /// </summary>
        /// <param name="app">The application.</param>
        /// <param name="wvClass">The class.</param>
        /// <param name="id">The id.</param>
        internal ExternalObject(Meldanix.Unity.Application app, Class wvClass, long id) : base(app)
        {
            // A null wvClass is not rejected here; the name and ID overloads dereference Class, so
            // they would throw a NullReferenceException later.
            ID = id;
            Class = wvClass;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalObject"/> class.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="wvClass">The class.</param>
        /// <param name="id">The id.</param>
        /// <param name="values">The values.</param>
        internal ExternalObject(Meldanix.Unity.Application app, Class wvClass, long id, AttributeValueList values) : this(app, wvClass, id)
        {
            // This replaces the empty list built by the property initializer, so the caller's list
            // is used directly and later sets and clears change it.
            AttributeValues = values;
        }

        /// <summary>
        /// Clears the attribute value from the external object so that it is not modified when the external object is saved.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        public void ClearAttributeValue(string attributeName)
        {
            // Find is not checked here. When no attribute has this name, the result goes on to the
            // overload below, which throws for a null attribute.
            var attr = Class.Attributes.Find(attributeName);
            ClearAttributeValue(attr);
        }

        /// <summary>
        /// Clears the attribute value from the external object so that it isn't modified when the external object is saved.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        public void ClearAttributeValue(Attribute attribute)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            // The lookup is by attribute ID. When the object holds no value for this attribute,
            // nothing happens and no error is raised.
            var attributeValue = AttributeValues.Find(attribute.ID);
            if (attributeValue != null)
            {
                AttributeValues.Remove(attributeValue);
            }
        }

        /// <summary>
        /// Sets the attribute value.  Since the attribute is not of type Integer, Currency, Boolean, DateTime, Date, or Float,
        /// the value may be set to anything.  However, a Document type will be treated as an Integer.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void SetAttributeValue(string attributeName, string value)
        {
            var attr = Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.  Since the attribute is not of type Integer, Currency, Boolean, DateTime, Date, or Float,
        /// the value may be set to anything.  However, a Document type will be treated as an Integer.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="Meldanix.Unity.ArgumentNullException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value is not of the correct type: ({0}).</exception>
        public void SetAttributeValue(Attribute attribute, string value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            var attrType = attribute.AttributeType;
            // Only string-like types pass this check. Document is rejected here, so a document
            // value has to go through the long overload.
            if (attrType != AttributeType.Alphanumeric && 
                attrType != AttributeType.Text && 
                attrType != AttributeType.FormattedText)
            {
                throw new System.InvalidOperationException(string.Format("Attribute value is not of the correct type: ({0}).", attrType));
            }

            // The existing value is found by attribute name, while the Boolean and Float overloads
            // find it by ID. Renaming either key changes which entry is updated.
            var attrValue = AttributeValues.Find(attribute.Name);
            if (attrValue == null)
            {
                // For FormattedText, addAttributeValue has no matching case and falls through to
                // its default, which assigns the generic Value.
                addAttributeValue(attribute, value);
            }
            else
            {
                // An existing entry is always written through AlphanumericValue, even when the
                // attribute is Text or FormattedText.
                attrValue.AlphanumericValue = value;
            }
        }

        /// <summary>
        /// Sets the attribute value.  Since the attribute is not of type Alphanumeric, Currency, Boolean, DateTime, Date, or Float,
        /// and the data is not stored in the database as an internal number, then the value is stored as a BigInteger.  Documents
        /// are internally numeric, so they should be set using a BigInteger.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void SetAttributeValue(string attributeName, long value)
        {
            var attr = Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.  Since the attribute is not of type Alphanumeric, Currency, Boolean, DateTime, Date, or Float,
        /// and the data is not stored in the database as an internal number, then the value is stored as a BigInteger.  Documents
        /// are internally numeric, so they should be set using a BigInteger.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="Meldanix.Unity.ArgumentNullException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">
        /// Attribute Type is not one of Integer, Relation, or Document.
        /// </exception>
        public void SetAttributeValue(Attribute attribute, long value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            // Document is accepted here because documents are stored as numeric IDs.
            if (attribute.AttributeType != AttributeType.Integer && attribute.AttributeType != AttributeType.Relation && attribute.AttributeType != AttributeType.Document)
            {
                // A wrong type raises the ArgumentExceptions.Custom result, not the
                // InvalidOperationException named in the remarks above.
                throw ArgumentExceptions.Custom("attribute", string.Format("Attribute value is not of {0} type.", attribute.AttributeType));
            }

            var attrValue = AttributeValues.Find(attribute.Name);
            if (attrValue == null)
            {
                // A new Document value is stored by addAttributeValue in its Document case,
                // through Convert.ToInt64.
                addAttributeValue(attribute, value);
            }
            else
            {
                switch (attribute.AttributeType)
                {
                    case AttributeType.Integer:
                        attrValue.IntegerValue = value;
                        break;
                    case AttributeType.Relation:
                        attrValue.RelationshipValue = value;
                        break;
                    case AttributeType.Document:
                        attrValue.DocumentValue = value;
                        break;
                    default:
                        // This is unreachable while the type check above allows only Integer,
                        // Relation and Document. Widening that check means adding a case here.
                        throw new System.NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void SetAttributeValue(string attributeName, decimal value)
        {
            var attr = Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="Meldanix.Unity.ArgumentNullException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when attribute value is not of Currency or Decimal type.</exception>
        public void SetAttributeValue(Attribute attribute, decimal value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            if (attribute.AttributeType != AttributeType.Currency && attribute.AttributeType != AttributeType.Decimal)
            {
                throw new System.InvalidOperationException("Attribute value is not of Currency or Decimal type.");
            }

            var attrValue = AttributeValues.Find(attribute.Name);
            if (attrValue == null)
            {
                // A new value goes to the Currency or Decimal field according to the attribute
                // type, through Convert.ToDecimal.
                addAttributeValue(attribute, value);
            }
            else if (attribute.AttributeType == AttributeType.Currency)
            {
                attrValue.CurrencyValue = value;
            }
            else
            {
                attrValue.DecimalValue = value;
            }
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void SetAttributeValue(string attributeName, DateTime value)
        {
            var attr = Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="Meldanix.Unity.ArgumentNullException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value type is not of type.</exception>
        public void SetAttributeValue(Attribute attribute, DateTime value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            // Both Date and DateTime accept a DateTime value. For Date, the time of day is removed
            // when the value is stored.
            if (attribute.AttributeType != AttributeType.DateTime && attribute.AttributeType != AttributeType.Date)
            {
                throw new System.InvalidOperationException("Attribute value type is not of type: " + attribute.AttributeType);
            }

            var attrValue = AttributeValues.Find(attribute.Name);
            if (attrValue == null)
            {
                addAttributeValue(attribute, value);
            }
            else
            {
                switch (attribute.AttributeType)
                {
                    case AttributeType.Date:
                        // Only the date part is kept. For example, 2020-03-05 14:30 is stored as
                        // 2020-03-05 00:00.
                        attrValue.DateValue = value.Date;
                        break;
                    case AttributeType.DateTime:
                        attrValue.DateTimeValue = value;
                        break;
                    default:
                        throw new System.InvalidOperationException("Invalid Date Case");
                }
            }
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void SetAttributeValue(string attributeName, bool value)
        {
            var attr = Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="Meldanix.Unity.ArgumentNullException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value is not of Boolean type.</exception>
        public void SetAttributeValue(Attribute attribute, bool value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            if (attribute.AttributeType != AttributeType.Boolean)
            {
                throw new System.InvalidOperationException("Attribute value is not of Boolean type.");
            }

            var attrValue = AttributeValues.Find(attribute.ID);
            if (attrValue == null)
            {
                addAttributeValue(attribute, value);
            }
            else
            {
                attrValue.BooleanValue = value;
            }
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void SetAttributeValue(string attributeName, double value)
        {
            var attr = Class.Attributes.Find(attributeName);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="Meldanix.Unity.ArgumentNullException">Thrown when attribute is null.</exception>
        /// <exception cref="System.InvalidOperationException">Attribute value is not of Floating Point type.</exception>
        public void SetAttributeValue(Attribute attribute, double value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            if (attribute.AttributeType != AttributeType.Float)
            {
                throw new System.InvalidOperationException("Attribute value is not of Floating Point type.");
            }

            var attrValue = AttributeValues.Find(attribute.ID);
            if (attrValue == null)
            {
                addAttributeValue(attribute, value);
            }
            else
            {
                attrValue.FloatingPointValue = value;
            }
        }

        /// <summary>
        /// Sets the attribute value.  Since the attribute is not of type Integer, Currency, Boolean, DateTime, Date, or Float,
        /// the value may be set to anything.  However, a Document type will be treated as an Integer.
        /// </summary>
        /// <param name="attributeID">The attribute ID.</param>
        /// <param name="value">The value.</param>
        internal void SetAttributeValue(long attributeID, string value)
        {
            var attr = Class.Attributes.Find(attributeID);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.  Since the attribute is not of type Alphanumeric, Currency, Boolean, DateTime, Date, or Float,
        /// and the data is not stored in the database as an internal number, then the value is stored as a BigInteger.  Documents
        /// are internally numeric, so they should be set using a BigInteger.
        /// </summary>
        /// <param name="attributeID">The attribute ID.</param>
        /// <param name="value">The value.</param>
        internal void SetAttributeValue(long attributeID, long value)
        {
            var attr = Class.Attributes.Find(attributeID);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attributeID">The attribute ID.</param>
        /// <param name="value">The value.</param>
        internal void SetAttributeValue(long attributeID, decimal value)
        {
            var attr = Class.Attributes.Find(attributeID);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attributeID">The attribute ID.</param>
        /// <param name="value">The value.</param>
        internal void SetAttributeValue(long attributeID, DateTime value)
        {
            var attr = Class.Attributes.Find(attributeID);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attributeID">The attribute ID.</param>
        /// <param name="value">The value.</param>
        internal void SetAttributeValue(long attributeID, bool value)
        {
            var attr = Class.Attributes.Find(attributeID);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name="attributeID">The attribute ID.</param>
        /// <param name="value">The value.</param>
        internal void SetAttributeValue(long attributeID, double value)
        {
            var attr = Class.Attributes.Find(attributeID);
            SetAttributeValue(attr, value);
        }

        /// <summary>
        /// This always appends a new entry. Callers first check the list so that one attribute does
        /// not get two entries.
        /// </summary>
        private void addAttributeValue(Attribute attribute, object value)
        {
            if (attribute == null)
            {
                throw ArgumentExceptions.ObjectNull("attribute");
            }

            var newValue = new AttributeValue(Application, attribute);
            var type = attribute.AttributeType;
            switch (type)
            {
                case AttributeType.Alphanumeric:
                case AttributeType.Text:
                case AttributeType.ExternalTable:
                    // A non-string value becomes null here rather than throwing, because of the
                    // "as" cast.
                    newValue.AlphanumericValue = value as string;
                    break;
                case AttributeType.Integer:
                    // The Convert calls throw InvalidCastException or FormatException when a value
                    // cannot be converted to the target type.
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
                case AttributeType.Document:
                    newValue.DocumentValue = System.Convert.ToInt64(value);
                    break;
                default:
                    // Types with no case of their own, such as FormattedText, end up
                    // here, so non-string values are stored as null.
                    newValue.Value = value as string;
                    break;
            }
            // The entry is added straight to AttributeValues, so it becomes visible at once to
            // readers of that property.
            AttributeValues.Add(newValue);
        }
    }

    /// <summary>
    /// Represents a list of external objects.
    /// </summary>
    public class ExternalObjectList : IndexedList<ExternalObject>
    {
        /// <summary>
        /// Adds the specified external object.
        /// </summary>
        /// <param name="externalObject">The external object.</param>
        public void Add(ExternalObject externalObject)
        {
            base.Add(externalObject);
        }
    }
}
