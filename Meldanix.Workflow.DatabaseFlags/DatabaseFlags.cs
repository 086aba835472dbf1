using System;

namespace Meldanix.Workflow.DatabaseFlags
{
    #pragma warning disable RCS1154 // Sort enum members.
    #pragma warning disable RECS0029 // If statement affects nothing.
    #pragma warning disable CS1591 // All enums in this file are internal and will not have xml documentation.
    /// <summary>
    /// One flags type shared by many kinds of action, so the meaning of a bit depends on the action
    /// that reads it. Many members share a value, so testing a bit cannot tell them apart, and a
    /// ToString of a value prints whichever name the runtime picks.
    /// </summary>
    [Flags]
    public enum ActionFlags : long
    {
        /// <summary>
        /// InheritKeywords, EnableDocumentTypeOnly, UseSpecifiedAddress and the other members set
        /// to 1 are the same bit, so setting one sets them all.
        /// </summary>
        InheritKeywords                         = 0x00000001,
        EnableDocumentTypeOnly                  = 0x00000001,
        UseSpecifiedAddress                     = 0x00000001,
        UseUsersAddress                         = 0x00000002,
        FromKeyword                             = 0x00000002,
        BreakAll                                = 0x00000004,
        DisplaySeparate                         = 0x00000010,
        AllowWildCards                          = 0x00000010,
        UseCurrentDate                          = 0x00000020,
        FromRelatedKeyword                      = 0x00000040,
        KeepCommonKeywords                      = 0x00000080,
        UseDocumentHandle                       = 0x00000100,
        FillDocumentHandle                      = 0x00000200,
        HidePrintDialog                         = 0x00000400,
        Disabled                                = 0x00000800,
        Breakpoint                              = 0x00001000,
        UseTopLevelWindow                       = 0x00002000,
        DisplayForInput                         = 0x00004000,
        SuppressRefresh                         = 0x00008000,
        RemoveDocumentFromWorkflow              = 0x00010000,
        ReInsertIntoWorkflow                    = 0x00020000,
        ClearKeywords                           = 0x00040000,
        ReplaceKeywords                         = 0x00080000,
        AutoIndex                               = 0x00100000,
        PrimaryPane                             = 0x00100000,
        ResolveDocumentType                     = 0x00200000,
        UseActiveKeywords                       = 0x00400000,
        UsePageRangeForPrinting                 = 0x00800000,
        LogExecution                            = 0x40000000,
        /// <summary>
        /// The high bit of the low 32 is written as a negative long, so it sign-extends: the stored
        /// value is 0xFFFFFFFF80000000. It tests equal to PurgeDocAllDocTypes and AddDocument, and
        /// it also sets every bit from 32 to 63.
        /// </summary>
        AttachRelated                           = -0x80000000L,
        SaveOnSubmit                            = 0x00000400,
        InitiateWFOnSubmitForm                  = 0x00008000,
        CopyDocHandleToProperty                 = 0x00800000,
        ConstantValue                           = 0x00000001,
        DecrementValue                          = 0x00000001,
        UseRealName                             = 0x00000001,
        NoOverwrite                             = 0x00000001,
        UseArray                                = 0x00000010,
        FromWorkItemProperty                    = 0x00000008,
        DeleteEmptyValues                       = 0x00000080,
        ReadingGroupUsePreviousRevision         = 0x00000001,
        ReadingGroupUseGroup                    = 0x00000002,
        ReadingGroupImportant                   = 0x00000010,
        PrintFirstRevision                      = 0x00400000,
        InheritSelected                         = 0x00000008,
        UseUserID                               = 0x00000001,
        UseUserName                             = 0x00000002,
        UseUserRealName                         = 0x00000004,
        /// <summary>
        /// A zero member can never be tested with HasFlag, because it always returns true. Mask the
        /// field with KeyValueFromMask and compare the result with == instead.
        /// </summary>
        KeyValueFromSpecificValue               = 0x00000000,
        KeyValueFromProperty                    = 0x00000001,
        KeyValueFromKeyword                     = 0x00000002,
        /// <summary>
        /// The two low bits hold a value from 0 to 3, not separate flags. For example, (flags &amp;
        /// KeyValueFromMask) == KeyValueFromKeyword selects 2.
        /// </summary>
        KeyValueFromMask                        = 0x00000003,
        /// <summary>
        /// Bits 4 to 7 hold one of the Version* values below. Compare (flags &amp;
        /// StampVersionFrom) against them, since VersionFromProp (0x30) contains both
        /// VersionConfigured and VersionFromKeyword.
        /// </summary>
        StampVersionFrom                        = 0x000000F0,
        VersionDialog                           = 0x00000000,
        VersionConfigured                       = 0x00000010,
        VersionFromKeyword                      = 0x00000020,
        VersionFromProp                         = 0x00000030,
        StampNoBreak                            = 0x00000004,
        CancelAllForms                          = 0x00000010,
        BreakTopDocument                        = 0x00000010,
        BreakTimer                              = 0x00000001,
        DoNotBreakProcessing                    = 0x00000004,
        BreakOnError                            = 0x00000001,
        EnableDocFileTypeCombos                 = 0x00200000,
        AllowModifyKeywords                     = 0x04000000,
        AllowInitiateWorkflow                   = 0x08000000,
        InitiateWorkflowDefaultOn               = 0x10000000,
        InitiateWorkflowDefaultOff              = 0x20000000,
        ForceDocStorage                         = 0x00000010,
        ForceDocType                            = 0x00000020,
        DisableImportDlg                        = 0x00000040,
        ForcePreview                            = 0x00000080,
        Interactive                             = 0x00000100,
        OverrideTemplate                        = 0x00000200,
        BatchServices                           = 0x00000400,
        Synchronous                             = 0x00002000,
        NewTemplates                            = 0x00004000,
        PurgeDocAllDocTypes                     = -0x80000000L,
        UseDocumentDiskGroup                    = 0x08000000,
        UseKeywordDiskGroup                     = 0x10000000,
        KeyContainsDiskGroupID                  = 0x20000000,
        ReadingGroupOneGroup                    = 0x00000002,
        ReadingGroupAllRevisions                = 0x00000008,
        RemoveUserAssignments                   = 0x00000010,
        BreakCurrentDocOnly                     = 0x00000020,
        doNotCheckIn                            = 0x00000010,
        CreateNewDocumentFromSelectedPages      = 0x00000001,
        BreakDocumentOnEachPage                 = 0x00000002,
        SplitDocumentInheritAllKeys             = 0x00000100,
        SplitDocumentInheritSelectedKeys        = 0x00000200,
        SplitDocumentInheritNotes               = 0x00010000,
        SplitDocumentInitWF                     = 0x00020000,
        SplitDocumentAllowModifyKeys            = 0x00040000,
        SplitDocumentInheritKeys                = 0x00080000,
        /// <summary>
        /// This is a two-bit selector like KeyValueFromMask. SetPriorityFromSpecificValue is 0, so
        /// it only means "specific value" after masking.
        /// </summary>
        SetPriorityFromMask                     = 0x00000003,
        SetPriorityFromSpecificValue            = 0x00000000,
        SetPriorityFromFromProperty             = 0x00000001,
        SetPriorityFromFromKeyword              = 0x00000002,
        DoNotChangeDocumentType                 = 0x01000000,
        DoNotExpandAutofill                     = 0x02000000,
        EnableReverseKeysetLookup               = 0x04000000,
        DisplayDocumentTypeReadOnly             = 0x08000000,
        ResetToUpdate                           = 0x00000001,
        CreateFileCreatePDFFile                 = 0x00000001,
        CreateFileCreateTiffFile                = 0x00000002,
        CreateFileSaveFileAsRendition           = 0x00000100,
        CreateFileSaveFileAsNewDocument         = 0x00000200,
        CreateFileInheritKeywords               = 0x00010000,
        CreateFileInheritNotes                  = 0x00020000,
        CreateFileInitiateWorkflow              = 0x00040000,
        CreateFileInheritAllKeywords            = 0x01000000,
        CreateFileInheritSelectedKeywords       = 0x02000000,
        CreateFileKeepColor                     = 0x04000000,
        AddNewSecondaryValues                   = 0x00000010,
        PromptUser                              = 0x00000020,
        /// <summary>
        /// DateFromKeyword equals DateFromMask (3). Testing a bit with HasFlag(DateFromConst) is
        /// also true for DateFromKeyword, so compare the masked value instead.
        /// </summary>
        DateFromMask                            = 0x00000003,
        DefaultDate                             = 0x00000000,
        DateFromConst                           = 0x00000001,
        DateFromProp                            = 0x00000002,
        DateFromKeyword                         = 0x00000003,
        None                                    = 0x00000000,
        InheritNotificationOptions              = 0x00000001,
        InheritUsers                            = 0x00000002,
        InheritDocumentRights                   = 0x00000004,
        InheritWorkviewRights                   = 0x00000008,
        InheritThreadRights                     = 0x00000010,
        InheritMeetingRights                    = 0x00000020,
        InheritAdministrationRights             = 0x00000040,
        AddDocument                             = -0x80000000L,
        /// <summary>
        /// The owner source lives in the low four bits, 0 to 4 are in use. Compare (flags &amp;
        /// OwnerFromMask) with the OwnerFrom* values.
        /// </summary>
        OwnerFromMask                           = 0x0000000F,
        OwnerFromSpecificValue                  = 0x00000000,
        OwnerFromProperty                       = 0x00000001,
        OwnerFromKeyword                        = 0x00000002,
        OwnerCurrentUser                        = 0x00000003,
        OwnerSameAsInQueue                      = 0x00000004,
        PopulateHTMLKeywords                    = 0x00000001,
        AllowToAddFields                        = 0x00000002,
        HideCancelButton                        = 0x00000004,
        AllowUserToCancel                       = 0x00000001,
        UseCustomPrompt                         = 0x00000010,
        LockRelatedDocument                     = 0x00000200,
        DocuSignSuppressNotifications           = 0x00008000,
        DocuSignLaunchEmbeddedSend              = 0x00010000,
        ActionUpsertsValuesInMemory = 2147483648,
        AddSynchKeywords = 4294967296,
        BreakProcessingOnFail = 8589934592,
        COPY_DOCUMENT_HANDLE_TO_EFORM_PROPERTY = 17179869184,
        CallWebServiceNewStyle = 34359738368,
        CollaborationAddDocumentToWorkspace = 68719476736,
        CopyDocHandleToProp = 137438953472,
        DISPLAY_FORM_FOR_INPUT = 274877906944,
        DisplayForm = 549755813888,
        DoNotAllowSave = 1099511627776,
        DoesntAutoSaveResults = 2199023255552,
        FILL_IN_DOCUMENT_HANDLE_ON_SAVE = 4398046511104,
        FROM_PROPERTY = 8796093022208,
        FillDocHandle = 17592186044416,
        INHERIT_SELECTED_KEYWORDS = 35184372088832,
        INITIATE_WORKFLOW_ON_SUBMIT = 70368744177664,
        IncrementRetentionTimeframe = 140737488355328,
        InheritSelectedKeywords = 281474976710656,
        InheritanceOptionsDocumentRights = 562949953421312,
        InheritanceOptionsMeetingRights = 1125899906842624,
        InheritanceOptionsMetaRights = 2251799813685248,
        InheritanceOptionsNotifications = 4503599627370496,
        InheritanceOptionsThreadRights = 9007199254740992,
        InheritanceOptionsUsers = 18014398509481984,
        InheritanceOptionsWorkViewRights = 36028797018963968,
        InitiateWorkflow = 72057594037927936,
        NewDocumentComposition = 144115188075855872,
        NoForm = 288230376151711744,
        PreviewDocument = 576460752303423488,
        RelateByKeyword = 1152921504606846976,
        RelateLockToParent = 2305843009213693952,
        SuppressErrorOnNull = 4611686018427387904,
        INHERIT_KEYWORDS = InheritKeywords,
        Important = ReadingGroupImportant,
        SAVE_ON_SUBMIT = SaveOnSubmit,
        UseGroup = ReadingGroupUseGroup,
        UsePrevRevision = ReadingGroupUsePreviousRevision,
        // The reading group is configured by the administrator, not picked when the task runs.
        AdministrativeTask = ReadingGroupUseGroup,
        // The save-as-document validation's name for the copy-document-handle bit its task writes.
        ActUseDocHandleError = CopyDocHandleToProp,
        // The three bits the configuration repository's action handler (017) keeps from the target
        // environment across a configuration save, as its rule handler keeps the rule's Disabled,
        // Breakpoint and LogExecution bits; all three are copied back alike.
        OnlyResubmitProc = Disabled,
        CanTransferAttributes = Breakpoint,
        MustTransferAttributes = LogExecution,
        // The names the configuration repository (120) reads these bits under.
        BreakPointEnabled = Breakpoint,
        DisableAction = Disabled,
        // The names the task configuration services (056) read these bits under, paired as the
        // action's TaskConfiguration reads and writes them.
        IMPORT_INHERIT_KEYWORDS = InheritKeywords,
        IMPORT_INHERIT_WF_KEYWORDS = FromWorkItemProperty,
        IMPORT_ENABLE_DOCTYPE_FILEFORMAT = ResolveDocumentType,
        IMPORT_FILLDOCHANDLEKEYWORDS = FillDocumentHandle,
        IMPORT_EDIT = DisplayForInput,
        IMPORT_EDIT_IN_BROWSER = DisplaySeparate,
        IMPORT_SECONDARY_PANE = AutoIndex,
        IMPORT_EDIT_TOP_LEVEL_WINDOW = UseTopLevelWindow,
        IMPORT_EDIT_INITIATE_WF_ON = InitiateWorkflowDefaultOn,
        IMPORT_EDIT_INITIATE_WF_OFF = InitiateWorkflowDefaultOff,
        IMPORT_EDIT_SHOW_KEYWORDS_ARROWS = AllowModifyKeywords,
        IMPORT_EDIT_SHOW_INITIATE_WF_BUTTON = AllowInitiateWorkflow,
        RemoveDocFromCurrWFLocations = RemoveDocumentFromWorkflow,
        ReinsertIntoWorkflow = ReInsertIntoWorkflow,
        DispDocTypeReadOnly = DisplayDocumentTypeReadOnly,
        DispKeywordsReadOnly = InheritKeywords,
        EnableReverseLookup = EnableReverseKeysetLookup,
        BreakOnCancel = BreakAll,
        AutoIndexApp = AutoIndex,
        ResolveDocType = ResolveDocumentType,
        UseOnlyActiveKW = UseActiveKeywords,
        DoNotChangeDocType = DoNotChangeDocumentType,
        PreventKwAutoFillExpansion = DoNotExpandAutofill,
        DoNotShowPrintDialog = HidePrintDialog,
        AlwaysPrintFirstRevision = PrintFirstRevision,
        PrintSpecificPages = UsePageRangeForPrinting,
        PresentForEdits = DisplayForInput,
        AllowCancel = AllowUserToCancel,
        FROM_KEYWORD = FromKeyword,
        AbortProcessingAfterDelete = BreakAll,
        CopyDocumentHandleToProperty = COPY_DOCUMENT_HANDLE_TO_EFORM_PROPERTY,
        DisplayEFormForInput = DISPLAY_FORM_FOR_INPUT,
        InitForm = INITIATE_WORKFLOW_ON_SUBMIT,
        SpecificInheritKeywords = INHERIT_SELECTED_KEYWORDS,
        FillDocHandles = FillDocHandle,
        SelectedKeywords = FromWorkItemProperty,
        UseDocumentType = ForceDocType,
        HyperpageCancelAll = CancelAllForms,
        // The names the DocuSign, CIC and collaboration task services (056) read their bits under.
        // Where no existing member holds the bit, no source gives its number: the DocuSign bits
        // take the ones after DocuSignLaunchEmbeddedSend, the others the first bit of their action.
        DocuSignEmbeddedSend = DocuSignLaunchEmbeddedSend,
        DocusignSuppressNotifications = DocuSignSuppressNotifications,
        DoucSignEmbeddedDisplayHtml             = 0x00020000,
        DocuSignActionWaitForViewing            = 0x00040000,
        DocuSignActionWaitForSigning            = 0x00080000,
        // The upload-to-DocuSign action's names of its bits.
        LAUNCH_EMBEDDED_SEND = DocuSignLaunchEmbeddedSend,
        SUPPRESS_EMAIL_NOTIFICATIONS = DocuSignSuppressNotifications,
        ALLOW_HTML_FORM = DoucSignEmbeddedDisplayHtml,
        CIC_DisplayHTML                         = 0x00000001,
        CreateForDiscussionThreadEditPost       = 0x00000001,
        PostDisplayedForEdit = CreateForDiscussionThreadEditPost,
    }

    /// <summary>
    /// This enum has no [Flags] attribute, yet its values are separate bits, so combined values
    /// print as numbers.
    /// </summary>
    public enum CopyKeywordsFlags : long
    {
        KeepCommonKeywords                      = 0x00000001,
        DeleteAllKeywords                       = 0x00000004,
        DeleteCommonKeywords                    = 0x00000008,
        DeleteIfNewValueNotBlank                = 0x00000010,
        KeepSelectedKeywords                    = 0x00000040,
        DeleteSelectedKeywords                  = 0x00000080,
        IgnoreCommon                            = KeepCommonKeywords,
        DeleteAll                               = DeleteAllKeywords,
        DeleteCommon                            = DeleteCommonKeywords
    }

    /// <summary>
    /// Lifecycle options packed into one long. Bits 0x2 to 0x8 and 0x200 to 0x8000 are unused here.
    /// </summary>
    [Flags]
    public enum LifeCycleFlags : long
    {
        ConfigLocked                   = 0x00000001,
        ClassicThickClientOnly         = 0x00000010,
        CoreBasedOnly                  = 0x00000020,
        WebDav                         = 0x00000040,
        LogConfigChanges               = 0x00000080,
        DoNotShowItemsInAllQueues      = 0x00000100,
        UnityLifeCycle                 = 0x00010000,
        Ownership                      = 0x00020000,
        Disabled                       = 0x00040000,
        Institutional                  = 0x02000000,
        DoNotShowItemsWhenLifeCycleIsSelected = 2,
        LifeCycleDisabled = 4,
        Locked = 8,
        Unity = 512,
        UseUnityContainer = 1024,

        // The names the configuration repository (120) reads these bits under.
        LegacyUnity = UnityLifeCycle,
        Institution = Institutional,
        SupportsOwnership = Ownership,
        DoNotShowItemsInQueuesWithoutEntryAQ = DoNotShowItemsInAllQueues,

        // The interfaces a life cycle is offered in, as the configuration repository sets them;
        // no code or data gives their bits.
        AvailableForUnity = 1L << 32,
        AvailableForCoreBasedUI = 1L << 33,
        IsUnityLifeCycle = UnityLifeCycle,
        // No code or data gives this bit; it takes the lowest unused one.
        IsDesignedForCVS = 0x00000800,
        // The names the configuration repository (017) reads and sets: the configuration locking
        // password, queue ownership, and the content type and inbox routing options; the last three
        // have no code or data that gives their bits, so they take unused ones.
        INETLUPASS = ConfigLocked,
        QueueOwningSupport = Ownership,
        QueueIsDocumentWork = 1L << 46,
        SupportsMultipleContentTypesPerLC = 1L << 45,
        InboxRoutingIsFolder = 1L << 44,
    }

    /// <summary>
    /// The low bits give the operation (Add, Remove or RemoveAll), and bits 16 to 18 give the kind
    /// of member the entry concerns.
    /// </summary>
    [Flags]
    public enum LoadBalancingLogFlags : int
    {
        Add                            = 0x00000001,
        Remove                         = 0x00000002,
        RemoveAll                      = 0x00000004,
        User                           = 0x00010000,
        UserGroup                      = 0x00020000,
        Role                           = 0x00040000,
        // An item moved to another member; no code or data gives its bit, so it takes the next
        // operation bit.
        Reassignment                   = 0x00000008,

        // The names the queue (011 Queue) writes and the transaction log (011 TransactionLogs)
        // reads these bits under.
        LBL_ADD_ASSIGNMENT             = Add,
        LBL_REMOVE_ASSIGNMENT          = Remove,
        LBL_REASSIGNMENT               = Reassignment,
        LBL_OBJECT_MEMBER              = User,
        LBL_USERGROUP_MEMBER           = UserGroup,
        LBL_ROLE_MEMBER                = Role,
        AssignToInLogMessage           = Add,
        UnAssignFromInLogMessage       = Remove,
        ClearAssignments               = RemoveAll,
        AssigneeTypeUser               = User,
        AssigneeTypeUserGroup          = UserGroup,
        AssigneeTypeRole               = Role,
    }

    /// <summary>
    /// Values fit in 32 bits but the type is ulong, so a value read as a signed long has to be
    /// cast. Bits 0x8000, 0x20000 and 0x400000 are unassigned.
    /// </summary>
    [Flags]
    public enum TaskListFlags : ulong
    {
        BreakOnSuccess              = (ulong)0x0000000000000001,
        BreakOnFailure              = (ulong)0x0000000000000002,
        PasswordTaskList            = (ulong)0x0000000000000004,
        PasswordDocument            = (ulong)0x0000000000000008,
        ContinueAfterTransition     = (ulong)0x0000000000000010,
        ApplyToBatchTickets         = (ulong)0x0000000000000020,
        SystemTask                  = (ulong)0x0000000000000040,
        WebTask                     = (ulong)0x0000000000000080,
        Breakpoint                  = (ulong)0x0000000000000100,
        LoadBalancingWork           = (ulong)0x0000000000000200, // [2.0] Removed
        /// <summary>
        /// The literal has one digit fewer than its neighbours, but its value is still 0x400.
        /// </summary>
        AllowExecutionFromRelatedItems = (ulong)0x000000000000400, // [2.0]
        RuleQueueOutput             = (ulong)0x0000000000000800, // [2.0] This is for WFProcessDocument, running tasks from RuleQueues.
        OnAbortTaskList             = (ulong)0x0000000000001000, // This task-list is one of the 3 fixed abort tasks-lists
        AvailableInOutlook          = (ulong)0x0000000000002000, // [3.3] A task that will execute within outlook
        TakesOwnership              = (ulong)0x0000000000004000, // [3.3] A task that takes ownership in order to run
        Disabled                    = (ulong)0x0000000000010000, // [4.0]SP7 This is new for LifeCycle Phase 7. Allows tasks to be disabled.
        LogExecution                = (ulong)0x0000000000040000, // [4.0]SP7 This is new for LifeCycle Phase 7. Allows tasks to log. Any Task that takes ownership MUST log.
        MobileTask                  = (ulong)0x0000000000080000, // [7.3.1]
        SystemWorkTaskList          = (ulong)0x0000000000100000, // [7.3.1]
        UserWorkTaskList            = (ulong)0x0000000000200000, // [7.3.1]
        RuleOnTrueTaskList          = (ulong)0x0000000000800000, // [7.3.1]
        RuleOnFalseTaskList         = (ulong)0x0000000001000000, // [7.3.1]
        TimerTaskList               = (ulong)0x0000000002000000, // [7.3.1]
        GenericSystemTask           = (ulong)0x0000000004000000, // [7.3.1]
        PreAssignmentWorkTaskList   = (ulong)0x0000000008000000, // Work Tasks that are executed before assignment.
        PostAssignmentWorkTaskList  = (ulong)0x0000000010000000, // Work Tasks that are executed after assignment.
        EventTaskList               = (ulong)0x0000000020000000, // Tasklist tasks that are executed by Events.
        HasContentTypeSet           = (ulong)0x0000000040000000, // used to control if a content type has been specified for use during expand autofill. 

        // The names under which callers test and set the flags above.
        SetBreakpoint               = Breakpoint,
        IsUnitySystemTaskFlag       = GenericSystemTask,
        IsEventTask                 = EventTaskList,
        IsPasswordTask              = PasswordTaskList,
        IsPasswordDocument          = PasswordDocument,
        IsAvailableInOutlookFlag    = AvailableInOutlook,
        IsInMobileFlag              = MobileTask,
        TakesOwnershipFlag          = TakesOwnership,
        NoExecuteOnRelatedOtherObjects = AllowExecutionFromRelatedItems,
        DisableExcludeFromRelatedItems = AllowExecutionFromRelatedItems,
        DisableContinueAfterTransition = ContinueAfterTransition,
        EnableLoggingExecution      = LogExecution,
        ExecutorTakesOwnership      = TakesOwnership,
        PwdTasklist                 = PasswordTaskList,
        PwdDocument                 = PasswordDocument,
        OnAbort                     = OnAbortTaskList,
        SystemWork                  = SystemWorkTaskList,
        UserWork                    = UserWorkTaskList,
        LoadBalancing               = LoadBalancingWork,
        RuleTrue                    = RuleOnTrueTaskList,
        RuleFalse                   = RuleOnFalseTaskList,
        TimerWork                   = TimerTaskList,
        PreassignmentWork           = PreAssignmentWorkTaskList,
        PostAssignmentWork          = PostAssignmentWorkTaskList,
        WFEvent                     = EventTaskList,
        ContentTypeSaved            = HasContentTypeSet,
        // The configuration repository (120) creates a Unity system task with this name.
        SdkTask                     = GenericSystemTask,
        // The configuration repository (017) reads system task lists under this name.
        SYSTEMTASKLIST = SystemTask,
        // The names the configuration repository's task list, queue and event handlers (017) use.
        SystemTaskList = SystemTask,
        SYSTEMTASK = SystemTask,
        LOADBALANCING = LoadBalancingWork,
        EVENTABORT = OnAbortTaskList,
        SYSTEMEVENTTASK = EventTaskList,
        WORKITEM_CONTENT = HasContentTypeSet,
        TL_FLAGS_SYSTEMWORK = SystemWorkTaskList,
        TL_FLAGS_USERWORK = UserWorkTaskList,
        TL_FLAGS_PREASSIGNWORK = PreAssignmentWorkTaskList,
        TL_FLAGS_POSTASSIGNWORK = PostAssignmentWorkTaskList,
        // Kinds the configuration repository (017) tells apart and no other flag stands for; no
        // source gives their bits, so they take the top of the unused range.
        INTERNAL                    = (ulong)0x4000000000000000,
        ADHOC                       = (ulong)0x2000000000000000,
        EVENTWORKTASKLIST_EXTERNAL  = (ulong)0x1000000000000000,
        EVENTWORKTASKLIST_INTERNAL  = (ulong)0x0800000000000000,
        EVENTLOGABORTHANDLER        = (ulong)0x0400000000000000,
        EVENTHANDLER                = (ulong)0x0200000000000000,
        EVENTLOG                    = (ulong)0x0100000000000000,
        EVENTQUERY                  = (ulong)0x0080000000000000,
        TL_FLAGS_QUEUE_API_TASK     = (ulong)0x0040000000000000,
    }

    /// <summary>
    /// A second flag word, used once the first runs out of room or holds other kinds of options.
    /// </summary>
    [Flags]
    public enum TaskListFlags2 : ulong
    {
        ApiTaskOnFoundTaskList      = (ulong)0x0000000000000001, // Whether the tasklist that this task list task exists in is specifically designed for onFound. SYSTEM ONLY.
        ApiTaskOnNotFoundTaskList   = (ulong)0x0000000000000002, // Whether the tasklist that this task list task exists in is specifically designed for onNotFound. SYSTEM ONLY.
        TriggerOnFoundObjectFlag = 4,
        TriggerOnNotFoundObjectFlag = 8,
        // The names the configuration repository (120) reads these bits under.
        OnFound = ApiTaskOnFoundTaskList,
        OnNotFound = ApiTaskOnNotFoundTaskList,
        // The names the configuration repository's API task handler (017) marks its found and not-found
        // task lists with.
        FoundResults = ApiTaskOnFoundTaskList,
        NoResultsFound = ApiTaskOnNotFoundTaskList,
        // System verification task lists the configuration repository (017) tells apart; no
        // source gives their bits, so they take the top of the unused range.
        SYSTEMVERIFICATIONTASK      = (ulong)0x4000000000000000,
        SYSTEMVERIFICATIONBACKUP    = (ulong)0x2000000000000000,
    }

    [Flags]
    internal enum TaskListUserOptionFlags
    {
        CustomizedOrder             = 0x1,
        // The user's ad hoc task is listed on the queue's user menu (011 Queue); no code or data
        // gives its bit, so it takes the next one.
        TLO_SHOW_ON_PLUSER_MENU     = 0x2,
    }

    [Flags]
    public enum RuleTableFlags : long
    {
        RequireCommonKWsPresent                 = 0x0000000000000001,
        UseCurrentDisplayedDoc                  = 0x0000000000000002,
        /// <summary>
        /// RefreshDocument has the same value as RequireCommonKWsPresent and AnyValueCanMatch.
        /// These members are told apart only by the kind of rule reading the field.
        /// </summary>
        RefreshDocument                         = 0x0000000000000001, // same as RequireCommonKWsPresent 
        HasContentTypeSet                       = 0x0000000000000040,
        LockRelatedDocument                     = 0x0000000000000080,
        OnCurrentDay                            = 0x0000000000000100,
        OnSpecificDay                           = 0x0000000000000200,
        AbortTaskListOnly                       = 0x0000000000000400,
        AllowWildCards                          = 0x0000000000000800,
        UseDocumentHandle                       = 0x0000000000001000,
        /// <summary>
        /// UseEntryDate and Use_ChartData are one bit. The same goes for UseKeyword/OnChartData,
        /// AllMIKSInstances/CompareCountToProperty and
        /// HasDocumentRelatedConfiguration/AnywhereInWorkflow.
        /// </summary>
        UseEntryDate                            = 0x0000000000002000,
        Use_ChartData                           = 0x0000000000002000,
        Disabled                                = 0x0000000000004000,
        HideCancel                              = 0x0000000000008000,
        UseRelatedForTasks                      = 0x0000000000010000, // Process Related Document
        Breakpoint                              = 0x0000000000020000,
        UseKeyword                              = 0x0000000000040000,
        OnChartData                             = 0x0000000000040000, // 7.0 Added
        LogExecution                            = 0x0000000000080000,
        AllMIKSInstances                        = 0x0000000000200000,
        CompareCountToProperty                  = 0x0000000000200000, // 7.0 Added
        UsesPropertyDatabase                    = CompareCountToProperty, // the related item rules' count comes from the property
        HasPortfolioRelatedConfiguration        = 0x0000000000100000, // 7.0 Added
        HasDocumentRelatedConfiguration         = 0x0000000000400000, // 7.0 Added
        AnywhereInWorkflow                      = 0x0000000000400000,
        PropCaseInsensitive                     = 0x0000000000800000,
        PropIsMoreThan                          = 0x0000000001000000,
        PropFalls                               = 0x0000000002000000,
        PropCompareProp                         = 0x0000000004000000,
        PropCompareQueueDate                    = 0x0000000008000000,
        PropCompareToProperty                   = 0x0000000010000000,
        PropCompareToKeyword                    = 0x0000000020000000,
        PropCompareToConstValue                 = 0x0000000040000000,
        /// <summary>
        /// The cast sign-extends bit 31 into bits 32 to 63. This bit is therefore set whenever any
        /// bit of the upper word is set.
        /// </summary>
        PropCompareToCurDate                    = unchecked((long)0xFFFFFFFF80000000),
        /// <summary>
        /// This covers bit 23 (PropCaseInsensitive) and every bit above it. ~(0x800000 - 1) clears
        /// bits 0 to 22, so the value is 0xFFFFFFFFFF800000. Masking a rule's flags with it keeps
        /// only the property-comparison options.
        /// </summary>
        PropMask                                = unchecked((long)0xFFFFFFFFFF800000), // should match ~(RuleTableFlags.PropCaseInsensitive-1)

        // Allow any value in the property for the rule to match, similar to a "wildcard" (but there is only one wildcard)
        // From this property, we take the union of all the property values of all "kw properties" to see if it matches the rule.
        AnyValueCanMatch                        = 0x0000000000000001,
        DateRetrieveValue = 4,
        DoesntAutoSaveResults = 8,
        HasRelatedQueryFolderType = 16,
        ModifiedValuesSentToPortfolio = 32,
        RelatedDocAll = 2147483648,
        RelatedDocKeywordQuery = 4294967296,
        RelatedJavascriptAction = 8589934592,
        UseItemAge = 17179869184,
        LOGEXEC = LogExecution,
        LockRelated = LockRelatedDocument,
        RelateByKeyword = UseKeyword,
        RelatedToPortfolio = HasPortfolioRelatedConfiguration,
        RuleIsRelatedPortfolioTask = HasPortfolioRelatedConfiguration,
        UseConstant = PropCompareToConstValue,
        UseWildcards = AllowWildCards,
        // The rule runs for every property value and any one may match (the report shows the
        // inverse as "all values must match").
        PerformRuleForAll = AnyValueCanMatch,

        // The three bits the configuration repository's rule handler (017) keeps from the target
        // environment across a configuration save; its mask (0xA4000) holds exactly the Disabled,
        // Breakpoint and LogExecution bits, all three copied back alike.
        CONTINUEIFRULECHANGES = Disabled,
        SKIPACTIONSONFAILURE = Breakpoint,
        WAITFORACTIONTOFINISH = LogExecution,

        // The names the configuration repository (120) reads these bits under.
        DISABLE = Disabled,
        ENABLEBREAKBEFORECALC = Breakpoint,
        LOGEXECUTIONENABLED = LogExecution,
        NEED_RECALC_WFCONTENTTYPE = HasContentTypeSet,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        IsCompareAgainstChartData = 0x800000000,
        IsCompareAgainstSpecificDate = 0x1000000000,
        IsCompareFromChartData = 0x2000000000,
        // The autofill value rule's full-field match of the keyset value (Equals or NotEqual).
        KeysetValueEqualsFullField = 0x4000000000,
    }

    [Flags]
    public enum QueueFlags : ulong
    {
        SortDescending                          = (ulong)0x0000000000000001,  // Deprecated.
        DisplayForm                             = (ulong)0x0000000000000002,
        UseAssignedFiltersForInbox              = (ulong)0x0000000000000004,
        DisplayFilteredCounts                   = (ulong)0x0000000000000008,
        ManagerCoverage                         = (ulong)0x0000000000000010,
        AssistantCoverage                       = (ulong)0x0000000000000020,
        PeerCoverage                            = (ulong)0x0000000000000040,
        WorkDayCoverage                         = (ulong)0x0000000000000100,
        ShiftCoverage                           = (ulong)0x0000000000000200,
        RuleQueue                               = (ulong)0x0000000000000400, // 3.0
        /// <summary>
        /// The literals have an extra leading zero. The values are still 0x1000 and 0x2000.
        /// </summary>
        DontOverridePrimaryDocModificationRights = (ulong)0x00000000000001000, // 3.1 This flag is new.
        DontOverrideRelatedDocModificationRights = (ulong)0x00000000000002000, // 3.1 This flag is new.
        UseHighWatermark                        = (ulong)0x00000000000004000,
        UseLowWatermark                         = (ulong)0x00000000000008000,
        UnityLifeCycle                          = (ulong)0x0000000000010000,
        NotAvailableInCombined                  = (ulong)0x000000000020000, // queue is not available in combined inboxes
        DiamondShapeInGraphicalLayout           = (ulong)0x000000000040000,
        CircleShapeInGraphicalLayout            = (ulong)0x000000000080000,
        AutomaticOwnershipIfAutoFeed            = (ulong)0x0000000000100000, //3.10 Set if when an autofeed queue is specified as the destination in a move step that no user is required to be owner of the item.
        ExcludePrimaryItemFromRelatedList       = (ulong)0x0000000000200000,
        ApprovalQueue                           = (ulong)0x0000000000400000,
        DontAllowManualOwnershipForMeself       = (ulong)0x0000000000800000, //10.0 Cannot claim ownership manually, via a move or assign step, for running user, only do so via a transition step.

        // The names the configuration repository (120) reads these bits under.
        WorkdayorShiftCoverage = WorkDayCoverage,
        AbsentCoverageisShiftbased = ShiftCoverage,
        CoveredByManager = ManagerCoverage,
        CoveredByAssistant = AssistantCoverage,
        CoveredByPeer = PeerCoverage,
        IS_RULE_LIST = RuleQueue,
        IS_GENERIC = UnityLifeCycle,
        IS_OBJCT_LIST = ApprovalQueue,
        WFLCSTATEFLAG_IS_APPROVAL_QUEUE = ApprovalQueue,
        ExcludeFromCombined = NotAvailableInCombined,
        DISPLAY_AS_DECISION_POINT = DiamondShapeInGraphicalLayout,
        CIRCLE_DISPLAY_SHAPE = CircleShapeInGraphicalLayout,
        DoWfOwner = AutomaticOwnershipIfAutoFeed,
        ExcludePrimaryFromRelatedList = ExcludePrimaryItemFromRelatedList,

        // Queue options the configuration repository sets that the list above lacks; no code or
        // data gives their bits.
        DisableRelease = 1UL << 32,
        DocCount = 1UL << 33,
        DocFilterMode = 1UL << 34,
        EnableWebFilters = 1UL << 35,
        FolderBypass = 1UL << 36,
        SearchBypass = 1UL << 37,

        // The names the workflow core's queue (011 Queue) reads these bits under; the default
        // filter display has no code or data that gives its bit.
        QUEUE_SORT_DESCENDING = SortDescending,
        QUEUE_USE_ASSIGNED_INBOX_FILTERS = UseAssignedFiltersForInbox,
        QUEUE_COUNT_BASED_ON_FILTER = DisplayFilteredCounts,
        QUEUE_ENABLE_COVERAGE = ManagerCoverage,
        QUEUE_ENABLE_ASSIST_COVERAGE = AssistantCoverage,
        QUEUE_COVERAGE_ASSIST = AssistantCoverage,
        QUEUE_ENABLE_PEER_GROUP_COVERAGE = PeerCoverage,
        QUEUE_COVERAGE_PEER = PeerCoverage,
        QUEUE_NO_OVERRIDE_DOCUMENT_MODIFY = DontOverridePrimaryDocModificationRights,
        QUEUE_NO_OVERRIDE_DOCUMENT_REF_MODIFY = DontOverrideRelatedDocModificationRights,
        QUEUE_HIGH_WATERMARK = UseHighWatermark,
        QUEUE_LOW_WATERMARK = UseLowWatermark,
        QUEUE_UNITY_LIFECYCLE = UnityLifeCycle,
        unityqueue = UnityLifeCycle,
        QUEUE_NO_COMBINED_INBOX = NotAvailableInCombined,
        QUEUE_AUTO_TAKE_OWNERSHIP = AutomaticOwnershipIfAutoFeed,
        QUEUE_EXCLUDE_PRIMARYDOC_FROM_DOCREFS = ExcludePrimaryItemFromRelatedList,
        QUEUE_APPROVAL = ApprovalQueue,
        approvalqueue = ApprovalQueue,
        QUEUE_DISABLE_MANUAL_OWNERSHIP = DontAllowManualOwnershipForMeself,
        QUEUE_DISPLAY_DEFFILTER = 1UL << 38,
        // A queue whose load balancing members are persistent; the configuration repository's role
        // handler (017) carries it to the member rows it adds. No code or data gives its bit, so it
        // takes an unused one.
        PersistentLBMember = 1UL << 50,
        // The names the configuration repository's queue handler (017) reads these bits under.
        QQ_FLAGS_ALERT_OVER_HIGH = UseHighWatermark,
        QQ_FLAGS_ALERT_UNDER_LOW = UseLowWatermark,
        QQ_FLAGS_APPROVAL_QUEUE = ApprovalQueue,
        // A queue whose qualification saved search is kept in lcstatexobject (017); no code or data
        // gives its bit, so it takes an unused one.
        QQ_FLAGS_CQ = 1UL << 62,
    }

    /// <summary>
    /// A second queue flag word, separate from QueueFlags.
    /// </summary>
    [Flags]
    public enum QueueFlags2 : ulong
    {
        // all this is added for WF 5.0
        AutoSelectNextDocument                  = (ulong)0x0000000000000001,
        MRMQueue                                = (ulong)0x0000000000000004,
        AnalysisMRMQueue                        = (ulong)0x0000000000000008,
        CodingMRMQueue                          = (ulong)0x0000000000000010,
        ReanalysisMRMQueue                      = (ulong)0x0000000000000020,
        /// <summary>
        /// This mask covers 0x08, 0x10 and 0x20, which are the Analysis, Coding and Reanalysis
        /// kinds. MRMQueue (0x04) and CodingCompletionMRMQueue (0x40) fall outside it.
        /// </summary>
        MRMQueueTypeMask                        = (ulong)0x0000000000000038,
        CodingCompletionMRMQueue                = (ulong)0x0000000000000040,
        EnableLoadBalancingLog                  = (ulong)0x0000000000000080,
        //10.2
        ExcuteFilterRuleAgainstRelatedItemSelection = (ulong)0x0000000000000100,

        // The names the configuration repository (120) reads these bits under: its MRM queue type
        // Analysis is the "coding" bit and Coding the "review" bit.
        EnableAutoSelectNextDoc = AutoSelectNextDocument,
        IsMRMQueue = MRMQueue,
        IsMRMCodingQueue = AnalysisMRMQueue,
        IsMRMReviewQueue = CodingMRMQueue,
        IsMRMCodingCompletionQueue = CodingCompletionMRMQueue,
        EnableLBLogging = EnableLoadBalancingLog,
        ExecFilterRuleAgainstRelatedItemSelection = ExcuteFilterRuleAgainstRelatedItemSelection,

        // The names the workflow core's queue (011 Queue) reads these bits under. Its
        // IsLoadbalancingLogged reads the load balancing log bit as QFLAGS2_NO_LOAD_BALANCE_LOGGING.
        // The faceted queue kind has no code or data that gives its bit.
        QUEUE_FILTER_USERSELECTION = ExcuteFilterRuleAgainstRelatedItemSelection,
        QFLAGS2_AUTO_SELECT_NEXT_ITEM = AutoSelectNextDocument,
        QFLAGS2_NO_LOAD_BALANCE_LOGGING = EnableLoadBalancingLog,
        QFLAGS2_FACETED_BASED = (ulong)0x0000000000000200,
        // The MRM queues' names: a medical records queue, its three kinds under the type mask
        // (coder inbox, coding queue, medical chart) and the coding completion bit.
        MedicalRecords = MRMQueue,
        CoderInbox = AnalysisMRMQueue,
        CodingQueue = CodingMRMQueue,
        MedicalChart = ReanalysisMRMQueue,
        CodingComplete = CodingCompletionMRMQueue,
    }

    /// <summary>
    /// Several members are built as 0x100 times a shift. For example, Hidden is 0x100 &lt;&lt; 6 =
    /// 0x4000, and HideCount is 0x100 * (1 &lt;&lt; 18) = 0x4000000.
    /// </summary>
    [Flags]
    public enum QueueTypeFlags : long
    {
        LoadBalanced                            = (long)0x00000002,                        // 1.0  This is TRUE, if this Work-Queue is a load-balanced queue.
        Hidden                                  = (long)0x00000100 << 6,                   // 3.0  This is TRUE, if this is a hidden work-queue.
        NoLogging                               = (long)0x00000100 << 7,                   // 3.0  
        Institutional                           = (long)0x00000100 << 17,                  // 3.3.1  This queue available to everyone, but is shared
        HideCount                               = (long)0x00000100 * (1 << 18),            // [7.0]
        RespectSecurityKeywords                 = (long)0x00000100 * (1 << 19),            // 7.0 leaving open spot in case we need it after we respect TRIM privs
        ExclusiveView                           = (long)0x00000100 * (1 << 20),
        ShowDisabled                            = (long)0x00000100 * (1 << 21),            // reclaiming old flags that we don't end up using now.
        DoubleClickExecution                    = (long)0x00000100 * (1 << 22),
        /// <summary>
        /// 0x100 * (1 &lt;&lt; 23) is 0x80000000 and overflows int to a negative value, hence the
        /// unchecked. The long then sign-extends to 0xFFFFFFFF80000000.
        /// </summary>
        AutoFeed                                = unchecked((long)(0x00000100 * (1 << 23))), // 1.0 QueueTypeFlags.AutoFeed
        // Start New LoadBalancing Flags
        LoadBalanceTypeMask                     = (long)0x000000FF << 16,                  // 3.0 This is used to AND with MRMQueue on to see what type of workflow it is.
        LoadBalanceInOrder                      = unchecked((long)0x00000100 * (1 << 8)),
        LoadBalancePriority                     = unchecked((long)0x00000100 * (1 << 9)),
        LoadBalanceRulesBased                   = unchecked((long)0x00000100 * (1 << 10)),
        LoadBalanceShortestQueue                = unchecked((long)0x00000100 * (1 << 11)),
        LoadBalanceAllocatedPercentage          = unchecked((long)0x00000100 * (1 << 12)),
        LoadBalanceQuota                        = unchecked((long)0x00000100 * (1 << 13)),
        LoadBalanceKeywordBased                 = unchecked((long)0x00000100 * (1 << 14)),
        LoadBalanceMatchKWToUseName             = unchecked((long)0x00000100 * (1 << 15)),
        LoadBalanceLoggedInUsers                = (long)0x00000004,
        /// <summary>
        /// This two-bit field is bits 12 and 13 (0x3000). UserGroups is 0x1000, Users is 0x2000 and
        /// Roles is both of them, so compare the masked value rather than testing bits.
        /// </summary>
        LoadBalancedByMask                      = (long)0x00000100 * ((1 << 4) | (1 << 5)), // used to AND with MRMQueue on to see how Items will be LoadBalanced.
        LoadBalancedByUserGroups                = unchecked((long)0x00000100 * (1 << 4)),  // 8.12 
        LoadBalancedByUsers                     = unchecked((long)0x00000100 * (1 << 5)),  // 8.12 
        LoadBalancedByRoles                     = unchecked((long)0x00000100 * ((1 << 4) | (1 << 5))),     //8.12
        // End New LoadBalancing Flags
        SortByMask                              = (long)0x00000FF0,            // 1.0  This hex value is used in an AND with MRMQueue, and also to remove the SortByMask Prior to setting a new value.
        /// <summary>
        /// Zero means no sort bit is set, so HasFlag(NoSort) is always true. Check (flags &amp;
        /// SortByMask) == 0 instead.
        /// </summary>
        NoSort                                  = (long)0x00000000,            // 3.1 NoSort Added to let all Queues have a priority mechanism of some type (1.0-2.2 there may be some WF's that already asssume they have NoSort but don't explictly have it.
        SortByDocumentHandle                    = (long)0x00000100 << 0,       // 1.0
        SortByDocumentName                      = (long)0x00000100 << 1,       // 1.0
        SortByEntryDate                         = (long)0x00000100 << 2,       // 1.0
        SortByDocumentDate                      = (long)0x00000100 << 3,       // 1.0
        SortByPriority                          = (long)0x00000010,             // 1.0
        None = 0,
        QTF_Admin_Balanced_ByDate = 1,
        QTF_Admin_Balanced_ByGroup = 8,
        QTF_Admin_Balanced_ByRole = 16777216,
        QTF_Admin_Balanced_ByUser = 4294967296,
        QTF_Admin_Balanced_Mask = 8589934592,
        QTF_State_Workers_Use = 17179869184,

        // The names the configuration repository (017, 120) reads these bits under.
        Balanced = LoadBalanced,
        LoadBalance = LoadBalanced,
        QT_FLAGS_LOAD_BALANCE = LoadBalanced,
        IsHidden = Hidden,
        DisableLogging = NoLogging,
        HideDocCount = HideCount,
        InstQueue = Institutional,
        ObeyKeywordRights = RespectSecurityKeywords,
        ShowDisabledDocs = ShowDisabled,
        DblClickExec = DoubleClickExecution,
        LoadBalanceKeyword = LoadBalanceKeywordBased,
        QT_FLAGS_LB_KEYWORDRANGES = LoadBalanceKeywordBased,
        LoadBalanceKeywordToUserName = LoadBalanceMatchKWToUseName,
        QT_FLAGS_LB_MATCHKEYWORD2UNAME = LoadBalanceMatchKWToUseName,
        LoadBalanceShortest = LoadBalanceShortestQueue,
        RulesBased = LoadBalanceRulesBased,
        RulesBasedUsers = LoadBalancedByUsers,
        RulesBasedGroups = LoadBalancedByUserGroups,
        QT_FLAGS_LB_BALANCE_TO_USER = LoadBalancedByUsers,
        QT_FLAGS_LB_BALANCE_TO_USERGROUP = LoadBalancedByUserGroups,
        QT_FLAGS_LB_BALANCE_TO_ROLE = LoadBalancedByRoles,
        QT_FLAGS_ROLE = LoadBalancedByRoles,
        AssignToLoggedInUsers = LoadBalanceLoggedInUsers,
        AssignToLoggedInOnly = LoadBalanceLoggedInUsers,
        ObeyPriority = LoadBalancePriority,
        QT_FLAGS_LB_PRIORITIES = LoadBalancePriority,
        QT_FLAGS_LB_PERCENTOFDOCS = LoadBalanceAllocatedPercentage,
        QT_FLAGS_LB_NENTRIES = LoadBalanceQuota,
        QT_FLAGS_LB_USERTOUSER = LoadBalanceInOrder,
        SortByName = SortByDocumentName,
        // The names the workflow core's queue (011 Queue) reads these bits under.
        QUETYPE_AUTOFEED = AutoFeed,
        QUETYPE_HIDDEN = Hidden,
        QUETYPE_CONTENT_VIEW = ExclusiveView,
        QUETYPE_DISABLED = ShowDisabled,
        QUETYPE_INSTITUTIONAL = Institutional,
        QUETYPE_HIDCOUNT = HideCount,
        QUETYPE_QUEUE_LOGGING_DISABLED = NoLogging,
        QUETYPE_SECURITY_VIEW = RespectSecurityKeywords,
        QUETYPE_AUTOLOADBALANCE = LoadBalanceLoggedInUsers,

        // Queue type options the configuration repository sets that the list above lacks; no code
        // or data gives their bits.
        LoadBalanceRetro = 1L << 35,
        CustomSortOne = 1L << 36,
        CustomSortTwo = 1L << 37,
        QT_FLAGS_LB_ATENDKWRANGE = 1L << 38,
    }

    [Flags]
    public enum TimerFlags : long
    {
        AtCertainTime                           = 0x00000100,           // 1.0  Time will be measured from the time when the item arrives to the timer.
        EveryPeriod                             = 0x00000200,
        AfterDocInQueue                         = 0x00000400,
        AfterMinutes                            = 0x00000800,
        AfterHours                              = 0x00001000,
        AfterDays                               = 0x00002000,
        AfterDocMinutes                         = 0x00004000,
        AfterDocHours                           = 0x00008000,
        AfterDocDays                            = 0x00010000,
        FirstDocOnly                            = 0x00020000,           //If this timer is an AtCertainTime then it SHOULD only execute for the first document that arrives at the timer.
        UseExecutionWindows                     = 0x00040000,
        Log                                     = 0x00080000,
        AfterBusinessDays                       = 0x00100000,
        AfterDocBusinessDays                    = 0x00200000,
        RuleQueueTimer                          = 0x00400000,
        RespectSortOrder                        = 0x00800000,
        ExWindowImmediateStop                   = 0x01000000,           // This timer will run through all items when executed.  Even if it has completed and reached it's end time, it will continue to process until it has completed all items, regardless of time window restrictions.
        RespectOwnership                        = 0x02000000,
        SchedulerTimer                          = 0x04000000,           // This timer has been reconstructed into a scheduler timer.
        SchedulerTimerAfterItemInQueue          = 0x08000000,           // This is a scheduler timer with AfterDocInQueueBased scheduling time.
        ConvertedToSchedulerTimer               = 0x10000000,           // This timer was originally a legacy timer and was converted to scheduler timer.
        ServiceExecuteClearsScopedPropertyBagAfterAllItems = 0x20000000, // This timer will clear its scoped property bag after all items are finished, even if some items have been unlocked

        // The names the configuration repository's timer (120 WFTimer) reads these bits under:
        // a rule timer measures from the timer, a work timer from the item's arrival.
        AtTimeRule                              = AtCertainTime,
        EveryRule                               = EveryPeriod,
        AfterTimeInQueue                        = AfterDocInQueue,
        MinuteRule                              = AfterMinutes,
        HourRule                                = AfterHours,
        DayRule                                 = AfterDays,
        MinuteWork                              = AfterDocMinutes,
        HourWork                                = AfterDocHours,
        DayWork                                 = AfterDocDays,
        FirstOnly                               = FirstDocOnly,
        UseExecSched                            = UseExecutionWindows,
        DisableUnityNotificationAndErrorTracking = Log,                         // WFTimer.LogStartStop
        BusinessDayRule                         = AfterBusinessDays,
        UnityScheduledTaskWorkBusinessDays      = AfterDocBusinessDays,
        TimerRuleTimerQueue                     = RuleQueueTimer,
        StopAtEndExecSched                      = ExWindowImmediateStop,       // WFTimer.StopWhenExecutionWindowEnds
        UnityScheduledTaskWork                  = SchedulerTimer,
        UnityScheduledTaskWorkAfterTimeInQueue  = SchedulerTimerAfterItemInQueue,
        ConvertedToScheduledTask                = ConvertedToSchedulerTimer,
        CleanupTempBlobLogging                  = ServiceExecuteClearsScopedPropertyBagAfterAllItems, // WFTimer.ServiceExecuteClearsScopedPropertyBagAfterAllItems

        // The scheduler timer's duration modes that the timer handler (017) reads to clear the
        // time fields a mode does not use; no code or data gives their bits, so they take unused ones.
        TimerDurationFromEnterState             = 0x0000000040000000,
        ReinforceTimerDurationFromEnterState    = 0x0000000080000000,
        TimerDurationFromElapsed                = 0x0000000100000000,
        TimerDaily                              = 0x0000000200000000,
        TimerWeekly                             = 0x0000000400000000,
        TimerWeeklyByMonth                      = 0x0000000800000000,
        TimerWeeklyByMonthDay                   = 0x0000001000000000,
        TimerMonthlyByDay                       = 0x0000002000000000,
        TimerMonthlyByDayOfYear                 = 0x0000004000000000,
        TimerMonthlyEndDate                     = 0x0000008000000000,
        TimerMonthlyEndDateAndMonths            = 0x0000010000000000,

        // The names the workflow core's timer (011 Timer) reads these bits under.
        TimerIsSchedulerTimer                   = SchedulerTimer,
        TimerExecutedOnOBRQSRule                = RuleQueueTimer,
        TimerConvertedToSchedulerTimer          = ConvertedToSchedulerTimer,
        TimerExecutionClearsBagAfterAllItemsInQueue = ServiceExecuteClearsScopedPropertyBagAfterAllItems,
        TimerObsolete                           = AfterDocInQueue,      // Timer.IsAfterDocInQueueTimer
        TimerExecFirstDocsOnly                  = FirstDocOnly,
        TimerLogExecution                       = Log,
        TimerUsesBusinessDaysOnly               = AfterBusinessDays,
        TimerExecDaysUsingCalendar              = AfterDocBusinessDays,
        TimerUsesExecutionWindows               = UseExecutionWindows,
        TimerStopsWorkingAtExecutionWindow      = ExWindowImmediateStop,
        TimerHonorsQueueSortOrder               = RespectSortOrder,
        TimerRespectsOwnership                  = RespectOwnership,
        // Timers the configuration repository (017) leaves out of a queue's timer list; no code or
        // data gives the bit, so it takes an unused one.
        OBTimer = 1L << 50,
        FLAG_APIMSG = OBTimer,

        // The names the scheduler timer and the timer conversion (011 Scheduler) read these bits
        // under.
        QueueForReExecutionOnUpdate             = RuleQueueTimer,       // SchedulerTimer.IsRuleQueueTimer
        FirstWorkItemOnly                       = FirstDocOnly,
        LogExecution                            = Log,
        QueueTimeIsBusinessDay                  = AfterDocBusinessDays,
        ProcessingIsBusinessDayIgnoringHolidays = AfterBusinessDays,
        RespectQueueSortOrder                   = RespectSortOrder,
        RespectQueueOwnership                   = RespectOwnership,
        UseTimeInQueue                          = AfterDocInQueue,
        AtCertainTimeTimer                      = AtCertainTime,
        EveryTimer                              = EveryPeriod,
        AfterTimeInQueueTimer                   = AfterDocInQueue,
        EveryNMinutesTimer                      = AfterMinutes,
        EveryNHoursTimer                        = AfterHours,
        EveryNDaysTimer                         = AfterDays,
        EveryNBusinessDaysTimer                 = AfterBusinessDays,
        ExecuteWithinAWindow                    = UseExecutionWindows,
        RestrictExecutionWithinWindow           = ExWindowImmediateStop,

        // The names the timer data access (011) reads: a timer every period, a scheduler timer, and
        // a timer kept out of the full timer list, whose bit no code or data gives.
        TimedPeriod                             = EveryPeriod,
        WorkflowSchedulerEnabled                = SchedulerTimer,
        HideTimerFromShowAll                    = 1L << 51,
        // A timer whose object name is generated, so the configuration repository's timer handler
        // (017) skips its unique-name check; no code or data gives the bit, so it takes an unused one.
        TimerNameAutoGenerate                   = 1L << 62,
    }

    /// <summary>
    /// There is no [Flags] attribute. The two values show the direction in which a queue count
    /// crossed a watermark.
    /// </summary>
    internal enum TransactionLogFlags : uint
    {
        QueueWatermarkIncrease = 0x0001,   // Indicates queue count increase
        QueueWatermarkDecrease = 0x0002    // Indicates queue count decrease
    }

    [Flags]
    public enum TransitionFlags : uint
    {
        // When selecting available transitions for users via the WorkItem Properties dialog, do not list them if this is the case
        Hidden = 0x0001,
        // The name the configuration repository (120) reads this bit under.
        EDT_FLAGS_HIDDEN = Hidden,
    }

    [Flags]
    public enum WFApiTaskFlags : ulong
    {
        IsDisabled  = (ulong)0x0000000000000001,
        LogExecution = (ulong)0x0000000000000002,
        CreateAsInactiveObject = (ulong)0x0000000000000004, // It does not affect the UI, but is here for completeness in case we ever want a UI for setting the flag
        CreateObjectsAsInactive = CreateAsInactiveObject, // the name ApiTask reads it under
        Disabled = IsDisabled // the name 120's WFApiTask reads it under
    }

    [Flags]
    public enum WfFormFlags : int
    {
        LoadFromPath = 0x00000001,
        StoredInSystem = 0x00000002,
        DocumentStore = 4,
        OptionalForm = 8,
        // The names 120's configuration items give these values.
        IsLocalFile = LoadFromPath,
        AttachToDocument = DocumentStore,
    }

    [Flags]
    public enum WorkItemTypeLCFlags : Int32
    {
        DelayAddingToLifeCycleUntilSave = 0X00000001
    }

    [Flags]
    internal enum WorkItemlcFlags : long
    {
        None = 0,
        IsParentItemWithChildrenInProgress = 1,
        ChildrenInProgress = 2,
        WorkItemIsLifecycleParent = 4,
        // The queue data access names the parent flag by its children.
        HasChildWorkItems = WorkItemIsLifecycleParent,
    }

    /// <summary>
    /// The bits of a rule's "RelDocQueryOptions" property, as the task configuration reader reads
    /// them: a keyword query's hit list, and a query that requires all common keywords.
    /// </summary>
    [Flags]
    public enum RelatedDocumentQueryFlag : long
    {
        RelatedQueryCreateHitlist = (long)RuleTableFlags.RelatedDocKeywordQuery,
        RelatedQueryAnyKeywords = (long)RuleTableFlags.RelatedDocAll,
    }
    #pragma warning restore RCS1154 // Sort enum members.
}
