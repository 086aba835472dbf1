/*
 * Loads the stored definition of one lifecycle for analysis: its header row plus the queues, task
 * lists, actions, rules, transitions, timers, events, ad hoc task list links, task list links and
 * chosen properties tied to it. Each query is built once as a static parameterized object shared
 * by every instance. Each public method opens a new DatabaseContext on the data source name
 * captured at construction and runs one query (two for events) with the lifecycle id bound to the
 * Value placeholder. It then turns each AggregateDataObject row into its typed record and groups
 * the records into dictionaries. The methods can be called in any order.
 */
using Meldanix.Data;
using StaticQuery = Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using System.Collections.Generic;
using System.Linq;
using AggregateDataObject = Meldanix.Data.StaticQuery.AggregateDataObject;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    /// <summary>
    /// Nothing is cached between calls, so each method reads the data source afresh and two calls
    /// may see different data if rows change in between.
    /// </summary>
    internal class LifeCycleAnalyzerDataAccess : DataAccessBase, ILifeCycleAnalyzerDataAccess
    {
        #region Private Member Variables

        /// <summary>
        /// The single Value placeholder receives the lifecycle id passed to Execute; GetLifeCycle
        /// keeps only the first row returned.
        /// </summary>
        private static readonly StaticQuery.IQuery _getLifeCycleQuery =
            StaticQuery.Select
                    .From<lifecycle>()
                    .Where.Column(lifecycle.Columns.LCNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Queues, task lists, actions and rules are matched to the lifecycle through their SCOPE
        /// column, while transitions are matched through LCNUM.
        /// </summary>
        private static readonly StaticQuery.IQuery _getQueuesQuery =
            StaticQuery.Select
                    .From<lcstate>()
                    .Where.Column(lcstate.Columns.SCOPE).Equals.Value
                    .EndQuery;

        private static readonly StaticQuery.IQuery _getTaskListsQuery =
            StaticQuery.Select
                    .From<tasklist>()
                    .Where.Column(tasklist.Columns.SCOPE).Equals.Value
                    .EndQuery;

        private static readonly StaticQuery.IQuery _getActionsQuery =
            StaticQuery.Select
                    .From<action>()
                    .Where.Column(action.Columns.SCOPE).Equals.Value
                    .EndQuery;

        private static readonly StaticQuery.IQuery _getRulesQuery =
            StaticQuery.Select
                    .From<ruletable>()
                    .Where.Column(ruletable.Columns.SCOPE).Equals.Value
                    .EndQuery;

        private static readonly StaticQuery.IQuery _getTransitionsQuery =
            StaticQuery.Select
                    .From<lctransition>()
                    .Where.Column(lctransition.Columns.LCNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Timers reach the lifecycle only through lcstatextimer links to its queues. A timer
        /// linked to two queues of the same lifecycle comes back twice, and GetTimers collapses
        /// such repeats by timer number.
        /// </summary>
        private static readonly StaticQuery.IQuery _getTimersQuery =
            StaticQuery.Select
                    .From<lctimer>()
                    .InnerJoin<lcstatextimer>()
                        .On
                        .Column(lctimer.Columns.TIMERNUM)
                        .Equals
                        .Column(lcstatextimer.Columns.TIMERNUM)
                    .InnerJoin<lcstate>()
                        .On
                        .Column(lcstatextimer.Columns.STATENUM)
                        .Equals
                        .Column(lcstate.Columns.STATENUM)
                    .Where.Column(lcstate.Columns.SCOPE).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Only wfevent rows whose SCOPETYPE is the constant 1 and whose SCOPE equals the lifecycle
        /// id are returned.
        /// </summary>
        private static readonly StaticQuery.IQuery _getLifeCycleEventsQuery =
            StaticQuery.Select
                .From<wfevent>()
                .Where.Column(wfevent.Columns.SCOPE).Equals.Value
                .And.Column(wfevent.Columns.SCOPETYPE).Equals
                .ConstantValue(1L)
                .EndQuery;

        /// <summary>
        /// The SCOPETYPE 2 test sits in the join condition, so SCOPE is compared with queue
        /// numbers. This returns events attached to any queue whose own SCOPE is the lifecycle id.
        /// </summary>
        private static readonly StaticQuery.IQuery _getQueueEventsQuery =
            StaticQuery.Select
                    .From<wfevent>()
                    .InnerJoin<lcstate>()
                        .On
                        .Column(wfevent.Columns.SCOPE)
                        .Equals
                        .Column(lcstate.Columns.STATENUM)
                    .And
                    .Column(wfevent.Columns.SCOPETYPE)
                    .Equals
                    .ConstantValue(2L)
                    .Where.Column(lcstate.Columns.SCOPE).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Returns queue-to-task-list link rows for every queue of the lifecycle; queues without
        /// links produce no rows.
        /// </summary>
        private static readonly StaticQuery.IQuery _getAdHocTasksQuery =
            StaticQuery.Select
                    .From<lcstatextasklist>()
                    .InnerJoin<lcstate>()
                        .On
                        .Column(lcstatextasklist.Columns.STATENUM)
                        .Equals
                        .Column(lcstate.Columns.STATENUM)
                    .Where.Column(lcstate.Columns.SCOPE).Equals.Value
                    .EndQuery;

        private static readonly StaticQuery.IQuery _getTaskListLinksQuery =
            StaticQuery.Select
                    .From<tasklistxtask>()
                    .InnerJoin<tasklist>()
                        .On
                        .Column(tasklistxtask.Columns.TASKLISTNUM)
                        .Equals
                        .Column(tasklist.Columns.TASKLISTNUM)
                    .Where.Column(tasklist.Columns.SCOPE).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Takes two parameters in order: the lifecycle id for Value, then an InClauseList of
        /// property names for Values. GetTaskListProperties passes them in that order.
        /// </summary>
        private static readonly StaticQuery.IQuery _getTaskListPropertiesQuery =
            StaticQuery.Select
                .From<tasklistprops>()
                .InnerJoin<tasklist>()
                    .On.Column(tasklistprops.Columns.TASKLISTNUM).Equals
                        .Column(tasklist.Columns.TASKLISTNUM)
                .Where.Column(tasklist.Columns.SCOPE).Equals.Value
                .And.Column(tasklistprops.Columns.PROPERTYNAME).In.Values
                .EndQuery;

        /// <summary>
        /// Same shape as the task list properties query, but joined through lcstate so properties
        /// are filtered by the queues of the lifecycle.
        /// </summary>
        private static readonly StaticQuery.IQuery _getQueuePropertiesQuery =
            StaticQuery.Select
                .From<lcstateprops>()
                .InnerJoin<lcstate>()
                    .On.Column(lcstateprops.Columns.STATENUM).Equals
                        .Column(lcstate.Columns.STATENUM)
                .Where.Column(lcstate.Columns.SCOPE).Equals.Value
                .And.Column(lcstateprops.Columns.PROPERTYNAME).In.Values
                .EndQuery;

        #endregion

        #region Class Members

        /// <summary>
        /// Identifies which data source every DatabaseContext created by this instance connects to.
        /// </summary>
        private readonly string _dataSourceName;

        #endregion

        #region Constructors

        /// <summary>
        /// The name is stored as given; it is first used when a query method builds a
        /// DatabaseContext.
        /// </summary>
        public LifeCycleAnalyzerDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        #endregion

        #region ILifeCycleAnalyzerDataAccess 

        /// <summary>
        /// Returns default (null for a reference type) when no lifecycle row matches the id, so
        /// callers must handle a missing lifecycle.
        /// </summary>
        public lifecycle GetLifeCycle(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getLifeCycleQuery, lifeCycleId);
            return 
                aggregates
                    .Select(o => o.GetDataObject<lifecycle>())
                    .FirstOrDefault();
        }

        /// <summary>
        /// GroupBy before ToDictionary keeps duplicate state numbers from throwing. For rows with
        /// statenum 5, 5, 7 the result has two keys, and key 5 maps to the first of its rows.
        /// </summary>
        public IReadOnlyDictionary<long, lcstate> GetQueues(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getQueuesQuery, lifeCycleId);
            return
                aggregates
                    .Select(o => o.GetDataObject<lcstate>())
                    .GroupBy(o => o.statenum)
                    .ToDictionary(o => o.Key, o => o.First());
        }

        /// <summary>
        /// Same pattern as GetQueues, keyed by tasklistnum; an empty result gives an empty
        /// dictionary.
        /// </summary>
        public IReadOnlyDictionary<long, tasklist> GetTaskLists(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getTaskListsQuery, lifeCycleId);
            return
                aggregates
                    .Select(o => o.GetDataObject<tasklist>())
                    .GroupBy(o => o.tasklistnum)
                    .ToDictionary(o => o.Key, o => o.First());
        }

        /// <summary>
        /// Keyed by actionnum, with the first row kept when an action number repeats.
        /// </summary>
        public IReadOnlyDictionary<long, action> GetActions(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getActionsQuery, lifeCycleId);
            return
                aggregates
                    .Select(o => o.GetDataObject<action>())
                    .GroupBy(o => o.actionnum)
                    .ToDictionary(o => o.Key, o => o.First());
        }

        /// <summary>
        /// Keyed by rulenum, with the first row kept when a rule number repeats.
        /// </summary>
        public IReadOnlyDictionary<long, ruletable> GetRules(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getRulesQuery, lifeCycleId);
            return
                aggregates
                    .Select(o => o.GetDataObject<ruletable>())
                    .GroupBy(o => o.rulenum)
                    .ToDictionary(o => o.Key, o => o.First());
        }

        /// <summary>
        /// Keyed by transitnum; unlike the scope-based lookups, rows are selected by the LCNUM
        /// column.
        /// </summary>
        public IReadOnlyDictionary<long, lctransition> GetTransitions(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getTransitionsQuery, lifeCycleId);
            return
                aggregates
                    .Select(o => o.GetDataObject<lctransition>())
                    .GroupBy(o => o.transitnum)
                    .ToDictionary(o => o.Key, o => o.First());
        }

        /// <summary>
        /// Duplicates from the three-table join are expected here, since one timer can link to
        /// several queues. Only the first row per timernum is kept.
        /// </summary>
        public IReadOnlyDictionary<long, lctimer> GetTimers(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getTimersQuery, lifeCycleId);
            return
                aggregates
                    .Select(o => o.GetDataObject<lctimer>())
                    .GroupBy(o => o.timernum)
                    .ToDictionary(o => o.Key, o => o.First());
        }

        /// <summary>
        /// Both event queries run on the same context, and their results are merged before
        /// grouping. Lifecycle-level events come first, so when an event number appears in both
        /// lists, the lifecycle-level row wins.
        /// </summary>
        public IReadOnlyDictionary<long, wfevent> GetEvents(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            var convertedEvents = new List<wfevent>();
            convertedEvents.AddRange(context
                                     .Execute(_getLifeCycleEventsQuery, lifeCycleId)
                                     .Select(o => o.GetDataObject<wfevent>()));
            convertedEvents.AddRange(context
                                     .Execute(_getQueueEventsQuery, lifeCycleId)
                                     .Select(o => o.GetDataObject<wfevent>()));
            return convertedEvents
                    .GroupBy(o => o.wfeventnum)
                    .ToDictionary(o => o.Key, o => o.First());
        }

        /// <summary>
        /// Unlike the single-record lookups, every row is kept: each queue number maps to an array
        /// of all its links. A queue with no links has no key at all, so look it up with
        /// TryGetValue rather than the indexer.
        /// </summary>
        public IReadOnlyDictionary<long, lcstatextasklist[]> GetAdHocTaskLists(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getAdHocTasksQuery, lifeCycleId);
            return
                aggregates
                    .Select(o => o.GetDataObject<lcstatextasklist>())
                    .GroupBy(o => o.statenum)
                    .ToDictionary(o => o.Key, o => o.ToArray());
        }

        /// <summary>
        /// Groups every tasklistxtask row by its task list number. A task list with no links is
        /// absent from the result rather than mapped to an empty array.
        /// </summary>
        public IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks(long lifeCycleId)
        {
            DatabaseContext context = new DatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getTaskListLinksQuery, lifeCycleId);
            return
                aggregates
                    .Select(o => o.GetDataObject<tasklistxtask>())
                    .GroupBy(o => o.tasklistnum)
                    .ToDictionary(o => o.Key, o => o.ToArray());
        }

        public IReadOnlyDictionary<long, tasklistprops[]> GetTaskListProperties(long lifeCycleId, params string[] propertyNames)
        { 
            // Calling with no names (an empty params array) returns an empty map before any
            // database work is done.
            if (propertyNames.Length == 0)
            {
                return new Dictionary<long, tasklistprops[]>();
            }

            DatabaseContext context = new DatabaseContext(_dataSourceName);
            // The names become the IN list bound to the Values placeholder. They must follow the
            // lifecycle id in the Execute call to match the query's placeholder order.
            InClauseList clause = new InClauseList(propertyNames);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getTaskListPropertiesQuery, lifeCycleId, clause);
            // Each task list maps to all of its matching property rows. With names "A" and "B", a
            // task list having both holds two rows in its array.
            return
                aggregates
                    .Select(o => o.GetDataObject<tasklistprops>())
                    .GroupBy(o => o.tasklistnum)
                    .ToDictionary(o => o.Key, o => o.ToArray());
        }

        public IReadOnlyDictionary<long, lcstateprops[]> GetQueueProperties(long lifeCycleId, params string[] propertyNames)
        {
            // As with task list properties, an empty name list short-circuits to an empty map
            // without opening a context.
            if (propertyNames.Length == 0)
            {
                return new Dictionary<long, lcstateprops[]>();
            }

            DatabaseContext context = new DatabaseContext(_dataSourceName);
            InClauseList clause = new InClauseList(propertyNames);
            IEnumerable<AggregateDataObject> aggregates = context.Execute(_getQueuePropertiesQuery, lifeCycleId, clause);
            // Property rows are grouped by queue number. A queue with none of the requested
            // properties has no entry in the result.
            return
                aggregates
                    .Select(o => o.GetDataObject<lcstateprops>())
                    .GroupBy(o => o.statenum)
                    .ToDictionary(o => o.Key, o => o.ToArray());
        }

        #endregion
    }
}
