using System;
using System.Globalization;
using Meldanix.Keywords;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Compares indexed keyword values with the values data capture read for them.
    /// </summary>
    public static class AdvancedCaptureUtility
    {
        /// <summary>
        /// Whether the value is the one captured for the field: its updated (user-corrected) value,
        /// else its OCR value. Numbers and dates compare by value, text without regard to case or
        /// surrounding spaces; a blank matches only a blank.
        /// </summary>
        public static bool CompareKeys(KeywordDataType dataType, string value, long keywordTypeID, string ocrValue, string updatedValue)
        {
            string capturedValue = string.IsNullOrEmpty(updatedValue) ? ocrValue : updatedValue;
            if (string.IsNullOrWhiteSpace(value) || string.IsNullOrWhiteSpace(capturedValue))
            {
                return string.IsNullOrWhiteSpace(value) && string.IsNullOrWhiteSpace(capturedValue);
            }
            switch (dataType)
            {
                case KeywordDataType.LargeNumeric:
                case KeywordDataType.SmallNumeric:
                case KeywordDataType.Currency:
                case KeywordDataType.SpecificCurrency:
                case KeywordDataType.Float:
                    decimal number, capturedNumber;
                    if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number)
                        && decimal.TryParse(capturedValue, NumberStyles.Any, CultureInfo.InvariantCulture, out capturedNumber))
                    {
                        return number == capturedNumber;
                    }
                    break;
                case KeywordDataType.Date:
                case KeywordDataType.DateTime:
                    DateTime date, capturedDate;
                    if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                        && DateTime.TryParse(capturedValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out capturedDate))
                    {
                        return dataType == KeywordDataType.Date ? date.Date == capturedDate.Date : date == capturedDate;
                    }
                    break;
            }
            return string.Equals(value.Trim(), capturedValue.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
