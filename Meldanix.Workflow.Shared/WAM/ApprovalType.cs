namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// How the approvers of a level decide: all of them (AllMustApprove is UnanimousApproval) or
    /// a majority.
    /// </summary>
    public enum ApprovalType : long
    {
        UnanimousApproval = 0,
        AllMustApprove = UnanimousApproval,
        MajorityApproval = 1
    }
}
