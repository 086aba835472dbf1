namespace Meldanix.Workflow {
  /// <summary>
  /// How a work item is reassigned.
  /// </summary>
  public enum ReassignType {
    /// <summary>
    /// 0 removes only the assignment to the current user.
    /// </summary>
    UnassignFromCurrentUser = 0,
    RemoveAllExistingAssignments = 1,
    KeepAllExistingAssignments = 2,
    ReassignAll = 3,
    ReassignSingle = 4,
  }
}
