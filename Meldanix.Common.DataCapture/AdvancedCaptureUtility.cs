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

        /// <summary>
        /// A captured value whose confidence is below this is suspect. No configuration gives the
        /// level, so it is chosen here: half of the 0 to 100 confidence scale.
        /// </summary>
        public const long SuspectConfidenceThreshold = 50;

        /// <summary>Whether a value captured with this confidence is to be checked by the user.</summary>
        public static bool GetIsSuspectField(long confidence)
        {
            return confidence < SuspectConfidenceThreshold;
        }

        /// <summary>
        /// The color, as eight hex digits (alpha, red, green, blue), the indexing panel shows a
        /// captured value in: the field's suspect color when it is suspect, else its display color.
        /// Empty when no value was captured or the field has no color.
        /// </summary>
        public static string GetKeywordDisplayColor(Meldanix.Core.AIDataField matchingInstance, bool isSuspect)
        {
            if (matchingInstance == null)
            {
                return string.Empty;
            }
            long color = isSuspect ? matchingInstance.SuspectColor : matchingInstance.DisplayColor;
            return color == 0 ? string.Empty : (color & 0xFFFFFFFFL).ToString("X8", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Where on which page a field's value was read: the captured value's own zone when it has
        /// one, else the zone the form field defines.
        /// </summary>
        public static void GetCoordinates(Meldanix.Core.AIFormField matchingDefinition, Meldanix.Core.AIDataField matchingInstance,
            ref int top, ref int left, ref int right, ref int bottom, ref long pageID)
        {
            if (matchingInstance != null && (matchingInstance.FieldValueRight > matchingInstance.FieldValueLeft || matchingInstance.FieldValueBottom > matchingInstance.FieldValueTop))
            {
                top = (int)matchingInstance.FieldValueTop;
                left = (int)matchingInstance.FieldValueLeft;
                right = (int)matchingInstance.FieldValueRight;
                bottom = (int)matchingInstance.FieldValueBottom;
                pageID = matchingInstance.FieldPageID;
                return;
            }
            if (matchingDefinition != null)
            {
                top = (int)matchingDefinition.FieldTop;
                left = (int)matchingDefinition.FieldLeft;
                right = (int)matchingDefinition.FieldRight;
                bottom = (int)matchingDefinition.FieldBottom;
                pageID = matchingInstance != null ? matchingInstance.FieldPageID : matchingDefinition.FieldPageID;
            }
        }
    }
}
