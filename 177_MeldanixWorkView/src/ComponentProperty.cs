#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using Meldanix.WorkView.Shared.Attributes;

    /// <summary>
    /// Defines the common properties of a component
    ///
    /// NOTE: BoolProperty and ComponentProperty values share the same namespace, and should not overlap
    /// </summary>
    public enum ComponentProperty
    {
        /// <summary>
        /// Expression to determine the data value displayed
        /// </summary>
        [LocalizationAttribute("STR_OS_ATTRIBUTE")]
        DataAddress = 0,

        /// <summary>
        /// A user specified name shown on the interface.
        /// </summary>
        DisplayName = 2,

        /// <summary>
        /// Look up value from filter
        /// </summary>
        [LocalizationAttribute("STR_OS_Filter")]
        FilterID = 3,

        /// <summary>
        /// The route used to execute a specific action associated with the
        /// component e.g. on click of a card action button
        /// </summary>
        Route = 4,

        /// <summary>
        /// The Tap route is an optional route property that is performed when the tap is invoked on the component
        /// </summary>
        [LocalizationAttribute("STR_OS_TAP")]
        Tap = 5,

        /// <summary>
        /// The URL of the route to execute if the component defines a route.
        /// </summary>
        RouteUrl = 6,

        /// <summary>
        /// A user specified name shown on the interface.
        /// </summary>
        Subtitle = 8,

        /// <summary>
        /// Numbers are not contiguous, with 1, 7, 9, 25, 26, 29 and 32 unused. Because BoolProperty
        /// shares this number space, a new member must not take a value that BoolProperty uses.
        /// </summary>
        Icon = 10,

        /// <summary>
        /// Defines whether this is a primary, related or a child view
        /// </summary>
        ViewRelationship = 11,

        /// <summary>
        /// Class to retrieve from
        /// </summary>
        [LocalizationAttribute("STR_OS_CLASS")]
        ClassID = 12,

        /// <summary>
        /// Properties 13 to 24 are a plain numbered run; stored values depend on these exact
        /// numbers.
        /// </summary>
        ParentDataSetDataAddress = 13,

        DocumentType = 14,

        TextAlignment = 15,

        LookupRelationship = 16,

        ReadOnly = 17,

        Required = 18,

        Behaviors = 19,

        RaisedBorder = 20,

        DisclosureIndicator = 21,

        /// <summary>
        /// Shows a new object in a popup window
        /// </summary>
        TargetPage = 22,

        FolderId = 23,

        TapToDismiss = 24,

        /// <summary>
        /// Configures the data source article name for a component.
        /// </summary>
        SourceDottedAddress = 27,

        /// <summary>
        /// Configures the linked article name for a component.
        /// </summary>
        LinkedDottedAddress = 28,

        /// <summary>
        /// Defines what class and related objects are required for a valid identity
        /// </summary>
        ContextClass = 30,

        /// <summary>
        /// Determines whether a search or lookup should take up the entire screen
        /// </summary>
        FullScreen = 31,

        ImageTapAction = 33,

        /// <summary>
        /// Determines the label for the button (applicable only for image button).
        /// </summary>
        ButtonLabel = 34,

        /// <summary>
        /// Represents the GUID of a component.
        /// </summary>
        Guid = 35,

        /// <summary>
        /// Header height of a component.
        /// </summary>
        HeaderHeight = 36,

        /// <summary>
        /// The route URL to execute if the component defines a route.
        /// (Includes the base path)
        /// </summary>
        FullyQualifiedRouteUrl = 37,

        /// <summary>
        /// The members from 100 up form a second block; new entries should continue after the
        /// highest one in use, 123.
        /// </summary>
        HelpText = 100,

        NamePosition = 101,

        TabIndex = 102,

        PlaceholderText = 103,

        DataSourceType = 104,

        DataSourceID = 105,

        ValueDataSourceType = 106,

        ValueDataSourceID = 107,

        CSSClass = 108,

        ObjectType = 110,

        ObjectSourceID = 111,

        EditorVersion = 112,

        DefaultViewID = 113,

        ContentTemplate = 114,

        AutoCompleteDisplayOptions = 115,

        /// <summary>
        /// Type of the MIME that this replacement variable is acquiring its value from
        /// </summary>
        ResourceID = 116,

        /// <summary>
        /// Flags associated with a specific component
        /// </summary>
        Flags = 117,

        /// <summary>
        /// Permissions associated with a specific component
        /// </summary>
        PermissionsFlags = 118,

        /// <summary>
        /// Gets the version of the component
        /// </summary>
        Version = 119,

        /// <summary>
        /// This property holds a ComponentDockingProperty value.
        /// </summary>
        DockingMode = 120,

        ScreenHeight = 121,

        ScreenWidth = 122,

        /// <summary>
        /// Name to the snippet the component will share its context with
        /// </summary>
        SlotName = 123,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Behavior = 124,
        ClassDefinitionId = 125,
        ClassDefinitionType = 126,
        ClassId = 127,
        CommandTarget = 128,
        CommandTargetValue = 129,
        ComponentId = 130,
        ComponentPropAssociationChdSideInfo = 131,
        ComponentPropAssociationOpSideInfo = 132,
        ComponentPropBehaviorFlags = 133,
        ComponentPropCompTargetID = 134,
        ComponentPropCompTargetType = 135,
        ComponentPropCompTargetVersionID = 136,
        ComponentPropDataAddress = 137,
        ComponentPropDataSourceType = 138,
        ComponentPropDataSourceValue = 139,
        ComponentPropFileLocation = 140,
        ComponentPropGlobalTemplateID = 141,
        ComponentPropHTMLClasses = 142,
        ComponentPropHelpText = 143,
        ComponentPropName = 144,
        ComponentPropPermFlags = 145,
        ComponentPropPlaceholderValue = 146,
        ComponentPropProperty3 = 147,
        ComponentPropSequenceID = 148,
        ComponentPropTemplateExtensionType = 149,
        ComponentPropUIFlags = 150,
        ComponentScreen = 151,
        CssClass = 152,
        CurrentDesignVersion = 153,
        DataPresenterBehaviors = 154,
        DataPresenterDataSourceType = 155,
        DataSourceId = 156,
        DataSourceRef = 157,
        DataSourceSelectMode = 158,
        Description = 159,
        DetailsTab = 160,
        LegacyScreenId = 161,
        Name = 162,
        ObjectId = 163,
        ObjectKey = 164,
        PermissionFlags = 165,
        Permissions = 166,
        RMDocFolder = 167,
        ScreenPriority = 168,
        ScreenType = 169,
        ShownDataSourceId = 170,
        ShownDataSourceType = 171,
        UIFlags = 172,
        UUID = 173,
        UniqueId = 174,
        WorkViewDelayedDataSourceRequestTimeout = 175,
        WorkflowFieldDatasourceId = 176,
        WorkflowFieldSource = 177,
        WorkflowFieldValueDatasourceId = 178,
        WorkflowFieldValueDatasourceType = 179,
        descrid = 180,
        slotid = 181,
        uuid = 182,
    }
}
