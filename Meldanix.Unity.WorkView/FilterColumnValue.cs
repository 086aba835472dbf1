using System;
using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides the result of a filter query column.
	/// </summary>
	public sealed class FilterColumnValue
	{
		/// <summary>
		/// Null when no attribute metadata came with the column. The typed getters then skip the
		/// type check and just try the conversion.
		/// </summary>
		private readonly AttributeBase _attribute = null;

		/// <summary>
		/// Gets the Alphanumeric value of the result, if the result item was an alphanumeric.
		/// </summary>
		public string AlphanumericValue
		{
			get
			{
				if (_attribute != null)
				{
					// Only an exact Alphanumeric type passes. Text, FormattedText and
					// EncryptedAlphanumeric columns have their own getters.
					this.checkType(_attribute.AttributeType, AttributeType.Alphanumeric);
				}
				// This getter does not throw on a database NULL. A DBNull value, or any value that
				// is not a string, comes back as null.
				return Value as string;
			}
		}

		/// <summary>
		/// Gets the Boolean value of the result, if the result item was an Boolean.
		/// </summary>
		public bool BooleanValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.Boolean);
				}
				// Reference comparison against the DBNull singleton; a null reference is not
				// treated as NULL here.
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				long longResult = 0;
				// Numeric text is read as a number first, so any non-zero value is true: "0" gives
				// false, "5" gives true. Other text such as "True" falls through to Convert.
				if (Int64.TryParse(Value.ToString(), out longResult))
				{
					return Convert.ToBoolean(longResult);
				}

				return Convert.ToBoolean(Value);
			}
		}

		/// <summary>
		/// Gets the Currency value of the result, if the result item was an Currency value.
		/// </summary>
		public decimal CurrencyValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.Currency);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToDecimal(Value);
			}
		}

		/// <summary>
		/// Gets the DateTime value of the result, if the result item was an DateTime value.
		/// </summary>
		public DateTime DateTimeValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.DateTime);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToDateTime(Value);
			}
		}

		/// <summary>
		/// Gets the Date value of the result, if the result item was an Date value.
		/// </summary>
		public DateTime DateValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.Date);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				// The time part is dropped: 2020-03-05 14:30 gives 2020-03-05 00:00.
				return Convert.ToDateTime(Value).Date;
			}
		}

		/// <summary>
		/// Gets the Decimal value of the result, if the result item was an Decimal value.
		/// </summary>
		public decimal DecimalValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.Decimal);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToDecimal(Value);
			}
		}

		/// <summary>
		/// Gets the Document value of the result, if the result item was an Document value.
		/// </summary>
		public long DocumentValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.Document);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToInt64(Value);
			}
		}

		/// <summary>
		/// Gets the EncryptedAlphanumeric value of the result, if the result item was an EncryptedAlphanumeric.
		/// </summary>
		public string EncryptedAlphanumericValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.EncryptedAlphanumeric);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToString(Value);
			}
		}

		/// <summary>
		/// Gets the FloatingPoint value of the result, if the result item was an FloatingPoint.
		/// </summary>
		public double FloatingPointValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.Float);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToDouble(Value);
			}
		}

		/// <summary>
		/// Gets the FormattedText value of the result, if the result item was a FormattedText.
		/// </summary>
		public string FormattedTextValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.FormattedText);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToString(Value);
			}
		}

		/// <summary>
		/// Whether the value of this <see cref="FilterColumnValue"/> is set or not.
		/// If this is false, other properties will throw an exception, as the underlying database value is NULL.
		/// </summary>
		public bool HasValue
		{
			get
			{
				// Only DBNull counts as missing. A null reference reports true, and the typed
				// getters may then fail or return defaults.
				return Value != System.DBNull.Value;
			}
		}

		/// <summary>
		/// Gets the Integer value of the result, if the result item was an Integer.
		/// </summary>
		public long IntegerValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.Integer);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToInt64(Value);
			}
		}

		/// <summary>
		/// Gets the Text value of the result, if the result item was an Text value.
		/// </summary>
		public string TextValue
		{
			get
			{
				if (_attribute != null)
				{
					this.checkType(_attribute.AttributeType, AttributeType.Text);
				}
				if (Value == System.DBNull.Value)
					throw new InvalidOperationException("The filter column value is not set or has a value of NULL in the database. Please make use of HasValue to determine if a filter column value has a valid value set in the database.");

				return Convert.ToString(Value);
			}
		}

		/// <summary>
		/// Gets the underlying value contained within this <see cref="FilterColumnValue"/> object.
		/// This value from the database can be NULL, which means the underlying property (such as "StringValue", "BooleanValue", etc) will throw an
		/// <see cref="InvalidOperationException"/> when invoked.
		/// </summary>
		public object Value { get; }

		/// <summary>
		/// attribute may be null, which turns off the type checks in every typed getter.
		/// </summary>
		internal FilterColumnValue(object value, AttributeBase attribute)
		{
			Value = value;
            _attribute = attribute;
		}

		/// <summary>
		/// An exact match is required; there is no widening between related types such as Date and
		/// DateTime.
		/// </summary>
		private void checkType(AttributeType typeToCheckFor, AttributeType type)
		{
			if (typeToCheckFor != type)
			{
				throw new InvalidOperationException("The type of the Filter column value does not match with the actual Attribute type.");
			}
		}
	}
}
