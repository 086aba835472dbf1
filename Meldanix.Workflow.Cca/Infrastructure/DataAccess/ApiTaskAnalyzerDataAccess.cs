/*
 * Loads everything defined under one API task: the wfapitask row, plus the task lists,
 * list-to-task links, actions and rules whose scope is ApiTaskScope and whose subscope equals the
 * API task id. Each getter runs one static query on a fresh DatabaseContext and returns an
 * in-memory result, keyed by row id where it is a dictionary. Callers can then look up related
 * rows without further queries. The getters are independent and can be called in any order.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using static Meldanix.Data.StaticQuery.Select;

using Meldanix.Workflow.Cca.Data;

using FenteLor;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class ApiTaskAnalyzerDataAccess : DataAccessBase, IApiTaskAnalyzerDataAccess
    {
        private static readonly IQuery _getApiTaskQuery =
            From<wfapitask>()
            .Where.Column(wfapitask.Columns.APITASKNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getTaskListsQuery =
            From<tasklist>()
            .Where.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Constants.ApiTaskScope)
                .And.Column(tasklist.Columns.SUBSCOPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Links are filtered through the joined tasklist's scope and subscope. No flags condition
        /// is applied, so inactive links are returned as well.
        /// </summary>
        private static readonly IQuery _getTaskListLinksQuery =
            From<tasklistxtask>()
            .InnerJoin<tasklist>().On.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
            .Where.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Constants.ApiTaskScope)
                .And.Column(tasklist.Columns.SUBSCOPE).Equals.Value
        .EndQuery;

        private static readonly IQuery _getActionsQuery =
            From<action>()
            .Where.Column(action.Columns.SCOPE).Equals.ConstantValue(Constants.ApiTaskScope)
                .And.Column(action.Columns.SUBSCOPE).Equals.Value
            .EndQuery;

        private static readonly IQuery _getRulesQuery =
            From<ruletable>()
            .Where.Column(ruletable.Columns.SCOPE).Equals.ConstantValue(Constants.ApiTaskScope)
                .And.Column(ruletable.Columns.SUBSCOPE).Equals.Value
            .EndQuery;

        private readonly string _dataSourceName;

        public ApiTaskAnalyzerDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public wfapitask GetApiTask(long apiTaskId)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            
            // Returns the first matching row, or the default when no API task has this id.
            return dbContext.Execute(_getApiTaskQuery, apiTaskId)
                .Select(o => o.GetDataObject<wfapitask>())
                .FirstOrDefault();
        }

        public IReadOnlyDictionary<long, tasklist> GetTaskLists(long apiTaskId)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            
            // Grouping by tasklistnum and keeping the first row of each group means a repeated id
            // cannot make ToDictionary throw. When no rows match, the result is an empty
            // dictionary.
            return dbContext.Execute(_getTaskListsQuery, apiTaskId)
                .Select(o => o.GetDataObject<tasklist>())
                .GroupBy(o => o.tasklistnum)
                .ToDictionary(o => o.Key, o => o.First());
        }

        public IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks(long apiTaskId)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);

            // Unlike the other getters, this one keeps every link in a group. For lists 5 and 7,
            // the result maps 5 and 7 to their arrays of links, and a list with no links has no
            // key at all.
            return dbContext.Execute(_getTaskListLinksQuery, apiTaskId)
                .Select(o => o.GetDataObject<tasklistxtask>())
                .GroupBy(o => o.tasklistnum)
                .ToDictionary(o => o.Key, o => o.ToArray());
        }

        public IReadOnlyDictionary<long, action> GetActions(long apiTaskId)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);

            // Uses the same first-row-per-id rule as the task lists, keyed by actionnum.
            return dbContext.Execute(_getActionsQuery, apiTaskId)
                .Select(o => o.GetDataObject<action>())
                .GroupBy(o => o.actionnum)
                .ToDictionary(o => o.Key, o => o.First());
        }

        public IReadOnlyDictionary<long, ruletable> GetRules(long apiTaskId)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);

            // Keyed by rulenum, keeping the first row of any repeated id.
            return dbContext.Execute(_getRulesQuery, apiTaskId)
                .Select(o => o.GetDataObject<ruletable>())
                .GroupBy(o => o.rulenum)
                .ToDictionary(o => o.Key, o => o.First());
        }
    }
}
