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
        Contains = 10,
        DoesNotEqualNullOrBlank = 11,
        EqualOrNull = 12,
        IsLike = 13,
        IsNotNull = 14,
        Like = 15,
        None = 16,
        Blank = IsNull,
        Empty = IsNull,
        Greater = GreaterThan,
        GreaterEqual = GreaterThanEqual,
        GreaterOrEqual = GreaterThanEqual,
        GreaterThanOrEqual = GreaterThanEqual,
        GreaterThanOrEqualTo = GreaterThanEqual,
        IsEmpty = IsNull,
        Less = LessThan,
        LessOrEqual = LessThanEqual,
        LessThanOrEqual = LessThanEqual,
        LessThanOrEqualTo = LessThanEqual,
        Lesser = LessThan,
        LesserEqual = LessThanEqual,
        NotEquals = NotEqual,
        OnBaseEquals = Equal,
        // The post data parser's names; "\" \"" (a quoted literal) is SearchText.
        LessThanOrEquals = LessThanEqual,
        GreaterThanOrEquals = GreaterThanEqual,
        SearchText = Literal,
        Equals = Equal,
        OnBaseIsNull = IsNull,
        // The GIS integration's (004) names: the where clause's <>, IN and NOT IN, and its
        // range and text operators.
        LessEqual = LessThanEqual,
        DoesNotEqual = NotEqual,
        IdentifiedBy = In,
        NotIdentifiedBy = NotIn,
        Substring = Contains,
        // Begins with, ends with, and a value whose '*' wildcards are kept as typed; no caller or
        // data gives their numbers, so they take the next unused ones.
        Beginning = 17,
        End = 18,
        Auto = 19,
        // The Canvas document query's binary comparison, which skips the wildcard check; no caller
        // or data gives its number.
        Binary = 20,
    }
}
