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
    // The queue's names for its stored sort orders (011 Queue.SortBy); document type and page
    // count have no caller or data that gives their numbers, so they take the next ones.
    Unsorted = None,
    DocumentName = ItemName,
    DateCreated = ItemDate,
    DocumentType = 6,
    NumberPages = 7,
  }
}
