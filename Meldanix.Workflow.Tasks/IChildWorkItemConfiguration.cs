namespace Meldanix.Workflow.Tasks
{
  /// <summary>
  /// Settings for tasks that create child work items.
  /// </summary>
  public interface IChildWorkItemConfiguration
  {
    /// <summary>
    /// The queue ID (an integer) to transition the document to once the task is complete. The default, 0, indicates to not transition the document.
    /// Note: If this queue ID is not in the same lifecycle as the current document, the document will be removed from the lifecycle and added to the new lifecycle (similar to a global transition)
    /// </summary>
    long TransitionParentToQueueID { get; set; }

    /// <summary>
    /// The lifecycle ID (an integer) of the lifecycle that the child document will be added to.
    /// This can remain the default zero if the ChildQueueID is being used
    /// </summary>
    long ChildLifeCycleID { get; set; }

    /// <summary>
    /// The queue ID (an integer) that the child document will be assigned to.
    /// This can remain the default zero if the ChildLifeCycleID is being used
    /// </summary>
    long ChildQueueID { get; set; }

    /// <summary>
    /// Indicates whether the persistent properties of the parent should be copied to each child document.
    /// </summary>
    bool CopyPersistPropBagToChildWorkItems { get; set; }

    /// <summary>
    /// When true, any existing child work items are deleted, which changes how a repeat run
    /// behaves.
    /// </summary>
    bool DeleteExistingChildWorkItems { get; set; }
  }
}
