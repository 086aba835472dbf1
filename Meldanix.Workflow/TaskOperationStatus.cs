namespace Meldanix.Workflow {
  /// <summary>
  /// Operation status of a task.
  /// </summary>
  public enum TaskOperationStatus {
    /// <summary>
    /// Canceling is the step between Executing and Canceled.
    /// </summary>
    NotStarted = 0,
    Executing = 1,
    RequiresUserInteraction = 2,
    Canceling = 3,
    Canceled = 4,
    Completed = 5,
    Failed = 6,
  }
}
