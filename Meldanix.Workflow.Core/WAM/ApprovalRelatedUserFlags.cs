using System;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Flags of an approval related user row: a delegation limited to its start and end dates
    /// (ApprovalsDataAccess writes 1 when the date range is used).
    /// </summary>
    [Flags]
    public enum ApprovalRelatedUserFlags : long
    {
        None = 0,
        UseDateRange = 1,
    }
}
