namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Backed by long; the numeric values 0 and 1 identify whether escalation goes to a user or a
    /// role.
    /// </summary>
    public enum EscalateToType : long
    {
        ApprovalUser = 0,
        ApprovalRole = 1,
        // The escalation task's name for a single approval user.
        User = ApprovalUser,
    }
}
