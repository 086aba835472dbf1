/*
 * Reads and duplicates workflow objects in the system task scope, where scope is 0, as the data
 * layer of a scope migration. HasItemsToMigrate is a quick existence check for rows still at scope
 * 0 and subscope 0. The Get methods load every scope-0 action, rule, task list and task list link
 * into dictionaries keyed by their numbers, and GetSystemTaskIdAndNames lists the task lists
 * flagged as system work. The Duplicate overrides forward to base-class helpers with the data
 * source and the fixed scope. Each call opens its own DatabaseContext, so no connection or
 * transaction is shared between calls.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class SystemTaskScopeMigrationDataAccess : ScopeMigrationDataAccess, ISystemTaskScopeMigrationDataAccess
    {
        /// <summary>
        /// Scope value for system-task-level rows; it is used in the static queries and is also
        /// passed to the duplicate helpers.
        /// </summary>
        private const long SystemTaskScope = 0L;
        private readonly string _dataSourceName;

        public SystemTaskScopeMigrationDataAccess( string dataSourceName )
            : base( dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        public override bool HasItemsToMigrate()
        {
            // The union returns at most three rows, one per table, so the count is 0 to 3. Any row
            // means at least one task list, action or rule still has scope 0 and subscope 0.
            int itemCount = new DatabaseContext( _dataSourceName )
                .Execute( _hasItemsToUpgradeQuery )
                .Count();

            return ( itemCount > 0 );
        }

        public IdAndName[] GetSystemTaskIdAndNames()
        {
            // Rows are selected by the SystemWork flag, not by scope, so a flagged task list in
            // any scope is included; each row becomes an IdAndName of its number and name.
            IdAndName[] systemTaskIdAndNames = new DatabaseContext( _dataSourceName )
                .Execute( _getSystemTasksQuery )
                .Select( o => o.GetDataObject<tasklist>() )
                .Select( o => new IdAndName( o.tasklistnum, o.tasklistname ) )
                .ToArray();

            return systemTaskIdAndNames;
        }

        public override IReadOnlyDictionary<long, action> GetActions()
        {
            // If the same action number comes back more than once, only the first row returned is
            // kept; for example, two rows with actionnum 7 yield one entry. An empty result gives
            // an empty dictionary.
            IReadOnlyDictionary<long, action> actions = new DatabaseContext( _dataSourceName )
                .Execute( _getActionsQuery )
                .Select( o => o.GetDataObject<action>() )
                // Just in case we returned data objects across multiple scopes
                .GroupBy( o => o.actionnum )
                .ToDictionary( o => o.Key, o => o.First() );

            return actions;
        }

        public override IReadOnlyDictionary<long, ruletable> GetRules()
        {
            // Rows are de-duplicated the same way as in GetActions, keyed by rule number.
            IReadOnlyDictionary<long, ruletable> actions = new DatabaseContext( _dataSourceName )
                .Execute( _getRulesQuery )
                .Select( o => o.GetDataObject<ruletable>() )
                // Just in case we returned data objects across multiple scopes
                .GroupBy( o => o.rulenum )
                .ToDictionary( o => o.Key, o => o.First() );

            return actions;
        }

        public override IReadOnlyDictionary<long, tasklist> GetTaskLists()
        {
            IReadOnlyDictionary<long, tasklist> actions = new DatabaseContext( _dataSourceName )
                .Execute( _getTaskListsQuery )
                .Select( o => o.GetDataObject<tasklist>() )
                // Just in case we returned data objects across multiple scopes
                .GroupBy( o => o.tasklistnum )
                .ToDictionary( o => o.Key, o => o.First() );

            return actions;
        }

        public override IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListxTaskLinks()
        {
            // Unlike the other loaders, links are grouped by their parent task list number and
            // every row is kept in an array, so a task list with no links has no key at all.
            IReadOnlyDictionary<long, tasklistxtask[]> actions = new DatabaseContext( _dataSourceName )
                .Execute( _getTaskListLinksQuery )
                .Select( o => o.GetDataObject<tasklistxtask>() )
                // Just in case we returned data objects across multiple scopes
                .GroupBy( o => o.tasklistnum )
                .ToDictionary( o => o.Key, o => o.ToArray() );

            return actions;
        }

        public override action DuplicateAction( long actionId, long systemTaskId )
        {
            // Passes the fixed system task scope together with the target system task id; the rule
            // and task list overloads below do the same.
            return DuplicateAction( _dataSourceName, actionId, SystemTaskScope, systemTaskId );
        }

        public override ruletable DuplicateRule( long ruleId, long systemTaskId )
        {
            return DuplicateRule( _dataSourceName, ruleId, SystemTaskScope, systemTaskId );
        }

        public override tasklist DuplicateTaskList( long taskListId, long systemTaskId )
        {
            return DuplicateTaskList( _dataSourceName, taskListId, SystemTaskScope, systemTaskId );
        }

        #region Static Queries

        /// <summary>
        /// Each branch is capped with MAXROWCOUNT(1), because HasItemsToMigrate only needs to know
        /// whether a match exists in each table, not how many there are.
        /// </summary>
        private static readonly IQuery _hasItemsToUpgradeQuery = Select.Columns( tasklist.Columns.TASKLISTNUM )
            .From<tasklist>()
            .Where
            .MAXROWCOUNT( 1 )
                .And.Column( tasklist.Columns.SCOPE ).Equals.ConstantValue( SystemTaskScope )
                .And.Column( tasklist.Columns.SUBSCOPE ).Equals.ConstantValue( 0 )
            .UnionAll
            (
                Select.Columns( action.Columns.ACTIONNUM )
                .From<action>()
                .Where
                .MAXROWCOUNT( 1 )
                    .And.Column( action.Columns.SCOPE ).Equals.ConstantValue( SystemTaskScope )
                    .And.Column( action.Columns.SUBSCOPE ).Equals.ConstantValue( 0 )
                .EndQuery
            )
            .UnionAll
            (
                Select.Columns( ruletable.Columns.RULENUM )
                .From<ruletable>()
                .Where
                .MAXROWCOUNT( 1 )
                    .And.Column( ruletable.Columns.SCOPE ).Equals.ConstantValue( SystemTaskScope )
                    .And.Column( ruletable.Columns.SUBSCOPE ).Equals.ConstantValue( 0 )
                .EndQuery
            )
            .EndQuery;

        private static readonly IQuery _getSystemTasksQuery = Select.Columns( tasklist.Columns.TASKLISTNUM, tasklist.Columns.TASKLISTNAME )
            .From<tasklist>()
            .Where.Column( tasklist.Columns.FLAGS ).HasFlagSet.ConstantValue( TaskListFlags.SystemWork )
            .EndQuery;

        private static readonly IQuery _getActionsQuery = Select.From<action>()
            .Where
            .Column( action.Columns.SCOPE ).Equals.ConstantValue( SystemTaskScope )
            .EndQuery;

        private static readonly IQuery _getRulesQuery = Select.From<ruletable>()
            .Where
            .Column( ruletable.Columns.SCOPE ).Equals.ConstantValue( SystemTaskScope )
            .EndQuery;

        private static readonly IQuery _getTaskListsQuery = Select.From<tasklist>()
            .Where
            .Column( tasklist.Columns.SCOPE ).Equals.ConstantValue( SystemTaskScope )
            .EndQuery;

        /// <summary>
        /// The filter is on the joined parent task list's scope, so a link is returned when its
        /// parent list is at scope 0, whatever task it points to.
        /// </summary>
        private static readonly IQuery _getTaskListLinksQuery = Select.From<tasklistxtask>()
            .InnerJoin<tasklist>().On.Column( tasklistxtask.Columns.TASKLISTNUM ).Equals.Column( tasklist.Columns.TASKLISTNUM )
            .Where.Column( tasklist.Columns.SCOPE ).Equals.ConstantValue( SystemTaskScope )
            .EndQuery;

        #endregion Static Queries
    }
}
