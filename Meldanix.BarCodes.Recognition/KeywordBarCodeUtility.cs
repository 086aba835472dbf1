/*
 * Turns a raw barcode value into the stored text form of a keyword, choosing a parser by data
 * type. BarCodeField is a plain settable implementation of IBarCodeField, which
 * CreateSelfConfiguredMatches uses to build fields on the fly. ParseValue trims the value first.
 * Dates become "yyyy-MM-dd" and datetimes "yyyy-MM-dd HH:mm:ss", currency goes through
 * CurrencyParser, numbers go to NumericParser, and anything else is cut to dataLength. Parse
 * failures surface as exceptions.
 */
using System;
using System.Globalization;
using System.Linq;
using Meldanix.ServiceModel;


namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// Each property only stores and returns its backing field, with no validation.
	/// </summary>
	internal sealed class BarCodeField : IBarCodeField
	{

		long _id;
		long _currencyMask;
		string _currencySymbol;
		string _dataMatch;
		DateFormatting _dateFormat;
		char _dateSeparator;
		long _decimalPlaces;
		string _decimalSymbol;
		long _deltaX;
		long _deltaY;
		long _documentTypeID;
		string _groupSymbol;
		long _keysetID;
		bool _isUnique;
		long _keyTypeID;
		DocKeyBarcode _keywordFlag;
		long _minOccurrences;
		long _topX;
		long _topY;
		long _unityOperationID;

		public long ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public long CurrencyMask
		{
			get
			{
				return _currencyMask;
			}
			set
			{
				_currencyMask = value;
			}
		}

		public string CurrencySymbol
		{
			get
			{
				return _currencySymbol;
			}
			set
			{
				_currencySymbol = value;
			}
		}

		public string DataMatch
		{
			get
			{
				return _dataMatch;
			}
			set
			{
				_dataMatch = value;
			}
		}

		public DateFormatting DateFormat
		{
			get
			{
				return _dateFormat;
			}
			set
			{
				_dateFormat = value;
			}
		}

		public char DateSeparator
		{
			get
			{
				return _dateSeparator;
			}
			set
			{
				_dateSeparator = value;
			}
		}

		public long DecimalPlaces
		{
			get
			{
				return _decimalPlaces;
			}
			set
			{
				_decimalPlaces = value;
			}
		}

		public string DecimalSymbol
		{
			get
			{
				return _decimalSymbol;
			}
			set
			{
				_decimalSymbol = value;
			}
		}

		public long DeltaX
		{
			get
			{
				return _deltaX;
			}
			set
			{
				_deltaX = value;
			}
		}

		public long DeltaY
		{
			get
			{
				return _deltaY;
			}
			set
			{
				_deltaY = value;
			}
		}

		public long DocumentTypeID
		{
			get
			{
				return _documentTypeID;
			}
			set
			{
				_documentTypeID = value;
			}
		}

		public string GroupSymbol
		{
			get
			{
				return _groupSymbol;
			}
			set
			{
				_groupSymbol = value;
			}
		}

		public long KeysetID
		{
			get
			{
				return _keysetID;
			}
			set
			{
				_keysetID = value;
			}
		}

		public bool IsUnique
		{
			get
			{
				return _isUnique;
			}
			set
			{
				_isUnique = value;
			}
		}

		public long KeyTypeID
		{
			get
			{
				return _keyTypeID;
			}
			set
			{
				_keyTypeID = value;
			}
		}

		public DocKeyBarcode KeywordFlag
		{
			get
			{
				return _keywordFlag;
			}
			set
			{
				_keywordFlag = value;
			}
		}

		public long MinOccurrences
		{
			get
			{
				return _minOccurrences;
			}
			set
			{
				_minOccurrences = value;
			}
		}

		public long TopX
		{
			get
			{
				return _topX;
			}
			set
			{
				_topX = value;
			}
		}

		public long TopY
		{
			get
			{
				return _topY;
			}
			set
			{
				_topY = value;
			}
		}

		public long UnityOperationID
		{
			get
			{
				return _unityOperationID;
			}
			set
			{
				_unityOperationID = value;
			}
		}
	}

	public static class KeywordBarCodeUtility
	{
		/// <summary>
		/// Output layouts. The invariant culture is passed when formatting, so separators do not
		/// vary with the machine.
		/// </summary>
		const string DATE_FORMAT = "yyyy-MM-dd";
		const string TIME_FORMAT = "HH:mm:ss";
		const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// Parses the value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="originalValue">The original value.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="field">The field.</param>
		/// <param name="dataLength">Length of the data.</param>
		/// <param name="pivotYear">The pivot year.</param>
		/// <param name="isSelfConfigured">if set to <c>true</c> [is self configured].</param>
		/// <param name="applyFormatting">if set to <c>true</c> [apply formatting].</param>
		/// <exception cref="System.ArgumentNullException">value</exception>
		public static String ParseValue(String value, String originalValue, KeywordDataType dataType,
			IBarCodeField field, Int32 dataLength, Int64 pivotYear, Boolean isSelfConfigured,
			Boolean applyFormatting)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			value = value.Trim();

			if (dataType == KeywordDataType.Date)
			{
				// Without formatting, the trimmed text is kept and cut to dataLength.
				if (!applyFormatting)
				{
					return value.LimitLength(dataLength);
				}

				DateTime dateTime;
				// Self-configured values are first tried with the current culture's general date
				// parsing, before the field's own layout.
				if (isSelfConfigured && DateTime.TryParse(value, out dateTime))
				{
					return dateTime.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
				}

				// With no field, month-day-year with '/' is assumed. A field whose separator is
				// '\0' also falls back to '/'.
				DateFormatting format = field?.DateFormat ?? DateFormatting.DO_MMDDYY;
				char separator = field?.DateSeparator > 0 ? field.DateSeparator : '/';

				DateTime dateFormat = DateParser.Parse(value, format, separator, pivotYear);
				return dateFormat.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
			}

			if (dataType == KeywordDataType.Currency || (dataType == KeywordDataType.SpecificCurrency))
			{
				if (!applyFormatting)
				{
					// Unformatted currency only loses its '$' signs and is cut to dataLength.
					// Formatted currency needs a non-null field, or CurrencyParser throws.
					return value.Replace("$", "").LimitLength(dataLength);
				}

				return CurrencyParser.Parse(value, field);
			}

			if (dataType == KeywordDataType.DateTime)
			{
				// Self-configured datetimes may arrive with the time digits packed at the end.
				// Both inserts use the original length, so "20210305 143015" becomes "20210305
				// 14:3015" and then "20210305 14:30:15". A value shorter than four characters
				// makes Insert throw.
				if (isSelfConfigured && !value.Contains(':'))
				{
					value = value.Insert(value.Length - 4, ":").Insert(value.Length - 1, ":");
				}

				DateTime dateTime;
				// The current culture is tried before the invariant one, so an ambiguous day-month
				// order follows the machine's settings.
				if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime) ||
					DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
				{
					return dateTime.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture);
				}

				throw new FormatException(value + " is not a valid datetime");
			}

			if (dataType == KeywordDataType.Float)
			{
				return NumericParser.ParseFloat(value, originalValue, dataLength);
			}

			if (dataType == KeywordDataType.LargeNumeric || dataType == KeywordDataType.SmallNumeric)
			{
				return NumericParser.ParseInteger(value, originalValue, dataLength);
			}

			// Any other data type is kept as text, trimmed and cut to dataLength.
			return value.LimitLength(dataLength);
		}
	}
}
