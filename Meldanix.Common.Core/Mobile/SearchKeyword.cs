using Meldanix.Keywords;

namespace Meldanix.Common.Core.Mobile
{
    /// <summary>
    /// A keyword value to search on, with the operator that compares it and how it joins the
    /// keywords before it.
    /// </summary>
    public class SearchKeyword
    {
        public SearchKeyword(Meldanix.Common.Core.Keywords.Keyword keyword)
            : this(keyword, KeywordOperator.Equal, KeywordRelation.And)
        {
        }

        public SearchKeyword(Meldanix.Common.Core.Keywords.Keyword keyword, KeywordOperator keywordOperator, KeywordRelation keywordRelation)
        {
            Keyword = keyword;
            KeywordOperator = keywordOperator;
            KeywordRelation = keywordRelation;
        }

        public Meldanix.Common.Core.Keywords.Keyword Keyword { get; set; }

        public KeywordOperator KeywordOperator { get; set; }

        public KeywordRelation KeywordRelation { get; set; }
    }
}
