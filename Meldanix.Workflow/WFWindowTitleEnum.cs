namespace Meldanix.Workflow {
  /// <summary>
  /// Windows that can carry a title.
  /// </summary>
  public enum WFWindowTitleEnum : long {
    /// <summary>
    /// Count equals UserInteraction (4), so this enum cannot be used to tell those two values
    /// apart.
    /// </summary>
    LCTree = 1,
    Inbox = 2,
    WorkFolder = 3,
    UserInteraction = 4,
    Count = 4,
    LifeCycleTree = 5,
    RelatedItems = 6,
    // The names the configuration repository (120) gives these windows.
    LifeCycle = LifeCycleTree,
    LifeCycleTitle = LifeCycleTree,
    QueueInbox = Inbox,
    WorkItemList = Inbox,
    InBoxTitle = Inbox,
    Related = RelatedItems,
    RelatedItemTitle = RelatedItems,
    UIWindow = UserInteraction,
    UserInteractionWindow = UserInteraction,
    UserInteractionUserPane = UserInteraction,
    UserInteractionTitle = UserInteraction,
    // The names 120's configuration items give these values.
    CurrentDocuments = UserInteraction,
    Documents = RelatedItems,
      // The configuration repository (017) reads the user interaction window's title under this name.
      Workview = UserInteraction,
      // The names the configuration repository's queue handler (017) reads the queue's window titles under.
      QueueLCHistory = LifeCycleTree,
      QueueInboxFilteredList = Inbox,
      QueuePortalMultiFilteredList = RelatedItems,
      QueueUIWND = UserInteraction,
  }
}
