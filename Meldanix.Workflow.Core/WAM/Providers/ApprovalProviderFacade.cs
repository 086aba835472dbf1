/*
 * Groups the services used for approval handling behind one object registered as a singleton for
 * IApprovalProviderFacade. The constructor takes fifteen services plus the container, checks each,
 * and exposes each service through a get-only property that returns it unchanged. The approvals
 * data access and the workflow approval service are not constructor parameters; they come from the
 * stored container on first read of their properties. Callers read whichever properties they need,
 * in any order, and construction has no side effects beyond storing references.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Providers;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Notifications;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WAM.Services;

namespace Meldanix.Workflow.Core.WAM.Providers
{
    /// <summary>
    /// Bundles the services that approval handling needs, so that consumers take one dependency
    /// instead of many.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("No value in unit testing facade as they only contain other DI'd interfaces")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IApprovalProviderFacade))]
    internal class ApprovalProviderFacade : IApprovalProviderFacade
    {
        /// <summary>
        /// The service provider is kept only to resolve the two lazily created services below.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Holds no instance until ApprovalsDataAccess is first read; after a successful read the
        /// same instance is returned for the rest of this object's life.
        /// </summary>
        private readonly Lazy<IApprovalsDataAccess> _approvalsDataAccess;
        /// <summary>
        /// Works the same way as the field above, but is read through WorkflowApprovalService.
        /// </summary>
        private readonly Lazy<IWorkflowApprovalService> _workflowApprovalService;

        /// <summary>
        /// Each parameter except the service provider maps to one get-only property of the same
        /// name, so adding a service means adding a parameter, a guard, an assignment and a
        /// property together.
        /// </summary>
        public ApprovalProviderFacade(
            IServiceProvider serviceProvider,
            IApprovalRoleProvider approvalRoleProvider,
            IKeywordTypeProvider keywordTypeProvider,
            Meldanix.Providers.IDocumentTypeProvider documentTypeProvider,
            Meldanix.Providers.IUserGroupProvider userGroupProvider,
            ICachedUserInfoProvider cachedUserInfoProvider,
            IPropertyBagProvider propertyBagProvider,
            IApprovalAuditLogService approvalAuditLogService,
            IApprovalProcessProvider approvalProcessProvider,
            IUserInfoProvider userInfoProvider,
            IWorkflowNotifierProvider workflowNotifierProvider,
            IDataSourceProvider dataSourceProvider,
            ITextFormatterProvider textFormatterProvider,
            IWorkItemMetaService workItemMetaService,
            IQueueProvider queueProvider,
            IDatabaseUtils databaseUtils)
        {
            // All sixteen arguments are checked before the first assignment below, so a failing
            // check happens before any field is set.
            Shared.Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            Shared.Guard.VerifyArgumentNotNull(approvalRoleProvider, nameof(approvalRoleProvider));
            Shared.Guard.VerifyArgumentNotNull(keywordTypeProvider, nameof(keywordTypeProvider));
            Shared.Guard.VerifyArgumentNotNull(documentTypeProvider, nameof(documentTypeProvider));
            Shared.Guard.VerifyArgumentNotNull(userGroupProvider, nameof(userGroupProvider));
            Shared.Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));
            Shared.Guard.VerifyArgumentNotNull(propertyBagProvider, nameof(propertyBagProvider));
            Shared.Guard.VerifyArgumentNotNull(approvalAuditLogService, nameof(approvalAuditLogService));
            Shared.Guard.VerifyArgumentNotNull(approvalProcessProvider, nameof(approvalProcessProvider));
            Shared.Guard.VerifyArgumentNotNull(userInfoProvider, nameof(userInfoProvider));
            Shared.Guard.VerifyArgumentNotNull(workflowNotifierProvider, nameof(workflowNotifierProvider));
            Shared.Guard.VerifyArgumentNotNull(dataSourceProvider, nameof(dataSourceProvider));
            Shared.Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));
            Shared.Guard.VerifyArgumentNotNull(workItemMetaService, nameof(workItemMetaService));
            Shared.Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Shared.Guard.VerifyArgumentNotNull(databaseUtils, nameof(databaseUtils));

            // The Lazy factories read this field, not the parameter, when they first run, so it
            // must be set for either lazy property to work.
            _serviceProvider = serviceProvider;
            ApprovalRoleProvider = approvalRoleProvider;
            KeywordTypeProvider = keywordTypeProvider;
            DocumentTypeProvider = documentTypeProvider;
            UserGroupProvider = userGroupProvider;
            CachedUserInfoProvider = cachedUserInfoProvider;
            PropertyBagProvider = propertyBagProvider;
            ApprovalAuditLogService = approvalAuditLogService;
            ApprovalProcessProvider = approvalProcessProvider;
            UserInfoProvider = userInfoProvider;
            WorkflowNotifierProvider = workflowNotifierProvider;
            DataSourceProvider = dataSourceProvider;
            TextFormatterProvider = textFormatterProvider;
            WorkItemMetaService = workItemMetaService;
            QueueProvider = queueProvider;
            DatabaseUtils = databaseUtils;

            // These two are resolved on first use instead of being injected, which keeps them out
            // of construction. PublicationOnly lets racing threads each run the factory and keeps
            // the first result, and an exception is not cached, so a failed resolve is tried again
            // on the next access.
            _approvalsDataAccess = new Lazy<IApprovalsDataAccess>(() => _serviceProvider.GetRequiredService<IApprovalsDataAccess>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
            _workflowApprovalService = new Lazy<IWorkflowApprovalService>(() => _serviceProvider.GetRequiredService<IWorkflowApprovalService>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Like the other auto properties here, it has only a getter, so the value stored by the
        /// constructor cannot change afterwards.
        /// </summary>
        public IApprovalRoleProvider ApprovalRoleProvider
        {
            get;
        }

        public IKeywordTypeProvider KeywordTypeProvider
        {
            get;
        }

        public Meldanix.Providers.IDocumentTypeProvider DocumentTypeProvider
        {
            get;
        }

        public Meldanix.Providers.IUserGroupProvider UserGroupProvider
        {
            get;
        }

        public ICachedUserInfoProvider CachedUserInfoProvider
        {
            get;
        }

        public IPropertyBagProvider PropertyBagProvider
        {
            get;
        }

        /// <summary>
        /// The first access resolves the service from the container, and any resolve failure
        /// surfaces here.
        /// </summary>
        public IWorkflowApprovalService WorkflowApprovalService
        {
            get
            {
                // If two threads read this at the same time, both may ask the container for the
                // service, but both get back the one instance that was published first and the
                // other is dropped.
                return _workflowApprovalService.Value;
            }
        }

        /// <summary>
        /// Resolved on first read in the same way as WorkflowApprovalService, so a missing
        /// registration shows up when this is read, not when the facade is built.
        /// </summary>
        public IApprovalsDataAccess ApprovalsDataAccess
        {
            get
            {
                return _approvalsDataAccess.Value;
            }
        }

        /// <summary>
        /// From here to the end, each property hands back the constructor argument it was given and
        /// does no work when read.
        /// </summary>
        public IApprovalAuditLogService ApprovalAuditLogService
        {
            get;
        }

        public IApprovalProcessProvider ApprovalProcessProvider
        {
            get;
        }

        public IUserInfoProvider UserInfoProvider
        {
            get;
        }

        public IWorkflowNotifierProvider WorkflowNotifierProvider
        {
            get;
        }

        public IDataSourceProvider DataSourceProvider
        {
            get;
        }

        public ITextFormatterProvider TextFormatterProvider
        {
            get;
        }

        public IWorkItemMetaService WorkItemMetaService
        {
            get;
        }

        public IQueueProvider QueueProvider
        {
            get;
        }

        /// <summary>
        /// The last of these properties; its value is the databaseUtils argument that passed the
        /// guard in the constructor.
        /// </summary>
        public IDatabaseUtils DatabaseUtils
        {
            get;
        }
    }
}
