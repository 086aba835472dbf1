namespace Meldanix.Foldering
{
    using System;
    
    /// <summary>
    /// Describes the privileges a user or user group has for managing <see cref="T:Meldanix.Foldering.IFolder"/> objects in
    /// ONBase.
    /// </summary>
    [Flags]
    public enum FolderPrivilege : long
    {
        /// <summary>
        /// No privilege. 
        /// </summary>
        None = 0,
        /// <summary>
        /// The privilege to define the folders and their contents, such as document types, keywords, keyword types, 
        /// combination keyword sets,
        /// and reports.
        /// </summary>
        FolderSystem = 1,
        /// <summary>
        /// The privilege to view the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderView = 2,
        /// <summary>
        /// The privilege to delete the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderDelete = 4,
        /// <summary>
        /// The privilege to modify the keyword types of the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderModifyKeywords = 8,
        /// <summary>
        /// The privilege to create new <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderCreate = 16,
        /// <summary>
        /// The privilege to add items to the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderAddItems = 32,
        /// <summary>
        /// The privilege to remove items from the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderRemoveItems = 64,
        /// <summary>
        /// The privilege to move the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderMove = 128,
        /// <summary>
        /// The privilege to modify keywords of contents within the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderContentsKeywords = 256,
        /// <summary>
        /// The privilege to copy the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderCopy = 512,
        /// <summary>
        /// The privilege to view the contents within the <see cref="T:Meldanix.Foldering.IFolder"/> objects.
        /// </summary>
        FolderHistory = 1024,
        /// <summary>
        /// The privilege to view the <see cref="T:Meldanix.Foldering.IFolder"/> object keywords.
        /// </summary>
        FolderViewKeywords = 2048,
        /// <summary>
        /// The privilege to
        /// view the <see cref="T:Meldanix.Foldering.IFolder"/> object keywords.FolderView
        /// delete the <see cref="T:Meldanix.Foldering.IFolder"/> objects.FolderDelete
        /// modify the keyword types of the <see cref="T:Meldanix.Foldering.IFolder"/> objects.FolderModifyKeywords
        /// create new <see cref="T:Meldanix.Foldering.IFolder"/> objects.FolderCreate
        /// add items to the <see cref="T:Meldanix.Foldering.IFolder"/> objects.FolderAddItems
        /// remove items from the <see cref="T:Meldanix.Foldering.IFolder"/> objects.FolderRemoveItems
        /// move the <see cref="T:Meldanix.Foldering.IFolder"/> objects.FolderMove
        /// modify keywords of contents within the <see cref="T:Meldanix.Foldering.IFolder"/> objects.FolderContentsKeywords
        /// copy the <see cref="T:Meldanix.Foldering.IFolder"/> objects.FolderCopy
        /// view the contents within the <see cref="T:Meldanix.Foldering.IFolder"/> objectsFolderHistory
        /// view the <see cref="T:Meldanix.Foldering.IFolder"/> object keywords.FolderViewKeywords
        /// define the folders and their contents, such as document types, keywords, keyword types, 
        /// combination keyword sets,
        /// and reports.FolderSystem
        /// </summary>
        FolderAllPrivileges = 65535,
        AddItems = 65536,
        CanModifyKeywords = 131072,
        CanViewKeywords = 262144,
        DeleteItems = 524288,
        FT_HISTORY_VIEW = 1048576,
        ManageKeywords = 2097152,
        PRIVATE_DOCTYPE_VIEW = 4194304,
        RemoveItems = 8388608,
        Retrieve = 16777216,
        Search = 33554432,
        SuperUser = 67108864,
        View = 134217728,
        WorkflowView = 268435456,
        // The names FolderType's checks use for the privileges above.
        CreateFolders = FolderCreate,
        QueryAccessToFolders = FolderView,
        // The Unity folder service's names.
        AddFolder = FolderCreate,
        KeywordChange = FolderModifyKeywords,
        // The Canvas foldering and keyword panel services' names.
        Create = FolderCreate,
        FPRIV_VIEW_KEYWORDS = FolderViewKeywords,
        FPRIV_MODIFY_KEYWORDS = FolderModifyKeywords,
    }
}
