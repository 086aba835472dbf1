namespace Meldanix.Entity.Common
{
    /// <summary>
    /// How a query constraint compares a field with its value. Other names that callers give the
    /// same comparison stand as aliases.
    /// </summary>
    public enum QueryOperator
    {
        None = 0,
        Equal = 1,
        NotEqual = 2,
        GreaterThan = 3,
        GreaterThanOrEqual = 4,
        LessThan = 5,
        LessThanOrEqual = 6,
        Like = 7,
        NotLike = 8,
        In = 9,
        NotIn = 10,
        IsNull = 11,
        IsNotNull = 12,
        Between = 13,
        InList = 14,
        InListQuoted = 15,
        DateAdd = 16,
        Soundex = 17,
        WithIn = 18,
        Equals = Equal,
        EqualTo = Equal,
        NotEqualTo = NotEqual,
        Greater = GreaterThan,
        GreaterEqual = GreaterThanOrEqual,
        GreaterThanEquals = GreaterThanOrEqual,
        GreaterThanOrEqualTo = GreaterThanOrEqual,
        Less = LessThan,
        LessEqual = LessThanOrEqual,
        LessThanEquals = LessThanOrEqual,
        LessThanOrEqualTo = LessThanOrEqual,
        IN = In,
        NotIN = NotIn,
        Null = IsNull,
        NullValue = IsNull,
        NotNull = IsNotNull
    }
}
