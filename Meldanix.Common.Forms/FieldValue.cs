using System;
using System.Globalization;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The value of a form field, typed by the field's data type.
    /// </summary>
    public class FieldValue
    {
        public FieldValue(FieldDataType dataType)
        {
            DataType = dataType;
        }

        /// <summary>The data type of the field the value is for.</summary>
        public FieldDataType DataType { get; }

        /// <summary>The value; null when it is blank.</summary>
        public object Value { get; set; }

        /// <summary>
        /// Text kept for a field that falls back to an invalid value (see
        /// <see cref="ConvertValueFallback.InvalidValue"/>) when the data does not convert to its
        /// data type; null when the value is valid.
        /// </summary>
        public string InvalidValue { get; set; }

        /// <summary>True when the value is invalid text kept in <see cref="InvalidValue"/>.</summary>
        public bool IsInvalid
        {
            get { return InvalidValue != null; }
        }

        public void SetValue(object value)
        {
            Value = value;
        }

        /// <summary>
        /// Sets the value from text in the user's culture: dates in the format's date (or date and
        /// time) format, or any date the culture reads; numbers as the culture writes them. Blank
        /// text blanks the value.
        /// </summary>
        public SetValueResult TrySetLocalizedValue(string text, ValueFormat format)
        {
            return TrySetText(text, CultureInfo.CurrentCulture, NumberStyles.None, DateTimeFormatUtility.GetDateFormatString(GetDateFormat(format)));
        }

        /// <summary>
        /// Sets the value from culture-independent text in the format (as
        /// <see cref="GetNormalizedString"/> writes it): dates in its date (or date and time)
        /// format, numbers in the invariant culture. Blank text blanks the value.
        /// </summary>
        public SetValueResult TrySetNormalizedValue(string text, ValueFormat format)
        {
            return TrySetText(text, CultureInfo.InvariantCulture, NumberStyles.None, GetDateFormat(format).GetDateFormatStringForTheInvariantCulture());
        }

        /// <summary>
        /// Sets the value from a value of any type: text is read with the format provider (the
        /// invariant culture when null) and the number styles (the data type's own when None);
        /// any other value is converted to the data type. A null value blanks the value.
        /// </summary>
        public SetValueResult TrySetValue(object value, IFormatProvider formatProvider, NumberStyles numberStyles)
        {
            if (value == null || value is string)
            {
                return TrySetText((string)value, formatProvider ?? CultureInfo.InvariantCulture, numberStyles, null);
            }
            // Any other value is read from its invariant text; numbers may have an exponent.
            NumberStyles styles = value is DateTime || value is bool ? NumberStyles.None : NumberStyles.Float;
            return TrySetText(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, styles, null);
        }

        private DateTimeFormat GetDateFormat(ValueFormat format)
        {
            return DataType == FieldDataType.DateTime ? format.NormalizedDateTimeFormat : format.NormalizedDateFormat;
        }

        /// <summary>
        /// Reads the text as the data type, typed as the forms' storage reads it (whole numbers as
        /// long, other numbers as decimal, dates as DateTime, flags as bool, the rest as text), and
        /// sets it; an exact date pattern is tried before the provider's own date forms.
        /// </summary>
        private SetValueResult TrySetText(string text, IFormatProvider provider, NumberStyles numberStyles, string datePattern)
        {
            if (string.IsNullOrEmpty(text))
            {
                Value = null;
                InvalidValue = null;
                return SetValueResult.Success;
            }

            object typed;
            switch (DataType)
            {
                case FieldDataType.Numeric9:
                case FieldDataType.Numeric20:
                    decimal whole;
                    if (!decimal.TryParse(text, numberStyles == NumberStyles.None ? NumberStyles.Integer | NumberStyles.AllowThousands : numberStyles, provider, out whole))
                    {
                        return SetValueResult.Failure;
                    }
                    // Numeric9 holds up to 9 digits; Numeric20 is stored as a long.
                    decimal limit = DataType == FieldDataType.Numeric9 ? 999999999m : long.MaxValue;
                    if (whole != decimal.Truncate(whole) || Math.Abs(whole) > limit)
                    {
                        return SetValueResult.InvalidData;
                    }
                    typed = (long)whole;
                    break;
                case FieldDataType.FloatingPoint:
                case FieldDataType.Decimal:
                case FieldDataType.Currency:
                case FieldDataType.SpecificCurrency:
                    decimal amount;
                    if (!decimal.TryParse(text, numberStyles == NumberStyles.None ? NumberStyles.Number | NumberStyles.AllowCurrencySymbol : numberStyles, provider, out amount))
                    {
                        return SetValueResult.Failure;
                    }
                    typed = amount;
                    break;
                case FieldDataType.Date:
                case FieldDataType.DateTime:
                    DateTime date;
                    if (!(datePattern != null && DateTime.TryParseExact(text, datePattern, provider, DateTimeStyles.AllowWhiteSpaces, out date)) &&
                        !DateTime.TryParse(text, provider, DateTimeStyles.AllowWhiteSpaces, out date))
                    {
                        return SetValueResult.Failure;
                    }
                    typed = DataType == FieldDataType.Date ? date.Date : date;
                    break;
                case FieldDataType.Boolean:
                    bool boolValue;
                    if (!bool.TryParse(text.Trim(), out boolValue))
                    {
                        return SetValueResult.Failure;
                    }
                    typed = boolValue;
                    break;
                default:
                    typed = text;
                    break;
            }

            Value = typed;
            InvalidValue = null;
            return SetValueResult.Success;
        }

        public bool IsBlank
        {
            get { return Value == null || (Value is string && ((string)Value).Length == 0); }
        }

        /// <summary>
        /// The value as text in the user's culture: dates in the format's date (or date and time)
        /// format, numbers as the culture writes them; an empty string when blank.
        /// </summary>
        public string GetLocalizedString(ValueFormat format)
        {
            if (IsBlank)
            {
                return string.Empty;
            }
            if (Value is DateTime)
            {
                DateTimeFormat dateFormat = DataType == FieldDataType.DateTime ? format.NormalizedDateTimeFormat : format.NormalizedDateFormat;
                return ((DateTime)Value).ToString(dateFormat.GetDateFormatStringForTheInvariantCulture(), CultureInfo.CurrentCulture);
            }
            return Convert.ToString(Value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The value as culture-independent text in the format: dates in its date (or date and
        /// time) format, numbers with the invariant culture; an empty string when blank.
        /// </summary>
        public string GetNormalizedString(ValueFormat format)
        {
            if (IsBlank)
            {
                return string.Empty;
            }
            if (Value is DateTime)
            {
                DateTimeFormat dateFormat = DataType == FieldDataType.DateTime ? format.NormalizedDateTimeFormat : format.NormalizedDateFormat;
                return ((DateTime)Value).ToString(dateFormat.GetDateFormatStringForTheInvariantCulture(), CultureInfo.InvariantCulture);
            }
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }
}
