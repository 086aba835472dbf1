namespace Meldanix.WorkView
{
  /// <summary>
  /// Execution context is a single value, not a combinable flag set.
  /// </summary>
  public enum FilterExecutionContext
  {
    Normal,
    Embedded,
    ContextualTaskPane,
    Calendar,
  }
}
