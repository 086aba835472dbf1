using System;
using System.ComponentModel;

namespace Meldanix.Unity.UnityForm
{
    /// <summary>
    /// Base of all form fields; the typed value getters work only when the instance is a ValueField
    /// and otherwise throw NotSupportedException.
    /// </summary>
    public class Field : UnityObject, IIndexedByName
    {
        /// <summary>
        /// The alphabetic/text value of the Field. If the Field does not hold a text/alphnumeric value, throws InvalidOperationException.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.AlphaNumericValue.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlphaNumericValue
        {
            get { return getValueField().AlphaNumericValue; }
            internal set { _alphaNumericValue = value; }
        }
        protected string _alphaNumericValue;

        protected bool? _booleanValue;

        /// <summary>
        /// The Currency Format ID of the Field. If the Field does not hold a Currency value, throws InvalidOperationException.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.CurrencyFormatID.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long CurrencyFormatID
        {
            get { return getValueField().CurrencyFormatID; }
            internal set { _currencyFormatID = value; }
        }
        protected long? _currencyFormatID;

        /// <summary>
        /// The decimal value of the Field. If the Field does not hold a Currency value, throws InvalidOperationException.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.CurrencyValue.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public decimal CurrencyValue
        {
            get { return getValueField().CurrencyValue; }
            // CurrencyValue and Numeric20Value write the same decimal store, so setting one
            // changes the other.
            internal set { _decimalValue = value; }
        }

        /// <summary>
        /// The DateTime value of the Field. If the Field does not hold a Date value, throws InvalidOperationException.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.DateTimeValue.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DateTime DateTimeValue
        {
            get { return getValueField().DateTimeValue; }
            // Dates are stored as epoch values, so the setter converts rather than keeping the
            // DateTime.
            internal set { _dateTimeValue = Meldanix.Public.Utility.DateTimeToEpoch(value); }
        }
        protected long? _dateTimeValue;

        /// <summary>
        /// The Field Definition for this Field. You can get more information about this Field from the FieldDefinition object, such as the Field name, etc.
        /// </summary>
        public FieldDefinition FieldDefinition
        {
            get { return _fieldDefinition; }
            // Setting the definition also sets Name, which is the key used by name lookups; a null
            // definition leaves the old Name in place.
            internal set
            {
                _fieldDefinition = value;
                if (_fieldDefinition != null)
                {
                    Name = _fieldDefinition.Name;
                }
            }
        }
        protected FieldDefinition _fieldDefinition;

        /// <summary>
        /// The double value of the Field. If the Field does not hold a FloatingPoint value, throws InvalidOperationException.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.FloatingPointValue.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double FloatingPointValue
        {
            get { return getValueField().FloatingPointValue; }
            internal set { _floatingPointValue = value; }
        }
        protected double? _floatingPointValue;

        /// <summary>
        /// Checks if this is a blank field (does not contain a value). True if blank, false otherwise.
        /// If you call a getter and the Field is blank, InvalidOperationException will be thrown.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.IsEmpty.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEmpty
        {
            // Anything that is not a ValueField counts as empty, as does a ValueField with no
            // value object.
            get
            {
                var fieldImplementedAsValueField = this as ValueField;
                if (fieldImplementedAsValueField is null) return true;

                return (fieldImplementedAsValueField.getValueObject() is null);
            }
        }

        /// <summary>
        /// The Numeric20 (decimal) value of the Field. If the Field does not hold a Numeric20 value, throws InvalidOperationException.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.Numeric20Value.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public decimal Numeric20Value
        {
            get { return getValueField().Numeric20Value; }
            internal set { _decimalValue = value; }
        }
        protected decimal? _decimalValue;

        /// <summary>
        /// The Numeric9 value of the Field. If the Field does not hold a Numeric9 value, throws InvalidOperationException.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.Numeric9Value.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Numeric9Value
        {
            get { return getValueField().Numeric9Value; }
            internal set { _numeric9Value = value; }
        }
        protected long? _numeric9Value;

        /// <summary>
        /// Gets the value of this field as an object. You will need to cast to the desired data type. If the Field is blank throws InvalidOperation exception.
        /// </summary>
        [Obsolete("Please use ValueFieldDefinition.Value.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Value
        {
            get
            {
                var convertedValueFieldObject = getValueField().getValueObject();
                if (convertedValueFieldObject is null) throw new InvalidOperationException("Value was not set.");
                return convertedValueFieldObject;
            }
        }

        internal Field(Application app) : base(app)
        {
        }

        internal Field(Application app, FieldDefinition fieldDefinition)
            : this(app)
        {
            FieldDefinition = fieldDefinition;
        }

        internal virtual void ClearValue()
        {
            getValueField().ClearValue();
        }

        /// <summary>
        /// Shallow copy: the clone shares the definition and any reference members with the source;
        /// only the value stores are copied.
        /// </summary>
        internal Field Clone()
        {
            return (Field)MemberwiseClone();
        }

        private ValueField getValueField()
        {
            var field = this as ValueField;
            // The cast result is null for non-value fields, so the type check must come before the
            // field is used.
            if (!(this is ValueField)) throw new NotSupportedException("Operation available for ValueField only.");
            return field;
        }

        private void throwIsBlank()
        {
            throw new InvalidOperationException("Field is blank and does not have a value.");
        }

        string IIndexedByName.Name
        {
            get { return Name; }
        }

        internal string Name { get; set; }
    }
}
