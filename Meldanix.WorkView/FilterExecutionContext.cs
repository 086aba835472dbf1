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

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    Default = 4,
    Folder = 5,
    List = 6,
    None = 7,
    ObjectBrowsing = 8,
    QueryResult = 9,
    QuickFilter = 10,
    Report = 11,
    Viewer = 12,
    WebAccess = 13,
    WebClient = 14,
    // The configuration repository's (017) filter preview runs as the normal WorkView client.
    WorkView = Normal,
  }
}
