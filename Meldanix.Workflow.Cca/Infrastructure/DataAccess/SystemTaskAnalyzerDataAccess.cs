/*
 * Reads, by system task id, the rows needed to analyse one system task: the task list row itself,
 * plus the task lists, task list links, actions and rules stored under scope 0 with that id as
 * their subscope. Each query is built once as a static field with a single Value slot that
 * receives the id. Each public method opens its own DatabaseContext on the configured data source,
 * runs one query and shapes the rows. Lookups come back keyed by their number so callers can join
 * them in memory, for example a link's tasklistnum against the task list dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class SystemTaskAnalyzerDataAccess : DataAccessBase, ISystemTaskAnalyzerDataAccess
    {
        /// <summary>
        /// Matches only when the row with that number also carries the SystemTask flag, so an
        /// ordinary task list with the same number yields no row.
        /// </summary>
        private static readonly IQuery _getSystemTaskQuery = Select.From<tasklist>()
            .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Value
            .And.Column(tasklist.Columns.FLAGS).HasFlagSet.ConstantValue(TaskListFlags.SystemTask)
            .EndQuery;

        private readonly string _dataSourceName;

        /// <summary>
        /// Scope 0 with the system task id as subscope selects the task lists belonging to that
        /// system task; the id fills the only Value slot.
        /// </summary>
        private static readonly IQuery _getTaskListsQuery = Select.From<tasklist>()
            .Where.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(0L)
            .And.Column(tasklist.Columns.SUBSCOPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// The join lets links be filtered by their parent task list's scope and subscope.
        /// </summary>
        private static readonly IQuery _getTaskListLinksQuery = Select.From<tasklistxtask>()
            .InnerJoin<tasklist>()
            .On.Column(tasklistxtask.Columns.TASKLISTNUM)
            .Equals.Column(tasklist.Columns.TASKLISTNUM)
            .Where.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(0L)
            .And.Column(tasklist.Columns.SUBSCOPE).Equals.Value
            .EndQuery;

        private static readonly IQuery _getActionsQuery = Select.From<action>()
            .Where.Column(action.Columns.SCOPE).Equals.ConstantValue(0L)
            .And.Column(action.Columns.SUBSCOPE).Equals.Value
            .EndQuery;

        private static readonly IQuery _getRulesQuery = Select.From<ruletable>()
            .Where.Column(ruletable.Columns.SCOPE).Equals.ConstantValue(0L)
            .And.Column(ruletable.Columns.SUBSCOPE).Equals.Value
            .EndQuery;

        public SystemTaskAnalyzerDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public tasklist GetSystemTask(long systemTaskId)
        {
            var dbc = new DatabaseContext(_dataSourceName);

            // Returns null when no flagged row has that number.
            return dbc.Execute(_getSystemTaskQuery, systemTaskId)
                .Select(o => o.GetDataObject<tasklist>())
                .FirstOrDefault();
        }

        public IReadOnlyDictionary<long, tasklist> GetTaskLists(long systemTaskId)
        {
            var dbc = new DatabaseContext(_dataSourceName);

            // Grouping before ToDictionary keeps the first row for a repeated tasklistnum instead
            // of throwing on a duplicate key; no rows give an empty dictionary.
            return dbc.Execute(_getTaskListsQuery, systemTaskId)
                .Select(o => o.GetDataObject<tasklist>())
                .GroupBy(o => o.tasklistnum)
                .ToDictionary(o => o.Key, o => o.First());
        }

        public IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks(long systemTaskId)
        {
            var dbc = new DatabaseContext(_dataSourceName);

            // Unlike the other lookups, every row of a group is kept, so a task list with three
            // links maps to a three-element array, and a list without links has no entry.
            return dbc.Execute(_getTaskListLinksQuery, systemTaskId)
                .Select(o => o.GetDataObject<tasklistxtask>())
                .GroupBy(o => o.tasklistnum)
                .ToDictionary(o => o.Key, o => o.ToArray());
        }

        public IReadOnlyDictionary<long, action> GetActions(long systemTaskId)
        {
            var dbc = new DatabaseContext(_dataSourceName);

            return dbc.Execute(_getActionsQuery, systemTaskId)
                .Select(o => o.GetDataObject<action>())
                .GroupBy(o => o.actionnum)
                .ToDictionary(o => o.Key, o => o.First());
        }

        public IReadOnlyDictionary<long, ruletable> GetRules(long systemTaskId)
        {
            var dbc = new DatabaseContext(_dataSourceName);

            return dbc.Execute(_getRulesQuery, systemTaskId)
                .Select(o => o.GetDataObject<ruletable>())
                .GroupBy(o => o.rulenum)
                .ToDictionary(o => o.Key, o => o.First());
        }
    }
}
