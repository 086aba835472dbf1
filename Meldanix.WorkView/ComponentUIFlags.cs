#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Option flags for components
    /// </summary>
    public enum ComponentUIFlags : long
    {
        /// <summary>
        /// Each member is one bit, so flags combine; IsReadOnly | IsRequired is 3.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates whether a component should be read-only.
        /// </summary>
        IsReadOnly = 0x1,

        /// <summary>
        /// Indicates whether a component should be required.
        /// </summary>
        IsRequired = 0x1 << 1,

        /// <summary>
        /// Indicates whether or not a component's label should be visible.
        /// 
        /// Note: This flag also implies render position.
        /// </summary>
        IsLabelVisible = 0x1 << 2,

        /// <summary>
        /// Indicates that the height and width of a component should be 
        /// constrained to its parent's height and width.
        /// </summary>
        IsConstrainedToParent = 0x1 << 3,

        /// <summary>
        /// Indicates that when populating this component the data should be 
        /// loaded by default.
        /// </summary>
        IsDataLoadedByDefault = 0x1 << 4,

        /// <summary>
        /// Indicates whether a placeholder value should be shown.
        /// </summary>
        IsPlaceholderVisible = 0x1 << 5,

        /// <summary>
        /// Indicates whether or not this click event has been bubbled up to the 
        /// attribute input field/pill for auto-complete
        /// </summary>
        IsMultiFieldAutoComplete = 0x1 << 6,

        /// <summary>
        /// Bit 15 is skipped between IsIFrameSeamless and IsShowDisplayInNewWindowButton.
        /// </summary>
        IsAutoCompleteOptionNoneVisible = 0x1 << 7,

        /// <summary>
        /// Indicates that the 'Other' option should be visible when making a 
        /// selection from the LOV.
        /// </summary>
        IsAutoCompleteOptionOtherVisible = 0x1 << 8,

        /// <summary>
        /// The members from bit 20 up toggle display pieces; the Hide flags mean that when the bit
        /// is set, the element is removed.
        /// </summary>
        IsAutoDisplayInNewWindow = 0x1 << 9,

        IsAutoSaveParent = 0x1 << 10,

        /// <summary>
        /// Indicates whether or not to display in multiple lines
        /// Multiline: display each distinct data in multiple lines 
        /// </summary>
        IsMultiline = 0x1 << 11,

        /// <summary>
        /// Indicates whether or not data in a column should display row
        /// numbers.
        /// </summary>
        IsRowNumbersVisible = 0x1 << 12,

        /// <summary>
        /// These are bit values, so test them with a bitwise AND, not equality.
        /// </summary>
        IsEditOnByDefault = 0x1 << 13,

        IsIFrameSeamless = 0x1 << 14,

        IsShowDisplayInNewWindowButton = 0x1 << 16,

        IsShowDocumentCount = 0x1 << 17,

        IsShowRealNameVsUserName = 0x1 << 18,

        IsShowCreationInformation = 0x1 << 19,

        ShowOnlyConfiguredDatasetValues = 0x1 << 20,

        HideDocumentButton = 0x1 << 21,

        HideNotificationOptions = 0x1 << 22,

        HideFormsButton = 0x1 << 23,

        HideComposeButton = 0x1 << 24,

        HideDiscussionOptions = 0x1 << 25,

        HideRibbon = 0x1 << 26,

        /// <summary>
        /// Indicates if object display in new window is allowed to appear
        /// [in a popup] as a modal
        /// </summary>
        DisplayAsModal = 0x1 << 27,

        // The names the configuration repository's components (120) read these flags under.
        ReadOnly = IsReadOnly,
        Required = IsRequired,
        ShowLabel = IsLabelVisible,
        ConstrainToParent = IsConstrainedToParent,
        AutoLoad = IsDataLoadedByDefault,
        ShowPlaceholder = IsPlaceholderVisible,
        ShowNoneOption = IsAutoCompleteOptionNoneVisible,
        ShowOtherOption = IsAutoCompleteOptionOtherVisible,
        AutoDisplay = IsAutoDisplayInNewWindow,
        AutoSaveCurrentObjectBeforeAddingNewObject = IsAutoSaveParent,
        ShowRowNumbers = IsRowNumbersVisible,
        EditModeOnByDefault = IsEditOnByDefault,
        Seamless = IsIFrameSeamless,
        ShowNewWindow = IsShowDisplayInNewWindowButton,
        ShowDocumentCount = IsShowDocumentCount,
        ShowRealNameVsUserName = IsShowRealNameVsUserName,
        ShowCreationInformation = IsShowCreationInformation,
        ShowConfiguredDatasetValuesOnly = ShowOnlyConfiguredDatasetValues,

        // Flags the configuration repository's components (120) set that the list above lacks (the
        // Show... buttons are shown when set, unlike the Hide... flags); no code or data gives their bits.
        IsConstrainedByFilter = 0x1L << 28,
        DisableSearchPath = 0x1L << 29,
        IsDocTypeFilteredBasedOnAttribute = 0x1L << 30,
        ShowDocumentsButton = 0x1L << 31,
        ShowNotification = 0x1L << 32,
        ShowFormsButton = 0x1L << 33,
        ShowCompose = 0x1L << 34,
        ShowDiscussion = 0x1L << 35,

        // Names the WorkView callers use that the lists above lack; no caller or data shows their
        // numbers, so they take unused bits.
        AutoRefresh = 0x8000,
        ColorStripeBlocking = 0x1L << 36,
        EditContext = 0x1L << 37,
        EnableEditOnLoad = 0x1L << 38,
        HideWhenClearingDataSources = 0x1L << 39,
        IncludeDescendantsInRefresh = 0x1L << 40,
        ModifiedFlagEnabled = 0x1L << 41,
        OmitFromData = 0x1L << 42,
        ReverseAttachmentList = 0x1L << 43,
        ShowAllowOtherCheckBox = 0x1L << 44,
        ShowAutoCompleteExtension = 0x1L << 45,
        ShowInClosedActions = 0x1L << 46,
        ShowLabelLeft = 0x1L << 47,
        ShowMultLines = 0x1L << 48,
        ShowMultiValueExtension = 0x1L << 49,
        ShowNewWindowIcon = 0x1L << 50,
        ShowPreview = 0x1L << 51,
        ShowRequireGroupNotification = 0x1L << 52,
        SupportColorStripeBlocking = 0x1L << 53,
        ToggleAutoRefreshFilters = 0x1L << 54,
        ToggleRowNumbers = 0x1L << 55,
    }
}
