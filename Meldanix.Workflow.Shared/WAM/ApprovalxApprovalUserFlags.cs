using System;

namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Flags of an approval process's approver row (approvprocxapprovuser). The configuration
    /// writes 1 when the approver is not expanded into its users: the row then holds the ID of a
    /// role, which the process keeps as a role.
    /// </summary>
    [Flags]
    public enum ApprovalxApprovalUserFlags : long
    {
        None = 0,
        RoleID = 1,
    }
}
