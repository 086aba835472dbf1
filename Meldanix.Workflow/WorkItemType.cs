namespace Meldanix.Workflow
{
    /// <summary>
    /// The kinds of content a work item can represent
    /// </summary>
    public enum WorkItemType
    {
        /// <summary>
        /// Negative values are used here, so code that treats any value below one as "not a real
        /// type" will catch Unknown and All together.
        /// </summary>
        Unknown = -2,

        /// <summary>
        /// All is -1 and sits below None, so a range check such as "value &gt; 0" excludes it along
        /// with Unknown and None.
        /// </summary>
        All = -1,

        /// <summary>
        /// None is the enum's default value, so a freshly created field reads as None.
        /// </summary>
        None = 0,

        Document = 1,

        Folder = 2,

        WorkViewItem = 3,

        MedicalChart = 4,

        EntityItem = 5,

        EISMessageItem = 6,

        ContentComposerBundle = 7,

        Json = 8,

        ADMIN_CENTER_JOBS = 9,
        ActiveProjectTask = 10,
        ActiveStep = 11,
        Annotation = 12,
        Application = 13,
        AttributeSearchRelationship = 14,
        Case = 15,
        CaseFile = 16,
        ComposeRuntime = 17,
        Content = 18,
        DocWork = 19,
        DocumentLink = 20,
        DocumentName = 21,
        DocumentPage = 22,
        DocumentRevision = 23,
        E_ISHelix = 24,
        Email = 25,
        File = 26,
        Form = 27,
        FormInstance = 28,
        HumanResourceApplicant = 29,
        ICMCase = 30,
        INDEXING = 31,
        Image = 32,
        Imaged = 33,
        Item = 34,
        ItemGroup = 35,
        KeyTypeWork = 36,
        KeywordRecord = 37,
        Normal = 38,
        Page = 39,
        PaginatedDocument = 40,
        PaperDocument = 41,
        Portfolio = 42,
        Process = 43,
        ProjectSpace = 44,
        Queue = 45,
        RECORD = 46,
        Real = 47,
        Region = 48,
        SITE_TASK = 49,
        STATIC_FILE = 50,
        Standard = 51,
        StoredForLater = 52,
        Task = 53,
        Template = 54,
        Text = 55,
        ToDo = 56,
        Unfiled = 57,
        WEB_CONTENT = 58,
        WORKFLOW_HISTORY = 59,
        WORKFLOW_TICKET = 60,
        Wip = 61,
        Work = 62,
        WorkItem = 63,
        WorkObject = 64,
        Workbasket = 65,
        WorkflowActionArchived = 66,
        WorkflowActionNew = 67,
        WorkflowActionPending = 68,
        WorkflowDocument = 69,
        XHTML = 70,
        Activity = 71,
        ActivityInstance = 72,
        AssignmentItem = 73,
        Complete = 74,
        CompletedForm = 75,
        Composition = 76,
        CoreWorkflow = 77,
        Data = 78,
        DocumentInWFProcess = 79,
        DocumentLike = 80,
        EForm = 81,
        Encounter = 82,
        EntityWithContent = 83,
        GenericDocument = 84,
        IncompleteForm = 85,
        JsonPath = 86,
        KeywordRecordType = 87,
        Legacy = 88,
        MRM = 89,
        ManagedFolder = 90,
        MaxValue = 91,
        MedicalRecord = 92,
        MedicalRecords = 93,
        Object = 94,
        PriorityAnalysis = 95,
        RecordsManagement = 96,
        SmartFormsChart = 97,
        SoftpakReference = 98,
        SubWorkItem = 99,
        Unassigned = 100,
        UnityLifeCycle = 101,
        UserTask = 102,
        WAM = 103,
        WIPDocument = 104,
        Folio = 105,
        // A name WorkView's workflow utility uses (system tasks of a WorkView filter); no caller or
        // data shows its number, so it takes an unused one.
        Filter = 106,
        // A workflow instance, which the Unity serializer writes as a document; no caller or data
        // shows its number, so it takes an unused one from the high end.
        WorkFlowInstance = 150,
        // A plain work item with no class (the combined inbox tile lists it by id alone); no
        // caller or data shows its number, so it takes one well above the others.
        Simple = 199,
        // Other spellings callers use for the members above.
        AllTypes = All,
        AllWorkItemTypes = All,
        Any = All,
        AnyItem = All,
        AnyType = All,
        Chart = MedicalChart,
        Default = None,
        document = Document,
        DOCUMENT = Document,
        EIS = EISMessageItem,
        EISMessage = EISMessageItem,
        EISMessageItemType = EISMessageItem,
        Entity = EntityItem,
        EntityWorkItem = EntityItem,
        Everything = All,
        folder = Folder,
        FolderType = Folder,
        Invalid = Unknown,
        Message = EISMessageItem,
        MessageItem = EISMessageItem,
        MessageItemType = EISMessageItem,
        MsgItem = EISMessageItem,
        NotSet = None,
        QUEUE = Queue,
        Undefined = None,
        UNKNOWN = Unknown,
        WC_EISWORKFLOWCONTAINER = EISMessageItem,
        WorkFlowDocument = WorkflowDocument,
        Workitem = WorkItem,
        Workview = WorkViewItem,
        WorkView = WorkViewItem,
        workViewObject = WorkViewItem,
        WorkViewObject = WorkViewItem,
        WVObject = WorkViewItem,
        // The content type of API work items (017 picks object type 54 for their inbox filter link);
        // no code or data gives its number, so it takes an unused one.
        APIWorkItem = 130,
        // The configuration repository (017) names embedded data work items so; no code or data
        // gives its number, so it takes an unused one.
        EmbeddedData = 129,
        // The configuration repository's item management handler (017) names portfolio destinations so.
        PortfolioObject = Portfolio,
        // The names the configuration repository's task list and queue handlers (017) use; the
        // queue handler keeps a workflow-default queue's saved search in lcstatexobject. No code or
        // data gives WorkFlowDefault's number, so it takes an unused one.
        NONE = None,
        WorkFlowDefault = 128,
    }
}
