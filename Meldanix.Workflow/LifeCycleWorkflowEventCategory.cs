namespace Meldanix.Workflow {
  /// <summary>
  /// Categories of workflow events raised by a life cycle.
  /// </summary>
  public enum LifeCycleWorkflowEventCategory {
    /// <summary>
    /// Values are shared with QueueWorkflowEventCategory, where ItemLeftQueue is also 2.
    /// </summary>
    ItemLeftLifecycle = 2,
  }
}
