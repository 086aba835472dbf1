namespace Meldanix.Controls.Web.DocumentSelect
{
    /// <summary>
    /// Represents a menu item in the DocumentSelectorBase context menu.
    /// </summary>
    public enum MenuItem
    {
        /// <summary>
        /// Represents the item to add a document as a reference.
        /// </summary>
        AddDocumentAsReference = 0,
        /// <summary>
        /// Represents the item to add a document to a reading group.
        /// </summary>
        AddToReadingGroup = 1,
        /// <summary>
        /// Represents the item to add a document to a workspace.
        /// </summary>
        AddToWorkspace = 2,
        /// <summary>
        /// Represents the item to add to briefcase.
        /// </summary>
        Briefcase = 3,
        /// <summary>
        /// Represents the item to check out a document.
        /// </summary>
        CheckOut = 4,
        /// <summary>
        /// Represents the item to open the collaboration list.
        /// </summary>
        Collaboration = 5,
        /// <summary>
        /// Represents the item to open combined view settings.
        /// </summary>
        CombinedViewSettings = 6,
        /// <summary>
        /// Represents the item to create a list report.
        /// </summary>
        CreateListReport = 7,
        /// <summary>
        /// Represents the item to create a new thread on the collaboration window.
        /// </summary>
        CreateNewThread = 8,
        /// <summary>
        /// Represents the item to launch the data miner.
        /// </summary>
        DataMine = 9,
        /// <summary>
        /// Represents the item to delete a document.
        /// </summary>
        Delete = 10,
        /// <summary>
        /// Represents the item to add a document to the envelope.
        /// </summary>
        Envelope = 11,
        /// <summary>
        /// Represents the item to execute a workflow.
        /// </summary>
        ExecuteWorkflow = 12,
        /// <summary>
        /// Represents the item to open the folder browser dialog and file a document.
        /// </summary>
        File = 13,
        /// <summary>
        /// Represents the item to open the document history.
        /// </summary>
        History = 14,
        /// <summary>
        /// Represents the item to set Keywords in the document.
        /// </summary>
        Keywords = 15,
        /// <summary>
        /// Represents the item to start a knowledge transfer.
        /// </summary>
        KnowledgeTransfer = 16,
        /// <summary>
        /// Represents the item to send the document to the mail recipient.
        /// </summary>
        MailRecipient = 17,
        /// <summary>
        /// Represents the item to open the document in a new window.
        /// </summary>
        OpenInNewWindow = 18,
        /// <summary>
        /// Represents the item to open the workflow lifecycle (Document work history and document audit trail).
        /// </summary>
        OpenWorkflow = 19,
        /// <summary>
        /// Represents the item to print the selected documents.
        /// </summary>
        Print = 20,
        /// <summary>
        /// Represents the item to open the properties.
        /// </summary>
        Properties = 21,
        /// <summary>
        /// Represents the item to reindex.
        /// </summary>
        Reindex = 22,
        /// <summary>
        /// Represents the item to remove the selected documents from an envelope.
        /// </summary>
        RemoveFromEnvelope = 23,
        /// <summary>
        /// Represents the item to open the revision rendition.
        /// </summary>
        RevisionRendition = 24,
        /// <summary>
        /// Represents the item to send to.
        /// </summary>
        SendTo = 25,
        /// <summary>
        /// Represents the item for a seperator.
        /// </summary>
        Separator = 26,
        /// <summary>
        /// Represents the item to send to the server print queue.
        /// </summary>
        ServerPrintQueue = 27,
        /// <summary>
        /// Represents the item to show the combined view.
        /// </summary>
        ShowCombinedView = 28,
        /// <summary>
        /// Represents the item to view threads.
        /// </summary>
        ViewThreads = 29,
        /// <summary>
        /// Represents the item to open the workflow.
        /// </summary>
        Workflow = 30,
        /// <summary>
        /// Represents the item to show all recent versions of the document instances.
        /// </summary>
        ShowAllDocuments = 31,
        /// <summary>
        /// Represents the item to show the disposition status in the selected document list.
        /// </summary>
        DisplayDispositionStatus = 32,

        /// <summary>
        /// Represents the item to add a document to briefcase.
        /// </summary>
        AddToBriefcase = 33,

        /// <summary>
        /// Represents the item to send a document to an internal user
        /// </summary>
        InternalUser = 34,

        /// <summary>
        /// Represents the item to search for all occurrences of a document across all users.
        /// </summary>
        SeeOtherUsersDocuments = 35,

        /// <summary>
        /// Represents the menu item to open the notes viewer.
        /// </summary>
        Notes = 36,

        /// <summary>
        /// Represents the menu item to open the route document dialog.
        /// </summary>
        RouteDocument = 37,

        /// <summary>
        /// Represents the menu item to open the compose document dialog.
        /// </summary>
        ComposeDocument = 38,

        /// <summary>
        /// Represents the menu item to open the digital signature dialog.
        /// </summary>
        DigitalSignature = 39,

        /// <summary>
        /// Represents the menu item to open the view thumbnails overlay
        /// </summary>
        ViewThumbnails = 40,

        /// <summary>
        /// Represents the item to view the contents of a folder.
        /// </summary>
        Folder = 41,

        /// <summary>
        /// Represents the workflow menu item that opens the System Tasks dialog
        /// </summary>
        WorkflowSystemTasks = 42,

        /// <summary>
        /// Represents the menu item used to create a DocPop Integration Link
        /// </summary>
        CreateDocPopLink = 43,

        /// <summary>
        /// Represents the menu item used to open the document retention dialog with exclude from document retention process checkbox enabled
        /// </summary>
        DocumentRetention = 44,

        /// <summary>
        /// Represents the menu item used to exclude the specified document from the retention process
        /// </summary>
        ExcludeFromDocRetention = 45,

        /// <summary>
        /// Represents the menu item used to remove the exclusion on the document for the retention process
        /// </summary>
        RemoveExclusionFromDocRetention = 46,

        /// <summary>
        /// Represents the menu item used to reindex the specified document for the retention process
        /// </summary>
        DocRetentionReindex = 47,

        /// <summary>
        /// Represents the menu item used to delete the specified document for the retention process
        /// </summary>
        DocRetentionDelete = 48,

        /// <summary>
        /// Represents the workflow menu item for displaying the workflow locations of the selected document.
        /// </summary>
        ShowWorkflowLocations = 49,

        /// <summary>
        /// Represents the workflow menu item that opens the Reassign Work Item dialog
        /// </summary>
        ReassignWorkItem = 50,

        /// <summary>
        /// Represents the workflow menu item that opens the Rebalance Work Item dialog
        /// </summary>
        RebalanceWorkItem = 51,

        /// <summary>
        /// Represents the menu item to open the ownership dialog.
        /// </summary>
        ChangeOwnership = 52,

        /// <summary>
        /// Represents the item to display the ownership.
        /// </summary>
        Ownership = 53,

        /// <summary>
        /// Represents the item to take ownership.
        /// </summary>
        TakeOwnership = 54,

        /// <summary>
        /// Represents the item to release ownership.
        /// </summary>
        ReleaseOwnership = 55,

        /// <summary>
        /// Represents the item to open a map.
        /// </summary>
        Map = 56,

        /// <summary>
        /// Represents the menu item to open the new document dialog.
        /// </summary>
        CreateNewDocument = 57,

        /// <summary>
        /// Represents the menu item used to generate a CSV from the selected documents
        /// </summary>
        GenerateCSV = 58,

        /// <summary>
        /// Represents the item used to copy a DocPop Integration Link
        /// </summary>
        CopyDocPopLink = 59,

        /// <summary>
        /// Represents the menu item to retrieve the most recent scanning transaction for the selected documents.
        /// </summary>
        RetrieveTransaction = 60,

        /// <summary>
        /// Represents the menu item to create a list of selected documents.
        /// </summary>
        CreateKeywordList = 61,
        
        /// <summary>
        /// SplitDocument is currently not implemented in the Web Client.
        /// </summary>
        [System.Obsolete("SplitDocument is currently not implemented in the Web Client")]
        SplitDocument = 63,
    }
}
