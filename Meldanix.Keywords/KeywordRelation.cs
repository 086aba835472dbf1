namespace Meldanix.Keywords
{
    /// <summary>
    /// To joins two values into a range.
    /// </summary>
    public enum KeywordRelation : long
    {
        And = 0L,

        Or = 1L,

        To = 2L,
        AndNot = 3,
        And_NotWhenAlone = 4,
        NewGroupParens = 5,
        None = 6,
        AND = And,
        // The post data parser's names: how a keyword joins the next one.
        NextKeywordAnd = And,
        NextKeywordOr = Or,
        NextKeywordTo = To,
        // The related document query's names for several values of one keyword type: searched
        // independently, any value matches (as PortfolioRelationMappingFlags' MatchAnyValue);
        // searched within the type, all must.
        SearchIndependently = Or,
        SearchWithinType = And,
    }
}
