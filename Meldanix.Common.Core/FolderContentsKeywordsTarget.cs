using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Which contents of a folder get the keywords when a folder's contents keywords are modified:
    /// its documents, its child folders, or both.
    /// </summary>
    [Flags]
    public enum FolderContentsKeywordsTarget : long
    {
        None = 0,
        Documents = 1,
        Folders = 2,
        DocumentsOnly = Documents,
        FoldersOnly = Folders,
        FoldersAndDocuments = Documents | Folders,
        ChildDocuments = Documents,
        ChildFolders = Folders,
        FolderAndChildDocuments = Documents | Folders,
    }
}
