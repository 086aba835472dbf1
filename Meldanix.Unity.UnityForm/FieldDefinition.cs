namespace Meldanix.Unity.UnityForm
{
    using System;
    using System.ComponentModel;
    using System.Xml;

    /// <summary>
    /// A Field Definition is a template for a form field.
    /// </summary>
    public class FieldDefinition : UnityObject, IIndexedByName
    {
        /// <summary>
        /// Message used when a field type does not match the requested value type.
        /// </summary>
        protected const string INVALID_FIELD_TYPE = "The Unity Form field type ({0}) is incompatible with the desired value type: {1}.";

        /// <summary>
        /// Currency format ID.
        /// </summary>
        protected long _currencyFormatID;

        /// <summary>
        /// Data type.
        /// </summary>
        protected FieldDataType _dataType;

        /// <summary>
        /// Default Value.
        /// </summary>
        protected ValueField _defaultValue;

        /// <summary>
        /// Mask.
        /// </summary>
        protected string _mask;

        /// <summary>
        /// Maximum Length.
        /// </summary>
        protected long _maximumLength;

        /// <summary>
        /// Name.
        /// </summary>
        protected string _name;

        /// <summary>
        /// Required.
        /// </summary>
        protected bool _required;

        /// <summary>
        /// The source.
        /// </summary>
        protected long? _source;

        /// <summary>
        /// Source parameter.
        /// </summary>
        protected string _sourceParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDefinition"/> class.
        /// </summary>
        /// <param name="app">
        /// The app.
        /// </param>
        internal FieldDefinition(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Gets a value indicating the attributes of the Currency format for this field.
        /// This information is used to select the proper currency symbol to be used
        /// when formatting monetary values for display.
        /// </summary>
        /// <value>The currency format.</value>
        [Obsolete(@"Use ValueFieldDefinition.CurrencyFormat.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CurrencyFormat CurrencyFormat
        {
            // Only a ValueFieldDefinition answers this; any other definition type throws
            // NotSupportedException.
            get { return getValueFieldDefinition().CurrencyFormat; }
        }

        /// <summary>
        /// Gets the data type for a field.
        /// </summary>
        [Obsolete(@"Use ValueFieldDefinition.DataType.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FieldDataType DataType
        {
            // The getter reads from the ValueFieldDefinition view of this object, not from
            // _dataType, so a value written through the internal setter is not what this getter
            // returns.
            get { return getValueFieldDefinition().DataType; }
            internal set { _dataType = value; }
        }

        /// <summary>
        /// Gets the mask for a field.
        /// </summary>
        /// <value>The mask.</value>
        [Obsolete(@"Use ValueFieldDefinition.Mask.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Mask
        {
            // Like DataType, the getter delegates and does not read the _mask field that the
            // setter writes.
            get { return getValueFieldDefinition().Mask; }
            internal set { _mask = value; }
        }

        /// <summary>
        /// Gets the maximum length.
        /// </summary>
        /// <value>The maximum length.</value>
        [Obsolete(@"Use ValueFieldDefinition.MaximumLength.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long MaximumLength
        {
            // The getter delegates to ValueFieldDefinition and ignores _maximumLength.
            get { return getValueFieldDefinition().MaximumLength; }
            internal set { _maximumLength = value; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return _name;
            }

            internal set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a payload field on a document
        /// must have a value for its containing document to be indexed.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if this instance is required; otherwise, <see langword="false"/>.
        /// </value>
        [Obsolete(@"Use ValueFieldDefinition.Required.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Required
        {
            // The getter delegates to ValueFieldDefinition and ignores _required.
            get { return getValueFieldDefinition().Required; }
            internal set { _required = value; }
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        [Obsolete(@"Do not use")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FieldSource Source
        {
            get
            {
                // With no stored source, the field is reported as Xml.
                return _source != null ? (FieldSource)_source.Value : FieldSource.Xml;
            }

            internal set
            {
                // The public FieldSource and the internal InternalFieldSource share the one
                // _source slot as a long, so setting either one changes what the other reads.
                _source = (long)value;
            }
        }

        /// <summary>
        /// Gets or sets the currency format ID.
        /// </summary>
        /// <value>The currency format ID.</value>
        internal long CurrencyFormatID
        {
            get { return _currencyFormatID; }
            set { _currencyFormatID = value; }
        }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        internal InternalFieldSource? InternalSource
        {
            get
            {
                // Unlike Source, this getter gives null when no source is stored and does not fall
                // back to a default.
                return _source.HasValue ? (InternalFieldSource)_source.Value : null as InternalFieldSource?;
            }

            set
            {
                // Assigning null here throws InvalidOperationException, because the explicit cast
                // to long unwraps the nullable.
                _source = (long)value;
            }
        }

        /// <summary>
        /// Gets or sets the source parameter.
        /// </summary>
        /// <value>The source parameter.</value>
        internal string SourceParameter
        {
            get { return _sourceParameter; }
            set { _sourceParameter = value; }
        }

        /// <summary>
        /// Creates a string Field.
        /// </summary>
        /// <param name="value">The string value to store in the Field.</param>
        /// <returns>The Field.</returns>
        [Obsolete(@"Please use ValueFieldDefinition.CreateField.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Field CreateField(string value)
        {
            return getValueFieldDefinition().CreateField(value);
        }

        /// <summary>
        /// Creates an integer Field.
        /// </summary>
        /// <param name="value">The integer value to store in the Field.</param>
        /// <returns>The Field.</returns>
        [Obsolete(@"Please use ValueFieldDefinition.CreateField.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Field CreateField(long value)
        {
            return getValueFieldDefinition().CreateField(value);
        }

        /// <summary>
        /// Creates a real number Field.
        /// </summary>
        /// <param name="value">The real number value to store in the Field.</param>
        /// <returns>The Field.</returns>
        [Obsolete(@"Please use ValueFieldDefinition.CreateField.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Field CreateField(double value)
        {
            return getValueFieldDefinition().CreateField(value);
        }

        /// <summary>
        /// Creates a currency Field.
        /// </summary>
        /// <param name="value">The currency value to store in the Field.</param>
        /// <returns>The Field.</returns>
        [Obsolete(@"Please use ValueFieldDefinition.CreateField.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Field CreateField(decimal value)
        {
            return getValueFieldDefinition().CreateField(value);
        }

        /// <summary>
        /// Creates a DateTime Field.
        /// </summary>
        /// <param name="value">The DateTime value to store in the Field.</param>
        /// <returns>The Field.</returns>
        [Obsolete(@"Please use ValueFieldDefinition.CreateField.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Field CreateField(DateTime value)
        {
            return getValueFieldDefinition().CreateField(value);
        }

        /// <summary>
        /// Create and return a field with the default value.
        /// </summary>
        /// <returns>A new field with the default value already set.</returns>
        [Obsolete(@"Please use ValueFieldDefinition.CreateFieldWithDefaultValue.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Field CreateFieldWithDefaultValue()
        {
            // This returns the definition's DefaultValue object itself, so callers that change it
            // may be changing the shared default.
            return getValueFieldDefinition().DefaultValue;
        }

        /// <summary>
        /// Creates a blank field of the current definition's data type.
        /// </summary>
        /// <returns>A field with no value.</returns>
        internal Field CreateBlankField()
        {
            return getValueFieldDefinition().CreateBlankField();
        }

        /// <summary>
        /// All obsolete members go through here, so they work only when the runtime type is
        /// ValueFieldDefinition.
        /// </summary>
        private ValueFieldDefinition getValueFieldDefinition()
        {
            var valueFieldDefinition = this as ValueFieldDefinition;
            // The type test sits apart from the 'as' cast, so the exception is raised before a
            // null could be returned.
            if (!(this is ValueFieldDefinition))
            {
                throw new NotSupportedException(@"Operation available for ValueFieldDefinition only.");
            }

            return valueFieldDefinition;
        }
    }
}
