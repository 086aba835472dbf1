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
    // The property bag utilities' names: the work item's life cycle ID property gives the ID of
    // the queue holding the item. The owner's user ID and the due date have no number from any
    // caller or data, so they take the next ones below -213.
    WorkItemType = ContentType,
    WorkItemTypeId = ItemTypeID,
    WorkItemID = ItemID,
    WorkItemLifeCycleID = CurrentQueueID,
    WorkItemQueueName = CurrentQueueName,
    LifeCycleID = CurrentLifeCycleID,
    WorkItemLifeCycleNameLocalized = CurrentLifeCycleName,
    WorkItemPriority = Priority,
    WorkItemOwner = OwnedBy,
    WorkItemOwnedStatus = OwnershipStatus,
    WorkItemAssignmentNames = AssignedTo,
    WorkItemOwnerID = -214,
    WorkItemDueDate = -215,
  }
}
