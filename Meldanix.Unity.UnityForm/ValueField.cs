using System;

using Meldanix.Public;

namespace Meldanix.Unity.UnityForm
{
	/// <summary>An individual form field with a single value.</summary>
	/// <example>
	/// This sample shows various operations on a value field.
	/// 
	/// <code language="C#">
	/// // Make sure the field is not empty.
	/// if (!field.IsEmpty)
	/// {
	///     Console.WriteLine("Mask: {0}", field.FieldDefinition.Mask);
	///     
	///     // Access the field value using the name and type that the field represents.
	///     if (field.FieldDefinition.DataType == FieldDataType.AlphaNumeric)
	///     {
	///         Console.WriteLine("Alphanumeric Value: {0}", field.AlphaNumericValue);
	///     }
	///     if (field.FieldDefinition.DataType == FieldDataType.Numeric9)
	///     {
	///         Console.WriteLine("Numeric 9 Value: {0}", field.Numeric9Value);
	///     }
	///     if (field.FieldDefinition.DataType == FieldDataType.Boolean)
	///     {
	///         Console.WriteLine("Boolean Value: {0}", field.BooleanValue);
	///     }
	///     Console.WriteLine("Required: {0}", field.FieldDefinition.Required);
	/// }
	/// </code>
	/// </example>
	public class ValueField : Field
	{
		/// <summary>
		/// Gets or sets the field value as a string
		/// </summary>
		public string AlphaNumericValue 
		{
			// The getters throw InvalidOperationException when the field holds no value or when
			// the definition's data type differs from the one the property reads, so check IsEmpty
			// and FieldDefinition.DataType first.
			get { validateFieldSet(); validateDataType(FieldDataType.AlphaNumeric); return _alphaNumericValue; }
			internal set { _alphaNumericValue = value; }
		}

		/// <summary>
		/// Gets or sets the field value as a boolean
		/// </summary>
		public bool BooleanValue 
		{
			// The cast of the nullable backing value is safe here only because validateFieldSet
			// has already rejected a null value.
			get { validateFieldSet(); validateDataType(FieldDataType.Boolean); return (bool)_booleanValue; }
			internal set { _booleanValue = value; }
		}
		
		/// <summary>
		/// The currency format for the field. If no currency format exists a null value is returned.
		/// </summary>
		public CurrencyFormat CurrencyFormat
		{
			get
			{ 
				// Unlike the value getters this does not call validateFieldSet, so a blank
				// Currency field still reports its format.
				validateDataType(FieldDataType.Currency);
				
				if (_currencyFormatID != null)
				{
					return Application.Core.CurrencyFormats.Find((long)_currencyFormatID);
				}
				else 
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the field value as a decimal, with the appropriate currency formatting applied.
		/// </summary>
		public decimal CurrencyValue 
		{
			// Currency, Decimal and Numeric20 share one decimal backing value, and only the data
			// type check picks which getter may read it.
			get { validateFieldSet(); validateDataType(FieldDataType.Currency); return (decimal)_decimalValue; }
			internal set { _decimalValue = value; }
		}
		
		/// <summary>
		/// Gets or sets the field value as a DateTime. It represents a date if the data type is Date.
		/// It represents a date and time if the data type is DateTime
		/// </summary>
		public DateTime DateTimeValue 
		{
			get
			{
				validateFieldSet(); 
				
				if(FieldDefinition.DataType != FieldDataType.Date && 
					FieldDefinition.DataType != FieldDataType.DateTime)
				{
					throw new InvalidOperationException("Unexpected field data type passed into DateTimeValue: " + 
						FieldDefinition.DataType.ToString());
				}
				
				// The value is stored as an epoch count and converted back on every read, so any
				// precision the epoch conversion drops is lost.
				DateTime utilityDateTime = Meldanix.Public.Utility.EpochToDateTime((long)_dateTimeValue);
				
				// A Date field drops the time part on read even if a time was stored, so 10:30 on
				// a given day comes back as midnight of that day.
				if(FieldDefinition.DataType == FieldDataType.Date)
				{
					return utilityDateTime.Date;
				}
				
				return utilityDateTime;
			}
			// The data type is not checked on set, so any field can take a DateTime here and only
			// the getter rejects the wrong type.
			internal set { _dateTimeValue = Meldanix.Public.Utility.DateTimeToEpoch(value); }
		}
		
		/// <summary>
		/// Gets or sets the field value as a decimal.
		/// </summary>
		public decimal DecimalValue 
		{
			get { validateFieldSet(); validateDataType(FieldDataType.Decimal); return (decimal)_decimalValue; }
			internal set { _decimalValue = value; }
		}

		/// <summary>
		/// Gets the field definition associated with this field.
		/// </summary>
		public new ValueFieldDefinition FieldDefinition 
		{
			get{return (ValueFieldDefinition) _fieldDefinition;}
			internal set{ base.FieldDefinition = value; }
		}

		/// <summary>
		/// Gets or sets the field value as a floating point number.
		/// </summary>
		public double FloatingPointValue 
		{
			get { validateFieldSet(); validateDataType(FieldDataType.FloatingPoint); return (double)_floatingPointValue; }
			internal set { _floatingPointValue = value; }
		}
		
		/// <summary>
		///Returns true if this field contains a blank value.
		/// </summary>
		public bool IsEmpty 
		{
			get
			{
				//value is empty string or null 	
				if ((getValueObject() == null)||(FieldDefinition.DataType == FieldDataType.AlphaNumeric && string.IsNullOrEmpty(_alphaNumericValue)))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the field value as a decimal.
		/// </summary>
		public decimal Numeric20Value 
		{
			get { validateFieldSet(); validateDataType(FieldDataType.Numeric20); return (decimal)_decimalValue; }
			internal set { _decimalValue = value; }
		}
		
		/// <summary>
		/// Gets or sets the field value as a long integer.
		/// </summary>
		public long Numeric9Value 
		{
			get { validateFieldSet(); validateDataType(FieldDataType.Numeric9); return (long)_numeric9Value; }
			internal set { _numeric9Value = value; }
		}

		/// <summary>
		/// Gets the value as an object.
		/// </summary>
		public object Value 
		{
			get 
			{
				// Value returns the empty string for an AlphaNumeric field set to "", even though
				// IsEmpty reports true for it.
				object value = getValueObject();
				
				if (value == null) 
				{
					throw new InvalidOperationException("Value was not set."); 
				}
				return value;
			}
		}

		private bool IsNull 
		{
			get 
			{ 
				return getValueObject() == null ? true : false;
			}
		}

		internal ValueField(Application app)
			: base (app)
		{
		}

		internal ValueField (Application app, ValueFieldDefinition fieldDefinition):base(app)
		{
			FieldDefinition = fieldDefinition;
		}

		/// <summary>
		/// check the data type in a field and verify if the value is valid for the field
		/// </summary>
		/// <param name="dataType"></param>
		protected void validateDataType(FieldDataType dataType) 
		{
			if (FieldDefinition.DataType != dataType)
			{
				throw new InvalidOperationException("The field data type is incompatible with the desired value type."); 
			}
		}

		/// <summary>
		/// Only the backing value for the current data type is reset, so values left in other
		/// backing fields from an earlier type stay in place.
		/// </summary>
		internal override void ClearValue()
		{
			switch (FieldDefinition.DataType)
			{
				case (FieldDataType.AlphaNumeric):
					_alphaNumericValue = null;
					break;
				case (FieldDataType.Boolean):
					_booleanValue = null;
					break;
				case (FieldDataType.Currency):
				case (FieldDataType.Decimal): 
				case (FieldDataType.Numeric20):
					_decimalValue = null;
					break; 
				case (FieldDataType.DateTime):
				case (FieldDataType.Date):
					_dateTimeValue = null;
					break;
				case (FieldDataType.FloatingPoint):
					_floatingPointValue = null;
					break;
				case (FieldDataType.Numeric9):
					_numeric9Value = null;
					break;
				default:
					// Any data type without a case here throws, so a new FieldDataType member
					// needs a case both here and in getValueObject.
					throw new NotImplementedException();
			}
		}
		
		internal object getValueObject()
		{
			object value = null;
			
			//Determine the data type of the field and populate the correct variable
			switch (FieldDefinition.DataType)
			{
				case (FieldDataType.AlphaNumeric):
					value = _alphaNumericValue;
					break;
				case (FieldDataType.Numeric9):
					value = _numeric9Value;
					break;
				case (FieldDataType.Currency):
				case (FieldDataType.Decimal):
				case (FieldDataType.Numeric20):
					value = _decimalValue;
					break;
				case (FieldDataType.FloatingPoint):
					value = _floatingPointValue;
					break;
				case (FieldDataType.Boolean):
					value = _booleanValue;
					break;
				case (FieldDataType.Date):
				case (FieldDataType.DateTime):
					// For Date fields the converted value keeps its time part here, unlike the
					// DateTimeValue getter.
					if (_dateTimeValue != null) 
					{
						value = Meldanix.Public.Utility.EpochToDateTime((long)_dateTimeValue);
					}
					break;
				default:
					throw new InvalidOperationException(string.Format("Unknown data type ({0}).", FieldDefinition.DataType));
			}
			
			return value;
		}

		private void validateFieldSet()
		{
			if (IsNull) 
			{
				throw new InvalidOperationException("Field is blank and does not have a value.");
			}
		}
	}

	/// <summary>
	/// The list of value fields
	/// </summary>
	public class ValueFieldList : SearchableIndexedList<ValueField>
	{
		internal ValueFieldList()
		{
		}
	}
}
