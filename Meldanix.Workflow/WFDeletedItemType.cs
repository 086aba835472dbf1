namespace Meldanix.Workflow {
  /// <summary>
  /// Type of a deleted workflow item.
  /// </summary>
  public enum WFDeletedItemType {
    /// <summary>
    /// There is no 0 member, so a default value is not a valid type.
    /// </summary>
    LifeCycle = 1,
    Queue = 2,
  }
}
