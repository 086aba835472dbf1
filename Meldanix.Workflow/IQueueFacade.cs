/*
 * Groups, as read-only properties, the providers, services, data-access objects and caches that
 * queue code needs, so that code can reach each dependency through one object instead of building
 * it. The interface declares getters only, so the implementing class decides which instance each
 * member returns and whether that instance is shared.
 */
using Meldanix.Providers;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.WAM.Providers;
namespace Meldanix.Workflow {
  /// <summary>
  /// Provides the ability to access a provider from within this queue.
  /// </summary>
  public interface IQueueFacade {
    ILifeCycleProvider LifeCycleProvider { get; }
    ITaskListProvider TaskListProvider { get; }
    ITimerProvider TimerProvider { get; }
    IPropertyBagProvider PropertyBagProvider { get; }
    ICustomQueryProvider CustomQueryProvider { get; }
    ILocalizedConfigItemProvider LocalizedConfigItemProvider { get; }
    IKeywordTypeProvider KeywordTypeProvider { get; }
    ICachedUserInfoProvider CachedUserInfoProvider { get; }
    ICachedUserGroupInfoProvider CachedUserGroupInfoProvider { get; }
    IRoleProvider RoleProvider { get; }
    /// <summary>
    /// The Meldanix.Providers qualification fixes which IUserGroupProvider this member returns,
    /// whatever else the imported namespaces declare.
    /// </summary>
    Meldanix.Providers.IUserGroupProvider UserGroupProvider { get; }
    IDataSourceProvider DataSourceProvider { get; }
    ISystemPropertiesProvider SystemPropertiesProvider { get; }
    IApprovalQueueImplProvider ApprovalQueueImplProvider { get; }
    IQueueService QueueService { get; }
    IQueueLoadBalanceService QueueLoadBalanceService { get; }
    IFilterRuleService FilterRuleService { get; }
    IWorkItemMetaService WorkItemMetaService { get; }
    ITransactionLogService TransactionLogService { get; }
    /// <summary>
    /// The data-access members sit beside the provider and service members, so a caller can reach
    /// both the lower and the higher level through the same facade.
    /// </summary>
    IQueueDataAccess QueueDataAccess { get; }
    IQueueProvider QueueProvider { get; }
    IQueueLoadBalanceDataAccess QueueLoadBalanceDataAccess { get; }
    ITimerDataAccess TimerDataAccess { get; }
    IDataSourceCache DataSourceCache { get; }
    ISessionCache SessionCache { get; }
    IWorkflowTraceProvider WorkflowTraceProvider { get; }
    IPortfolioTypeProvider PortfolioTypeProvider { get; }
    IWorkflowLogService WorkflowLogService { get; }
  }
}
