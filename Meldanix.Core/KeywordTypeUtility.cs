using Meldanix.Data;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Conversions of keyword type properties shared by the keyword table builders.
    /// </summary>
    public static class KeywordTypeUtility
    {
        /// <summary>
        /// The column type of a keyword value of the data type; a data type that is not listed
        /// gives Unsupported.
        /// </summary>
        public static DataType ConvertKeywordDataType(KeywordDataType keywordDataType)
        {
            switch (keywordDataType)
            {
                case KeywordDataType.Integer:
                case KeywordDataType.Currency:
                case KeywordDataType.CurrencyEx:
                    // Precision and scale of the numeric kinds are set by the caller.
                    return DataType.KeywordChar;
                case KeywordDataType.Date:
                case KeywordDataType.DateTime:
                    return DataType.Date;
                case KeywordDataType.Double:
                    return DataType.Double;
                case KeywordDataType.SmallInteger:
                    return DataType.Number;
                case KeywordDataType.AlphaNumeric:
                case KeywordDataType.Geography:
                case KeywordDataType.AlphaNumericCaseSensitive:
                case KeywordDataType.MixedCaseAlphaNumeric:
                    return DataType.Character;
            }
            return DataType.Unsupported;
        }
    }
}
