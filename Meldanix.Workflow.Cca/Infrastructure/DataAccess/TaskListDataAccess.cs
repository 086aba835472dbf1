/*
 * Reads and writes task lists and the links that nest one task list inside another. Methods that
 * take a DbTransaction bind a new DatabaseContext to that transaction before calling the shared
 * private or base-class helper, while the other overloads run the same helper on a plain context.
 * IsInUsePreDefinedTaskList checks four kinds of references to a task list in turn, and the name
 * and membership checks turn a row count into a bool. All SQL is built once as static queries, and
 * their Value placeholders are filled from the arguments in order.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using System.Data.Common;
using System.Linq;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class TaskListDataAccess : DataAccessBase, ITaskListDataAccess
    {
        private readonly string _dataSourceName;

        public TaskListDataAccess( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Inserts the given row and wraps that same data object in a TaskList.
        /// </summary>
        public TaskList CreateTaskList( tasklist dataObject )
        {
            new DatabaseContext( _dataSourceName )
                .Insert( dataObject, false );

            return new TaskList( dataObject );
        }

        /// <summary>
        /// The arguments are passed as name, then systemTaskId, to match the order of the query's
        /// placeholders. A name counts as in use if it exists under this system task's subscope or
        /// at subscope 0.
        /// </summary>
        public bool IsSystemTaskTaskListNameInUse( long systemTaskId, string name )
        {
            long count = new DatabaseContext( _dataSourceName )
                .ExecuteCount
                (
                    _isSystemTaskTaskListNameInUseQuery,
                    name, systemTaskId
                );

            return ( count > 0 );
        }

        public void Delete( long id )
        {
            DatabaseContext ctx = new DatabaseContext( _dataSourceName );

            DeleteTaskList( ctx, id );
        }

        /// <summary>
        /// The context is bound to the caller's transaction before DeleteTaskList runs, so the
        /// delete commits or rolls back with the caller's other work.
        /// </summary>
        public void Delete( DbTransaction transaction, long id )
        {
            DatabaseContext ctx = new DatabaseContext( _dataSourceName );

            ctx.UseTransaction( transaction );

            DeleteTaskList( ctx, id );
        }

        public bool IsInUsePreDefinedTaskList( long id )
        {
            DatabaseContext ctx = new DatabaseContext( _dataSourceName );

            return IsInUsePreDefinedTaskList( ctx, id );
        }

        public bool IsInUsePreDefinedTaskList( DbTransaction transaction, long id )
        {
            DatabaseContext ctx = new DatabaseContext( _dataSourceName );

            ctx.UseTransaction( transaction );

            return IsInUsePreDefinedTaskList( ctx, id );
        }

        /// <summary>
        /// References are checked in a fixed order and the method returns true at the first hit, so
        /// later queries are skipped. The order is queue default system or user work, then rule
        /// success or failure lists, then timers, then pre- or post-assignment state properties.
        /// Queries with two placeholders get the id twice because each column is compared with the
        /// same value.
        /// </summary>
        private bool IsInUsePreDefinedTaskList( DatabaseContext ctx, long id )
        {
            long count = ctx.ExecuteCount( _getQueueIdsUsingSystemWorkOrUserWorkTaskListQuery, id, id );
            if ( count > 0 )
            {
                return true;
            }

            count = ctx.ExecuteCount( _getRuleIdsUsingOnTrueOrFalseTaskListQuery, id, id );
            if ( count > 0 )
            {
                return true;
            }

            // The timer check compares the id with the timer's action number column.
            count = ctx.ExecuteCount( _getTimerIdsUsingTimerWorkTaskListQuery, id );
            if ( count > 0 )
            {
                return true;
            }

            count = ctx.ExecuteCount( _getPreOrPostAssignmentWorkTaskListQuery, id );
            if ( count > 0 )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when no row has this number; otherwise the first row is wrapped.
        /// </summary>
        public TaskList GetTaskListById( long id )
        {
            tasklist taskListResult = new DatabaseContext( _dataSourceName )
                .Execute( _getTaskListByIdQuery, id )
                .Select( o => o.GetDataObject<tasklist>() )
                .FirstOrDefault();

            if ( taskListResult is null )
            {
                return null;
            }

            return new TaskList( taskListResult );
        }

        public void AddTaskListToTaskList( long taskListId, long toTaskListId )
        {
            DatabaseContext ctx = new DatabaseContext( _dataSourceName );

            // The sequence number comes from the base helper GetNextTaskSeqNum for the target
            // list; the read and the insert use the same context.
            long nextTaskSeqNum = GetNextTaskSeqNum( ctx, toTaskListId );

            // The target list is the parent (tasklistnum) and the added list is the member
            // (tasknum), and the link starts out Enabled and Expanded.
            tasklistxtask dataObject = new tasklistxtask
            {
                tasklistnum = toTaskListId,
                tasknum = taskListId,
                seqnum = nextTaskSeqNum,
                flags = (long)TaskListxTaskFlags.Enabled | (long)TaskListxTaskFlags.Expanded
            };

            ctx.Insert( dataObject, false );
        }

        public bool IsTaskListInTaskList( long taskListId, long toTaskListId )
        {
            // toTaskListId is passed first because the query's first placeholder is the parent
            // tasklistnum and the second is tasknum.
            long count = new DatabaseContext( _dataSourceName )
                .ExecuteCount( _isTaskListInTaskListQuery, toTaskListId, taskListId );

            return ( count > 0 );
        }

        #region Static Queries

        private static readonly IQuery _isSystemTaskTaskListNameInUseQuery = Select
            .From<tasklist>()
            .Where
                .Column( tasklist.Columns.TASKLISTNAME ).Equals.Value
                .And
                .BeginScope
                    .BeginScope // This is to pull back a System Task's or Task List's user created objects
                        .Column( tasklist.Columns.SCOPE ).Equals.ConstantValue( 0 )
                            .And.Column( tasklist.Columns.SUBSCOPE ).Equals.Value
                    .EndScope
                    .Or
                    .BeginScope // This is to pull back a System Task's or Task List's system created objects
                        .Column( tasklist.Columns.SCOPE ).Equals.ConstantValue( 0 )
                            .And.Column( tasklist.Columns.SUBSCOPE ).Equals.ConstantValue( 0 )
                    .EndScope
                .EndScope
            .EndQuery; // SELECT * FROM tasklist WHERE tasklistname = @name AND ((scope = 0 AND subscope = @system_task_id) OR (scope = 0 AND subscope = 0))

        private static readonly IQuery _getQueueIdsUsingSystemWorkOrUserWorkTaskListQuery = Select
            .Columns( lcstate.Columns.STATENUM )
            .From<lcstate>()
            .Where.Column( lcstate.Columns.DEFSYSTEMWORK ).Equals.Value
                .Or.Column( lcstate.Columns.DEFUSERWORK ).Equals.Value
            .EndQuery; // SELECT statenum FROM lcstate WHERE defsystemwork = @task_list_id OR defuserwork = @task_list_id

        private static readonly IQuery _getRuleIdsUsingOnTrueOrFalseTaskListQuery = Select
            .Columns( ruletable.Columns.RULENUM )
            .From<ruletable>()
            .Where.Column( ruletable.Columns.SUCCACTIONLISTNUM ).Equals.Value
                .Or.Column( ruletable.Columns.FAILACTIONLISTNUM ).Equals.Value
            .EndQuery; // SELECT rulenum FROM ruletable WHERE succactionlistnum = @task_list_id OR failactionlistnum = @task_list_id

        private static readonly IQuery _getTimerIdsUsingTimerWorkTaskListQuery = Select
            .Columns( lctimer.Columns.TIMERNUM )
            .From<lctimer>()
            .Where.Column( lctimer.Columns.ACTIONNUM ).Equals.Value
            .EndQuery; // SELECT timernum FROM lctimer WHERE actionnum = @task_list_id

        /// <summary>
        /// Lifecycles are joined to their states by matching lcnum with lcstate.scope. The query
        /// then looks for a pre- or post-assignment property whose value equals the task list id.
        /// </summary>
        private static readonly IQuery _getPreOrPostAssignmentWorkTaskListQuery = Select
            .Columns( lifecycle.Columns.LCNUM )
            .From<lifecycle>()
            .InnerJoin<lcstate>().On.Column( lifecycle.Columns.LCNUM ).Equals.Column( lcstate.Columns.SCOPE )
            .InnerJoin<lcstateprops>().On.Column( lcstate.Columns.STATENUM ).Equals.Column( lcstateprops.Columns.STATENUM )
            .Where.BeginScope.Column( lcstateprops.Columns.PROPERTYNAME ).Equals.ConstantValue( "PreAssignmentWorkTaskListID" )
                .Or.Column( lcstateprops.Columns.PROPERTYNAME ).Equals.ConstantValue( "PostAssignmentWorkTaskListID" )
            .EndScope.And.Column( lcstateprops.Columns.PROPERTYVALUE ).Equals.Value
            .EndQuery; // SELECT lcnum FROM lifecycle INNER JOIN lcstate ON lifecycle.lcnum = lcstate.scope INNER JOIN lcstateprops ON lcstate.statenum = lcstateprops.statenum WHERE (lcstateprops.propertyname = 'PreAssignmentWorkTaskListID' OR lcstateprops.propertyname = 'PostAssignmentWorkTaskListID') AND lcstateprops.propertyvalue = @task_list_id

        private static readonly IQuery _getTaskListByIdQuery = Select.From<tasklist>()
            .Where.Column( tasklist.Columns.TASKLISTNUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Flags must equal Enabled | Expanded exactly, so a link with only Enabled set, or with
        /// any extra bit, is not counted; this matches the flags that AddTaskListToTaskList writes.
        /// </summary>
        private static readonly IQuery _isTaskListInTaskListQuery = Select.From<tasklistxtask>()
            .Where
                .Column( tasklistxtask.Columns.TASKLISTNUM ).Equals.Value
                .And.Column( tasklistxtask.Columns.TASKNUM ).Equals.Value
                .And.Column( tasklistxtask.Columns.FLAGS ).Equals.ConstantValue( TaskListxTaskFlags.Enabled | TaskListxTaskFlags.Expanded )
            .EndQuery;

        #endregion Static Queries
    }
}
