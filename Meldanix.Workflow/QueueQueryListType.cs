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
    // Names the workflow core's queue queries use (ownership and load-balancing lists, counts,
    // pending lists, inbox reports); no caller or data shows their numbers, so they take unused
    // ones. The e-prefixed names are the item-count rule's names of All, User, UserGroup and Role.
    Owned = 29,
    OwnedCount = 30,
    CountOwnedAndUnassigned = 31,
    NotAssigned = 32,
    OwnedAndUnassigned = 33,
    OwnedAndUnassignedCount = 34,
    Count = 35,
    GroupMember = 36,
    AllOwnable = 37,
    OnPending = 38,
    OnFilterPending = 39,
    Assigned = 40,
    TeamAssigned = 41,
    Vacation = 42,
    Current = 43,
    CurrentDefault = 44,
    ForUser = 45,
    ForGroup = 46,
    ForRole = 47,
    UserAndGroups = 48,
    Main = 49,
    Inbox = 50,
    eAll = All,
    eUser = User,
    eUserGroup = UserGroup,
    eRole = Role,
  }
}
