namespace Meldanix.Workflow {
  /// <summary>
  /// Unit of a time period.
  /// </summary>
  public enum PeriodUnit : long {
    /// <summary>
    /// BusinessDays is 0, so it is the default unit.
    /// </summary>
    BusinessDays = 0,
    Days = 1,
    Hours = 2,
    Minutes = 3,
    Years = 4,
    Months = 5,
    Weeks = 6,
    Quarters = 7,
    /// <summary>The date equals the expiration date; no count of periods.</summary>
    EqualExpirationDate = 8,
  }
}
