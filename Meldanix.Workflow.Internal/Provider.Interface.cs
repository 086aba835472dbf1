/*
 * Declares workflow cache and legacy execution contracts. IDataSourceCache serves configuration
 * objects per data source name, such as life cycles, queues, task lists, actions, rules, timers
 * and portfolios. It also has paired try-get and store members for action, rule and task
 * configurations. ILegacyWorkflow and ILegacyWorkflowTaskListExecute expose legacy keyword
 * creation, task list execution and suspended task resumption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Web;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core.Unity;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Internal.CallWCFService;
using Meldanix.Workflow.Internal.CallWebService;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Notifications;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Internal
{
    public interface ILegacyWorkflow
    {
        /// <summary>
        /// keyValue is untyped, so the method must turn any property value object into a keyword of
        /// keyType.
        /// </summary>
        IKeyword WFUtility_CreateKeywordFromWFPropertyObjectValue(ISession session, IWorkflowTrace trace, IKeywordType keyType, object keyValue);
        /// <summary>
        /// Returns an ISuspendedTask rather than void, so the caller gets a suspended task back
        /// from resuming one.
        /// </summary>
        ISuspendedTask SuspendedTask_Resume(ISuspendedTask suspTask);
    }

    internal interface ILegacyWorkflowTaskListExecute
    {
        /// <summary>
        /// allowedSuspendedTaskTypes lists the suspended task types the caller accepts from this
        /// run; the result is an ISuspendedTask.
        /// </summary>
        ISuspendedTask TaskList_Execute(ISession session, ITaskList taskList, IQueue queue, IEnumerable<IWorkItem> items, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes);
    }

    /// <summary>
    /// Every member takes the data source name as an argument, so all lookups here are per data
    /// source rather than per session.
    /// </summary>
    public interface IDataSourceCache
    {
        ICoreObjectList<ILifeCycle> GetLifeCycles(string dataSourceName);
        ICoreObjectList<IQueue> GetQueues(string dataSourceName);
        ICoreObjectList<ITaskList> GetTaskLists(string dataSourceName);
        ICoreObjectList<IUserForm> GetUserForms(string dataSourceName);
        ICoreObjectList<IEvent> GetEvents(string dataSourceName);
        /// <summary>
        /// Unlike GetActions, this returns the raw FenteLor action data objects wrapped in
        /// TaskDataObjectMapsCacheInfo; GetRuleDataObjects does the same for rule tables.
        /// </summary>
        TaskDataObjectMapsCacheInfo<FenteLor.action> GetActionDataObjects(string dataSourceName);
        ICoreObjectList<IAction> GetActions(string dataSourceName);
        TaskDataObjectMapsCacheInfo<FenteLor.ruletable> GetRuleDataObjects(string dataSourceName);
        ICoreObjectList<IRule> GetRules(string dataSourceName);
        IReadOnlyDictionary<long, IConfigurationProperties> GetTaskListProperties(string dataSourceName); // key: tasklist id, value: associated properties
        /// <summary>
        /// Legacy and Unity life cycles are served by two separate maps with the same shape.
        /// </summary>
        IReadOnlyDictionary<long, LifeCycleAssociatedItemType[]> GetLegacyLifeCycleIdToAssociatedItemTypes(string dataSourceName); // key: lifecycle id, value: array of "work item types"
        IReadOnlyDictionary<long, LifeCycleAssociatedItemType[]> GetUnityLifeCycleIdToAssociatedItemTypes(string dataSourceName); // key: lifecycle id, value: array of "work item types"
        IReadOnlyDictionary<long, long[]> GetQueueToTaskListMap(string dataSourceName); // key: queue id, value: tasks list ids valid for the queue
        ICoreObjectList<IWFDeletedItem> GetDeletedLifeCycles(string dataSourceName); // default data source
        ICoreObjectList<IWFDeletedItem> GetDeletedQueues(string dataSourceName); // default data source
        ICoreObjectList<IWebServiceInfo> GetWebServiceInfos(string dataSourceName);
        /// <summary>
        /// The WCF and web service proxy caches are obtained per data source name.
        /// </summary>
        IWCFServiceClientProxyCache GetWCFServiceClientProxyCache(string dataSourceName);
        IWebServiceClientProxyCache GetWebServiceClientProxyCache(string dataSourceName);
        ICoreObjectList<IApprovalProcess> GetApprovalProcesses(string dataSourceName);
        ICoreObjectList<IApprovalRole> GetApprovalRoles(string dataSourceName);
        ICoreObjectList<ITaskList> GetSystemTasks(string dataSourceName);
        IWorkItemTypexSystemTaskListMap GetWorkItemTypexTaskListMap(string dataSourceName);
        IChartTaskListxDocTypeMap GetChartTaskListxDocTypes(string dataSourceName);
        ICoreObjectList<IOrganizationalChart> GetOrganizationalCharts(string dataSourceName);
        /// <summary>
        /// Besides the value, hands out configLock, an object callers can lock while building a
        /// configuration they then store with SetCachedActionConfiguration under the same data
        /// source and action ID.
        /// </summary>
        bool TryGetCachedActionConfiguration<T>(string dataSourceName, long actionID, out T val, out object configLock);
        void SetCachedActionConfiguration<T>(string dataSourceName, long actionID, T obj);
        /// <summary>
        /// Same pattern as the action pair, keyed by rule ID and stored with
        /// SetCachedRuleConfiguration.
        /// </summary>
        bool TryGetCachedRuleConfiguration<T>(string dataSourceName, long ruleID, out T val, out object configLock);
        void SetCachedRuleConfiguration<T>(string dataSourceName, long ruleID, T obj);
        ICoreObjectList<IPortfolioType> GetPortfolioTypes(string dataSourceName);
        ICoreObjectList<IPortfolioRelation> GetPortfolioRelations(string dataSourceName);
        IEnumerable<IPortfolioRelationMapping> GetPortfolioRelationMappings(string dataSourceName);
        ICoreObjectList<IWindowTitle> GetWindowTitles(string dataSourceName);
        ICoreObjectList<ILifeCycleXTitle> GetLifeCycleTitles(string dataSourceName);
        ICoreObjectList<IQueueXTitle> GetQueueTitles(string dataSourceName);
        ICoreObjectList<IDocPopUrl> GetDocPopUrls(string dataSourceName);
        ICoreObjectList<ISAPServer> GetSAPServers(string dataSourceName);
        /// <summary>
        /// cacheUse defaults to CacheUse.Use here, whereas GetLifeCycleXQueues makes callers state
        /// it.
        /// </summary>
        ICoreObjectList<ITimer> GetTimers(string dataSourceName, CacheUse cacheUse = CacheUse.Use);
        /// <summary>
        /// Values are IOrderedEnumerable sequences, so each key's entries arrive already ordered.
        /// </summary>
        IDictionary<long, IOrderedEnumerable<ILifeCycleXQueue>> GetLifeCycleXQueues(string dataSourceName, CacheUse cacheUse);
        /// <summary>
        /// Values are ordered ITaskListxTask rows, each telling whether the member is an action,
        /// rule or task list and giving its Sequence.
        /// </summary>
        IDictionary<long, IOrderedEnumerable<ITaskListxTask>> GetTaskListXTasks(string dataSourceName);
        IDictionary<long, ICoreObjectList<ILifeCycleShape>> GetLifeCycleShapes(string dataSourceName);
        /// <summary>
        /// Keyed by an IDType and long pair, so the same number under different IDType values names
        /// different entries.
        /// </summary>
        IDictionary<Tuple<IDType, long>, ICoreObjectList<IGraphicalStyle>> GetGraphicalStyles(string dataSourceName);
        IDictionary<long, IEnumerable<long>> GetFilterIDsAssignedToAllQueues(string dataSourceName);
        ICoreObjectList<ICoreAbsScriptedOperation> GetWorkflowUnityScripts(string dataSourceName);
        ICoreObjectList<ICoreAbsScriptedOperation> GetClientWorkflowUnityScripts(string dataSourceName);
        ICoreObjectList<IRepositoryProperty> GetRepositoryProperties(string dataSourceName);
        IEnumerable<IWorkItemTypexWorkflowEvent> GetWorkItemTypexWFEventList(string dataSourceName);
        /// <summary>
        /// Raw data object maps for ad hoc portfolio relations, keyed by long; the mappings map
        /// holds several data objects per key.
        /// </summary>
        IReadOnlyDictionary<long, FenteLor.portfoliorelation> GetAdHocPortfolioRelationDataObjectMap(string dataSourceName);
        IReadOnlyDictionary<long, IEnumerable<FenteLor.portfoliorelmapping>> GetAdHocPortfolioRelationMappingDataObjectsMap(string dataSourceName);

        /// <summary>
        /// Tdataobject and scope take part in the lookup beside the data source name;
        /// CacheTaskConfigurations takes the same arguments to store the map.
        /// </summary>
        bool TryGetTaskConfigurations<Tdataobject>(string dataSourceName, ScopeAndSubScope scope,
            out IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration);

        void CacheTaskConfigurations<Tdataobject>(string dataSourceName, ScopeAndSubScope scope,
            IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration);
        ICoreObjectList<IApiTask> GetApiTasks(string dataSourceName);
    }
}
