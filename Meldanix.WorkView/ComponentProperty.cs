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

        // The properties the WorkView components and the configuration repository read that the
        // list above lacks; no code or data gives their numbers, so they follow the last one.
        Address = 124,
        AppGuid = 125,
        Appearance = 126,
        AssociatedKeyword = 127,
        AutoExecute = 128,
        BaseLinkAttribute = 129,
        Behavior = Behaviors,
        COMPONENT_BEHAVIORS = Behaviors,
        CSSClassName = CSSClass,
        CSS_Class = CSSClass,
        CSS_STYLE_CLASS = CSSClass,
        Caption = 135,
        CardListDefinition = 136,
        Class = 137,
        ClassDefinitionId = 138,
        ClassDefinitionType = 139,
        ClassId = ClassID,
        ColSpan = 141,
        Column = 142,
        ColumnDefinition = 143,
        CommandTarget = 144,
        CommandTargetValue = 145,
        ComponentId = 146,
        ComponentPropAssociationChdSideInfo = 147,
        ComponentPropAssociationOpSideInfo = 148,
        ComponentPropBehaviorFlags = 149,
        ComponentPropCompTargetID = 150,
        ComponentPropCompTargetType = 151,
        ComponentPropCompTargetVersionID = 152,
        ComponentPropDataAddress = 153,
        ComponentPropDataSourceType = 154,
        ComponentPropDataSourceValue = 155,
        ComponentPropFileLocation = 156,
        ComponentPropGlobalTemplateID = 157,
        ComponentPropHTMLClasses = 158,
        ComponentPropHelpText = 159,
        ComponentPropName = 160,
        ComponentPropPermFlags = 161,
        ComponentPropPlaceholderValue = 162,
        ComponentPropProperty3 = 163,
        ComponentPropSequenceID = 164,
        ComponentPropTemplateExtensionType = 165,
        ComponentPropUIFlags = 166,
        ComponentScreen = 167,
        CssClass = CSSClass,
        CurrentDesignVersion = 169,
        CustomToolbarOptionName = 170,
        DATA_PRESENTER_BEHAVIOR = 171,
        DATA_PRESENTER_DATA_ELEMENT = 172,
        DataID = 173,
        DataObjectID = 174,
        DataObjectType = 175,
        DataPresenterBehaviors = 176,
        DataPresenterDataSourceType = 177,
        DataProvider = 178,
        DataSource = 179,
        DataSourceClass = 180,
        DataSourceId = DataSourceID,
        DataSourceRef = 182,
        DataSourceSelectMode = 183,
        DataSourceTBEClassOrGlobal = 184,
        DataSource_ID = DataSourceID,
        DataSource_Type = DataSourceType,
        DatabaseVersion = 187,
        DatasourceID = DataSourceID,
        DatasourceType = DataSourceType,
        Description = 190,
        DetailsTab = 191,
        Direction = 192,
        Disposition = 193,
        DocTypeGroup = 194,
        Document = 195,
        Extension = 196,
        ExtensionType = 197,
        FieldNameForEmail = 198,
        FileName = 199,
        Filter = 200,
        FilterCriteria = 201,
        FormTemplate = 202,
        GeneratedFormOptions = 203,
        Image2 = 204,
        InitialPreview = 205,
        Label = 206,
        LabelPrompt = 207,
        LaunchClass = 208,
        LegacyScreenId = 209,
        LinkResourceId = 210,
        LinkedAttribute = 211,
        LinkedAttributeID = 212,
        ListType = 213,
        MaxResults = 214,
        Mode = 215,
        Name = 216,
        NonEmbeddedResource = 217,
        ObjectId = 218,
        ObjectKey = 219,
        ObjectSourceType = 220,
        OnErrorAction = 221,
        Origin = 222,
        Parameter = 223,
        PermissionFlags = PermissionsFlags,
        Permissions = 225,
        PrimaryConfigurationObjectID = 226,
        PrimaryConfigurationObjectType = 227,
        PrimaryDataObjectID = 228,
        PrimaryDataSource = 229,
        Prompt = 230,
        PropertyFlags = 231,
        RMDocFolder = 232,
        RMScreenID = 233,
        RMScreenType = 234,
        RecordSelection = 235,
        RecordTypeBP = 236,
        Row = 237,
        RowSpan = 238,
        ScreenPriority = 239,
        ScreenType = 240,
        SearchCriteria = 241,
        SelectionType = 242,
        ShownDataSourceId = 243,
        ShownDataSourceType = 244,
        StyleFlags = 245,
        TemplateGUID = 246,
        TigerBridgeExecBlockName = 247,
        TigerBridgeExecBlockType = 248,
        Title = 249,
        ToString = 250,
        UIFlags = 251,
        UUID = 252,
        UniqueId = 253,
        UserType = 254,
        ValueDataSource = 255,
        ValueDatasourceID = ValueDataSourceID,
        ValueDatasourceType = ValueDataSourceType,
        ViewEditorVersion = EditorVersion,
        ViewTemplateID = 259,
        WorkViewDelayedDataSourceRequestTimeout = 260,
        WorkflowFieldDatasourceId = 261,
        WorkflowFieldSource = 262,
        WorkflowFieldValueDatasourceId = 263,
        WorkflowFieldValueDatasourceType = 264,
        XMLName = 265,
        cpPublicPropertySet = 266,
        cpResourceItemName = 267,
        descrid = 268,
        slotid = 269,
        uuid = 270,
    }
}
