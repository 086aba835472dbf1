namespace Meldanix.Unity.Common.ScriptLookup
{
    /// <summary>
    /// Locations in terms of applications and other functional units where we look for DSS customizations.
    /// </summary>
    public enum LocationType : long
    {
        /// <summary>
        /// No location.
        /// </summary>
        None = -1,

        /// <summary>
        /// The location type is undetermined.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Document type.
        /// </summary>
        DocumentType = 1,

        /// <summary>
        /// Client.
        /// </summary>
        Client = 2,

        /// <summary>
        /// Scan queue.
        /// </summary>
        ScanQueue = 3,

        /// <summary>
        /// Barcode process.
        /// </summary>
        BarcodeProcess = 4,

        /// <summary>
        /// Barcode field.
        /// </summary>
        BarcodeField = 5,

        /// <summary>
        /// Component template.
        /// </summary>
        DocCompTemplate = 6,

        /// <summary>
        /// Workflow action.
        /// </summary>
        WorkflowAction = 7,

        /// <summary>
        /// Workflow lifecycle.
        /// </summary>
        WorkflowLifecycle = 8,

        /// <summary>
        /// Approval role.
        /// </summary>
        ApprovalRole = 9,

        /// <summary>
        /// Approval rule.
        /// </summary>
        ApprovalRule = 10,

        /// <summary>
        /// Rule variable.
        /// </summary>
        RuleVariable = 11,

        /// <summary>
        /// Workview application.
        /// </summary>
        WorkviewApplication = 12,

        /// <summary>
        /// Workview class.
        /// </summary>
        WorkviewClass = 13,

        /// <summary>
        /// Workview action.
        /// </summary>
        WorkviewAction = 14,

        /// <summary>
        /// Workview filter.
        /// </summary>
        WorkviewFilter = 15,

        /// <summary>
        /// Unity Form.
        /// </summary>
        UnityForm = 16,

        /// <summary>
        /// External autofill key set.
        /// </summary>
        ExternalAutofillKeyset = 17,

        /// <summary>
        /// External keyword dataset.
        /// </summary>
        ExternalKeywordDataset = 18,

        /// <summary>
        /// E-commerce store.
        /// </summary>
        ECommerceStore = 19,

        /// <summary>
        /// EIS operation.
        /// </summary>
        EISOperation = 20,

        /// <summary>
        /// Workflow rule.
        /// </summary>
        WorkflowRule = 21,

        /// <summary>
        /// Unity Form custom action.
        /// </summary>
        UnityFormCustomAction = 22,

        /// <summary>
        /// Unity Script.
        /// </summary>
        UnityScript = 23,

        /// <summary>
        /// Unity Library.
        /// </summary>
        UnityLibrary = 24,

        /// <summary>
        /// EIS Message broker project
        /// </summary>
        EISMessageBrokerProject = 25,

        /// <summary>
        /// EIS Message broker message type
        /// </summary>
        EISMessageBrokerMessageType = 26,

        /// <summary>
        /// Custom process
        /// </summary>
        CustomProcess = 27,

        /// <summary>
        /// Scheduler task
        /// </summary>
        SchedulerTask = 28,

        /// <summary>
        /// WorkflowQueue
        /// </summary>
        WorkflowQueue = 29,

        /// <summary>
        /// WorkflowTaskList
        /// </summary>
        WorkflowTaskList = 30,

        /// <summary>
        /// WorkflowTimer
        /// </summary>
        WorkflowTimer = 31,

        /// <summary>
        /// EIS Web service
        /// </summary>
        EISWebService = 32,

        /// <summary>
        /// EIS Web project
        /// </summary>
        EISWebProject = 33,
        Action = 34,
        Application = 35,
        ApprovalRolePage = 36,
        ApprovalRulePage = 37,
        Class = 38,
        DocumentTypeElement = 39,
        ECommerceStoreElement = 40,
        EISMessageBrokerMessageTypePage = 41,
        EISMessageBrokerProjectPage = 42,
        EISTweakScript = 43,
        Filter = 44,
        Form = 45,
        Lifecycle = 46,
        PrintTemplate = 47,
        Project = 48,
        Rule = 49,
        ScanBarCodeDefinitionPage = 50,
        ScanBarCodeDefinitionPage_Field = 51,
        ScanQueuePage = 52,
        ScanQueueProcessingStepPage = 53,
        Scheduler = 54,
        UserCommandPage = 55,
        WebProject = 56,
        WebService = 57,
        ExternalKeywordDataSet = ExternalKeywordDataset,
    }
}
