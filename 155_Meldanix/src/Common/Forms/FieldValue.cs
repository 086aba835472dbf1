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

        public void SetValue(object value)
        {
            Value = value;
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
