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
        /// A new, blank value of the keyword type; making one needs no session.
        /// </summary>
        public static Meldanix.Core.IKeywordValue CreateKeywordValue(Meldanix.Common.Core.Keywords.KeywordType keywordType)
        {
            return CreateKeywordValue(null, keywordType);
        }

        /// <summary>
        /// A new, blank value of the keyword type.
        /// </summary>
        public static Meldanix.Core.IKeywordValue CreateKeywordValue(ISession session, Meldanix.Common.Core.Keywords.KeywordType keywordType)
        {
            return Meldanix.Common.Core.Keywords.KeywordType.CreateKeywordValue(session, keywordType);
        }

        /// <summary>
        /// A blank value of the keyword type for a stored row: its file type (none when null) and
        /// synonym ID.
        /// </summary>
        public static Meldanix.Core.IKeywordValue CreateKeywordValue(ISession session, Meldanix.Common.Core.Keywords.KeywordType keywordType, long? fileTypeID, long synonymID)
        {
            return Meldanix.Common.Core.Keywords.KeywordType.CreateKeywordValue(session, keywordType, fileTypeID, synonymID);
        }

        /// <summary>
        /// A blank value of the keyword type for a stored row of the file type (none when null)
        /// that holds no synonym.
        /// </summary>
        public static Meldanix.Core.IKeywordValue CreateKeywordValue(ISession session, Meldanix.Common.Core.Keywords.KeywordType keywordType, long? fileTypeID)
        {
            return CreateKeywordValue(session, keywordType, fileTypeID, 0);
        }

        /// <summary>
        /// The normalized text of a localized value of the keyword type; the text as given when it
        /// is not a value of the type.
        /// </summary>
        public static string NormalizedFromLocalized(ISession session, Meldanix.Common.Core.Keywords.KeywordType keywordType, string localizedString)
        {
            string normalizedString;
            return TryGetNormalizedFromLocalized(keywordType, null, localizedString, out normalizedString) ? normalizedString : localizedString;
        }

        /// <summary>
        /// The localized text of a normalized value of the keyword type, in the type's currency
        /// format; the text as given when it is not a value of the type.
        /// </summary>
        public static string LocalizedFromNormalized(Meldanix.Common.Core.Keywords.KeywordType keywordType, string normalizedString)
        {
            string localizedString;
            return TryGetLocalizedFromNormalized(keywordType, keywordType.CurrencyFormat, normalizedString, out localizedString) ? localizedString : normalizedString;
        }

        /// <summary>
        /// The synonym keywords with their values filled from their keyword type's synonyms: the
        /// value of the keyword's locale, else the first value of its keyword number. A keyword
        /// whose number has no synonym entry is left out.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Keywords.Keyword> FilterSynonymKeywordValues(string dataSourceName, System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Keywords.Keyword> synonyms)
        {
            var lookups = new System.Collections.Generic.Dictionary<long, Meldanix.Common.Core.Keywords.KeywordType.Thesaurus>();
            var filled = new System.Collections.Generic.List<Meldanix.Common.Core.Keywords.Keyword>();
            foreach (Meldanix.Common.Core.Keywords.Keyword keyword in synonyms)
            {
                Meldanix.Common.Core.Keywords.KeywordType.Thesaurus thesaurus;
                if (!lookups.TryGetValue(keyword.KeywordType.ID, out thesaurus))
                {
                    thesaurus = keyword.KeywordType.SynonymLookup;
                    lookups.Add(keyword.KeywordType.ID, thesaurus);
                }
                Meldanix.Common.Core.Keywords.KeywordType.Thesaurus.Entry entry;
                if (thesaurus == null || !thesaurus.TryGetValue(keyword.KeywordNum, out entry) || entry.Count == 0)
                {
                    continue;
                }
                string value;
                if (!entry.TryGetValue(keyword.LocaleID, out value))
                {
                    value = System.Linq.Enumerable.First(entry.Values);
                }
                keyword.SetNormalizedString(value);
                filled.Add(keyword);
            }
            return filled;
        }

        /// <summary>
        /// The localized text of a normalized value of the keyword type (in the currency format,
        /// when one is given); false when the value is not valid for the type.
        /// </summary>
        public static bool TryGetLocalizedFromNormalized(Meldanix.Common.Core.Keywords.KeywordType keywordType, ICurrencyFormat currencyFormat, string normalizedString, out string localizedString)
        {
            Meldanix.Common.Core.Keywords.Keyword keyword = Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(null, keywordType);
            keyword.TrySetCurrencyFormat(currencyFormat);
            localizedString = null;
            if (!keyword.TrySetNormalizedString(normalizedString))
            {
                return false;
            }
            localizedString = keyword.GetLocalizedString();
            return true;
        }

        /// <summary>
        /// The normalized text of a localized value of the keyword type (in the currency format,
        /// when one is given); false when the value is not valid for the type.
        /// </summary>
        public static bool TryGetNormalizedFromLocalized(Meldanix.Common.Core.Keywords.KeywordType keywordType, ICurrencyFormat currencyFormat, string localizedString, out string normalizedString)
        {
            Meldanix.Common.Core.Keywords.Keyword keyword = Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(null, keywordType);
            keyword.TrySetCurrencyFormat(currencyFormat);
            normalizedString = null;
            if (!keyword.TrySetLocalizedString(localizedString))
            {
                return false;
            }
            normalizedString = keyword.GetNormalizedString();
            return true;
        }
    }
}
