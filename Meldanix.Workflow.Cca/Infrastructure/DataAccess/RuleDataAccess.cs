/*
 * Creates, reads and deletes rules, and links rules into task lists. A rule is stored as a
 * ruletable row plus two task lists, one for true and one for false, that the row references by
 * number. Creating a rule writes all three rows, and reading one fetches them back together. Each
 * method opens its own context, and only the Delete overload that takes a transaction joins work
 * already in progress.
 */
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class RuleDataAccess : DataAccessBase, IRuleDataAccess
    {
        private readonly string _dataSourceName;

        public RuleDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// The two task lists are inserted before the rule because the rule row stores their
        /// tasklistnum values in succactionlistnum and failactionlistnum. The three inserts run in
        /// a context with no transaction.
        /// </summary>
        public Rule CreateRule(ruletable dataObject, tasklist dbOnTrue, tasklist dbOnFalse)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            ctx.Insert(dbOnTrue, false);
            ctx.Insert(dbOnFalse, false);

            dataObject.succactionlistnum = dbOnTrue.tasklistnum;
            dataObject.failactionlistnum = dbOnFalse.tasklistnum;
            ctx.Insert(dataObject, false);

            return new Rule(dataObject, dbOnTrue, dbOnFalse);
        }

        public bool IsSystemTaskRuleNameInUse(long systemTaskId, string name)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);

            // Arguments follow the placeholder order in the query: the rule name first, then the
            // system task id.
            return (ctx.ExecuteCount(_isSystemTaskRuleNameInUseQuery, name, systemTaskId) > 0);
        }

        /// <summary>
        /// Matches the name among rules with SCOPE 0 whose SUBSCOPE is either the system task id or
        /// 0; with id 7, rules at subscope 7 or 0 match but a rule at subscope 8 does not, so a
        /// name used at subscope 0 counts as taken for every system task.
        /// </summary>
        private static readonly IQuery _isSystemTaskRuleNameInUseQuery = Select.From<ruletable>()
            .Where.Column(ruletable.Columns.RULENAME).Equals.Value.And.BeginScope
                .BeginScope.Column(ruletable.Columns.SCOPE).Equals.ConstantValue(0)
                    .And.Column(ruletable.Columns.SUBSCOPE).Equals.Value.EndScope
                .Or.BeginScope.Column(ruletable.Columns.SCOPE).Equals.ConstantValue(0)
                    .And.Column(ruletable.Columns.SUBSCOPE).Equals.ConstantValue(0).EndScope
            .EndScope.EndQuery;
        #region Removal

        public void Delete(long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);

            DeleteRule(ctx, id);
        }

        public void Delete(System.Data.Common.DbTransaction transaction, long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            ctx.UseTransaction(transaction);

            DeleteRule(ctx, id);
        }

        #endregion

        /// <summary>
        /// Returns null when no rule has this id; otherwise both task lists are fetched with one IN
        /// query and matched back by number, and either one stays null if its row is absent.
        /// </summary>
        public Rule GetRuleById(long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);

            ruletable dataObject = ctx.Execute(_getRuleByIdQuery, id)
                .Select(o => o.GetDataObject<ruletable>())
                .FirstOrDefault();

            if (dataObject == null)
            {
                return null;
            }

            // When the true and false numbers are equal, the IN list repeats the id and both sides
            // receive the same task list.
            InClauseList onTrueFalseIds = new InClauseList(new long[] { dataObject.succactionlistnum, dataObject.failactionlistnum });

            var onTrueFalse = ctx.Execute(_getRuleOnTrueFalseQuery, onTrueFalseIds)
                .Select(o => o.GetDataObject<tasklist>());

            tasklist onTrueDataObject = onTrueFalse.FirstOrDefault(o => o.tasklistnum == dataObject.succactionlistnum);
            tasklist onFalseDataObject = onTrueFalse.FirstOrDefault(o => o.tasklistnum == dataObject.failactionlistnum);

            return new Rule(dataObject, onTrueDataObject, onFalseDataObject);
        }

        private static readonly IQuery _getRuleByIdQuery = Select
            .From<ruletable>().Where.Column(ruletable.Columns.RULENUM).Equals.Value.EndQuery;

        private static readonly IQuery _getRuleOnTrueFalseQuery = Select
            .From<tasklist>().Where.Column(tasklist.Columns.TASKLISTNUM).In.Values.EndQuery;

        #region Add Rule To TaskList

        /// <summary>
        /// The link goes at the next sequence number the inherited helper reports for the task
        /// list, and it is flagged Deletable.
        /// </summary>
        public void AddRuleToTaskList(long ruleId, long taskListId)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            long nextSeq = this.GetNextTaskSeqNum(ctx, taskListId);

            tasklistxtask dataObject = new tasklistxtask()
            {
                tasklistnum = taskListId,
                tasknum = ruleId,
                seqnum = nextSeq,
                flags = (long)TaskListxTaskFlags.Deletable
            };

            ctx.Insert(dataObject, false);
        }

        public bool IsRuleInTaskList(long ruleId, long taskListId)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);

            // Arguments follow the placeholder order: the task list id first, then the rule id.
            return (ctx.ExecuteCount(_isRuleInTaskListQuery, taskListId, ruleId) > 0);
        }

        /// <summary>
        /// The flag test is exact equality, so a link carrying Deletable together with other bits
        /// is not matched; links added by AddRuleToTaskList carry exactly Deletable.
        /// </summary>
        private static readonly IQuery _isRuleInTaskListQuery = Select
            .From<tasklistxtask>()
                .Where.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Value
                    .And.Column(tasklistxtask.Columns.TASKNUM).Equals.Value
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListxTaskFlags.Deletable)
            .EndQuery;

        #endregion
    }
}
