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
  }
}
