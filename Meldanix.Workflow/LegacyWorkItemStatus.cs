namespace Meldanix.Workflow {
  /// <summary>
  /// Status of a legacy work item.
  /// </summary>
  public enum LegacyWorkItemStatus {
    /// <summary>
    /// Deleted has the value 16, not 1. The values are meant to be stored.
    /// </summary>
    Active = 0,
    Deleted = 16,
    NotAcknowledged = 17,
  }
}
