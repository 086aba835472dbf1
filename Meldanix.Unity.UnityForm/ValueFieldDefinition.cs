using System;

namespace Meldanix.Unity.UnityForm
{
	/// <summary>
	/// A contract between the API Server and repository about the attributes of fields. This class specifies the set of
	/// allowable values as well as other information about how to display and store field values.
	/// </summary>
	/// <example>
    /// This sample uses a known field name to update the value of a field.
    /// 
    /// <code language="C#">
	/// /// Add a value field by field name.
	/// static void UpdateFormInstanceField(FormInstance formInstance, string fieldName,
	///      string fieldValue)
	/// {
	///      ValueField field = formInstance.FieldList[fieldName];
	///      // the valueField is not null
	///      if (field != null)
	///      {
	///           field.AlphaNumericValue = fieldValue;
	///           // Alphanumeric values have a default maximum length of 50 characters. So we must
	///           // check if the value exceeds this length and change the maximum length if needed.
	///           if (field.FieldDefinition.DataType == FieldDataType.AlphaNumeric
	///                &amp;&amp; fieldValue.Length > field.FieldDefinition.MaximumLength)
	///           {
	///                field.FieldDefinition.MaximumLength = fieldValue.Length;
	///           }
	///      }
	/// }
	/// </code>
    /// </example>
    /// <example>
    /// This sample creates a new Value Field.
    /// 
    /// <code>
    /// ValueFieldDefinition fieldDef = app.Core.FieldDefinitions.Find("TestField");
    /// ValueField field = fieldDef.CreateField("my value");
    /// </code>
    /// </example>
	public sealed class ValueFieldDefinition : FieldDefinition
	{
		/// <summary>
		/// This is set only by the full constructor, so definitions built any other way refuse to
		/// create Keyword-sourced fields.
		/// </summary>
		private readonly bool _allowKeywordModification;
		private KeywordType _keywordType;

        internal ValueFieldDefinition(Application app) : base(app)
        {
        }

        internal ValueFieldDefinition(Application app, string name, long dataType, InternalFieldSource fieldSource, 
            string fieldSourceParam, bool required, string mask, long maximumLength, long currencyFormatID) : this(app)
        {
            this._name = name;
            this._dataType = (FieldDataType)dataType;
            this._source = (long)fieldSource;
            this.SourceParameter = fieldSourceParam;
            this._required = required;
            this._mask = mask;
            this._maximumLength = maximumLength;
            // The currency format ID is stored as given, including 0, and CurrencyFormat looks it
            // up whatever the data type is.
            this.CurrencyFormatID = currencyFormatID;
            _allowKeywordModification = true;
        }

        internal ValueFieldDefinition(Application app, string name, long dataType) : this(app)
        {
            this._name = name;
            this._dataType = (FieldDataType)dataType;
        }

        /// <summary>
        /// Associated currency format if a Currency type field. If Null:
        ///     The currency format ID is 0,
		///     Or the data type is not currency
        /// </summary>
        /// <remarks>
		///     CurrencyFormat ID is a repository-wide setting. Currencies are found in the Core object within the Meldanix.Unity API.
        /// </remarks>
		public CurrencyFormat CurrencyFormat 
		{ 
			get 
			{ 
				// The lookup runs for every data type, so a non-Currency definition returns
				// whatever Find gives for its stored ID.
				return Application.Core.CurrencyFormats.Find(CurrencyFormatID); 
			} 
		}
		
		/// <summary>
		/// The data type of the field (Alphanumeric, Currency, Numeric, Boolean, DateTime, etc.).
		/// </summary>
		public FieldDataType DataType 
		{ 
			get 
			{ 
				return _dataType; 
			} 
			internal set
			{
				_dataType = value;
			}
		}
		
		/// <summary>
		/// The keyword type associated with this field. This property's value is null if this field is not a keyword, or
		/// keyword data fetching is disabled
		/// </summary>
		/// <exception cref="Meldanix.Unity.MeldanixSDKException">Thrown if this field definition 
		/// represents a keyword-based field but the value on that keyword has an illegal value. By default, this 
		/// exception is only thrown when the strict keyword value testing is enabled.</exception>
		public KeywordType KeywordType 
		{
			get 
			{
				// The keyword type is looked up once and cached, and only for Keyword-sourced
				// definitions; other sources return whatever was set directly.
				if (InternalSource.HasValue)
				{
					if (InternalSource == InternalFieldSource.Keyword)
					{ 
						if (_keywordType == null)
						{
							// SourceParameter must hold a number here, because Convert.ToInt64
							// throws on text that cannot be parsed.
							_keywordType = Application.Core.KeywordTypes.Find(Convert.ToInt64(SourceParameter));
						}
					}
				}
				return _keywordType;
			}
			internal set
			{
				_keywordType = value;
			}
		}

		/// <summary>
		/// A mask that constrains text entry.
		/// </summary>
		public string Mask 
		{
			get
			{
				return _mask;
			}
			internal set
			{
				_mask = value;
			}
		}

		/// <summary>
		/// This is optional. It may be used if the DataType is on of the following:
		///		Numeric 9
		///		Numeric 20
		///		Decimal
		///		FloatingPoint
		///		Currency
		///	</summary>
		/// <remarks>
		/// When a form containing a length-restricted field is opened, the API Server application automatically 
		/// truncates a data value exceeding the specified maximum length.
		/// When setting a value in a length- restricted field, the API Server application truncates a data value longer than the 
		/// specified maximum length.
		/// When using API Server functions to modify values, the values are restricted to the 19-character maximum, regardless of
		/// the FormTemplateField configuration.
		///</remarks>
		public long MaximumLength 
		{
			get
			{
				return _maximumLength;
			}
			internal set
			{
				_maximumLength = value;
			}
		}

		/// <summary>
		/// TRUE if a value is required when storing a form otherwise false.
		/// </summary>
		public bool Required 
		{ 
			get 
			{ 
				return _required; 
			} 
			internal set
			{
				_required = value;
			}
		}

		/// <summary>
		/// The property on the instance, to which this field's value is bound, if this field is bound to a workflow
		/// property. 
		/// </summary>
		public string WorkflowProperty 
		{
			get
			{
				if (InternalSource.HasValue)
				{
					if (InternalSource == InternalFieldSource.WorkflowProperty)
					{
						return SourceParameter;
					}
				}
				// This returns an empty string rather than null when the field is not bound to a
				// workflow property, so test with string.IsNullOrEmpty.
				return string.Empty;
			}
		}

		internal ValueField DefaultValue 
		{
			get
			{
				if(_defaultValue != null)
				{
					// The default value is re-bound to this definition on every read, so a shared
					// default field always reports the definition that last read it.
					_defaultValue.FieldDefinition = this;
				}
				return _defaultValue;
			}
			set { _defaultValue = value; }
		}

		/// <summary>
		/// Creates a blank field and sets the value to the provided string. <br/>
        ///   Can be used without a form instance.
		/// </summary>
		/// <seealso cref="CreateFieldWithDefaultValue"/>
		public ValueField CreateField(string value) 
		{
			ValueField field = CreateBlankField();
				
			// Only AlphaNumeric accepts a string, and the blank field is built and checked before
			// the type test, so the source check can throw first.
			if (DataType == FieldDataType.AlphaNumeric) 
			{
				field.AlphaNumericValue = value;
			}
			else {
				throw new InvalidOperationException(string.Format(INVALID_FIELD_TYPE, DataType, "string"));
			}

			return field;
		}

		/// <summary>
		/// Creates a blank field and sets the value to the provided number. <br/>
        ///   Can be used without a form instance.
		/// </summary>
		/// <seealso cref="CreateFieldWithDefaultValue"/>
		public ValueField CreateField(long value) 
		{
			ValueField field = CreateBlankField();
			
			// A long is widened to decimal for Currency and Numeric20 and to double for
			// FloatingPoint.
			switch (_dataType) 
			{
				case FieldDataType.Numeric9:
					field.Numeric9Value = value;
					break;
				
				case FieldDataType.Currency:
					field.CurrencyValue = value;
					break;
				
				case FieldDataType.Numeric20:
					field.Numeric20Value = value;
					break;

                case FieldDataType.FloatingPoint:
                    field.FloatingPointValue = value;
                    break;

				default:
					throw new InvalidOperationException(string.Format(INVALID_FIELD_TYPE, DataType, "long"));
		}

			return field;
		}
		
		/// <summary>
		/// Creates a blank field and sets the value to the provided double. <br/>
        ///   Can be used without a form instance.
		/// </summary>
		/// <seealso cref="CreateFieldWithDefaultValue"/>
		public ValueField CreateField(double value)
		{
			ValueField field = CreateBlankField();

			switch(DataType)
			{
				case FieldDataType.FloatingPoint:
					field.FloatingPointValue = value;
					break;
				case FieldDataType.Currency:
					// Convert.ToDecimal throws OverflowException for doubles outside the decimal
					// range and for NaN or infinity.
					field.CurrencyValue = Convert.ToDecimal(value);
					break;
				default:
					throw new InvalidOperationException(string.Format(INVALID_FIELD_TYPE, DataType, "double"));
			}

			return field;
		}
		
		/// <summary>
		/// Creates a blank field and sets the value to the provided decimal. <br/>
        ///   Can be used without a form instance.
		/// </summary>
		/// <seealso cref="CreateFieldWithDefaultValue"/>
		public ValueField CreateField(decimal value) 
		{
			ValueField field = CreateBlankField();
				switch (DataType) 
			{
				case FieldDataType.Numeric20:
					field.Numeric20Value = value; 
					break;
				case FieldDataType.Currency:
					field.CurrencyValue = value; 
					break;
					case FieldDataType.Decimal:
					field.DecimalValue = value; 
					break;
				default:
					throw new InvalidOperationException(string.Format(INVALID_FIELD_TYPE, DataType, "decimal"));
			}
			return field;
		}

		/// <summary>
		/// Creates a blank field and sets the value to the provided bool. <br/>
        ///   Can be used without a form instance.
		/// </summary>
		/// <seealso cref="CreateFieldWithDefaultValue"/>
		public ValueField CreateField(bool value)
		{
			ValueField field = CreateBlankField();
			
			if (DataType == FieldDataType.Boolean) 
			{
				field.BooleanValue = value;
			}
			else {
				throw new InvalidOperationException(string.Format(INVALID_FIELD_TYPE, DataType, "bool"));
			}
			
			return field;
		}
		
		/// <summary>
		/// Creates a blank field and sets the value to the provided DateTime. <br/>
        ///   Can be used without a form instance.
		/// </summary>
		/// <seealso cref="CreateFieldWithDefaultValue"/>
		public ValueField CreateField(DateTime value) 
		{
			ValueField field = CreateBlankField();
			
			switch (DataType) 
			{
				case FieldDataType.Date:
				case FieldDataType.DateTime:
					field.DateTimeValue = value;
					break;
				
				default:
					throw new InvalidOperationException(string.Format(INVALID_FIELD_TYPE, DataType, "DateTime"));
			}
			
			return field;
		}

		/// <summary>
		/// Create a new field using the default value for the type of value field
		/// </summary>
		public ValueField CreateFieldWithDefaultValue()
		{
			// This returns null when no default value exists, and in that case it creates no
			// field.
			validateSource();
			//set the definition for the field
			if (DefaultValue != null)
			{
				DefaultValue.FieldDefinition = this;
			}
			return DefaultValue;
		}

		internal ValueField CreateBlankField()
		{
			validateSource();
			return new ValueField(Application, this);
		}

		private void validateSource()
		{
			// Keyword sources are blocked only when keyword modification is off, but
			// DocumentProperty and EntityField sources are always rejected.
			if (InternalSource != null)
			{
				if (InternalSource == InternalFieldSource.Keyword && !_allowKeywordModification)
				{
					throw new InvalidOperationException("Cannot create Keyword-based Field. Please use the Keyword Modifier to modify Keyword Fields.");
				}
				if (InternalSource == InternalFieldSource.DocumentProperty || InternalSource == InternalFieldSource.EntityField)
				{
					throw new InvalidOperationException("Cannot create fields of type DocumentProperty or EntityField.");
				}
			}
		}
	}
	
	/// <summary>
	/// The list of value field definitions.
	/// </summary>
	public sealed class ValueFieldDefinitionList : SearchableIndexedList<ValueFieldDefinition>
	{
		internal ValueFieldDefinitionList()
		{
		}
	}
}
