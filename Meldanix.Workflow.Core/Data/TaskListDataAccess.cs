/*
 * Loads task list definitions and their related rows from a named data source and turns them into
 * workflow objects. Each public method opens a new database context and runs one of the static
 * queries declared at the top. It then maps the rows to wrappers: TaskList instances built through
 * the injected service provider, grouped configuration properties, task links, or the two private
 * item-type adapters. One method writes instead of reading, setting the log-execution flag on a
 * single task list. The database rows are read into lists or dictionaries before each method
 * returns.
 */
#nullable enable

using System;
using System.Collections.Generic;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Data;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Workflow.Core.Data;

/// <summary>
/// Singleton; its only instance state is the service provider, used when creating TaskList objects.
/// </summary>
[ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
[DependencyInjected(ServiceLifetime.Singleton, typeof(ITaskListDataAccess))]
internal class TaskListDataAccess : DataAccessBase, ITaskListDataAccess
{
    /// <summary>
    /// A single bit (2^18), applied to the tasklist FLAGS column through SetFlag in the update
    /// query below.
    /// </summary>
    private const long LogExecutionEnabledFlag = 262144L;

    private readonly IServiceProvider _serviceProvider;

    #region Static queries

    /// <summary>
    /// Update that applies the log-execution bit to one task list; the only placeholder is the task
    /// list ID, and the flag constant is built into the query rather than passed on each call.
    /// </summary>
    private static readonly IModifierQuery<tasklist> _enableTaskListLogExecutionFlagQuery = Update<tasklist>
                                                                         .Set
                                                                         .Column(tasklist.Columns.FLAGS)
                                                                         .SetFlag.ConstantValue(
                                                                             LogExecutionEnabledFlag)
                                                                         .Where
                                                                         .Column(tasklist.Columns.TASKLISTNUM)
                                                                         .Equals.Value
                                                                         .EndQuery;

    /// <summary>
    /// Reads every property row for every task list; the grouping by task list happens in memory in
    /// GetAllTaskListProperties.
    /// </summary>
    private static readonly IQuery _getTaskListPropertiesQuery = Select
                                                                 .From<tasklistprops>()
                                                                 .EndQuery;

    private static readonly IQuery _getAllTaskLists = Select
                                                      .From<tasklist>()
                                                      .EndQuery;

    private static readonly IQuery _getLegacyItemTypeSystemTasks = Select
                                                                   .From<itemtypextasklist>()
                                                                   .EndQuery;

    private static readonly IQuery _getUnityItemTypeSystemTasks = Select
                                                                  .From<workitemtypextasklist>()
                                                                  .EndQuery;

    /// <summary>
    /// Task lists a user can reach through any of the user's groups; DISTINCT collapses a list
    /// granted through several groups into one row. The single placeholder is the user ID.
    /// </summary>
    private static readonly IQuery _getTaskListIdsForUserId = Select
                                                               .Distinct.Columns(tasklist.Columns.TASKLISTNUM)
                                                               .From<tasklist>()
                                                               .InnerJoin<usergxtasklist>()
                                                               .On.Column(usergxtasklist.Columns.TASKLISTNUM)
                                                               .Equals.Column(tasklist.Columns.TASKLISTNUM)
                                                               .InnerJoin<userxusergroup>()
                                                               .On.Column(userxusergroup.Columns.USERGROUPNUM)
                                                               .Equals.Column(usergxtasklist.Columns.USERGROUPNUM)
                                                               .Where.Column(userxusergroup.Columns.USERNUM)
                                                               .Equals.Value
                                                               .EndQuery;

    /// <summary>
    /// Sorted by task list and then by sequence, so the rows arrive grouped and in order.
    /// </summary>
    private static readonly IQuery _getTaskListxTasksQuery = Select
                                                             .From<tasklistxtask>()
                                                             .OrderAscendingBy.Column(tasklistxtask.Columns.TASKLISTNUM)
                                                             .OrderAscendingBy.Column(tasklistxtask.Columns.SEQNUM)
                                                             .EndQuery;

    #endregion

    /// <summary>
    /// The provider is kept to build TaskList instances, letting ActivatorUtilities resolve that
    /// type's other constructor dependencies.
    /// </summary>
    public TaskListDataAccess(IServiceProvider serviceProvider)
    {
        Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));

        _serviceProvider = serviceProvider;
    }

    public void EnableTaskListLogExecution(string dataSourceName, long taskListID)
    {
        Guard.StringIsNotNullOrWhitespace(dataSourceName);
        Guard.VerifyArgumentGreaterThanEqualZero(taskListID);

        // The generic query is passed as the non-generic IModifierQuery; the task list ID fills
        // its only placeholder.
        NewDatabaseContext(dataSourceName)
            .Execute((IModifierQuery)_enableTaskListLogExecutionFlagQuery, taskListID);
    }

    public IReadOnlyDictionary<long, IConfigurationProperties> GetAllTaskListProperties(string dataSourceName)
    {
        Guard.StringIsNotNullOrWhitespace(dataSourceName);

        // Rows are grouped by tasklistnum, and each group becomes one ConfigurationProperties, so
        // only task lists with at least one property row get an entry; a list with none is absent
        // rather than mapped to an empty set. Group keys are unique, so ToDictionary cannot meet a
        // duplicate key. Example: rows for lists 5, 5 and 9 give key 5 with two rows and key 9
        // with one.
        return NewDatabaseContext(dataSourceName)
               .Execute(_getTaskListPropertiesQuery)
               .Select(o => o.GetDataObject<tasklistprops>())
               .GroupBy(o => o.tasklistnum)
               .ToDictionary(o => o.Key, o => (IConfigurationProperties)new ConfigurationProperties(o));
    }

    public ICoreObjectList<ITaskList> GetAllTaskLists(string dataSourceName)
    {
        Guard.StringIsNotNullOrWhitespace(dataSourceName);

        var taskLists = new CoreObjectList<ITaskList>();
        IEnumerable<tasklist> tasklists = NewDatabaseContext(dataSourceName)
                                                .Execute(_getAllTaskLists)
                                                .Select(o => o.GetDataObject<tasklist>());
        foreach (tasklist tasklist in tasklists)
        {
            // dataSourceName and the row are passed as explicit constructor arguments; any other
            // TaskList constructor parameters are resolved from the service provider.
            taskLists.Add(ActivatorUtilities.CreateInstance<TaskList>(_serviceProvider, dataSourceName, tasklist));
        }

        return taskLists;
    }

        /// <summary>
        /// Merges two mapping tables into one list: rows from itemtypextasklist first, then rows
        /// from workitemtypextasklist. Each kind is wrapped in its own adapter, so callers see one
        /// interface. Each table is read through a separate database context, and duplicates across
        /// the two tables are kept.
        /// </summary>
        public IEnumerable<IWorkItemTypexSystemTaskList> GetWorkItemTypeSystemTasks(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName);

            var itemTypesToTaskLists = new List<IWorkItemTypexSystemTaskList>();

            IEnumerable<itemtypextasklist> legacyTaskLists = NewDatabaseContext(dataSourceName)
                                                             .Execute(_getLegacyItemTypeSystemTasks)
                                                             .Select(o => o.GetDataObject<itemtypextasklist>());
            foreach (itemtypextasklist legacyTaskList in legacyTaskLists)
            {
                itemTypesToTaskLists.Add(new LegacyItemTypexTaskList(dataSourceName, legacyTaskList));
            }

            IEnumerable<workitemtypextasklist> workItemTaskLists = NewDatabaseContext(dataSourceName)
                                                                   .Execute(_getUnityItemTypeSystemTasks)
                                                                   .Select(o => o.GetDataObject<workitemtypextasklist>());
            foreach (workitemtypextasklist workItemTaskList in workItemTaskLists)
            {
                itemTypesToTaskLists.Add(new WorkItemTypexTaskList(dataSourceName, workItemTaskList));
            }

            return itemTypesToTaskLists;
        }

    public IEnumerable<long> GetTaskListIdsForUser(string dataSourceName, long userID)
    {
        Guard.StringIsNotNullOrWhitespace(dataSourceName);
        Guard.VerifyArgumentGreaterThanEqualZero(userID);
        // Zero gets past the guard but is answered with an empty sequence, without opening a
        // database context.
        if (userID == 0)
        {
            return Enumerable.Empty<long>();
        }

        var taskListIDs = new List<long>();

        // The query selects only the TASKLISTNUM column, so tasklistnum is the only field read
        // from each mapped row.
        IEnumerable<tasklist> tasklists = NewDatabaseContext(dataSourceName)
                                                .Execute(_getTaskListIdsForUserId, userID)
                                                .Select(o => o.GetDataObject<tasklist>());
        foreach (tasklist tasklist in tasklists)
        {
            taskListIDs.Add(tasklist.tasklistnum);
        }

        return taskListIDs;
    }

    /// <summary>
    /// Reads all task-to-list links once and groups them by task list ID; each value is ordered by
    /// Sequence. OrderBy is lazy, so each enumeration of a value sorts its group again.
    /// </summary>
    public IDictionary<long, IOrderedEnumerable<ITaskListxTask>> GetTaskListXTasks(string dataSourceName)
    {
        Guard.StringIsNotNullOrWhitespace(dataSourceName);

        DatabaseContext db = NewDatabaseContext(dataSourceName);
        var taskLists = new List<ITaskListxTask>();
        foreach (AggregateDataObject row in db.Execute(_getTaskListxTasksQuery))
        {
            taskLists.Add(new TaskListxTask(dataSourceName, row.GetDataObject<tasklistxtask>()));
        }

        // OrderBy is stable, so links with equal Sequence keep the order the query returned them
        // in. Example: links (list 7, seq 2) and (list 7, seq 1) give key 7 with the seq 1 link
        // first.
        return taskLists.GroupBy(o => o.TaskListID).ToDictionary(o => o.Key, o => o.OrderBy(o2 => o2.Sequence));
    }

    /// <summary>
    /// Adapter that exposes a legacy itemtypextasklist row through IWorkItemTypexSystemTaskList.
    /// </summary>
    private class LegacyItemTypexTaskList : WFCoreDataObjectContainer<itemtypextasklist>, IWorkItemTypexSystemTaskList
    {
        public LegacyItemTypexTaskList(string dataSourceName, itemtypextasklist dataObject)
            : base(dataSourceName, dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName);
            Guard.VerifyArgumentNotNull(dataObject);
        }

        public WorkItemType WorkItemType
        {
            get
            {
                // A wfcontenttype of 0 maps to WorkItemType.Document; any other value is cast
                // straight to the enum with no range check. For example, 3 becomes (WorkItemType)3
                // whether or not a member has that value.
                WorkItemType workItemType = WorkItemType.Document;
                if (dataObject.wfcontenttype == 0)
                {
                    workItemType = WorkItemType.Document;
                }
                else
                {
                    workItemType = (WorkItemType)dataObject.wfcontenttype;
                }

                return workItemType;
            }
        }

        public long ItemTypeID => dataObject.itemtypenum;

        /// <summary>
        /// Returns the raw wfcontenttype, so it stays 0 where WorkItemType reports Document.
        /// </summary>
        public long WorkItemClassID => dataObject.wfcontenttype;

        public long TaskListID => dataObject.tasklistnum;
    }

    /// <summary>
    /// Same mapping as LegacyItemTypexTaskList, but over workitemtypextasklist rows; the two differ
    /// only in the table they wrap.
    /// </summary>
    private class WorkItemTypexTaskList : WFCoreDataObjectContainer<workitemtypextasklist>, IWorkItemTypexSystemTaskList
    {
        public WorkItemTypexTaskList(string dataSourceName, workitemtypextasklist dataObject)
            : base(dataSourceName, dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName);
            Guard.VerifyArgumentNotNull(dataObject);
        }

        public WorkItemType WorkItemType
        {
            get
            {
                // Same 0-to-Document rule as the legacy adapter; a change to one should be made to
                // both.
                WorkItemType workItemType = WorkItemType.Document;
                if (dataObject.wfcontenttype == 0)
                {
                    workItemType = WorkItemType.Document;
                }
                else
                {
                    workItemType = (WorkItemType)dataObject.wfcontenttype;
                }

                return workItemType;
            }
        }

        public long ItemTypeID => dataObject.itemtypenum;

        public long WorkItemClassID => dataObject.wfcontenttype;

        public long TaskListID => dataObject.tasklistnum;
    }
}
