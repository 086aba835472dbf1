/*
 * Holds the one service client shared by the whole API and creates each service-access object the
 * first time it is requested through ICoreContext. The constructor builds a UnityServiceClient
 * from the application's translation settings and subscribes to its session-not-found event. Each
 * service-access property passes the owning Application and that shared client to the new object,
 * keeps it in a backing field and returns the same instance on later reads. As a result, all
 * service accesses share one client and one authentication token. When the client reports a lost
 * session, the handler detaches itself and closes the application's connection.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity
{
	/// <summary>
	/// This class is used to encapsulate all of the data objects that need to be shared between all of the public APIs accross the application.
	/// </summary>
	internal class CoreContext : ICoreContext
	{
		#region Private Members

		/// <summary>
		/// Backing fields for the service accesses. Each starts null, is filled on the first read
		/// of its property, and is not replaced afterwards by the shown code.
		/// </summary>
		private IAdministrationServiceAccess _administrationServiceAccess;
		/// <summary>
		/// Passed to the constructor of every service access and closed when the client reports
		/// that the session is gone.
		/// </summary>
		private readonly Application _application;
		private IApplicationServiceAccess _applicationServiceAccess;
		private IBatchServiceAccess _batchServiceAccess;
		private IClassServiceAccess _classServiceAccess;
		private Collaboration.Services.ICollaborationServiceAccess _collaborationServiceAccess;
		private ICoreServiceAccess _coreServiceAccess;
		private IDataProviderServiceAccess _dataProviderServiceAccess;
		private IDataSetServiceAccess _dataSetServiceAccess;
		private DigitalSignatures.Services.IDigitalSignaturesServiceAccess _digitalSignaturesServiceAccess;
		private DocumentComposition.Services.IDocumentCompositionServiceAccess _documentCompositionServiceAccess;
		private IDocumentServiceAccess _documentServiceAccess;
		private IEDMServiceAccess _edmServiceAccess;
		private EnterpriseIntegrationServer.Services.IEISWorkflowMessagingServiceAccess _eisWorkflowMessagingServiceAccess;
		private IEnvelopeServiceAccess _envelopeServiceAccess;
		private IFilterQueryServiceAccess _filterQueryServiceAccess;
		private IFolderServiceAccess _folderServiceAccess;
		private IFullTextServiceAccess _fullTextServiceAccess;
		private IGatewayServiceAccess _gatewayServiceAccess;
		private IHealthcareServiceAccess _healthcareServiceAccess;
		private IIndexingServiceAccess _indexingServiceAccess;
		private IKeysetServiceAccess _keysetServiceAccess;
		private IKeytypeMapServiceAccess _keytypeMapServiceAccess;
		private Workflow.Services.ILifeCycleServiceAccess _lifeCycleServiceAccess;
		private ILogServiceAccess _logServiceAccess;
		private IMailServiceAccess _mailServiceAccess;
		private Mobile.Services.IMobileServiceAccess _mobileServiceAccess;
		private INoteServiceAccess _noteServiceAccess;
		private Meldanix.Unity.WorkView.Services.INotificationServiceAccess _notificationServiceAccess;
		private IObjectServiceAccess _objectServiceAccess;
		private PhysicalRecords.Services.IPhysicalRecordsServiceAccess _physicalRecordsServiceAccess;
		private IPrintServiceAccess _printServiceAccess;
		private IProcessorBatchServiceAccess _processorBatchServiceAccess;
		private Workflow.Services.IPropBagServiceAccess _propBagServiceAccess;
		private Workflow.Services.IQueueServiceAccess _queueServiceAccess;
		private IRoleServiceAccess _roleServiceAccess;
		private IScanBatchServiceAccess _scanBatchServiceAccess;
		private IScanFormatServiceAccess _scanFormatServiceAccess;
		private IScanQueueServiceAccess _scanQueueServiceAccess;
		private ISessionServiceAccess _sessionServiceAccess;
		private IStreamServiceAccess _streamServiceAccess;
		private Workflow.Services.ITaskListServiceAccess _taskListServiceAccess;
		private Workflow.Services.IApiTaskServiceAccess _apiTaskServiceAccess;
		private UnityForm.Services.IUnityFormServiceAccess _unityFormServiceAccess;
		private IUserGroupServiceAccess _userGroupServiceAccess;
		private IUserServiceAccess _userServiceAccess;
		private Workflow.Services.IWorkflowServiceAccess _workflowServiceAccess;
		private Meldanix.Unity.WorkView.Services.IWorkViewServiceAccess _workViewServiceAccess;
		#endregion

		#region Interface Members

		/// <summary>
		/// Assigned once in the constructor; every service access created by this context receives
		/// this same instance.
		/// </summary>
		public UnityServiceClient ServiceClient { get; }

		/// <summary>
		/// The token lives on the shared client, not on this class. Reading tolerates a null client
		/// through the null-conditional operator and then returns null; writing assumes the client
		/// exists.
		/// </summary>
		public AuthenticationToken AuthenticationToken
		{
			get
			{
				return this.ServiceClient?.AuthenticationToken;
			}
			set
			{
				this.ServiceClient.AuthenticationToken = value;
			}
		}

		/// <summary>
		/// These two properties are public members of the class. The rest are explicit interface
		/// implementations and can be reached only through an ICoreContext reference.
		/// </summary>
		public IPrintServiceAccess PrintServiceAccess => this._printServiceAccess ?? (this._printServiceAccess = new PrintServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// Uses the same create-once pattern as PrintServiceAccess.
		/// </summary>
		public ISessionServiceAccess SessionServiceAccess => this._sessionServiceAccess ?? (this._sessionServiceAccess = new SessionServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// The ?? operator returns the stored instance when there is one. Otherwise the
		/// parenthesised assignment stores a new instance and yields it. Example: the first read
		/// finds null, creates and stores an AdministrationServiceAccess, and a second read returns
		/// that same object.
		/// </summary>
		IAdministrationServiceAccess ICoreContext.AdministrationServiceAccess => this._administrationServiceAccess ?? (this._administrationServiceAccess = new AdministrationServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// The fully qualified name selects the ApplicationServiceAccess implementation from
		/// WorkView.Services.MeldanixServices, not one from the namespaces imported at the top.
		/// </summary>
		IApplicationServiceAccess ICoreContext.ApplicationServiceAccess => this._applicationServiceAccess ?? (this._applicationServiceAccess = new WorkView.Services.MeldanixServices.ApplicationServiceAccess(this._application, this.ServiceClient));

		IBatchServiceAccess ICoreContext.BatchServiceAccess => this._batchServiceAccess ?? (this._batchServiceAccess = new BatchServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// Class, DataSet, FilterQuery, FullText, KeytypeMap and Object accesses are all
		/// constructed from the WorkView.Services.MeldanixServices namespace.
		/// </summary>
		IClassServiceAccess ICoreContext.ClassServiceAccess => this._classServiceAccess ?? (this._classServiceAccess = new WorkView.Services.MeldanixServices.ClassServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// Collaboration, digital signatures, document composition, EIS messaging, healthcare,
		/// mobile, physical records and UnityForm accesses are each built from their own
		/// namespace's MeldanixServices implementation. They are still created with the same
		/// application and client.
		/// </summary>
		Collaboration.Services.ICollaborationServiceAccess ICoreContext.CollaborationServiceAccess => this._collaborationServiceAccess ?? (this._collaborationServiceAccess = new Collaboration.Services.MeldanixServices.CollaborationServiceAccess(this._application, this.ServiceClient));

		ICoreServiceAccess ICoreContext.CoreServiceAccess => this._coreServiceAccess ?? (this._coreServiceAccess = new CoreServiceAccess(this._application, this.ServiceClient));

		IDataProviderServiceAccess ICoreContext.DataProviderServiceAccess => this._dataProviderServiceAccess ?? (this._dataProviderServiceAccess = new DataProviderServiceAccess(this._application, this.ServiceClient));

		IDataSetServiceAccess ICoreContext.DataSetServiceAccess => this._dataSetServiceAccess ?? (this._dataSetServiceAccess = new WorkView.Services.MeldanixServices.DataSetServiceAccess(this._application, this.ServiceClient));

		DigitalSignatures.Services.IDigitalSignaturesServiceAccess ICoreContext.DigitalSignaturesServiceAccess => this._digitalSignaturesServiceAccess ?? (this._digitalSignaturesServiceAccess = new DigitalSignatures.Services.MeldanixServices.DigitalSignaturesServiceAccess(this._application, this.ServiceClient));

		DocumentComposition.Services.IDocumentCompositionServiceAccess ICoreContext.DocumentCompositionServiceAccess => this._documentCompositionServiceAccess ?? (this._documentCompositionServiceAccess = new DocumentComposition.Services.MeldanixServices.DocumentCompositionServiceAccess(this._application, this.ServiceClient));

		IDocumentServiceAccess ICoreContext.DocumentServiceAccess => this._documentServiceAccess ?? (this._documentServiceAccess = new DocumentServiceAccess(this._application, this.ServiceClient));

		IEDMServiceAccess ICoreContext.EDMServiceAccess => this._edmServiceAccess ?? (this._edmServiceAccess = new EDMServiceAccess(this._application, this.ServiceClient));

		EnterpriseIntegrationServer.Services.IEISWorkflowMessagingServiceAccess ICoreContext.EISWorkflowMessagingServiceAccess => this._eisWorkflowMessagingServiceAccess ?? (this._eisWorkflowMessagingServiceAccess = new EnterpriseIntegrationServer.Services.MeldanixServices.EISWorkflowMessagingServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// The interface comes from the imported namespaces, while the implementation is named
		/// through Services.MeldanixServices.
		/// </summary>
		IEnvelopeServiceAccess ICoreContext.EnvelopeServiceAccess => this._envelopeServiceAccess ?? (this._envelopeServiceAccess = new Services.MeldanixServices.EnvelopeServiceAccess(this._application, this.ServiceClient));

		IFilterQueryServiceAccess ICoreContext.FilterQueryServiceAccess => this._filterQueryServiceAccess ?? (this._filterQueryServiceAccess = new WorkView.Services.MeldanixServices.FilterQueryServiceAccess(this._application, this.ServiceClient));

		IFolderServiceAccess ICoreContext.FolderServiceAccess => this._folderServiceAccess ?? (this._folderServiceAccess = new FolderServiceAccess(this._application, this.ServiceClient));

		IFullTextServiceAccess ICoreContext.FullTextServiceAccess => this._fullTextServiceAccess ?? (this._fullTextServiceAccess = new WorkView.Services.MeldanixServices.FullTextServiceAccess(this._application, this.ServiceClient));

		IGatewayServiceAccess ICoreContext.GatewayServiceAccess => this._gatewayServiceAccess ?? (this._gatewayServiceAccess = new GatewayServiceAccess(this._application, this.ServiceClient));

		IHealthcareServiceAccess ICoreContext.HealthcareServiceAccess => this._healthcareServiceAccess ?? (this._healthcareServiceAccess = new Healthcare.Services.MeldanixServices.HealthcareServiceAccess(this._application, this.ServiceClient));

		IIndexingServiceAccess ICoreContext.IndexingServiceAccess => this._indexingServiceAccess ?? (this._indexingServiceAccess = new IndexingServiceAccess(this._application, this.ServiceClient));

		IKeysetServiceAccess ICoreContext.KeysetServiceAccess => this._keysetServiceAccess ?? (this._keysetServiceAccess = new KeysetServiceAccess(this._application, this.ServiceClient));

		IKeytypeMapServiceAccess ICoreContext.KeytypeMapServiceAccess => this._keytypeMapServiceAccess ?? (this._keytypeMapServiceAccess = new WorkView.Services.MeldanixServices.KeytypeMapServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// Life cycle, property bag, queue, task list, API task and workflow accesses all come from
		/// Workflow.Services.MeldanixServices.
		/// </summary>
		Workflow.Services.ILifeCycleServiceAccess ICoreContext.LifeCycleServiceAccess => this._lifeCycleServiceAccess ?? (this._lifeCycleServiceAccess = new Workflow.Services.MeldanixServices.LifeCycleServiceAccess(this._application, this.ServiceClient));

		ILogServiceAccess ICoreContext.LogServiceAccess => this._logServiceAccess ?? (this._logServiceAccess = new LogServiceAccess(this._application, this.ServiceClient));

		IMailServiceAccess ICoreContext.MailServiceAccess => this._mailServiceAccess ?? (this._mailServiceAccess = new MailServiceAccess(this._application, this.ServiceClient));

		Mobile.Services.IMobileServiceAccess ICoreContext.MobileServiceAccess => this._mobileServiceAccess ?? (this._mobileServiceAccess = new Mobile.Services.MeldanixServices.MobileServiceAccess(this._application, this.ServiceClient));

		INoteServiceAccess ICoreContext.NoteServiceAccess => this._noteServiceAccess ?? (this._noteServiceAccess = new NoteServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// Written as an assignment of the existing value or a new instance, so it writes the field
		/// on every read. It still creates only one instance and returns it on later reads.
		/// </summary>
		Meldanix.Unity.WorkView.Services.INotificationServiceAccess ICoreContext.NotificationServiceAccess => this._notificationServiceAccess = (this._notificationServiceAccess ?? new Meldanix.Unity.WorkView.Services.MeldanixServices.NotificationServiceAccess(this._application, this.ServiceClient));

		IObjectServiceAccess ICoreContext.ObjectServiceAccess => this._objectServiceAccess ?? (this._objectServiceAccess = new WorkView.Services.MeldanixServices.ObjectServiceAccess(this._application, this.ServiceClient));

		PhysicalRecords.Services.IPhysicalRecordsServiceAccess ICoreContext.PhysicalRecordsServiceAccess => this._physicalRecordsServiceAccess ?? (this._physicalRecordsServiceAccess = new PhysicalRecords.Services.MeldanixServices.PhysicalRecordsServiceAccess(this._application, this.ServiceClient));

		IProcessorBatchServiceAccess ICoreContext.ProcessorBatchServiceAccess => this._processorBatchServiceAccess ?? (this._processorBatchServiceAccess = new ProcessorBatchServiceAccess(this._application, this.ServiceClient));

		Workflow.Services.IPropBagServiceAccess ICoreContext.PropBagServiceAccess => this._propBagServiceAccess ?? (this._propBagServiceAccess = new Workflow.Services.MeldanixServices.PropBagServiceAccess(this._application, this.ServiceClient));

		Workflow.Services.IQueueServiceAccess ICoreContext.QueueServiceAccess => this._queueServiceAccess ?? (this._queueServiceAccess = new Workflow.Services.MeldanixServices.QueueServiceAccess(this._application, this.ServiceClient));

		IRoleServiceAccess ICoreContext.RoleServiceAccess => this._roleServiceAccess ?? (this._roleServiceAccess = new RoleServiceAccess(this._application, this.ServiceClient));

		IScanBatchServiceAccess ICoreContext.ScanBatchServiceAccess => this._scanBatchServiceAccess ?? (this._scanBatchServiceAccess = new ScanBatchServiceAccess(this._application, this.ServiceClient));

		IScanFormatServiceAccess ICoreContext.ScanFormatServiceAccess => this._scanFormatServiceAccess ?? (this._scanFormatServiceAccess = new ScanFormatServiceAccess(this._application, this.ServiceClient));

		IScanQueueServiceAccess ICoreContext.ScanQueueServiceAccess => this._scanQueueServiceAccess ?? (this._scanQueueServiceAccess = new ScanQueueServiceAccess(this._application, this.ServiceClient));

		/// <summary>
		/// Exposes the inner client held by the UnityServiceClient. Inside this class,
		/// this.ServiceClient always means the UnityServiceClient property; this member is reached
		/// only through ICoreContext.
		/// </summary>
		Meldanix.Public.IServiceClient ICoreContext.ServiceClient
		{
			get
			{
				// Returns null when the UnityServiceClient is null, while the setter below writes
				// straight through to it.
				return this.ServiceClient?.ServiceClient;
			}
			set
			{
				this.ServiceClient.ServiceClient = value;
			}
		}

		/// <summary>
		/// Written with a full getter body but follows the same create-once, reuse-afterwards
		/// pattern as the expression-bodied properties.
		/// </summary>
		IStreamServiceAccess ICoreContext.StreamServiceAccess
		{
			get
			{
				return this._streamServiceAccess ?? (this._streamServiceAccess = new StreamServiceAccess(this._application, this.ServiceClient));
			}
		}

		Workflow.Services.ITaskListServiceAccess ICoreContext.TaskListServiceAccess => this._taskListServiceAccess ?? (this._taskListServiceAccess = new Workflow.Services.MeldanixServices.TaskListServiceAccess(this._application, this.ServiceClient));

		Workflow.Services.IApiTaskServiceAccess ICoreContext.ApiTaskServiceAccess => this._apiTaskServiceAccess ?? (this._apiTaskServiceAccess = new Workflow.Services.MeldanixServices.ApiTaskServiceAccess(this._application, this.ServiceClient));

		UnityForm.Services.IUnityFormServiceAccess ICoreContext.UnityFormServiceAccess => this._unityFormServiceAccess ?? (this._unityFormServiceAccess = new UnityForm.Services.MeldanixServices.UnityFormServiceAccess(this._application, this.ServiceClient));

		IUserGroupServiceAccess ICoreContext.UserGroupServiceAccess => this._userGroupServiceAccess ?? (this._userGroupServiceAccess = new UserGroupServiceAccess(this._application, this.ServiceClient));

		IUserServiceAccess ICoreContext.UserServiceAccess => this._userServiceAccess ?? (this._userServiceAccess = new UserServiceAccess(this._application, this.ServiceClient));

		Workflow.Services.IWorkflowServiceAccess ICoreContext.WorkflowServiceAccess => this._workflowServiceAccess ?? (this._workflowServiceAccess = new Workflow.Services.MeldanixServices.WorkflowServiceAccess(this._application, this.ServiceClient));

		Meldanix.Unity.WorkView.Services.IWorkViewServiceAccess ICoreContext.WorkViewServiceAccess => this._workViewServiceAccess ?? (this._workViewServiceAccess = new Meldanix.Unity.WorkView.Services.MeldanixServices.WorkViewServiceAccess(this._application, this.ServiceClient));
		#endregion

		#region Constructors

		/// <summary>
		/// The application must be usable here, because its TranslationSettings are read at once to
		/// build the client. The client has to exist before the handler is attached to it.
		/// </summary>
		public CoreContext(Application application)
		{
			this._application = application;
			this.ServiceClient = new UnityServiceClient(this._application.TranslationSettings);
			// Links the client's lost-session signal to closing the whole application connection.
			this.ServiceClient.SessionNotFoundHandler += this.ServiceClientSessionNotFoundHandler;
		}
		#endregion

		#region Event Handlers 

		/// <summary>
		/// Runs when the service client raises its session-not-found event.
		/// </summary>
		private void ServiceClientSessionNotFoundHandler(object sender, EventArgs e)
		{
			// Detaching first means any further session-not-found events from this client do not
			// call CloseConnection again.
			this.ServiceClient.SessionNotFoundHandler -= this.ServiceClientSessionNotFoundHandler;
			// Closes the connection of the owning application; the service-access objects already
			// cached here are kept.
			this._application.CloseConnection();
		}
		#endregion
	}
}
