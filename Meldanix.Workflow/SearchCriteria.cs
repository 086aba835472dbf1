namespace Meldanix.Workflow {
  /// <summary>
  /// Which records a search covers.
  /// </summary>
  public enum SearchCriteria : long {
    /// <summary>
    /// AllRecords is 0, the default.
    /// </summary>
    AllRecords = 0,
    SpecificRecords = 1,
    /// <summary>
    /// The name the configuration services give the all-records search ("all files": no keyword
    /// settings).
    /// </summary>
    Filename = AllRecords,
    /// <summary>
    /// The name workflow's keyword record rule gives the search without keyword settings: any
    /// non-blank record of the type passes.
    /// </summary>
    Exists = AllRecords,
    /// <summary>
    /// The keyword record copy and modify tasks' names for the search with no conditions.
    /// </summary>
    None = AllRecords,
    All = AllRecords,
    FindAll = AllRecords,
    /// <summary>
    /// The keyword record deletion's name for it: any record of the type is deleted.
    /// </summary>
    Any = AllRecords,
  }
}
