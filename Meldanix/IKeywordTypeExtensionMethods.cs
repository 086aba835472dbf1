using System;
using Meldanix.Keywords;
using Meldanix.Search;

namespace Meldanix
{
    /// <summary>
    /// Extension methods that group keyword data types into families.
    /// </summary>
    public static class IKeywordTypeExtensionMethods
    {
        /// <summary>
        /// Determine if the data type is Currency.
        /// </summary>
        /// <param name="keywordType">The keyword type object.</param>
        /// <returns>True if the data type is Currency, otherwise false.</returns>
        public static bool IsCurrency(this IKeywordType keywordType)
        {
            return keywordType.DataType == KeywordDataType.Currency;
        }

        /// <summary>
        /// Determine if the data type is Specific Currency.
        /// </summary>
        /// <param name="keywordType">The keyword type object.</param>
        /// <returns>True if the data type is Specific Currency, otherwise false.</returns>
        public static bool IsSpecificCurrency(this IKeywordType keywordType)
        {
            return keywordType.DataType == KeywordDataType.SpecificCurrency;
        }

        /// <summary>
        /// Determine if the data type is a Currency Kind.
        /// </summary>
        /// <param name="keywordType">The keyword type object.</param>
        /// <returns>True if the data type is Currency Kind, otherwise false.</returns>
        public static bool IsCurrencyKind(this IKeywordType keywordType)
        {
            // Currency kind covers both the general and the specific currency types.
            return keywordType.IsCurrency() || keywordType.IsSpecificCurrency();
        }

        /// <summary>
        /// Determine if the data type is Date.
        /// </summary>
        /// <param name="keywordType">The keyword type object.</param>
        /// <returns>True if the data type is Date, otherwise false.</returns>
        public static bool IsDate(this IKeywordType keywordType)
        {
            return keywordType.DataType == KeywordDataType.Date;
        }

        /// <summary>
        /// Determine if the data type is Date and Time.
        /// </summary>
        /// <param name="keywordType">The keyword type object.</param>
        /// <returns>True if the data type is Date and Time, otherwise false.</returns>
        public static bool IsDateTime(this IKeywordType keywordType)
        {
            return keywordType.DataType == KeywordDataType.DateTime;
        }

        /// <summary>
        /// Determine if the data type is a Date Kind.
        /// </summary>
        /// <param name="keywordType">The keyword type object.</param>
        /// <returns>True if the data type is Date Kind, otherwise false.</returns>
        public static bool IsDateKind(this IKeywordType keywordType)
        {
            // Date kind covers both date-only and date-time values.
            return keywordType.IsDate() || keywordType.IsDateTime();
        }

        /// <summary>
        /// Determine if the data type is Numeric Kind.
        /// </summary>
        /// <param name="keywordType">The keyword type object.</param>
        /// <returns>True if the data type is Numeric Kind, otherwise false.</returns>
        public static bool IsNumericKind(this IKeywordType keywordType)
        {
            // Only the small and large numeric types count here; currency types are not numeric
            // kind.
            return keywordType.DataType == KeywordDataType.SmallNumeric || keywordType.DataType == KeywordDataType.LargeNumeric;
        }

        /// <summary>
        /// Determine if the data type is Alphanumeric Kind.
        /// </summary>
        /// <param name="keywordType">The keyword type object.</param>
        /// <returns>True if the data type is Alphanumeric Kind, otherwise false.</returns>
        public static bool IsAlphanumericKind(this IKeywordType keywordType)
        {
            // All four alphanumeric variants, case-insensitive and single-table alike, count as
            // alphanumeric kind.
            return keywordType.DataType == KeywordDataType.AlphaNumeric || keywordType.DataType == KeywordDataType.AlphaNumericSingleTable || keywordType.DataType == KeywordDataType.AlphaNumericCSInsensitiveSearch || keywordType.DataType == KeywordDataType.AlphaNumericSingleTableCSInsensitiveSearch ;
        }
    }
}
