using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Stored as long to fit the 64-bit flag and setting columns used elsewhere.
    /// </summary>
    public enum ImageRenderingStrategy : long
    {
        None = 0L,
        ForceBlackAndWhite = 1L,
        ColorImageAsJpeg = 2L,
        ColorImageAsJpegTiff = 3L,
        DetermineImageTypeForClient = 4L,
        DetermineImageTypeForWeb = 5L,
        BestFitPerPage = 6,
        ColorImageAsPngTiff = 7,
        GrayscaleImageAsG4Tiff = 8,
        Group4Image = 9,
        Interpreted = 10,
        TreeLosslessDynamic = 11,
        TryCacheThenStream = 12,
        TryLinkThenCache = 13,
        // The briefcase's page fetch: every image page converted to JPEG; no source gives its
        // number.
        ConvertTiffToJpegAlways = 14,
        // The Canvas viewer's names: page images with color ones as JPEG (bitonal ones stay
        // TIFF), and thumbnails as JPEG.
        BitonalColorOnly = ColorImageAsJpegTiff,
        ColorMask = ColorImageAsJpeg,
        // The Canvas upload service's copy of a page into another document: the image as stored,
        // only rotated and cropped; no source gives its number.
        RotateAndCropOnly = 15,
    }

    public enum ImageType : long
    {
        /// <summary>
        /// Negative sentinel kept well apart from the None value of zero.
        /// </summary>
        ReadOnlyHTMLForm = -126877696L,
        None = 0L,
        // Workflow's name for the page type of a read-only eForm.
        EFormReadOnly = ReadOnlyHTMLForm,
    }

    internal enum InstitutionSuperUser : long
    {
        Level2SuperUser = 99L,
    }

    public enum IrdType : long
    {
        None = 0L,
        IRD = 1L,
        ClippedIRD = 2L,
        IRDReport = 3L,
    }

    internal enum KeyQueryPrefix : long
    {
        NonCharTable = 0L,
        CharXTable = 1L,
        CharTable = 2L,
        IdName = 3L,
        SikgTable = 4L,
        MikgTable = 5L,
    }

    public enum LockMethodType : long
    {
        Undefined = 0L,
        UniqueIndex = 1L,
        OnBaseMutex = 2L,
    }

    public enum MetadataType : int
    {
        None = 0,
        UnsignedByte = 1,
        ASCIINulTerminated = 2,
        Unsigned16bit = 3,
        Unsigned32bit = 4,
        UnsignedRational = 5,
        Undefined = 7,
        Signed32bit = 9,
        SignedRational = 10,
    }

    public enum NoteCreationStatus : int
    {
        Failed = 0,
        Newed = 1,
        Updated = 2,
    }

    public enum OverlaySetting : int
    {
        OverlayOff = 0,
        OverlayOn = 1,
        SystemDefault = 2,
        All = 3,
        Builtin = 4,
        IgnoreIndexOverlay = 5,
        OverrideIndexOverlay = 6,
        ApplyOverlay = OverlayOn,
        Auto = SystemDefault,
        Enabled = OverlayOn,
        None = OverlayOff,
        UseOverlay = OverlayOn,
        PreventOverlay = OverlayOff,
        // The ShareBase archiver's name: pages come with their overlay applied.
        Annotated = OverlayOn,
        // The briefcase's names for a page fetched with or without its overlay.
        UseOverlay_ApplyToEntirePage = OverlayOn,
        NoOverlay_ApplyToEntirePage = OverlayOff,
        Apply = OverlayOn,
        // The export task's name for pages with their redactions and notes burned in.
        RedactsAndNotes = All,
        // The Canvas viewer's names for a page with or without its overlay.
        Overlay = OverlayOn,
        NoOverlay = OverlayOff,
        // The signature pad service's name for a stored signature's page as it was stored, with
        // no overlay laid over it.
        AddedOnly = OverlayOff,
    }

    public enum OverlayType : int
    {
        None = 0,
        View = 1,
        Print = 2,
        FaxCompatible = 3,
        HTML = 4,
        Rubberstamp = 5,
        Text = 6,
    }

    public enum PackageType : long
    {
        Zip = 0L,
    }

    public enum PrintRevisionType : int
    {
        CurrentRevision = 0,
        AllRevisions = 1,
        CurrentVersion = 2,
        AllVersions = 3,
    }

    /// <summary>
    /// Flags type where Unknown is zero, so it cannot be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum ProcessFlags : long
    {
        Unknown = 0L,
        Inactive = 1L,
        Active = 2L,
    }

    [Flags]
    internal enum QueryGeneratorOptions : long
    {
        None = 0L,
        AllowSort = 1L,
        Secure = 2L,
        Count = 4L,
        Distinct = 8L,
        AllowDefaultSort = 16L,
        CountDisplayTokens = 32L,
        ConsumeQuery = 64L,
        AddToHistory = 128L,
        IgnoreSecurityKeywords = 256L,
        ForceDistinctResults = 512L,
        SubSelectSQL = 1024L,
        GenericWorkflow = 2048L,
        DoNotAddPlusZeroToStatus = 4096L,
        ReturnItemNumOnly = 8192L,
    }

    public enum QuerySortOrder : long
    {
        ASC = 0L,
        DESC = 1L,
    }

    public enum RenditionSort : long
    {
        LowestFileTypeFirst = 0L,
        TextRenditionLast = 1L,
        NewestRenditionFirst = 2L,
        Alpha = 3,
        AlphaTextFirst = 4,
        Newest = 5,
    }

    public enum ResultsType : long
    {
        PageData = 0L,
        Image = 1L,
    }

    /// <summary>
    /// The bits are not contiguous; value 4 and value 8 are unused.
    /// </summary>
    [Flags]
    public enum ScanProcessFlags : long
    {
        BatchesRequired = 1L,
        TransitionTo = 2L,
        TransitionFrom = 16L,
        InProgressFollows = 32L,
        CheckWorkstation = 64L,
        Automate = 128L,
        RollbackRequired = 256L,
    }

    public enum SearchType : long
    {
        Text = 0L,
        Numeric = 1L,
        FormattedNumeric = 2L,
        Currency = 3L,
        Number = 4,
        NumberFormatted = 5,
        Form = 6,
        Dollar = 7,
        /// <summary>An alphanumeric (text) search: the same value as <see cref="Text"/>.</summary>
        Alphanumeric = Text,
    }

    public enum SecurityKeywordAdvanced : long
    {
        UserName = 4096L,
    }

    /// <summary>
    /// Masks split one flag word: low byte 0xFF is the operator, bits 8–11 (0xF00) the type, bits
    /// 12–15 (0xF000) the advanced flags such as UserName (4096).
    /// </summary>
    internal enum SecurityKeywordFlagMask : long
    {
        Operator = 255L,
        Type = 3840L,
        Advanced = 61440L,
    }

    public enum SecurityKeywordOperator : long
    {
        Equal = 0L,
        NotEqual = 1L,
        EqualTo = 2,
        NotEqualTo = 3,
    }

    public enum SecurityKeywordPrincipal : long
    {
        User = 0L,
        UserGroup = 1L,
    }

    /// <summary>
    /// AddToAll is zero, so it means no skip bit is set; SkipAll is 0xFFFFFFFF and sets all low 32
    /// bits, including unnamed ones.
    /// </summary>
    [Flags]
    public enum StorageOptions : long
    {
        AddToAll = 0L,
        SkipWorkflow = 1L,
        SkipAutoFoldering = 16L,
        SkipKeywordLogging = 32L,
        SkipThirdPartyECM = 128L,
        SkipMedicalRecords = 256L,
        SkipMeditech = 512L,
        SkipPendingXDS = 1024L,
        SkipAll = 4294967295L,
        AddToWorkflow = 4294967296,
        AppendNew = 8589934592,
        CreateAsNormalDocRev = 17179869184,
        DisableStoreHandlerCalls = 34359738368,
        DoNotAutoRender = 68719476736,
        FieldOverrideSecurity = 137438953472,
        IgnoreDocumentWorkflowTriggersOnIndex = 274877906944,
        IsNativeStorageOperation = 549755813888,
        OnlySpecifiedLifecycle = 1099511627776,
        ParameterizedKeywordDateFormatCheck = 2199023255552,
        PutIntoFolders = 4398046511104,
        SkipArchiveEventCreationAndProcessing = 8796093022208,
        StoreDocumentOnly = 17592186044416,
        StoreFields = 35184372088832,
        StoreKeywords = 70368744177664,
        Default = AddToAll,
        // The workflow core reloads the stored object's properties after a keyword copy; no
        // caller or data gives its bit, so it takes an unused one.
        ReloadObjectProperties = 140737488355328,
        // More workflow core names: no options, and storing the keywords, under their other
        // names; the rest have no caller or data that gives their bits, so they take unused ones.
        Nothing = AddToAll,
        Keywords = StoreKeywords,
        KeywordsOnly = StoreKeywords,
        NoVerify = 1L << 48,
        Reindex = 1L << 49,
        PropertyListData = 1L << 50,
        AllowUserOverrideForMinKeywords = 1L << 51,
        NoMarkup = 1L << 52,
        // Document separation's names: a split document keeps its source's external id, dates and
        // storing users; an index-only store writes no pages. No caller or data gives their bits.
        PreserveExternalId = 1L << 53,
        PreserveDates = 1L << 54,
        PreserveOnBaseID = 1L << 55,
        PreserveOnBaseWindowsUserID = 1L << 56,
        IndexOnly = 1L << 57,
        None = AddToAll,
        // The Unity indexing service's names for the skip options a scan queue's settings choose.
        DisallowKeywordLogging = SkipKeywordLogging,
        DisallowAutoFolder = SkipAutoFoldering,
        DisallowWorkflowInitiation = SkipWorkflow,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ApplyDocTypeHookup = 0x2,
        AutoGenerateKeywords = 0x4,
        Checkout = 0x8,
        CopyDocumentProperties = 0x40,
        CopyKeywordData = 0x800,
        DateLocked = 0x1000,
        DocTypeHookup = 0x2000,
        InvokeTrigger = 0x4000,
        KeepCheckedOut = 0x8000,
        LockForAfterStore = 0x10000,
        ModifyKeywords = 0x20000,
        Normal = 0x40000,
        PerformAutoImportProcessing = 0x80000,
        RefreshDocument = 0x100000,
        RetryOnRevStamp = 0x200000,
        SaveOBTrans = 0x400000,
        ScanForVirusesIfConfigured = 0x800000,
        Silent = 0x1000000,
        SilentIndexCheck = 0x2000000,
        SkipPackActivation = 0x4000000,
        SuppressNotifications = 0x8000000,
        Unlocked = 0x10000000,
        UpdateDocument = 0x20000000,
        UpdateDocumentKeywordModifiedDateTime = 0x40000000,
        UpdateDocumentLastModifiedDateTime = 0x80000000,
        // The canvas reindex's names for the skip options a scan queue's settings choose, and two
        // options no caller or data gives the bits of, so they take unused ones from the top.
        DoNotInitiateWorkflow = SkipWorkflow,
        DoNotAddToDefaultFolder = SkipAutoFoldering,
        DoNotLogKeywordModifications = SkipKeywordLogging,
        IgnoreDefaultForUnconfiguredKeywords = 1L << 61,
        DoNotApplyAutoKeywords = 1L << 62,
        // The load balancer's keyword store keeps the caller's document lock; no caller or data
        // gives its bit.
        SO_KEEPLOCK = 1L << 60,
        // The workflow archive listener's name for a store that fires no add-to-workflow event.
        SuspendEvents = SkipWorkflow,
        // The workflow tasks' store options: raising the store's events, an index-only store,
        // leaving a checked-out document so, and storing without workflow actions under their
        // names here; replacing the current version, storing no page segments and a temporary
        // store have no caller or data that gives their bits, so they take the last free ones.
        TriggerEvents = InvokeTrigger,
        IndexingOnly = IndexOnly,
        DontChangeCheckedOutStatus = KeepCheckedOut,
        SuppressWWActions = SkipWorkflow,
        ReplaceVersion = 1L << 59,
        NoSegments = 1L << 58,
        Temporary = 1L << 63,
        // The agenda module's copy of a form document names its storing module by these; every
        // bit is taken and no caller or data gives theirs, so they ask for no option.
        // The ShareBase archiver stores in deposited status, for the index queue, when the scan
        // queue does not initiate workflow: the store skips workflow. Every bit is taken.
        DepositedStatus = SkipWorkflow,
        Agent = Nothing,
        AgendaDataMngr = Nothing,
        Terminator = Nothing,
        // The workflow tasks' stores: adding to the review folder puts the document into folders;
        // caching, writing annotation text to an attachment, checking name lengths, an async
        // create, setting the work status, backing up and clearing have no free bit and no
        // caller or data that gives theirs, so they ask for no option.
        AddToReviewFolder = PutIntoFolders,
        Cache = Nothing,
        WriteAnnTextToAttachment = Nothing,
        CheckNameLengthLimits = Nothing,
        CreateAsync = Nothing,
        SetWorkStatus = Nothing,
        Backup = Nothing,
        Clear = Nothing,
        // Split and copy: skipping keyword type validation is no verify; keeping the user identity
        // keeps the storing user; the default official and hidden settings have no free bit.
        SkipKeywordTypeValidation = NoVerify,
        PersistUserIdentity = PreserveOnBaseID,
        DefaultOfficialDocument = Nothing,
        DefaultHidden = Nothing,
        // The REST API call's compressed store, and the PDF/TIFF file task's native and default
        // views and new revision, have no free bit either. A new revision is
        // CreateAsNormalDocRev.
        ForceCompression = Nothing,
        NativeView = Nothing,
        DefaultView = Nothing,
        NewRevision = CreateAsNormalDocRev,
        // Re-indexing stores a reindex.
        ReindexDocument = Reindex,
        // The keyword add task's workflow store has no free bit either.
        WorkflowStore = Nothing,
        // The Canvas services' explicit (not workflow) store, a store with no reference category
        // check, and the mobile form store's mark of form data have no free bit either.
        Explicit = Nothing,
        DisableRefCategoryValidation = Nothing,
        HasFormData = Nothing,
        // More workflow task stores: saving the transaction and leaving a check-out
        // unlocked under their names here; overwriting, checking in, skipping the document type's
        // retention and the eForm client synchronization and transaction options have no free bit
        // and no caller or data that gives theirs, so they ask for no option.
        SaveTransaction = SaveOBTrans,
        UnlockCheckedOutDocuments = Unlocked,
        ForceOverwrite = Nothing,
        DoCheckIn = Nothing,
        DoNotApplyDocTypeRetention = Nothing,
        SuppressSynchEClientData = Nothing,
        ProcessKeywordAndDocTypeTransactions = Nothing,
    }

    public enum StorageType : long
    {
        New = 0L,
        Update = 1L,
        Detect = 2L,
        Move = 3L,
        Archived = 4,
        DOCUMENT_NONE = 5,
        Database = 6,
        Native = 7,
        SynchronousMode = 8,
        SystemCache = 9,
        Reindex = 10,
        // Storing a document's image without the rest (the workflow core's keyword copy); no
        // caller or data gives its number, so it takes an unused one.
        ImageOnly = 11,
        // The workflow core's store kinds for keyword and name changes; no caller or data gives
        // their numbers, so they take unused ones.
        UseDefault = 12,
        Keyword = 13,
        Normal = 14,
        Server = 15,
        Full = 16,
        Workflow = 17,
        // The keyword deletion's database store: the database kind above.
        SqlDatabase = Database,
        Document = 18,
        MetaData = 19,
        Metadata = MetaData,
        // The Unity indexing service's store into a scan batch's existing unindexed documents; no
        // caller or data gives its number, so it takes an unused one from the high end.
        UnindexedDocuments = 30,
        // The SAP BIC IDoc indexer's store to the secondary storage group; no caller or data gives
        // its number, so it takes the high end of the gap below 30.
        SecondaryStorageGroup = 29,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Immediate = 20,
        Keywords = 21,
        LockForFileType = 22,
        Modify = 23,
        Primary = 24,
        // The load balancer's name for a keywords-only store.
        ST_KEYWORDS = Keywords,
        // The workflow tasks' store kinds: a modified document and a keyword modification under
        // their names here; the rest have no caller or data that gives their numbers, so they
        // take the free ones from 25 (SaveOption the next above 30).
        Modified = Modify,
        KWM = Keyword,
        UserData = 25,
        Latest = 26,
        Single = 27,
        Async = 28,
        SaveOption = 31,
        // More workflow task store kinds: a keyword data store is the keywords store, and a store
        // of no particular kind is a new one; the web service call's direct store, the web
        // request's page store and the question box's store have no caller or data that gives
        // their numbers, so they take unused ones from 40.
        KeywordData = Keywords,
        None = New,
        // The Adobe Sign retrieval's store of a new signed document.
        BuiltIn = New,
        Direct = 40,
        Pages = 41,
        Password = 42,
    }

    [Flags]
    public enum SystemActionFlags : long
    {
        None = 0L,
        IsMisfileEFormAction = 1L,
    }

    /// <summary>
    /// Bit positions are sparse; keep new values on unused powers of two.
    /// </summary>
    [Flags]
    public enum SystemFlags : long
    {
        DomainAutoLogin = 1L,
        QueryTimeSecurityKeys = 2L,
        InstitutionalQueries = 8L,
        EulaViewed = 32L,
        MarkupsWithoutRevisionStamp = 2048L,
        LockWithUniqueIndexes = 16384L,
        UserSpecifiedCommittedBatchRange = 65536L,
        ReadUncommittedCursors = 131072L,
        UseRealName = 524288L,
        ApiSecurityLockdown = 1048576L,
        RestrictiveOverrides = 16777216L,
        RestrictiveFolderOverrides = 33554432L,
        ChallengeLogonCore = 67108864L,
        DirectoryServiceEnhanced = 1L << 32,
        DirectoryServiceLdap = 1L << 33,
    }

    [Flags]
    public enum SystemsOfRecord : long
    {
        None = 0L,
        NotForReportCapture = 1L,
        Authorization = 2L,
        Verification = 4L,
        ReleaseToMeditech = 8L,
    }

    public enum TOCPageSize : long
    {
        Letter = 0L,
        Legal = 1L,
        A3 = 2L,
        A4 = 3L,
        Ledger = 4,
    }

    /// <summary>
    /// Values are minutes: one day is 24 × 60 = 1440, ten days 14400.
    /// </summary>
    public enum TempFileCleanUpTime : int
    {
        None = 0,
        OneDay = 1440,
        TwoDays = 2880,
        ThreeDays = 4320,
        FourDays = 5760,
        FiveDays = 7200,
        SixDays = 8640,
        SevenDays = 10080,
        EightDays = 11520,
        NineDays = 12960,
        TenDays = 14400,
    }

    /// <summary>
    /// Flags may combine, for example ManualDelete | Encrypted = 3.
    /// </summary>
    [Flags]
    public enum TemporaryCacheFlags : int
    {
        None = 0,
        ManualDelete = 1,
        Encrypted = 2,
    }

    [Flags]
    internal enum UpdateFileFlags2 : long
    {
        AlphaISBatchNumMain = 512L,
        AlphaISBatchNumLB = 1024L,
    }

    public enum WatermarkType : int
    {
        Text = 0,
        Document = 1,
        File = 2,
    }

    [Flags]
    public enum WopiSettingsFlags : long
    {
        EnableWopi = 1L,
        ViewRtfAsDoc = 2L,
        ViewCsvAsXls = 4L,
        DisableCoauth = 8L,
    }
}
