/*
 * Resolves task lists, ad hoc tasks and system tasks by delegating to two caches: one for the
 * whole data source, keyed by data source name, and one per session. ID lookups fetch the full
 * list and call Find on it. System-task lookups read the data-source list for service accounts and
 * the session list for other users. They then either ask a per-type map or filter by work item
 * type. GetSystemTasks builds on GetSystemTasksForItemType and keeps only the task lists that
 * every given work item shares.
 */
using Meldanix.Common.Core;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Services;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Providers
{
  [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(ITaskListProvider))]
  internal class TaskListProvider : ITaskListProvider
  {
    private readonly IDataSourceCache _dataSourceCache;
    private readonly ISessionCache _sessionCache;
    private readonly IClassProvider _classProvider;
    private readonly IObjectService _objectService;
    private readonly IWorkItemMetaService _workItemMetaService;

    public TaskListProvider(IDataSourceCache dataSourceCache,
      ISessionCache sessionCache,
      IClassProvider classProvider,
      IObjectService objectService,
      IWorkItemMetaService workItemMetaService)
    {
      Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
      Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
      Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
      Guard.VerifyArgumentNotNull(objectService, nameof(objectService));
      Guard.VerifyArgumentNotNull(workItemMetaService, nameof(workItemMetaService));
      this._dataSourceCache = dataSourceCache;
      this._sessionCache = sessionCache;
      this._classProvider = classProvider;
      this._objectService = objectService;
      this._workItemMetaService = workItemMetaService;
    }

    public ICoreObjectList<ITaskList> GetTaskLists(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      return this._dataSourceCache.GetTaskLists(dataSourceName);
    }

    public ICoreObjectList<ITaskList> GetTaskLists(Meldanix.ISession session)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      return this._sessionCache.GetTaskLists(session);
    }

    public ITaskList GetTaskList(string dataSourceName, long id)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));
      // An ID of 0 means no task list and returns null before the cache is read; negative IDs are
      // left to the guard above.
      if (id == 0L)
        return (ITaskList) null;
      return this.GetTaskLists(dataSourceName).Find(id);
    }

    public ITaskList GetTaskList(Meldanix.ISession session, long id)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));
      // Same 0-means-none rule as the data-source overload, but the list comes from the session
      // cache.
      if (id == 0L)
        return (ITaskList) null;
      return this.GetTaskLists(session).Find(id);
    }

    public ICoreObjectList<ITaskList> GetAdhocTasks(Meldanix.ISession session)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      return this._sessionCache.GetAdhocTasks(session);
    }

    public ITaskList GetSystemTask(Meldanix.ISession session, long systemTaskID)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentGreaterThanEqualZero(systemTaskID, nameof(systemTaskID));
      ICoreObjectList<ITaskList> systemTasks = (ICoreObjectList<ITaskList>) null;
      // Service accounts read the data-source-wide list and other users read their session's list.
      // Unlike GetTaskList, an ID of 0 is not short-circuited and goes straight to Find.
      if (session.User.IsServiceAccount)
        systemTasks = this._dataSourceCache.GetSystemTasks(session.DataSourceName);
      else
        systemTasks = this._sessionCache.GetSystemTasks(session);
      return systemTasks.Find(systemTaskID);
    }

    public ICoreObjectList<ITaskList> GetSystemTasksForItemType(
      Meldanix.ISession session,
      WorkItemType workItemType,
      long itemTypeID)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentGreaterThanEqualZero(itemTypeID, nameof(itemTypeID));
      // When the metadata for this work item type says it supports item types, the data source's
      // type-to-task-list map answers directly and the filtering branch below is skipped.
      if (this._workItemMetaService.GetWorkItemMeta(workItemType).SupportsItemTypes)
        return (ICoreObjectList<ITaskList>) this._dataSourceCache.GetWorkItemTypexTaskListMap(session.DataSourceName).GetSystemTasksForItemType(session, workItemType, itemTypeID);
      // On this path itemTypeID plays no part: every system task visible to the caller whose
      // WorkItemType matches is copied into a new list.
      CoreObjectList<ITaskList> coreObjectList = new CoreObjectList<ITaskList>();
      ICoreObjectList<ITaskList> source;
      if (session.User.IsServiceAccount)
        source = this._dataSourceCache.GetSystemTasks(session.DataSourceName);
      else
        source = this._sessionCache.GetSystemTasks(session);
      foreach (ITaskList taskList in (IEnumerable<ITaskList>) source)
      {
        if (taskList.WorkItemType == workItemType)
          coreObjectList.Add(taskList);
      }
      return (ICoreObjectList<ITaskList>) coreObjectList;
    }

    public ICoreObjectList<ITaskList> GetMedicalRecordSystemTasksForItemType(
      Meldanix.ISession session,
      long itemTypeID)
    {
      // Medical-record system tasks come from the map returned by GetChartTaskListxDocTypes for
      // the session's data source, with no split between service accounts and other users.
      Guard.VerifyArgumentGreaterThanEqualZero(itemTypeID, nameof(itemTypeID));
      Guard.VerifyArgumentNotNull(session, nameof(session));
      return (ICoreObjectList<ITaskList>) this._dataSourceCache.GetChartTaskListxDocTypes(session.DataSourceName).GetSystemTasksForItemType(session, itemTypeID);
    }

    public ICoreObjectList<ITaskList> GetSystemTasks(
      Meldanix.ISession session,
      IEnumerable<IWorkItem> workItemList)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(workItemList, nameof(workItemList));
      // All items must share one work item type. An empty sequence (zero distinct types) or a mix
      // of types returns an empty list.
      if (workItemList.Select<IWorkItem, WorkItemType>((Func<IWorkItem, WorkItemType>) (o => o.WorkItemType)).Distinct<WorkItemType>().Count<WorkItemType>() != 1)
        return (ICoreObjectList<ITaskList>) new CoreObjectList<ITaskList>();
      // Counts, for each system task list, how many of the given work items it applies to.
      Dictionary<ITaskList, int> dictionary = new Dictionary<ITaskList, int>();
      foreach (IWorkItem workItem in workItemList)
      {
        WorkItemType workItemType = workItem.WorkItemType;
        long itemTypeId = workItem.ItemTypeID;
        // For a medical record whose class is extended by other classes, the item type ID is
        // replaced with the ID of the class assigned to that object, so the lookup uses the more
        // specific class.
        if (workItem.WorkItemType == WorkItemType.MedicalRecord && this._classProvider.FromID(session.DataSourceName, workItem.ItemTypeID).IsExtendedBy.Count > 0)
          itemTypeId = ((ICoreObjectIndexedById) this._objectService.GetClassForObjectId(session, workItem.ID)).ID;
        foreach (ITaskList key in (IEnumerable<ITaskList>) this.GetSystemTasksForItemType(session, workItemType, itemTypeId))
        {
          int count;
          if (!dictionary.TryGetValue(key, out count))
            count = 0;
          int newCount = count + 1;
          dictionary[key] = newCount;
        }
      }
      // Keeps a task list only if its count equals the number of work items, which gives the
      // intersection. For example, with three items, a list returned for all three has count 3 and
      // is kept, while one returned for only two is dropped. The input sequence is enumerated
      // again here for each dictionary entry.
      return (ICoreObjectList<ITaskList>) new CoreObjectList<ITaskList>(dictionary.Where<KeyValuePair<ITaskList, int>>((Func<KeyValuePair<ITaskList, int>, bool>) (kvp => kvp.Value == workItemList.Count<IWorkItem>())).Select<KeyValuePair<ITaskList, int>, ITaskList>((Func<KeyValuePair<ITaskList, int>, ITaskList>) (o => o.Key)));
    }
  }
}
