namespace Meldanix.Workflow {
  /// <summary>
  /// Categories of workflow events raised by a unity form.
  /// </summary>
  public enum UnityFormWorkflowEventCategory {
    /// <summary>
    /// 1, as the core's WorkflowEventCategories.OnCreateObject: an item of the source's kind was created.
    /// </summary>
    OnCreateObject = 1,
  }
}
