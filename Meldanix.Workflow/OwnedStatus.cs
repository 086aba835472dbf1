namespace Meldanix.Workflow {
  /// <summary>
  /// Ownership status of a work item.
  /// </summary>
  public enum OwnedStatus {
    /// <summary>
    /// 0 means the item is not owned. System marks ownership held by the system.
    /// </summary>
    None = 0,
    NotOwned = None,
    Suspended = 1,
    Active = 2,
    System = 3,
    // The names the workflow core's ownership changes use: an owned item is active, a released
    // or available one is not owned.
    Owned = Active,
    Released = None,
    Available = None,
  }
}
