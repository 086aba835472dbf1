/*
 * Finds queues and timers that belong to a life cycle but are not linked into it, and adds missing
 * links between life cycles and queues. Each public method opens its own database context, so the
 * methods share no state and need no call order. The two orphan lookups send the life cycle ids in
 * batches and turn each joined row into a pair of life cycle and orphan, with names. The delete
 * methods are thin wrappers that forward to inherited helpers taking a context.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Workflow.Cca.SystemIssues;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class OrphanItemsDataAccess : DataAccessBase, IOrphanItemsDataAccess
    {
        private readonly string _dataSourceName;

        public OrphanItemsDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Returns one pair per orphaned queue, so a life cycle with three orphaned queues appears
        /// three times; an empty input runs no query and gives an empty array.
        /// </summary>
        public ScopedToOrphanItem[] GetOrphanedQueueIdsInLifeCycles(IEnumerable<long> inLifeCycleIds)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            List<ScopedToOrphanItem> items = new List<ScopedToOrphanItem>();

            // Batches of at most 1000 ids keep each IN list bounded; for example, 2500 ids run
            // three queries of 1000, 1000 and 500 ids, and their results are joined in order.
            foreach (IEnumerable<long> IDs in inLifeCycleIds.Chunk(1000))
            {
                InClauseList ids = new InClauseList(IDs);

                // Each result row carries both life cycle and queue columns, so both data objects
                // are read from the same row.
                items.AddRange(ctx.Execute(_getOrphanedQueueIdsQuery, ids)
                    .Select(o => {
                        lifecycle lc = o.GetDataObject<lifecycle>();
                        lcstate q = o.GetDataObject<lcstate>();
                        return new ScopedToOrphanItem()
                        {
                            ScopedToItem = new ItemIdAndName(lc.lcnum, lc.lifecyclename, ItemKind.LifeCycle),
                            OrphanItem = new ItemIdAndName(q.statenum, q.statename, ItemKind.Queue)
                        };
                    })
                );
            }

            return items.ToArray();

        }

        public ScopedToOrphanItem[] GetOrphanedTimerIdsInLifeCycles(IEnumerable<long> inLifeCycleIds)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            List<ScopedToOrphanItem> items = new List<ScopedToOrphanItem>();

            foreach (IEnumerable<long> IDs in inLifeCycleIds.Chunk(1000))
            {
                InClauseList ids = new InClauseList(IDs);
                // Same batching and row mapping as the queue lookup, but pairing each life cycle
                // with a timer instead.
                items.AddRange(ctx.Execute(_getOrphanedTimerIdsQuery, ids)
                    .Select(o => {
                        lifecycle lc = o.GetDataObject<lifecycle>();
                        lctimer t = o.GetDataObject<lctimer>();
                        return new ScopedToOrphanItem()
                        {
                            ScopedToItem = new ItemIdAndName(lc.lcnum, lc.lifecyclename, ItemKind.LifeCycle),
                            OrphanItem = new ItemIdAndName(t.timernum, t.timername, ItemKind.Timer)
                        };
                    })
                );
            }

            return items.ToArray();
        }

        /// <summary>
        /// A queue counts as orphaned when its SCOPE equals the life cycle number but no lcxstate
        /// row links that same life cycle and state number.
        /// </summary>
        private static IQuery _getOrphanedQueueIdsQuery = Select
            .Columns(lifecycle.Columns.LCNUM, lifecycle.Columns.LIFECYCLENAME, lcstate.Columns.STATENUM, lcstate.Columns.STATENAME)
            .From<lifecycle>()
            .InnerJoin<lcstate>().On.Column(lifecycle.Columns.LCNUM).Equals.Column(lcstate.Columns.SCOPE)
            .Where.Column(lifecycle.Columns.LCNUM).In.Values
            .And.NotExists(Select.Columns(lcxstate.Columns.STATENUM).From<lcxstate>().Where.Column(lcxstate.Columns.LCNUM).Equals.Column(lifecycle.Columns.LCNUM).And.Column(lcxstate.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM))
            .EndQuery;

        /// <summary>
        /// The NOT EXISTS here is tied to the outer timer. A timer is returned when no state in the
        /// life cycle links to it.
        /// </summary>
        private static IQuery _getOrphanedTimerIdsQuery = Select
            .Columns(lifecycle.Columns.LCNUM, lifecycle.Columns.LIFECYCLENAME, lctimer.Columns.TIMERNUM, lctimer.Columns.TIMERNAME)
            .From<lifecycle>()
                .InnerJoin<lctimer>().On.Column(lifecycle.Columns.LCNUM).Equals.Column(lctimer.Columns.SCOPE)
            .Where.Column(lifecycle.Columns.LCNUM).In.Values
            .And.NotExists(Select
                .Columns(lcstatextimer.Columns.TIMERNUM)
                .From<lcstatextimer>()
                .InnerJoin<lcstate>().On.Column(lcstatextimer.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .Where.Column(lcstate.Columns.SCOPE).Equals.Column(lifecycle.Columns.LCNUM).And.Column(lcstatextimer.Columns.TIMERNUM).Equals.Column(lctimer.Columns.TIMERNUM))
            .EndQuery;

        /// <summary>
        /// For each pair, reads the highest seqnum already used for that life cycle and inserts the
        /// link at one past it, or at 1 when the life cycle has no links; for example, existing
        /// seqnums 1, 2 and 5 give 6. The maximum is read again for each pair, after the previous
        /// pair's insert.
        /// </summary>
        public void AddLifeCycleToQueueLinks(IEnumerable<LifeCycleAndQueueId> lifeCycleAndQueueIds)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);

            foreach (LifeCycleAndQueueId item in lifeCycleAndQueueIds)
            {
                long seqnum = ctx.Execute(_getMaxQueueSeqNumQuery, item.LifeCycleId)
                    .Select(o => o.GetDataObject<lcxstate>().seqnum + 1)
                    .DefaultIfEmpty(1).First();

                lcxstate dataObj = new lcxstate()
                {
                    lcnum = item.LifeCycleId,
                    statenum = item.QueueId,
                    seqnum = seqnum
                };

                ctx.Insert(dataObj, false);
            }
        }

        /// <summary>
        /// Descending order with at most one row returns the largest seqnum for the given life
        /// cycle, or no row at all.
        /// </summary>
        private static readonly IQuery _getMaxQueueSeqNumQuery = Select
            .Columns(lcxstate.Columns.SEQNUM)
            .From<lcxstate>()
                .Where.MAXROWCOUNT(1).And.Column(lcxstate.Columns.LCNUM).Equals.Value
                    .OrderDescendingBy.Column(lcxstate.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// The four delete wrappers each open a fresh, untransacted context and forward the id to
        /// the inherited overload that takes a context.
        /// </summary>
        public void DeleteAction(long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            this.DeleteAction(ctx, id);
        }

        public void DeleteRule(long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            this.DeleteRule(ctx, id);
        }

        public void DeleteTaskList(long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            this.DeleteTaskList(ctx, id);
        }

        public void DeleteTimer(IUnitySchedulerAdministration admin, long id)
        {
            DatabaseContext ctx = new DatabaseContext(_dataSourceName);
            this.DeleteTimer(ctx, admin, id);
        }

        private enum RepositoryItemType
        {
            TaskList = 3,
            Action = 4,
            Rule = 5
        }
    }
}
