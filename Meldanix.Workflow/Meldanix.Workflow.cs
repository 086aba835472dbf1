namespace Meldanix.Workflow {
    
    
    /// <summary>
    /// Specifies the CoreObjectType for Workflow data model objects
    /// </summary>
    public enum IDType {
        
        /// <summary>
        /// Undefined is -1, not 0, so default(IDType) is 0, which names no member here. A field of
        /// this type that was never set is therefore neither Undefined nor a real type.
        /// </summary>
        Undefined = -1,
        
        /// <summary>
        /// Every member has an explicit number, so reordering or inserting members never shifts
        /// existing values. A new member needs its own explicit number.
        /// </summary>
        WFLifeCycle = 1,
        
        WFQueue = 2,
        
        WFTaskList = 3,
        
        WFAction = 4,
        
        WFRule = 5,
        
        DocumentTypeGroup = 6,
        
        DocumentType = 7,
        
        KeywordType = 8,
        
        FolderType = 9,
        
        OrgChart = 10,
        
        Calendar = 11,
        
        NoteType = 12,
        
        UserGroup = 13,
        
        WFTimer = 14,
        
        WFUserForm = 15,
        
        CustomQuery = 16,
        
        FolderTemplate = 17,
        
        VBScript = 18,
        
        Notification = 19,
        
        Role = 20,
        
        /// <summary>
        /// Print Queue was removed for 11.0
        /// </summary>
        PrintQueue = 21,
        
        PrintFormat = 22,
        
        CurrencyFormat = 23,
        
        Cache = 24,
        
        ContentSource = 25,
        
        ReadingGroup = 26,
        
        RGApprovalGroup = 27,
        
        DiskGroup = 28,
        
        DocumentTemplate = 29,
        
        /// <summary>
        /// WFTransition is used internally to support WorkView bIsExistingItem.
        /// </summary>
        WFTransition = 30,
        
        /// <summary>
        /// The numbering has gaps, for example 32 and 33 between User and Keyset. Casting a missing
        /// number to IDType still succeeds in C#, but it yields a value with no name, and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        User = 31,
        
        /// <summary>
        /// KeySet is used internally to support WorkView bIsExistingItem.  Users will probably not need
        /// to know about these objects.
        /// </summary>
        Keyset = 34,
        
        UnityScript = 35,
        
        RIMEvents = 36,
        
        RIMEventSet = 37,
        
        HoldReason = 38,
        
        WebServiceInfo = 39,
        
        SystemKeywordType = 40,
        
        OutlookIntegrationDocumentType = 41,
        
        /// <summary>
        /// This is not an ID but  a type to be used in the KeywordRecord workflow Action.
        /// </summary>
        KeywordRecordType = 42,
        
        SAPContentServer = 43,
        
        FileFormat = 44,
        
        WVDocTypeAssociation = 45,
        
        /// <summary>
        /// Built-in Agenda Item Type
        /// </summary>
        CollaborationTemplate = 46,
        
        /// <summary>
        /// Built-in Agenda Item Type. No custom Agenda Item Types
        /// will be able to be used to export/import templates.
        /// </summary>
        AgendaItemType = 47,
        
        /// <summary>
        /// Built-in Meeting Type. No custom Meeting Types will be able to be
        /// used to export/import templates.
        /// </summary>
        MeetingType = 48,
        
        AgendaTextType = 49,
        
        /// <summary>
        /// Workflow.WorkItemTracking.RulesEngine.WFQueueVariable
        /// </summary>
        WFRuleQueueVariable = 52,
        
        /// <summary>
        /// This is not an ID but an IDType to be stored for Auto Generation value pairs
        /// </summary>
        HL7Message = 53,
        
        HL7Destination = 54,
        
        HL7SegmentField = 55,
        
        /// <summary>
        /// This is not an ID but an IDType to be stored for Auto Generation value pairs
        /// </summary>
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
        
        WVDataSet = 72,
        
        WVDataSetValue = 73,
        
        /// <summary>
        /// Workview Document Folder
        /// </summary>
        WVDocFolder = 74,
        
        WVScreenAction = 75,
        
        WVAction = 76,
        
        StatementType = 77,
        
        DistributionProcess = 78,
        
        UnityProject = 79,
        
        TestDocGenerator = 80,
        
        TestGeneratorGroup = 81,
        
        WVScreen = 82,
        
        WVView = 83,
        
        WVCalendarView = 84,
        
        WVFilterBar = 85,
        
        WFApprovalProcess = 86,
        
        WFApprovalRole = 87,
        
        WFWindowTitle = 88,
        
        WFEvent = 89,
        
        WVSequence = 90,
        
        ItemGeneratorSet = 91,
        
        ItemGenerator = 92,
        
        WVAttributeKeyTypeMap = 93,
        
        /// <summary>
        /// The numbering jumps from 93 to 99 here, so 94 through 98 have no member.
        /// </summary>
        WVFilterBarItem = 99,
        
        WVFilterBarSubFilter = 100,
        
        WVSystemPath = 101,
        
        WVUserGroupSecurityAttribute = 102,
        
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
        
        WVOutlookContactDocumentKeyWordType = 116,
        
        WVOutlookEmailDocumentKeyWordType = 117,
        
        DocumentPacketTemplate = 120,
        
        /// <summary>
        /// This ID 'type' is used for temporary mask instantiation.  It is no longer used by the application object model.
        /// </summary>
        WVAttributeMask = 122,
        
        WVAttributeMaskDefinition = 123,
        
        WVClassAggregate = 124,
        
        WVClassAggregateBucket = 125,
        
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
        
        EisOffRamp = 182,
        
        ChartMetaDataExt = 183,
        
        SupportingDocumentType = 184,
        
        ContentComposerProfile = 185,
        
        SmsProfile = 186,
        
        /// <summary>
        /// WFRepositoryValue is 191, so 187 through 190 have no member. The highest value is not
        /// the member count and should not be used to size arrays.
        /// </summary>
        WFRepositoryValue = 191,
        Action = 192,
        AgendaMeetingType = 193,
        Application = 194,
        ApplicationID = 195,
        ApprovalGroup = 196,
        Attribute = 197,
        AttributeGroup = 198,
        AttributeID = 199,
        Automated = 200,
        CaptureBase = 201,
        Class = 202,
        ClassID = 203,
        DC_Template = 204,
        DataDefinition = 205,
        DocGroup = 206,
        DocType = 207,
        Document = 208,
        EISMessageItemXPath = 209,
        EISMsgItemTypeMapping = 210,
        Folder = 211,
        Group = 212,
        Keyword = 213,
        LifeCycleID = 214,
        LifeCycleState = 215,
        Lifecycle = 216,
        MessageItemType = 217,
        MessageItemTypeId = 218,
        MessageItemTypeXPath = 219,
        MessageItemTypeXslt = 220,
        MessagingItemTypeID = 221,
        ObjectClass = 222,
        OffRampId = 223,
        Portfolio = 224,
        Queue = 225,
        SchDev = 226,
        Serialization = 227,
        SystemType = 228,
        Transition = 229,
        UserForm = 230,
        Value = 231,
        WFActionCut = 232,
        WFApplicationDef = 233,
        WFClassDef = 234,
        WorkViewApplication = 235,
        WorkViewApplicationSecondary = 236,
        WorkViewClass = 237,
        WorkViewDataSetSecondary = 238,
        WorkflowForm = 239,
        Workspace = 240,
        ApplicationComponent = 241,
        FilterDefinition = 242,
        Form = UnityForm,
        // The names the permission service, the approver list and the import mapping use.
        LifeCycle = WFLifeCycle,
        TaskList = WFTaskList,
        Rule = WFRule,
        Timer = WFTimer,
        Event = WFEvent,
        ApprovalRole = WFApprovalRole,
        DocTypeAssociation = WVDocTypeAssociation,
        AttributeKeyTypeMap = WVAttributeKeyTypeMap,
    }
    
    
    /// <summary>
    /// An interface respresent the Data Source settings entity, which can be retrieved by 
    /// GetDataSourceSettings action of WF Object Model. Can be used to get and set Data Source configuration settings. 
    /// 
    /// Data Source Settings will enable the user to set the Task Operation Expiry Time for each data source.
    /// </summary>
    public interface IDataSourceSettings {
        
        /// <summary>
        /// Get the Task Operation Expiry time for given Data Source.
        /// 
        /// </summary>
        /// <param name="dataSourceName"> Data Source Name</param>
        /// <returns>
        /// The required Task Operation Expiration Time in seconds for the given Data Source.
        /// </returns>
        long GetTaskOperationExpiryInSeconds(string dataSourceName);
    }
    
    
    /// <summary>
    /// An interface representing a Document Pop URL (a.k.a. the Document Frame).  This is the URL that
    /// will be used when a user clicks on a Document Window for a LifeCycle Shape.
    /// </summary>
    public interface IDocPopUrl : Meldanix.ICoreObjectIndexed, Meldanix.ICoreObjectIndexedById, Meldanix.ICoreObjectIndexedByName {
        
        /// <summary>
        /// The ID, Name and URL of the frame shown for a LifeCycle shape's document window.
        /// </summary>
        long ID {
            get;
        }
        
        string Name {
            get;
        }
        
        string URL {
            get;
        }
    }
    
    
    /// <summary>
    /// Represents an abstract class for a bundling mechanism of WorkItems such that 
    /// WorkItems could be executed based on the assigned timers for each event
    /// </summary>
    public interface IEvent : Meldanix.ICoreObjectIndexedById, Meldanix.ICoreObjectIndexedByName {
        
        /// <summary>
        /// The task list that is run for the work items bundled under this event.
        /// </summary>
        long TaskListID {
            get;
        }
        
        bool LogExecution {
            get;
        }
    }
    
    
    /// <summary>
    /// An abstract interface for a time interval
    /// </summary>
    /// <remarks>
    /// Data type is t_dtime(int).
    /// </remarks>
    public interface IExecutionWindow {
        
        /// <summary>
        /// The timer that this window belongs to. StartTime and EndTime are offsets within a day,
        /// and ExecutionDay says which day they apply to.
        /// </summary>
        long TimerID {
            get;
        }
        
        /// <summary>
        /// Timespan value representing the start time of a window
        /// </summary>
        System.TimeSpan StartTime {
            get;
        }
        
        /// <summary>
        /// Timespan value representing the end time of a window
        /// </summary>
        System.TimeSpan EndTime {
            get;
        }
        
        /// <summary>
        /// Integer value representing the day
        /// </summary>
        long ExecutionDay {
            get;
        }
    }
    
    
    /// <summary>
    /// Represents the Unity 3.x Vector2. Workflow only needs the diagram object IDs.
    /// </summary>
    public interface IGraphicalStyle : Meldanix.ICoreObjectIndexedById {
        
        /// <summary>
        /// Every colour, fill, angle and size below is a raw long whose encoding is not defined
        /// here. Callers should pass these values through unchanged rather than reinterpret them.
        /// </summary>
        long ID {
            get;
        }
        
        /// <summary>
        /// ScopeType says which kind of object Scope is an ID of. The two must be read together.
        /// </summary>
        IDType ScopeType {
            get;
        }
        
        long Scope {
            get;
        }
        
        long HeaderFillType {
            get;
        }
        
        long HeaderFillColor1 {
            get;
        }
        
        long HeaderFillColor2 {
            get;
        }
        
        long HeaderFillColor3 {
            get;
        }
        
        long HeaderFillAngle {
            get;
        }
        
        long FillType {
            get;
        }
        
        long FillColor1 {
            get;
        }
        
        long FillColor2 {
            get;
        }
        
        long FillColor3 {
            get;
        }
        
        long FillAngle {
            get;
        }
        
        long StrokeType {
            get;
        }
        
        long StokeThickness {
            get;
        }
        
        long StrokeColor {
            get;
        }
        
        long FontSize {
            get;
        }
        
        string FontFace {
            get;
        }
        
        long FontColor {
            get;
        }
        
        long Opacity {
            get;
        }
    }
    
    
    /// <summary>
    /// defines the interface to use when modifying the HTML code.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Meldanix.Unity namespace defines a HTMLProperties class.
    /// To keep the Workflow namespace free of dependencies to the
    /// Unity namespace, this interface is defined to keep them
    /// de-coupled.
    /// </para>
    /// </remarks>
    public interface IHTMLProperties {
        
        // this action occurs on the source web page when a form is being submitted.
        // this action is the page that will do something with form fields--such as
        // post the values to a database, send them to an email, etc.
        string Action {
            // Every member here is read-write, so an implementation that wraps another HTML
            // properties object must forward both get and set.
            get;
            set;
        }
        
        string FontName {
            get;
            set;
        }
        
        string FontColor {
            get;
            set;
        }
        
        bool DarkMode {
            get;
            set;
        }
    }
    
    
    /// <summary>
    /// Represents the functions for an intermediate keyword record that can be applied to a line item depending on it's operation.
    /// </summary>
    public interface IIntermediateKeywordRecord {
        
        /// <summary>
        /// Returns whether this IntermediateKeywordRecord has any keyword entries such that KeywordRecords would need to be stored/loaded.
        /// </summary>
        bool HasKeywordValues {
            get;
        }
        
        /// <summary>
        /// Clears all of our intermediate keyword values (but does not remove the IIntermediateKeywordRecord from IIntermediateKeywordRecordList)
        /// </summary>
        void ClearAllKeywordValues();

        /// <summary>
        /// Stores the intermediate Keyword Records values to the polymorphic WorkItemWithKeywords object
        /// </summary>
        /// <param name="session">the session we want to use to get the KeywordRecord and store it to the WorkItem</param>
        /// <param name="item">our WorkItem we need the KeywordRecord for and the where it will store the updated KeywordRecord back to</param>
        /// <returns></returns>
        bool AddKeywordRecordToDocument (ISession session, IWorkItemWithKeywords item);
    }
    
    
    /// <summary>
    /// This is used to unify the implementations of <see cref="Meldanix.Workflow.IntermediateKeywordRecordList"/>
    /// and <see cref="Meldanix.Workflow.IntermediateKeywordRecordListServer"/>.
    /// </summary>
    public interface IIntermediateKeywordRecordList {
        
        /// <summary>
        /// Finds the keyword record with the given keywordRecordType ID.
        /// </summary>
        IIntermediateKeywordRecord Find (long keywordRecordTypeID);

        /// <summary>
        /// Retrieves or creates a new keyword record based upon the input arguments.
        /// </summary>
        /// <param name="item">The item requesting the keyword record.</param>
        /// <param name="keywordRecordTypeID">The KeywordRecordType we want to add.(0 returns default intermediate keyword record list).</param>
        /// <returns>Returns a KeywordRecord with the given keywordRecordTypeID</returns>
        IIntermediateKeywordRecord Add (IWorkItemWithKeywords item, long keywordRecordTypeID);

        /// <summary>
        /// This method will store intermediate keywordRecords which have a KeywordRecordType ID of 0 which correspond to their 
        /// relation to the DocumentType meaning that it should be part of its KeywordRecordCollection. We are going to use this
        /// method to either AddKeyword or UpdateKeyword based upon whether this is the default Keyword Record).
        /// </summary>
        bool AddKeyword (ISession session, IWorkItemWithKeywords item, Meldanix.Keywords.IKeyword keyword);

        /// <summary>
        /// Removes an intermediate keyword record from the intermediate keyword record list
        /// </summary>
        /// <param name="intermediateKWR">The IIntermediateKeywordRecord to remove from this list</param>
        /// <returns>
        /// Returns true if this IIntermediateKeywordRecord was removed from our list (and not considered an intermediate
        /// object and we want to clean up).
        /// Returns false if the IIntermediateKeywordRecord passed in was the default IIntermediateKeywordRecord and we don't want to remove it.
        /// </returns>
        /// <remarks>Since our intermediate object always has a NULL KeywordRecordType ID, we don't want to
        ///          remove that one since it corresponds to the KeywordRecordCollection of the item (and we want to keep it
        ///          around).</remarks>
        bool Remove (IIntermediateKeywordRecord intermediateKWR);
    }
    
    
    /// <summary>
    /// This interface defines what an implementation of how to copy a KeywordRecord must implement as an abstraction.
    /// </summary>
    public interface IKeywordRecordCopyCreationStrategy {
        
        /// <summary> This method uses the KeywordRecordToCopy to make a copy and insert that copy to the targetWorkItem.  </summary>
        /// <param name="session"> The session is our UnityServer session.</param>
        /// <param name="targetDocument"> This is the document we want to insert the copied Keywordrecord into.</param>
        /// <param name="keywordRecordToCopy">The KeywordRecord we take as our input to use as our singular keyword record template to copy from.</param>
        /// <returns> This method returns the Created KeywordRecord copy we inserted to our targetDocument.</returns>
        Meldanix.Keywords.IKeywordRecord CreateKeywordRecordCopy (ISession session, IWorkItemWithKeywords targetDocument, Meldanix.Keywords.IKeywordRecord keywordRecordToCopy);
    }
    
    
    /// <summary>
    /// Represents a legacy Queue object in a LifeCycle graph
    /// </summary>
    /// <remarks>
    /// The Queue acts as a container for TaskLists. Tasks are bundled together in a TaskList for 
    /// execution. A TaskList is created by the WorkItem's RulesEngine.
    /// </remarks>
    public interface ILegacyQueue : Meldanix.Workflow.IQueue, Meldanix.ICoreObjectIndexed, Meldanix.ICoreObjectIndexedById, Meldanix.ICoreObjectIndexedByName, Meldanix.INameLocalized {
        
        /// <summary>
        /// Returns the number of work items contained in this queue, using the original query logic.
        /// </summary>
        /// <param name="session">
        /// The session with which to run the query
        /// </param>
        /// <returns>
        /// The total number of work items in this queue using the original query logic
        /// </returns>
        /// 
        /// <remarks> 
        /// This method is obsolete. The Count portion of query results should be used instead. 
        /// </remarks>
        long GetDocumentCount(ISession session);

        /// <summary>
        /// Same count as the overload above, but using the caller's query settings instead of the
        /// defaults.
        /// </summary>
        long GetDocumentCount (ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings originalSettings);

        /// <summary>
        /// Applies a new document query to this queue, and returns the total number 
        /// of WorkItems to be found after the new document query is applied to all 
        /// less restricted parameters.
        /// </summary>
        /// <param name="session">The session that will be used to run this action</param>
        /// <param name="documentQuery">The document query object to apply to the query logic (can be null)</param>
        /// <returns>
        /// The total number of work items in the queue, after the document query is applied
        /// </returns>
        /// 
        /// <remarks> 
        /// This method is obsolete. Apply a document query before executing the query instead. 
        /// </remarks>
        long GetDocumentCount(ISession session, IDocumentQuery documentQuery);

        /// <summary>
        /// Combines an optional document query with explicit settings. Per the overload above,
        /// documentQuery may be null.
        /// </summary>
        long GetDocumentCount (ISession session, IDocumentQuery documentQuery, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings settings);

        /// <remarks> 
        /// This method is obsolete. Use GetWorkItems instead. 
        /// </remarks>
        Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResults GetDocuments(ISession session, IDocumentQuery documentQuery);

        /// <summary>
        /// Same as GetDocuments above, but with explicit query settings.
        /// </summary>
        Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResults GetDocuments (ISession session, IDocumentQuery documentQuery, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings settings);

        /// <summary>
        /// Returns a list of related WorkItems for the specified primary item.
        /// </summary>
        /// 
        /// <param name="session">The session to execute the search within</param>
        /// <param name="primaryItem">The primary item to get related WorkItems from</param>
        /// <param name="applyTemplate">
        /// Indicates whether the queue's primary folder template should be applied to the search, 
        /// according to the role of the WorkView user performing the search
        /// </param>
        /// 
        /// <returns>A list of related WorkItems for the given primary item</returns>
        /// 
        /// <remarks> 
        /// This method is obsolete. Use GetRelatedWorkItems instead. 
        /// </remarks>
        System.Collections.Generic.IEnumerable<IWorkItem> GetRelatedDocuments(ISession session, IWorkItem primaryItem, bool applyTemplate);

        /// <summary>
        /// Returns a list of related WorkItems for the specified primary item.
        /// </summary>
        /// 
        /// <param name="session">The session to execute the search within</param>
        /// <param name="primaryItem">The primary item to get related WorkItems from</param>
        /// <param name="applyTemplate">
        /// Indicates whether the queue's primary folder template should be applied to the search, 
        /// according to the role of the WorkView user performing the search
        /// </param>
        /// <param name="documentQuery">
        /// A document query to apply to the search to limit the results. This query can contain document 
        /// (and keyword) criteria, document sorting and counting, and keyword record requests.
        /// </param>
        /// 
        /// <returns>A list of related WorkItems for the given primary item</returns>
        /// 
        /// <remarks> 
        /// This method is obsolete. Use GetRelatedWorkItems instead. 
        /// </remarks>
        System.Collections.Generic.IEnumerable<IWorkItem> GetRelatedDocuments(ISession session, IWorkItem primaryItem, IDocumentQuery documentQuery, bool applyTemplate);

        /// <summary>
        /// Builds this queue's document query starting from the caller's query. The result is what
        /// is actually run.
        /// </summary>
        IDocumentQuery GetDocumentQuery (ISession session, IDocumentQuery originalQuery);

        /// <summary>
        /// Builds the document query from settings alone, with no starting query.
        /// </summary>
        IDocumentQuery GetDocumentQuery (ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings settings);
    }
    
    
    /// <summary>
    /// Represents a legacy WorkItem
    /// </summary>
    /// 
    /// <remarks> 
    /// This interface is obsolete. Use IWorkItemInQueue instead. 
    /// </remarks>
    public interface ILegacyWorkItem : Meldanix.Workflow.IWorkItemInQueue {
        
        /// <summary>
        /// Represents the entity ID (column: EngineContentID) of where this WorkItem is kept in WorkView
        /// </summary>
        long DocumentID {
            // A WorkView entity ID, not a document handle. Use Document for the object itself.
            get;
        }
        
        IDocument Document {
            get;
        }
        
        /// <summary>
        /// Represents the ID (column: LRootClsID) of this LifeCycle object in WorkView
        /// </summary>
        long LifeCycleID {
            get;
        }
        
        /// <summary>
        /// This property is settable. QueueID has only a getter, so whether QueueID follows a
        /// change to Queue depends on the implementation.
        /// </summary>
        IQueue Queue {
            get;
            set;
        }
        
        /// <summary>
        /// Read-only. Change queue membership through Queue, not through this ID.
        /// </summary>
        long QueueID {
            get;
        }
        
        /// <summary>
        /// Assignments to a user and to a group are kept in separate properties. Per GetAssignment,
        /// 0 means not assigned to a user.
        /// </summary>
        long AssignedToUserID {
            get;
            set;
        }
        
        long AssignedToGroupID {
            get;
            set;
        }
        
        long Priority {
            get;
            set;
        }
        
        long Status {
            get;
            set;
        }
        
        /// <summary>
        /// This method is obsolete.  Use LegacyRuleBasedLoadBalancer's GetRightsBasedAssignedTo instead.
        /// Gets the user ID assigned to the item for personal work.  If not assigned to a user 0 is 
        /// returned.
        /// </summary>
        void GetAssignment(out long assigneeID);
        
        /// <summary>
        /// This method is obsolete.  Use OnRampOptions.LogLoadBalancing instead.
        /// This method checks the DocType LoadBalancing settings and logs the Assigned To Keywords
        /// to the relationship table
        /// </summary>
        void LogLoadBalanceAssignment();
    }
    
    
    /// <summary>
    /// Represents a LifeCycle object
    /// </summary>
    public interface ILifeCycle : Meldanix.ICoreObjectIndexed, Meldanix.ICoreObjectIndexedById, Meldanix.ICoreObjectIndexedByName, Meldanix.INameLocalized {
        
        bool IsDisabled {
            get;
        }
        
        string HelpText {
            get;
        }
        
        /// <summary>
        /// The table ID for the Large Image
        /// </summary>
        long LargeImageID {
            get;
        }
        
        /// <summary>
        /// The table ID for the Small Image
        /// </summary>
        long SmallImageID {
            get;
        }
        
        /// <summary>
        /// Indicates whether this LifeCycle shapes are Unity Shapes for a Unity LifeCycle.
        /// </summary>
        bool IsUnityLifeCycle {
            get;
        }
        
        bool SupportsOwnership {
            get;
        }
        
        WorkItemType WorkItemType {
            get;
        }
        
        long WorkItemClassID {
            get;
        }
        
        /// <summary>
        /// Maximum Number of Documents to own for this Lifecycle. Value of 0 indicates unlimited. 
        /// Can set a value between 1 -  2147483647.
        /// </summary>
        long MaximumNumberOfItemsCanBeOwned {
            get;
        }
        
        System.Collections.Generic.IEnumerable<LifeCycleAssociatedItemType> AssociatedItemTypeIDs {
            get;
        }
        
        IQueue InitialQueue {
            get;
        }
        
        /// <summary>
        /// Indicates whether WorkItems in this LifeCycle show its
        /// callouts to the user when selected.
        /// </summary>
        /// 
        /// <remarks>
        /// Callouts can show visible and related WorkItems, and
        /// scanner instructions (if DM is installed).
        /// </remarks>
        bool ShowWorkItemsWhenSelected {
            get;
        }
        
        bool IsDesignedForCore {
            get;
        }
        
        /// <summary>
        /// A reference to t_key record that is holding the related Item Types 
        /// the LifeCycle can use this assigned key to look for which document types for example 
        /// are related to this lifecycle.
        /// </summary>
        long RelatedItemsTypeID {
            get;
        }
        
        /// <summary>
        /// A value representing the flags the LifeCycle has been designed with to change different
        /// multiple behavioral logic to the LifeCycle.
        /// </summary>
        long Flags {
            // A bit set whose individual bits are not named here. Compare them with masks rather
            // than by equality.
            get;
        }

        /// <summary>
        /// Returns a list of IQueue objects
        /// </summary>
        ICoreObjectList<IQueue> GetQueues();
        
        /// <summary>
        /// Returns a list of IQueue objects
        /// </summary>
        ICoreObjectList<IQueue> GetQueues(ISession session);
        
        /// <summary>
        /// Gets the Business Calendar being used by the LifeCycle
        /// </summary>
        IBusinessCalendar GetCalendar();

        /// <summary>
        /// Gets the Business Calendar being used by the LifeCycle
        /// </summary>
        IBusinessCalendar GetCalendar (ISession session, long institutionID);

        /// <summary>
        /// Gets the Graphic Layout for the LifeCycle
        /// </summary>
        /// 
        /// <exception cref="PersistenceException">
        /// Thrown if the lifecycle cannot be found.
        /// </exception>
        ILifeCycleGraphicalLayout GetGraphicLayout(ISession session);
        
        /// <summary>
        /// Gets the Org Chart being used by the LifeCycle
        /// </summary>
        IOrganizationalChart GetOrganizationalChart(long institutionID);
        
        /// <summary>
        /// Every per-item lookup below takes a data source name instead of a session, so it runs
        /// against the named data source.
        /// </summary>
        bool ContainsWorkItem (string dataSourceName, IWorkItem workItem);
        
        /// <summary>
        /// Gets the queue that currently contains the given WorkItem
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        /// <param name="workItem">The WorkItem to look up</param>
        /// <returns>
        /// The queue that contains the given WorkItem, or null if the WorkItem is not in this LifeCycle
        /// </returns>
        IQueue GetQueueContainingWorkItem (string dataSourceName, IWorkItem workItem);
        
        /// <summary>
        /// Gets the queue ID of the queue that currently contains the given WorkItem
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        /// <param name="workItem">The WorkItem to look up</param>
        /// <returns>
        /// The queue ID of the queue that contains the given WorkItem, or 0 if the WorkItem is not in this LifeCycle
        /// </returns>
        long GetIdOfQueueContainingWorkItem (string dataSourceName, IWorkItem workItem);
        
        /// <summary>
        /// The out value must be assigned by every implementation even when false is returned, as
        /// C# requires. Callers should read priority only after a true result.
        /// </summary>
        bool TryGetPriorityForWorkItem (string dataSourceName, IWorkItem workItem, out long priority);
        
        /// <summary>
        /// Returns whether the write took effect. A false result leaves the stored priority unknown
        /// to the caller.
        /// </summary>
        bool SetPriorityForWorkItem (string dataSourceName, IWorkItem workItem, long priority);
        
        /// <summary>
        /// The entry date is only meaningful when the call returns true. Otherwise it holds
        /// whatever the implementation assigned.
        /// </summary>
        bool TryGetEntryDateForWorkItem (string dataSourceName, IWorkItem workItem, out System.DateTime entryDate);
        
        bool SetEntryDateForWorkItem (string dataSourceName, IWorkItem workItem, System.DateTime entryDate);
        
        /// <summary>
        /// Ownership exists only where SupportsOwnership is true, so false is an expected result
        /// and not just an error.
        /// </summary>
        bool TryGetOwnerIDForWorkItem (string dataSourceName, IWorkItem workItem, out long ownerID);
        
        bool TryGetOwnedStatusForWorkItem (string dataSourceName, IWorkItem workItem, out OwnedStatus ownedStatus);
        
        /// <summary>
        /// Removes the given WorkItem from this LifeCycle
        /// </summary>
        /// <param name="session">The session to use when doing the work</param>
        /// <param name="workItem">The WorkItem to remove</param>
        /// <param name="removeUserAssignments">
        /// A value indicating whether to remove all user assignments for the given WorkItem. 
        /// If set to false, user assignments from the WorkItem will be unaffected.
        /// </param>
        /// <param name="removePersistProps">
        /// Indicates whether the WorkItem's PersistentProperties should also be removed. 
        /// They provide temporary storage space for the data in SystemData.
        /// </param>
        /// <returns> 
        /// 'true' if the work item was removed from this LifeCycle, otherwise 'false'
        /// </returns>
        /// 
        /// <remarks>
        /// Any tasks in the user work property bag relating to sys.Document on the given WorkItem will be removed.
        /// </remarks>
        bool RemoveItemFromLifeCycle (ISession session, IWorkItem workItem, bool removeUserAssignments, bool removePersistProps);
    }
    
    
    /// <summary>
    /// Represents the key ID for a shape that holds associated work item type with
    /// a LifeCycle shape.
    /// </summary>
    public interface ILifeCycleShape : Meldanix.ICoreObjectIndexedById {
        
        /// <summary>
        /// Gets the LifeCycle ID for which this shape was created in
        /// </summary>
        long LifeCycleID {
            get;
        }
    }
    
    
    /// <summary>
    /// The table mapping the Lifecycle-Queue relationship
    /// </summary>
    /// <remarks>
    /// All other rows pertaining to the Queue should be retrieved through the
    /// LifeCycleFactory
    /// </remarks>
    public interface ILifeCycleXQueue {
        
        long LifeCycleID {
            get;
        }
        
        /// <summary>
        /// Gets the ID of the queue pertaining to this relationship.
        /// </summary>
        long QueueID {
            get;
        }
        
        long XPosition {
            get;
        }
        
        long YPosition {
            get;
        }
        
        /// <summary>
        /// Sequence sets the order of queues within the LifeCycle. It is separate from the X and Y
        /// diagram position.
        /// </summary>
        long Sequence {
            get;
        }
    }
    
    
    /// <summary>
    /// Represents the relationship between LifeCycle, Queue, and Window Title
    /// </summary>
    public interface ILifeCycleXTitle : Meldanix.ICoreObjectIndexedById {
        
        long ID {
            get;
        }
        
        long WindowID {
            get;
        }
        
        long TitleID {
            get;
        }
    }
    
    
    /// <summary>
    /// Represents the Organizational Chart being used by the LifeCycle.  The OrgChart
    /// contains a Collection of Users pertaining to represent the OrganizationalChart.
    /// </summary>
    public interface IOrganizationalChart : Meldanix.ICoreObjectIndexedById, Meldanix.ICoreObjectIndexedByName {

        /// <summary>
        /// A chart belongs to one institution, which matches ILifeCycle.GetOrganizationalChart
        /// being keyed by institution ID.
        /// </summary>
        long InstitutionID {
            get;
        }

        ICoreObjectList<IUserInfo> Users {
            get;
        }

        /// <summary>
        /// The Get methods that return bool hand their list out through an out parameter. Callers
        /// should check the result before using the list.
        /// </summary>
        bool GetAssistantsForUser (long userID, out ICoreObjectList<IUserInfo> assistantsForUser);

        /// <summary>
        /// Takes the full user list from the caller, so the search can go beyond the chart's own
        /// Users. requiredRoleID limits which managers qualify.
        /// </summary>
        IUserInfo GetAnyManagerForUser (long userID, long requiredRoleID, ICoreObjectList<IUserInfo> allUsers);

        /// <summary>
        /// returns true if the user id provided exists in the org chart
        /// </summary>
        /// <param name="userid">the user we will be looking for - In this case, the "Sender" user the work item is assigned to</param>
        /// <returns></returns>
        bool IsUserInOrgChart (long userid);

        bool GetPeersForUser (long userid, out ICoreObjectList<IUserInfo> peers);

        /// <summary>
        /// Returns an ID rather than a bool, so callers have no separate flag for a user who has no
        /// manager.
        /// </summary>
        long GetIdOfUsersManager (long userID);

        bool GetDirectReportsForManager (long managerid, out ICoreObjectList<IUserInfo> directReports);
    }
    
    
    /// <summary>
    /// Represents a saved filter. 
    /// </summary>
    /// 
    /// <remarks> 
    /// Currently only saved filters of the 'Inbox' context are supported. 
    /// </remarks>
    /// 
    public interface IPersistentFilter {
        
        long FilterID {
            get;
        }
        
        string FilterName {
            get;
        }
        
        long UserID {
            get;
        }
        
        long LifeCycleID {
            get;
        }
        
        long QueueID {
            get;
        }
        
        long FolderTypeID {
            get;
        }
        
        /// <summary>
        /// A filter is keyed by user, LifeCycle, queue, folder type and portfolio relation, so the
        /// same name can appear under different keys.
        /// </summary>
        long PortfolioRelationID {
            get;
        }
        
        string FilterPostData {
            get;
        }
        
        PersistenfFilterContext ContextFrom {
            get;
        }
        
        WorkItemType WorkItemType {
            get;
        }
    }
    
    
    /// <summary>
    /// Represents a queue with a LifeCycle graph
    /// </summary>
    /// <remarks>
    /// The Queue acts as a container for TaskLists. Tasks are bundled together in a Task List for 
    /// execution. A Task List is created by the WorkItem's RulesEngine.
    /// </remarks>
    public interface IQueue : Meldanix.ICoreObjectIndexed, Meldanix.ICoreObjectIndexedById, Meldanix.ICoreObjectIndexedByName, Meldanix.INameLocalized {
        
        /// <summary> 
        /// The Data Source that the queue, as well as all its related WorkItems, is stored in 
        /// </summary>
        string DataSourceName {
            get;
        }
        
        /// <summary>
        /// Holds the ID for the LifeCycle that this queue is bound to.
        /// </summary>
        long LifeCycleID {
            get;
        }
        
        ILifeCycle LifeCycle {
            get;
        }

        /// <summary>
        /// Identifies whether the queue is setup to feed through when tasks are executed.
        /// </summary>
        bool IsAutoFeed {
            get;
        }
        
        bool IsLoadBalanced {
            get;
        }

        bool IsApprovalQueue {
            get;
        }

        long DefaultFilterID {
            // DefaultFilterID, DisplayDefaultFilter and ShowDefaultFilter are separate settings.
            // Read whichever one the caller's case needs.
            get;
        }
        
        bool UseAssignedFiltersForInbox {
            get;
        }
        
        WorkItemType WorkItemType {
            get;
        }
        
        long WorkItemClassID {
            get;
        }

        /// <summary>
        /// Identifies if the queue is available to the user or is hidden.
        /// </summary>
        bool IsHidden { get; }
        
        /// <summary>
        /// Gets the ID of the large image
        /// </summary>
        long LargeImageID {
            get;
        }
        
        /// <summary>
        /// Gets the ID of the small image
        /// </summary>
        long SmallImageID {
            get;
        }
        
        bool IsExclusiveView {
            get;
        }
        
        string HelpText {
            get;
        }
        
        /// <summary>
        /// Holds the refresh rate for refresh functionality when automatic refresh is required 
        /// for the queues and work views.
        /// </summary>
        long RefreshRate {
            get;
        }
        
        /// <summary>
        /// Identifies whether the work items from the queue appear in the combined work view.
        /// </summary>
        bool IsAvailableInCombinedView {
            get;
        }
        
        bool ExecuteFilterRuleAgainstRelatedItemSelection {
            get;
        }
        
        bool IsUnityLifeCycle {
            get;
        }
        
        /// <summary>
        /// Identifies if the disabled icon should be shown to the user.
        /// </summary>
        bool ShowDisabled {
            get;
        }
        
        /// <summary>
        /// When set to true. users should not be able to switch up or down institutionals.
        /// </summary>
        bool IsInstitutional {
            get;
        }
        
        /// <summary>
        /// Identifies whether or not users will see this queue's item count in the Workview UI.
        /// </summary>
        bool HideCount {
            get;
        }
        
        bool DisplayDefaultFilter {
            get;
        }
        
        /// <summary>
        /// Identifies if the Unity Work Manager should show "Renamed Count" vs "Count" on 
        /// the workview toolbar.
        /// </summary>
        bool DisplayFilteredCounts {
            get;
        }
        
        bool OverridePrimaryItemModificationRights {
            get;
        }
        
        bool OverrideRelatedItemModificationRights {
            get;
        }
        

        /// <summary> 
        /// When False, queue logging is added in all cases where logging
        /// needs to occur.  When True no logging occurs.
        /// </summary>        
        bool DisableLogging {
            // This flag is inverted: true turns queue logging off.
            get;
        }
        
        /// <summary>
        /// This is the obsolete TaskListSystem object that maps the LifeCycleXTaskList relation
        /// to the TaskList ID pertaining to the System TaskList.
        /// </summary>
        ITaskList SystemWorkTaskList {
            get;
        }
        
        /// <summary>
        /// This is the obsolete TaskListUser object that maps the LifeCycleXTaskList relation to
        /// the TaskList ID pertaining to the User TaskList.
        /// </summary>
        ITaskList UserWorkTaskList {
            get;
        }
        
        /// <summary>
        /// This is the obsolete TaskListLoadBalance object that maps the LifeCycleXTaskList relation 
        /// to the TaskList ID pertaining to the Load Balancing TaskList.
        /// </summary>
        ITaskList LoadBalancingWorkTaskList {
            get;
        }
        
        bool SortAscending {
            get;
        }
        
        /// <summary>
        /// Holds the Primary Folder Type
        /// </summary>
        /// <remarks> 
        /// This was formerly called FolderTemplateID 
        /// </remarks>
        long FolderTemplateID {
            get;
        }
        
        /// <summary>
        /// Gets the IConfigurationProperties object
        /// </summary>
        /// <remarks>
        /// Be sure to check that an object hook is enabled before using this method. 
        /// Configuration properties are only available when the ConfigurationProperties
        /// object hook is enabled
        /// </remarks>
        IConfigurationProperties Properties {
            get;
        }

        /// <summary>
        /// LoadBalanceType and LoadBalanceTypeFlags describe the same setting. Per its remark, the
        /// flags value is an unsigned 32-bit quantity stored in a long, so do not narrow it to int.
        /// </summary>
        Meldanix.Workflow.LoadBalancer.LoadBalanceType LoadBalanceType {
            get;
        }
        
        Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType LoadBalanceMemberType {
            get;
        }
        
        /// <summary>
        /// The members taking part in load balancing are picked by this bit set.
        /// LoadBalanceMemberType also identifies them, as a single value.
        /// </summary>
        long LoadBalanceMemberTypeFlags {
            get;
        }
        
        bool ExcludePrimaryItemFromRelatedList {
            get;
        }
        
        bool AutoOwnership {
            get;
        }
        
        bool RespectSecurityKeywords {
            get;
        }
        
        /// <summary>
        /// The keyword type that records load-balanced assignees on a work item.
        /// InsertLoadBalancedAssigneeKeyword and DeleteLoadBalancedAssigneeKeyword write through
        /// it.
        /// </summary>
        long LoadBalanceAssignedToKeywordTypeID {
            get;
        }
        
        bool ShowDefaultFilter {
            get;
        }
        
        bool DoesLoadBalancerModifyKeywords {
            get;
        }

        bool AssignToLoggedInUsersOnly {
            get;
        }

        ICoreObjectList<ITransition> Transitions {
            get;
        }

        /// <summary>
        /// The three coverage flags can be true together. CoverageRequiredRoleId further limits
        /// which covering users qualify.
        /// </summary>
        bool IsCoveredByManager {
            get;
        }

        bool IsCoveredByAssistant {
            get;
        }

        bool IsCoveredByPeer {
            get;
        }

        long CoverageRequiredRoleId {
            get;
        }

        bool HasRulesBasedLoadBalancingTaskList {
            get;
        }
        
        bool IsAutoSelectNextItem {
            get;
        }
        
        bool SupportsOwnership {
            get;
        }
        
        bool IsTakeReleaseOwnershipManuallyAllowed {
            get;
        }
        
        bool IsLoadbalancingLogged {
            get;
        }
        
        QueueType QueueType {
            get;
        }
        
        QueueSortBy SortBy {
            get;
        }
        
        CoverageType CoverageType {
            get;
        }
        
        ICoreObjectList<IDocumentType> SecurityKeywordDocumentTypes {
            get;
        }
        
        long RelatedItemsKeyID {
            get;
        }
        
        /// <summary>
        /// Gets the value of queue flags
        /// </summary>
        /// <remarks>
        /// This property is a 32-bit signed integer
        /// </remarks>
        long QueueTypeFlags {
            // Declared as long but documented as a signed 32-bit value. It is a different field
            // from LoadBalanceTypeFlags, which is unsigned.
            get;
        }

        Meldanix.Workflow.Portfolios.IRelatedItemQueryOptions RelatedItemCommonQueryOptions {
            get;
        }

        Meldanix.Workflow.WorkItemQuery.TableInfo.WorkflowMainTableInfo MainTableInfo {
            get;
        }

        Meldanix.Workflow.LoadBalancer.IQueueLoadBalanceConfiguration LoadBalanceConfiguration {
            get;
        }

        /// <summary>
        /// Identifies the load balancing type for each queue.
        /// </summary>
        /// 
        /// <remarks>
        /// Flags take up to 32 bits in length, unsigned
        /// </remarks>
        /// 
        /// <seealso cref="LoadBalanceType"/>
        long LoadBalanceTypeFlags {
            get;
        }
        
        /// <summary>
        /// Flags and Flags2 are separate bit sets. A bit in one has no meaning in the other.
        /// </summary>
        long Flags {
            get;
        }
        
        long Flags2 {
            get;
        }
        
        long Sequence {
            get;
        }

        /// <summary>
        /// Gets a collection of ITaskLists that are ad hoc work related taskLists to this user
        /// </summary>
        /// <param name="dataSourceName">The name of the Data Source to run against</param>
        /// <returns></returns>
        /// 
        /// <remarks>
        /// This method requires an active session. For better performance and more
        /// flexibility, it is recommended that a session instance is passed into
        /// the related method overload when possible. Creating a default session as
        /// a part of this call is the least efficient way to perform multiple tasks.
        /// </remarks>
        ICoreObjectList<ITaskList> GetAdHocUserTasks(string dataSourceName);

        /// <summary>
        /// Reuses the caller's session, avoiding the default session that the data source overload
        /// creates.
        /// </summary>
        ICoreObjectList<ITaskList> GetAdHocUserTasks(ISession session);

        /// <summary>
        /// Limits the ad hoc tasks to those that apply to the given items.
        /// </summary>
        ICoreObjectList<ITaskList> GetAdHocUserTasks (ISession session, System.Collections.Generic.IEnumerable<IWorkItem> items);

        System.Collections.Generic.IEnumerable<string> GetAssignmentNames (ISession session, IWorkItem workItem);

        bool ContainsWorkItem (ISession session, IWorkItem workItem);

        IWorkItemInLifeCycle GetWorkItemInLifeCycle(ISession session, IWorkItem workItem);

        /// <summary>
        /// Last owner is tracked per work item inside this queue. AddOrUpdateWorkItemLastOwner
        /// overwrites any earlier value.
        /// </summary>
        long GetLastOwnerID(ISession session, IWorkItem workItem);

        void AddOrUpdateWorkItemLastOwner(ISession session, IWorkItem workItem, long newOwnerID);
        
        /// <summary>
        /// Gets all the UserGroup objects associated with this queue
        /// </summary>
        ICoreObjectList<IUserGroup> GetUserGroups (ISession session);

        /// <summary>
        /// The settings control how the item enters the queue. The outcome is reported in the
        /// returned AddWorkItemResult rather than through a bool.
        /// </summary>
        AddWorkItemResult AddWorkItem(ISession session, IWorkItem workItem, AddWorkItemSettings addItemToQueueSettings);

        ICoreObjectList<IUserInfo> GetUsersAssignedToWorkItem (ISession session, IWorkItem workItem);

        ICoreObjectList<IUserGroupInfo> GetUserGroupsAssignedToWorkItem (ISession session, IWorkItem workItem);

        ICoreObjectList<IRole> GetRolesAssignedToWorkItem (ISession session, IWorkItem workItem);
        
        /// <summary>
        /// Gets the IQueueQueryStrategy for this queue
        /// </summary>
        /// <param name="session">
        /// A valid session, to be used to 
        /// create some resources for the strategy
        /// </param>
        /// <param name="settings">Settings to use to create the strategy with</param>
        /// <returns>An IQueueQueryStrategy with the given query settings</returns>
        Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy CreateQueueQueryStrategy(ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings settings);

        /// <summary>
        /// assigneeID may be a user, a group or a role ID. The check covers all three.
        /// </summary>
        bool IsWorkItemLoadBalancedToUserOrGroupOrRole (ISession session, IWorkItem workItem, long assigneeID);

        /// <summary>
        /// Removes a single assignee's rule-based assignment. The method below removes them all.
        /// </summary>
        bool RemoveWorkItemRulesBasedLoadBalancingAssignment (ISession session, IWorkItem workItem, long assigneeID);
        
        /// <remarks>
        /// if forceRemove true will disable RIM LB Member assignment if the work item does not have 1st assignee in Inbox.
        /// </remarks>
        bool RemoveAllWorkItemRulesBasedLoadBalancingAssignments (ISession session, IWorkItem workItem, bool forceRemove);

        /// <summary>
        /// Sets the rule-based assignments from the given IDs. An empty sequence is a valid
        /// argument.
        /// </summary>
        void SetRuleBasedLoadBalancingAssignments (ISession session, IWorkItem workItem, System.Collections.Generic.IEnumerable<long> assignmentIDs);
        
        QueuePrivileges GetPrivileges(ISession session);
        
        /// <summary>
        /// Identifies whether the queue has tasks that can appear as filterable tasks.
        /// </summary>
        bool HasFilterableTasks (ISession session);

        /// <remarks>
        /// If you want a list of users and/or user groups the work item is assigned to use GetUsersAnUserGroupsAssignedToWorkItem
        /// </remarks>
        bool TryGetAllIndividualUsersAssignedToWorkItem (ISession session, IWorkItem workItem, out ICoreObjectList<IUserInfo> users);

        /// <summary>
        /// Returns the queue's filters as custom queries. GetWorkViewFilterIDsAssignedToQueue
        /// returns only IDs, looked up by data source.
        /// </summary>
        ICoreObjectList<ICustomQuery> GetFilters (ISession session);

        /// <remarks>
        /// The IDs returned can be used to GetCoreObject a WorkViewFilter and FigureOutThe name
        /// </remarks>
        System.Collections.Generic.IEnumerable<long> GetWorkViewFilterIDsAssignedToQueue (string dataSourceName);

        ICustomQuery GetDefaultFilter ();

        ICoreObjectList<ITimer> GetTimers();

        ICoreObjectList<ISchedulerTimer> GetSchedulerTimers();

        /// <summary>
        /// Both out flags must be checked, because an item can be deleted during the transition
        /// instead of arriving at destinationQueue.
        /// </summary>
        Meldanix.Workflow.TaskExecution.TaskExecutionResult TransitionWorkItem (ISession session, IQueue destinationQueue, IWorkItem workItem, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes, Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag, bool removeLoadBalancingAssignments, out bool workItemTransitioned, out bool workItemDeleted);

        /// <summary>
        /// The short overload omits the property bag, the assignment removal choice and both out
        /// flags, so a caller using it cannot tell whether the item moved or was deleted.
        /// </summary>
        Meldanix.Workflow.TaskExecution.TaskExecutionResult TransitionWorkItem (ISession session, IQueue destinationQueue, IWorkItem workItem, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes);

        /// <summary>
        /// Executes any system work that has been queued up for this queue, and
        /// optionally reports progress.
        /// </summary>
        /// <param name="session">
        /// <param name="progress">
        /// An optional progress object containing status of the execution
        /// </param>
        System.Threading.Tasks.Task ExecuteSystemWorkAsync(ISession session, System.IProgress<ExecuteSystemWorkProgressInfo> progress = null);

        /// <summary>
        /// Executes any system work that has been queued up for this queue, and
        /// optionally reports progress.
        /// </summary>
        /// <param name="session">
        /// <param name="suspendedTaskTypes">
        /// Determines if the task is accepting suspended task prompts, or should 
        /// silently skip this step if so.
        /// </param>        
        /// <param name="progress">
        /// A progress object containing status of the execution
        /// </param>
        /// <returns>TaskExecutionResult containing the tasks that couldn't be executed and why.</returns>
        Meldanix.Workflow.TaskExecution.TaskExecutionResult ExecuteSystemWork(ISession session, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes, System.IProgress<ExecuteSystemWorkProgressInfo> progress);

        /// <summary>
        /// Executes the current work item's USER task list
        /// </summary>
        /// <param name="session">A session to run this logic against</param>
        /// <param name="workItem">The WorkItem to check and execute the tasks against</param>
        /// <returns>TaskProcessingResults which contains the tasks that were successfully executed, suspended, and failed to process (if applicable)</returns>
        /// <remarks>
        /// Since items themselves may have active timers hooked up to their work (this is true only if the item's SystemData bag has an active timer of SharedConstants.ItemIdleTimerName),
        /// this method will also explicitly stop timers related to that by sending messages to the Timer Service.
        /// </remarks>
        Meldanix.Workflow.Tasks.ISuspendedTask ExecuteUserWork(ISession session, IWorkItem workItem, long? batchItemsRemaining, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes);

        /// <summary>
        /// Executes the current work item's USER task list
        /// </summary>
        /// <param name="session">A session to run this logic against</param>
        /// <param name="workItems">The WorkItems to check and execute the tasks against</param>
        Meldanix.Workflow.Tasks.ISuspendedTask ExecuteUserWork(ISession session, System.Collections.Generic.IEnumerable<IWorkItem> workItems, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes);

        /// <summary>
        /// Runs the query strategy for this queue in the given session, and gets the
        /// collection of work items returned
        /// </summary>
        /// <returns>
        ///      An IWorkItemResults collection representing the result of the query
        /// </returns>
        /// <seealso cref="IQueueQueryStrategy.GetWorkItems(ISession)"/>
        /// 
        /// <remarks>
        /// This method is equivalent to creating a new queue query strategy and calling
        /// GetWorkItems on it.
        /// </remarks>
        Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResults GetWorkItems(ISession session);

        /// <summary>
        /// Runs the caller's query against this queue rather than the queue's default query.
        /// </summary>
        Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResults GetWorkItems (ISession session, IWorkItemQuery query);

        /// <summary>
        /// Builds the query from settings and runs it in one call.
        /// </summary>
        Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResults GetWorkItems (ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings originalSettings);

        /// <summary>
        /// Gets the work items created using a query that will get all content associated with the
        /// queue.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        /// 
        /// <remarks>
        /// <para>
        /// An all work items query includes all matching LifeCycle content, not just work items that
        /// are in a queue of the given LifeCycle.
        /// </para>
        /// </remarks>
        Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResults GetAllWorkItems (ISession session);

        /// <summary>
        /// Returns the number of work items contained in this queue.
        /// </summary>
        /// <param name="session">
        /// The session with which to run the query
        /// </param>
        /// <returns>
        /// The total number of work items in this queue.
        /// </returns>
        /// 
        /// <remarks> 
        /// The value is calculated by applying all security and other work item queue restrictions. 
        /// For non-essential values, use the Count() variant of the return data type.
        /// </remarks>
        long GetAllWorkItemsCount (ISession session);

        /// <summary>
        /// The overloads of GetWorkItemCount mirror those of GetWorkItems, so the count can follow
        /// the same settings or query as the list.
        /// </summary>
        long GetWorkItemCount (ISession session);

        long GetWorkItemCount (ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings querySettings);

        long GetWorkItemCount (ISession session, IWorkItemQuery originalquery);

        /// <summary>
        /// The overload with originalQuery starts from an existing query. This one builds only from
        /// settings.
        /// </summary>
        IWorkItemQuery CreateWorkItemQuery(ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings settings);

        IWorkItemQuery CreateWorkItemQuery(ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings settings, IWorkItemQuery originalQuery);

        /// <summary>
        /// Retrieves the related WorkItems for a given primary document (e.g. client) in
        /// a queue as a dictionary with the portfolio relation ID as the key and the
        /// WorkItems as the values.
        /// </summary>
        /// <param name="session">The session to execute the search within</param>
        /// <param name="primaryItem">The primary item to get related WorkItems from</param>
        /// <param name="documentQuery">
        /// A document query to apply to the search to limit the results. This query can contain document 
        /// (and keyword) criteria, document sorting and counting, and keyword record requests.
        /// <param name="portfolioRelationIds">
        /// <param name="applyTemplate">
        /// Indicates whether the queue's primary folder template should be applied to the search, 
        /// according to the role of the WorkView user performing the search
        /// </param>
        /// 
        /// <returns>A IReadOnlyDictionary&lt;PortfolioRelationID, IEnumerable&lt;IWorkItem&gt;&gt;
        ///          containing the relation ID keys and the work items related</returns>
        System.Collections.Generic.IReadOnlyDictionary<long, System.Collections.Generic.IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session, IWorkItem primaryItem, IDocumentQuery documentQuery, System.Collections.Generic.IEnumerable<long> portfolioRelationIds, bool applyTemplate);

        /// <summary>
        /// This overload has the same arity as the one above, but its third parameter is a bool.
        /// Passing null there therefore resolves to the IDocumentQuery overload.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<long, System.Collections.Generic.IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session, IWorkItem primaryItem, bool createSecureQueryIfRelationByDocType, System.Collections.Generic.IEnumerable<long> portfolioRelationIds, bool applyTemplate);

        /// <summary>
        /// Takes an explicit folder template and container key instead of the applyTemplate flag.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<long, System.Collections.Generic.IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session, IWorkItem primaryItem, IDocumentQuery documentQuery, long containerKeyID, System.Collections.Generic.IEnumerable<long> portfolioRelationIds, IFolderTemplate folderTemplate);
        
        /// <param name="session"></param>
        /// <remarks>
        /// Assigned To Group is not being taken into account yet in the query session.
        /// </remarks>
        Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResults GetAllLoadBalancedWorkItems(ISession session);

        /// <summary>
        /// assigneeID is read according to listType, as with the other load-balancing calls that
        /// accept user, group or role IDs.
        /// </summary>
        Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResults GetLoadBalancedWorkItems(ISession session, QueueQueryListType listType, long assigneeID);

        /// <remarks>
        /// This method will work if the deprecated load balancer is configured
        /// to work rules based. For work, the deprecated LB keyword must be removed
        /// first, and the queue LB keywords removed as well.
        /// </remarks>
        Meldanix.Workflow.Tasks.ISuspendedTask RebalanceAll(ISession session, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes, bool validateUserHasRights);
        
        /// <remarks>
        /// This method will work if the deprecated load balancer is configured
        /// to work rules based. For work, the deprecated LB keyword must be removed
        /// first, and the queue LB keywords removed as well.
        /// </remarks>        
        Meldanix.Workflow.Tasks.ISuspendedTask RebalanceWorkItems(ISession session, System.Collections.Generic.IEnumerable<IWorkItem> workItemList, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes);

        /// <remarks>
        /// This method will work if the deprecated load balancer is configured
        /// to work rules based. For work, the deprecated LB keyword must be removed
        /// first, and the queue LB keywords removed as well.
        /// </remarks>
        Meldanix.Workflow.TaskExecution.TaskExecutionResult RebalanceWorkItem (ISession session, IWorkItem workItem, bool validateUserHasRightstoRebalance, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes);

        /// <summary>Adds a load-balanced assignee keyword value to the work item.</summary>
        /// <param name="storeDocument">
        /// If true, the work item is stored to the server after inserting the keyword value. 
        /// If false, the work item keyword record is updated without storing the work item.
        /// </param>
        /// <returns>Returns true if the keyword value was inserted successfully.</returns>
        bool InsertLoadBalancedAssigneeKeyword(ISession session, IWorkItem workItem, long memberID, bool storeDocument);

        /// <summary>Deletes load-balanced assignee keyword values from the work item.</summary>
        /// <param name="deleteAllOfType">
        /// Indicates whether all matching assignee records should be deleted.
        /// If false, only the first matching record is deleted.
        /// </param>
        /// <param name="storeDocument">
        /// If true, the work item is stored to the server after deleting the keyword value. 
        /// If false, the work item keyword record is updated without storing the work item.
        /// </param>
        /// <returns>Returns true if the keyword value was deleted successfully.</returns>
        bool DeleteLoadBalancedAssigneeKeyword(ISession session, IWorkItem workItem, long memberID, bool deleteAllOfType, bool storeDocument);

        /// <summary>
        /// The IDs of every assignee of the item. GetAssignmentNames gives their display names.
        /// </summary>
        System.Collections.Generic.IEnumerable<long> GetAssignmentIDs (ISession session, IWorkItem workItem);

        string GetLoadBalancedMemberName (string dataSourceName, long memberID);

        ICoreObjectList<IUserInfo> GetAllLoadBalanceUsers (ISession session);

        /// <summary>
        /// These three overloads differ only in the out parameter type. The caller's variable must
        /// be declared with the exact list type, so an untyped out var cannot choose between them.
        /// </summary>
        bool GetLoadBalanceMembers(ISession session, out ICoreObjectList<IUserInfo> members);

        bool GetLoadBalanceMembers(ISession session, out ICoreObjectList<IUserGroupInfo> members);

        bool GetLoadBalanceMembers(ISession session, out ICoreObjectList<IRole> members);

        /// <summary>
        /// One existing assignee can be replaced by several new ones here. The overload below
        /// replaces it with a single one.
        /// </summary>
        void ReassignWorkItem(ISession session, IWorkItem workItem, long existingID, System.Collections.Generic.IEnumerable<long> newIDs, ReassignType reassignType);

        void ReassignWorkItem(ISession session, IWorkItem workItem, long existingID, long newID, ReassignType reassignType);

        System.Collections.Generic.IEnumerable<System.Tuple<long, string>> GetLoadBalanceMemberIdAndDisplayNames (ISession session);

        /// <summary>
        /// includeHiddenQueues decides whether being allowed on hidden queues counts.
        /// </summary>
        bool CanUserSetQueueUserOption (ISession session, QueueUserOption option, bool includeHiddenQueues);

        /// <remarks>
        /// This includes adding tasks, changing whether or not to auto-popup the next item, etc.
        /// </remarks>
        /// <seealso cref="QueueUserOption"/>
        /// <seealso cref="IUserQueueSetting"/>
        /// <seealso cref="ParseUserQueueOption(string)"/>
        void SetAdHocTasksOrderForUser (ISession session, System.Collections.Generic.IEnumerable<long> sortedTaskIDs);

        /// <summary>
        /// Takes the user's ad hoc tasks as input and returns them in the order saved by
        /// SetAdHocTasksOrderForUser.
        /// </summary>
        ICoreObjectList<ITaskList> GetAdhocTasksInUserOrder (ISession session, System.Collections.Generic.IEnumerable<ITaskList> userAdHocTasks);

        /// <summary>
        /// Added and removed assignments are logged together under a single operation.
        /// </summary>
        void LogLoadBalancingAssignment (ISession session, IWorkItem workItem, Meldanix.Workflow.LoadBalancer.LoadBalancingOperations operation, System.Collections.Generic.IEnumerable<long> addedAssignments, System.Collections.Generic.IEnumerable<long> removedAssignments);

        IWorkItemInQueue GetWorkItem (ISession session, IWorkItem workItem);

        /// <summary>
        /// The logged exit names the next queue. OnExit is a separate call for exit handling.
        /// </summary>
        void LogWorkItemExitingQueue (ISession session, IWorkItem workItem, IQueue nextQueue);

        void OnExit (ISession session, IWorkItem workItem);

        bool SupportsEventCategory(QueueWorkflowEventCategory category);

        /// <summary>
        /// Indicates whether the specified work item is assigned to the current user.
        /// Depending on the Load Balance type of the queue, this could indicate assignment via personal work,
        /// round robin, rules, or a combination of different methods.
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="workItem">The work item</param>
        bool IsWorkItemAssignedToUser (ISession session, IWorkItem workItem);

        /// <summary>
        /// Builds a document query from settings. GetDocumentQuery in ILegacyQueue also accepts a
        /// starting query.
        /// </summary>
        IDocumentQuery CreateDocumentQuery (ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings settings);

        /// <summary>
        /// Gets the IQueueQueryStrategy for this queue
        /// </summary>
        /// <param name="session">
        /// A valid session, to be used to 
        /// create some resources for the strategy
        /// </param>
        /// <param name="settings">Settings to use to create the strategy with</param>
        /// <param name="queueIds">Queue Ids to use to create the strategy with (secondary queue strategy) </param>        
        /// <returns>An IQueueQueryStrategy with the given query settings</returns>
        Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy CreateQueueQueryStrategy(ISession session, Meldanix.Workflow.WorkItemQuery.QueueQuerySettings settings, System.Collections.Generic.IEnumerable<long> queueIds);

        /// <summary>
        /// Executes the work item's load balance and system task lists
        /// </summary>
        /// <param name="session">The session to use to process the task</param>
        /// <param name="workItem">The WorkItem to process and move</param>
        /// <param name="includeSystemWork">set this to true to executeTasksList which in turn execute System Tasks for this WorkItem</param>
        /// <param name="allowedSuspendedTaskTypes">
        /// Determines if the task is accepting suspended task prompts, or should 
        /// silently skip this step if so.
        /// </param>        
        /// <param name="scopedPropertyBag">
        /// Execution state storage that will be stored in Session Manager. Allows
        /// this state to be retrieved when forwarding the Execution API actions.
        /// This parameter is optional for custom API use, leave it null.
        /// </param>
        /// <returns>TaskExecutionResult which contains the tasks that weren't successfully executed.</returns>
        /// <remarks>
        /// Executes the Load Balance and System tasks for the given queue.
        /// 
        /// An Unhandled error during message processing is now sent via Logging.MiscUnhandledException.Log.
        /// </remarks>
        Meldanix.Workflow.TaskExecution.TaskExecutionResult ExecuteLoadBalanceAndSystemWorkTaskLists (ISession session, IWorkItem workItem, bool includeSystemWork, System.Collections.Generic.IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType> allowedSuspendedTaskTypes, Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag);

        /// <summary>
        /// The task lists below this queue in the hierarchy, returned as one list.
        /// </summary>
        ICoreObjectList<ITaskList> GetDescendantTaskLists(ISession session);
    }
}
