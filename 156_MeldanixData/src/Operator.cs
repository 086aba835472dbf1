namespace Meldanix.Data {
    /// <summary>
    /// Comparison operators
    /// </summary>
    public enum Operator {
        /// <summary>
        /// Values 0 to 8 and 10 to 17 are used; 9 is unused, so keep the explicit numbers when
        /// adding members.
        /// </summary>
        Equal = 0,
        NotEqual = 1,
        LessThan = 2,
        GreaterThan = 3,
        LessThanEqual = 4,
        GreaterThanEqual = 5,
        Like = 6,
        NotLike = 7,
        In = 8,
        NoOp = 10,
        NotIn = 11,
        Exists = 12,
        NotExists = 13,
        HasFlagSet = 14,
        FlagNotSet = 15,
        Is = 16,
        IsNot = 17,
        // The legacy query builders' own operators.
        InLogic = 18,
        Between = 19,
        NotBetween = 20,
        StartsWith = 21,
        EndsWith = 22,
        Contains = 23,
        Any = 24,
        All = 25,
        Some = 26,
        LikeNoWildCards = 27,
        BitOn = 28,
        BitOff = 29,
        // Other names callers give the operators above.
        Equals = Equal,
        NotEquals = NotEqual,
        GreaterThanOrEqual = GreaterThanEqual,
        LessThanOrEqual = LessThanEqual,
        InStatement = In,
        NotInStatement = NotIn,
        IsOneOf = In,
        IsNotOneOf = NotIn,
        HasFlags = HasFlagSet,
        NotHasFlags = FlagNotSet,
        Starts = StartsWith,
        Ends = EndsWith,
        EqualTo = Equal,
        NotEqualTo = NotEqual,
        NOT_EQUAL = NotEqual,
        Greater = GreaterThan,
        GREATER_THAN = GreaterThan,
        Less = LessThan,
        GreaterEqual = GreaterThanEqual,
        GreaterEqualTo = GreaterThanEqual,
        GreaterOrEqual = GreaterThanEqual,
        GreaterThanEqualTo = GreaterThanEqual,
        GreaterThanOrEqualTo = GreaterThanEqual,
        GreaterThanOrEquals = GreaterThanEqual,
        OperatorGreaterThanEqual = GreaterThanEqual,
        LessThanEqualTo = LessThanEqual,
        LessThanOrEqualTo = LessThanEqual,
        LessThanOrEquals = LessThanEqual,
        LESS_THAN_OR_EQUAL = LessThanEqual,
        LESS_THAN_OR_EQUAL_TO = LessThanEqual,
        OperatorLessThanEqual = LessThanEqual
    }
}
