namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// How approvers come to be assigned to an item; the approval history records it. FirstUser
    /// and Initial, and AutoApprove and AutoApprovedUser, are the same way under the names the
    /// callers use.
    /// </summary>
    public enum AssignApproversAs
    {
        ToBeDetermined,
        FirstUser,
        Initial = FirstUser,
        AutoApprovedUser,
        AutoApprove = AutoApprovedUser
    }
}
