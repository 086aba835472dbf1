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
  }
}
