namespace Meldanix.Workflow {
  /// <summary>
  /// Type of a queue.
  /// </summary>
  public enum QueueType {
    /// <summary>
    /// StandardQueue is 0, the default type.
    /// </summary>
    StandardQueue = 0,
    MRMQueue = 1,
    RuleQueue = 2,
    ApprovalQueue = 3,
    ApprovalTracking = 5,
    WorkVisualization = 6,
    /// <summary>
    /// The name the approval (WAM) code checks; a queue reports its approval flag as ApprovalQueue.
    /// </summary>
    Approval = ApprovalQueue,
    // The workflow core's name for the medical records queue.
    MRM = MRMQueue,
    // A queue of the faceted kind (its flags2 bit); no code or data gives its number.
    FacetedBasedQueue = 7,
    // The MRM queues' name for an ordinary work queue.
    Work = StandardQueue,
  }
}
