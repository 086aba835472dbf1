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
    // The names 120's API task report gives the scoped and persistent bags.
    ScopedSession = Scoped,
    PersistantSession = PersistentWorkItem,
    WorkItemPersistent = PersistentWorkItem,
    Persist = PersistentWorkItem,
    Persistent = PersistentWorkItem,
    PersistedVariables = PersistentWorkItem,
    // The names 120's configuration items give these values.
    CoreSession = Session,
    CoreScopedSession = Scoped,
    CoreStateQueue = PersistentWorkItem,
    // The names document composition's workflow property placeholder gives them.
    SessionPropertyBag = Session,
    ScopedPropertyBag = Scoped,
    PersistentPropertyBag = PersistentWorkItem,
    PersistentWorkItemTaskPropertyBag = PersistentWorkItem,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    Global = 4,
    ThisAction = 5,
    ThisInstance = 6,
    ThisObject = 7,
  }
}
