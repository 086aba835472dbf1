namespace Meldanix.WorkView
{
    /// <summary>
    /// Specifies whether the contraint should be applied in parentheses.
    /// </summary>
    public enum wvGrouping
    {
        /// <summary>
        /// Open and Closed variants say whether a side's parenthesis is placed. NoParens leaves the
        /// constraint ungrouped.
        /// </summary>
        NoParens,
        LeftOpen,
        LeftClosed,
        RightOpen,
        RightClosed,
        BothOpen,
        BothClosed,

        /// <summary>
        /// The names callers use: LeftOpen (1) opens a group, RightClosed (4) closes one, and
        /// BothOpen (5 = 1 | 4) does both around one constraint.
        /// </summary>
        None = NoParens,
        wvNone = NoParens,
        wvGroupingNone = NoParens,
        Left = LeftOpen,
        Begin = LeftOpen,
        BeginGroup = LeftOpen,
        BeginGrouping = LeftOpen,
        OpenGrouping = LeftOpen,
        OpenParen = LeftOpen,
        LeftParens = LeftOpen,
        wvGroupingStart = LeftOpen,
        wvGroupingLeftParens = LeftOpen,
        Right = RightClosed,
        End = RightClosed,
        EndGrouping = RightClosed,
        CloseGrouping = RightClosed,
        CloseParen = RightClosed,
        RightParens = RightClosed,
        wvGroupingEnd = RightClosed,
        wvGroupingRightParens = RightClosed,
        Both = BothOpen,
        BeginEnd = BothOpen,
        InnerGrouping = BothOpen,
        BothParens = BothOpen,
        wvGroupingJustAParen = BothOpen,

        // A name a caller uses; no caller or data shows its number, so it takes an unused one.
        EndAndStartOR = 7
    }

    /// <summary>
    /// Specifies the connection between constraints..
    /// </summary>
    public enum wvConnector
    {
        /// <summary>
        /// How this constraint joins the one before it. When a truth table exists, it overrides
        /// this value.
        /// </summary>
        AndConnector,
        OrConnector,
        /// <summary>
        /// No connector: the first constraint of a query, or one whose connector is not set yet.
        /// </summary>
        None,

        // the names callers use for the connectors above
        And = AndConnector,
        wvConAnd = AndConnector,
        Or = OrConnector,
        wvOr = OrConnector,
        wvConOr = OrConnector
    }

    /// <summary>
    /// Specifies the type of operator to use in the constraint.
    /// </summary>
    public enum wvOperator
    {
        /// <summary>
        /// Values are stored by position, so new members must go at the end to keep saved
        /// constraints valid.
        /// </summary>
        Equal,
        Like,
        GreaterThan,
        LessThan,
        NotEqual,
        LessThanEqual,
        GreaterThanEqual,
        DateCompareNoTime,
        DateTimeStrict,
        /// <summary>
        /// The join operators turn the constraint into an outer join; the Null variant matches rows
        /// with no joined value.
        /// </summary>
        LeftOuterJoin,
        LeftOuterJoinNull,
        AdvancedStandaloneLike,
        /// <summary>
        /// Matches attributes that have no value set.
        /// </summary>
        NoValueSet,
        NotLike,
        Soundex,
        Null,
        NotNull,
        In,
        NotIn,
        IsBlank,
        IsNotBlank,

        /// <summary>
        /// The names callers use for the operators above.
        /// </summary>
        Equals = Equal,
        EqualTo = Equal,
        IsEqualTo = Equal,
        wvEqual = Equal,
        wvEqualTo = Equal,
        wvOperatorEQ = Equal,
        OPERATOR_EQ = Equal,
        opEQUALS = Equal,
        wvLike = Like,
        Contains = Like,
        Contain = Like,
        CONTAIN = Like,
        GREATERTHAN = GreaterThan,
        wvGreaterThan = GreaterThan,
        LESSTHAN = LessThan,
        wvLessThan = LessThan,
        NotEqualTo = NotEqual,
        wvNotEqualTo = NotEqual,
        opNOTEQUALS = NotEqual,
        LessThanOrEquals = LessThanEqual,
        LESSTHANOREQUAL = LessThanEqual,
        wvLessThanOrEqual = LessThanEqual,
        GreaterThanOrEquals = GreaterThanEqual,
        GREATERTHANOREQUAL = GreaterThanEqual,
        wvGreaterThanOrEqual = GreaterThanEqual,
        wvNotLike = NotLike,
        DoesNotContain = NotLike,
        NotContain = NotLike,
        NOTCONTAIN = NotLike,
        SoundsLike = Soundex,
        IsNull = Null,
        ISNULL = Null,
        IS_NULL = Null,
        wvNull = Null,
        wvOpIsNull = Null,
        NullValue = Null,
        IsNotNull = NotNull,
        ISNOTNULL = NotNull,
        IS_NOT_NULL = NotNull,
        wvNotNull = NotNull,
        wvOpIsNotNull = NotNull,
        NotNulValue = NotNull,
        IN = In,
        wvIn = In,
        NOTIN = NotIn,
        wvGreater = GreaterThan,
        wvGreaterEqual = GreaterThanEqual,
        wvIN = In,
        wvLess = LessThan,
        wvLessEqual = LessThanEqual,
        wvNotEqual = NotEqual,

        // Other names callers give the operators above.
        Greater = GreaterThan,
        GreaterOrEqual = GreaterThanEqual,
        IsEmpty = IsBlank,
        IsNotEmpty = IsNotBlank,
        Less = LessThan,
        LessOrEqual = LessThanEqual,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Any = 21,
        BeginSubGroup = 22,
        EqualsLiteral = 23,
        Exec = 24,
        IS = 25,
        None = 26,
        NotEqualsLiteral = 27,
        NotNullNotEmpty = 28,
        NotNullOrEmpty = 29,
        NotSpecified = 30,
        NullOrEmpty = 31,
        opBetween = 32,
        opNear = 33,
        opNotNear = 34,
        NotBetween = 35,
        NotBetweenDates = 36,

        // Another name callers give the operator above.
        Between = opBetween,

        // The GIS integration's (004) names: the range operators, a value that contains the
        // text, and ones that begin or end with it (no caller or data gives the numbers of these
        // two, so they take the next unused ones).
        GreaterEqual = GreaterThanEqual,
        LessEqual = LessThanEqual,
        Includes = Like,
        Begins = 37,
        Ends = 38,

        // The Canvas filter service's (127) names: the operator a constraint takes when none is
        // chosen (Equal, as the query's joins and 098's operator strings default to), and the
        // client's open parenthesis, a sub group's opening as the calendar view (024) writes it.
        Default = Equal,
        OpenParentheses = BeginSubGroup,
    }
    
    /// <summary>
    /// The class represents a rmfilterconstraint object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IFilterConstraintProperties : ITruthTableConstraint, ICoreObjectIndexedById
    {
        /// <summary>
        /// ID is redeclared with a setter so new constraints can be given their key.
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// Grouping is ignored when a truth table is present.
        /// </summary>
        wvGrouping GroupingFlags { get; set; }

        /// <summary>
        /// defines the connector type for the constraint.
        /// </summary>
        wvConnector ConnectorFlags { get; set; }

        /// <summary>
        /// The dotted address of the attribute.
        /// </summary>
        string DataAddress { get; set; }

        /// <summary>
        /// The operator for the constraint.
        /// </summary>
        wvOperator Operator { get; set; }

        /// <summary>
        /// The value of the Constraint.
        /// </summary>
        string AttributeValue { get; set; }

        /// <summary>
        /// The sequence ID.
        /// </summary>
        long SequenceID { get; set; }

        /// <summary>
        /// The parent filter ID.
        /// </summary>
        long FilterID { get; set; }

        /// <summary>
        /// Returns a copy, so changes to it do not reach this object.
        /// </summary>
        FenteLor.rmfilterconstraint GetDataObjectCopy();
    }
}
