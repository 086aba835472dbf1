/*
 * Gives each workflow cache its key under a workflow-side name. Most names alias a CacheKey
 * member, sometimes under a different name, and the eight without one are cast from the values
 * 6000 to 6007. Being const, every use is compiled into the caller as the value itself, so a
 * change here takes effect only where callers are rebuilt.
 */
using Meldanix.Core;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// The server cache keys of the workflow data source cache, under the names it uses. A key
    /// that <see cref="CacheKey"/> holds points at that member; a key it lacks takes a number that
    /// no <see cref="CacheKey"/> member carries, so no two entries of a data source's cache meet.
    /// </summary>
    internal static class CacheKeyEx
    {
        public const CacheKey LifeCycles = CacheKey.AllLifeCycles;
        public const CacheKey Queues = CacheKey.Queues;
        /// <summary>
        /// The cast values run 6000 to 6007 in declaration order, each used once; the cast compiles
        /// for any number, whether or not CacheKey defines a member with it.
        /// </summary>
        public const CacheKey LifeCycleXQueues = (CacheKey)6000L;
        public const CacheKey TaskLists = CacheKey.TaskLists;
        /// <summary>
        /// Aliased to CacheKey.SystemTasks despite the differing name, so both names reach the same
        /// cache entry.
        /// </summary>
        public const CacheKey SystemTaskLists = CacheKey.SystemTasks;
        public const CacheKey QueueXTaskListMap = CacheKey.QueueXTaskLists;
        public const CacheKey TaskListXTaskMap = (CacheKey)6001L;
        /// <summary>
        /// The raw and wrapped pairs map oppositely: ActionsRaw takes AllActions and Actions takes
        /// Actions, while Rules takes Rules and RulesWrapped takes AllRules.
        /// </summary>
        public const CacheKey ActionsRaw = CacheKey.AllActions;
        public const CacheKey Actions = CacheKey.Actions;
        public const CacheKey Rules = CacheKey.Rules;
        public const CacheKey RulesWrapped = CacheKey.AllRules;
        public const CacheKey WfDeletedItemsLifeCycle = CacheKey.AllDeletedLifeCycles;
        public const CacheKey WfDeletedItemsQueue = CacheKey.AllDeletedQueues;
        /// <summary>
        /// Legacy and Unity life cycles keep their associated item types under two separate keys,
        /// 6002 and 6003.
        /// </summary>
        public const CacheKey LegacyLifeCycleXAssociatedItemTypes = (CacheKey)6002L;
        public const CacheKey UnityLifeCycleXAssociatedItemTypes = (CacheKey)6003L;
        public const CacheKey WorkItemTypexTaskList = CacheKey.WorkItemTypexTaskListMap;
        public const CacheKey ChartTaskListxDocType = CacheKey.ChartTaskListxDocTypeMap;
        public const CacheKey Timers = CacheKey.AllTimers;
        public const CacheKey OrganizationalChart = (CacheKey)6004L;
        public const CacheKey ApprovalRoles = CacheKey.ApprovalRoles;
        public const CacheKey UserForms = CacheKey.UserForms;
        public const CacheKey TaskListProperties = (CacheKey)6005L;
        public const CacheKey LifeCycleTitles = CacheKey.LifeCycleXTitles;
        public const CacheKey QueueTitles = CacheKey.QueueXTitles;
        public const CacheKey SAPServers = CacheKey.SAPServers;
        public const CacheKey DocPopUrls = CacheKey.DocPopUrls;
        public const CacheKey WebServiceInfos = CacheKey.AllWebServiceInfos;
        public const CacheKey WindowTitles = CacheKey.WindowTitles;
        /// <summary>
        /// Not the same key as ActionTaskConfigurations below, which aliases a CacheKey member
        /// instead of using a cast value.
        /// </summary>
        public const CacheKey ActionConfigurationMap = (CacheKey)6006L;
        public const CacheKey GraphicalStyles = CacheKey.AllGraphicalStyles;
        public const CacheKey LifeCycleShapes = CacheKey.AllLifeCycleShapes;
        public const CacheKey PortfolioTypes = CacheKey.AllPortfolioTypes;
        public const CacheKey PortfolioRelations = CacheKey.AllPortfolioRelations;
        public const CacheKey PortfolioRelationMappings = CacheKey.AllPortfolioRelationMappings;
        public const CacheKey WebServiceClientProxyCache = CacheKey.WebServiceClientProxyCache;
        public const CacheKey WCFServiceClientProxyCache = CacheKey.WCFServiceClientProxyCache;
        /// <summary>
        /// 6007 is the highest cast value in use here.
        /// </summary>
        public const CacheKey FilterIDsAssignedToAllQueues = (CacheKey)6007L;
        public const CacheKey UnityScripts = CacheKey.AllServerWFUnityScripts;
        public const CacheKey ClientWorkflowUnityScripts = CacheKey.AllClientWFUnityScripts;
        public const CacheKey ApprovalProcesses = CacheKey.AllApprovalProcesses;
        public const CacheKey Events = CacheKey.AllWorkflowEvents;
        public const CacheKey WorkItemTypexWFEvent = CacheKey.WorkItemTypesxWFEvents;
        public const CacheKey AdHocPortfolioRelationMap = CacheKey.AdHocPortfolioRelationDataObjectMap;
        public const CacheKey AdHocPortfolioRelationMappingsMap = CacheKey.AdHocPortfolioRelationMappingsDataObjectMap;
        public const CacheKey RepositoryPropertiesMap = CacheKey.AllRepositoryProperties;
        public const CacheKey ActionTaskConfigurations = CacheKey.ActionTaskConfigurationsByScopeAndTaskId;
        public const CacheKey RuleTaskConfigurations = CacheKey.RuleTaskConfigurationsByScopeAndTaskId;
        /// <summary>
        /// ApiTasks reads under CacheKey.WorkflowApiTasks, not a cast value.
        /// </summary>
        public const CacheKey ApiTasks = CacheKey.WorkflowApiTasks;
    }
}
