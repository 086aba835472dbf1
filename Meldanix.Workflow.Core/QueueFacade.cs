/*
 * Bundles the queue-related providers, services, caches and data-access objects into one object,
 * so a caller can take them all through a single dependency. The container builds it as a
 * singleton exposed through IQueueFacade. The constructor checks each argument and stores it in a
 * read-only property. The queue data access, the queue provider and the approval queue
 * implementation provider are not constructor arguments: they are resolved from the service
 * provider on their first read and then reused. No member does work of its own; every property
 * returns a stored or lazily resolved instance.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Providers;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Registered as a singleton for IQueueFacade, so the one instance holds references to all its
    /// dependencies for the life of the container that built it.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("No value in unit testing facade as they only contain other DI'd interfaces")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IQueueFacade))]
    internal class QueueFacade : IQueueFacade
    {
        /// <summary>
        /// Kept only so the three lazy factories below can resolve their services after
        /// construction.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// These three wrappers defer resolving their services to the first read of the matching
        /// property. Those services therefore need not be resolvable, or built, when the facade
        /// itself is constructed.
        /// </summary>
        private readonly Lazy<IQueueDataAccess> _queueDataAccess;
        private readonly Lazy<IQueueProvider> _queueProvider;
        private readonly Lazy<IApprovalQueueImplProvider> _approvalQueueImplProvider;

        /// <summary>
        /// Every parameter except the service provider is stored as-is in a property of the same
        /// role. Adding a dependency means adding a parameter, a guard call, an assignment and a
        /// property.
        /// </summary>
        public QueueFacade(IServiceProvider serviceProvider,
            ILifeCycleProvider lifeCycleProvider,
            ITaskListProvider taskListProvider,
            ITimerProvider timerProvider,
            IPropertyBagProvider propertyBagProvider,
            ICustomQueryProvider customQueryProvider,
            ILocalizedConfigItemProvider localizedConfigItemProvider,
            IKeywordTypeProvider keywordTypeProvider,
            ICachedUserInfoProvider cachedUserInfoProvider,
            ICachedUserGroupInfoProvider cachedUserGroupInfoProvider,
            IRoleProvider roleProvider,
            Meldanix.Providers.IUserGroupProvider userGroupProvider,
            IDataSourceProvider dataSourceProvider,
            ISystemPropertiesProvider systemPropertiesProvider,
            IQueueService queueService,
            IFilterRuleService filterRuleService,
            ITimerDataAccess timerDataAccess,
            IDataSourceCache dataSourceCache,
            ISessionCache sessionCache,
            IQueueLoadBalanceService queueLoadBalanceService,
            IQueueLoadBalanceDataAccess queueLoadBalanceDataAccess,
            IWorkItemMetaService workItemMetaService,
            IWorkflowTraceProvider workflowTraceProvider,
            IPortfolioTypeProvider portfolioTypeProvider,
            ITransactionLogService transactionLog,
            IWorkflowLogService workflowLogService)
        {
            // Every argument, including the service provider, goes through the same guard, and all
            // checks come before any assignment below.
            Guard.VerifyArgumentNotNull(serviceProvider, "serviceProvider");
            Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");
            Guard.VerifyArgumentNotNull(taskListProvider, "taskListProvider");
            Guard.VerifyArgumentNotNull(timerProvider, "timerProvider");
            Guard.VerifyArgumentNotNull(propertyBagProvider, "propertyBagProvider");
            Guard.VerifyArgumentNotNull(customQueryProvider, "customQueryProvider");
            Guard.VerifyArgumentNotNull(localizedConfigItemProvider, "localizedConfigItemProvider");
            Guard.VerifyArgumentNotNull(keywordTypeProvider, "keywordTypeProvider");
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, "cachedUserInfoProvider");
            Guard.VerifyArgumentNotNull(cachedUserGroupInfoProvider, "cachedUserGroupInfoProvider");
            Guard.VerifyArgumentNotNull(roleProvider, "roleProvider");
            Guard.VerifyArgumentNotNull(userGroupProvider, "userGroupProvider");
            Guard.VerifyArgumentNotNull(dataSourceProvider, "dataSourceProvider");
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, "systemPropertiesProvider");
            Guard.VerifyArgumentNotNull(queueService, "queueService");
            Guard.VerifyArgumentNotNull(filterRuleService, "filterRuleService");
            Guard.VerifyArgumentNotNull(timerDataAccess, "timerDataAccess");
            Guard.VerifyArgumentNotNull(dataSourceCache, "dataSourceCache");
            Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");
            Guard.VerifyArgumentNotNull(queueLoadBalanceService, "queueLoadBalanceService");
            Guard.VerifyArgumentNotNull(queueLoadBalanceDataAccess, "queueLoadBalanceDataAccess");
            Guard.VerifyArgumentNotNull(workItemMetaService, "workItemMetaService");
            Guard.VerifyArgumentNotNull(workflowTraceProvider, "workflowTraceProvider");
            Guard.VerifyArgumentNotNull(portfolioTypeProvider, "portfolioTypeProvider");
            Guard.VerifyArgumentNotNull(transactionLog, "transactionLog");
            Guard.VerifyArgumentNotNull(workflowLogService, "workflowLogService");

            LifeCycleProvider = lifeCycleProvider;
            TaskListProvider = taskListProvider;
            TimerProvider = timerProvider;
            PropertyBagProvider = propertyBagProvider;
            CustomQueryProvider = customQueryProvider;
            LocalizedConfigItemProvider = localizedConfigItemProvider;
            KeywordTypeProvider = keywordTypeProvider;
            CachedUserInfoProvider = cachedUserInfoProvider;
            CachedUserGroupInfoProvider = cachedUserGroupInfoProvider;
            RoleProvider = roleProvider;
            UserGroupProvider = userGroupProvider;
            DataSourceProvider = dataSourceProvider;
            SystemPropertiesProvider = systemPropertiesProvider;
            QueueService = queueService;
            FilterRuleService = filterRuleService;
            TimerDataAccess = timerDataAccess;
            DataSourceCache = dataSourceCache;
            SessionCache = sessionCache;
            QueueLoadBalanceService = queueLoadBalanceService;
            QueueLoadBalanceDataAccess = queueLoadBalanceDataAccess;
            WorkItemMetaService = workItemMetaService;
            WorkflowTraceProvider = workflowTraceProvider;
            PortfolioTypeProvider = portfolioTypeProvider;
            TransactionLogService = transactionLog;
            WorkflowLogService = workflowLogService;

            // The three factories capture this field, and they only run on a later property read,
            // so it is always set before they use it.
            _serviceProvider = serviceProvider;
            // PublicationOnly lets several threads run the factory at once on first access; only
            // the first result is stored, and every caller then gets that instance. A factory
            // exception is not cached, so the next read tries again. GetRequiredService throws
            // when the service is not registered, so a missing registration surfaces on the first
            // read of the property, not at construction.
            _queueDataAccess = new Lazy<IQueueDataAccess>(
                () => _serviceProvider.GetRequiredService<IQueueDataAccess>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly);
            // Same deferred, publication-only resolution for the queue provider.
            _queueProvider = new Lazy<IQueueProvider>(
                () => _serviceProvider.GetRequiredService<IQueueProvider>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly);
            // Same deferred, publication-only resolution for the approval queue implementation
            // provider.
            _approvalQueueImplProvider = new Lazy<IApprovalQueueImplProvider>(
                () => _serviceProvider.GetRequiredService<IApprovalQueueImplProvider>(),
                System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Set once in the constructor; these get-only properties cannot be replaced afterwards.
        /// </summary>
        public ILifeCycleProvider LifeCycleProvider { get; }

        public ITaskListProvider TaskListProvider { get; }

        public ITimerProvider TimerProvider { get; }

        public IPropertyBagProvider PropertyBagProvider { get; }

        public ICustomQueryProvider CustomQueryProvider { get; }

        public ILocalizedConfigItemProvider LocalizedConfigItemProvider { get; }

        public IKeywordTypeProvider KeywordTypeProvider { get; }

        public ICachedUserInfoProvider CachedUserInfoProvider { get; }

        public ICachedUserGroupInfoProvider CachedUserGroupInfoProvider { get; }

        public IRoleProvider RoleProvider { get; }

        public Meldanix.Providers.IUserGroupProvider UserGroupProvider { get; }

        public IDataSourceProvider DataSourceProvider { get; }

        public ISystemPropertiesProvider SystemPropertiesProvider { get; }

        /// <summary>
        /// The first read resolves the service from the container; later reads return the same
        /// stored instance.
        /// </summary>
        public IApprovalQueueImplProvider ApprovalQueueImplProvider => _approvalQueueImplProvider.Value;

        public IQueueService QueueService { get; }

        public IQueueLoadBalanceService QueueLoadBalanceService { get; }

        public IFilterRuleService FilterRuleService { get; }

        /// <summary>
        /// Resolved on first read like ApprovalQueueImplProvider, then reused.
        /// </summary>
        public IQueueDataAccess QueueDataAccess => _queueDataAccess.Value;

        /// <summary>
        /// Resolved on first read like ApprovalQueueImplProvider, then reused.
        /// </summary>
        public IQueueProvider QueueProvider => _queueProvider.Value;

        public IQueueLoadBalanceDataAccess QueueLoadBalanceDataAccess { get; }

        public ITimerDataAccess TimerDataAccess { get; }

        public IDataSourceCache DataSourceCache { get; }

        public ISessionCache SessionCache { get; }

        public IWorkItemMetaService WorkItemMetaService { get; }

        public IWorkflowTraceProvider WorkflowTraceProvider { get; }

        public IPortfolioTypeProvider PortfolioTypeProvider { get; }

        public ITransactionLogService TransactionLogService { get; }

        public IWorkflowLogService WorkflowLogService { get; }
    }
}
