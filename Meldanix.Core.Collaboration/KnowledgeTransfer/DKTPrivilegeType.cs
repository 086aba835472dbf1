namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// The Document Knowledge Transfer privileges PermissionHelper checks. The tiles name the
    /// same privileges by what they open: the document control screens are the admin privileges,
    /// the reading group and reading queue views the member and approval viewer privileges.
    /// </summary>
    public enum DKTPrivilegeType
    {
        ReadingGroupMember,
        ApprovalViewer,
        DocAdmin,
        ComplianceAdmin,
        MemberAdmin,
        ApprovalAdmin,

        ViewDocumentsInReadingGroups = ReadingGroupMember,
        ViewDocumentsInReadingQueue = ApprovalViewer,
        DocumentControlPolicies = DocAdmin,
        DocumentControlStandards = ComplianceAdmin,
        DocumentControlReadingGroups = MemberAdmin,
        DocumentControlApprovalQueue = ApprovalAdmin,
    }
}
