using System;

namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Distinct power-of-two bits, so several approver states can be stored together in one long.
    /// RoleID and AutoApprovedUser are the names the approvals data access writes them under.
    /// </summary>
    [System.Flags]
    public enum WorkItemApproverStatusFlags : long
    {
        MustApprove = 1,
        IsApprovalRole = 2,
        RoleID = IsApprovalRole,

        UserAutoApproved = 4,

        SystemAutoApproved = 8,
        IsSystemAutoApproved = 16,
        IsUserAutoApproved = 32,
        AutoApprovedUser = IsUserAutoApproved,
    }
}
