namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for display items in work items.
  /// </summary>
  public interface IWorkItemDisplayItem : IDocumentDisplayItem {
    /// <summary>
    /// Gets the type of the display item.
    /// </summary>
    WorkItemDisplayItemAttribute TokenValue { get; }
  }
}
