namespace Meldanix.Workflow {
  /// <summary>
  /// Type of a task.
  /// </summary>
  public enum TaskType {
    /// <summary>
    /// Values identify the kind of ITask.
    /// </summary>
    Action = 0,
    Rule = 1,
    TaskList = 2,
    Unknown = 3,
  }
}
