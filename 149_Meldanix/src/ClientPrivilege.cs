namespace Meldanix
{
    /// <summary>
    /// Defines the rights a user is granted for accessing certain system actions and functions.
    /// </summary>
    public enum ClientPrivilege
    {
        /// <summary>
        /// Create documents.
        /// </summary>
        CreateDocument = 0,
        /// <summary>
        /// Create sub folders, depending on existing value set security group membership.
        /// </summary>
        CreateFolder = 1,
        /// <summary>
        /// Import documents.
        /// </summary>
        Import = 2,
        /// <summary>
        /// Change document keywords.
        /// </summary>
        ReindexDocument = 3,
        /// <summary>
        /// Produce list reports.
        /// </summary>
        CreateListReport,
        /// <summary>
        /// View all document revisions.
        /// </summary>
        ViewRevisions,
        /// <summary>
        /// View documents, depending on existing value set security group membership.
        /// </summary>
        ViewDocument,
        /// <summary>
        /// View folder subfolders, depending on existing value set security group membership.
        /// </summary>
        ViewFolder,
        /// <summary>
        /// Add a document revision.
        /// </summary>
        CreateDeleteRevisions,
        /// <summary>
        /// Change document keywords.
        /// </summary>
        ModifyKeywords,
        /// <summary>
        /// View document keywords.
        /// </summary>
        ViewKeywords,
        /// <summary>
        /// Add document version.
        /// </summary>
        CreateVersions,
        /// <summary>
        /// View document versions.
        /// </summary>
        ViewVersions,
        /// <summary>
        /// Remove documents from the system, depending on existing value set security group membership.
        /// </summary>
        DeleteDocument,
        /// <summary>
        /// Remove folders from the system, depending on existing value set security group membership.
        /// </summary>
        DeleteFolder,
        /// <summary>
        /// View documents with restricted keywords, depending on existing value set security group membership.
        /// </summary>
        AccessRestrictedKeywords,
        /// <summary>
        /// Create cross references between documents.
        /// </summary>
        CreateReference,
        /// <summary>
        /// Use Word Document Composition.
        /// </summary>
        WordDocumentComposition,
        /// <summary>
        /// Use Image Document Composition.
        /// </summary>
        ImageDocumentComposition,
        /// <summary>
        /// Allows a user to perform composition configurations.
        /// </summary>
        DocumentCompositionAdministration,
        /// <summary>
        /// Replace document pages.
        /// </summary>
        ModifyDocument,
        /// <summary>
        /// Edit folder keywords, depending on existing value set and keyword type security group membership.
        /// </summary>
        ModifyFolderKeywords,
        /// <summary>
        /// Save Image Rotation.
        /// </summary>
        SaveRotation,
        /// <summary>
        /// View document history for a document.
        /// </summary>
        DocumentHistory,
        /// <summary>
        /// Allow a user to perform a search that may take a long time.
        /// </summary>
        LongRunningQuery,
        /// <summary>
        /// View and modify client information details.
        /// </summary>
        CustomerInformation,
        /// <summary>
        /// View other user's customer information details.
        /// </summary>
        AdminCustomerInformation,
        /// <summary>
        /// Override another user's document checkout.
        /// </summary>
        AdminDocumentCheckout,
        /// <summary>
        /// Retrieve a Document.
        /// </summary>
        RetrieveDocument,
        /// <summary>
        /// Add item to folders.
        /// </summary>
        AddItemsToFolder,
        /// <summary>
        /// Remove item from folders.
        /// </summary>
        RemoveItemsFromFolder,
        /// <summary>
        /// Print item.
        /// </summary>
        PrintDocument,
        /// <summary>
        /// Can e-mail documents stored within OnBase to intended recipients.
        /// </summary>
        MailDocument,
        /// <summary>
        /// Used to grant and revoke user access to all fields on the General settings tab in the form Workstation Options.
        /// </summary>
        WorkstationOptions,
        /// <summary>
        /// Create statements based on the keyword values entered.
        /// </summary>
        StatementGeneration,
        /// <summary>
        /// Used to grant and revoke user access to Management tab in the form Workstation Options.
        /// </summary>
        PlatterManagement,
        /// <summary>
        /// General Unity Desktop Client Rights.
        /// </summary>
        Workflow,
        /// <summary>
        /// Used to grant and revoke permissions to allow or prevent users to emulate a terminal directly within the client.
        /// </summary>
        TerminalEmulation,
        /// <summary>
        /// Create Staple.
        /// </summary>
        CreateStaple,
        /// <summary>
        /// Create Note.
        /// </summary>
        CreateNote,
        /// <summary>
        /// View Staple.
        /// </summary>
        ViewStaple,
        /// <summary>
        /// View Note.
        /// </summary>
        ViewNote,
        /// <summary>
        /// Delete Staple.
        /// </summary>
        DeleteStaple,
        /// <summary>
        /// Delete Note.
        /// </summary>
        DeleteNote,
        /// <summary>
        /// Full Text Text Search.
        /// </summary>
        FullTextSearch,
        /// <summary>
        /// Retrieve archived documents.
        /// </summary>
        RetrieveArchivedDocuments,
        /// <summary>
        /// Allow documents to be e-mailed within the Unity Desktop Client.
        /// </summary>
        MailInternalDocument,
        /// <summary>
        /// Exclude a document from being purged through retention.
        /// </summary>
        DocumentRetensionExclusion,
        /// <summary>
        /// Remove a document's exclusion to being purged through retention.
        /// </summary>
        RemoveDocumentRetentionExclustion,
        /// <summary>
        /// Disables the annotation toolbar from being added to documents in Unity clients.
        /// </summary>
        DisableMarkupToolbar,
        /// <summary>
        /// Restricted.
        /// </summary>
        WorkflowRestricted,
        /// <summary>
        /// Used to deploy and maintain the workview client.
        /// </summary>
        WorkView,
        /// <summary>
        /// Used to grant and revoke permissions to the Thumbnail Viewer command within the Unity Desktop Client.
        /// </summary>
        ThumbNailViewer,
        /// <summary>
        /// Used to grant and revoke permissions to the Foldering command within the Unity Desktop Client.
        /// </summary>
        Foldering,
        /// <summary>
        /// Used to grant and revoke permissions to the External Text Search command within the Unity Desktop Client.
        /// </summary>
        ExternalTextSearch,
        /// <summary>
        /// Displays the Document Information dialog.
        /// </summary>
        DocumentInformation,
        /// <summary>
        /// Used to grant and revoke permissions to the report groups option within the form Report  Capture Administration.
        /// </summary>
        REPORTGROUPS,
        /// <summary>
        /// Used to grant and revoke permissions to the form User Profile in Unity Desktop.
        /// </summary>
        UserProfiles,
        /// <summary>
        /// Used to grant or revoke permissions for a user to export a document to Word and add a document password.
        /// </summary>
        DocumentPassword,
        /// <summary>
        /// Used to grant or revoke permissions for a user to copy an image to the clipboard via the right click menu.
        /// </summary>
        CopyToClipboard,
        /// <summary>
        /// Used to grant or revoke permissions to the form Keyword Set Administration in Unity Desktop Client.
        /// </summary>
        KeywordSets,
        /// <summary>
        /// Used to grant or revoke permissions to the form Envelopes to clients.
        /// </summary>
        Envelopes,
        /// <summary>
        /// Used to grant or revoke permissions for the user to delete scanned pages.
        /// </summary>
        PurgeScannedBatches,
        /// <summary>
        /// Used to grant or revoke permissions for the user to delete committed batches.
        /// </summary>
        PurgeCommittedBatches,
        /// <summary>
        /// Used to grant or revoke permissions for the user to commit scanned pages.
        /// </summary>
        CommitScannedBatches,
        /// <summary>
        /// Used to grant or revoke permissions for the user to alter the queue the batch is in.
        /// </summary>
        ChangeBatchScanQueue,
        /// <summary>
        /// Used to grant or revoke permissions for the user to use the form Shared Envelope Properties.
        /// </summary>
        EnvelopeSharing,
        /// <summary>
        /// Used to grant or revoke permissions for the user to use the form Release of Information.
        /// </summary>
        ReleaseOfInformation,
        /// <summary>
        /// Used to grant or revoke permissions for the user to perform release of information related tasks.
        /// </summary>
        ReleaseOfInformationAdmin,
        /// <summary>
        /// Used to grant or revoke permissions for the user to add or modify Spicer Hotsopts.
        /// </summary>
        AddModifySpicerHotspots,
        /// <summary>
        /// Used to grant or revoke permissions to the option Rename Batch within the client.
        /// </summary>
        RenameScanBatches,
        /// <summary>
        /// Used to grant or revoke permissions to the option Show in folder history within the client.
        /// </summary>
        FolderHistory,
        /// <summary>
        /// Used to grant or revoke permissions to the module Folder Information in the client.
        /// </summary>
        FolderInformation,
        /// <summary>
        /// Used to grant or revoke permissions to the module Advanced Document Splitter within the client.
        /// </summary>
        AdvancedDocumentSplitter,
        /// <summary>
        /// Used to grant or revoke permission to an option in the client called Move.
        /// </summary>
        FolderMove,
        /// <summary>
        /// Used to grant or revoke permission to the option Folder Contents Keywords in the client.
        /// </summary>
        FolderContentsKeywords,
        /// <summary>
        /// Used to grant or revoke permission to the option Copy in the client.
        /// </summary>
        FolderCopy,
        /// <summary>
        /// Used to grant or revoke permissions to the form Release of Information Cancel in the client.
        /// </summary>
        ReleaseOfInformationCancel,
        /// <summary>
        /// Used to grant or revoke permissions to the form Users in the client.
        /// </summary>
        StatusViewUserManagement,
        /// <summary>
        /// Used to grant or revoke permissions to the form Client Administration Console in the client.
        /// </summary>
        DSClientAdministrator,
        /// <summary>
        /// Used to grant or revoke permissions to grant/deny rights in the client under the security tab.
        /// </summary>
        RMAdminSecurity,
        /// <summary>
        /// Members from here on carry no explicit value, so each takes the previous value plus one;
        /// inserting, removing or reordering any member above shifts every later numeric value.
        /// </summary>
        Client,
        Configuration,
        /// <summary>
        /// Stored or transmitted privileges are compared by number, so this block must keep its
        /// position relative to the documented members above.
        /// </summary>
        Scanning,
        IndexScannedDocuments,
        /// <summary>
        /// Upper-case names here and in REPORTGROUPS are used as they stand; renaming them breaks
        /// any code that parses or prints the member names.
        /// </summary>
        ARCHSCANEXEC,
        CDPublishing,
        Export,
        Parser,
        ExceptionReporting,
        MFCom,
        DocumentImportProcessor,
        CheckImaging,
        FullText,
        HtmlForms,
        AdminScheduler,
        /// <summary>
        /// The spelling "Maintainence" is part of the member name and must stay as is for
        /// name-based lookups to keep working.
        /// </summary>
        AdminDocumentMaintainence,
        AdminFolderMaintainence,
        AdminCOLD,
        AdminDIP,
        AdminCheck,
        DatabaseManagement,
        UserManagement,
        AdminTransactionLog,
        FindByHandle,
        AdminArchiveQueue,
        AdminImport,
        AdminWorkflow,
        RunScripts,
        AdminKeywordUpdate,
        /// <summary>
        /// PlaceHold and RemoveHold are separate privileges; granting one does not grant the other.
        /// </summary>
        PlaceHold,
        RemoveHold,
        RimAdmin,
        PostEvent,
        RMHistory,
        UnityAdmin,
        UnityDeveloper,
        WebClient,
        WorkviewConfiguration,
        OrgChart,
        DocRetentionAdmin,
        ReportCaptureAdmin,
        DirectoryImportProcessor,
        MobileClientExecute,
        /// <summary>
        /// The restricted and split-batch variants are distinct values from IndexScannedDocuments
        /// and are not implied by it.
        /// </summary>
        IndexScannedDocumentsRestricted,
        IndexScannedDocumentsSplitBatches,
        DocSeparate,
        DocumentPackets,
        ViewFolderKeywords,
        AdHocCavionNotify,
        TPSAuthor,
        TPSExecute,
        ClientSchedulerLogging,
        UnityScheduler,
        UnitySchedulerTaskManagement,
        UnitySchedulerLogView,
        UnitySchedulerServiceDetails,
        PlanReview,
        UnitySchedulerLogPurge,
        DocFolderPurgeAdmin,
        TestSystemCreation,
        ChangeTracking,
        EnvironmentValueMgmt,
        AddRemoveOnNonOpenFolder,
        /// <summary>
        /// AccessEncryptedKeywords and ViewUnmasked are separate values; holding one does not imply
        /// the other.
        /// </summary>
        AccessEncryptedKeywords,
        SignaturePadAdministration,
        RMDeleteOpenFolders,
        APIAdministration,
        Med2WebPhysicialPortal,
        ReleaseOfInformationAudit,
        FieldApplications,
        Folios,
        BPMNAdmin,
        DocumentTrackingAdmin,
        DeleteDocumentUncommitted,
        RMApproveFinalDisposition,
        ViewUnmasked,
        WebServerAdministration,
        TestSurveyAdmin,
        ApplicationServer,
        GIAdmin,
        AdvancedCapture,
        CreateHyperlink,
        HostedSigConfig,
        HostedSig,
        FullPageOCR,
        InteractiveDataCapture,
        DynamicAdvancedCapture,
        InteractiveAPCaptureLearn,
        DailyTaskAutomation,
        PersonalPageConfig,
        PersonalPageTemplates,
        HostedSigViewOnly,
        DeclareCertifiedRecord,
        UniversalScopeCaptureClient,
        DocDeleteRendition,
        OnDemandDiagnostics,
        UserDefinedCustomQueries,
        CaseViewer,
        GlobalScanFormatManagement,
        GenerateCSVFiles,
        DocumentRetentionInformation,
        SignWithSignaturePad,
        /// <summary>
        /// MediaStreaming is the last member, so a new privilege appended after it takes the next
        /// value without shifting any existing one.
        /// </summary>
        MediaStreaming,
        ALL = 184,
        AccessCommissions = 185,
        AccessTileGroupXML = 186,
        AddPageEditPermission = 187,
        AdminRepair = 188,
        AdministerRecordsManagement = 189,
        AdministerScanners = 190,
        AdministerSite = 191,
        AdministerSystem = 192,
        Administrative = 193,
        AppendSelfPermission = 194,
        AppendWorkflowPermission = 195,
        ArchivePathsArchivePrivilege = 196,
        Assignment = 197,
        AssociateDocumentsPermission = 198,
        AutoFillSetStore = 199,
        AutoFillSetView = 200,
        BarcodePermission = 201,
        BypassSecurityGroup = 202,
        CanEditAndHideInMyTiles = 203,
        CanEditDocumentTypeData = 204,
        CanFindByHandle = 205,
        CanOverrideFieldSecurity = 206,
        CanRetrieveUser = 207,
        ChangeFolderManagedStatusOnClosedFolders = 208,
        ConfigurePolicies = 209,
        CreateEnvelopes = 210,
        CreateNotePermission = 211,
        CreatePages = 212,
        Create_Batch = 213,
        Create_Document = CreateDocument,
        CustomerInformationModule_Configure = 214,
        CustomerInformationModule_View = 215,
        DB_LOCK_ADMINISTRATION = 216,
        DOCUMENT_DEATTACHFROMCASE = 217,
        DOC_EDIT_QUEUE_ITEM_TYPE = 218,
        DecryptKeywordData = 219,
        DeleteDocuments = 220,
        DeleteFromDOCPOP = 221,
        DeleteManagedFoldersAndDocs = 222,
        DeleteNotePermission = 223,
        DeleteOwnerNotePermission = 224,
        DeletePermission = 225,
        DisableMarkups = 226,
        DocumentMaintenance = 227,
        DocumentPurgeAccess = 228,
        DocumentViewOnly = 229,
        DocumentsView = 230,
        EditClassificationInformationPermission = 231,
        EditDocument = 232,
        EditDocumentsTab = 233,
        EditIndexingForms = 234,
        EditMRDeficiency = 235,
        EditNotePermission = 236,
        EditOwnerNotePermission = 237,
        EncryptedKeywordAccess = 238,
        Envelope = 239,
        GlobalCheckIn = 240,
        HYCLIENTPRIVILEGE_SEARCH = 241,
        HighlightPermission = 242,
        ImageNow_Application_Forms_Access = 243,
        IndexDepartment = 244,
        InsertOtherDocumentsPermission = 245,
        InsertSelfPermission = 246,
        MANAGE_ACCOUNTS = 247,
        MODIFY_UNITY_ADMIN_TASK = 248,
        MailSend = 249,
        MaintainWorkView = 250,
        MakeActiveAndInactive = 251,
        ManageDocumentDistribution = 252,
        ManagePlanReviewFunctions = 253,
        MarkPagesPermission = 254,
        MedicalRecordsAdministration = 255,
        MedicalRecordsCompletion = 256,
        ModifyDocumentIndexing = 257,
        ModifyKeywordDataPermission = 258,
        None = 259,
        NoteAddOnView = 260,
        ObscuretPermission = 261,
        PROCESS_IMPORTS = 262,
        PS880Modify = 263,
        PUBLIC_ROLE_ADMIN = 264,
        PerformAdminWebTasks = 265,
        PlaceHolds = 266,
        PostEvents = 267,
        ProcessDictationMarkTranscriptionReviewed = 268,
        Provide_Final_Approval = 269,
        Purge = 270,
        PurgeDocuments = 271,
        PurgeRetainedDocuments = 272,
        RETRIEVE_SECURE_KEYWORDS = 273,
        RemoveAssociatedDocumentsPermission = 274,
        RemoveFromWorkflowPermission = 275,
        RemoveHolds = 276,
        RemoveHoldsPlacedByOtherUsers = 277,
        ReportCapture = 278,
        ReportingHistory = 279,
        RetrieveDocuments = 280,
        RetrieveFolder = 281,
        RetrieveOwnerWorkObject = 282,
        RevisePermission = 283,
        SERVERADMIN_CREATE_QUEUE_ADMIN = 284,
        SYS_RIGHTS_ADMIN = 285,
        SapIntegrationManagerAccessRights = 286,
        Schedule_Log_In = 287,
        Schedule_Purge_Audit_Log = 288,
        Schedule_Tasks_Configure = 289,
        Schedule_View_Audit_Log = 290,
        Schedule_View_DataSource_and_Service_Names = 291,
        Search = 292,
        SecurityMaskedKeywords = 293,
        SecurityRightsAdmin = 294,
        SendOtherDocumentsToWorkflowPermission = 295,
        SendToWorkflowPermission = 296,
        Service = 297,
        ShareEnvelopes = 298,
        SignatureAdmin = 299,
        StorageProvider = 300,
        SuperUser = 301,
        SupervisorOverride = 302,
        SystemAdmin = 303,
        SystemAdminClientOrgChartEntry = 304,
        UNITY_ADMINISTRATION = 305,
        UPDATE = 306,
        UnitySecurityMasking = 307,
        UnmaskAutofillKeywords = 308,
        UploadDocuments = 309,
        UploadToDOCPOP = 310,
        UseClientRescan = 311,
        UseConfiguration = 312,
        ViewClassificationInformationPermission = 313,
        ViewDocuments = 314,
        WorkViewTaskPaneConfigModify = 315,
        WorkflowAdministration = 316,
        WorkflowParticipation = 317,
        WorkflowPurgeDocumentCommand = 318,
        cpSystemAdminDebugLogging = 319,
        AICaptureAdministration = 320,
        CanvasIndexerAccessPrivilege = 321,
        DeleteDocumentIndex = 322,
        DeleteGlobalScanFormats = 323,
        DocumentTypeExecute = 324,
        EditDocumentIndex = 325,
        ModifyConfiguration = 326,
        RUN_QUERY = 327,
        ScanBlankPage = 328,
        ScanDeletePage = 329,
        TransferBatch = 330,
        UseWebCanvasService = 331,
    }
}
