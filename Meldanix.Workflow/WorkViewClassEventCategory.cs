namespace Meldanix.Workflow {
  /// <summary>
  /// Categories of workflow events raised by a WorkView class.
  /// </summary>
  public enum WorkViewClassEventCategory {
    /// <summary>
    /// 1, as the core's WorkflowEventCategories.OnCreateObject: an item of the source's kind was created.
    /// </summary>
    OnCreateObject = 1,
  }
}
