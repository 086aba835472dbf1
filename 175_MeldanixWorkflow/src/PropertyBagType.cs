namespace Meldanix.Workflow {
  /// <summary>
  /// Type of a property bag.
  /// </summary>
  public enum PropertyBagType {
    /// <summary>
    /// Unknown is -1. Session is 0, so it is the default value of the enum.
    /// </summary>
    Unknown = -1,
    Session = 0,
    Scoped = 1,
    PersistentWorkItem = 2,
    ClientSession = 3,
    WorkItemPersistent = PersistentWorkItem,
  }
}
