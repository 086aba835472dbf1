namespace Meldanix.Workflow.Shared.WAM
{
    //NOTE: Needs to be kept in sync with the Server Side DB
    /// <summary>
    /// Kind of approver a row holds (approvalusertype). Group and UserGroup, and Role, ROLE and
    /// ApprovalRole, are the same kind under the names the callers use.
    /// </summary>
    public enum ApprovalUserType : long
    {
        User = 0,
        Group = 1,
        UserGroup = Group,
        Role = 2,
        ROLE = Role,
        ApprovalRole = Role,
        UserGroupMember = 3,
        RoleGroup = 4
    }
}
