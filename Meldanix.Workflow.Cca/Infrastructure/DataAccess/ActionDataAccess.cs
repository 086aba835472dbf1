/*
 * Reads and writes action rows, and their links into task lists, against the data source named at
 * construction. Each public method opens its own DatabaseContext from that name, so no context is
 * shared between calls. Only the Delete overload that takes a DbTransaction joins work the caller
 * already started. The queries are static and built once, and they take their values by position,
 * in the order their Value placeholders appear.
 */
using System.Linq;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using Meldanix.Data.StaticQuery;
using static Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class ActionDataAccess : DataAccessBase, IActionDataAccess
    {
        private readonly string _dataSourceName;

        /// <summary>
        /// Matches rows with the given name at scope 0 whose subscope is either the given system
        /// task or 0. For system task 42, a scope 0 row named "Approve" with subscope 0 or with
        /// subscope 42 both count as a clash. Values bind in order: the name first, then the
        /// subscope.
        /// </summary>
        private static readonly IQuery _isSystemTaskActionNameInUseQuery =
            From<action>()
            .Where.Column(action.Columns.ACTIONNAME).Equals.Value
                .And.BeginScope
                    .BeginScope
                        .Column(action.Columns.SCOPE).Equals.ConstantValue(0)
                        .And.Column(action.Columns.SUBSCOPE).Equals.Value
                    .EndScope
                    .Or
                    .BeginScope
                        .Column(action.Columns.SCOPE).Equals.ConstantValue(0)
                        .And.Column(action.Columns.SUBSCOPE).Equals.ConstantValue(0)
                    .EndScope
                .EndScope
            .EndQuery;

        private static readonly IQuery _getActionByIdQuery =
            From<action>()
            .Where.Column(action.Columns.ACTIONNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts only links whose flags equal the Active value exactly; values bind task list
        /// first, then task.
        /// </summary>
        private static readonly IQuery _isActionInTaskListQuery =
            From<tasklistxtask>()
            .Where.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Value
                .And.Column(tasklistxtask.Columns.TASKNUM).Equals.Value
                .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListxTaskFlags.Active)
            .EndQuery;

        public ActionDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public Action CreateAction(action dataObject)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            dbContext.Insert(dataObject);
            return new Action(dataObject);
        }

        public bool IsSystemTaskActionNameInUse(long systemTaskId, string name)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            long rowCount = dbContext.ExecuteCount(_isSystemTaskActionNameInUseQuery, name, systemTaskId);
            return (rowCount > 0);
        }

        public void Delete(long id)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            DeleteAction(dbContext, id);
        }

        public void Delete(System.Data.Common.DbTransaction transaction, long id)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            // The transaction is attached before DeleteAction, so the delete runs on the caller's
            // transaction rather than on its own.
            dbContext.UseTransaction(transaction);
            DeleteAction(dbContext, id);
        }

        public Action GetActionById(long id)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            // Takes the first matching row; when no row matches this gives null, which the check
            // below returns instead of wrapping.
            action act = dbContext.Execute(_getActionByIdQuery, id).Select(o => o.GetDataObject<action>()).FirstOrDefault();
            if (act == null)
            {
                return null;
            }
            return new Action(act);
        }

        public void AddActionToTaskList(long actionId, long taskListId)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            long nextTaskSeqNum = GetNextTaskSeqNum(dbContext, taskListId);
            tasklistxtask flink = new tasklistxtask()
            {
                tasklistnum = taskListId,
                tasknum = actionId,
                seqnum = nextTaskSeqNum,
                flags = (long)TaskListxTaskFlags.Active
            };
            // The link is stored with the Active flag, which is the flag IsActionInTaskList looks
            // for, so the new link is counted there.
            dbContext.Insert(flink);
        }

        public bool IsActionInTaskList(long actionId, long taskListId)
        {
            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            // The task list id is passed first, the reverse of this method's parameter order, to
            // match the order of the query's placeholders.
            long rowCount = dbContext.ExecuteCount(_isActionInTaskListQuery, taskListId, actionId);
            return (rowCount > 0);
        }
    }
}
