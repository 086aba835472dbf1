using System;

namespace Meldanix.Unity.Extensions
{
    /// <summary>
    /// Extensions for the KeywordType class
    /// </summary>
    public static class KeywordTypeExtensions
    {
        /// <summary>
        /// Attempt to convert the value to a keyword by finding the correct KeywordDataType of the KeywordType and then converting it
        /// </summary>
        /// <param name="keywordType">The keyword type to create the keyword for.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="keyword">The created keyword, or null on failure.</param>
        /// <returns>True if the keyword was created; otherwise false.</returns>
        public static bool TryCreateKeyword(this KeywordType keywordType, object value, out Keyword keyword)
        {
            // Set before any check so every failed path leaves the out value null.
            keyword = null;

            // A null value yields false rather than an empty keyword.
            if (keywordType == null || value == null)
            {
                return false;
            }

            try
            {
                switch (keywordType.DataType)
                {
                    case KeywordDataType.Numeric9:
                        // Numeric9 takes a long; values out of range or not numeric throw and end
                        // as false.
                        keyword = keywordType.CreateKeyword(Convert.ToInt64(value));
                        break;

                    // These types all keep decimal precision, so money values are not rounded
                    // through double.
                    case KeywordDataType.Numeric20:
                    case KeywordDataType.Currency:
                    case KeywordDataType.SpecificCurrency:
                        keyword = keywordType.CreateKeyword(Convert.ToDecimal(value));
                        break;

                    case KeywordDataType.AlphaNumeric:
                        // Any object becomes its string form, so this case never fails on
                        // conversion.
                        keyword = keywordType.CreateKeyword(value.ToString());
                        break;

                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        // String values are parsed with the current culture.
                        keyword = keywordType.CreateKeyword(Convert.ToDateTime(value));
                        break;

                    case KeywordDataType.FloatingPoint:
                        keyword = keywordType.CreateKeyword(Convert.ToDouble(value));
                        break;

                    // Data types not listed cannot be built from a plain value and return false.
                    default:
                        return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
