namespace Meldanix.Workflow {
  /// <summary>
  /// Which work items a queue query lists.
  /// </summary>
  public enum QueueQueryListType {
    /// <summary>
    /// 0 lists every item. The other values narrow the list by assignee or owner.
    /// </summary>
    AllWorkItems = 0,
    UnassignedWorkItems = 1,
    UserWorkItems = 2,
    GroupWorkItems = 3,
    RoleWorkItems = 4,
    CurrentUser = 5,
    AllOwnedByCurrentUser = 6,
    All = 7,
    AllAssigned = 8,
    Allowed = 9,
    ApprovalQueue = 10,
    ApprovalQueueForDisplay = 11,
    ArchiveAvailable = 12,
    CurrentUserQueues = 13,
    GroupsOnly = 14,
    None = 15,
    Owner = 16,
    Queue = 17,
    Role = 18,
    RolesOnly = 19,
    Unassigned = 20,
    User = 21,
    UserGroup = 22,
    UsersOnly = 23,
    WorkItemInWorkflow = 24,
    Default = 25,
    AssignedToMe = 26,
    Coverage = 27,
    // A name WorkView's workflow utility uses (load-balanced work items); no caller or data shows
    // its number, so it takes an unused one.
    LoadBalance = 28,
  }
}
