using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Xml.Serialization;

using Meldanix;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Core.Unity.ScriptDescriptors;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Common.Canvas;
using Meldanix.WorkView.Shared;
using Meldanix.WorkView.Shared.Attributes;
using Meldanix.Workflow;

namespace Meldanix.WorkView
{
    public enum MobileFilterDisplayMode
    {
        [LocalizationAttribute( "STR_RC_OS_NAME_VALUE_PAIRS" )]
        KeyValuePairs,
        [LocalizationAttribute( "STR_RC_OS_OBJECT_NAME_ONLY" )]
        ObjectName,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        FormOnly = 2,
        DisplayAllFilteredInList = 3,
    }

    /// <summary>
    /// Tap starts at 1, so the default value 0 is not a named gesture.
    /// </summary>
    public enum MobileGesture
    {
        Tap = 1,
        LongPress,
        SwipeLeft,
        SwipeRight
    }

    public enum MobileTheme
    {
        /// <summary>
        /// Custom = -1 and OnBase = 0 sit outside the palette. The named colours run from Red = 1
        /// to BlueGrey = 20.
        /// </summary>
        Custom = -1,
        OnBase = 0,
        Red,
        Pink,
        Purple,
        DeepPurple,
        Indigo,
        Blue,
        LightBlue,
        Cyan,
        Teal,
        Green,
        LightGreen,
        Lime,
        Yellow,
        Amber,
        Orange,
        DeepOrange,
        Brown,
        Grey,
        BlueGrey,
        // The names 120's configuration items give these values.
        Default = OnBase,
    }

    public enum ModuleType
    {
        Unknown = 0,
        GIS = 1,
        ReportingDashboards = 2,
        RESTAPI = 3,
        /// <summary>
        /// UnityAPI shares the value 3 with RESTAPI, so the two names are aliases: parsing either
        /// name gives the same value, comparing them is always equal, and ToString on 3 may print
        /// either name. A new module needs a value other than 3.
        /// </summary>
        UnityAPI = 3,
        OnBaseApps = 4,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Global = 5,
        WorkView = 6,
        // The Canvas tiles' name for a check bound to no module.
        Unspecified = Unknown,
        // The Canvas WorkView filter service's (127) name for the filter bar's search: the WorkView
        // module, as the WorkView API's filter execution (098) names it.
        Search = WorkView,
    }

    /// <summary>
    /// The errors combine bitwise. For example, InUse | Invalid = 6. None = 0 means that no error
    /// is set.
    /// </summary>
    [Flags()]
    public enum NameValidationErrors
    {
        None = 0,
        Reserved = 1,
        InUse = 2,
        Invalid = 4,
        Other = 8,
        CannotBeSet = 16,
        // The names 120 gives the errors above, and the error of a mobile app that is active.
        ReservedName = Reserved,
        NameReserved = Reserved,
        InvalidName = Invalid,
        NameInUse = InUse,
        Active = 32,
    }
    /// <summary>
    /// This enum is not marked Flags, but its test members use the same single-bit values as the
    /// test bits of NotificationFlags and NotificationTestType. A value can therefore be cast
    /// between them and masked with NotificationFlags.ConditionTypeMask. Keep the values aligned
    /// with those enums.
    /// </summary>
    public enum NotificationConditionType
    {
        // The old enum is in the MD subproject in the WorkView.h file and that enum's
        // values are used extensively in code that can't use enums, or secondary
        // databases of notifications that probably don't exist anymore. We're still
        // going to use the original xor pattern to save change work and to keep the
        // ability to mask values with the NTestTypes property.

        // Sending is dependent on the change flag.
        None = 0x0000,

        // Testing is dependent on the test flags.
        TestWithScript = 0x0008,
        TestObjectAgainstFilter = 0x0020,
        FilterForDependentObjects = 0x0040,
        TestFilterCount = 0x0080,
        AttributeValueIs = 0x0100,
        AttributeValueWasSetTo = 0x0200,
        AttributeValueWasChanged = 0x0400,
        /// <summary>
        /// 0x0800 lies outside NotificationFlags.ConditionTypeMask (0x07F8), so masking with that
        /// mask always clears this member.
        /// </summary>
        MeetsFilterCriteria = 0x0800,

        // The names the configuration repository (017, 120) reads a condition under, grouped by
        // the kind of item testid names: a script's item data, a class, a filter, an attribute
        // (a data dictionary object). Chosen by that kind; 0x0010 is TestWithScriptWhenChanged
        // in NotificationTestType.
        ItemData = TestWithScript,
        RightClick = 0x0010,
        List = FilterForDependentObjects,
        Class = FilterForDependentObjects,
        Folder = TestObjectAgainstFilter,
        SingleAccessFolder = TestFilterCount,
        DocumentAttribute = AttributeValueIs,
        FolderAttribute = AttributeValueWasSetTo,
        ParameterValue = AttributeValueWasChanged,
        Table = AttributeValueIs,
        Ddobject = AttributeValueWasSetTo,
        SingleAccessClass = AttributeValueWasChanged,
    }

    [Flags()]
    public enum NotificationFlags
    {
        None = 0x00000000,

        // Sending is dependent on the change flag.
        SendOnCreated = 0x0001,
        SendOnChanged = 0x0002,
        SendOnDeleted = 0x0004,
        /// <summary>
        /// The union of the three send bits: 0x0001 | 0x0002 | 0x0004 = 0x0007. AND a flags value
        /// with this mask to keep only the send triggers.
        /// </summary>
        SendOnMask = 0x0007,
        // The names the configuration repository's WorkView notification (120) reads them under.
        OnCreate = SendOnCreated,
        OnEdit = SendOnChanged,
        OnDelete = SendOnDeleted,

        // Testing is dependent on the test flags.
        TestWithScript = 0x0008,
        TestObjectAgainstFilter = 0x0020,
        FilterForDependentObjects = 0x0040,
        TestFilterCount = 0x0080,
        AttributeValueIs = 0x0100,
        AttributeValueWasSetTo = 0x0200,
        AttributeValueWasChanged = 0x0400,
        /// <summary>
        /// Covers bits 0x0008 through 0x0400, including 0x0010, which has no member here but is
        /// TestWithScriptWhenChanged in NotificationTestType. For example, (SendOnChanged |
        /// TestFilterCount) &amp; ConditionTypeMask = 0x0080.
        /// </summary>
        ConditionTypeMask = 0x07F8,

        /// <summary>
        /// This bit lies above both masks, so SendOnMask and ConditionTypeMask never select it.
        /// </summary>
        TemplateSavedInDB = 0x1000,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        TemplateStoredInResource = 0x800,
    }

    public enum NotificationIterationType
    {
        Once,
        PerSourceObject,
        PerUniqueSourceValue,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        None = 3,
        PerObject = 4,
        PerOwnerValue = 5,
    }

    public enum NotificationRecipientType
    {
        To, Cc, Bcc
    }

    /// <summary>
    /// The values are single bits and are shared with NotificationFlags. Always = 0 means that no
    /// test bit is set.
    /// </summary>
    public enum NotificationTestType : long
    {
        Always = 0x0000,
        WasNew = 0x0001,
        WasChanged = 0x0002,
        WasDeleted = 0x0004,
        TestWithScript = 0x0008,
        TestWithScriptWhenChanged = 0x0010,
        TestObjectAgainstFilter = 0x0020,
        FilterForDependentObjects = 0x0040,
        TestFilterCount = 0x0080,
        TestAttributeValue = 0x0100,
        TestAttributeValueChangedTo = 0x0200,
        TestAttributeValueChanged = 0x0400,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ArchiveTest = 0x800,
        AttrChanged = 0x1000,
        AttrDelta = 0x2000,
        AttrRecentlyAdded = 0x4000,
        ChangeTest = 0x8000,
        DefaultScriptTest = 0x10000,
        ExecutionTest = 0x20000,
        FilterCountTest = 0x40000,
        FilterExists = 0x80000,
        FilterRelatedExists = 0x100000,
        FilterRelatedTest = 0x200000,
        FilterResultCount = 0x400000,
        FilterTest = 0x800000,
        InsertionTest = 0x1000000,
        None = 0x2000000,
        OnCreate = 0x4000000,
        OnDocDelete = 0x8000000,
        OnPageView = 0x10000000,
        ScriptTest = 0x20000000,
        VbBool = 0x40000000,
        VbLong = 0x80000000,
        WhenHasAValue = 0x100000000,
        WhenItChanges = 0x200000000,
        WhenItCompares = 0x400000000,
    }

    /// <summary>
    /// Action taken for a notification.
    /// </summary>
    public enum NotificationTypes
    {
        NoNotificationAction = 0,
        NotifyByEmail = 1,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Attribute = 2,
        None = 3,
        VB = 4,
    }

    public enum NullableValueType
    {
        Int,
        Long,
        Boolean,
        Decimal,
        Float,
        DateTime,
        String,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Double = 7,
        Integer = 8,
    }

    /// <summary>
    /// Constants for ObjectDisplaySourceType.
    /// </summary>
    public enum ObjectDisplaySourceType : long
    {
        /// <summary>
        /// No Object Display Source.
        /// </summary>
        None = 0,

        /// <summary>
        /// Current Object.
        /// </summary>
        CurrentObject = 1,

        /// <summary>
        /// IDFromPropertyValue.
        /// </summary>
        IDFromPropertyValue = 2,
        CurrentProcessItem = CurrentObject,
        ProcessPropertyValue = IDFromPropertyValue,

        // The workflow tasks' names of the sources above.
        DisplayObjectProperty = IDFromPropertyValue,
        DisplaySourceUnknown = None,
        DisplayWorkItemType = CurrentObject,
    }

    /// <summary>
    /// Bit pattern values for the ViewItem Actions.
    /// </summary>
    [Flags()]
    public enum ObjectEventType
    {
        /// <summary>
        /// No events.
        /// </summary>
        None = 0,

        // Start WorkView Standard Events.
        /// <summary>
        /// Event occurs on loading of object.
        /// </summary>
        OnActivate = 2,
        /// <summary>
        /// Event occurs on modify of object.
        /// </summary>
        OnModify = 4,
        /// <summary>
        /// Event occurs on delete of object.
        /// </summary>
        OnDelete = 8,
        /// <summary>
        /// Event occurs on validation of object.
        /// </summary>
        OnValidate = 16,
        // End WorkView Standard Events Start Unity Events.

        /// <summary>
        /// Event occurs only when an action is executed manually.
        /// </summary>
        OnDemand = 32,

        /// <summary>
        /// Event occurs on activate, modify, delete, validation and demand of object.
        /// </summary>
        AllEventFlags = BaseEventTypes | OnValidate | OnDemand,
        /// <summary>
        /// Event occurs on activate, modify and delete of object.
        /// </summary>
        BaseEventTypes = (OnActivate | OnModify | OnDelete),

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Any = 0x40,
        AssociationChange = 0x80,
        Create = 0x100,
        Delete = 0x200,
        OnValidateFields = 0x400,
        ProgrammaticEvent = 0x800,
        Update = 0x1000,
        Validate = 0x2000,
        WORKVIEWON_EVENTLOG_CREATE = 0x4000,
        WORKVIEWON_EVENTLOG_DELETE = 0x8000,
        WORKVIEWON_VALIDATE = 0x10000,
        WORKVIEWON_VALIDATE_DELETE = 0x20000,
        WORKVIEWON_VALIDATE_SAVE = 0x40000,
        // The name 120's WVClassAggregate gives the on-demand event.
        EvalOnDemand = OnDemand,
        // The names 120's WVClassAggregate gives the create and modify events.
        Add = Create,
        Modify = OnModify,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Evaluate = 0x1,
        // The configuration repository's (017) name for the modify event it runs a class's
        // aggregates for.
        ObjectModified = OnModify,
    }

    /// <summary>
    /// Constants for Folder Type.
    /// </summary>
    public enum ObjectFolderType
    {
        /// <summary>
        /// Standard folder.
        /// </summary>
        Standard = 0,
        /// <summary>
        /// Priority folder.
        /// </summary>
        Priority = 1
    }

    /// <summary>
    /// The numbers match ObjectDisplaySourceType, whose backing type is long.
    /// </summary>
    public enum ObjectIDSourceType
    {
        None = 0,
        CurrentObject = 1,
        IDFromPropertyValue = 2,
        CurrentWorkflowObject = CurrentObject,
        PropertyValue = IDFromPropertyValue,

        // The workflow tasks' names of the sources above.
        Property = IDFromPropertyValue,
        SourceObjectProperty = IDFromPropertyValue,
        SourceTypeUnknown = None,
        SourceWorkItemType = CurrentObject,
        Unspecified = None,
        WorkObject = CurrentObject,
    }

    /// <summary>
    /// The stored status uses these numbers, so do not renumber them. None is 4, not 0, so the
    /// default value of this enum is Active.
    /// </summary>
    public enum ObjectStatus // Used in rmObject.c_nStatusFlag, rmObject.
    {
        Active = 0,
        Inactive = 1,
        Deleted = 2,
        /// <summary>
        /// Numerically 3 equals Inactive | Deleted (1 | 2), although the enum is not marked Flags.
        /// </summary>
        ActiveOrDeleted = 3,
        None = 4,

        // the names callers use: an object that is live or valid is active; Any matches every
        // status, so a query asking for it adds no status condition (it is never stored)
        Live = Active,
        ObjectIsValid = Active,
        Any = -1,
        // a filter matching only active objects asks for Active
        ActiveOnly = Active,
        Current = Active,
        // the states an object's class triggers run for besides Active; no caller or data shows
        // their numbers, so they take unused ones
        Revisable = 5,
        Archived = 6,
        // further names the callers use, with no number shown anywhere
        Online = 7,
        Passivated = 8,
        Unspecified = 9,
        Both = 10,
        NotVoided = 11,
        NewItem = 12,
        Normal = 13,
        InactiveRelated = 14,
        InactiveUnrelated = 15,
        // An object moved to the wastebasket, which the Canvas tiles treat as gone; no caller or
        // data shows its number.
        Wastebasket = 16,
    }

    /// <summary>
    /// Constants for ObjectType. These are aligned with the definition.h enumeration RMObjectType.
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// The numbers are stored and are aligned with an external enumeration, so do not renumber.
        /// The values 85 to 89 are unused. The ranges are 900-908 and 950-971, and the sentinels
        /// are negative.
        /// </summary>
        Action = 0,
        Application = 1,
        Attribute = 2,
        Class = 3,
        ClassAttributes = 4,
        ApplicationFilterBar = 5,
        DataSet = 6,
        DataSetValue = 7,
        Filter = 8,
        FilterBar = 9,
        FilterBarItem = 10,
        FilterConstraint = 11,
        FilterEntryAttribute = 12,
        FilterViewField = 13,
        Resource = 14,
        Screen = 15,
        ScreenAction = 16,
        SystemProperties = 17,
        UsergObject = 18,
        View = 19,
        ApplicationClasses = 20,
        ViewField = 21,
        Sequence = 22,
        FilterSort = 23,
        UsergExclusion = 24,
        AppClassPositions = 25,
        AttributeKeytype = 26,
        AttributeKeytypeMap = 27,
        DocTypeAssociation = 28,
        DocFolder = 29,
        DocFolderDocType = 30,
        EventLog = 31,
        FilterBarItemSubFilter = 32,
        CalendarView = 33,
        CalendarXFilter = 34,
        FilterBarAction = 35,
        FilterBarItemAction = 36,
        ClassSecurityAttribute = 37,
        UserSecurityAttribute = 38,
        Notification = 39,
        ClassUserPosition = 40,
        UserUISettings = 41,
        TimerAction = 42,
        Timer = 43,
        TimerWindow = 44,
        ViewItem = 45,
        ViewItemAttribute = 46,
        ViewItemFilter = 47,
        ViewItemFolder = 48,
        ViewItemButton = 49,
        ExternalDatasetInfo = 50,
        UserUIDefaultFilters = 51,
        ClientScript = 52,
        ClassDocType = 53,
        Style = 54,
        ViewItemDocument = 55,
        ViewItemEdFltCol = 56,
        ViewItemFilterAction = 57,
        ObsoleteItem = 58,
        OutlookTaskPaneSection = 59,
        FullTextAttribute = 60,
        ItemListEntry = 61,
        OTPSectionUserOverrides = 62,
        OTPSectionConstraint = 63,
        SubFilter = 64,
        SubFilterConstraint = 65,
        OTPSubSection = 66,
        FilterUserOverrides = 67,
        ObjectSync = 68,
        ItemEventXWFTask = 69,
        GlobalStyles = 70,
        ObjHeadFoot = 71,
        ObjHeadFootCell = 72,
        ClassXFolder = 73,
        UnityScript = 74,
        ViewItemFrame = 75,
        ViewItemHyperlink = 76,
        ViewItemImage = 77,
        ViewItemRelList = 78,
        ViewItemSection = 79,
        ClassTrigger = 80,
        ClassTriggerBucket = 81,
        ClassDirectCreate = 82,
        MaskDef = 83,
        Mask = 84,
        ViewItemLabel = 90,
        LOBInfo = 91,
        WSDLInfo = 92,
        MobileComponent = 93,
        MobileApp = 94,
        MobilePage = 95,
        ConstraintSet = 96,
        Constraint = 97,
        Description = 98,
        Operation = 99,
        FloatingActionButton = 100,
        FloatingActionButtonProp = 101,
        MobileAppProp = 102,
        MobileComponentProp = 103,
        ModuleAssociation = 104,
        Component = 105,
        ComponentProp = 106,
        ComponentStyle = 107,
        FilterEditSetting = 108,
        StockAttribute = 900,
        SecurityManager = 901,
        DBTableInfo = 902,
        StyleSheet = 903,
        HTMLView = 904,
        FileResource = 905,
        Template = 906,
        LOBConfig = 907,
        WSDLConfig = 908,
        OnBaseDocType = 950,
        OnBaseKeyType = 951,
        OnBaseFolderType = 952,
        OnBaseLargeIconDoc = 953,
        OnBaseSmallIconDoc = 954,
        OnBaseUserGroup = 955,
        UnityProject = 956,
        OnBaseUser = 957,
        OnBaseDocTypeGroup = 958,
        OnBaseKeyTypeGroup = 959,
        OnBaseAutoFillKeywordSet = 960,
        OnBaseUnityForm = 961,
        OnBaseUnityFormDataSet = 962,
        OnBaseFileType = 963,
        OnBaseDiskGroup = 964,
        OnBaseDocument = 965,
        OnBaseFont = 966,
        OnBasePrintFormat = 967,
        OnBaseHtmlForm = 968,
        OnBaseLifeCycle = 969,
        OnBaseSystemTask = 970,
        OnBaseWebConfigInfo = 971,
        ObjectInstance = 1000,
        /// <summary>
        /// These three are negative so that they can never collide with a real type number.
        /// </summary>
        AllObjects = -1,
        AllObjectsXSecurity = -2,
        Invalid = -3,

        /// <summary>
        /// The names callers use for the types above.
        /// </summary>
        WorkViewClass = Class,
        WV_APP = Application,
        // The name the configuration repository reads the floating action button under.
        MobileFab = FloatingActionButton,
        // The owner type 120 gives the WSDL and LOB broker info of a class.
        WorkView = Class,
        // The names 120 reads a floating action button under, and gives the scope of its
        // operations when they are copied.
        MobileFloatingActionButton = FloatingActionButton,
        MobileFloatingActionButtonOperation = FloatingActionButton,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ActionCardSet = 1001,
        ApplicationClass = 1002,
        ApplicationScreen = 1003,
        CalendarObj = 1004,
        CalendarViewDef = 1005,
        ComponentScreen = 1006,
        ComponentView = 1007,
        DirectCreateAllowedList = 1008,
        Document = 1009,
        DtoClassPartial = 1010,
        FilterObj = 1011,
        Global = 1012,
        Group = 1013,
        MobileForm = 1014,
        NoObject = 1015,
        None = 1016,
        Object = 1017,
        Project = 1018,
        System = 1019,
        User = 1020,
        WORKVIEWOBJECT = 1021,
        // The objects 120's LOB and WSDL configurations belong to: a LOB field or method (no caller
        // shows their numbers, so they take unused ones), an OnBase keyword type or document type.
        Field = 1022,
        Method = 1023,
        KeywordType = OnBaseKeyType,
        DocumentType = OnBaseDocType,
        // The names the configuration repository's class handler (017) uses: the user groups that may
        // directly create a class's objects, a class's default screen, a mobile form's component.
        DocumentCreation = ClassDirectCreate,
        WorkViewScreen = Screen,
        MobileFormComponent = MobileComponent,
    }

    /// <summary>
    /// Enumeration to determine the environment in which the object viewer is being run.
    /// </summary>
    public enum ObjectViewerEnvironment
    {
        Default = 0,
        SuspendedTask = 1
    }

    /// <summary>
    /// Represents the various notification types exposed by IObjectViewer
    /// </summary>
    public enum ObjectViewerNotificationType
    {
        Information = 0,
        Error = 1,
        Warning = 2,
        RequiredAttribute = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        CompletedTask = 4,
        SystemMessage = 5,
        SystemWarning = 6,
        TaskList = 7,
    }

    /// <summary>
    /// Flags used on Operations in various places.
    /// </summary>
    [Flags()]
    public enum OperationFlags
    {
        KeepObjectContext = 0x0001
    }

    /// <summary>
    /// Operation Property.
    /// </summary>
    public enum OperationProperty
    {
        /// <summary>
        /// Null
        /// </summary>
        None = 0,
        /// <summary>
        /// MobileComponent
        /// </summary>
        MobileComponent = 1,
        /// <summary>
        /// WVClass
        /// </summary>
        WVClass = 2,
        /// <summary>
        /// WVAttribute
        /// </summary>
        WVAttribute = 3,
        /// <summary>
        /// WVAction
        /// </summary>
        WVAction = 4,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        CreateObject = 5,
        CustomText = 6,
        TransitionRM = 7,
        // The names 120's configuration items give these values.
        Action = WVAction,
        Class = WVClass,
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        MobileProperties = 8,
        System = 9,
        MENU_TYPE_COMPONENT_ID = 10,
        // The operation properties the configuration repository's operation handler (017) remaps; no
        // caller or data shows their numbers, so they take unused ones.
        Page = 96,
        Plugin = 97,
        Process = 98,
        Help = 99,
    }

    /// <summary>
    /// Type of mobile operation.
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// Transition to another page.
        /// </summary>
        Transition,
        /// <summary>
        /// Save value.
        /// </summary>
        Save,
        /// <summary>
        /// Execute a WorkView action.
        /// </summary>
        ExecuteWorkViewAction,
        /// <summary>
        /// Execute a sequence of actions.
        /// </summary>
        ExecuteListOfActions,
        /// <summary>
        /// Create an object.
        /// </summary>
        Create,
        /// <summary>
        /// Delete an object.
        /// </summary>
        Delete,
        /// <summary>
        /// Get Dataset By Attribute.
        /// </summary>
        DatasetByAttribute,
        /// <summary>
        /// If.
        /// </summary>
        If,
        /// <summary>
        /// ElseIf.
        /// </summary>
        ElseIf,
        /// <summary>
        /// Else.
        /// </summary>
        Else,
        /// <summary>
        /// EndIf.
        /// </summary>
        EndIf,
        /// <summary>
        /// Redirect.
        /// </summary>
        Redirect,
        /// <summary>
        /// Navigate Back.
        /// </summary>
        NavigateBack,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Action = 13,
        ExecuteChildOperations = 14,
        Kill = 15,
        New = 16,
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        Filter = 17,
        Script = 18,
    }

    /// <summary>
    /// Constants for outlook Document types.
    /// </summary>
    public enum OutlookDocumentType
    {

        /// <summary>
        /// Outlook E-mail document.
        /// </summary>
        Email = -101,
        /// <summary>
        /// Outlook Contact document.
        /// </summary>
        Contact = -102,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ContactType = -100,
        EMail = -99,
    }

    public enum OutlookIntegrationVersion
    {
        /// <summary>
        /// Each value is the product's version year, so the number can be compared directly with a
        /// year.
        /// </summary>
        Outlook2007 = 2007,
        Outlook2010 = 2010,
        Outlook2013 = 2013,
        Outlook2016 = 2016,
        Outlook2019 = 2019
    }

    public enum OutlookSynchronizationAction
    {
        None = 0,
        UpdateWorkView = 1,
        UpdateOutlook = 2,
        Conflict = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Export = 4,
        Import = 5,
        NoAction = 6,
    }

    public enum OutlookSynchronizationConflictType
    {
        VerifyExisting,
        VerifyCreation,
        MultipleObjectsIdentified,
        OutOfSync,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        BidirectionalAssociationMissing = 4,
        NotFound = 5,
        Selection = 6,
        Unknown = 7,
    }

    public enum OutlookTaskPaneSectionMappingType
    {
        FromAddress = 1,
        FromDomain = 2,
        FromUsername = 3
    }

    //Note: old constants 'naming convention' for values
    public enum OutlookTaskPaneSectionStatus
    {
        Active = 1,
        Inactive = 2
    }//Status; Corresponds to ObuiStatusType


    /// <summary>
    /// The numbers are stored, so do not renumber them.
    /// </summary>
    public enum OutlookTaskPaneSectionType
    {  //Only these numbered section types are used/supported.
        InstanceData = 1,
        Filter = 2,
        MappedObjects = 3,
        EmbeddedObjectData = 4
    }

    public enum OutlookTaskPaneSubSectionType
    {
        SubFilter = 1, //Subfilter.
        DynamicFolder = 2, //Dynamic Folder.
        StaticFolder = 3, //Static Folder.
        AllFolder = 4 //All Folders (Files?).
    }

    public enum PaginationType
    {
        NONE,
        FIRST,
        PREV,
        NEXT,
        LAST,
        PERPAGE,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        navigateFirst = 6,
        navigateLast = 7,
        navigateNext = 8,
        navigatePrevious = 9,
        navigateRefresh = 10,
    }

    public enum Platforms
    {
        ClassicClient = 0,
        CoreBasedClient = 1,
        EvolutionAPI = 2
    }

    public enum Position
    {
        None = 0,
        Left,
        Top,
        Right,
        Bottom,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Me = 5,
    }

    public enum QueryType
    {
        FilterQuery = 0,
        EditorView,
        DesignerView,
        RelatedViewData,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Count = 4,
        Editor = 5,
        Reader = 6,
        Unknown = 7,
        Complete = 8,
        Editors = 9,
        Export = 10,
    }
    [Flags()]
    public enum RegisteredApplicationFlags
    {
        AppEnabler = 0x0001,
        Outlook = 0x0002
    }

    public enum ReportStyle
    {
        TextStyle,
        HTMLStyle,
        RTFStyle,
        ImageFromHTMLStyle,
        PDF,
        MSWord,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AdobePDF = 6,
        HTML = 7,
        Html = 8,
        Image = 9,
        MicrosoftWord = 10,
        Pdf = 11,
        RTF = 12,
        Rtf = 13,
        Text = 14,
        TextAndHtmlLinks = 15,
        Word = 16,
    }

    public enum ResizableDirections
    {
        /// <summary>
        /// NONE = -1 lets the compass points start at 0 and run clockwise in 45-degree steps: N = 0
        /// is 0 degrees, E = 2 is 90 degrees, and NW = 7 is 315 degrees.
        /// </summary>
        NONE = -1,
        N,
        NE,
        E,
        SE,
        S,
        SW,
        W,
        NW
    }

    /// <summary>
    /// Resource request options.
    /// </summary>
    [Flags()]
    public enum ResourceOption
    {
        None = 0x0,
        StoredInDB = 0x0001,
        StoredInStyleSheetFolder = 0x0002,
        IsBase64Encoded = 0x0004,
        IsComponentResource = 0x0008,
        IsCARSResource = 0x0010,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        EncodingUsed = 0x20,
        IsStoredOnDB = 0x40,
        WorkViewFolderUsed = 0x80,
        NoBinaryTransferImport = 0x100,
        ReadWrite = 0x200,
        // The names 120's configuration items give these values.
        Item = StoredInDB,
        Folder = WorkViewFolderUsed,
        Encoding = EncodingUsed,
        Component = IsComponentResource,
        CARS = IsCARSResource,
        CARSResourceFlag = IsCARSResource,
    }

    /// <summary>
    /// Enumeration used to determine the type of save action that should be taken when saving an object.
    /// </summary>
    public enum SaveObjectOption
    {
        Save = 0,
        SaveAndClose,
        SaveAndNew
    }

    [Flags()]
    public enum ScreenFlags
    {
        DisplayStaticDocCount = 0x00000001,
        HideCreationHeader = 0x00000002,
        DisplayActionsInDropDown = 0x00000004,
        ShowRealNameInCreationHeader = 0x00000008,
        AllowSendEmail = 0x00000010,
        AllowCopyObjectURL = 0x00000020,
        DisableDocumentUpload = 0x00000040,
        AllowGeneratePrint = 0x00000080,
        HideDocumentsButton = 0x00000100,
        HideNotificationOptions = 0x00000200,
        HideFormsButton = 0x00000400,
        HideComposeButton = 0x00000800,
        HideDiscussionOptions = 0x00001000,
        /// <summary>
        /// 0x0002000 is 0x2000, the next bit after HideDiscussionOptions. There are 14 distinct
        /// bits in all.
        /// </summary>
        HideRibbon = 0x0002000,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AllowEmail = 0x4000,
        AllowHyperLink = 0x8000,
        AllowPrint = 0x10000,
        AllowUpload = 0x20000,
        DisableCompose = 0x40000,
        DisableDiscussionOptionsMenu = 0x80000,
        DisableOpenOrCreateForm = 0x100000,
        DisableShowAllSupportingDocuments = 0x200000,
        ExpandAllEmails = 0x400000,
        ExpandAllLinks = 0x800000,
        HideCreationInformation = 0x1000000,
        HideRibbonBar = 0x2000000,
        HideUploadInQuery = 0x4000000,
        ShowDocumentCount = 0x8000000,
        ShowRealNameVsUserName = 0x10000000,
        ShowRibbonNotificationOptions = 0x20000000,
        ShowStandardPrinting = 0x40000000,
    }

    /// <summary>
    /// Location of script.
    /// </summary>
    public enum ScriptScope
    {
        None = 0,
        Screen = 1,
        View = 2,
        Field = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Attribute = 4,
        Local = 5,
        TemplateScripts = 6,
        ViewItemScripts = 7,
    }

    /// <summary>
    /// Enumeration for the Security Context.
    /// </summary>
    public enum SecurityContext : long
    {
        Normal = 0L,
        None = Normal,
        // The canvas notification bar's name for the normal context.
        Default = Normal,
        Workflow = 1L,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Read = 2,
        Selection = 3,
        System = 4,
        Undefined = 5,
        WorkflowProcess = 6,
        Workview = 7,
        // Tested as a bit: it lies above every value listed before it.
        DisableSecurity = 8,

        // Named by a caller; no caller or data gives its number, so it takes the bit above DisableSecurity.
        SessionUser = 16,
        // The web services publishing's (061) name for the same context.
        UserSession = SessionUser,
        // The web services publishing's (061) context for checking a user's access to a filter it
        // runs; no source gives its number, so it takes the next bit up.
        FilterEdit = 32,
    }

    /// <summary>
    /// View through Delete use the same bit values as the matching members of
    /// UserSecurityAttributeRights, although this enum is not marked Flags.
    /// </summary>
    public enum SecurityErrorCode
    {
        None = 0x0,
        View = 0x0001,
        Create = 0x0002,
        Modify = 0x0004,
        Delete = 0x0008,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        NoAccessError = 0x10,
    }

    public enum SerializerType
    {
        CanvasQuerySerializer,
        CompressedQuerySerializer,
        ExcelQuerySerializer,
        CompressEditableQuerySerializer,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        CompressedJSON = 4,
        Excel = 5,
        JSON = 6,
        LoadFileCompressed = 7,
        // The names the configuration repository's filter preview (017) and the Canvas WorkView
        // filter service (127) give the compressed serializer: both read the model back as a
        // CompressedFilterModel.
        JsonNewtonsoft = CompressedJSON,
        Dynamic = CompressedJSON,
    }

    public enum SimpleObjectType
    {
        Object = 0,
        AssociatedObject = 1
    }

    public enum SortType
    {
        /// <summary>
        /// DESC is 0, so the default value of this enum is descending.
        /// </summary>
        [LocalizationAttribute("STR_RC_WVC_DESCENDING")]
        DESC,
        [LocalizationAttribute("STR_RC_WVC_ASCENDING")]
        ASC,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Asc = 2,
        None = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DateTimeNewestFirstStringDescNumberDesc = 4,
        DateTimeOldestFirstStringAscNumberAsc = 5,
        // The configuration repository's (017) names for the two directions.
        Ascending = ASC,
        Descending = DESC,
    }

    public enum StaticFolderSort
    {
        DateAttachedAscending = 1,
        DateAttachedDescending,
        DateStoredAscending,
        DateStoredDescending,
        DocumentDateAscending,
        DocumentDateDescending,
        DocumentNameAscending,
        DocumentNameDescending,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Alphabetical_Ascending = 9,
        Alphabetical_Descending = 10,
        DateScanned_Ascending = 11,
        DateScanned_Descending = 12,
        Date_Ascending = 13,
        Date_Descending = 14,
        FiledChronological_Ascending = 15,
        FiledChronological_Descending = 16,
    }

    [Flags()]
    public enum StockAttributeFlags
    {
        ObjectData = 0x00000001,
        InstanceData = 0x00000002,
        Visible = 0x00000004,
        SystemGenerated = 0x00000008,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        IsDisplayable = 0x10,
        LockName = 0x20,
        UsesObjectTable = 0x40,
        WorkFlow = 0x80,
        ALL = 0x100,
        READONLY = 0x200,
        STOCKSECURITY = 0x400,
        WRITEONLY = 0x800,
    }

    public enum StockAttributeID
    {
        /// <summary>
        /// The stock IDs have gaps. The system columns are 51-56 and the class and text fields are
        /// 90-99.
        /// </summary>
        ObjectID = 1,
        RMObjectName = 2,
        ParentObjectID = 3,
        ClassID = 4,
        RMCreatedBy = 5,
        CreateDate = 6,
        WriteStatus = 7,
        StatusID = 8,
        ObjectInstanceID = 51,
        // Document composition's spellings.
        ObjectId = ObjectID,
        ClassId = ClassID,
        RevisionID = 52,
        RevisionDate = 53,
        RevisionBy = 54,
        ActiveStatus = 55,
        InstitutionID = 56,
        Memo = 90,
        Text = 91,
        SourceAttrID = 92,
        ExtendedClassID = 93,
        // A name a caller uses; no caller or data shows its number, so it takes an unused one below ObjectTypeID.
        Institution = 94,
        ClassInternalName = 97,
        ClassDisplayName = 98,
        ClassName = 99,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ClassAlias = 100,
        CreatedBy = 101,
        Description = 102,
        Flags = 103,
        ID = 104,
        IsIndex = 105,
        IsPublic = 106,
        MarkForDelete = 107,
        ModifyDate = 108,
        Name = 109,
        ObjectType = 110,
        ObjectTypeDescription = 111,
        ObjectTypeName = 112,
        OwnerID = 113,
        ParentID = 114,
        Revision = 115,
        Sequence = 116,
        SubID = 117,
        Keyword = 118,
        // The GIS integration's (004) spellings.
        Object_Name = RMObjectName,
        Create_Date = CreateDate,
        // The last of the stock attribute IDs: ViewData looks up only attributes above it.
        ObjectTypeID = 119,
    }

    public enum StockAttributeMaskDefinitions
    {
        Static_Character = 1,
        Numbers_Only,
        Numeric,
        Letters_Only,
        Alphanumeric,
        Optional_Portion
    }

    public enum StockDocFolder
    {
        AllFolders = 1,
        StaticFolder = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        All = 3,
        ApplicationInstallationFolder = 4,
        Locations = 5,
        Static = 6,
    }

    /// <summary>
    /// Custom resources should be numbered 100 or higher, outside the reserved range.
    /// </summary>
    public enum StockResource
    {
        None = 0,
        // values from 1-99 are reserved for standard resource objects
        customStylesheet = 1,
        scriptLibraries = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ScriptLibraries = 3,
        Stylesheet = 4,
        Yes = 5,
    }

    public enum StockViewItem
    {
        /// <summary>
        /// 100 is the first value above the range reserved for standard resource objects in
        /// StockResource.
        /// </summary>
        Document = 100
    }

    /// <summary>
    /// Refer to WorkView.h enum InstanceMethodSpecialFlags
    /// </summary>
    [Flags()]
    public enum StoreObjectOptions : long
    {
        /// <summary>
        /// None would imply one of the FLAG_NO_NOTIF_DO_DOC_FOLDER, FLAG_NO_NOTIF, FLAG_DO_NOT_SAVE_HISTORY, OR DONT_ADD_FULLTEXT_INDEX
        /// are present.
        /// </summary>
        None = 0x00000000,
        SendNotifications = 0x00000001,
        SaveHistoryChanges = 0x00000002,
        Activate = 0x00000004,
        CheckFullTextIndex = 0x00000008,
        ByPassScripts = 0x00000010,
        DontAddToWFLifecycles = 0x00000020,
        WorkflowSecurityOverride = 0x00000040,
        SuppressClassAggregateExecution = 0x00000080,
        SetClassAggregateTargetValues = 0x00000100,
        BypassExtendedExternalText = 0x00000200,
        /// <summary>
        /// XOR of distinct single bits equals their OR: 0x01 ^ 0x02 ^ 0x04 ^ 0x08 = 0x0F. This only
        /// holds while every member named here stays a distinct bit.
        /// </summary>
        Default = SendNotifications ^ SaveHistoryChanges ^ Activate ^ CheckFullTextIndex,
        Defaults = Default,

        /// <summary>
        /// The names callers use for the options above.
        /// </summary>
        NoScripts = ByPassScripts,
        BypassEventsAndPreUpdateBehavior = ByPassScripts,
        CreateWithWorkflowSecurity = WorkflowSecurityOverride,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AddToWorkLog = 0x400,
        AllowSettingAggregateValues = 0x800,
        BypassEvaluateTriggers = 0x1000,
        BypassExceptionReporting = 0x2000,
        BypassExtendedExternalCheck = 0x4000,
        BypassLifeCycle = 0x8000,
        ClearEmptyAttributes = 0x10000,
        ClearModifiedOnUpdateOnly = 0x20000,
        DoNotEnforceAttributeLocks = 0x40000,
        DoNotEnforceReferentialIntegrity = 0x80000,
        GetData = 0x100000,
        IgnoreMissingSystemAttributes = 0x200000,
        LifeCycleProcessingIgnoreStartOnlyCheck = 0x400000,
        ModifyObjectFromWF = 0x800000,
        NoEventScripts = 0x1000000,
        NoFilterConstraintValidation = 0x2000000,
        NoSecurity = 0x4000000,
        NoValueEvents = 0x8000000,
        NoWorkflowSystemEvents = 0x10000000,
        RefreshAfter = 0x20000000,
        ResolveUniqueIndexAggregates = 0x40000000,
        ReturnPartialResultsOnError = 0x80000000,
        SaveObjectAndAttributes = 0x100000000,
        SaveToWFJournal = 0x200000000,
        SearchOnNameChange = 0x400000000,
        SetModifiedBy = 0x800000000,
        SetModifiedWhen = 0x1000000000,
        StoreAndPublish = 0x2000000000,
        UpdateAttributes = 0x4000000000,
        ValidateValues = 0x8000000000,
        ReturnIDOnly = 0x10000000000,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AuditContent = 0x20000000000,
        CalculateExpressions = 0x40000000000,
        DisableEvents = 0x80000000000,
        DoNotLock = 0x100000000000,
        DoNotVerifyLastChangeDateTime = 0x200000000000,
        EventMode = 0x400000000000,
        ForceWriteMode = 0x800000000000,
        IgnoreMode = 0x1000000000000,
        NormalEvaluate = 0x2000000000000,
        SkipFullTextUpdate = 0x4000000000000,
        StoreNulls = 0x8000000000000,
        TriggersDeactivated = 0x10000000000000,
        UpdateFullTextSearch = 0x20000000000000,
        UpdateIndex = 0x40000000000000,
        UseStorageLocations = 0x80000000000000,
        // The options the configuration repository's item generator (017) stores a new object with: the
        // usual store, and work item processing, whose bit no caller or data shows, so it takes an
        // unused one.
        Store = Default,
        EnableWorkItemProcessing = 0x100000000000000,
        // The Canvas object service creates an object and keeps it checked out to the creator; no
        // caller or data shows the bit, so it takes the top unused one.
        KeepCheckedOut = 0x4000000000000000,
        // Workflow's API task stores a new object's file to the content server and overwrites the
        // selected page types; no caller or data shows their bits, so they take the highest free.
        CreateObjectFileToContentServer = 0x2000000000000000,
        OverwriteSelectedPageTypes = 0x1000000000000000,
    }

    public enum StyleValueDisplayTypes
    {
        TextField,
        ComboBox,
        ColorSelector
    }

    public enum SubFilterParentType
    {
        Filter = 1,
        SubFilter
    }
    /// <summary>
    /// Type of color.
    /// </summary>
    public enum ThemeColorType
    {
        SolidColor = 1,
        LinearGradientColor
    }

    public enum TransferTemplateType
    {
        Export,
        Import
    }

    public enum TransformTypes
    {
        ExtensionTransforms = 0x0001,
        SiblingTransforms = 0x0002,
        CreationTypes = 0x0004,
        AlterationTypes = 0x0008,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ExtensionClasses = 9,
        SiblingClasses = 10,
    }

    public enum TransientType
    {
        NormalField = 0,
        Calculation = 1,
        SQLExpression = 2,
        /// <summary>
        /// Persisted is a flag in the high bit, added on top of one of the three modes. For
        /// example, a persisted SQL expression is 0x80 | 2 = 0x82.
        /// </summary>
        Persisted = 0x80, // using high bit to indicat that persisted
        /// <summary>
        /// AND a stored value with Mode to drop the persistence bit and recover the field kind:
        /// 0x82 &amp; 0x03 = 2, which is SQLExpression. Mode is a mask, not a kind of field, so do
        /// not compare a whole value against it.
        /// </summary>
        Mode = 0x03, // using mask to report just value - filter out persistence flag
        None = NormalField, // the name callers use for a plain field
        Equation = Calculation, // the name callers use for the calculation bit
        CALCULATED = Calculation, // the name 120's WVAttribute uses for it

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Aggregate = 129,
    }

    public enum TrimEndProps
    {
        LastAddressOnly = 0,
        AllAddressesExceptFirst,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        LastAttribute = 2,
        NonStockAttribute = 3,
    }

    public enum TrimStartProps
    {
        FirstAddressOnly = 0,
        AllAddressesExceptLast,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        FirstAttribute = 2,
        LastAttribute = 3,
    }

    public enum TruthTableResult
    {
        /// <summary>
        /// True is 0 and False is 1, so do not convert this result to or from bool by its number.
        /// </summary>
        True = 0, // t
        False, // f

        // non-formattible error strings
        InvalidExpression, // E1

        // the names callers use for the results above
        Pass = True,
        Passed = True,
        Matched = True,
        Exists = True,
        Failed = False,
        NotMatched = False,
        NotExist = False,
        Error = InvalidExpression,
    }

    public enum UIActionType
    {
        None = 0,
        OpenObject,
        MessageBox,
        /// <summary>
        /// The value is set to 6, so 3 to 5 are not members. DisplayDocument follows at 7.
        /// </summary>
        CloseObject = 6,
        DisplayDocument,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        OpenDocumentById = 8,
        ShowDocument = 9,
        ShowMessage = 10,
    }

    public enum UnityScriptStatus
    {
        Inactive = 0,
        Active
    }

    public enum UnityScriptType
    {
        OnCreateObject = 1,
        OnBeforeSaveObject,
        OnBeforeDeleteObject,
        OnBeforeExecuteFilter,
        OnBeforeOpenObject,
        PopulateDocFolder,
        OnLoadApplicationGlobal,
        OnLoadApplicationSession,
        OnActionButtonScript,
        OnAfterExecuteFilter,
        OnGetExternalClassData,
        ExtendOnCreateClasses,
        TransformClasses,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AfterExecuteFilterQuery = 14,
        AfterFilterExecute = 15,
        Application_Global = 16,
        Application_Session = 17,
        BeforeExecuteFilterQuery = 18,
        ExternalFilterResults = 19,
        Get_Extend_On_Create_Classes = 20,
        Get_Transform_Classes = 21,
        OnAfterFilterExecute = 22,
        OnBeforeFilterExecute = 23,
        OnBeforeObjectDelete = 24,
        OnBeforeObjectOpen = 25,
        OnBeforeObjectUpdate = 26,
        OnCreateClassObject = 27,
        OnDocFolderPopulate = 28,
        ReportExport = 29,
        RetrieveExternalObject = 30,
        WORKVIEWON_GET_EXTERNAL_OBJECT = 31,
        WorkViewExecuteActionButton = 32,

        // Another name callers give the script type above (the full-text filter query's after-query script).
        AfterDatabaseModify = AfterExecuteFilterQuery,
    }

    public enum UpdateObjectReturnCode
    {
        Success = 1,
        InsufficientRights,
        ScriptCancelled,
        InvalidType,
        StoreAttributeError,
        DuplicateUniqueAttribute,
        MismatchedInstitution,
        EventCancelled,
        AggregateError,
        AggregateValidationFailed,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Error = 11,
        ErrorFromWorkflow = 12,
        ErrorTriggerValidations = 13,
        NoError = 14,
        RC_DBERROR = 15,
        RC_ERROR = 16,
        RC_INSTITUTIONMISMATCH = 17,
        RC_NORIGHTSFORUPDATE = 18,
        RC_OK = 19,
        // Workflow's API task's name for a success with no warnings.
        SuccessNoWarnings = Success,
    }

    public enum UserPermissions
    {
        /// <summary>
        /// Creator is 0, so the default value of this enum is Creator.
        /// </summary>
        Creator = 0,
        ReadOnly
    }

    /// <summary>
    /// The backing type is long. Exclude (0x400) is separate from the access bits. For example,
    /// View | Modify = 0x05.
    /// </summary>
    [Flags()]
    public enum UserSecurityAttributeRights : long
    {
        None = 0x00L,
        View = 0x01L,
        Create = 0x02L,
        Modify = 0x04L,
        Delete = 0x08L,
        ViewHistory = 0x10L,
        /// <summary>
        /// This is 0x400, so the bits from 0x20 to 0x200 have no member.
        /// </summary>
        Exclude = 0x400L
    }

    /// <summary>
    /// User UI Setting Types.
    /// </summary>
    public enum UserUiSetting
    {
        /// <summary>
        /// Current split screen mode: 0 for single, 1 for dual vertical.
        /// </summary>
        ViewerSplitScreenMode = 1,
        /// <summary>
        /// To keep UI settings preserved for the session.
        /// </summary>
        ApplicationAlwaysOn = 2
    }

    public enum ViewItemAttributeType
    {
        Integer = 1,
        Currency = 2,
        Float = 3,
        Date = 4,
        DateTime = 5,
        Alphanumeric = 6,
        Text = 7,
        Relation = 8,
        Boolean = 9,
        Document = 10,
        FormattedText = 11,
        /// <summary>
        /// The numbers 12 to 14 are not members.
        /// </summary>
        Decimal = 15
    }
    public enum ViewItemEventType
    {
        /// <summary>
        /// Attribute events are in the 100s and filter events are in the 200s, so the value divided
        /// by 100 gives the group: 102 / 100 = 1 and 203 / 100 = 2.
        /// </summary>
        AttributeEnter = 100,
        AttributeLeave = 101,
        AttributeChange = 102,
        AttributeBeforeLookup = 103,
        AttributeBeforeOpenRelated = 104,
        AttributeCreateChild = 105,
        AttributeSaveChild = 106,
        AttributeDeleteChild = 107,

        FilterCreateChild = 200,
        FilterSaveChild = 201,
        FilterDeleteChild = 202,
        FilterRefresh = 203,
        FilterBeforeLookupChild = 204,
        FilterBeforeOpenRelatedChild = 205
    }

    public enum ViewItemTabsModeType
    {
        Top = 1
    }

    public enum ViewUpdaterFlags
    {
        /// <summary>
        /// No additional flags will be processed.
        /// </summary>
        None = 0x0000,
        /// <summary>
        /// Label references will be processed in RelExpr to RegExpr transformations.  This turns on support for labels being transformed for save into a related field.
        /// </summary>
        ProcessLabelsForONTInclusion = 0x0001,
    }

    /// <summary>
    /// Event Type used in ViewerDebugMessage Event
    /// </summary>
    public enum ViewerDebugMessageType : int
    {
        Viewer = 0,
        ServiceProvider,
        ServicesBridge,
        View,
        Script,
        Attribute,
        Filter,
        Folder,
        Button,
        Validation
    }

    public enum ViewerSavePrompt
    {
        DiscardChanges = 0,
        ReturnToEditing
    }

    public enum ViewerType
    {
        /// <summary>
        /// Unknown is -1, so the default value 0 is Unity, not Unknown.
        /// </summary>
        Unknown = -1,
        Unity = 0,
        Web = 1,
        ObjectPop = 2,
        StandaloneAngular = 3,
        EmbeddedAngular = 4,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        HTML5 = 5,
        HTML5WF = 6,
        Import = 7,
        Legacy = 8,
        Mobile = 9,
        MobileWebM = 10,
        MobileWebNative = 11,
        PreviewPane = 12,
        PrintableForm = 13,
        ReadOnly = 14,
        Solutions = 15,
        SpeedReactor = 16,
        Standalone = 17,
        Studio = 18,
        Thick = 19,
        UnityControl = 20,
        WebClient = 21,
        WebComponents = 22,
        WebComponentsFullView = 23,
        WebComponentsQuickView = 24,
        WebControl = 25,
        WorkView = 26,
        tabletized = 27,
    }

    [Flags()]
    public enum WSDLFlags
    {
        None = 0,
        UseAuthentication = 1,
        UseCustomEndPoint = 2,
        UseRequestTimeOut = 4,
        OverrideBaseAuthenticationSettings = 8,
        OverrideBaseCustomEndPointSettings = 16,
        /// <summary>
        /// Each Override flag is its base flag shifted left by three: UseAuthentication 1 becomes
        /// 8, UseCustomEndPoint 2 becomes 16, and UseRequestTimeOut 4 becomes 32.
        /// </summary>
        OverrideBaseRequestTimeOutSettings = 32,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        OverrideBaseAuthentication = 0x40,
        OverrideBaseCustomEndPoint = 0x80,
        OverrideBaseRequestTimeOut = 0x100,
        UseRequestTimeout = 0x200,
        // The names 120's configuration items give these values.
        HasCredentials = UseAuthentication,
        CustomEndpoint = UseCustomEndPoint,
        SpecifyReqTimeout = UseRequestTimeOut,
        OverrideBaseConfigInfoAuth = OverrideBaseAuthenticationSettings,
        OverrideBaseConfigInfoCustomEndpoint = OverrideBaseCustomEndPointSettings,
        OverrideBaseConfigInfoReqTimeout = OverrideBaseRequestTimeOutSettings,
    }

    /// <summary>
    /// Defines the types of updates to apply in the DataObject Update tab for the WV Doctor Application
    /// </summary>
    public enum WVDoctorDataObjectUpdateType
    {
        Update = 1,
        Delete = 2
    }

    public enum WVLogIconType
    {
        None = 0,
        WVApplication,
        WVNotification,
        NormalClass,
        ExtendedClass,
        AssociationClass,
        ExternalClass,
        View,
        Screen,
        Error,
        Warning,
        Information
    }

    /// <summary>
    /// Constants for functions used in generating table definitions.
    /// </summary>
    public enum WVSQLFunction
    {
        None = 0,
        Max = 1,
        Min = 2,
        Sum = 3,
        Count = 4,
        Avg = 5
    }

    /// <summary>
    /// WorkView Table Key enumeration.
    /// </summary>
    public enum WVTableKeys
    {
        rmAction = 0,
        rmAppClassPositions = 1,
        /// <summary>
        /// Each key is the position of its table in this list, so inserting a table in the middle
        /// shifts every later value.
        /// </summary>
        rmAppInstallMap = 2,
        rmApplication = 3,
        rmApplicationClasses = 4,
        rmApplicationFilterBars = 5,
        rmAttribute = 6,
        rmAttributeContextMapping = 7,
        rmAttributeDataAddressMapping = 8,
        rmAttributeKeytype = 9,
        rmAttributeKeytypeMap = 10,
        rmAttributeLookupMapping = 11,
        rmAttributeMapping = 12,
        rmAttributeValueMapping = 13,
        rmAttributeXPathMapping = 14,
        rmCalendarView = 15,
        rmCalendarXFilter = 16,
        rmClass = 17,
        rmClassAggregate = 18,
        rmClassAggBucket = 19,
        rmClassAttributes = 20,
        rmClassDocType = 21,
        rmClassSecurityAttribute = 22,
        rmClassUserPosition = 23,
        rmClassXFolder = 24,
        rmClientScript = 25,
        rmComponent = 26,
        rmComponentProp = 27,
        rmComponentScript = 28,
        rmComponentStyles = 29,
        rmDataSet = 30,
        rmDataSetValue = 31,
        rmDescription = 32,
        rmDisplayObjProps = 33,
        rmDocFolder = 34,
        rmDocFolderDocType = 35,
        rmDocTypeAssociation = 36,
        rmEventLog = 37,
        rmExternalDatasetInfo = 38,
        rmFilter = 39,
        rmFilterBar = 40,
        rmFilterBarAction = 41,
        rmFilterBarItem = 42,
        rmFilterBarItemAction = 43,
        rmFilterBarItemUserSettings = 44,
        rmFilterBarSubFilters = 45,
        rmFilterConstraint = 46,
        rmFilterEntryAttribute = 47,
        rmFilterSort = 48,
        rmFilterUserOverrides = 49,
        rmFilterViewAttribute = 50,
        rmFolderTypeAssociation = 51,
        rmFormatlessText = 52,
        rmFormattedText = 53,
        rmFullTextAttribute = 54,
        rmGlobalStyles = 55,
        rmHistMemo = 56,
        rmImageIcons = 57,
        rmInstanceMapping = 58,
        rmItemEventXWFTask = 59,
        rmItemListEntry = 60,
        rmKey = 61,
        rmMask = 62,
        rmMaskDef = 63,
        rmMemo = 64,
        rmMigrationActivityLog = 65,
        rmMigrationMappings = 66,
        rmMobileApp = 67,
        rmMobileAppPage = 68,
        rmMobileAppProp = 69,
        rmMobileComponent = 70,
        rmMobileComponentProp = 71,
        rmMobileFab = 72,
        rmMobileFabProp = 73,
        rmNotification = 74,
        rmNotificationBarItem = 75,
        rmObject = 76,
        rmObjectDocuments = 77,
        rmObjectFolder = 78,
        rmObjectHistory = 79,
        rmObjectSync = 80,
        rmObjHeadFoot = 81,
        rmObjHeadFootCell = 82,
        rmObsoleteItem = 83,
        rmOperation = 84,
        rmOTPSection = 85,
        rmOTPSectionConstraint = 86,
        rmOTPSectionUserOverrides = 87,
        rmOTPSubSection = 88,
        rmPartial = 89,
        rmPartialAttribute = 90,
        rmResource = 91,
        rmScreen = 92,
        rmScreenAction = 93,
        rmSequences = 94,
        rmStyle = 95,
        rmSubFilter = 96,
        rmSubFilterConstraint = 97,
        rmSystemProperties = 98,
        rmText = 99,
        rmTimerAction = 100,
        rmTransferTemplate = 101,
        rmClassTrigger = 102,
        rmClassTrigBucket = 103,
        rmUnityScript = 104,
        rmUsergExclusion = 105,
        rmUsergObject = 106,
        rmusernotification = 107,
        rmUserSecurityAttribute = 108,
        rmUserUIDefaultFilters = 109,
        rmUserUISettings = 110,
        rmView = 111,
        rmViewFields = 112,
        rmViewItem = 113,
        rmViewItemAttribute = 114,
        rmViewItemButton = 115,
        rmViewItemDocument = 116,
        rmViewItemEdFltCol = 117,
        rmViewItemFilter = 118,
        rmViewItemFilterAction = 119,
        rmViewItemFolder = 120,
        rmViewItemLabel = 121,
        rmViewItemSection = 122,
        rmWSDLInfo = 123,
        rmLOBInfo = 124,
        rmResourceXResource = 125,
        rmAppPagePosition = 126,
        rmConstraintSet = 127,
        rmConstraint = 128,
        rmModuleAssociation = 129,
        rmEncryptedAlpha = 130,
        rmtemplateresource = 131,
        /// <summary>
        /// The table keys run without gaps from 0 to 131. That makes none = 132 one past the last
        /// key, equal to the number of tables listed.
        /// </summary>
        none = 132,
        // The key tables the configuration repository's save (017 SaveContext) allocates IDs from:
        // the key row is the member's name in lower case; they follow none so no listed key moves.
        None = none,
        DocumentSeq = 133,
        State = 134,
        Subject = 135,
        TimeOffsetOption = 136,
        KeywordType = 137,
        tb_lifecycle = 138,
        tb_lifecycletostate = 139,
        tb_lifecyclegraph = 140,
        tb_lifecyclework = 141,
        tb_work = 142,
        tb_tasktype = 143,
        TaskStatus = 144,
        tb_workflowcontrol = 145,
        PageLayout = 146,
        tb_coordinatequeue = 147,
        tb_task = 148,
        tb_coordinatequeuetype = 149,
        tb_coordinatequeuetypepermission = 150,
        tb_coordinatequeuegroup = 151,
        tb_coordinatequeuefolder = 152,
        tb_coordinatequeuegrouppermission = 153,
        DocumentSpecification = 154,
        DocumentSpecificationGroup = 155,
        DocumentSpecificationToCommand = 156,
        tb_datatransfer = 157,
        DocumentFolder = 158,
        DocumentSpecificationVersions = 159,
        tb_documenttypepropertymap = 160,
        tb_documenttypepropertystatus = 161,
        TypeTable = 162,
        DspType = 163,
        tb_gs_profile = 164,
        tb_gs_profiledestinations = 165,
        tb_gs_profiledoctypes = 166,
        tb_gs_profileindexfields = 167,
        tb_gs_profileindexvalues = 168,
        tb_gs_profilerescan = 169,
        tb_gs_profilerescansetting = 170,
        kwlkKeywordTypeGroup = 171,
        AutoFill = 172,
        ScreenDisplay = 173,
        tb_node_lock = 174,
        tb_statetable = 175,
        tb_viewgroup = 176,
        tb_viewgroupelem = 177,
        tb_atfoldercategory = 178,
        SearchOperator = 179,
        RelationType = 180,
        DictionaryType = 181,
        KeywordTypeGroup = 182,
        // The upper-case names the configuration repository's data access uses (their lower-case
        // text names the key row); RMCONSTRAINT, the rmconstraint table, has no other member, so
        // it takes the next unused number.
        RMAPPCLASSPOSITIONS = rmAppClassPositions,
        RMAPPPAGEPOSITION = rmAppPagePosition,
        RMDOCTYPEASSOCIATION = rmDocTypeAssociation,
        RMFILTERCONSTRAINT = rmFilterConstraint,
        RMFILTERENTRYATTRIBUTE = rmFilterEntryAttribute,
        RMFILTERSORT = rmFilterSort,
        RMFILTERVIEWATTRIBUTE = rmFilterViewAttribute,
        RMUNITYSCRIPT = rmUnityScript,
        RMCONSTRAINT = 183,
        // The lower-case names the configuration repository's filter handler (017) asks for.
        rmdoctypeassociation = rmDocTypeAssociation,
        rmfilterconstraint = rmFilterConstraint,
        rmfilterentryattribute = rmFilterEntryAttribute,
        rmfiltersort = rmFilterSort,
        rmfilterviewattribute = rmFilterViewAttribute,
        rmunityscript = rmUnityScript,
        // The constraint set handler (017) asks for ~Unknown, which must name its one table, rmconstraint.
        Unknown = ~RMCONSTRAINT,
    }

    public enum WVTimerAdjustmentType
    {
        None = 0,
        /// <summary>
        /// None = 0 means that a timer date is not moved to a business day.
        /// </summary>
        NextBusinessDay = 1,
        PreviousBusinessDay = 2
    }

    [Flags()]
    public enum WVTimerDaysOfWeek
    {
        /// <summary>
        /// Each day's bit is 1 &lt;&lt; (int)System.DayOfWeek: Sunday is 1 &lt;&lt; 0 = 0x01 and
        /// Saturday is 1 &lt;&lt; 6 = 0x40. All seven days together are 0x7F.
        /// </summary>
        Sunday = 0x01,
        Monday = 0x02,
        Tuesday = 0x04,
        Wednesday = 0x08,
        Thursday = 0x10,
        Friday = 0x20,
        Saturday = 0x40
    }

    public enum WVTimerIntervalType
    {
        /// <summary>
        /// The numbers are stored with each timer, so keep them stable.
        /// </summary>
        Minutes = 0,
        Hours = 1,
        Days = 2
    }

    public enum WVTimerMonth
    {
        /// <summary>
        /// All = 0 sits below the months. January through December are 1 to 12, the same numbers as
        /// DateTime.Month.
        /// </summary>
        All = 0,

        January = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7,
        August = 8,
        September = 9,
        October = 10,
        November = 11,
        December = 12
    }

    public enum WVTimerType
    {
        /// <summary>
        /// AtCertainTime is 0, so the default value of this enum is a fixed-time timer.
        /// </summary>
        AtCertainTime = 0,
        Interval = 1
    }

    public enum WVUnityScriptStatus
    {
        Inactive = 0,
        Active
    }

    public enum WebBrowserType
    {
        Unknown = 0,
        Other = 1,
        /// <summary>
        /// Each value matches the browser's major version number. Unknown = 0 is the default value.
        /// </summary>
        IE7Compatible = 7,
        IE9OrLater = 9
    }

    public enum WorkViewClientTarget
    {
        Invalid = -1,
        DocumentViewer = 1,
        DocumentUpload = 2,
        LookupFilter = 3,
        AddToListLookupFilter = 4,
        Workflow = 5,
        OpenFolders = 6
    }

    /// <summary>
    /// Enumerates the WorkView supported relational database types.
    /// </summary>
    public enum WorkViewDatabaseProvider
    {
        /// <summary>
        /// Unknown = 0 is the default value, so an unset provider reads as Unknown.
        /// </summary>
        Unknown = 0,
        MSSqlServer = 1,
        Oracle = 2,
        DB2 = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ODBC = 4,
        SQL = 5,
    }

        public enum WorkViewDoctorMode
    {
        CheckOnly = 0,
        SaveChanges = 1
    }

    /// <summary>
    /// The members are single bits, but the enum carries no Flags attribute, so ToString of a
    /// combined value prints a number. The bits from 0x2 to 0x200 have no member.
    /// </summary>
    public enum WorkViewDoctorTests
    {
        GeneralVerifySystemResourcePaths = 0x00000001,

        MobileAppHasOrphanedPages = 0x00000400,
        MobileAppAllOperationsHaveDestination = 0x00000800,

        NotificationsMigrateToDatabase = 0x00001000,

        ViewsNeedUpdated = 0x00002000,

        AttributesCheckForVestigialRelatedClassIDs = 0x00004000,

        ClassesCheckForMultipleUniqueAttribute = 0x00008000,

        ComponentDataPresenterBehaviors_StringInsteadOfNumber = 0x00010000,

        /// <summary>
        /// The attribute ties this test to the data-object type named in it.
        /// </summary>
        [Meldanix.Common.Core.WorkView.WorkViewDoctorDataObjectTest(typeof(rmcomponentstyles))]
        ComponentStyles_AddPXWhenNoUnits = 0x00020000,

        CheckForAttributesWithMismatchedDatasetValueDatasource = 0x00040000,

        [Meldanix.Common.Core.WorkView.WorkViewDoctorDataObjectTest(typeof(rmcomponentscript))]
        RemoveOrphanedScripts = 0x00080000,

        [Meldanix.Common.Core.WorkView.WorkViewDoctorDataObjectTest(typeof(rmcomponentscript))]
        RemoveUnnecessaryWhiteSpaceFromScripts = 0x00100000,

        FixMissingDefaultScreenRightsForClass = 0x00200000,

        FixSetMultiplePropertyActionsWithSymbolicDataAddresses = 0x00400000,

        FixExternalDbViews = 0x00800000,

        /// <summary>
        /// This is the highest bit used so far. A new test should take 0x02000000 or an unused
        /// lower bit.
        /// </summary>
        CheckPaddingInCompositeKey_Oracle = 0x01000000
    }

    /// <summary>
    /// Possible folder options that can be specified during install.
    /// </summary>
    public enum WorkViewFolderOption
    {
        /// <summary>
        /// Resource Folder Option.
        /// </summary>
        ResourceFolder = 1,
        /// <summary>
        /// Style Sheet Folder Option.
        /// </summary>
        StyleSheetFolder = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Keep = 3,
        None = 4,
        Resource = 5,
        Solutions = 6,
        StyleSheet = 7,
        ustor_folder = 8,
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        WorkView = 9,
        OnBase = 10,
    }

    /// <summary>
    /// The WorkView XML formatting styles available
    /// </summary>
    [Flags]
    public enum XMLOptions
    {
        /// <summary>
        /// The values combine bitwise, for example Compress | Editable = 3.
        /// </summary>
        Compress = 0x1,//this must be == 1, since the context menu in the object view relies on it
        Editable = 0x2,
        DatasetCompatible = 0x4,
        TableCellMode = 0x8
    }

    /// <summary>
    /// The WorkView XML formatting styles available
    /// </summary>
    public enum XMLStyle
    {
        /// <summary>
        /// Light = 1, so the default value 0 is neither style.
        /// </summary>
        Light = 1,
        Verbose = 2
    }
}

namespace Meldanix.WorkView.Core.Services
{
    /// <summary>
    /// Service for institution level data separation.
    /// </summary>
    public interface IInstitutionService
    {
        /// <summary>
        /// There are two overloads: one takes a data source name and the other takes a session. The
        /// class argument is optional and defaults to null.
        /// </summary>
        bool IsInstitutionalLevel3(string dataSourceName, IClass wvClass = null);

        bool IsInstitutionalLevel3(ISession session, IClass wvClass = null);

        long GetUsersInstitutionID(ISession session);

        bool IsInstitutionalSuperUser(ISession session);

        long GetInstitutionForDataInsert(ISession session);

        /// <summary>
        /// The flag controls whether the call throws when no effective institution has been set,
        /// instead of returning a value.
        /// </summary>
        long GetEffectiveInstitutionForSuperUser(ISession session, bool throwExeptionOnNull = false);

        void SetEffectiveInstitutionForSuperUser(ISession session, long institution);

        void RemoveEffectiveInstitutionForSuperUser(ISession session);

        /// <summary>
        /// Checks the institution of the given attribute values against the object and its class.
        /// The result is a pair of strings.
        /// </summary>
        Tuple<string, string> PerformMatchingInstitutionAttributeCheck(IObject wvObject, IClass cls, IAttributeValueList attributeValues);

        /// <summary>
        /// The context argument is typed as object, so any item can be passed.
        /// </summary>
        long DetermineInstitutionFromItemContextIfSuperuser(ISession session, IClass wvClass, object context);
    }
}

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// Script Descriptor for before delete object script events
    /// </summary>
    public interface IWorkViewBeforeDeleteObjectScriptDescriptor
    {
        /// <summary>
        /// The application that the object being deleted belongs to.
        /// </summary>
        IApplication Application { get; set; }

        /// <summary>
        /// Flag to determine if the event should continue
        /// </summary>
        bool CancelAction { get; set; }

        /// <summary>
        /// The type of event. Used only in collection scripts
        /// </summary>
        string EventExecutorName { get; }

        /// <summary>
        /// The object that is the source of the field for this script
        /// </summary>
        IObject Object { get; set; }

        /// <summary>
        /// A message which will be sent to the client if the action is cancelled
        /// </summary>
        string ReturnMessage { get; set; }

        /// <summary>
        /// The session property bag
        /// </summary>
        Meldanix.Workflow.Unity.UnityScriptPropertyBag SessionPropertyBag { get; set; }
    }
}

namespace Meldanix.WorkView.CoreAbstractions.Meldanix.Common.Canvas {
    public enum CoreAbsHorizontalAlignment {
        Left,
        Center,
        Right
    }
}
