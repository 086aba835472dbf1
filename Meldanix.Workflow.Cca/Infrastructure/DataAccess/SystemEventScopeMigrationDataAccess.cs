/*
 * Reads every system event, task list, task-list link, action and rule tied to scope -1, and
 * passes duplication requests to inherited helpers with the scope fixed to -1 and a target event
 * id. HasItemsToMigrate reports whether any task list, action or rule still sits at scope -1 with
 * SUBSCOPE 0. Each read builds its own DatabaseContext from the data source name, which is also
 * handed to the base class. Rows are grouped by their number, so a repeated number keeps only its
 * first row, except links, which keep every row per task list.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using System.Linq;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class SystemEventScopeMigrationDataAccess : ScopeMigrationDataAccess, ISystemEventScopeMigrationDataAccess
    {
        /// <summary>
        /// Scope value used both in the static query filters and as the scope argument of every
        /// Duplicate call.
        /// </summary>
        private const long SystemEventScope = -1;
        private readonly string _dataSourceName;

        public SystemEventScopeMigrationDataAccess(string dataSourceName) : base(dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// The union query returns rows from the task list, action and rule branches; any row at
        /// all means at least one item still has SUBSCOPE 0, so the count only needs to exceed
        /// zero.
        /// </summary>
        public override bool HasItemsToMigrate()
        {
            var numItems = new DatabaseContext(_dataSourceName)
                .Execute(_hasItemsToUpgradeQuery)
                .Count();

            return numItems > 0;
        }

        /// <summary>
        /// Filters on SCOPETYPE rather than SCOPE, unlike the other reads in this class.
        /// </summary>
        public IReadOnlyDictionary<long, wfevent> GetSystemEvents()
        {
            var systemEventsById = new DatabaseContext(_dataSourceName)
                .Execute(_getSystemEventsQuery)
                .Select(o => o.GetDataObject<wfevent>())
                .GroupBy(o => o.wfeventnum)
                .ToDictionary(o => o.Key, o => o.First());

            return systemEventsById;
        }

        /// <summary>
        /// These reads have no SUBSCOPE filter, so rows of every SUBSCOPE value at scope -1 are
        /// returned together, unlike the per-event reads that match SUBSCOPE to one event id.
        /// </summary>
        public override IReadOnlyDictionary<long, action> GetActions()
        {
            var actionsById = new DatabaseContext(_dataSourceName)
                .Execute(_getActionsQuery)
                .Select(o => o.GetDataObject<action>())
                .GroupBy(o => o.actionnum)
                .ToDictionary(o => o.Key, o => o.First());

            return actionsById;
        }

        public override IReadOnlyDictionary<long, ruletable> GetRules()
        {
            var rulesById = new DatabaseContext(_dataSourceName)
                .Execute(_getRulesQuery)
                .Select(o => o.GetDataObject<ruletable>())
                .GroupBy(o => o.rulenum)
                .ToDictionary(o => o.Key, o => o.First());

            return rulesById;
        }

        public override IReadOnlyDictionary<long, tasklist> GetTaskLists()
        {
            var taskListssById = new DatabaseContext(_dataSourceName)
                .Execute(_getTaskListsQuery)
                .Select(o => o.GetDataObject<tasklist>())
                .GroupBy(o => o.tasklistnum)
                .ToDictionary(o => o.Key, o => o.First());

            return taskListssById;
        }

        /// <summary>
        /// Every link whose task list has scope -1 is kept, grouped into one array per tasklistnum;
        /// the inner join excludes links whose task list is at another scope.
        /// </summary>
        public override IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListxTaskLinks()
        {
            var taskListLinksById = new DatabaseContext(_dataSourceName)
                .Execute(_getTaskListLinksQuery)
                .Select(o => o.GetDataObject<tasklistxtask>())
                .GroupBy(o => o.tasklistnum)
                .ToDictionary(o => o.Key, o => o.ToArray());

            return taskListLinksById;
        }

        /// <summary>
        /// Forwards to the inherited overload with the data source name and SystemEventScope, so
        /// callers supply only the item id and the target event id; DuplicateRule and
        /// DuplicateTaskList do the same.
        /// </summary>
        public override action DuplicateAction(long actionId, long systemEventId)
        {
            return DuplicateAction(_dataSourceName, actionId, SystemEventScope, systemEventId);
        }

        public override ruletable DuplicateRule(long ruleId, long systemEventId)
        {
            return DuplicateRule(_dataSourceName, ruleId, SystemEventScope, systemEventId);
        }

        public override tasklist DuplicateTaskList(long taskListId, long systemEventId)
        {
            return DuplicateTaskList(
                _dataSourceName,
                taskListId,
                SystemEventScope,
                systemEventId);
        }

        /// <summary>
        /// UNION ALL keeps a row from each branch rather than merging equal values, so a task list
        /// and an action that share a number still count as two rows. Only whether the total is
        /// above zero matters to HasItemsToMigrate.
        /// </summary>
        private static readonly IQuery _hasItemsToUpgradeQuery =
            Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                  .Where.MAXROWCOUNT(1)
                        .And.Column(tasklist.Columns.SCOPE).Equals
                            .ConstantValue(SystemEventScope)
                        .And.Column(tasklist.Columns.SUBSCOPE).Equals
                            .ConstantValue(0)
                  .UnionAll(Select.Columns(action.Columns.ACTIONNUM).From<action>()
                                .Where.MAXROWCOUNT(1)
                                     .And.Column(action.Columns.SCOPE).Equals
                                        .ConstantValue(SystemEventScope)
                                     .And.Column(action.Columns.SUBSCOPE).Equals
                                        .ConstantValue(0))
                  .UnionAll(Select.Columns(ruletable.Columns.RULENUM).From<ruletable>()
                                .Where.MAXROWCOUNT(1)
                                     .And.Column(ruletable.Columns.SCOPE).Equals
                                        .ConstantValue(SystemEventScope)
                                     .And.Column(ruletable.Columns.SUBSCOPE).Equals
                                        .ConstantValue(0))
                  .EndQuery;

        private static readonly IQuery _getSystemEventsQuery =
            Select.From<wfevent>()
                  .Where.Column(wfevent.Columns.SCOPETYPE).Equals
                      .ConstantValue(SystemEventScope)
                  .EndQuery;

        private static readonly IQuery _getActionsQuery =
            Select.From<action>()
                  .Where.Column(action.Columns.SCOPE).Equals
                      .ConstantValue(SystemEventScope)
                  .EndQuery;

        private static readonly IQuery _getRulesQuery =
            Select.From<ruletable>()
                  .Where.Column(ruletable.Columns.SCOPE).Equals
                      .ConstantValue(SystemEventScope)
                  .EndQuery;

        private static readonly IQuery _getTaskListsQuery =
            Select.From<tasklist>()
                  .Where.Column(tasklist.Columns.SCOPE).Equals
                      .ConstantValue(SystemEventScope)
                  .EndQuery;

        private static readonly IQuery _getTaskListLinksQuery =
            Select.From<tasklistxtask>()
                  .InnerJoin<tasklist>().On
                      .Column(tasklistxtask.Columns.TASKLISTNUM).Equals
                      .Column(tasklist.Columns.TASKLISTNUM)
                  .Where.Column(tasklist.Columns.SCOPE).Equals
                      .ConstantValue(SystemEventScope)
                  .EndQuery;
    }
}
