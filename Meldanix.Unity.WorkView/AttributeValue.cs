using System;
using Meldanix.Unity.Extensions;


namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents an attribute value of a WorkView object.
    /// </summary>
    public sealed class AttributeValue : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// The attribute is resolved lazily from AttributeID when this field is null.
        /// </summary>
        private Attribute _attribute;
        /// <summary>
        /// The raw value is rewritten on every read of Value and holds nothing between reads.
        /// </summary>
        private object _value;

        /// <summary>
        /// The ID used for indexing is the attribute's ID, not an ID of this value.
        /// </summary>
        long IIndexedByID.ID => AttributeID;

        /// <summary>
        /// Gets the alphanumeric value associated with this attribute. 
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Alphanumeric Value was not set.</exception>
        public string AlphanumericValue
        {
            get
            {
                // The type check comes before the value check, so reading a value of the wrong
                // type gives the type error.
                if (Attribute.AttributeType != AttributeType.Alphanumeric)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                // An empty string counts as set; only null is treated as missing.
                if (InternalStringValue == null)
                    throw new InvalidOperationException("Alphanumeric Value was not set.");
                return InternalStringValue;
            }
            // The four string kinds share one storage field, so setting one of them overwrites the
            // others.
            internal set => InternalStringValue = value;
        }

        /// <summary>
        /// Gets the attribute for which this attribute-value pair is defined.
        /// </summary>
        public Attribute Attribute
        {
            get
            {
                // The attribute is looked up once and then kept for later reads.
                if (_attribute == null)
                {
                    // If this lookup returns null, the field stays null, so the next read tries
                    // the lookup again.
                    _attribute = Application.WorkView.GetAttributeByID(AttributeID);
                }
                return _attribute;
            }
            // Setting the attribute does not change AttributeID, so the two can disagree.
            internal set => _attribute = value;
        }

        /// <summary>
        /// Gets the Boolean value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Boolean value was not set.</exception>
        public bool BooleanValue
        {
            get
            {
                if (Attribute.AttributeType != AttributeType.Boolean)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (!InternalBoolValue.HasValue)
                    throw new InvalidOperationException("Boolean value was not set.");
                // A value is known to be present here, so this conversion simply unwraps it.
                return Convert.ToBoolean(InternalBoolValue);
            }
            internal set => InternalBoolValue = value;
        }

        /// <summary>
        /// Gets the string representation of this currency.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Currency value was not set.</exception>
        public decimal CurrencyValue
        {
            get
            {
                // Currency and Decimal have separate fields, even though both hold decimal values.
                if (Attribute.AttributeType != AttributeType.Currency)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (!InternalCurrencyValue.HasValue)
                    throw new InvalidOperationException("Currency value was not set.");
                return InternalCurrencyValue.Value;
            }
            internal set => InternalCurrencyValue = value;
        }

        /// <summary>
        /// Gets the <see cref="System.DateTime"/> value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or DateTime value was not set.</exception>
        public DateTime DateTimeValue
        {
            get
            {
                // DateTime and Date have separate fields and separate getters.
                if (Attribute.AttributeType != AttributeType.DateTime)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (!InternalDateTimeValue.HasValue)
                    throw new InvalidOperationException("DateTime value was not set.");
                return InternalDateTimeValue.Value;
            }
            internal set => InternalDateTimeValue = value;
        }

        /// <summary>
        /// Gets the <see cref="System.DateTime"/> value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Date value was not set.</exception>
        public DateTime DateValue
        {
            get
            {
                if (Attribute.AttributeType != AttributeType.Date)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (!InternalDateValue.HasValue)
                    throw new InvalidOperationException("Date value was not set.");
                // The time part is dropped on read, so a stored 14:30 on a given day comes back as
                // midnight of that day.
                return InternalDateValue.Value.Date;
            }
            // The time part is kept in storage and only removed by the getter.
            internal set => InternalDateValue = value;
        }

        /// <summary>
        /// Gets the decimal value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Decimal value was not set.</exception>
        public decimal DecimalValue
        {
            get
            {
                // Decimal values are kept in their own field, apart from Currency.
                if (Attribute.AttributeType != AttributeType.Decimal)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (!InternalDecimalValue.HasValue)
                    throw new InvalidOperationException("Decimal value was not set.");
                return InternalDecimalValue.Value;
            }
            internal set => InternalDecimalValue = value;
        }

        /// <summary>
        /// Gets the document ID value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Document value was not set.</exception>
        public long DocumentValue
        {
            get
            {
                if (Attribute.AttributeType != AttributeType.Document)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                // The document value is a document ID, not a Document object.
                if (!InternalDocumentValue.HasValue)
                    throw new InvalidOperationException("Document value was not set.");
                return InternalDocumentValue.Value;
            }
            internal set => InternalDocumentValue = value;
        }

        /// <summary>
        /// Gets the alphanumeric value associated with this encrypted attribute. 
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Encrypted Alphanumeric Value was not set.</exception>
        public string EncryptedAlphanumericValue
        {
            get
            {
                // This shares its storage field with the other string types.
                if (Attribute.AttributeType != AttributeType.EncryptedAlphanumeric)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                // An empty string counts as set; only null is treated as missing.
                if (InternalStringValue == null)
                    throw new InvalidOperationException("Encrypted Alphanumeric value was not set.");
                return InternalStringValue;
            }
            // Setting this overwrites any alphanumeric, formatted or text value, because they
            // share one field.
            internal set => InternalStringValue = value;
        }

        /// <summary>
        /// Gets the Double value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Floating Point value was not set.</exception>
        public double FloatingPointValue
        {
            get
            {
                // The enum member is Float, but the value is stored as a double.
                if (Attribute.AttributeType != AttributeType.Float)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (!InternalFloatValue.HasValue)
                    throw new InvalidOperationException("FloatingPoint value was not set.");
                return InternalFloatValue.Value;
            }
            internal set => InternalFloatValue = value;
        }

        /// <summary>
        /// Gets the formatted text value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Formatted Text value was not set.</exception>
        public string FormattedTextValue
        {
            get
            {
                // Formatted text shares its storage with the other string types.
                if (Attribute.AttributeType != AttributeType.FormattedText)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (InternalStringValue == null)
                    throw new InvalidOperationException("FormattedText value was not set.");
                return InternalStringValue;
            }
            // Setting this overwrites the other string-typed values.
            internal set => InternalStringValue = value;
        }

        /// <summary>
        /// Gets a boolean whether the attribute value is set and has some value.
        /// </summary>
        /// <returns>
        /// False if the value is not set, otherwise true.
        /// </returns>
        public bool HasValue => determineIfThisHasValueSet();

        /// <summary>
        /// Gets the integer value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Integer value was not set.</exception>
        public long IntegerValue
        {
            get
            {
                // A long is returned, even though the type is called Integer.
                if (Attribute.AttributeType != AttributeType.Integer)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (!InternalIntegerValue.HasValue)
                    throw new InvalidOperationException("Integer value was not set.");
                return InternalIntegerValue.Value;
            }
            internal set => InternalIntegerValue = value;
        }

        /// <summary>
        /// Gets the relationship value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Relationship value was not set.</exception>
        public long RelationshipValue
        {
            get
            {
                // The relationship value is the ID of the related object.
                if (Attribute.AttributeType != AttributeType.Relation)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (!InternalRelationshipValue.HasValue)
                    throw new InvalidOperationException("Relationship value was not set.");
                return InternalRelationshipValue.Value;
            }
            internal set => InternalRelationshipValue = value;
        }

        /// <summary>
        /// Gets the text value associated with this attribute.
        /// </summary>
        /// <exception cref="InvalidOperationException">The keyword type is incompatible 
        /// with the desired value type or Text value was not set.</exception>
        public string TextValue
        {
            get
            {
                // Text also shares the single string field.
                if (Attribute.AttributeType != AttributeType.Text)
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                if (InternalStringValue == null)
                    throw new InvalidOperationException("Text value was not set.");
                return InternalStringValue;
            }
            // Setting this overwrites the other string-typed values.
            internal set => InternalStringValue = value;
        }

        /// <summary>
        /// The raw value of the attribute as could be one of several different types that are translated by the AttributeType property.
        /// </summary>
        public object Value
        {
            get
            {
                // Each read returns the field that matches the current type; nullable types come
                // back boxed, or as null when unset.
                switch (Attribute.AttributeType)
                {
                    case AttributeType.Alphanumeric:
                        _value = InternalStringValue;
                        break;
                    case AttributeType.Boolean:
                        _value = InternalBoolValue;
                        break;
                    case AttributeType.Date:
                    case AttributeType.DateTime:
                        // Only one branch of this test can match for each label, so a Date type
                        // returns the date field with its time part still in place.
                        _value = Attribute.AttributeType == AttributeType.Date ? (object)InternalDateValue : InternalDateTimeValue;
                        break;
                    case AttributeType.Relation:
                        _value = InternalRelationshipValue;
                        break;
                    case AttributeType.Integer:
                        _value = InternalIntegerValue;
                        break;
                    case AttributeType.Currency:
                        _value = InternalCurrencyValue;
                        break;
                    case AttributeType.Document:
                        _value = InternalDocumentValue;
                        break;
                    case AttributeType.Float:
                        _value = InternalFloatValue;
                        break;
                    case AttributeType.EncryptedAlphanumeric:
                        _value = InternalStringValue;
                        break;
                    case AttributeType.FormattedText:
                        _value = InternalStringValue;
                        break;
                    case AttributeType.Decimal:
                        _value = InternalDecimalValue;
                        break;
                    case AttributeType.Text:
                        _value = InternalStringValue;
                        break;
                    default:
                        // Any type not listed above throws, and so does ToString when a value is
                        // set.
                        throw new NotImplementedException();
                }
                return _value;
            }
            // The setter keeps only strings; a value of any other type is stored as null.
            internal set => InternalStringValue = value as string;
        }

        /// <summary>
        /// AttributeID is the key used both for the lazy Attribute lookup and for IIndexedByID.
        /// </summary>
        internal long AttributeID { get; set; }
        internal long ClassID { get; set; }

        internal bool? InternalBoolValue { get; set; }
        internal decimal? InternalCurrencyValue { get; set; }
        internal DateTime? InternalDateTimeValue { get; set; }
        internal DateTime? InternalDateValue { get; set; }
        internal decimal? InternalDecimalValue { get; set; }
        internal long? InternalDocumentValue { get; set; }
        internal double? InternalFloatValue { get; set; }
        internal long? InternalIntegerValue { get; set; }
        internal long? InternalRelationshipValue { get; set; }
        /// <summary>
        /// All four string-typed attributes are stored in this one field.
        /// </summary>
        internal string InternalStringValue { get; set; }

        /// <summary>
        /// Gets the name of this attribute.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// An object built this way must have AttributeID set before Attribute is read.
        /// </summary>
        internal AttributeValue(Unity.Application app) : base(app)
        {
        }

        /// <summary>
        /// A null attribute makes this constructor throw while reading attribute.ID.
        /// </summary>
        internal AttributeValue(Unity.Application app, Attribute attribute) : base(app)
        {
            _attribute = attribute;
            // Setting the ID here keeps it matched with the cached attribute from the start.
            AttributeID = attribute.ID;
            Name = attribute.Name;
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="Meldanix.Unity.WorkView.AttributeValue"/> object.
        /// </summary>
        /// <returns>
        /// A string that represents the current <see cref="Meldanix.Unity.WorkView.AttributeValue"/> object.
        /// </returns>
        public override string ToString()
        {
            // HasValue throws when the type is not set, so calling ToString on such a value throws
            // too.
            if (this.HasValue)
            {
                // Both date kinds use their typed getters, so Date shows the date at midnight.
                if (Attribute.AttributeType == AttributeType.DateTime)
                    return DateTimeValue.ToString();
                if (Attribute.AttributeType == AttributeType.Date)
                    return DateValue.ToString();
                // Other types use the raw value's default ToString, which depends on the current
                // culture.
                return Value.ToString();
            }
            // An unset value gives an empty string, never null.
            return string.Empty;
        }

        private bool determineIfThisHasValueSet()
        {
            // since alphanumeric and encrypted can have an empty value they need a special case
            switch (Attribute.AttributeType)
            {
                case AttributeType.Alphanumeric:
                case AttributeType.EncryptedAlphanumeric:
                case AttributeType.FormattedText:
                case AttributeType.Text:
                    // For string types, an empty string counts as set; only null means the value
                    // is missing.
                    return InternalStringValue != null;
                case AttributeType.Integer:
                    return InternalIntegerValue.HasValue;
                case AttributeType.DateTime:
                    return InternalDateTimeValue.HasValue;
                case AttributeType.Date:
                    return InternalDateValue.HasValue;
                case AttributeType.Currency:
                    return InternalCurrencyValue.HasValue;
                case AttributeType.Boolean:
                    return InternalBoolValue.HasValue;
                case AttributeType.Float:
                    return InternalFloatValue.HasValue;
                case AttributeType.Decimal:
                    return InternalDecimalValue.HasValue;
                case AttributeType.Relation:
                    return InternalRelationshipValue.HasValue;
                case AttributeType.Document:
                    return InternalDocumentValue.HasValue;
            }
            // Reaching this line means the type matched none of the cases above, so it is treated
            // as not set properly.
            throw new InvalidOperationException("The attribute type is not properly set");
        }
    }
}
