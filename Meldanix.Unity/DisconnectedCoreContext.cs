/*
 * Implements ICoreContext for an application with no connection. Reading any service-access
 * property throws a NotSupportedException built by CreateApplicationNotConnectedException. The
 * AuthenticationToken and ServiceClient getters return null, and their setters throw an
 * InvalidOperationException from CreateDisconnectedCoreContextException. The class holds no state,
 * so its behaviour does not depend on the order of calls. Every member is an explicit interface
 * implementation, so it can be reached only through an ICoreContext reference. Callers can test
 * the token or client for null, but any request for a service fails at once.
 */
using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Has no fields and no constructor logic, so each member's result depends only on which member
    /// is called, never on earlier calls or on the instance used.
    /// </summary>
    internal class DisconnectedCoreContext : ICoreContext
    {
        /// <summary>
        /// Each call builds a new exception, so each throw records the stack of the property that
        /// raised it. The message names no service, so the stack trace is what shows which accessor
        /// was read.
        /// </summary>
        static NotSupportedException CreateApplicationNotConnectedException()
        {
            return new NotSupportedException("Cannot make request when application is not connected.");
        }

        /// <summary>
        /// Only the AuthenticationToken and ServiceClient setters use this. The different exception
        /// type lets callers tell an attempt to change this context's state apart from a request
        /// for a service, which raises NotSupportedException.
        /// </summary>
        static InvalidOperationException CreateDisconnectedCoreContextException()
        {
            return new InvalidOperationException("CoreContext is disconnected.");
        }

        /// <summary>
        /// Reading the property throws and never returns null. Callers must therefore know the
        /// context is connected, or catch NotSupportedException, before touching this or any other
        /// service accessor below.
        /// </summary>
        Services.IAdministrationServiceAccess ICoreContext.AdministrationServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        /// <summary>
        /// Accessors whose interfaces come from other namespaces, such as WorkView here, behave
        /// exactly the same way. The namespace of the returned interface makes no difference to the
        /// outcome.
        /// </summary>
        WorkView.Services.IApplicationServiceAccess ICoreContext.ApplicationServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Meldanix.Types.AuthenticationToken ICoreContext.AuthenticationToken
        {
            // Returns null instead of throwing, so code that only reads the token can run on this
            // context. Any code that dereferences the token must check for null first.
            get
            {
                return null;
            }
            // Assigning a token throws, so credentials cannot be attached to this context. The
            // getter keeps returning null afterwards.
            set
            {
                throw CreateDisconnectedCoreContextException();
            }
        }

        Services.IBatchServiceAccess ICoreContext.BatchServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        WorkView.Services.IClassServiceAccess ICoreContext.ClassServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Collaboration.Services.ICollaborationServiceAccess ICoreContext.CollaborationServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.ICoreServiceAccess ICoreContext.CoreServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IDataProviderServiceAccess ICoreContext.DataProviderServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        WorkView.Services.IDataSetServiceAccess ICoreContext.DataSetServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        DigitalSignatures.Services.IDigitalSignaturesServiceAccess ICoreContext.DigitalSignaturesServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        DocumentComposition.Services.IDocumentCompositionServiceAccess ICoreContext.DocumentCompositionServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IDocumentServiceAccess ICoreContext.DocumentServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IEDMServiceAccess ICoreContext.EDMServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        EnterpriseIntegrationServer.Services.IEISWorkflowMessagingServiceAccess ICoreContext.EISWorkflowMessagingServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IEnvelopeServiceAccess ICoreContext.EnvelopeServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        WorkView.Services.IFilterQueryServiceAccess ICoreContext.FilterQueryServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IFolderServiceAccess ICoreContext.FolderServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        WorkView.Services.IFullTextServiceAccess ICoreContext.FullTextServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IGatewayServiceAccess ICoreContext.GatewayServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IHealthcareServiceAccess ICoreContext.HealthcareServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IIndexingServiceAccess ICoreContext.IndexingServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IKeysetServiceAccess ICoreContext.KeysetServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        WorkView.Services.IKeytypeMapServiceAccess ICoreContext.KeytypeMapServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Workflow.Services.ILifeCycleServiceAccess ICoreContext.LifeCycleServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        /// <summary>
        /// The log service gets no exemption. Reading it throws like the rest, so any logging
        /// routed through ICoreContext fails with NotSupportedException on this context.
        /// </summary>
        Services.ILogServiceAccess ICoreContext.LogServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IMailServiceAccess ICoreContext.MailServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Mobile.Services.IMobileServiceAccess ICoreContext.MobileServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.INoteServiceAccess ICoreContext.NoteServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        WorkView.Services.INotificationServiceAccess ICoreContext.NotificationServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        WorkView.Services.IObjectServiceAccess ICoreContext.ObjectServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        PhysicalRecords.Services.IPhysicalRecordsServiceAccess ICoreContext.PhysicalRecordsServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IPrintServiceAccess ICoreContext.PrintServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IProcessorBatchServiceAccess ICoreContext.ProcessorBatchServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Workflow.Services.IPropBagServiceAccess ICoreContext.PropBagServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Workflow.Services.IQueueServiceAccess ICoreContext.QueueServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IRoleServiceAccess ICoreContext.RoleServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IScanBatchServiceAccess ICoreContext.ScanBatchServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IScanFormatServiceAccess ICoreContext.ScanFormatServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IScanQueueServiceAccess ICoreContext.ScanQueueServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        /// <summary>
        /// Works like AuthenticationToken. The getter yields null, so callers can test for a client
        /// without an exception, and assigning one throws InvalidOperationException instead of
        /// storing it.
        /// </summary>
        Meldanix.Public.IServiceClient ICoreContext.ServiceClient
        {
            get
            {
                return null;
            }
            set
            {
                throw CreateDisconnectedCoreContextException();
            }
        }

        /// <summary>
        /// Session requests fail here as well, so even querying or ending a session through this
        /// context raises NotSupportedException.
        /// </summary>
        Services.ISessionServiceAccess ICoreContext.SessionServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IStreamServiceAccess ICoreContext.StreamServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Workflow.Services.ITaskListServiceAccess ICoreContext.TaskListServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Workflow.Services.IApiTaskServiceAccess ICoreContext.ApiTaskServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        UnityForm.Services.IUnityFormServiceAccess ICoreContext.UnityFormServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IUserGroupServiceAccess ICoreContext.UserGroupServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Services.IUserServiceAccess ICoreContext.UserServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        Workflow.Services.IWorkflowServiceAccess ICoreContext.WorkflowServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }

        /// <summary>
        /// This is the last accessor. Any new property added to ICoreContext needs an explicit
        /// implementation in this class too, or the class stops compiling.
        /// </summary>
        WorkView.Services.IWorkViewServiceAccess ICoreContext.WorkViewServiceAccess
        {
            get
            {
                throw CreateApplicationNotConnectedException();
            }
        }
    }
}
