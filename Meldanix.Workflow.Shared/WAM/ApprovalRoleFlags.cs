using System;

namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// The bits of an approval role's flags column (approvalrole.flags). The workflow core reads
    /// them as ErrorIfEmpty and UseErrorRoleIfEmpty, the configuration repository as
    /// ErrorWhenNoUsersOverride and SendToErrorIfNoUsers.
    /// </summary>
    [Flags]
    public enum ApprovalRoleFlags : long
    {
        /// <summary>An empty role is an error, whatever the role's source.</summary>
        ErrorIfEmpty = 0x1,
        /// <summary>An empty role is not an error, also for a SQL role.</summary>
        UseErrorRoleIfEmpty = 0x2,
        ErrorWhenNoUsersOverride = ErrorIfEmpty,
        SendToErrorIfNoUsers = UseErrorRoleIfEmpty,
    }
}
