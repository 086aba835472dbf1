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
        IsEmpty = 20,
        IsLike = 21,
        IsNotNull = 22,
        Less = 23,
        LessOrEqual = 24,
        LessThanOrEqual = 25,
        LessThanOrEqualTo = 26,
        Lesser = 27,
        LesserEqual = 28,
        Like = 29,
        None = 30,
        NotEquals = 31,
        OnBaseEquals = 32,
        OnBaseIsNull = 33,
    }
}
