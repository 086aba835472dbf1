using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// PermissionServiceDataAccess
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IPermissionServiceDataAccess))]
    [ExcludeFromUnitTestCodeCoverageAttribute("We cannot abstract away Meldanix.Data")]
    internal class PermissionServiceDataAccess : DataAccessBase, IPermissionServiceDataAccess
    {
        /// <summary>
        /// Each scope query takes an IN list of item numbers and returns only the column that names
        /// the owning life cycle, so callers get scope values rather than whole rows.
        /// </summary>
        private static readonly IQuery _getQueueScopeIdsQuery = Select
            .Columns(lcstate.Columns.SCOPE)
            .From<lcstate>()
            .Where
                .Column(lcstate.Columns.STATENUM).In.Values
            .EndQuery;
        private static readonly IQuery _getTaskListScopeIdsQuery = Select
            .Columns(tasklist.Columns.SCOPE)
            .From<tasklist>()
            .Where
                .Column(tasklist.Columns.TASKLISTNUM).In.Values
            .EndQuery;
        private static readonly IQuery _getActionScopeIdsQuery = Select
            .Columns(action.Columns.SCOPE)
            .From<action>()
            .Where
                .Column(action.Columns.ACTIONNUM).In.Values
            .EndQuery;
        private static readonly IQuery _getRuleScopeIdsQuery = Select
            .Columns(ruletable.Columns.SCOPE)
            .From<ruletable>()
            .Where
                .Column(ruletable.Columns.RULENUM).In.Values
            .EndQuery;
        /// <summary>
        /// Transitions store their life cycle in the lcnum column rather than a scope column, so
        /// the selector passed for transitions must read lcnum to match this query.
        /// </summary>
        private static readonly IQuery _getTransitionScopeIdsQuery = Select
            .Columns(lctransition.Columns.LCNUM)
            .From<lctransition>()
            .Where
                .Column(lctransition.Columns.TRANSITNUM).In.Values
            .EndQuery;
        private static readonly IQuery _getTimerScopeIdsQuery = Select
            .Columns(lctimer.Columns.SCOPE)
            .From<lctimer>()
            .Where
                .Column(lctimer.Columns.TIMERNUM).In.Values
            .EndQuery;
        private static readonly IQuery _getEventScopeIdsQuery = Select
            .Columns(wfevent.Columns.SCOPE)
            .From<wfevent>()
            .Where
                .Column(wfevent.Columns.WFEVENTNUM).In.Values
            .EndQuery;
        /// <summary>
        /// Returns one row per group membership for the user; a user with no memberships yields an
        /// empty sequence.
        /// </summary>
        private static readonly IQuery _getUserGroupIdsForUserIdQuery = Select
            .Columns(userxusergroup.Columns.USERGROUPNUM)
            .From<userxusergroup>()
            .Where
                .Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// The left outer join keeps a life cycle row even when no user group rights exist for it,
        /// so the joined userglc part of a row may carry no matching data.
        /// </summary>
        private static readonly IQuery _getLifeCycleUserGroupPermissionsQuery = Select
            .Columns(lifecycle.Columns.All, userglc.Columns.All)
            .From<lifecycle>()
            .LeftOuterJoin<userglc>()
            .On.Column(lifecycle.Columns.LCNUM).Equals.Column(userglc.Columns.LCNUM)
            .Where
                .Column(lifecycle.Columns.LCNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Same join as the single life cycle query but without a filter, so every life cycle
        /// appears at least once, and once per group row when rights exist.
        /// </summary>
        private static readonly IQuery _getAllLifeCycleUserGroupPermissionsQuery = Select
            .Columns(lifecycle.Columns.All, userglc.Columns.All)
            .From<lifecycle>()
            .LeftOuterJoin<userglc>()
            .On.Column(lifecycle.Columns.LCNUM).Equals.Column(userglc.Columns.LCNUM)
            .EndQuery;

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionServiceDataAccess" /> class.
        /// </summary>
        public PermissionServiceDataAccess()
        {
        }

        /// <summary>
        /// Gets the life cycle ids for queues.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="queueIds">The queue ids.</param>
        public IEnumerable<long> GetLifeCycleIdsForQueues(string dataSourceName, IEnumerable<long> queueIds)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(queueIds, nameof(queueIds));

            // The queue scope column holds the owning life cycle number; results are distinct
            // positive ids in no set order.
            return GetLifeCycleIdsForScopedItems(dataSourceName, queueIds, _getQueueScopeIdsQuery, (lcstate o) => o.scope);
        }

        /// <summary>
        /// Gets the life cycle ids for task lists.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="taskListIds">The task list ids.</param>
        public IEnumerable<long> GetLifeCycleIdsForTaskLists(string dataSourceName, IEnumerable<long> taskListIds)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(taskListIds, nameof(taskListIds));

            return GetLifeCycleIdsForScopedItems(dataSourceName, taskListIds, _getTaskListScopeIdsQuery, (tasklist o) => o.scope);
        }

        /// <summary>
        /// Gets the life cycle ids for actions.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="actionIds">The action ids.</param>
        public IEnumerable<long> GetLifeCycleIdsForActions(string dataSourceName, IEnumerable<long> actionIds)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(actionIds, nameof(actionIds));

            return GetLifeCycleIdsForScopedItems(dataSourceName, actionIds, _getActionScopeIdsQuery, (action o) => o.scope);
        }

        /// <summary>
        /// Gets the life cycle ids for rules.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="ruleIds">The rule ids.</param>
        public IEnumerable<long> GetLifeCycleIdsForRules(string dataSourceName, IEnumerable<long> ruleIds)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(ruleIds, nameof(ruleIds));

            return GetLifeCycleIdsForScopedItems(dataSourceName, ruleIds, _getRuleScopeIdsQuery, (ruletable o) => o.scope);
        }

        /// <summary>
        /// Gets the life cycle ids for transitions.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="transitionIds">The transition ids.</param>
        public IEnumerable<long> GetLifeCycleIdsForTransitions(string dataSourceName, IEnumerable<long> transitionIds)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(transitionIds, nameof(transitionIds));

            // Unlike the other item kinds, a transition's life cycle comes from lcnum, matching
            // the column selected by the transition query.
            return GetLifeCycleIdsForScopedItems(dataSourceName, transitionIds, _getTransitionScopeIdsQuery, (lctransition o) => o.lcnum);
        }

        /// <summary>
        /// Gets the life cycle ids for timers.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="timerIds">The timer ids.</param>
        public IEnumerable<long> GetLifeCycleIdsForTimers(string dataSourceName, IEnumerable<long> timerIds)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(timerIds, nameof(timerIds));

            return GetLifeCycleIdsForScopedItems(dataSourceName, timerIds, _getTimerScopeIdsQuery, (lctimer o) => o.scope);
        }

        /// <summary>
        /// Gets the life cycle ids for events.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="eventIds">The event ids.</param>
        public IEnumerable<long> GetLifeCycleIdsForEvents(string dataSourceName, IEnumerable<long> eventIds)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(eventIds, nameof(eventIds));

            return GetLifeCycleIdsForScopedItems(dataSourceName, eventIds, _getEventScopeIdsQuery, (wfevent o) => o.scope);
        }

        /// <summary>
        /// Gets the user group ids for the user
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="userId">The user identifier.</param>
        public IEnumerable<long> GetUserGroupIdsForUser(string dataSourceName, long userId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(userId, nameof(userId));

            // Execution is deferred: the query runs only when the caller enumerates the result,
            // and it runs again on each enumeration.
            return NewDatabaseContext(dataSourceName).Execute(_getUserGroupIdsForUserIdQuery, userId).Select(o => o.GetDataObject<userxusergroup>().usergroupnum);
        }

        /// <summary>
        /// Gets the user groups and permissions for the life cycle
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="lifeCycleId">The life cycle identifier.</param>
        public IEnumerable<Tuple<long, long>> GetUserGroupPermissionsForLifeCycleId(string dataSourceName, long lifeCycleId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));

            // Because this method is an iterator, the guards above and this context creation run
            // only when enumeration starts, not when the method is called.
            DatabaseContext context = NewDatabaseContext(dataSourceName);

            foreach (AggregateDataObject aggregateDataObject in context.Execute(_getLifeCycleUserGroupPermissionsQuery, lifeCycleId))
            {
                lifecycle lifeCycle = aggregateDataObject.GetDataObject<lifecycle>();
                userglc userGroupLifeCycle = aggregateDataObject.GetDataObject<userglc>();
                if (userGroupLifeCycle == null || userGroupLifeCycle.lcnum != lifeCycleId)
                {
                    continue;
                }

                // Item1 is the user group number and Item2 the configuration rights for that group
                // on the life cycle; an outer join row with no group part is skipped.
                yield return new Tuple<long, long>(userGroupLifeCycle.usergroupnum, userGroupLifeCycle.configrights);
            }
        }

        /// <summary>
        /// Gets all user groups and permissions for all lifecycles.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public IEnumerable<Tuple<long, long, long>> GetAllLifeCycleUserGroupPermissions(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // As an iterator, argument checks and database access are delayed until the caller
            // first enumerates.
            DatabaseContext context = NewDatabaseContext(dataSourceName);

            foreach (AggregateDataObject aggregateDataObject in context.Execute(_getAllLifeCycleUserGroupPermissionsQuery))
            {
                lifecycle lifeCycle = aggregateDataObject.GetDataObject<lifecycle>();
                userglc userGroupLifeCycle = aggregateDataObject.GetDataObject<userglc>();

                // Item1 is the life cycle number, Item2 the user group number and Item3 the
                // configuration rights, with one tuple per joined row.
                yield return new Tuple<long, long, long>(lifeCycle.lcnum, userGroupLifeCycle.usergroupnum, userGroupLifeCycle.configrights);
            }
        }

        /// <summary>
        /// Gets the life cycle ids for scoped items.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="scopedItemIdList">The scoped item identifier list.</param>
        /// <param name="query">The query.</param>
        /// <param name="fnGetLifeCycleId">The function get life cycle identifier.</param>
        private IEnumerable<long> GetLifeCycleIdsForScopedItems<Tdataobject>(string dataSourceName, IEnumerable<long> scopedItemIdList, IQuery query, System.Func<Tdataobject, long> fnGetLifeCycleId)
            where Tdataobject : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(scopedItemIdList, nameof(scopedItemIdList));
            Guard.VerifyArgumentNotNull(query, nameof(query));
            Guard.VerifyArgumentNotNull(fnGetLifeCycleId, nameof(fnGetLifeCycleId));

            DatabaseContext context = NewDatabaseContext(dataSourceName);
            // All ids go into one IN clause, so a single round trip serves the whole list.
            InClauseList inClauseList = new InClauseList(scopedItemIdList);

            // A set removes duplicates, since several items can share one life cycle; for example
            // queues 5, 6 and 7 all scoped to life cycle 12 give just {12}.
            HashSet<long> lifeCycleIds = new HashSet<long>();
            foreach (Tdataobject dataobject in context.Execute(query, inClauseList).Select(o => o.GetDataObject<Tdataobject>()))
            {
                long lifeCycleId = fnGetLifeCycleId(dataobject);
                // Zero or negative scope values are dropped and never returned as life cycle ids,
                // so only items with a positive scope count.
                if (lifeCycleId > 0)
                {
                    lifeCycleIds.Add(lifeCycleId);
                }
            }

            // The set is fully built before returning, so, unlike the iterator methods, the query
            // has already run and the result is safe to enumerate repeatedly.
            return lifeCycleIds;
        }
    }
}
