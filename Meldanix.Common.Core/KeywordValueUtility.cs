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

        /// <summary>
        /// A new, blank value of the keyword type.
        /// </summary>
        public static Meldanix.Core.IKeywordValue CreateKeywordValue(ISession session, Meldanix.Common.Core.Keywords.KeywordType keywordType)
        {
            return Meldanix.Common.Core.Keywords.KeywordType.CreateKeywordValue(session, keywordType);
        }

        /// <summary>
        /// A blank value of the keyword type for a stored keyword number (none when null) in one
        /// locale.
        /// </summary>
        public static Meldanix.Core.IKeywordValue CreateKeywordValue(ISession session, Meldanix.Common.Core.Keywords.KeywordType keywordType, long? keywordNum, long localeID)
        {
            return Meldanix.Common.Core.Keywords.KeywordType.CreateKeywordValue(session, keywordType, keywordNum ?? 0, localeID);
        }
    }
}
