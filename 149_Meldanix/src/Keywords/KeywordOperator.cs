namespace Meldanix.Keywords
{
    /// <summary>
    /// In and NotIn compare against a set of values; IsNull takes no operand value.
    /// </summary>
    public enum KeywordOperator : long
    {
        Equal = 0L,

        LessThan = 1L,

        GreaterThan = 2L,

        LessThanEqual = 3L,

        GreaterThanEqual = 4L,

        NotEqual = 5L,

        Literal = 6L,

        IsNull = 7L,

        In = 8L,

        NotIn = 9L
    }
}
