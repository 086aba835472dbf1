namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to Work Item Type x System Task List, which represents a WFWorkItemTypexSystemTaskList in the WFS.
  /// </summary>
  public interface IWorkItemTypexSystemTaskList {
    /// <summary>
    /// The type of item that the out of the box task event is occurring on.
    /// </summary>
    WorkItemType WorkItemType { get; }
    /// <summary>
    /// The ID of the item on which the out of the box task event is occurring on.
    /// </summary>
    long ItemTypeID { get; }
    /// <summary>
    /// The document type ID of the item on which the out of the box task event is occurring on.<br/>
    /// Note: (Unsupported feature) Life Cycle Item Class is deprecated.
    /// </summary>
    long WorkItemClassID { get; }
    /// <summary>
    /// The ID of the system task list that is executing the task.
    /// </summary>
    long TaskListID { get; }
  }
}
