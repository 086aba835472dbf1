/*
 * Defines modes and context-menu item numbers for folder lists and folder document lists. Every
 * member has an explicit value, so reordering the declarations does not change any member's
 * number.
 */
namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// The mode of a folder document list.
    /// </summary>
    public enum FolderDocumentListMode
    {
        /// <summary>
        /// Default is 0, so an unset mode field reads as Default.
        /// </summary>
        Default = 0,
        Template = 1,
        Filter = 2
    }

    /// <summary>
    /// Represents a menu item in the folder document list context menu.
    /// </summary>
    public enum FolderDocumentMenuItem
    {
        /// <summary>
        /// Numbers here differ from FolderMenuItem for the same action: Briefcase is 1 in both, but
        /// Delete is 6 here and 5 there.
        /// </summary>
        AddDocumentAsReference = 0,
        Briefcase = 1,
        CheckOutDocument = 2,
        ClearSelected = 3,
        CopyToFolder = 4,
        ComposeDocument = 5,
        Delete = 6,
        ExecuteWorkflow = 7,
        FilterDocuments = 8,
        FolderContents = 9,
        FolderContentsKeywords = 10,
        Keywords = 11,
        KeywordsFolderAndDocs = 12,
        KeywordsFolderAndChild = 13,
        KeywordsFolderChildAndDocs = 14,
        MoveToFolder = 15,
        OpenInNewWindow = 16,
        OpenWorkflow = 17,
        Refresh = 18,
        RemoveFromFolder = 19,
        RevisionRendition = 20,
        SendTo = 21,
        SendToFile = 22,
        SendToInternalUser = 23,
        SendToEnvelope = 24,
        Separator = 25,
        /// <summary>
        /// Keeping SplitDocument at 26 holds GeneratePacket and later members at their numbers; any
        /// reference to it produces an obsolete warning at compile time.
        /// </summary>
        [System.Obsolete("SplitDocument is currently not implemented in the Web Client")]
        SplitDocument = 26,
        GeneratePacket = 27,
        Template = 28,
        ViewSelected = 29,
        Workflow = 30
    }

    /// <summary>
    /// The mode of a folder list.
    /// </summary>
    public enum FolderListMode
    {
        Default = 0,
        Query = 1,
        Related = 2
    }

    /// <summary>
    /// Represents a menu item in the folder list context menu.
    /// </summary>
    public enum FolderMenuItem
    {
        /// <summary>
        /// These plural names, such as AddDocumentsAsReference and CheckOutDocuments, are distinct
        /// from the singular members in FolderDocumentMenuItem.
        /// </summary>
        AddDocumentsAsReference = 0,
        Briefcase = 1,
        CheckOutDocuments = 2,
        ClearSelected = 3,
        CreateNewFolder = 4,
        Delete = 5,
        DisplayDispositionStatus = 6,
        FindFolder = 7,
        FolderContents = 8,
        FolderContentsFolderAndDocuments = 9,
        FolderContentsFolderAndChildFolders = 10,
        FolderContentsFolderChildFoldersAndDocuments = 11,
        FolderContentsKeywords = 12,
        History = 13,
        Keywords = 14,
        OpenInNewWindow = 15,
        PlaceHold = 16,
        PostEvent = 17,
        Print = 18,
        Refresh = 19,
        Separator = 20,
        ViewHolds = 21,
        ViewSelected = 22,
        SendTo = 23,
        /// <summary>
        /// CreateFolderPopLink is the highest value here, 24.
        /// </summary>
        CreateFolderPopLink = 24
    }
}
