using System;

namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Distinct power-of-two bits, so several approver states can be stored together in one long.
    /// </summary>
    [System.Flags]
    public enum WorkItemApproverStatusFlags : long
    {
        MustApprove = 1,
        IsApprovalRole = 2,

        UserAutoApproved = 4,

        SystemAutoApproved = 8,
        IsSystemAutoApproved = 16,
        IsUserAutoApproved = 32,
    }
}
