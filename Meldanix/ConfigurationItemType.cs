namespace Meldanix
{
    /// <summary>
    /// Describes the different types of configuraiton items
    /// </summary>
    public enum ConfigurationItemType : long
    {
        /// <summary>
        /// Currency format, associated with the table 'currencyformat'
        /// </summary>
        [TableName("currencyformat")]
        CurrencyFormat = 204,
        /// <summary>
        /// Custom query, associated with the table 'customquery'
        /// </summary>
        [TableName("customquery")]
        CustomQuery = 18,
        /// <summary>
        /// DKT approval group, associated with the table 'approvalgroup'
        /// </summary>
        [TableName("approvalgroup")]
        DKTApprovalGroup = 162,
        /// <summary>
        /// DKT delinquency notification, associated with the table 'rgdelinnotif'
        /// </summary>
        [TableName("rgdelinnotif")]
        DKTDelinquencyNotification = 297,
        /// <summary>
        /// DKT reading group, associated with the table 'readinggroup'
        /// </summary>
        [TableName("readinggroup")]
        DKTReadingGroup = 161,
        /// <summary>
        /// Document template, associated with the table 'doctemplate'
        /// </summary>
        [TableName("doctemplate")]
        DocumentTemplate = 104,
        /// <summary>
        /// Document type, associated with the table 'doctype'
        /// </summary>
        [TableName("doctype")]
        DocumentType = 1,
        /// <summary>
        /// Document type group, associated with the table 'itemtypegroup'
        /// </summary>
        [TableName("itemtypegroup")]
        DocumentTypeGroup = 15,
        /// <summary>
        /// File type, associated with the table 'filetype'
        /// </summary>
        [TableName("filetype")]
        FileType = 5,
        /// <summary>
        /// Folder note type, associated with the table 'foldnotetempl'
        /// </summary>
        [TableName("foldnotetempl")]
        FolderNoteType = 320,
        /// <summary>
        /// Folder template, associated with the table 'dynfoldtemplate'
        /// </summary>
        [TableName("dynfoldtemplate")]
        FolderTemplate = 80,
        /// <summary>
        /// Folder type, associated with the table 'foldertype'
        /// </summary>
        [TableName("foldertype")]
        FolderType = 23,
        /// <summary>
        /// Key set, associated with the table 'keyset'
        /// </summary>
        [TableName("keyset")]
        KeySet = 51,
        /// <summary>
        /// Keyword type, associated with the table 'keytypetable'
        /// </summary>
        [TableName("keytypetable")]
        KeywordType = 16,
        /// <summary>
        /// Keyword record type, associated with the table 'keyset'
        /// (Same table as key set)
        /// </summary>
        [TableName("keyset")]
        KeywordRecordType = 51,
        /// <summary>
        /// System notification, associated with the table 'mrsysnotification'
        /// </summary>
        [TableName("mrsysnotification")]
        LoginBanners = 492,
        /// <summary>
        /// Note type, associated with the table 'notetype'
        /// </summary>
        [TableName("notetype")]
        NoteType = 44,
        /// <summary>
        /// Notification list, associated with the table 'notificationlist'
        /// </summary>
        [TableName("notificationlist")]
        NotificationList = 43,
        /// <summary>
        /// Print format, associated with the table 'printformat'
        /// </summary>
        [TableName("printformat")]
        PrintFormat = 25,
        /// <summary>
        /// Print queue, associated with the table 'printqueue'
        /// </summary>
        [TableName("printqueue")]
        PrintQueue = 37,
        /// <summary>
        /// RIM event, associated with the table 'rimevents'
        /// </summary>
        [TableName("rimevents")]
        RIMEvent = 216,
        /// <summary>
        /// RIM hold reason, associated with the table 'holdreason'
        /// </summary>
        [TableName("holdreason")]
        RIMHoldReason = 197,
        /// <summary>
        /// RIM retention plan, associated with the table 'rimretentionplan'
        /// </summary>
        [TableName("rimretentionplan")]
        RIMRetentionPlan = 213,
        /// <summary>
        /// Tile group, associated with the table 'tilegroup'
        /// </summary>
        [TableName("tilegroup")]
        TileGroup = 899,
        /// <summary>
        /// Unity form, associated with the table 'ufform'
        /// </summary>
        [TableName("ufform")]
        UnityForm = 643,
        // A form's localized name is kept under the Unity form item (ufform).
        Form = UnityForm,
        /// <summary>
        /// Workflow action, associated with the table 'action'
        /// </summary>
        [TableName("action")]
        WorkflowAction = 35,
        /// <summary>
        /// Workflow ad hoc tasks, associated with the table 'tasklist'
        /// </summary>
        [TableName("tasklist")]
        WorkflowAdhocTasks = 72,
        /// <summary>
        /// Workflow life cycles, associated with the table 'lifecycle'
        /// </summary>
        [TableName("lifecycle")]
        WorkflowLifeCycles = 30,
        /// <summary>
        /// Workflow queues, associated with the table 'lcstate'
        /// </summary>
        [TableName("lcstate")]
        WorkflowQueues = 31,
        /// <summary>
        /// Workflow rule, associated with the table 'ruletable'
        /// </summary>
        [TableName("ruletable")]
        WorkflowRule = 33,
        /// <summary>
        /// Workflow user form instructions, associated with the table 'panel'
        /// </summary>
        [TableName("panel")]
        WorkflowUserFormInstructions = 36,
        /// <summary>
        /// Scan barcode process, associated with the table 'scanfiledesc'
        /// </summary>
        [TableName("scanfiledesc")]
        ScanBarCodeProcess = 22,
        /// <summary>
        /// Scan queue, associated with the table 'scanqueue'
        /// </summary>
        [TableName("scanqueue")]
        ScanQueue = 21,
        /// <summary>
        /// The rm* members take negative values so they can never collide with the positive item
        /// type numbers above; their names are used as they stand and match no TableName attribute.
        /// </summary>
        rmaction = -1,
        rmapplication = -2,
        rmattribute = -3,
        rmcalendarview = -4,
        rmclass = -5,
        rmdocfolder = -6,
        rmfilter = -7,
        rmfilterbar = -8,
        rmfilterbaritem = -9,
        rmfilterbarsubfilters = -10,
        rmfilterentryattribute = -11,
        rmfilterviewattribute = -12,
        rmfulltextattribute = -13,
        rmobjheadfootcell = -14,
        rmotpsection = -15,
        rmotpsubsection = -16,
        rmsubfilter = -17,
        rmview = -18,
        rmviewitem = -19,
        rmdoctypeassociation = -20,
        rmpartial = -21,
        rmpartialattribute = -22,
        rmmobileapp = -23,
        rmmoduleassociation = -24,
        rmdescription = -25,
        rmcomponent = -26,
        /// <summary>
        /// The last rm member is -27; a new one should take -28 so that no two members share a
        /// value.
        /// </summary>
        rmmaskdef = -27,
        COMPONENT_DESCR = 900,
        CQToken = 901,
        CalendarView = 902,
        Component = 903,
        DocTemplate = 904,
        DocumentFolder = 905,
        DocumentQueue = 906,
        DocumentTypeAssociation = 907,
        DocumentTypeBase = 908,
        DynamicItemContent = 909,
        ExternalAutofillKeyset = 910,
        Filter = 911,
        FilterBar = 912,
        FilterBarItem = 913,
        FilterBarSubFilter = 914,
        FilterEntryAttribute = 915,
        FilterViewAttribute = 916,
        FormTemplateComponent = 917,
        FullTextAttribute = 918,
        HeaderFooterContent = 919,
        HoldReason = 920,
        Localize_Component = 921,
        MobileApp = 922,
        ModuleAssociation = 923,
        OutlookTaskPaneSection = 924,
        ReadingGroup = 925,
        RecCatPlan = 926,
        Rgapprovalgroup = 927,
        SubFilter = 928,
        SystemNotification = 929,
        TaskList = 930,
        ViewItem = 931,
        ViewName = 932,
        WorkViewApplication = 933,
        WorkViewAttribute = 934,
        WorkViewClass = 935,
        WorkViewViewItem = 936,
        // A WorkView action's localized name; no caller or data shows its number, so it takes
        // the next unused one.
        Action = 937,
        Keyset = KeySet,
        NOTETYPE = NoteType,
        RimEvent = RIMEvent,
        ScanBarcodeProcess = ScanBarCodeProcess,
        LifeCycle = WorkflowLifeCycles,
        // The notifications of the table 'notificationlist', under the names 041's notifications use.
        Notification = NotificationList,
        NotificationType = NotificationList,
        // The workflow core's localized texts: a task's name, its instructions, an assign-to-user
        // task's text and a history notification's subject; no caller or data shows their
        // numbers, so they take the next unused ones.
        Task = 938,
        TaskInstruction = 939,
        AssignToUserTask = 940,
        HistoryNotification = 941,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AppendToMessageTextConfiguration = 942,
        EFormsStepAction = 943,
    }
}
