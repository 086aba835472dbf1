namespace Meldanix.Common.Core.Mobile.Keywords
{
    /// <summary>
    /// A keyword as the mobile client shows and sends it: its keyword type, its value as text,
    /// whether it is hidden or invisible, and for a cascading data set keyword the set and level.
    /// </summary>
    public class Keyword
    {
        /// <summary>The ID of the keyword type.</summary>
        public long Id { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool IsHidden { get; set; }

        public bool Invisible { get; set; }

        public long CascadingDataSetId { get; set; }

        public long CascadingDataSetLevel { get; set; }

        /// <summary>
        /// The keyword's value as its type displays it (masked where the type is security
        /// masked).
        /// </summary>
        public static Keyword FromMeldanixCommonCoreKeyword(Meldanix.Common.Core.Keywords.Keyword keyword)
        {
            var mobileKeyword = CreateKeywordForKeywordType(keyword.KeywordType);
            mobileKeyword.Value = keyword.LocalizedString;
            return mobileKeyword;
        }

        /// <summary>
        /// A keyword of the type with no value.
        /// </summary>
        public static Keyword CreateKeywordForKeywordType(Meldanix.Common.Core.Keywords.KeywordType keywordType)
        {
            return new Keyword
            {
                Id = keywordType.ID,
                Name = keywordType.NameLocalized,
                Value = string.Empty,
                Invisible = keywordType.Invisible
            };
        }
    }
}
