namespace Meldanix.Workflow {
  /// <summary>
  /// Sort order of the items in a queue.
  /// </summary>
  public enum QueueSortBy {
    /// <summary>
    /// None means no explicit sort order.
    /// </summary>
    None = 0,
    ItemHandle = 1,
    ItemName = 2,
    EntryDate = 3,
    ItemDate = 4,
    Priority = 5,
  }
}
