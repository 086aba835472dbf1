/*
 * Counts archived queue rows for batch monitoring. The query objects are built once as static
 * fields and run through one DatabaseContext. Each public method passes its arguments to
 * DatabaseContext.Execute in the same order as the query's placeholders: an in-list of scan queue
 * numbers first, then one status to leave out, then any extra value. The methods that return lists
 * turn each result row into a BatchCountStatus from a field of the archivedqueue object and the
 * count stored against the column that the query wrapped in SQLCountOf. Instances come only from
 * the static Create overloads, since the constructor is internal.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class BatchContext : IBatchContext
    {
        /// <summary>
        /// Shared by every method; it is set once at creation and never replaced.
        /// </summary>
        private DatabaseContext _context;

        internal BatchContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Opens a new DatabaseContext on the named data source and hands it to the other overload.
        /// </summary>
        public static IBatchContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Wraps an existing context without opening a new one, so several contexts can share it.
        /// </summary>
        public static IBatchContext Create(DatabaseContext context)
        {
            return new BatchContext(context);
        }

        #region Queries
        /// <summary>
        /// Static and built once per type, so every instance shares it; the In.Values slot takes
        /// the queue list and the NotEquals.Value slot takes the single status to leave out.
        /// </summary>
        private static IQuery _getBatchCountByScanQueuesAndNotCommittedQuery = Select.Columns(
                    archivedqueue.Columns.STATUS,
                    archivedqueue.Columns.STATUS.SQLCountOf())
                .From<archivedqueue>()
                .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
                    .And.Column(archivedqueue.Columns.STATUS).NotEquals.Value
                .EndQuery;

        /// <summary>
        /// Unlike the other queries, both filters here are in-lists, and only the count is
        /// selected, so one number comes back.
        /// </summary>
        private static IQuery _archivedQueueCountByQueueListAndStatusListQuery = Select.Columns(
                    archivedqueue.Columns.STATUS.SQLCountOf())
                .From<archivedqueue>()
                .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
                    .And.Column(archivedqueue.Columns.STATUS).In.Values
                .EndQuery;

        private static IQuery _getBatchCountByStatusAndScanQueueListQuery = Select.Columns(
                    archivedqueue.Columns.STATUS,
                    archivedqueue.Columns.BATCHNUM.SQLCountOf())
                .From<archivedqueue>()
                .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
                    .And.Column(archivedqueue.Columns.STATUS).NotEquals.Value
                .EndQuery;

        /// <summary>
        /// Selects the queue number instead of the status, so callers get counts per queue.
        /// </summary>
        private static IQuery _getBatchCountByQueueListQuery = Select.Columns(
                    archivedqueue.Columns.QUEUENUM,
                    archivedqueue.Columns.BATCHNUM.SQLCountOf())
                .From<archivedqueue>()
                .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
                    .And.Column(archivedqueue.Columns.STATUS).NotEquals.Value
                .EndQuery;


        /// <summary>
        /// Adds a third placeholder, REGISTERNUM, which is matched exactly against the value given
        /// last to Execute.
        /// </summary>
        private static IQuery _getBatchCountByStatusesAndScanQueuesAndWorkstationQuery = Select.Columns(
                    archivedqueue.Columns.STATUS,
                    archivedqueue.Columns.STATUS.SQLCountOf())
                .From<archivedqueue>()
                .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
                .And.Column(archivedqueue.Columns.STATUS).NotEquals.Value
                .And.Column(archivedqueue.Columns.REGISTERNUM).Equals.Value
                .EndQuery;
        #endregion

        public IEnumerable<BatchCountStatus> GetBatchCountByScanQueuesAndNotCommitted(InClauseList scanqueueIDs, long batchStatus)
        {
            var results = new List<BatchCountStatus>();
            IEnumerable<AggregateDataObject> aggregateEnumerable = _context.Execute(_getBatchCountByScanQueuesAndNotCommittedQuery, scanqueueIDs, batchStatus);

            foreach (var row in aggregateEnumerable)
            {
                var status = row.GetDataObject<archivedqueue>().status;
                var count = row.GetSqlCount(archivedqueue.Columns.STATUS).Value; //name of column not important
                results.Add(new BatchCountStatus(status, count));
            }
            return results;
        }

        public long ArchivedQueueCountByQueueListAndStatusList(InClauseList scanqueueIDs, InClauseList statusIDs)
        {
            var aggregateEnumerable = _context.Execute(_archivedQueueCountByQueueListAndStatusListQuery, scanqueueIDs, statusIDs);
            // Reads the count from the first returned row only, because the selection holds just
            // the count column.
            return aggregateEnumerable.FirstOrDefault().GetSqlCount(archivedqueue.Columns.STATUS).Value;
        }

        public IEnumerable<BatchCountStatus> GetBatchCountByStatusAndScanQueueList(InClauseList scanqueueIDs, long batchStatus)
        {
            var results = new List<BatchCountStatus>();
            IEnumerable<AggregateDataObject> aggregateEnumerable = _context.Execute(_getBatchCountByStatusAndScanQueueListQuery, scanqueueIDs, batchStatus);

            foreach (var row in aggregateEnumerable)
            {
                var status = row.GetDataObject<archivedqueue>().status;
                var count = row.GetSqlCount(archivedqueue.Columns.BATCHNUM).Value; //name of column not important
                results.Add(new BatchCountStatus(status, count));
            }
            return results;
        }

        public IEnumerable<BatchCountStatus> GetBatchCountByQueueList(InClauseList scanqueueIDs, long batchStatus)
        {
            var results = new List<BatchCountStatus>();
            IEnumerable<AggregateDataObject> aggregateEnumerable = _context.Execute(_getBatchCountByQueueListQuery, scanqueueIDs, batchStatus);

            foreach (var row in aggregateEnumerable)
            {
                // Here the Status property of BatchCountStatus carries the queue number, not a
                // status; for example, queue 12 with a count of 3 gives Status 12, Count 3.
                var queueNum = row.GetDataObject<archivedqueue>().queuenum;
                var count = row.GetSqlCount(archivedqueue.Columns.BATCHNUM).Value; //name of column not important
                results.Add(new BatchCountStatus(queueNum, count));
            }
            return results;
        }

        public IEnumerable<BatchCountStatus> GetBatchCountByStatusesAndScanQueuesAndWorkstation(InClauseList scanqueueIDs, long batchStatus, long workstationID)
        {
            var results = new List<BatchCountStatus>();
            // The workstation ID fills the REGISTERNUM placeholder, after the queue list and the
            // status to leave out.
            IEnumerable<AggregateDataObject> aggregateEnumerable = _context.Execute(_getBatchCountByStatusesAndScanQueuesAndWorkstationQuery, scanqueueIDs, batchStatus, workstationID);

            foreach (var row in aggregateEnumerable)
            {
                var status = row.GetDataObject<archivedqueue>().status;
                var count = row.GetSqlCount(archivedqueue.Columns.STATUS).Value;
                results.Add(new BatchCountStatus(status, count));
            }
            return results;
        }
    }
}
