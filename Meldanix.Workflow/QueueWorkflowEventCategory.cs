namespace Meldanix.Workflow {
  /// <summary>
  /// Categories of workflow events raised by a queue.
  /// </summary>
  public enum QueueWorkflowEventCategory {
    /// <summary>
    /// Starts at 2, the same as LifeCycleWorkflowEventCategory.
    /// </summary>
    ItemLeftQueue = 2,
    OwnershipChanged = 3,
    AssignmentChanged = 4,
    WatermarkLimitReached = 5,
    ItemAssignmentHasChanged = AssignmentChanged,
    OwnershipHasChanged = OwnershipChanged,
  }
}
