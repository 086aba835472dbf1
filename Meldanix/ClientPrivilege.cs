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
        AICaptureAdministration = 184,
        ALL = 185,
        AccessCommissions = 186,
        AccessTileGroupXML = 187,
        AddPageEditPermission = 188,
        AdminRepair = 189,
        AdministerRecordsManagement = 190,
        AdministerScanners = 191,
        AdministerSite = 192,
        AdministerSystem = 193,
        Administrative = 194,
        AppendSelfPermission = 195,
        AppendWorkflowPermission = 196,
        ArchivePathsArchivePrivilege = 197,
        Assignment = 198,
        AssociateDocumentsPermission = 199,
        AutoFillSetStore = 200,
        AutoFillSetView = 201,
        BarcodePermission = 202,
        BypassSecurityGroup = 203,
        CanEditAndHideInMyTiles = 204,
        CanEditDocumentTypeData = 205,
        CanFindByHandle = 206,
        CanOverrideFieldSecurity = 207,
        CanRetrieveUser = 208,
        CanvasIndexerAccessPrivilege = 209,
        ChangeFolderManagedStatusOnClosedFolders = 210,
        ConfigurePolicies = 211,
        CreateEnvelopes = 212,
        CreateNotePermission = 213,
        CreatePages = 214,
        Create_Batch = 215,
        CustomerInformationModule_Configure = 216,
        CustomerInformationModule_View = 217,
        DB_LOCK_ADMINISTRATION = 218,
        DOCUMENT_DEATTACHFROMCASE = 219,
        DOC_EDIT_QUEUE_ITEM_TYPE = 220,
        DecryptKeywordData = 221,
        DeleteDocumentIndex = 222,
        DeleteDocuments = 223,
        DeleteFromDOCPOP = 224,
        DeleteGlobalScanFormats = 225,
        DeleteManagedFoldersAndDocs = 226,
        DeleteNotePermission = 227,
        DeleteOwnerNotePermission = 228,
        DeletePermission = 229,
        DisableMarkups = 230,
        DocumentMaintenance = 231,
        DocumentPurgeAccess = 232,
        DocumentTypeExecute = 233,
        DocumentViewOnly = 234,
        DocumentsView = 235,
        EditClassificationInformationPermission = 236,
        EditDocument = 237,
        EditDocumentIndex = 238,
        EditDocumentsTab = 239,
        EditIndexingForms = 240,
        EditMRDeficiency = 241,
        EditNotePermission = 242,
        EditOwnerNotePermission = 243,
        EncryptedKeywordAccess = 244,
        Envelope = 245,
        GlobalCheckIn = 246,
        HYCLIENTPRIVILEGE_SEARCH = 247,
        HighlightPermission = 248,
        ImageNow_Application_Forms_Access = 249,
        IndexDepartment = 250,
        InsertOtherDocumentsPermission = 251,
        InsertSelfPermission = 252,
        MANAGE_ACCOUNTS = 253,
        MODIFY_UNITY_ADMIN_TASK = 254,
        MailSend = 255,
        MaintainWorkView = 256,
        MakeActiveAndInactive = 257,
        ManageDocumentDistribution = 258,
        ManagePlanReviewFunctions = 259,
        MarkPagesPermission = 260,
        MedicalRecordsAdministration = 261,
        MedicalRecordsCompletion = 262,
        ModifyConfiguration = 263,
        ModifyDocumentIndexing = 264,
        ModifyKeywordDataPermission = 265,
        None = 266,
        NoteAddOnView = 267,
        ObscuretPermission = 268,
        PROCESS_IMPORTS = 269,
        PS880Modify = 270,
        PUBLIC_ROLE_ADMIN = 271,
        PerformAdminWebTasks = 272,
        PlaceHolds = 273,
        PostEvents = 274,
        ProcessDictationMarkTranscriptionReviewed = 275,
        Provide_Final_Approval = 276,
        Purge = 277,
        PurgeDocuments = 278,
        PurgeRetainedDocuments = 279,
        RETRIEVE_SECURE_KEYWORDS = 280,
        RUN_QUERY = 281,
        RemoveAssociatedDocumentsPermission = 282,
        RemoveFromWorkflowPermission = 283,
        RemoveHolds = 284,
        RemoveHoldsPlacedByOtherUsers = 285,
        ReportCapture = 286,
        ReportingHistory = 287,
        RetrieveDocuments = 288,
        RetrieveFolder = 289,
        RetrieveOwnerWorkObject = 290,
        RevisePermission = 291,
        SERVERADMIN_CREATE_QUEUE_ADMIN = 292,
        SYS_RIGHTS_ADMIN = 293,
        SapIntegrationManagerAccessRights = 294,
        ScanBlankPage = 295,
        ScanDeletePage = 296,
        Schedule_Log_In = 297,
        Schedule_Purge_Audit_Log = 298,
        Schedule_Tasks_Configure = 299,
        Schedule_View_Audit_Log = 300,
        Schedule_View_DataSource_and_Service_Names = 301,
        Search = 302,
        SecurityMaskedKeywords = 303,
        SecurityRightsAdmin = 304,
        SendOtherDocumentsToWorkflowPermission = 305,
        SendToWorkflowPermission = 306,
        Service = 307,
        ShareEnvelopes = 308,
        SignatureAdmin = 309,
        StorageProvider = 310,
        SuperUser = 311,
        SupervisorOverride = 312,
        SystemAdmin = 313,
        SystemAdminClientOrgChartEntry = 314,
        TransferBatch = 315,
        UNITY_ADMINISTRATION = 316,
        UPDATE = 317,
        UnitySecurityMasking = 318,
        UnmaskAutofillKeywords = 319,
        UploadDocuments = 320,
        UploadToDOCPOP = 321,
        UseClientRescan = 322,
        UseConfiguration = 323,
        UseWebCanvasService = 324,
        ViewClassificationInformationPermission = 325,
        ViewDocuments = 326,
        WorkViewTaskPaneConfigModify = 327,
        WorkflowAdministration = 328,
        WorkflowParticipation = 329,
        WorkflowPurgeDocumentCommand = 330,
        cpSystemAdminDebugLogging = 331,
        AccessSecurityMasked = 332,
        AccessToClassificationPlan = 333,
        AccessWorldwideWeb = 334,
        AddDocument = 335,
        AddDocuments = 336,
        AddPagesToDocument = 337,
        AddRelationships = 338,
        AdhocQueryAndReport = 339,
        Administration = 340,
        AdministrationTool = 341,
        AdministrativeCheckIn = 342,
        Administrator = 343,
        AdvancedAdministration = 344,
        AllowAccessToWorkView = 345,
        AllowKeywordModificationOverride = 346,
        AllowRotation = 347,
        BULK_EXPORT = 348,
        BatchDiscardPages = 349,
        BatchIndexFields = 350,
        BatchNameRw = 351,
        BatchScanQueueRw = 352,
        BlockUserFromSeeingTrashCan = 353,
        CAN_CACHE_DOC = 354,
        CAN_CREATE_DOC = 355,
        CAN_HIDE_MARKUP_REDACTION_WO_ASSOCIATOR = 356,
        CAN_IMPORT_DOC = 357,
        CAN_IMPORT_REVISION = 358,
        CAN_SIGN_WITH_PAD = 359,
        CPRIV_ACCESS_RESTRICTED_KEYWORDS = 360,
        CPRIV_ADMIN_MODULE = 361,
        CREATENEW = 362,
        CREATE_EFORMS = 363,
        CanSearch = 364,
        ChangeBatchQueueSettings = 365,
        ChangeControlEnvironmentManagement = 366,
        ConfigureBatchSettings = 367,
        ConfigureSystem = 368,
        CreatePageAttached = 369,
        CreateWebLink = 370,
        DELETE = 371,
        DatatypeSetup = 372,
        DeleteBatches = 373,
        DeletePagesFromDocument = 374,
        DeviceManagement = 375,
        DiscardFromBatchScan = 376,
        DmsAdmin = 377,
        DocHandleQueryRights = 378,
        DocSetDlgEditor = 379,
        DocumentCompositionAccess = 380,
        DocumentDelete = 381,
        DocumentMarkExpired = 382,
        DocumentModify = 383,
        DocumentMove = 384,
        DocumentPages = 385,
        DocumentRetentionAddExclusion = 386,
        DocumentRetentionRemoveExclusion = 387,
        DocumentView = 388,
        EFormLauncher = 389,
        EditKeywordTypes = 390,
        EditKeywordValues = 391,
        EncryptedKeywordsAccess2 = 392,
        Folders = 393,
        GIS_WORKFLOW = 394,
        HideDocumentsInTrashCanFromUser = 395,
        HxWorkflowManagement = 396,
        HxWorkflowUser = 397,
        IgnoreDocumentLock = 398,
        IgnoreHideKeywords = 399,
        IgnoreSecurityMask = 400,
        Index = 401,
        IntegrationStudio = 402,
        LabelRelease = 403,
        Library = 404,
        LinkKeywordRecords = 405,
        ManageStudyTables = 406,
        ManageUnityClientHosts = 407,
        Manage_Holds = 408,
        ManualScanning = 409,
        MaskedKeywordValuesView = 410,
        Modify = 411,
        ModifyBatchDocument = 412,
        ModifyBatches = 413,
        ModifyExistingDocuments = 414,
        ModifySecurityMaskedKeywords = 415,
        ModifyTextReports = 416,
        ModifyValidatedBatch = 417,
        Notes = 418,
        OVERRIDE_QUERY_RESTRICTIONS = 419,
        OverrideDocumentLocks = 420,
        OverrideDocumentSecurity = 421,
        OverrideFolderSecurity = 422,
        OverrideQueryWarnings = 423,
        PERFORM_CREATE_NEW_VERSION = 424,
        PRIV_ADMIN_KEYWORDING = 425,
        PRIV_CAN_RETRIEVE_DOCUMENT_PAGES = 426,
        PRIV_FILETYPE_READ = 427,
        PermanentlyDeleteDocuments = 428,
        PostEventOnFolder = 429,
        PrintQueueAdministration = 430,
        PurgeCommittedBatch = 431,
        PurgeDeletedItems = 432,
        PurgeFromBatchScan = 433,
        PurgeValidatedBatch = 434,
        QueryOverride = 435,
        RENDERFORMSCRIPTINTERACTIVEWIN32 = 436,
        RENDERFORMSCRIPTINTERACTIVEWIN64 = 437,
        RESERVED2048 = 438,
        ReindexDocumentsIncludingPublished = 439,
        RemoveFromBatch = 440,
        RemoveHoldFromFolder = 441,
        RemoveHoldToFolder = 442,
        RemoveObjects = 443,
        RemovePageFromNewBatch = 444,
        RestructureDocument = 445,
        RetentionAdmin = 446,
        Retrieval = 447,
        RetrieveFileFormats = 448,
        Revision = 449,
        RevisionDelete = 450,
        RevisionOverride = 451,
        RouteBatch = 452,
        SCRIPT_ADMIN = 453,
        SYSTEM_ADMINISTRATOR = 454,
        ScanBatchDelete = 455,
        ScanBatchDeleteComplete = 456,
        ScanBatchDeleteInProcess = 457,
        ScanDocDelete = 458,
        ScanRemoveDocumentFromBatch = 459,
        ScanningAbortBatch = 460,
        ScanningAdmin = 461,
        ScanningPrivileges = 462,
        ScanningVerify = 463,
        SkipValidationInIndependentBatch = 464,
        UndeleteDocumentVersions = 465,
        UnindexedDocument = 466,
        UnityScripts = 467,
        UnmaskKeywords = 468,
        UpdateIndexes = 469,
        UseDocumentInformation = 470,
        UserAdministration = 471,
        ViewApplet = 472,
        ViewFaxServer = 473,
        ViewFolderProperties = 474,
        ViewModifyChangeEVMUrl = 475,
        ViewModifyOnBaseConfigUrl = 476,
        ViewRecordsManagementHistory = 477,
        View_Restricted_RM_Object = 478,
        WFFilterTimeSettingsConfig = 479,
        WFFilterTimeSettingsModify = 480,
        WFWebService = 481,
        WF_DIRECT_SECURITY_ATTRIBUTE = 482,
        WORKFLOW_ADD = 483,
        WorkView_ManageWorkView = 484,
        WorkflowDefinition = 485,
        WorkflowImport = 486,
        WorkflowManager = 487,
        WorkflowProcessManagement = 488,
        WorkflowQueueMaintenance = 489,
        WorkflowResumeWorkflow = 490,
        XpAddFolderHold = 491,
        eFormAdmin = 492,
        eFormViewer = 493,
        View = 494,
        PURGE__SUBSYSTEM_CORE = 495,
        PURGE__SUBSYSTEM_RENDERING = 496,
        PURGE__SUBSYSTEM_WORKFLOW = 497,
        PURGE__SUBSYSTEM_BATCH_OPTIONAL = 498,
        RenditionTools = 499,
        // Named by the disconnected session, which grants it; no caller or data gives its number.
        OverrideRetentionDates = 500,
        // Overridden while workflow makes a PDF/TIFF rendition: the publishing prompt is not shown
        // and another user's check-out does not stop it (AdminDocumentCheckout). No caller or data
        // gives SuppressPublishingPrompt's number.
        SuppressPublishingPrompt = 509,
        BypassCheckOut = AdminDocumentCheckout,
    }
}
