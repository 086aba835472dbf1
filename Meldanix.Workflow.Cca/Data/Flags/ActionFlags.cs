using System;

namespace Meldanix.Workflow.Cca.Data.Flags
{
    /// <summary>
    /// From table: ACTION
    /// For Column: ACTIONFLAGS
    /// </summary>
    [Flags]
    internal enum ActionFlags : long
    {
        /// <summary>
        /// Many members share a bit because each action type reads ACTIONFLAGS in its own way;
        /// interpret a bit only with the action type.
        /// </summary>
        InheritKeywords = 0x00000001,
        EnableDocumentTypeOnly = InheritKeywords,
        UseSpecifiedAddress = InheritKeywords,
        UseUsersAddress = 0x00000002,
        FromKeyword = UseUsersAddress,
        BreakAll = 0x00000004,
        DisplaySeparate = 0x00000010,
        AllowWildCards = DisplaySeparate,
        UseCurrentDate = 0x00000020,
        FromRelatedKeyword = 0x00000040,
        KeepCommonKeywords = 0x00000080,
        UseDocumentHandle = 0x00000100,
        FillDocumentHandle = 0x00000200,
        HidePrintDialog = 0x00000400,
        Disabled = 0x00000800,
        Breakpoint = 0x00001000,
        UseTopLevelWindow = 0x00002000,
        DisplayForInput = 0x00004000,
        SuppressRefresh = 0x00008000,
        RemoveDocumentFromWorkflow = 0x00010000,
        ReInsertIntoWorkflow = 0x00020000,
        ClearKeywords = 0x00040000,
        ReplaceKeywords = 0x00080000,
        AutoIndex = 0x00100000,
        PrimaryPane = AutoIndex,
        ResolveDocumentType = 0x00200000,
        UseActiveKeywords = 0x00400000,
        UsePageRangeForPrinting = 0x00800000,
        LogExecution = 0x40000000,
        /// <summary>
        /// The cast to int gives a negative number that widens to a long with every upper bit set,
        /// not just bit 31.
        /// </summary>
        AttachRelated = unchecked((int)0x80000000),
        SaveOnSubmit = 0x00000400,
        InitiateWFOnSubmitForm = 0x00008000,
        CopyDocHandleToProperty = UsePageRangeForPrinting,
        ConstantValue = 0x00000001,
        DecrementValue = 0x00000001,
        UseRealName = 0x00000001,
        NoOverwrite = 0x00000001,
        UseArray = 0x00000010,
        FromWorkItemProperty = 0x00000008,
        DeleteEmptyValues = 0x00000080,
        ReadingGroupUsePreviousRevision = 0x00000001,
        ReadingGroupUseGroup = 0x00000002,
        ReadingGroupImportant = 0x00000010,
        PrintFirstRevision = 0x00400000,
        InheritSelected = 0x00000008,
        UseUserID = 0x00000001,
        UseUserName = 0x00000002,
        UseUserRealName = 0x00000004,
        /// <summary>
        /// KeyValueFrom values are a two-bit field read through KeyValueFromMask (0x3), not
        /// independent flags; 0 means the specific value.
        /// </summary>
        KeyValueFromSpecificValue = 0x00000000, // Flag Value when KeyValue is defined from the string expression in ACTION table.
        KeyValueFromProperty = 0x00000001, // Flag Value when KeyValue is defined from a system task property.
        KeyValueFromKeyword = 0x00000002, // Flag Value when KeyValue is defined from a keyword.
        KeyValueFromMask = 0x00000003, // Flag Value when KeyValue is defined from a mask.
        /// <summary>
        /// StampVersionFrom masks bits 4 to 7; the Version values below are read after masking, for
        /// example VersionFromProp is 3 &lt;&lt; 4 = 0x30.
        /// </summary>
        StampVersionFrom = 0x000000F0, // Flags for Stamp Version in EdgeStamp Action.
        /// <summary>
        /// VersionDialog is zero, so HasFlag is always true for it; compare the masked value
        /// instead.
        /// </summary>
        VersionDialog = 0 << 4, // Flags for Stamp Version option.
        VersionConfigured = 1 << 4, // Flags for Stamp Version option.
        VersionFromKeyword = 2 << 4, // Flags for Stamp Version option.
        VersionFromProp = 3 << 4, // Flags for Stamp Version option.
        StampNoBreak = 0x00000004,
        CancelAllForms = 0x00000010, //Cancel all forms action flag.
        BreakTopDocument = 0x00000010, //break this or top document.
        BreakTimer = 0x00000001,
        DoNotBreakProcessing = 0x00000004,
        BreakOnError = 0x00000001, //break proccessing on error, if disabled ignore errors.
        EnableDocFileTypeCombos = 0x00200000,
        AllowModifyKeywords = 0x04000000,
        AllowInitiateWorkflow = 0x08000000,
        InitiateWorkflowDefaultOn = 0x10000000,
        InitiateWorkflowDefaultOff = 0x20000000,
        ForceDocStorage = 0x00000010,
        ForceDocType = 0x00000020,
        DisableImportDlg = 0x00000040,
        ForcePreview = 0x00000080,
        Interactive = 0x00000100,
        OverrideTemplate = 0x00000200,
        BatchServices = 0x00000400,
        Synchronous = 0x00002000,
        NewTemplates = 0x00004000,
        /// <summary>
        /// Same sign extension as AttachRelated, so the long value has every upper bit set.
        /// </summary>
        PurgeDocAllDocTypes = unchecked((int)0x80000000),
        UseDocumentDiskGroup = 0x08000000,
        UseKeywordDiskGroup = 0x10000000,
        KeyContainsDiskGroupID = 0x20000000,
        ReadingGroupOneGroup = 0x00000002,
        ReadingGroupAllRevisions = 0x00000008,
        RemoveUserAssignments = 0x00000010,
        BreakCurrentDocOnly = 0x00000020,
        doNotCheckIn = 0x00000010,
        CreateNewDocumentFromSelectedPages = 0x00000001,
        BreakDocumentOnEachPage = 0x00000002,
        SplitDocumentInheritAllKeys = 0x00000100,
        SplitDocumentInheritSelectedKeys = 0x00000200,
        SplitDocumentInheritNotes = 0x00010000,
        SplitDocumentInitWF = 0x00020000,
        SplitDocumentAllowModifyKeys = 0x00040000,
        SplitDocumentInheritKeys = 0x00080000,
        /// <summary>
        /// SetPriorityFrom values are a two-bit field read through this mask; for example 0x0002
        /// means from keyword.
        /// </summary>
        SetPriorityFromMask = 0x0003,
        SetPriorityFromSpecificValue = 0x0000,
        SetPriorityFromFromProperty = 0x0001,
        SetPriorityFromFromKeyword = 0x0002,
        DoNotChangeDocumentType = 0x01000000,
        DoNotExpandAutofill = 0x02000000,
        EnableReverseKeysetLookup = 0x04000000,
        DisplayDocumentTypeReadOnly = 0x08000000,
        ResetToUpdate = 0x00000001,
        CreateFileCreatePDFFile = 0x00000001,
        CreateFileCreateTiffFile = 0x00000002,
        CreateFileSaveFileAsRendition = 0x00000100,
        CreateFileSaveFileAsNewDocument = 0x00000200,
        CreateFileInheritKeywords = 0x00010000,
        CreateFileInheritNotes = 0x00020000,
        CreateFileInitiateWorkflow = 0x00040000,
        CreateFileInheritAllKeywords = 0x01000000,
        CreateFileInheritSelectedKeywords = 0x02000000,
        CreateFileKeepColor = 0x04000000,
        AddNewSecondaryValues = 0x00000010,
        PromptUser = 0x00000020,
        /// <summary>
        /// Date source is a two-bit field; DateFromKeyword equals the mask, 0x3, so compare after
        /// masking.
        /// </summary>
        DateFromMask = 0x0003,
        DefaultDate = 0x0000,
        DateFromConst = 0x0001,
        DateFromProp = 0x0002,
        DateFromKeyword = 0x0003,
        /// <summary>
        /// Zero, so testing for it with HasFlag is always true.
        /// </summary>
        None = 0x00000000,
        InheritNotificationOptions = 0x00000001,
        InheritUsers = 0x00000002,
        InheritDocumentRights = 0x00000004,
        InheritWorkviewRights = 0x00000008,
        InheritThreadRights = 0x00000010,
        InheritMeetingRights = 0x00000020,
        InheritAdministrationRights = 0x00000040,
        /// <summary>
        /// Same sign extension as AttachRelated, so the long value has every upper bit set.
        /// </summary>
        AddDocument = unchecked((int)0x80000000),
        /// <summary>
        /// Owner source is a four-bit field read through this mask; values 0 to 4 are in use.
        /// </summary>
        OwnerFromMask = 0x000F,
        OwnerFromSpecificValue = 0x0000,
        OwnerFromProperty = 0x0001,
        OwnerFromKeyword = 0x0002,
        OwnerCurrentUser = 0x0003,
        OwnerSameAsInQueue = 0x0004,
        PopulateHTMLKeywords = 0x00000001,
        AllowToAddFields = 0x00000002,
        HideCancelButton = 0x00000004,
        AllowUserToCancel = 0x00000001,
        UseCustomPrompt = 0x00000010,
        LockRelatedDocument = 0x00000200,
        DocuSignSuppressNotifications = 0x00008000, //suppress notifications on outside signers when sending documents for electronic signature
        DocuSignLaunchEmbeddedSend = 0x00010000, //ignore other mandatory fields being set when preparing a message for electronic signature
    }

    /// <summary>Second Bit-mask for Action Flags, given the need for more than one 32-bit mask to cover all options.</summary>
    [Flags]
    internal enum ActionFlags2 : ulong
    {
        /// <summary>
        /// Unsigned second mask for options that do not fit in ActionFlags; it is a separate value
        /// from ACTIONFLAGS.
        /// </summary>
        RequireCommonKWsPresent = 0x00000001,
        UseCurrentDisplayedDoc = 0x00000002,
        HasPortfolioRelatedConfiguration = 0x00000004,
        HasDocumentRelatedConfiguration = 0x00000020, 
        HasContentTypeSet = 0x00000040,
        SendIfNoDocuments = 0x00000008,
        HideGlobalNotification = 0x00000010,
    }
}
