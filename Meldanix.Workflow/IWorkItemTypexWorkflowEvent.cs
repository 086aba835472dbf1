namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to Work Item Type x Workflow Event, which represents a WFLCWItypexWFEvent in the WFS.
  /// </summary>
  public interface IWorkItemTypexWorkflowEvent {
    /// <summary>
    /// The ID of the Document Type on which the workflow event is occurring.<br/>
    /// This is not used for irregular life cycle events.
    /// It is not set for most life cycle events.
    /// </summary>
    long WorkItemTypeID { get; }
    /// <summary>
    /// The ID of the workflow event.
    /// </summary>
    long WorkflowEventID { get; }
  }
}
