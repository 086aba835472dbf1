using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Logging;
using Meldanix.Unity.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity
{
    /// <summary>
    /// The settings an application is built from: credentials, configuration, caches, logging and
    /// the service client.
    /// </summary>
    internal interface IApplicationOptions
    {
        AuthenticationToken AuthenticationToken { get; }

        /// <summary>
        /// CanDisconnect reports whether this application may disconnect its session.
        /// </summary>
        bool CanDisconnect { get; }

        ConfigurationItemCollection ConfigurationItems { get; }

        ConnectionStringCollection ConnectionStrings { get; }

        bool EnableStaticCaching { get; }

        IdentitySettings IdentitySettings { get; }

        IProfileWriter LoggingWriter { get; }

        /// <summary>
        /// The private session cache and the public session and data-source caches are separate, so
        /// each has its own scope.
        /// </summary>
        Cache PrivateSessionCache { get; }

        Cache PublicDatasourceCache { get; }

        Cache PublicSessionCache { get; }

        IServiceClient ServiceClient { get; }

        SystemProperties SystemProperties { get; }

        TranslationSettings TranslationSettings { get; }
    }

    /// <summary>
    /// A batch as scripts see it. Lock, Transition and AddDocuments change the batch, while the
    /// properties only report its state.
    /// </summary>
    public interface IBatch
    {
        User CreatedBy { get; }

        DateTime EndDate { get; }

        long ID { get; }

        string Name { get; }

        DateTime StartDate { get; }

        /// <summary>
        /// Status is read through the public BatchStatus, whose values equal the internal batch
        /// codes.
        /// </summary>
        BatchStatus Status { get; }

        /// <summary>
        /// AddDocuments takes any sequence of documents, so a caller may pass a lazy enumeration.
        /// </summary>
        void AddDocuments(IEnumerable<Document> documents);

        /// <summary>
        /// Lock returns a BatchLock object that represents the lock on the batch.
        /// </summary>
        BatchLock Lock();

        /// <summary>
        /// Transition returns the status that results from the transition.
        /// </summary>
        BatchStatus Transition();
    }

    /// <summary>
    /// Lets a running operation be cancelled. It is IDisposable, so it should be released when the
    /// operation ends, for example with a using block.
    /// </summary>
    internal interface ICancelExecuteProxy : IDisposable
    {
        /// <summary>
        /// IsCanceled reports whether Cancel has been called.
        /// </summary>
        bool IsCanceled { get; }

        void Cancel();
    }

    /// <summary>
    /// Interface for client scripts
    /// </summary>
    /// <remarks>
    /// Implement this interface to run client scripts against Document objects.  Action triggered on
    /// the client against Document objects.  This would include actions like exporting, printing, mailing, and
    /// archiving.
    /// </remarks>
    public interface IClientScript : IUnityEvent
    {
        /// <summary>
        /// Called at the beginning of a batch
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnBeginBatch(Application app, ClientBatchEventArgs args);

        /// <summary>
        /// Called when transitioning into a waiting step or to an end step.
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnClientScriptExecute(Application app, ClientEventArgs args);

        /// <summary>
        /// Called at the end on a batch.
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">Data relevent to the event.</param>
        void OnEndBatch(Application app, ClientBatchEventArgs args);
    }

    /// <summary>
    /// Interface for client workflow script
    /// </summary>
    public interface IClientWorkflowScript : IUnityEvent
    {
        /// <summary>
        /// When client side workflow script is executed
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnClientWorkflowScriptExecute(Application app, Workflow.ClientWorkflowEventArgs args);
    }

    /// <summary>
    /// A single source for every service access object, so callers reach each service through this
    /// context.
    /// </summary>
    internal interface ICoreContext
    {
        IAdministrationServiceAccess AdministrationServiceAccess { get; }

        WorkView.Services.IApplicationServiceAccess ApplicationServiceAccess { get; }

        /// <summary>
        /// AuthenticationToken and ServiceClient have setters, unlike the other members, so the
        /// session and the connection can be replaced after the context is created.
        /// </summary>
        AuthenticationToken AuthenticationToken { get; set; }

        IBatchServiceAccess BatchServiceAccess { get; }

        WorkView.Services.IClassServiceAccess ClassServiceAccess { get; }

        Collaboration.Services.ICollaborationServiceAccess CollaborationServiceAccess { get; }

        ICoreServiceAccess CoreServiceAccess { get; }

        IDataProviderServiceAccess DataProviderServiceAccess { get; }

        WorkView.Services.IDataSetServiceAccess DataSetServiceAccess { get; }

        DigitalSignatures.Services.IDigitalSignaturesServiceAccess DigitalSignaturesServiceAccess { get; }

        DocumentComposition.Services.IDocumentCompositionServiceAccess DocumentCompositionServiceAccess { get; }

        IDocumentServiceAccess DocumentServiceAccess { get; }

        IEDMServiceAccess EDMServiceAccess { get; }

        EnterpriseIntegrationServer.Services.IEISWorkflowMessagingServiceAccess EISWorkflowMessagingServiceAccess { get; }

        IEnvelopeServiceAccess EnvelopeServiceAccess { get; }

        WorkView.Services.IFilterQueryServiceAccess FilterQueryServiceAccess { get; }

        IFolderServiceAccess FolderServiceAccess { get; }

        WorkView.Services.IFullTextServiceAccess FullTextServiceAccess { get; }

        IGatewayServiceAccess GatewayServiceAccess { get; }

        IHealthcareServiceAccess HealthcareServiceAccess { get; }

        IIndexingServiceAccess IndexingServiceAccess { get; }

        IKeysetServiceAccess KeysetServiceAccess { get; }

        WorkView.Services.IKeytypeMapServiceAccess KeytypeMapServiceAccess { get; }

        Workflow.Services.ILifeCycleServiceAccess LifeCycleServiceAccess { get; }

        ILogServiceAccess LogServiceAccess { get; }

        IMailServiceAccess MailServiceAccess { get; }

        Mobile.Services.IMobileServiceAccess MobileServiceAccess { get; }

        INoteServiceAccess NoteServiceAccess { get; }

        WorkView.Services.INotificationServiceAccess NotificationServiceAccess { get; }

        WorkView.Services.IObjectServiceAccess ObjectServiceAccess { get; }

        PhysicalRecords.Services.IPhysicalRecordsServiceAccess PhysicalRecordsServiceAccess { get; }

        IPrintServiceAccess PrintServiceAccess { get; }

        IProcessorBatchServiceAccess ProcessorBatchServiceAccess { get; }

        Workflow.Services.IPropBagServiceAccess PropBagServiceAccess { get; }

        Workflow.Services.IQueueServiceAccess QueueServiceAccess { get; }

        IRoleServiceAccess RoleServiceAccess { get; }

        IScanBatchServiceAccess ScanBatchServiceAccess { get; }

        IScanFormatServiceAccess ScanFormatServiceAccess { get; }

        IScanQueueServiceAccess ScanQueueServiceAccess { get; }

        /// <summary>
        /// Replacing ServiceClient changes the client used for every service call made through this
        /// context.
        /// </summary>
        IServiceClient ServiceClient { get; set; }

        ISessionServiceAccess SessionServiceAccess { get; }

        IStreamServiceAccess StreamServiceAccess { get; }

        Workflow.Services.ITaskListServiceAccess TaskListServiceAccess { get; }

        Workflow.Services.IApiTaskServiceAccess ApiTaskServiceAccess { get; }

        UnityForm.Services.IUnityFormServiceAccess UnityFormServiceAccess { get; }

        IUserGroupServiceAccess UserGroupServiceAccess { get; }

        IUserServiceAccess UserServiceAccess { get; }

        Workflow.Services.IWorkflowServiceAccess WorkflowServiceAccess { get; }

        WorkView.Services.IWorkViewServiceAccess WorkViewServiceAccess { get; }
    }

    /// <summary>
    /// Interface created for Add Modify Keywords Script.
    /// </summary>
    public interface IDocumentAddModifyKeywordsEventScript : IUnityEvent
    {
        /// <summary>
        /// Applies cross reference based changes.
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnItemExecute(Application app, DocumentAddModifyKeywordsEventArgs args);
    }

    /// <summary>
    /// Interface created for Cross Ref Script.
    /// </summary>
    public interface IDocumentCrossReferenceEventScript : IUnityEvent
    {
        /// <summary>
        /// Applies cross reference based changes.
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnItemExecute(Application app, DocumentCrossReferenceEventArgs args);

        /// <summary>
        /// Applies cross reference based changes for documents in an intermediate state
        /// </summary>
        /// <param name="app">OnBase Unity API Application object</param>
        /// <param name="args">Data relevent to the event</param>
        void OnUnindexedItemExecute(Application app, DocumentUnindexedCrossReferenceEventArgs args);
    }

    /// <summary>
    /// Interface created for IDocumentFileImportPostArchiveAsRevision events.
    /// </summary>
    public interface IDocumentFileImportPostArchiveAsRevisionEventScript : IUnityEvent
    {
        /// <summary>
        /// A method called when the IDocumentFileImportPostArchiveAsRevision event is executed

        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnItemExecute(Application app, DocumentFileImportPostArchiveAsRevisionEventArgs args);
    }

    /// <summary>
    /// Interface created for IDocumentFileImportPostArchive events.
    /// </summary>
    public interface IDocumentFileImportPostArchiveEventScript : IUnityEvent
    {
        /// <summary>
        /// A method called when the IDocumentFileImportPostArchive event is executed
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnItemExecute(Application app, DocumentFileImportPostArchiveEventArgs args);
    }

    /// <summary>
    /// Interface created for IDocumentFileImportPreArchive events.
    /// </summary>
    public interface IDocumentFileImportPreArchiveEventScript : IUnityEvent
    {
        /// <summary>
        /// A method called when the IDocumentFileImportPreArchive event is executed
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnItemExecute(Application app, DocumentFileImportPreArchiveEventArgs args);
    }

    /// <summary>
    /// Interface created for IDocumentReindexPostArchive events.
    /// </summary>
    public interface IDocumentReindexPostArchiveEventScript : IUnityEvent
    {
        /// <summary>
        /// A method called when the IDocumentReindexPostArchive event is executed

        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnItemExecute(Application app, DocumentReindexPostArchiveEventArgs args);
    }

    /// <summary>
    /// Interface created for IDocumentReindexPreArchive events.
    /// </summary>
    public interface IDocumentReindexPreArchiveEventScript : IUnityEvent
    {
        /// <summary>
        /// A method called when the IDocumentReindexPreArchive event is executed

        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnItemExecute(Application app, DocumentReindexPreArchiveEventArgs args);
    }

    /// <summary>
    /// Interface created for Unity Scrtips - Send to CreateNewDocument
    /// </summary>
    public interface IDocumentSendToCreateNewDocumentEventScript : IUnityEvent
    {
        /// <summary>
        /// Indicates a method called when SendToCreateNewDocument is executed
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnItemExecute(Application app, DocumentSendToCreateNewDocumentEventArgs args);

        /// <summary>
        /// Indicates a method called when SendToCreateNewDocument is executed
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnUnindexedItemExecute(Application app, DocumentUnindexedSendToCreateNewDocumentEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that fill a keyset from an external source. The host calls the method
    /// once per event and passes that event's data in args.
    /// </summary>
    public interface IExternalAutofillKeysetScript : IUnityEvent
    {
        void OnExternalAutofillKeysetScriptExecute(Application app, ExternalAutofillKeysetEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that supply keyword data set values from an external source, one call
    /// per event.
    /// </summary>
    public interface IExternalKeywordDataSetScript : IUnityEvent
    {
        void OnExternalKeywordDataSetScriptExecute(Application app, ExternalKeywordDataSetEventArgs args);
    }

    /// <summary>
    /// A list whose items can be found by numeric ID or by name, without knowing the item type.
    /// </summary>
    internal interface IGenericIndexedList
    {
        void Clear();

        /// <summary>
        /// Find returns object, so the caller must cast the result to the item type.
        /// </summary>
        object Find(long id);

        /// <summary>
        /// Searching by name is separate from searching by ID, because two items may share a name
        /// but not an ID.
        /// </summary>
        object Find(string name);
    }

    /// <summary>
    /// Interface for global client scripts
    /// </summary>
    public interface IGlobalClientScript : IUnityEvent
    {
        /// <summary>
        /// Run on the client when global client script is initiated
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnGlobalClientScriptExecute(Application app, GlobalClientEventArgs args);
    }

    /// <summary>
    /// Marks types that expose a numeric ID, so a list can index them by it.
    /// </summary>
    internal interface IIndexedByID
    {
        long ID { get; }
    }

    /// <summary>
    /// Marks types that expose a name, so a list can index them by it.
    /// </summary>
    internal interface IIndexedByName
    {
        string Name { get; }
    }

    /// <summary>
    /// A typed container with lookup by ID or by name. The TryGet methods return false instead of
    /// throwing when nothing is found.
    /// </summary>
    internal interface IItemsContainer<T>
    {
        void AddItem(T item);

        void AddList(IList<T> list);

        void Clear();

        /// <summary>
        /// RemoveItem returns whether an item was actually removed.
        /// </summary>
        bool RemoveItem(T item);

        /// <summary>
        /// The parameter is named Id here, but long ID elsewhere in this file.
        /// </summary>
        bool TryGetItem(long Id, out T item);

        bool TryGetItem(string name, out T item);

        /// <summary>
        /// TryGetList returns false when no list is available.
        /// </summary>
        bool TryGetList(out IList<T> list);
    }

    /// <summary>
    /// Marks objects that carry keyword records.
    /// </summary>
    internal interface IKeywordContainer
    {
        KeywordRecordList KeywordRecords { get; }
    }

    /// <summary>
    /// Marks objects that carry keyword record types rather than values.
    /// </summary>
    internal interface IKeywordTypeContainer
    {
        KeywordRecordTypeList KeywordRecordTypes { get; }
    }

    /// <summary>
    /// Implemented by scripts that run during barcode processing in a scan queue.
    /// </summary>
    public interface IScanQueueBarcodeProcessingEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueueBarcodeProcessingEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts for custom scan queue processing. The batch begin and end calls
    /// surround the per-item calls.
    /// </summary>
    public interface IScanQueueCustomProcessingScript : IUnityEvent
    {
        void OnBatchBegin(Application application, ScanQueueCustomProcessingBatchEventArgs args);

        void OnBatchEnd(Application application, ScanQueueCustomProcessingBatchEventArgs args);

        /// <summary>
        /// There are two OnItemExecute overloads, one for indexed and one for unindexed items, and
        /// each is chosen by the type of args.
        /// </summary>
        void OnItemExecute(Application application, ScanQueueCustomProcessingEventArgs args);

        /// <summary>
        /// This overload receives the unindexed item arguments.
        /// </summary>
        void OnItemExecute(Application application, ScanQueueCustomProcessingUnindexedEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run during ad hoc indexing in a scan queue.
    /// </summary>
    public interface IScanQueueIndexAdHocEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueueIndexAdHocEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run when a document is indexed into an existing one.
    /// </summary>
    public interface IScanQueueIndexDocumentIntoExistingEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueueIndexDocumentIntoExistingEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run when the document type changes during indexing.
    /// </summary>
    public interface IScanQueueIndexDocumentTypeChangeEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueueIndexDocumentTypeChangeEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run when a keyword field loses focus during indexing.
    /// </summary>
    public interface IScanQueueKeywordBlurEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueueKeywordBlurEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run when a keyword field gains focus during indexing.
    /// </summary>
    public interface IScanQueueKeywordFocusEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueueKeywordFocusEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run during point-and-shoot indexing.
    /// </summary>
    public interface IScanQueuePointAndShootIndexingEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueuePointAndShootIndexingEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run after indexing.
    /// </summary>
    public interface IScanQueuePostIndexEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueuePostIndexEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run after reindexing.
    /// </summary>
    public interface IScanQueuePostReindexEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueuePostReindexEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run after scanning. OnFullIndexExecute handles fully indexed
    /// items and OnPendingIndexExecute handles pending ones, each with its own argument type.
    /// </summary>
    public interface IScanQueuePostScanEventScript : IUnityEvent
    {
        void OnFullIndexExecute(Application app, ScanQueuePostScanFullIndexEventArgs args);

        void OnPendingIndexExecute(Application app, ScanQueuePostScanEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run after secondary indexing.
    /// </summary>
    public interface IScanQueuePostSecondaryIndexEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueuePostSecondaryIndexEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run after a sweep, split into full index and pending index calls
    /// in the same way as post-scan.
    /// </summary>
    public interface IScanQueuePostSweepEventScript : IUnityEvent
    {
        void OnFullIndexExecute(Application app, ScanQueuePostSweepFullIndexEventArgs args);

        void OnPendingIndexExecute(Application app, ScanQueuePostSweepEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run before indexing.
    /// </summary>
    public interface IScanQueuePreIndexEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueuePreIndexEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run before scanning.
    /// </summary>
    public interface IScanQueuePreScanEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueuePreScanEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that process the list of input files.
    /// </summary>
    public interface IScanQueueProcessInputFileListEventScript : IUnityEvent
    {
        void OnItemExecute(Application app, ScanQueueProcessInputFileListEventArgs args);
    }

    /// <summary>
    /// Implemented by scripts that run on a schedule and are called once each time they run.
    /// </summary>
    public interface ISchedulableScript : IUnityEvent
    {
        void OnExecute(Application app, SchedulableEventArgs args);
    }

    /// <summary>
    /// Marks event arguments that carry a status message.
    /// </summary>
    internal interface IStatusMessageEventArgs
    {
        StatusMessage StatusMessage { get; }
    }

    /// <summary>
    /// Optional settings used when storing a document. DocumentDate is nullable, so null means no
    /// date was given.
    /// </summary>
    internal interface IStoreDocumentOptionalProperties
    {
        string Comment { get; set; }

        /// <summary>
        /// DiskgroupID selects the disk group, given as a numeric ID.
        /// </summary>
        long DiskgroupID { get; set; }

        DateTime? DocumentDate { get; set; }

        /// <summary>
        /// ExpandKeysets controls whether keysets are expanded during storing.
        /// </summary>
        bool ExpandKeysets { get; set; }

        StoreDocumentOptions Options { get; set; }
    }

    /// <summary>
    /// Implemented by objects that collect changes, which take effect only when ApplyChanges is
    /// called.
    /// </summary>
    public interface IUnityModifier
    {
        void ApplyChanges();
    }

    /// <summary>
    /// An interface for creating Worlflow script triggered by the state of
    /// the workflow.
    /// </summary>
    public interface IWorkflowApprovalConditionScript : IUnityEvent
    {
        /// <summary>
        /// When a workflow script condition is evaluated.
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        /// <returns>
        /// A value determining if an action should move forward.
        /// </returns>
        /// <remarks>If the condition fails the avtion is cancelled.</remarks>
        bool Evaluate(Application app, WorkflowApprovalConditionArgs args);
    }

    /// <summary>
    /// An interface for finding role members in a workflow approval step
    /// </summary>
    public interface IWorkflowApprovalRoleMemberScript : IUnityEvent
    {
        /// <summary>
        /// An interface for finding role members in a workflow approval step
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">Relevent event arguments.</param>
        /// <returns>
        /// A collection of users.
        /// </returns>
        IEnumerable<User> GetApprovalRoleMembers(Application app, WorkflowApprovalArgs args);
    }

    /// <summary>
    /// An interface for creating triggered script events for workflow.
    /// </summary>
    public interface IWorkflowScript : IUnityEvent
    {
        /// <summary>
        /// When a workflow item is executed.
        /// </summary>
        /// <param name="app">An Application object.</param>
        /// <param name="args">The args relevent to the event.</param>
        void OnWorkflowScriptExecute(Application app, Workflow.WorkflowEventArgs args);
    }
}
