/*
 * Reads one system event row and the task lists, task-list links, actions and rules attached to
 * it. Each read runs its own static query on a fresh DatabaseContext for the configured data
 * source. The event itself is matched on WFEVENTNUM with SCOPE 0, while attached items are matched
 * with SCOPE -1 and SUBSCOPE equal to the event id. Results come back keyed by each row's number
 * so callers can look items up by id, and no state besides the data source name is shared between
 * calls.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using System.Linq;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class SystemEventAnalyzerDataAccess : DataAccessBase, ISystemEventAnalyzerDataAccess
    {
        private readonly string _dataSourceName;

        public SystemEventAnalyzerDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Returns the first matching row, or the default value of wfevent when the id has no row
        /// with SCOPE 0.
        /// </summary>
        public wfevent GetSystemEvent(long systemEventId)
        {
            var results = new DatabaseContext(_dataSourceName)
                .Execute(_getSystemEventQuery, systemEventId)
                .Select(o => o.GetDataObject<wfevent>())
                .FirstOrDefault();

            return results;
        }

        /// <summary>
        /// Grouping by tasklistnum before ToDictionary keeps only the first row for each number, so
        /// a repeated number does not make ToDictionary throw; GetActions and GetRules follow the
        /// same pattern with their own key columns.
        /// </summary>
        public IReadOnlyDictionary<long, tasklist> GetTaskLists(long systemEventId)
        {
            var results = new DatabaseContext(_dataSourceName)
                .Execute(_getTaskListsQuery, systemEventId)
                .Select(o => o.GetDataObject<tasklist>())
                .GroupBy(o => o.tasklistnum)
                .ToDictionary(o => o.Key, o => o.First());

            return results;
        }

        /// <summary>
        /// Unlike the other lookups, every link row is kept: rows with tasklistnum 7, 7 and 9 give
        /// a dictionary mapping 7 to two links and 9 to one. A task list with no links has no key
        /// at all.
        /// </summary>
        public IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks(long systemEventId)
        {
            var results = new DatabaseContext(_dataSourceName)
                .Execute(_getTaskListLinksQuery, systemEventId)
                .Select(o => o.GetDataObject<tasklistxtask>())
                .GroupBy(o => o.tasklistnum)
                .ToDictionary(o => o.Key, o => o.ToArray());

            return results;
        }

        public IReadOnlyDictionary<long, action> GetActions(long systemEventId)
        {
            var results = new DatabaseContext(_dataSourceName)
                .Execute(_getActionsQuery, systemEventId)
                .Select(o => o.GetDataObject<action>())
                .GroupBy(o => o.actionnum)
                .ToDictionary(o => o.Key, o => o.First());

            return results;
        }

        public IReadOnlyDictionary<long, ruletable> GetRules(long systemEventId)
        {
            var results = new DatabaseContext(_dataSourceName)
                .Execute(_getRulesQuery, systemEventId)
                .Select(o => o.GetDataObject<ruletable>())
                .GroupBy(o => o.rulenum)
                .ToDictionary(o => o.Key, o => o.First());

            return results;
        }

        private static readonly IQuery _getSystemEventQuery =
            Select.From<wfevent>()
                  .Where.Column(wfevent.Columns.WFEVENTNUM).Equals
                        .Value
                  .And.Column(wfevent.Columns.SCOPE).Equals
                      .ConstantValue(0)
                  .EndQuery;

        private static readonly IQuery _getTaskListsQuery =
            Select.From<tasklist>()
                  .Where.Column(tasklist.Columns.SCOPE).Equals
                      .ConstantValue(-1L)
                  .And.Column(tasklist.Columns.SUBSCOPE).Equals
                      .Value
                  .EndQuery;
           
        /// <summary>
        /// Link rows are filtered through the join to tasklist, so the SCOPE and SUBSCOPE
        /// conditions apply to the owning task list rather than to the link row.
        /// </summary>
        private static readonly IQuery _getTaskListLinksQuery =
            Select.From<tasklistxtask>()
                  .InnerJoin<tasklist>()
                        .On
                  .Column(tasklistxtask.Columns.TASKLISTNUM).Equals
                      .Column(tasklist.Columns.TASKLISTNUM)
                  .Where.Column(tasklist.Columns.SCOPE).Equals
                      .ConstantValue(-1L)
                  .And.Column(tasklist.Columns.SUBSCOPE).Equals
                      .Value
                  .EndQuery;

        private static readonly IQuery _getActionsQuery =
            Select.From<action>()
                  .Where.Column(action.Columns.SCOPE).Equals
                      .ConstantValue(-1L)
                  .And.Column(action.Columns.SUBSCOPE).Equals
                      .Value
                  .EndQuery;

        private static readonly IQuery _getRulesQuery =
            Select.From<ruletable>()
                  .Where.Column(ruletable.Columns.SCOPE).Equals
                      .ConstantValue(-1L)
                  .And.Column(ruletable.Columns.SUBSCOPE).Equals
                      .Value
                  .EndQuery;
    }
}
