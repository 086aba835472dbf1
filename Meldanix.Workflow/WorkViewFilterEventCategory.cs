namespace Meldanix.Workflow {
  /// <summary>
  /// Categories of workflow events raised by a WorkView filter.
  /// </summary>
  public enum WorkViewFilterEventCategory {
    /// <summary>
    /// 1, as the core's WorkflowEventCategories.OnCreateObject: an item of the source's kind was created.
    /// </summary>
    OnCreateObject = 1,
  }
}
