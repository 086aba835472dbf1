namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Where an approval role takes its users from (approvalrolesource). StaticList and
    /// UsersAssignedDirectlyToRole, and SQL and ExternalConfiguration, are the same source under
    /// the names the callers use.
    /// </summary>
    public enum ApprovalRoleSourceType
    {
        StaticList,
        UsersAssignedDirectlyToRole = StaticList,
        Keyword,
        SQL,
        ExternalConfiguration = SQL,
        UnityScript,
        SecurityGroup,
        // The name 120's configuration items give a role sourced from a security group.
        Group = SecurityGroup,
    }
}
