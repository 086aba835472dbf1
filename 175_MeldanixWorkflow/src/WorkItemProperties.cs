namespace Meldanix.Workflow {
  /// <summary>
  /// Built-in properties of a work item.
  /// </summary>
  public enum WorkItemProperties : long {
    /// <summary>
    /// Negative IDs from -201 to -213, which keep them apart from user-defined property IDs.
    /// </summary>
    ContentType = -201,
    ContentClass = -202,
    CurrentQueueID = -203,
    CurrentQueueName = -204,
    Priority = -205,
    OwnedBy = -206,
    OwnershipStatus = -207,
    EntryToQueueDate = -208,
    AssignedTo = -209,
    ItemTypeID = -210,
    ItemID = -211,
    CurrentLifeCycleID = -212,
    CurrentLifeCycleName = -213,
  }
}
