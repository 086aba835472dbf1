namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Approval status of a work item or of one approver on it. Stored as its number
    /// (approvalstatus, audit log ExtraInfo2/3, task configuration "Status"), so existing numbers
    /// must not be renumbered. None, Pending, Rejected and Approved carry the numbers of
    /// <see cref="StatusEnum"/>.
    /// </summary>
    public enum ApprovalStatusType : long
    {
        None = 0,
        Pending = 1,
        Rejected = 2,
        Approved = 3,
        NotRequired = 4,
        NotAssigned = 5,
        Satisfied = 6,
        Cleared = 7,
        Under_Review = 8,
        NeedsApproval = 9,
        /// <summary>
        /// A task whose status setting was never chosen.
        /// </summary>
        NotConfigured = 10
    }
}
