using Meldanix.Keywords;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Tests and conversions of keyword values by their data type.
    /// </summary>
    public static class KeywordValueUtility
    {
        /// <summary>
        /// True for the alphanumeric data types (single or separate table, with or without
        /// case-insensitive search).
        /// </summary>
        public static bool IsAlphaNumeric(KeywordDataType dataType)
        {
            switch (dataType)
            {
                case KeywordDataType.AlphaNumeric:
                case KeywordDataType.AlphaNumericSingleTable:
                case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                case KeywordDataType.AlphaNumericSingleTableCSInsensitiveSearch:
                    return true;
            }
            return false;
        }
    }
}
