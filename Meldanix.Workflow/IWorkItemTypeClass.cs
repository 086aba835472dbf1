namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to WFWorkItemTypeClassView, which represents a WFWorkItemTypeClass object in the object model.
  /// </summary>

  public interface IWorkItemTypeClass : INameLocalized {
    /// <summary>
    /// WorkItemType and Name are the only members of this class that are still in use.
    /// </summary>
    WorkItemType WorkItemType { get; }
    /// <remarks>
    /// This property is nolonger used.
    /// </remarks>
    long ID { get; }
    /// <summary>
    /// Name of the work item type class.
    /// </summary>
    string Name { get; }
    /// <remarks>
    /// This property is nolonger used.
    /// </remarks>
    long IconID { get; }
  }
}
