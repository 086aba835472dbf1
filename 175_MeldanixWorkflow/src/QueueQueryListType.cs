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
  }
}
