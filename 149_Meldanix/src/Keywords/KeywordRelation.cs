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
        AND = And,
        AndNot = 3,
        And_NotWhenAlone = 4,
        NewGroupParens = 5,
        None = 6,
    }
}
