namespace Meldanix.Core
{
    /// <summary>
    /// Why the keywords of a folder's contents could not be modified.
    /// </summary>
    public enum ModifyContentsKeywordsErrorType
    {
        FolderNoPrivilege,
        FolderManagedStatus,
        FolderLocked,
        DocumentNoPrivilege,
        DocumentLocked,
        ReadOnlyDocument,
    }
}
