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
    /// <summary>
    /// The queues' names: Assign adds the new member and keeps the others, Reassign replaces the
    /// one existing member, Reset drops every assignment first; Revert blanks every assignment
    /// and assigns nobody.
    /// </summary>
    Assign = KeepAllExistingAssignments,
    Reassign = ReassignSingle,
    Reset = ReassignAll,
    Revert = 5,
  }
}
