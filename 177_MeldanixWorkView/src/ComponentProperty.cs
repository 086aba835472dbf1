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
    }
}
