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

        NotIn = 9L,
        Blank = 10,
        Contains = 11,
        DoesNotEqualNullOrBlank = 12,
        Empty = 13,
        EqualOrNull = 14,
        Greater = 15,
        GreaterEqual = 16,
        GreaterOrEqual = 17,
        GreaterThanOrEqual = 18,
        GreaterThanOrEqualTo = 19,
        IsLike = 20,
        IsNotNull = 21,
        Less = 22,
        LessOrEqual = 23,
        LessThanOrEqual = 24,
        LessThanOrEqualTo = 25,
        Lesser = 26,
        LesserEqual = 27,
        Like = 28,
        None = 29,
        NotEquals = 30,
        OnBaseEquals = 31,
        OnBaseIsNull = 32,
        IsEmpty = 33,
    }
}
