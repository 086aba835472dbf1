namespace Meldanix.Workflow {
  /// <summary>
  /// Comparison operators used in conditions.
  /// </summary>
  public enum OperatorType : long {
    /// <summary>
    /// Values 6 to 10 are the date operators. Between uses two operand values.
    /// </summary>
    Equal = 0,
    NotEqual = 1,
    GreaterThan = 2,
    GreaterThanOrEqual = 3,
    LessThan = 4,
    LessThanOrEqual = 5,
    DaysBefore = 6,
    DaysAfter = 7,
    Before = 8,
    FallsOn = 9,
    After = 10,
    Between = 11,
    BeginsWith = 12,
    DoesNotBeginWith = 13,
    EndsWith = 14,
    DoesNotEndWith = 15,
    Contains = 16,
    IsBlank = 17,
    IsNotBlank = 18,
    SegmentEquals = 19,
    /// <summary>
    /// Other spelling of Equal that callers use.
    /// </summary>
    EqualTo = Equal,
    EQ = Equal,
    // The names 120's operator display strings give the comparisons above.
    IsGreaterThan = GreaterThan,
    IsGreaterThanOrEqualTo = GreaterThanOrEqual,
    IsLessThan = LessThan,
    IsLessThanOrEqualTo = LessThanOrEqual,
    Falls = FallsOn,
    Equals = Equal,
    DOES_NOT_CONTAIN_IN_LIST = 20,
    Greater = 21,
    GreaterEqual = 22,
    Has_Value = 23,
    IS_EMPTY = 24,
    IS_NOT_EMPTY = 25,
    IS_NOT_IN_LIST = 26,
    IS_SEGMENT_MATCH = 27,
    Is = 28,
    IsNot = 29,
    KeywordContains = 30,
    KeywordEndsWith = 31,
    KeywordIsBlank = 32,
    KeywordNotBlank = 33,
    KeywordNotEndsWith = 34,
    KeywordNotStartsWith = 35,
    KeywordStartsWith = 36,
    KeywordValue = 37,
    Less = 38,
    LessEqual = 39,
    NOT_EQUALS = 40,
    RelativeGreaterThan = 41,
    RelativeLessThan = 42,
    Is_Blank = IsBlank,
    Not_Equal = NotEqual,
    /// <summary>
    /// The date operators under the names the date rule configurations use.
    /// </summary>
    PeriodBefore = DaysBefore,
    PeriodAfter = DaysAfter,
    LessThanDate = Before,
    EqualDate = FallsOn,
    GreaterThanDate = After,
    NotEquals = NotEqual,
    IsEqual = Equal,
    EQUAL_TO = Equal,
    NOT_EQUAL_TO = NotEqual,
    GREATER_THAN = GreaterThan,
    GREATER_THAN_EQUAL_TO = GreaterThanOrEqual,
    LESS_THAN = LessThan,
    LESS_THAN_EQUAL_TO = LessThanOrEqual,
    NOT_IN = IS_NOT_IN_LIST,
    eEquals = Equal,
    eNotEquals = NotEqual,
    eGreaterThan = GreaterThan,
    eGreaterThanEqual = GreaterThanOrEqual,
    eLessThan = LessThan,
    eLessThanEqual = LessThanOrEqual,
    GreaterThanOrEqualTo = GreaterThanOrEqual,
    LessThanOrEqualTo = LessThanOrEqual,
    TO = Equal,
    // The names TasksUtils' search criteria report gives Less and LessEqual, beside Greater and
    // GreaterEqual.
    Lesser = Less,
    LesserEqual = LessEqual,
    // The keyword check's "not equal (like)" of several values, which every value must pass; no
    // caller or data gives its number.
    NotEqualsWithLike = 43,
  }
}
