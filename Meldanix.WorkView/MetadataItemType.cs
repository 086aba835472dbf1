namespace Meldanix.WorkView
{
    /// <summary>
    /// Specifies the type of WorkView Metadata Item.
    /// </summary>
    public enum MetadataItemType
    {
        /// <summary>
        /// Undefined (Not initialized)
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// Corresponds to wvmetadata:WFLifeCycle.
        /// </summary>
        WFLifeCycle = 1,

        /// <summary>
        /// Corresponds to wvmetadata:WFQueue.
        /// </summary>
        WFQueue = 2,

        /// <summary>
        /// Corresponds to wvmetadata:WFTaskList.
        /// </summary>
        WFTaskList = 3,

        /// <summary>
        /// Corresponds to wvmetadata:WFAction.
        /// </summary>
        WFAction = 4,

        /// <summary>
        /// Corresponds to wvmetadata:WFRule.
        /// </summary>
        WFRule = 5,

        /// <summary>
        /// Corresponds to wvmetadata:DocumentTypeGroup.
        /// </summary>
        [OnlyRefreshForNewItems]
        DocumentTypeGroup = 6,

        /// <summary>
        /// Corresponds to wvmetadata:DocumentType.
        /// </summary>
        [OnlyRefreshForNewItems]
        DocumentType = 7,

        /// <summary>
        /// Corresponds to wvmetadata:KeywordType.
        /// </summary>
        [OnlyRefreshForNewItems]
        KeywordType = 8,

        /// <summary>
        /// Corresponds to wvmetadata:FolderType.
        /// </summary>
        [OnlyRefreshForNewItems]
        FolderType = 9,

        /// <summary>
        /// Corresponds to wvmetadata:OrgChart.
        /// </summary>
        OrgChart = 10,

        /// <summary>
        /// Corresponds to wvmetadata:Calendar.
        /// </summary>
        Calendar = 11,

        /// <summary>
        /// Corresponds to wvmetadata:NoteType.
        /// </summary>
        NoteType = 12,

        /// <summary>
        /// Corresponds to wvmetadata:UserGroup.
        /// </summary>
        UserGroup = 13,

        /// <summary>
        /// Corresponds to wvmetadata:WFTimer.
        /// </summary>
        WFTimer = 14,

        /// <summary>
        /// Corresponds to wvmetadata:WFUserForm.
        /// </summary>
        WFUserForm = 15,

        /// <summary>
        /// Corresponds to wvmetadata:CustomQuery.
        /// </summary>
        [OnlyRefreshForNewItems]
        CustomQuery = 16,

        /// <summary>
        /// Corresponds to wvmetadata:FolderTemplate.
        /// </summary>
        [OnlyRefreshForNewItems]
        FolderTemplate = 17,

        /// <summary>
        /// Corresponds to wvmetadata:VBScript.
        /// </summary>
        [OnlyRefreshForNewItems]
        VBScript = 18,

        /// <summary>
        /// Corresponds to wvmetadata:Notification.
        /// </summary>
        Notification = 19,

        /// <summary>
        /// Corresponds to wvmetadata:Role.
        /// </summary>
        Role = 20,

        /// <summary>
        /// Corresponds to wvmetadata:PrintQueue.
        /// </summary>
        PrintQueue = 21,

        /// <summary>
        /// Corresponds to wvmetadata:PrintFormat.
        /// </summary>
        [OnlyRefreshForNewItems]
        PrintFormat = 22,

        /// <summary>
        /// Corresponds to wvmetadata:CurrencyFormat.
        /// </summary>
        [OnlyRefreshForNewItems]
        CurrencyFormat = 23,

        /// <summary>
        /// Corresponds to wvmetadata:Cache.
        /// </summary>
        [OnlyRefreshForNewItems]
        Cache = 24,

        /// <summary>
        /// Corresponds to wvmetadata:ContentSource.
        /// </summary>
        ContentSource = 25,

        /// <summary>
        /// Corresponds to wvmetadata:ReadingGroup.
        /// </summary>
        [OnlyRefreshForNewItems]
        ReadingGroup = 26,

        /// <summary>
        /// Corresponds to wvmetadata:RGApprovalGroup.
        /// </summary>
        RGApprovalGroup = 27,

        /// <summary>
        /// Corresponds to wvmetadata:DiskGroup.
        /// </summary>
        [OnlyRefreshForNewItems]
        DiskGroup = 28,

        /// <summary>
        /// Corresponds to wvmetadata:DocumentTemplate.
        /// </summary>
        [OnlyRefreshForNewItems]
        DocumentTemplate = 29,

        /// <summary>
        /// Corresponds to wvmetadata:WFTransition.
        /// </summary>
        WFTransition = 30,

        /// <summary>
        /// Corresponds to wvmetadata:User.
        /// </summary>
        User = 31,

        /// <summary>
        /// Corresponds to wvmetadata:Keyset.
        /// </summary>
        [OnlyRefreshForNewItems]
        Keyset = 34,

        /// <summary>
        /// Corresponds to wvmetadata:UnityScript.
        /// </summary>
        [OnlyRefreshForNewItems]
        UnityScript = 35,

        /// <summary>
        /// Corresponds to wvmetadata:RIMEvents.
        /// </summary>
        RIMEvents = 36,

        /// <summary>
        /// Corresponds to wvmetadata:RIMEventSet.
        /// </summary>
        RIMEventSet = 37,

        /// <summary>
        /// Corresponds to wvmetadata:HoldReason.
        /// </summary>
        HoldReason = 38,

        /// <summary>
        /// Corresponds to wvmetadata:WebServiceInfo.
        /// </summary>
        WebServiceInfo = 39,

        /// <summary>
        /// Corresponds to wvmetadata:SystemKeywordType.
        /// </summary>
        [OnlyRefreshForNewItems]
        SystemKeywordType = 40,

        /// <summary>
        /// Items marked OnlyRefreshForNewItems are refreshed only when new.
        /// </summary>
        [OnlyRefreshForNewItems]
        OutlookIntegrationDocumentType = 41,

        /// <summary>
        /// Corresponds to wvmetadata:KeywordRecordType.
        /// </summary>
        [OnlyRefreshForNewItems]
        KeywordRecordType = 42,
        /// <summary>
        /// Values match stored metadata types; gaps such as 32, 33, 50 and 51 are unused and must
        /// not be reused.
        /// </summary>
        SAPContentServer = 43,

        /// <summary>
        /// Corresponds to wvmetadata:FileFormat.
        /// </summary>
        [OnlyRefreshForNewItems]
        FileFormat = 44,

        /// <summary>
        /// Corresponds to wvmetadata:WVDocTypeAssociation.
        /// </summary>
        WVDocTypeAssociation = 45,

        /// <summary>
        /// Deprecated - left here for legacy purposes.
        /// </summary>
        [OnlyRefreshForNewItems]
        CollaborationTemplate = 46,
        /// <summary>
        /// Meeting items are types 47 to 49.
        /// </summary>
        AgendaItemType = 47,
        MeetingType = 48,
        AgendaTextType = 49,

        /// <summary>
        /// Corresponds to wvmetadata:WFRuleQueueVariable.
        /// </summary>
        WFRuleQueueVariable = 52,
        /// <summary>
        /// HL7 items are types 53 to 55.
        /// </summary>
        HL7Message = 53,
        HL7Destination = 54,
        HL7SegmentField = 55,
        DocumentPopURL = 56,
        WFContentItemType = 57,
        HoldSet = 58,
        UnityForm = 59,
        LifeCycleShape = 60,
        WVApplication = 61,
        WVClass = 62,
        PortfolioType = 63,
        EntityType = 64,
        PortfolioRelation = 65,
        WorkItemProperty = 66,
        WVAttribute = 67,
        WVFilter = 68,
        WVNotification = 69,
        AppServerGateway = 70,
        Institution = 71,

        /// <summary>
        /// Corresponds to wvmetadata:WVDataSet.
        /// </summary>
        WVDataSet = 72,

        /// <summary>
        /// Corresponds to wvmetadata:WVDataSetValue.
        /// </summary>
        WVDataSetValue = 73,
        /// <summary>
        /// WVDocFolder is 74.
        /// </summary>
        WVDocFolder = 74,

        /// <summary>
        /// Corresponds to wvmetadata:WVScreenAction.
        /// </summary>
        WVScreenAction = 75,
        WVAction = 76,
        StatementType = 77,
        DistributionProcess = 78,
        UnityProject = 79,
        TestDocGenerator = 80,
        TestGeneratorGroup = 81,
        /// <summary>
        /// The view screen types are 82 to 85.
        /// </summary>
        WVScreen = 82,       // Configure page
        WVView = 83,         // new QR View
        WVCalendarView = 84, // new QR CalendarView
        WVFilterBar = 85,
        WFApprovalProcess = 86,
        WFApprovalRole = 87,
        WFWindowTitle = 88,

        /// <summary>
        /// Corresponds to wvmetadata:WFEvent.
        /// </summary>
        WFEvent = 89,
        WVSequence = 90,
        ItemGeneratorSet = 91,
        ItemGenerator = 92,
        WVAttributeKeyTypeMap = 93,
        /// <summary>
        /// Numbers jump from 93 to 99, so the gap stays unused.
        /// </summary>
        WVFilterBarItem = 99,
        WVFilterBarSubFilter = 100,
        WVSystemPath = 101,
        WVUserGroupSecurityAttribute = 102,
        /// <summary>
        /// 103 and 107 are not used.
        /// </summary>
        WVFolderType = 104,
        WVFullTextCatalog = 105,
        WVClassEvent = 106,
        WVTimer = 108,
        WVClassFolderAssociation = 109,
        EISGWWebProject = 110,
        EISGWWebService = 111,
        EISGWOperation = 112,
        EISGWOpItem = 113,
        ParseFile = 114,
        EForm = 115,
        /// <summary>
        /// These Outlook keyword types are refreshed only when new.
        /// </summary>
        [OnlyRefreshForNewItems]
        WVOutlookContactDocumentKeyWordType = 116,
        [OnlyRefreshForNewItems]
        WVOutlookEmailDocumentKeyWordType = 117,
        /// <summary>
        /// 118, 119 and 121 are not used.
        /// </summary>
        [OnlyRefreshForNewItems]
        DocumentPacketTemplate = 120,
        WVAttributeMask = 122,
        WVAttributeMaskDefinition = 123,
        WVClassTrigger = 124,
        WVClassTriggerBucket = 125,
        ScanQueue = 126,
        ShareBaseProfile = 127,
        TaskFilterRules = 128,
        UnityIntegration = 129,
        EISMessagingProject = 130,
        EISMessagingType = 131,
        EISMessagingOperation = 132,
        EISMsgTypeMapping = 133,
        Evaluator = 134,
        StatusStep = 135,
        ScanProcess = 136,
        BarCodeProcess = 137,
        WVWSDLInfo = 138,
        WVLOBInfo = 139,
        AdvancedCaptureTemplateGroup = 140,
        IHEEndpoint = 141,
        IHECommunity = 142,
        ScanQueueCustomProcessingScript = 143,
        WVResource = 144,
        WVResourceAssocation = 145,
        WVViewItem = 146,
        WVViewItemEdFltCol = 147,
        WVViewItemFilterAction = 148,
        WVStyle = 149,
        WVClientScript = 150,
        WVObjHeadFoot = 151,
        WVObjHeadFootCell = 152,
        /// <summary>
        /// Mobile app items are types 153 to 162.
        /// </summary>
        WVMobileApp = 153,
        WVMobileAppProperty = 154,
        WVDescription = 155,
        WVMobileComponent = 156,
        WVMobileComponentProperty = 157,
        WVMobilePage = 158,
        WVOperation = 159,
        WVOperationProperty = 160,
        WVMobileFloatingActionButton = 161,
        WVMobileFloatingActionButtonProperty = 162,
        /// <summary>
        /// EDMDocumentTemplate is refreshed only when new.
        /// </summary>
        [OnlyRefreshForNewItems]
        EDMDocumentTemplate = 163,
        WVConstraintSet = 164,
        WVConstraint = 165,
        EISMessageItemType = 166,
        EISMsgItemTransformation = 167,
        EISMessageItemTypeMapping = 168,
        EISMessageItemTypeXPath = 169,
        EISGWOnRampOptions = 170,
        WVModuleAssociation = 171,
        SPTimer = 172,
        TimerAction = 173,
        WVComponentProperty = 174,
        WVComponent = 175,
        WVComponentStyle = 176,
        WVFilterEditSetting = 177,
        WVComponentScript = 178,
        WVGlobalStyle = 179,
        EISSerializationType = 180,
        EISSerializationTypeOperation = 181,
        /// <summary>
        /// This is the highest value; new types go above 182.
        /// </summary>
        EisOffRamp = 182
    }
}
