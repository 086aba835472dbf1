using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Property types for MobileComponentProperty.
    /// </summary>
    /// <remarks>
    /// <para>Corresponds to wvmobilecomponentproperty.</para>
    /// </remarks>
    public enum MobileComponentProperty
    {
        /// <summary>
        /// <para>Attribute to display. May be a dotted address.</para>
        /// <para>Applies to Data component.</para>
        /// </summary>
        [LocalizationAttribute("STR_OS_ATTRIBUTE")]DataAddress = 0,

        /// <summary>
        /// <para>Display name that can override the global name.</para>
        /// <para>Applies to Data and List components.</para>
        /// </summary>
        DisplayName = 2,

        /// <summary>
        /// <para>Filter to use for the component.</para>
        /// <para>Applies to List and Tabs components.</para>
        /// </summary>
        [LocalizationAttribute("STR_OS_Filter")]FilterId = 3,

        /// <summary>
        /// <para>Route to use for navigation.</para>
        /// <para>Applies to List, Navigation, and Buttons components.</para>
        /// </summary>
        Route = 4,

        /// <summary>
        /// <para>Tap action.</para>
        /// <para>Applies to Data component.</para>
        /// </summary>
        [LocalizationAttribute("STR_OS_TAP")]Tap = 5,

        /// <summary>
        /// <para>Route URL for navigating.</para>
        /// <para>Applies to navigation from the list component when using the tap+disclosure action.</para>
        /// </summary>
        RouteUrl = 6,

        /// <summary>
        /// <para>Subtitle value to display.</para>
        /// <para>Applies to list component.</para>
        /// </summary>
        Subtitle = 8,

        /// <summary>
        /// <para>Icon value.</para>
        /// <para>Applies to FAB, list component, nav component, etc.</para>
        /// </summary>
        Icon = 10,

        /// <summary>
        /// <para>View the relationships for children.</para>
        /// <para>Applies to list component.</para>
        /// </summary>
        ViewRelationship = 11,

        /// <summary>
        /// <para>ClassId for the data component</para>
        /// <para>Applies to data component.</para>
        /// </summary>
        [LocalizationAttribute("STR_OS_CLASS")]ClassId = 12,

        /// <summary>
        /// <para>The DataAddress of the parent attribute of a section being displayed.</para>
        /// <para>Applies to data component (specifically the section component).</para>
        /// </summary>
        ParentDataSetDataAddress = 13,

        /// <summary>
        /// <para>The document type to set the document attribute to after import/scan.</para>
        /// <para>Applies to data component (specifically the document component).</para>
        /// </summary>
        DocumentType = 14,

        /// <summary>
        /// <para>The text alignment for a component</para>
        /// <para>Applies to data component.</para>
        /// </summary>
        TextAlignment = 15,

        /// <summary>
        /// <para>The lookup relationship button for a component</para>
        /// <para>Indicates whether the entire field is tap-able (with hidden lookup relationship button)</para>
        /// <para>Applies to data component.</para>
        /// </summary>
        LookupRelationship = 16,

        /// <summary>
        /// <para>Indicates to the data component if it should be readonly.</para>
        /// </summary>
        ReadOnly = 17,

        /// <summary>
        /// <para>Indicates to the data component if it is required.</para>
        /// </summary>
        Required = 18,

        /// <summary>
        /// <para>Indicates the mode of the data component, based on the flag (e.g. read, edit, create).</para>
        /// </summary>
        DisplayMode = 19,

        /// <summary>
        /// <para>Adds a border to the component with padding.</para>
        /// </summary>
        RaisedBorder = 20,

        /// <summary>
        /// <para>Adds a disclosure indicator (typically a "&gt;") to indicate it leads to another location for viewing more information about the component or to drill down.</para>
        /// <para>Applies to data and list components.</para>
        /// </summary>
        DisclosureIndicator = 21,

        /// <summary>
        /// <para>The target page to navigate to after tapping a component.</para>
        /// </summary>
        TargetPage = 22,

        /// <summary>
        /// <para>The folder which a list component is associated with.</para>
        /// <para>Applies to list component.</para>
        /// </summary>
        FolderId = 23,

        /// <summary>
        /// <para>Indicates to the data component whether it should be dismissed after tapping in the list of options.</para>
        /// </summary>
        TapToDismiss = 24,

        /// <summary>
        /// <para>If the component should include the parent filter ID as a constraint.</para>
        /// </summary>
        ConstrainToParentAttribute = 26,

        /// <summary>
        /// <para>The source attribute of an advanced association component.</para>
        /// </summary>
        SourceAttribute = 27,

        /// <summary>
        /// <para>The linked attribute of an advanced association component.</para>
        /// </summary>
        LinkedAttribute = 28,

        /// <summary>
        /// <para>The add list filter ID on a list component.</para>
        /// </summary>
        AddToListFilter = 29,

        /// <summary>
        /// <para>The context class of a navigation component.</para>
        /// </summary>
        ContextClass = 30,

        /// <summary>
        /// <para>If the component should route fullscreen.</para>
        /// </summary>
        FullScreen = 31,

        /// <summary>
        /// <para>The tap actions of the image.</para>
        /// </summary>
        ImageTapAction = 33,

        /// <summary>
        /// <para>The labels for the action buttons in print, email, etc.</para>
        /// </summary>
        ButtonLabel = 34,

        /// <summary>
        /// <para>GUID of the mobile component.</para>
        /// </summary>
        Guid = 35,

        /// <summary>
        /// <para>The height for the header.</para>
        /// </summary>
        HeaderHeight = 36,

        /// <summary>
        /// <para>The beginning of the returned, relative url for tap actions that require it.</para>
        /// </summary>
        RelativeUrlIncludingAppNameAndRoute = 37,

        // Names the configuration repository's mobile components (120) read: the same property
        // under the other names, else the numbers after the last one (no code or data gives them).
        FilterID = FilterId,
        Attribute_LookupFilter = 38,
        ClassByName = 39,
        ClassIDs = 40,
        Create = 41,
        DataAccessOp = 42,
        DottedAddress = 43,
        FilterAttribute = 44,
        FilterItemDoc = 45,
        FilterItemOp = 46,
        FilterLookupAddClassID = 47,
        FilterLookupAddFilterID = 48,
        FilterLookupAddLinkedAttribute = 49,
        FilterLookupAddSourceAttribute = 50,
        FilterLookupConstrainToParentVia = 51,
        FilterReadOnly = 52,
        FilterSource = 53,
        FilterSourceType = 54,
        IsRequiredToSave = 55,
        Label = 56,
        Mandatory = 57,
        ModuleKey = 58,
        Name = 59,
        ParentDataAddress = 60,
        Related = 61,
        RelatedFilter = 62,
        RouteUrlLocalized = 63,
        ScanFilterID = 64,
        TapOperation = 65,
        Transition = 66,
        WVMobileComponentProperty_WorkFilter = 67,
        Attribute_DataAddress = DataAddress,
        Attribute_Readonly = ReadOnly,
        Attribute_Required = Required,
        FilterDisplayMode = DisplayMode,
        Filter_ID = FilterID,
        Folder_FolderID = FolderId,
        Label_TextAlignment = TextAlignment,
        LinkListItem_DisclosureIndicator = DisclosureIndicator,
        LinkListItem_ParentDataSetAddress = ParentDataSetDataAddress,
        LinkList_FilterDisplayMode = DisplayMode,
        LinkList_RaisedBorder = RaisedBorder,
        Panel_TargetPage = TargetPage,
        Readonly = ReadOnly,
        Route_Url = RouteUrl,
        Tap_To_Dismiss = TapToDismiss,
        WVMCP_ADD_TO_LIST_FILTER = AddToListFilter,
        WVMCP_BUTTON_LABEL = ButtonLabel,
        WVMCP_CONSTRAIN_TO_PARENT_RELATIONSHIP_ATTRIBUTE = ConstrainToParentAttribute,
        WVMCP_CONTEXT_CLASS = ContextClass,
        WVMCP_FULL_SCREEN = FullScreen,
        WVMCP_GUID = Guid,
        WVMCP_HEADER_HEIGHT = HeaderHeight,
        WVMCP_ICON = Icon,
        WVMCP_IMAGE_TAP_ACTION = ImageTapAction,
        WVMCP_LABEL = Label,
        WVMCP_LINKED_ATTRIBUTE_ID = LinkedAttribute,
        WVMCP_RELATIVE_URL_INCLUDING_APP_NAME_AND_ROUTE = RelativeUrlIncludingAppNameAndRoute,
        WVMCP_SOURCE_ATTRIBUTE_ID = SourceAttribute,
        WorkView_DocType_DocType = DocumentType,
    }
}
