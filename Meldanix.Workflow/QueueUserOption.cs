namespace Meldanix.Workflow {
  /// <summary>
  /// User options for a queue.
  /// </summary>
  public enum QueueUserOption {
    /// <summary>
    /// Plain values, not flags.
    /// </summary>
    None = 0,
    CombinedInbox = 1,
    AutoDisplayAllItems = 2,
    // The names the workflow core uses: the combined view is the combined inbox, and the
    // auto-open option is stored as the auto-display-all-items flag (QueueDataAccess). Owned
    // queues and sorting are options of their own; no caller or data shows their numbers.
    Combined = CombinedInbox,
    ShowInCombined = CombinedInbox,
    IncludeInCombinedView = CombinedInbox,
    AutoOpenQueue = AutoDisplayAllItems,
    OwnedQueue = 3,
    Sorting = 4,
  }
}
