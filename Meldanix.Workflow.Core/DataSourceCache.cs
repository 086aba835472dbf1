/*
 * Keeps per-data-source copies of workflow configuration, such as life cycles, queues, task lists,
 * actions, rules, events, timers and portfolio data, so that each is loaded from its data access
 * object only once. Most public getters check the data source name and then call AddOrGetExisting
 * with a CacheKeyEx key and a factory. AddOrGetExisting asks that data source's ServerCache for
 * the item and runs the factory only when the item is missing. Some factories build on other
 * cached getters: system tasks are filtered from the task lists, and Action and Rule wrappers are
 * built from the cached raw action and rule maps. Action and rule configurations are stored
 * separately, in a CacheMap inside Globals.GetCache and guarded by a lock. The nested map class
 * answers system-task queries by looking the tasks up again on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core.Unity;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Core.MedRec;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.Tasks;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Internal.CallWebService;
using Meldanix.Workflow.Internal.CallWCFService;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Meldanix.Workflow.Core
{
  /// <summary>
  /// Marked with a singleton lifetime for IDataSourceCache, so one instance and its single _slock
  /// serve every data source. Cached data lives in the per-data-source server caches, not in this
  /// object.
  /// </summary>
  [DependencyInjected(ServiceLifetime.Singleton, typeof(IDataSourceCache))]
  internal class DataSourceCache : CacheBase, IDataSourceCache
  {
    /// <summary>
    /// Kept so that ActivatorUtilities can build Action and Rule wrappers with constructor
    /// arguments resolved from the container.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// These six services are resolved from the container on first use of .Value instead of being
    /// injected. With PublicationOnly, several threads may run the factory at the same time, and
    /// the first value published is the one kept.
    /// </summary>
    private readonly Lazy<ISessionCache> _sessionCache;
    private readonly Lazy<ILifeCycleDataAccess> _lifeCycleDataAccess;
    private readonly Lazy<IQueueProvider> _queueProvider;
    private readonly Lazy<IQueueDataAccess> _queueDataAccess;
    private readonly Lazy<IOrganizationalChartDataAccess> _organizationalChartDataAccess;
    private readonly Lazy<IApprovalsDataAccess> _approvalsDataAccess;
    private readonly IWFDeletedItemDataAccess _wfDeletedItemDataAccess;
    private readonly IMedicalChartDataAccess _medicalChartDataAccess;
    private readonly ITimerDataAccess _timerDataAccess;
    private readonly IUserFormDataAccess _userFormDataAccess;
    private readonly IWindowTitleDataAccess _windowTitleDataAccess;
    private readonly ISAPServerDataAccess _sapServerDataAccess;
    private readonly IDocPopUrlDataAccess _docPopUrlDataAccess;
    private readonly IWebServiceInfoDataAccess _webServiceInfoDataAccess;
    private readonly IPortfolioDataAccess _portfolioDataAccess;
    private readonly IWFEventDataAccess _wfEventDataAccess;
    private readonly IActionDataAccess _actionDataAccess;
    private readonly IRuleDataAccess _ruleDataAccess;
    private readonly ITaskListDataAccess _taskListDataAccess;
    private readonly TaskConfigurationDataAccess _taskConfigurationDataAccess;
    private readonly IOptions<WorkflowOptions> _options;
    /// <summary>
    /// A single lock for all data sources. It only serialises creation of the
    /// ActionConfigurationMap entry, so two threads cannot each add a different map for the same
    /// server cache.
    /// </summary>
    private readonly object _slock = new object();
    private readonly IRepositoryPropertyDataAccess _repPropertyDataAccess;
    private readonly IApiTaskDataAccess _apiTaskDataAccess;

    /// <summary>
    /// Every injected dependency except the six lazily resolved services is checked for null before
    /// anything is stored.
    /// </summary>
    public DataSourceCache(IServiceProvider serviceProvider, IWFDeletedItemDataAccess wfDeletedItemDataAccess, IMedicalChartDataAccess medicalChartDataAccess, ITimerDataAccess timerDataAccess, IUserFormDataAccess userFormDataAccess, IWindowTitleDataAccess windowTitleDataAccess, ISAPServerDataAccess sapServerDataAccess, IDocPopUrlDataAccess docPopUrlDataAccess, IWebServiceInfoDataAccess webServiceInfoDataAccess, IPortfolioDataAccess portfolioDataAccess, IWFEventDataAccess wfEventDataAccess, IActionDataAccess actionDataAccess, IRuleDataAccess ruleDataAccess, ITaskListDataAccess taskListDataAccess, TaskConfigurationDataAccess taskConfigurationDataAccess, IRepositoryPropertyDataAccess repPropDataAccess, IApiTaskDataAccess apiTaskDataAccess, IOptions<WorkflowOptions> options)
    {
      Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
      Guard.VerifyArgumentNotNull(wfDeletedItemDataAccess, nameof(wfDeletedItemDataAccess));
      Guard.VerifyArgumentNotNull(medicalChartDataAccess, nameof(medicalChartDataAccess));
      Guard.VerifyArgumentNotNull(timerDataAccess, nameof(timerDataAccess));
      Guard.VerifyArgumentNotNull(userFormDataAccess, nameof(userFormDataAccess));
      Guard.VerifyArgumentNotNull(windowTitleDataAccess, nameof(windowTitleDataAccess));
      Guard.VerifyArgumentNotNull(sapServerDataAccess, nameof(sapServerDataAccess));
      Guard.VerifyArgumentNotNull(docPopUrlDataAccess, nameof(docPopUrlDataAccess));
      Guard.VerifyArgumentNotNull(webServiceInfoDataAccess, nameof(webServiceInfoDataAccess));
      Guard.VerifyArgumentNotNull(portfolioDataAccess, nameof(portfolioDataAccess));
      Guard.VerifyArgumentNotNull(wfEventDataAccess, nameof(wfEventDataAccess));
      Guard.VerifyArgumentNotNull(actionDataAccess, nameof(actionDataAccess));
      Guard.VerifyArgumentNotNull(ruleDataAccess, nameof(ruleDataAccess));
      Guard.VerifyArgumentNotNull(taskListDataAccess, nameof(taskListDataAccess));
      Guard.VerifyArgumentNotNull(taskConfigurationDataAccess, nameof(taskConfigurationDataAccess));
      Guard.VerifyArgumentNotNull(repPropDataAccess, nameof(repPropDataAccess));
      Guard.VerifyArgumentNotNull(apiTaskDataAccess, nameof(apiTaskDataAccess));
      Guard.VerifyArgumentNotNull(options, nameof(options));

      // Deferred resolution means that a missing registration surfaces as a GetRequiredService
      // failure at the first call that needs the service, not when this object is built.
      _lifeCycleDataAccess = new Lazy<ILifeCycleDataAccess>(() => serviceProvider.GetRequiredService<ILifeCycleDataAccess>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
      _sessionCache = new Lazy<ISessionCache>(() => serviceProvider.GetRequiredService<ISessionCache>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
      _queueProvider = new Lazy<IQueueProvider>(() => serviceProvider.GetRequiredService<IQueueProvider>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
      _queueDataAccess = new Lazy<IQueueDataAccess>(() => serviceProvider.GetRequiredService<IQueueDataAccess>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
      _organizationalChartDataAccess = new Lazy<IOrganizationalChartDataAccess>(() => serviceProvider.GetRequiredService<IOrganizationalChartDataAccess>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
      _approvalsDataAccess = new Lazy<IApprovalsDataAccess>(() => serviceProvider.GetRequiredService<IApprovalsDataAccess>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

      _serviceProvider = serviceProvider;
      _wfDeletedItemDataAccess = wfDeletedItemDataAccess;
      _medicalChartDataAccess = medicalChartDataAccess;
      _timerDataAccess = timerDataAccess;
      _userFormDataAccess = userFormDataAccess;
      _windowTitleDataAccess = windowTitleDataAccess;
      _sapServerDataAccess = sapServerDataAccess;
      _docPopUrlDataAccess = docPopUrlDataAccess;
      _webServiceInfoDataAccess = webServiceInfoDataAccess;
      _portfolioDataAccess = portfolioDataAccess;
      _wfEventDataAccess = wfEventDataAccess;
      _actionDataAccess = actionDataAccess;
      _ruleDataAccess = ruleDataAccess;
      _taskListDataAccess = taskListDataAccess;
      _taskConfigurationDataAccess = taskConfigurationDataAccess;
      _repPropertyDataAccess = repPropDataAccess;
      _apiTaskDataAccess = apiTaskDataAccess;
      _options = options;
    }

    #region Life Cycle

    /// <summary>
    /// Cached under LifeCycles. The first call also resolves the life-cycle data access from the
    /// container.
    /// </summary>
    public ICoreObjectList<ILifeCycle> GetLifeCycles(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      return AddOrGetExisting<ICoreObjectList<ILifeCycle>>(dataSourceName, CacheKeyEx.LifeCycles,
        () => _lifeCycleDataAccess.Value.GetAllLifeCycles(dataSourceName));
    }

    #endregion

    #region Queues

    /// <summary>
    /// Fetch the list of queues from the datasource cache, utilizing the provided data source name
    /// </summary>
    /// <param name="dataSourceName">Datasource which contains the queues</param>
    /// <returns>List of workflow queues in the provided datasource</returns>
    public ICoreObjectList<IQueue> GetQueues(string dataSourceName)
    {
      // Has no guard of its own, but AddOrGetExisting checks dataSourceName before the cache is
      // touched.
      return AddOrGetExisting<ICoreObjectList<IQueue>>(dataSourceName, CacheKeyEx.Queues,
        () => _queueDataAccess.Value.GetQueues(dataSourceName));
    }

    /// <summary>
    /// Fetch the list of queue associations for a given lifecycle name
    /// </summary>
    /// <param name="dataSourceName">Datasource which contains the queues</param>
    /// <param name="cacheUse">Wheter ot use cache or not</param>
    /// <returns>Dictionary pairing lifecycle ids to queue-association joins</returns>
    public IDictionary<long, IOrderedEnumerable<ILifeCycleXQueue>> GetLifeCycleXQueues(string dataSourceName, CacheUse cacheUse)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      // Use reads or fills the cache. Fetch loads straight from the data access object and leaves
      // the cached entry untouched. Any other value returns a new empty dictionary that is never
      // cached.
      switch (cacheUse)
      {
        case CacheUse.Use:
          return AddOrGetExisting<IDictionary<long, IOrderedEnumerable<ILifeCycleXQueue>>>(dataSourceName, CacheKeyEx.LifeCycleXQueues,
            () => _queueDataAccess.Value.GetLifeCycleXQueues(dataSourceName));
        case CacheUse.Fetch:
          return _queueDataAccess.Value.GetLifeCycleXQueues(dataSourceName);
        default:
          return new Dictionary<long, IOrderedEnumerable<ILifeCycleXQueue>>();
      }
    }

    #endregion

    #region Task Lists

    #region Non System

    /// <summary>
    /// Fetch the list of task lists, utilizing the provided data source name
    /// </summary>
    /// <param name="dataSourceName">Datasource which contains the task lists</param>
    /// <returns>List of workflow task lists in the provided datasource</returns>
    public ICoreObjectList<ITaskList> GetTaskLists(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // This full list is also the source for GetSystemTasks, which filters it.
      return this.AddOrGetExisting<ICoreObjectList<ITaskList>>(dataSourceName, CacheKeyEx.TaskLists,
        () => _taskListDataAccess.GetAllTaskLists(dataSourceName));
    }

    /// <summary>
    /// Fetch the list of task lists which are system tasks
    /// </summary>
    /// <param name="dataSourceName">Datasource which contains the task lists</param>
    /// <returns>List of workflow system tasks in the provided datasource</returns>
    public ICoreObjectList<ITaskList> GetSystemTasks(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Cached under its own key, separate from the full task-list entry, so the filter runs only
      // when SystemTaskLists is absent. Example: five task lists, two with IsSystemTask set, give
      // a cached list of two.
      return this.AddOrGetExisting<Meldanix.Common.Core.CoreObjectList<ITaskList>>(dataSourceName, CacheKeyEx.SystemTaskLists, () =>
      {
        var list = new Meldanix.Common.Core.CoreObjectList<ITaskList>();

        // May itself trigger the load of the TaskLists entry if it is not cached yet.
        foreach (ITaskList task in GetTaskLists(dataSourceName))
        {
          if (task.IsSystemTask)
          {
            list.Add(task);
          }
        }

        return list;
      });
    }

    /// <summary>
    /// The value type is inferred from what the queue data access returns: a queue ID mapped to an
    /// array of task-list IDs.
    /// </summary>
    public IReadOnlyDictionary<long, long[]> GetQueueToTaskListMap(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return AddOrGetExisting(dataSourceName, CacheKeyEx.QueueXTaskListMap,
        () => _queueDataAccess.Value.GetQueueXTaskListLists(dataSourceName));
    }
    #endregion

    /// <summary>
    /// Keyed by task-list ID. Each value is an ordered sequence of task-list/task rows as the data
    /// access supplies them.
    /// </summary>
    public IDictionary<long, IOrderedEnumerable<ITaskListxTask>> GetTaskListXTasks(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting<IDictionary<long, IOrderedEnumerable<ITaskListxTask>>>(dataSourceName, CacheKeyEx.TaskListXTaskMap,
        () => _taskListDataAccess.GetTaskListXTasks(dataSourceName));
    }

    #endregion

    #region Actions

    /// <summary>
    /// Builds two views of the same raw action rows and caches them together under ActionsRaw: one
    /// by task ID, and one grouped by scope and subscope. Example: actions 1, 2 and 3 with scopes
    /// (A,x), (A,x) and (B,y) give two groups, (A,x) holding actions 1 and 2 and (B,y) holding
    /// action 3.
    /// </summary>
    public TaskDataObjectMapsCacheInfo<action> GetActionDataObjects(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.ActionsRaw, () =>
      {
        IReadOnlyDictionary<long, action> taskId2TaskDataObject = _actionDataAccess.GetAllActionDataObjects(dataSourceName);
        // Rows whose ScopeAndSubScope keys compare equal land in one group. Each group becomes an
        // enumerable of the raw action objects.
        IReadOnlyDictionary<ScopeAndSubScope, IEnumerable<action>> scope2TaskDataObjects =
          taskId2TaskDataObject.GroupBy(o => new ScopeAndSubScope(o.Value.scope, o.Value.subscope)).ToDictionary(o => o.Key, o => o.Select(o2 => o2.Value));

        return new TaskDataObjectMapsCacheInfo<action>(taskId2TaskDataObject, scope2TaskDataObjects);
      });
    }

    /// <summary>
    /// Cached under Actions, separately from the raw maps, so the wrappers are built only once per
    /// data source.
    /// </summary>
    public ICoreObjectList<IAction> GetActions(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting<Meldanix.Common.Core.CoreObjectList<IAction>>(dataSourceName, CacheKeyEx.Actions, () =>
      {
        TaskDataObjectMapsCacheInfo<action> taskDataObjectCacheInfo = GetActionDataObjects(dataSourceName);
        IReadOnlyDictionary<long, action> taskId2Actions = taskDataObjectCacheInfo.TaskId2TaskDataObject;
        var list = new Meldanix.Common.Core.CoreObjectList<IAction>();

        foreach (action i in taskId2Actions.Values)
        {
          // dataSourceName and the raw row are passed as explicit constructor arguments. The other
          // constructor parameters of Action are resolved from _serviceProvider.
          var action = ActivatorUtilities.CreateInstance<Action>(_serviceProvider, dataSourceName, i);

          list.Add(action);
        }

        return list;
      });
    }
    #endregion

    #region Rules

    /// <summary>
    /// Same two-view layout as GetActionDataObjects, but for rule rows. Note that the raw rule maps
    /// use the key Rules, while the wrapped list uses RulesWrapped.
    /// </summary>
    public TaskDataObjectMapsCacheInfo<ruletable> GetRuleDataObjects(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.Rules, () =>
      {
        IReadOnlyDictionary<long, ruletable> taskId2TaskDataObject = _ruleDataAccess.GetAllRuleDataObjects(dataSourceName);
        IReadOnlyDictionary<ScopeAndSubScope, IEnumerable<ruletable>> scope2TaskDataObjects =
          taskId2TaskDataObject.GroupBy(o => new ScopeAndSubScope(o.Value.scope, o.Value.subscope)).ToDictionary(o => o.Key, o => o.Select(o2 => o2.Value));

        return new TaskDataObjectMapsCacheInfo<ruletable>(taskId2TaskDataObject, scope2TaskDataObjects);
      });
    }

    public ICoreObjectList<IRule> GetRules(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Wraps each raw rule in a Rule object built through the container, with the data source
      // name and the row as explicit arguments.
      return this.AddOrGetExisting<Meldanix.Common.Core.CoreObjectList<IRule>>(dataSourceName, CacheKeyEx.RulesWrapped, () =>
      {
        TaskDataObjectMapsCacheInfo<ruletable> taskDataObjectCacheInfo = GetRuleDataObjects(dataSourceName);
        IReadOnlyDictionary<long, ruletable> taskId2Rules = taskDataObjectCacheInfo.TaskId2TaskDataObject;
        var list = new Meldanix.Common.Core.CoreObjectList<IRule>();

        foreach (ruletable i in taskId2Rules.Values)
        {
          var rule = ActivatorUtilities.CreateInstance<Rule>(_serviceProvider, dataSourceName, i);

          list.Add(rule);
        }

        return list;
      });
    }
    #endregion

    #region Deleted Items

    /// <summary>
    /// Life-cycle and queue deletions come from the same data access call, filtered by
    /// WFDeletedItemType and cached under separate keys.
    /// </summary>
    public ICoreObjectList<IWFDeletedItem> GetDeletedLifeCycles(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.WfDeletedItemsLifeCycle, () => _wfDeletedItemDataAccess.GetAllDeletedItemsOfType(dataSourceName, WFDeletedItemType.LifeCycle));
    }

    public ICoreObjectList<IWFDeletedItem> GetDeletedQueues(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.WfDeletedItemsQueue, () => _wfDeletedItemDataAccess.GetAllDeletedItemsOfType(dataSourceName, WFDeletedItemType.Queue));
    }
    #endregion

    #region Life Cycle Associated Item Types

    /// <summary>
    /// The legacy and Unity association maps both map a life-cycle ID to its associated item types.
    /// They are loaded by separate calls and cached under separate keys.
    /// </summary>
    public IReadOnlyDictionary<long, LifeCycleAssociatedItemType[]> GetLegacyLifeCycleIdToAssociatedItemTypes(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return AddOrGetExisting(dataSourceName, CacheKeyEx.LegacyLifeCycleXAssociatedItemTypes,
        () => _lifeCycleDataAccess.Value.GetLegacyLifeCycleIdToAssociatedItemTypes(dataSourceName));
    }

    public IReadOnlyDictionary<long, LifeCycleAssociatedItemType[]> GetUnityLifeCycleIdToAssociatedItemTypes(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return AddOrGetExisting(dataSourceName, CacheKeyEx.UnityLifeCycleXAssociatedItemTypes,
        () => _lifeCycleDataAccess.Value.GetUnityLifeCycleIdToAssociatedItemTypes(dataSourceName));
    }

    #endregion

    #region Work Item Types

    /// <summary>
    /// The map built here keeps only the association rows. Task lists are looked up again on each
    /// query, so the state of the task lists is read at query time, not when the map is built.
    /// </summary>
    public IWorkItemTypexSystemTaskListMap GetWorkItemTypexTaskListMap(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting<WorkItemTypexSystemTaskListMap>(dataSourceName, CacheKeyEx.WorkItemTypexTaskList, () =>
      {
        IEnumerable<IWorkItemTypexSystemTaskList> workItemTypexTaskList = _taskListDataAccess.GetWorkItemTypeSystemTasks(dataSourceName);

        // Passing this lets service-account queries reach GetSystemTasks. Reading
        // _sessionCache.Value here resolves the session cache at build time.
        return new WorkItemTypexSystemTaskListMap(this, _sessionCache.Value, workItemTypexTaskList);
      });
    }
    #endregion

    #region Chart Task Lists

    public IChartTaskListxDocTypeMap GetChartTaskListxDocTypes(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // The medical chart data access supplies the document-type/system-task rows. The map built
      // from them gets this cache and the session cache, in the same way as the work-item-type
      // map.
      return this.AddOrGetExisting<ChartTaskListxDocTypeMap>(dataSourceName, CacheKeyEx.ChartTaskListxDocType, () =>
      {
        IEnumerable<IChartTaskListxDocType> chartTaskListxDocTypes = _medicalChartDataAccess.GetDocumentTypeSystemTasks(dataSourceName);

        return new ChartTaskListxDocTypeMap(this, _sessionCache.Value, chartTaskListxDocTypes);
      });
    }
    #endregion

    #region Timers

    /// <summary>
    /// Same three-way switch as GetLifeCycleXQueues: Use by default, a direct load with Fetch, and
    /// an empty uncached list for any other value.
    /// </summary>
    public ICoreObjectList<ITimer> GetTimers(string dataSourceName, CacheUse cacheUse = CacheUse.Use)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      switch (cacheUse)
      {
        case CacheUse.Use:
          return this.AddOrGetExisting<ICoreObjectList<ITimer>>(dataSourceName, CacheKeyEx.Timers, () => _timerDataAccess.GetAllTimers(dataSourceName));
        case CacheUse.Fetch:
          return _timerDataAccess.GetAllTimers(dataSourceName);
        default:
          return new Meldanix.Common.Core.CoreObjectList<ITimer>();
      }
    }

    #endregion

    #region OrganizationalCharts

    /// <summary>
    /// Fetch the list of organizational charts from the datasource cache, utilizing the provided data source name
    /// </summary>
    /// <param name="dataSourceName">Datasource which contains the organizational charts</param>
    /// <returns>List of workflow organizational charts in the provided datasource</returns>
    public ICoreObjectList<IOrganizationalChart> GetOrganizationalCharts(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // The organisational chart data access is resolved lazily on the first cache miss.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.OrganizationalChart, () => _organizationalChartDataAccess.Value.GetAllOrganizationalCharts(dataSourceName));
    }
    #endregion

    #region Approval Roles

    public ICoreObjectList<IApprovalRole> GetApprovalRoles(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Approval roles and approval processes share the lazily resolved approvals data access but
      // use separate cache keys.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.ApprovalRoles, () => _approvalsDataAccess.Value.GetAllApprovalRoles(dataSourceName));
    }
    #endregion

    #region User Forms

    /// <summary>
    /// Fetch a list of user forms from the cache associated with the data source
    /// </summary>
    /// <param name="dataSourceName">The datasource within which the user forms are to be searched</param>
    /// <returns>List of user forms for provided data source</returns>
    public ICoreObjectList<IUserForm> GetUserForms(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.UserForms, () => _userFormDataAccess.GetUserForms(dataSourceName));
    }

    #endregion

    public IReadOnlyDictionary<long, IConfigurationProperties> GetTaskListProperties(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.TaskListProperties, () => _taskListDataAccess.GetAllTaskListProperties(dataSourceName));
    }

    #region LifeCycleTitles

    /// <summary>
    /// Fetch the list of lifecycle titles from the datasource cache, utilizing the provided data source name
    /// </summary>
    /// <param name="dataSourceName">Datasource which contains the lifecycle titles</param>
    /// <returns>List of workflow lifecycle titles in the provided datasource</returns>
    public ICoreObjectList<ILifeCycleXTitle> GetLifeCycleTitles(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Life-cycle titles, queue titles and window titles all come from the window title data
      // access, each under its own cache key.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.LifeCycleTitles, () => _windowTitleDataAccess.GetLifeCycleTitles(dataSourceName));
    }
    #endregion

    #region QueueTitles

    /// <summary>
    /// Fetch the list of queue titles from the datasource cache, utilizing the provided data source name
    /// </summary>
    /// <param name="dataSourceName">Datasource which contains the queue titles</param>
    /// <returns>List of workflow queue titles in the provided datasource</returns>
    public ICoreObjectList<IQueueXTitle> GetQueueTitles(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.QueueTitles, () => _windowTitleDataAccess.GetQueueTitles(dataSourceName));
    }
    #endregion

    public ICoreObjectList<ISAPServer> GetSAPServers(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Like the simple getters that follow, this stores the data access result as is under its
      // own key.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.SAPServers, () => _sapServerDataAccess.GetSAPServers(dataSourceName));
    }

    public ICoreObjectList<IDocPopUrl> GetDocPopUrls(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.DocPopUrls, () => _docPopUrlDataAccess.GetDocPopUrls(dataSourceName));
    }

    public ICoreObjectList<IWebServiceInfo> GetWebServiceInfos(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.WebServiceInfos, () => _webServiceInfoDataAccess.GetAllWebServiceInfos(dataSourceName));
    }

    public ICoreObjectList<IWindowTitle> GetWindowTitles(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.WindowTitles, () => _windowTitleDataAccess.GetWindowTitles(dataSourceName));
    }

    /// <summary>
    /// Uses Globals.GetCache rather than the DataSource.GetCache used by AddOrGetExisting. The
    /// first lookup runs without the lock. Only when the map is missing is it checked again under
    /// _slock and created, so racing threads end up sharing one map. The map itself is returned as
    /// configLock so that callers can synchronise on it. Example: actionID 42 looks up
    /// "ActionConfiguration_42". The method returns true only when a non-null value was found.
    /// </summary>
    bool IDataSourceCache.TryGetCachedActionConfiguration<T>(string dataSourceName, long actionID, out T val, out object configLock)
    {
      ServerCache serverCache = Globals.GetCache(dataSourceName);
      if (!serverCache.TryGetItem(CacheKeyEx.ActionConfigurationMap, out CacheMap map))
      {
        lock (_slock)
        {
          if (!serverCache.TryGetItem(CacheKeyEx.ActionConfigurationMap, out map))
          {
            map = new CacheMap();
            serverCache.AddItem(CacheKeyEx.ActionConfigurationMap, map);
          }
        }
      }
      configLock = map;
      var key = $"ActionConfiguration_{actionID}";
      map.TryGetValue(key, out val);
      return val != null;
    }

    /// <summary>
    /// Gets or creates the shared map in the same way as the Try method, then stores the object
    /// under the same "ActionConfiguration_{id}" key that the Try method reads.
    /// </summary>
    void IDataSourceCache.SetCachedActionConfiguration<T>(string dataSourceName, long actionID, T obj)
    {
      ServerCache serverCache = Globals.GetCache(dataSourceName);
      if (!serverCache.TryGetItem(CacheKeyEx.ActionConfigurationMap, out CacheMap map))
      {
        lock (_slock)
        {
          if (!serverCache.TryGetItem(CacheKeyEx.ActionConfigurationMap, out map))
          {
            map = new CacheMap();
            serverCache.AddItem(CacheKeyEx.ActionConfigurationMap, map);
          }
        }
      }
      var key = $"ActionConfiguration_{actionID}";
      map.TryAdd(key, obj);
    }

    /// <summary>
    /// Rules use the same ActionConfigurationMap entry as actions. The "RuleConfiguration_" prefix
    /// keeps the IDs apart, so rule 42 and action 42 use different keys.
    /// </summary>
    bool IDataSourceCache.TryGetCachedRuleConfiguration<T>(string dataSourceName, long ruleID, out T val, out object configLock)
    {
      ServerCache serverCache = Globals.GetCache(dataSourceName);
      if (!serverCache.TryGetItem(CacheKeyEx.ActionConfigurationMap, out CacheMap map))
      {
        lock (_slock)
        {
          if (!serverCache.TryGetItem(CacheKeyEx.ActionConfigurationMap, out map))
          {
            map = new CacheMap();
            serverCache.AddItem(CacheKeyEx.ActionConfigurationMap, map);
          }
        }
      }
      configLock = map;
      var key = $"RuleConfiguration_{ruleID}";
      map.TryGetValue(key, out val);
      return val != null;
    }

    /// <summary>
    /// Writes to the same shared map and key format that TryGetCachedRuleConfiguration reads.
    /// </summary>
    void IDataSourceCache.SetCachedRuleConfiguration<T>(string dataSourceName, long ruleID, T obj)
    {
      ServerCache serverCache = Globals.GetCache(dataSourceName);
      if (!serverCache.TryGetItem(CacheKeyEx.ActionConfigurationMap, out CacheMap map))
      {
        lock (_slock)
        {
          if (!serverCache.TryGetItem(CacheKeyEx.ActionConfigurationMap, out map))
          {
            map = new CacheMap();
            serverCache.AddItem(CacheKeyEx.ActionConfigurationMap, map);
          }
        }
      }
      var key = $"RuleConfiguration_{ruleID}";
      map.TryAdd(key, obj);
    }

    #region Media

    /// <summary>
    /// Keyed by a Tuple of ID type and ID. Tuple compares its items by value, so a newly built
    /// tuple with equal items finds the cached entry.
    /// </summary>
    public IDictionary<Tuple<IDType, long>, ICoreObjectList<IGraphicalStyle>> GetGraphicalStyles(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return AddOrGetExisting<IDictionary<Tuple<IDType, long>, ICoreObjectList<IGraphicalStyle>>>(dataSourceName, CacheKeyEx.GraphicalStyles,
        () => _lifeCycleDataAccess.Value.GetAllGraphicalStyles(dataSourceName));
    }

    /// <summary>
    /// Maps each life-cycle ID to its list of shapes, loaded in one call for the whole data source.
    /// </summary>
    public IDictionary<long, ICoreObjectList<ILifeCycleShape>> GetLifeCycleShapes(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting<IDictionary<long, ICoreObjectList<ILifeCycleShape>>>(dataSourceName, CacheKeyEx.LifeCycleShapes,
        () => _lifeCycleDataAccess.Value.GetAllLifeCycleShapes(dataSourceName));
    }

    #endregion

    #region Portfolios
    public ICoreObjectList<IPortfolioType> GetPortfolioTypes(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Portfolio types, relations and relation mappings come from one data access object, each
      // under its own key.
      return AddOrGetExisting(dataSourceName, CacheKeyEx.PortfolioTypes, () => _portfolioDataAccess.GetAllPortfolioTypes(dataSourceName));
    }

    public ICoreObjectList<IPortfolioRelation> GetPortfolioRelations(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return AddOrGetExisting(dataSourceName, CacheKeyEx.PortfolioRelations, () => _portfolioDataAccess.GetAllPortfolioRelations(dataSourceName));
    }

    public IEnumerable<IPortfolioRelationMapping> GetPortfolioRelationMappings(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return AddOrGetExisting(dataSourceName, CacheKeyEx.PortfolioRelationMappings, () => _portfolioDataAccess.GetAllPortfolioRelationMappings(dataSourceName));
    }
    #endregion

    #region Proxy cache

    public IWebServiceClientProxyCache GetWebServiceClientProxyCache(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      // The factory makes an empty proxy cache, so one instance per data source is shared by every
      // caller until the key is removed.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.WebServiceClientProxyCache, () => new WebServiceClientProxyCache());
    }

    public IWCFServiceClientProxyCache GetWCFServiceClientProxyCache(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      // Same per-data-source sharing as the web service proxy cache above.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.WCFServiceClientProxyCache, () => new WCFServiceClientProxyCache());
    }
    #endregion

    #region Filters

    public IDictionary<long, IEnumerable<long>> GetFilterIDsAssignedToAllQueues(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Only queues with UseAssignedFiltersForInbox set take part. Example: queues 10 (set), 11
      // (not set) and 12 (set) give the ID array [10, 12], and the filters for those IDs are
      // fetched in one call.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.FilterIDsAssignedToAllQueues, () =>
      {
        // We need to keep track of the list of IDs of the queues (whose useAssignedFiltersForInbox flag is set to true) we are going to need info for
        long[] queueIDs = _queueProvider.Value.GetQueues(dataSourceName).Where(o => o.UseAssignedFiltersForInbox).Select(o => o.ID).ToArray();
        // A new WFDataAccess is made on each cache miss. It is not one of the injected
        // dependencies.
        var workflowDataAccess = new WFDataAccess(dataSourceName);

        return workflowDataAccess.GetFilterIDsAssignedToMultipleQueues(queueIDs);
      });
    }
    #endregion

    #region Unity

    public ICoreObjectList<ICoreAbsScriptedOperation> GetWorkflowUnityScripts(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      // Loads the scripted operations registered for IWorkflowScript and wraps each in
      // LegacyWorkflow.CoreAbsScriptedOperation.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.UnityScripts, () =>
      {
        var unityScripts = new Meldanix.Common.Core.CoreObjectList<ICoreAbsScriptedOperation>();

        foreach (ScriptedOperation unityScript in ScriptedOperation.GetScriptedOperations<IWorkflowScript>(dataSourceName))
        {
          unityScripts.Add(new LegacyWorkflow.CoreAbsScriptedOperation(unityScript));
        }

        return unityScripts;
      });
    }

    public ICoreObjectList<ICoreAbsScriptedOperation> GetClientWorkflowUnityScripts(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Same as GetWorkflowUnityScripts, but the type argument IClientWorkflowScript selects a
      // different set of scripts, cached under a separate key.
      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.ClientWorkflowUnityScripts, () =>
      {
        var unityScripts = new Meldanix.Common.Core.CoreObjectList<ICoreAbsScriptedOperation>();

        foreach (ScriptedOperation unityScript in ScriptedOperation.GetScriptedOperations<IClientWorkflowScript>(dataSourceName))
        {
          unityScripts.Add(new LegacyWorkflow.CoreAbsScriptedOperation(unityScript));
        }

        return unityScripts;
      });
    }
    #endregion

    #region Approval Processes

    public ICoreObjectList<IApprovalProcess> GetApprovalProcesses(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return this.AddOrGetExisting(dataSourceName, CacheKeyEx.ApprovalProcesses, () => _approvalsDataAccess.Value.GetAllApprovalProcesses(dataSourceName));
    }
    #endregion

    #region Events

    /// <summary>
    /// Loads all events and all event property rows, indexes the properties by event ID and then by
    /// property name, and attaches each event's properties before caching the list.
    /// </summary>
    public ICoreObjectList<IEvent> GetEvents(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return AddOrGetExisting(dataSourceName, CacheKeyEx.Events, () =>
      {
        var workflowDataAccess = new WFDataAccess(dataSourceName);
        ICoreObjectList<IEvent> events = workflowDataAccess.GetAllWorkflowEvents();
        WorkflowEventPropsList eventProperties = workflowDataAccess.GetAllWorkflowEventProps();
        var eventId2EventPropertyNameDataObjects = new Dictionary<long, Dictionary<string, WorkflowEventProps>>();

        foreach (WorkflowEventProps eventProperty in eventProperties)
        {
          // A property row's ID is used as the owning event's ID. It is matched against
          // WorkflowEvent.ID below.
          if (!eventId2EventPropertyNameDataObjects.TryGetValue(eventProperty.ID, out Dictionary<string, WorkflowEventProps> eventPropertyDataObjects))
          {
            eventPropertyDataObjects = new Dictionary<string, WorkflowEventProps>();
            eventId2EventPropertyNameDataObjects.Add(eventProperty.ID, eventPropertyDataObjects);
          }

          // The indexer assignment means that a later row with the same ID and property name
          // replaces the earlier one. Example: rows (5,"Color"), (5,"Size") and (7,"Color") give
          // {5: {Color, Size}, 7: {Color}}.
          eventPropertyDataObjects[eventProperty.EventPropertyName] = eventProperty;
        }

        // Associate each event with its event properties
        if (eventId2EventPropertyNameDataObjects.HasItems())
        {
          // The explicit loop type casts each IEvent to WorkflowEvent, so every element of the
          // list must be a WorkflowEvent. An event with no rows, such as event 9 in the example
          // above, gets an empty dictionary. If there are no property rows at all, the events are
          // left untouched.
          foreach (WorkflowEvent workflowEvent in events)
          {
            if (!eventId2EventPropertyNameDataObjects.TryGetValue(workflowEvent.ID, out Dictionary<string, WorkflowEventProps> eventPropertyDataObjects))
            {
              eventPropertyDataObjects = new Dictionary<string, WorkflowEventProps>();
            }

            workflowEvent.EventProperties = eventPropertyDataObjects;
          }
        }

        return events;
      });
    }

    public IEnumerable<IWorkItemTypexWorkflowEvent> GetWorkItemTypexWFEventList(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      // Stores the work-item-type/workflow-event rows exactly as the event data access returns
      // them.
      return AddOrGetExisting(dataSourceName, CacheKeyEx.WorkItemTypexWFEvent, () => _wfEventDataAccess.GetAllWorkItemTypexWFEvents(dataSourceName));
    }

    #endregion

    #region Task Configurations

    public IReadOnlyDictionary<long, portfoliorelation> GetAdHocPortfolioRelationDataObjectMap(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // Both ad-hoc portfolio maps come from the task configuration data access. They are keyed by
      // ID and cached separately.
      return AddOrGetExisting(dataSourceName, CacheKeyEx.AdHocPortfolioRelationMap, () => _taskConfigurationDataAccess.GetAdHocPortfolioRelationDataObjectMap(dataSourceName));
    }

    public IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> GetAdHocPortfolioRelationMappingDataObjectsMap(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      return AddOrGetExisting(dataSourceName, CacheKeyEx.AdHocPortfolioRelationMappingsMap, () => _taskConfigurationDataAccess.GetAdHocPortfolioRelationMappingDataObjectsMap(dataSourceName));
    }
    #endregion

    #region Repository Properties
    public ICoreObjectList<IRepositoryProperty> GetRepositoryProperties(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      // Cached under RepositoryPropertiesMap, holding whatever list the repository property data
      // access returns.
      return AddOrGetExisting(dataSourceName, CacheKeyEx.RepositoryPropertiesMap, () => _repPropertyDataAccess.GetAllRepositoryProperties(dataSourceName));
    }
    #endregion

    #region Built In Task Configuration

    /// <summary>
    /// The type argument only selects the cache key: action uses ActionTaskConfigurations, and any
    /// other type uses RuleTaskConfigurations. The first call creates and caches an empty scope
    /// dictionary, so it returns false until CacheTaskConfigurations stores that scope.
    /// </summary>
    public bool TryGetTaskConfigurations<Tdataobject>(string dataSourceName, ScopeAndSubScope scope, out IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      CacheKey cacheKey = typeof(Tdataobject) == typeof(action) ? CacheKeyEx.ActionTaskConfigurations : CacheKeyEx.RuleTaskConfigurations;
      Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>> scope2Dictionary;
      scope2Dictionary = AddOrGetExisting(dataSourceName, cacheKey, () => new Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>>());

      // The same Dictionary instance is shared through the cache and is not thread-safe. This
      // method and CacheTaskConfigurations both lock on that instance.
      lock (scope2Dictionary)
        return scope2Dictionary.TryGetValue(scope, out taskId2Configuration);
    }

    /// <summary>
    /// Uses the same key selection and the same empty-dictionary creation as
    /// TryGetTaskConfigurations.
    /// </summary>
    public void CacheTaskConfigurations<Tdataobject>(string dataSourceName, ScopeAndSubScope scope, IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      CacheKey cacheKey = typeof(Tdataobject) == typeof(action) ? CacheKeyEx.ActionTaskConfigurations : CacheKeyEx.RuleTaskConfigurations;
      Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>> scope2Dictionary;
      scope2Dictionary = AddOrGetExisting(dataSourceName, cacheKey, () => new Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>>());

      // Indexer assignment, so a later call for the same scope replaces the earlier configuration
      // map.
      lock (scope2Dictionary)
        scope2Dictionary[scope] = taskId2Configuration;
    }
    #endregion

    #region API Tasks

    public ICoreObjectList<IApiTask> GetApiTasks(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      // API tasks are cached under their own key, with the usual load from the API task data
      // access on a miss.
      return AddOrGetExisting(dataSourceName, CacheKeyEx.ApiTasks, () => _apiTaskDataAccess.GetAllApiTasks(dataSourceName));
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// This method will load from Cache if exist otherwise populate cache
    /// </summary>
    private T AddOrGetExisting<T>(string dataSourceName, CacheKey cacheKey, Func<T> fnValueFactory)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentNotNull(fnValueFactory, nameof(fnValueFactory));

      // Each data source has its own ServerCache, so the same CacheKeyEx key holds separate values
      // for different data sources.
      ServerCache serverCache = DataSource.GetCache(dataSourceName);

      try
      {
        return serverCache.GetOrAddItem<T>(cacheKey, () => fnValueFactory());
      }
      catch (Exception e)
      {
        Logger.ILogger.LogWithProfile(LogLevel.Error, "cache", e.Message);
        serverCache.RemoveItem(cacheKey, true);
        throw;
      }
    }
    #endregion

    /// <summary>
    /// Holds the work-item-type/system-task rows for one data source. It resolves each row's task
    /// list against the current cache contents every time it is queried.
    /// </summary>
    private class WorkItemTypexSystemTaskListMap : IWorkItemTypexSystemTaskListMap
    {
      private readonly IDataSourceCache _dataSourceCache;
      private readonly ISessionCache _sessionCache;
      private readonly IEnumerable<IWorkItemTypexSystemTaskList> _workItemTypexTaskList;

      public WorkItemTypexSystemTaskListMap(IDataSourceCache dataSourceCache, ISessionCache sessionCache, IEnumerable<IWorkItemTypexSystemTaskList> workItemTypexTaskList)
      {
        Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
        Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
        Guard.VerifyArgumentNotNull(workItemTypexTaskList, nameof(workItemTypexTaskList));

        _dataSourceCache = dataSourceCache;
        _sessionCache = sessionCache;
        _workItemTypexTaskList = workItemTypexTaskList;
      }

      /// <summary>
      /// itemTypeID must be zero or greater. Matching rows, lookup, the disabled and system checks,
      /// and sorting are done in FilterSystemTasks.
      /// </summary>
      public ICoreObjectList<ITaskList> GetSystemTasksForItemType(ISession session, WorkItemType workItemType, long itemTypeID)
      {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentGreaterThanEqualZero(itemTypeID, nameof(itemTypeID));

        return FilterSystemTasks(session, _workItemTypexTaskList, workItemType, itemTypeID);
      }

      /// <summary>
      /// A linear scan that returns every row whose TaskListID equals systemTaskId, in a new list.
      /// If no row matches, the list is empty.
      /// </summary>
      public IEnumerable<IWorkItemTypexSystemTaskList> GetWorkItemTypesForSystemTasks(long systemTaskId)
      {
        Guard.VerifyArgumentGreaterThanEqualZero(systemTaskId, nameof(systemTaskId));

        var workItemTypes = new List<IWorkItemTypexSystemTaskList>();

        foreach (var item in _workItemTypexTaskList)
        {
          if (item.TaskListID == systemTaskId)
            workItemTypes.Add(item);
        }

        return workItemTypes;
      }

      /// <summary>
      /// Service accounts take the data-source-wide system task list, and other users take the
      /// session cache's list for their session. A row must match both the work item type and
      /// itemTypeID. Its task list must be found, be a system task and not be disabled. Example:
      /// rows (type X, item 3, task 7), (X, 3, task 8) and (Y, 3, task 9) queried for (X, 3) look
      /// up tasks 7 and 8. If task 8 is disabled, the result holds only task 7.
      /// </summary>
      private ICoreObjectList<ITaskList> FilterSystemTasks(
        ISession session,
        IEnumerable<IWorkItemTypexSystemTaskList> workItemTypeToSystemTaskList,
        WorkItemType workItemType,
        long itemTypeID)
      {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(workItemTypeToSystemTaskList, nameof(workItemTypeToSystemTaskList));
        Guard.DoNotVerify(itemTypeID);

        var filteredSystemTasks = new Meldanix.Common.Core.CoreObjectList<ITaskList>();
        ICoreObjectList<ITaskList> systemTasks;

        if (session.User.IsServiceAccount)
        {
          systemTasks = _dataSourceCache.GetSystemTasks(session.DataSourceName);
        }
        else
        {
          systemTasks = _sessionCache.GetSystemTasks(session);
        }

        foreach (IWorkItemTypexSystemTaskList workItemSystemTask in workItemTypeToSystemTaskList)
        {
          if (workItemSystemTask.WorkItemType != workItemType || workItemSystemTask.ItemTypeID != itemTypeID)
            continue;

          ITaskList taskList = systemTasks.Find(workItemSystemTask.TaskListID);

          // Find can return null when the row names a task list that is not in the chosen list,
          // for example one outside the session's view, so such rows are skipped.
          if (taskList != null && taskList.IsSystemTask && !taskList.IsDisabled)
            filteredSystemTasks.Add(taskList);
        }

        // Sorted by name after filtering, so the order does not depend on the order of the
        // association rows.
        filteredSystemTasks.SortByName();
        return filteredSystemTasks;
      }
    }
  }
}
