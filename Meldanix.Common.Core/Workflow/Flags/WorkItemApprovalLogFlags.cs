using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of an entry of the work item approval log.
    /// </summary>
    [Flags]
    public enum WorkItemApprovalLogFlags : long
    {
        AutoApprovedUser = 0x1,
        FromAssignFirstUser = 0x2,
        LastAuditEntryWasApprovedByUserWithApproveOnReassignRight = 0x4,
    }
}
