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
  }
}
