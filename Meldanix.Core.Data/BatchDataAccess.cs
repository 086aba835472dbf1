/*
 * Counts and looks up batch records in the archivedqueue table and its side tables
 * (archivedqueuexsp, blaqitems, adhococr, adhoczoneocr, itemdata), and does small inserts and
 * updates on two of them. Every query is built once as a static IQuery and run per call on a fresh
 * NewDataOperation(), with arguments given in the same order as the query's Value and In.Values
 * placeholders. The counting methods send queue ID lists as IN lists, split into pieces with
 * Chunk() when a list is longer than BatchDataUtilities.InClauseLimit. They merge the returned
 * rows into dictionaries, adding up the counts for each key and often filtering by status in
 * memory. The session given to the public constructor is handed to the session state on attach and
 * passed to each CoreDocument built here.
 */
using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access methods for Batches
    /// </summary>
    public class BatchDataAccess : DataAccessBase, IBatchDataAccess
    {
        #region static data items
        /// <summary>
        /// Selects the blaqitems rows of one batch; its single placeholder takes the batch number.
        /// </summary>
        private static readonly IQuery _getBlaQItemsByBatchIDQuery = Select.From<blaqitems>()
            .Where.Column(blaqitems.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects archivedqueue rows with one status value, sorted by batch number ascending.
        /// </summary>
        private static readonly IQuery _archivedQueuebasedonStatusQuery = Select.From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.STATUS).Equals.Value
            .OrderAscendingBy.Column(archivedqueue.Columns.BATCHNUM)
            .EndQuery;

        /// <summary>
        /// Selects archivedqueue rows of one queue number, sorted by batch number ascending.
        /// </summary>
        private static readonly IQuery _archivedQueuebasedonQueueNumQuery = Select.From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).Equals.Value
            .OrderAscendingBy.Column(archivedqueue.Columns.BATCHNUM)
            .EndQuery;

        /// <summary>
        /// Selects archivedqueue rows whose user number equals the single value given, with no sort
        /// order.
        /// </summary>
        private static readonly IQuery _archivedQueuebasedonUserNumQuery = Select.From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.USERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Takes two arguments in order: an IN list of queue numbers, then one status value.
        /// </summary>
        private static readonly IQuery _archivedQueuebasedonQueueNumListQuery =
            Select.From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).Equals.Value
            .OrderAscendingBy.Column(archivedqueue.Columns.BATCHNUM)
            .EndQuery;

        /// <summary>
        /// Takes two IN lists in order, queue numbers first and statuses second, and sorts by batch
        /// number.
        /// </summary>
        private static readonly IQuery _archivedQueuebasedonQueueNumListAndStatusNumListQuery = Select.From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).In.Values
            .OrderAscendingBy.Column(archivedqueue.Columns.BATCHNUM)
            .EndQuery;

        /// <summary>
        /// Adds a register number match after the queue and status IN lists, so it takes three
        /// arguments in that order.
        /// </summary>
        private static readonly IQuery _archivedQueuebasedonQueueNumListAndStatusNumListAndWorkstation = Select.From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).In.Values
            .And.Column(archivedqueue.Columns.REGISTERNUM).Equals.Value
            .OrderAscendingBy.Column(archivedqueue.Columns.BATCHNUM)
            .EndQuery;

        /// <summary>
        /// Returns a single aggregate row holding the count of matching rows, read back through the
        /// STATUS count column.
        /// </summary>
        private static readonly IQuery _archivedQueueCountByQueueListAndStatusListQuery = Select
            .Columns(archivedqueue.Columns.STATUS.SQLCountOf())

            .From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).In.Values
            .EndQuery;

        /// <summary>
        /// Returns the status next to a count of STATUS for each result row, leaving out committed
        /// batches; only the queue numbers are parameterised, so any status filter has to be
        /// applied by the caller.
        /// </summary>
        private static readonly IQuery _getBatchCountByScanQueuesAndNotCommittedQuery = Select
            .Columns(archivedqueue.Columns.STATUS
                    , archivedqueue.Columns.STATUS.SQLCountOf())
            .From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
            .EndQuery;

        /// <summary>
        /// Same as the query above, plus an inclusive batch number range whose low and high bounds
        /// follow the queue IN list as the second and third arguments.
        /// </summary>
        private static readonly IQuery _getBatchCountByScanQueuesAndNotCommittedQueryWithBatchRange = Select
            .Columns(archivedqueue.Columns.STATUS
                    , archivedqueue.Columns.STATUS.SQLCountOf())
            .From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
            .And.Column(archivedqueue.Columns.BATCHNUM).GreaterThanEquals.Value
            .And.Column(archivedqueue.Columns.BATCHNUM).LessThanEquals.Value
            .EndQuery;

        /// <summary>
        /// Same status and count shape, limited to one register number given after the queue IN
        /// list.
        /// </summary>
        private static readonly IQuery _getBatchCountByStatusesAndScanQueuesAndWorkstationQuery = Select
            .Columns(archivedqueue.Columns.STATUS
                    , archivedqueue.Columns.STATUS.SQLCountOf())
            .From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
            .And.Column(archivedqueue.Columns.REGISTERNUM).Equals.Value
            .EndQuery;



        /// <summary>
        /// Returns the status with a count of batch numbers; GetBatchCountByStatusList reads the
        /// count back through the BATCHNUM column, so the two must stay the same.
        /// </summary>
        private static readonly IQuery _getBatchCountByStatusAndScanQueueListQuery = Select.Columns(
            archivedqueue.Columns.STATUS
            , archivedqueue.Columns.BATCHNUM.SQLCountOf())
            .From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
            .EndQuery;


        /// <summary>
        /// Returns the queue number with a count of batch numbers, leaving out committed batches;
        /// GetBatchCountsByScanQueueNum keys its result on the queue number.
        /// </summary>
        private static readonly IQuery _getBatchCountByQueueListQuery = Select.Columns(
            archivedqueue.Columns.QUEUENUM
            , archivedqueue.Columns.BATCHNUM.SQLCountOf())
            .From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
            .EndQuery;

        /// <summary>
        /// The two scopes make this non-committed AND (register number equals the value OR register
        /// number is zero), so rows with register number zero match whatever value is passed.
        /// </summary>
        private static readonly IQuery _getBatchCountsForScanQueuesBasedOnWorkstationQuery = Select
            .Columns(archivedqueue.Columns.QUEUENUM,
                archivedqueue.Columns.QUEUENUM.SQLCountOf())
            .From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.QUEUENUM).In.Values
            .And.BeginScope.Column(archivedqueue.Columns.STATUS).NotEquals
            .ConstantValue((long)BatchStatus.Committed)
            .EndScope.And.BeginScope.Column(archivedqueue.Columns.REGISTERNUM).Equals.Value
            .Or.Column(archivedqueue.Columns.REGISTERNUM).Equals.ConstantValue(0)
            .EndScope
            .EndQuery
            ;

        /// <summary>
        /// Has no where clause: it returns each status unique number from archivedqueuexsp with a
        /// count, over the whole table.
        /// </summary>
        private static readonly IQuery _getCountForUniqueStatusID = Select
            .Columns(archivedqueuexsp.Columns.STATUSUNIQUENUM,
                     archivedqueuexsp.Columns.STATUSUNIQUENUM.SQLCountOf())
            .From<archivedqueuexsp>()
            .EndQuery;

        /// <summary>
        /// Counts archivedqueue rows whose status is the constant -1, with no parameters.
        /// </summary>
        private static readonly IQuery _getCountForUnknownStatus = Select.Columns(archivedqueue.Columns.STATUS.SQLCountOf())
            .From<archivedqueue>()
            .Where.Column(archivedqueue.Columns.STATUS).Equals.ConstantValue(-1L)
            .EndQuery;

        /// <summary>
        /// Selects archivedqueuexsp rows whose status unique number equals the single string value.
        /// </summary>
        private static readonly IQuery _getBatchIDsForUniqueStatusID = Select.From<archivedqueuexsp>()
            .Where.Column(archivedqueuexsp.Columns.STATUSUNIQUENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Looks up the archivedqueuexsp row of one batch number; used for both the read and the
        /// insert-or-update of custom flags.
        /// </summary>
        private static readonly IQuery _getCustomBatchByID = Select.From<archivedqueuexsp>()
            .Where.Column(archivedqueuexsp.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Its three placeholders are batch number, item number and status, in the order
        /// InsertEISRecord passes them.
        /// </summary>
        private static readonly IQuery _getBlaQItemQuery = Select.From<blaqitems>()
            .Where.Column(blaqitems.Columns.BATCHNUM).Equals.Value
            .And.Column(blaqitems.Columns.ITEMNUM).Equals.Value
            .And.Column(blaqitems.Columns.STATUS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Takes status first and batch number second, the order
        /// GetBatchEISRecordCountByStatusBatchID passes them.
        /// </summary>
        private static readonly IQuery _getBlaqItemsCountQuery = Select.Columns(blaqitems.Columns.STATUS.SQLCountOf())
            .From<blaqitems>()
            .Where.Column(blaqitems.Columns.STATUS).Equals.Value
            .And.Column(blaqitems.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts adhococr rows whose item number is greater than the single value given.
        /// </summary>
        private static readonly IQuery _getDocCountForAdHocOCR = Select.Columns(adhococr.Columns.ITEMNUM.SQLCountOf())
            .From<adhococr>()
            .Where.Column(adhococr.Columns.ITEMNUM).GreaterThan.Value
            .EndQuery;

        /// <summary>
        /// Joins itemdata only to get the batch number, so the inclusive batch range (second and
        /// third arguments) can limit the count.
        /// </summary>
        private static readonly IQuery _getDocCountForAdHocOCRWithBatchRange = Select.Columns(adhococr.Columns.ITEMNUM.SQLCountOf())
            .From<adhococr>()
            .InnerJoin<itemdata>().On
                .Column(itemdata.Columns.ITEMNUM).Equals.Column(adhococr.Columns.ITEMNUM)
            .Where.Column(adhococr.Columns.ITEMNUM).GreaterThan.Value
            .And.Column(itemdata.Columns.BATCHNUM).GreaterThanEquals.Value
            .And.Column(itemdata.Columns.BATCHNUM).LessThanEquals.Value
            .EndQuery;

        /// <summary>
        /// Counts adhoczoneocr items flagged Awaiting whose itemdata status is not Deleted; the
        /// inner join drops zone rows with no matching itemdata row.
        /// </summary>
        private static readonly IQuery _getCountOfDocsAwaitingAdHocAdvancedCapture = Select.Columns(adhoczoneocr.Columns.ITEMNUM.SQLCountOf())
            .From<adhoczoneocr>()
            .InnerJoin<itemdata>().On
                .Column(itemdata.Columns.ITEMNUM).Equals.Column(adhoczoneocr.Columns.ITEMNUM)
            .Where.Column(adhoczoneocr.Columns.FLAGS).Equals.ConstantValue(AdHocOcrDocumentStatus.Awaiting)
            .And.Column(itemdata.Columns.STATUS).NotEquals.ConstantValue(DocumentStatus.Deleted)
            .EndQuery;

        /// <summary>
        /// Adds an inclusive batch number range on itemdata to the awaiting count above; its only
        /// two placeholders are the low and high bounds.
        /// </summary>
        private static readonly IQuery _getCountOfDocsAwaitingAdHocAdvancedCaptureWithBatchRange = Select.Columns(adhoczoneocr.Columns.ITEMNUM.SQLCountOf())
            .From<adhoczoneocr>()
            .InnerJoin<itemdata>().On
                .Column(itemdata.Columns.ITEMNUM).Equals.Column(adhoczoneocr.Columns.ITEMNUM)
            .Where.Column(adhoczoneocr.Columns.FLAGS).Equals.ConstantValue(AdHocOcrDocumentStatus.Awaiting)
            .And.Column(itemdata.Columns.STATUS).NotEquals.ConstantValue(DocumentStatus.Deleted)
            .And.Column(itemdata.Columns.BATCHNUM).GreaterThanEquals.Value
            .And.Column(itemdata.Columns.BATCHNUM).LessThanEquals.Value
            .EndQuery;

        /// <summary>
        /// Returns the joined itemdata and adhoczoneocr rows for the same awaiting, not-deleted
        /// filter; the caller uses only the itemdata part.
        /// </summary>
        private static readonly IQuery _getDocsAwaitingAdHocAdvancedCaptureQuery = Select
            .From<itemdata>()
            .InnerJoin<adhoczoneocr>()
            .On.Column(itemdata.Columns.ITEMNUM).Equals.Column(adhoczoneocr.Columns.ITEMNUM)
            .Where.Column(adhoczoneocr.Columns.FLAGS).Equals.ConstantValue(AdHocOcrDocumentStatus.Awaiting)
            .And.Column(itemdata.Columns.STATUS).NotEquals.ConstantValue(DocumentStatus.Deleted)
            .EndQuery;

        /// <summary>
        /// Leaves out Committed and AutoImport. The last scope keeps a row if its scan queue lacks
        /// MetadataOutOfScope, or its scan process lacks CheckWorkstation, or its register number
        /// equals the value or zero, so the workstation check only narrows rows that have both
        /// flags set. The inner join to scanprocess on status drops rows whose status has no
        /// scanprocess row, and the distinct count keeps a batch that joins to several rows from
        /// being counted more than once. Arguments are the queue IN list, then the workstation
        /// value.
        /// </summary>
        private static readonly IQuery _getBatchCountByLegacyStatusQuery = Select.Columns(archivedqueue.Columns.STATUS
                                          , archivedqueue.Columns.BATCHNUM.SQLDistinctCountOf())
          .From<archivedqueue>()
          .InnerJoin<scanqueue>()
          .On.Column(scanqueue.Columns.QUEUENUM).Equals.Column(archivedqueue.Columns.QUEUENUM)
          .InnerJoin<scanprocess>()
          .On.Column(scanprocess.Columns.STATUS).Equals.Column(archivedqueue.Columns.STATUS)
          .Where.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
          .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.AutoImport)
          .And.Column(archivedqueue.Columns.QUEUENUM).In.Values
          .And.BeginScope
          .Column(scanqueue.Columns.SCANFLAGS4).FlagNotSet.ConstantValue(Common.Acquisition.ScanFlags4.MetadataOutOfScope)
          .Or.Column(scanprocess.Columns.SCANPROCESSFLAGS).FlagNotSet.ConstantValue(ScanProcessFlags.CheckWorkstation)
          .Or.BeginScope
          .Column(archivedqueue.Columns.REGISTERNUM).Equals.Value
          .Or.Column(archivedqueue.Columns.REGISTERNUM).Equals.ConstantValue(0)
          .EndScope
          .EndScope
          .EndQuery;

        /// <summary>
        /// Same filter as the legacy status query, but with no queue IN list, so the workstation
        /// value is its only argument. It also returns the queue number, and a left outer join
        /// keeps archivedqueue rows that have no matching scanprocess row.
        /// </summary>
        private static readonly IQuery _getBatchCountByLegacySQQuery = Select.Columns(archivedqueue.Columns.QUEUENUM,
             archivedqueue.Columns.STATUS,
             archivedqueue.Columns.BATCHNUM.SQLDistinctCountOf())
          .From<archivedqueue>()
          .LeftOuterJoin<scanprocess>()
          .On.Column(scanprocess.Columns.STATUS).Equals.Column(archivedqueue.Columns.STATUS)
          .InnerJoin<scanqueue>()
          .On.Column(scanqueue.Columns.QUEUENUM).Equals.Column(archivedqueue.Columns.QUEUENUM)
          .Where.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
          .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.AutoImport)
          .And.BeginScope
          .Column(scanqueue.Columns.SCANFLAGS4).FlagNotSet.ConstantValue(Common.Acquisition.ScanFlags4.MetadataOutOfScope)
          .Or.Column(scanprocess.Columns.SCANPROCESSFLAGS).FlagNotSet.ConstantValue(ScanProcessFlags.CheckWorkstation)
          .Or.BeginScope
          .Column(archivedqueue.Columns.REGISTERNUM).Equals.Value
          .Or.Column(archivedqueue.Columns.REGISTERNUM).Equals.ConstantValue(0)
          .EndScope
          .EndScope
          .EndQuery;
        #endregion

        /// <summary>
        /// Set only by the public constructor; the internal constructor leaves it null.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Dataset name
        /// </summary>
        private string _datasourceName;

        /// <summary>
        /// Builds from a data source name alone, without a session, so _session stays null for
        /// these instances.
        /// </summary>
        internal BatchDataAccess(string datasourceName) : base(datasourceName)
        {
            // Kept in this class as well as being passed to the base constructor.
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Both the base data source and _datasourceName come from the session, and
        /// session.DataSourceName is read in the base call, so a null session throws before the
        /// body runs.
        /// </summary>
        public BatchDataAccess(Session session)
          : base(session.DataSourceName)
        {
            // Kept so it can be handed to the session state in OnSessionAttach and to each
            // CoreDocument built in GetDocsAwaitingAdHocAdvancedCapture.
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        /// <summary>
        /// Called when a session is attached
        /// </summary>
        /// <param name="obj">The session state.</param>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Checks that a session was given at construction, which is only true when the public
            // constructor was used, before it is stored in the state.
            Guard.VerifyArgumentNotNull(_session, "Session");
            obj.SessionObject = _session;
        }

        /// <summary>
        /// Method that returns batch count for each status (key) based on a passed in list of Queue and Status ID's
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="statusIDs"></param>
        /// <returns></returns>
        public Dictionary<long, long> GetBatchCountByStatusesAndScanQueues(IEnumerable<long> scanqueueIDs,
          IEnumerable<long> statusIDs)
        {
            // Maps each status to its batch count; stays empty when either input list is empty.
            var results = new Dictionary<long, long>();
            // Enumerates the queue IDs once and reuses the count for both the empty check and the
            // chunking threshold.
            var count = scanqueueIDs.Count();

            if (count > 0 && statusIDs.Any())
            {
                List<AggregateDataObject> result = null;

                // Lists longer than InClauseLimit are sent piece by piece, one query and one data
                // operation per piece from Chunk().
                if (count > BatchDataUtilities.InClauseLimit)
                {
                    // The same status can come back from several pieces, which is why the merge
                    // below adds counts together instead of overwriting them.
                    foreach (var chunk in scanqueueIDs.Chunk())
                    {
                        if (result == null)
                        {
                            result = new List<AggregateDataObject>();
                            result.AddRange(_getBatchCountByScanQueuesAndNotCommittedQuery.ExecuteList(NewDataOperation(),
                                new InClauseList((ICollection)chunk)));
                        }
                        else
                        {
                            result.AddRange(_getBatchCountByScanQueuesAndNotCommittedQuery.ExecuteList(NewDataOperation(),
                                new InClauseList((ICollection)chunk)));
                        }
                    }
                }
                else
                {
                    // At or under the limit, the whole list goes into one IN clause.
                    result = new List<AggregateDataObject>();
                    result.AddRange(_getBatchCountByScanQueuesAndNotCommittedQuery.ExecuteList(NewDataOperation(),
                        new InClauseList(scanqueueIDs)));
                }

                // The query does not filter by status, so the requested statuses are picked out
                // here, in memory.
                foreach (AggregateDataObject tmp in result)
                {
                    archivedqueue aq = tmp.GetDataObject<archivedqueue>();

                    if (statusIDs.Contains(aq.status))
                    {
                        if (results.ContainsKey(aq.status))
                        {
                            // Example: if piece one returns status 5 with count 3 and piece two
                            // returns status 5 with count 2, the entry for 5 ends as 5.
                            results[aq.status] = results[aq.status] + tmp.GetSqlCount(archivedqueue.Columns.STATUS).Value;
                        }
                        else
                        {
                            results.Add(aq.status, tmp.GetSqlCount(archivedqueue.Columns.STATUS).Value);
                        }
                    }
                }
            }

            return results;
        }

        public Tuple<Dictionary<long, long>, Dictionary<long, long>> GetBatchCountByStatusAndScanQueueList(IEnumerable<long> scanqueueIDs)
        {
            // Both dictionaries are placed in the tuple before they are filled, so the entries
            // added below show up in the returned tuple.
            var batchStatusCounts = new Dictionary<long, long>();
            var queueCounts = new Dictionary<long, long>();
            var results = Tuple.Create(batchStatusCounts, queueCounts);
            // With no queue IDs, both dictionaries come back empty and no query runs.
            if (scanqueueIDs.Any())
            {
                // Item1 maps status to batch count and Item2 maps queue number to batch count;
                // each runs its own queries, with chunking, on the same queue list.
                batchStatusCounts.AddRange(GetBatchCountByStatusList(scanqueueIDs));
                queueCounts.AddRange(GetBatchCountsByScanQueueNum(scanqueueIDs));
            }
            return results;
        }
        /// <summary>
        /// Method that returns ONLY count of batches by scanQ and Status combination - (method is currently unused)
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="statusIDs"></param>
        /// <returns></returns>
        public long GetBatchCountOnlyByQueueListAndStatusList(IEnumerable<long> scanqueueIDs,
          IEnumerable<long> statusIDs)
        {
            // Both lists go into a single query as IN lists with no chunking, so their size is
            // limited only by what the database accepts in an IN clause.
            if (scanqueueIDs.Any() && statusIDs.Any())
            {
                AggregateDataObject aqCount = _archivedQueueCountByQueueListAndStatusListQuery.Execute(NewDataOperation(),
                    new InClauseList(scanqueueIDs), new InClauseList(statusIDs));

                // The count column is read through STATUS to match the STATUS count in the query.
                return aqCount.GetSqlCount(archivedqueue.Columns.STATUS).Value;
            }
            // Returns 0 without querying when either list is empty.
            return 0;
        }
        /// <summary>
        /// Gets batch Counts by Status in a Dictionary - The key is the batch Status ID
        /// and the value is the batch count - Method name is misleading, returns Dictionary by STATUS Num, not ScanQ Num
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <returns></returns>
        public Dictionary<long, long> GetBatchCountByStatusList(IEnumerable<long> scanqueueIDs)
        {
            // Keyed by batch status, not by queue number, and no status filter is applied here.
            var results = new Dictionary<long, long>();
            if (scanqueueIDs.Any())
            {
                List<AggregateDataObject> sqBStatusCount = null;
                // Same chunking rule as GetBatchCountByStatusesAndScanQueues: one query per piece
                // when the list is longer than InClauseLimit.
                if (scanqueueIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                    foreach (var chunk in scanqueueIDs.Chunk())
                    {
                        if (sqBStatusCount == null)
                        {
                            sqBStatusCount = new List<AggregateDataObject>();
                            sqBStatusCount.AddRange(_getBatchCountByStatusAndScanQueueListQuery.ExecuteList(NewDataOperation(),
                                new InClauseList((ICollection)chunk)));
                        }
                        else
                        {
                            sqBStatusCount.AddRange(_getBatchCountByStatusAndScanQueueListQuery.ExecuteList(NewDataOperation(),
                                new InClauseList((ICollection)chunk)));
                        }
                    }
                }
                else
                {
                    sqBStatusCount = new List<AggregateDataObject>();
                    sqBStatusCount.AddRange(_getBatchCountByStatusAndScanQueueListQuery.ExecuteList(NewDataOperation(),
                        new InClauseList(scanqueueIDs)));
                }

                // Adds up counts per status across all pieces; a status found in several pieces
                // gets the sum of its counts.
                foreach (AggregateDataObject dataObject in sqBStatusCount)
                {
                    archivedqueue archivedQueueRecord = dataObject.GetDataObject<archivedqueue>();
                    if (results.ContainsKey(archivedQueueRecord.status))
                    {
                        // The count is read through BATCHNUM, matching the BATCHNUM count in the
                        // query.
                        results[archivedQueueRecord.status] = results[archivedQueueRecord.status] + dataObject.GetSqlCount(archivedqueue.Columns.BATCHNUM).Value;
                    }
                    else
                    {
                        results.Add(archivedQueueRecord.status, dataObject.GetSqlCount(archivedqueue.Columns.BATCHNUM).Value);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Gets batch Counts by ScanQ in a Dictionary - The key is the scanQ ID and the value is the batch count
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <returns></returns>
        [Obsolete("Do Not Use - Only referenced in an obsolete service method", false)]
        public Dictionary<long, long> GetBatchCountsByScanQueueNum(IEnumerable<long> scanqueueIDs)
        {
            // Keyed by queue number; counts leave out committed batches.
            var results = new Dictionary<long, long>();
            if (scanqueueIDs.Any())
            {
                List<AggregateDataObject> sqBStatusCount = null;
                // Same chunking as the status count methods, but each queue number appears in only
                // one piece.
                if (scanqueueIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                    foreach (var chunk in scanqueueIDs.Chunk())
                    {
                        if (sqBStatusCount == null)
                        {
                            sqBStatusCount = new List<AggregateDataObject>();
                            sqBStatusCount.AddRange(_getBatchCountByQueueListQuery.ExecuteList(NewDataOperation(),
                                new InClauseList((ICollection)chunk)));
                        }
                        else
                        {
                            sqBStatusCount.AddRange(_getBatchCountByQueueListQuery.ExecuteList(NewDataOperation(),
                                new InClauseList((ICollection)chunk)));
                        }
                    }
                }
                else
                {
                    sqBStatusCount = new List<AggregateDataObject>();
                    sqBStatusCount.AddRange(_getBatchCountByQueueListQuery.ExecuteList(NewDataOperation(),
                        new InClauseList(scanqueueIDs)));
                }

                foreach (AggregateDataObject dataObject in sqBStatusCount)
                {
                    archivedqueue archivedQueueRecord = dataObject.GetDataObject<archivedqueue>();
                    // Still adds counts when a queue number repeats, for example when one queue
                    // comes back in several rows.
                    if (results.ContainsKey(archivedQueueRecord.queuenum))
                    {
                        results[archivedQueueRecord.queuenum] = results[archivedQueueRecord.queuenum] + dataObject.GetSqlCount(archivedqueue.Columns.BATCHNUM).Value;
                    }
                    else
                    {
                        results.Add(archivedQueueRecord.queuenum, dataObject.GetSqlCount(archivedqueue.Columns.BATCHNUM).Value);
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// Gets batch counts by count for a registered workstation SQ.
        /// Lists batches that are in a scanqueue and have a correct status.
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="statusIDs"></param>
        /// <param name="workStationID"></param>
        /// <returns></returns>
        public Dictionary<long, long> GetBatchCountsByLegacyScanQueue(IEnumerable<long> scanqueueIDs
          , IEnumerable<long> statusIDs
          , long workStationID)
        {
            // Keyed by queue number, summing distinct batch counts over every allowed status in
            // that queue.
            var results = new Dictionary<long, long>();
            // The empty check only skips the query; the queue list itself is not sent to the
            // database.
            if (scanqueueIDs.Any())
            {
                var sqBStatusCount = new List<AggregateDataObject>();
                // Runs the legacy query across all queues, limited only by the workstation ID, so
                // the queue and status lists are applied after the query in the loop below.
                sqBStatusCount.AddRange(_getBatchCountByLegacySQQuery.ExecuteList(NewDataOperation(), workStationID));

                foreach (AggregateDataObject dataObject in sqBStatusCount)
                {
                    long count = dataObject.GetSqlDistinctCount(archivedqueue.Columns.BATCHNUM).Value;
                    archivedqueue archivedQueueRecord = dataObject.GetDataObject<archivedqueue>();
                    // Filter only the results that match the passed in scanqueue and status IDs
                    if (scanqueueIDs.Contains(archivedQueueRecord.queuenum) &&
                        statusIDs.Contains(archivedQueueRecord.status))
                    {
                        // Example: queue 7 returned with status 2 (count 4) and status 3 (count
                        // 1), both requested, ends as results[7] = 5; an empty statusIDs list
                        // matches nothing and yields an empty dictionary.
                        if (results.ContainsKey(archivedQueueRecord.queuenum))
                        {
                            results[archivedQueueRecord.queuenum] += count;
                        }
                        else
                        {
                            results.Add(archivedQueueRecord.queuenum, count);
                        }
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// Gets batch statuses counts for a passed in combination of Status IDs, SQ ID's and
        /// Work station ID.
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="statusIDs"></param>
        /// <param name="workStationID"></param>
        /// <returns></returns>
        public Dictionary<long, long> GetStatusCountsByScanQueue(IEnumerable<long> scanqueueIDs
          , IEnumerable<long> statusIDs
          , long workStationID)
        {
            // Keyed by status, unlike GetBatchCountsByLegacyScanQueue, which keys on queue number.
            var results = new Dictionary<long, long>();
            if (scanqueueIDs.Any())
            {
                // Always splits through Chunk() whatever the list length; SelectMany is lazy, so
                // each piece's query runs only as the loop reaches it. Each query gets the piece
                // as its IN list and then the workstation ID, in the order of the query's
                // placeholders.
                foreach (var dataObject in
                  scanqueueIDs.Chunk().SelectMany(chunk =>
                    _getBatchCountByLegacyStatusQuery.ExecuteList(NewDataOperation(), new InClauseList((ICollection)chunk), workStationID)))
                {
                    archivedqueue archivedQueueRecord = dataObject.GetDataObject<archivedqueue>();
                    // filter list based on passed in status field
                    if (statusIDs.Contains(archivedQueueRecord.status))
                    {
                        if (results.ContainsKey(archivedQueueRecord.status))
                        {
                            // A status returned by more than one piece gets the sum of its
                            // distinct counts; a batch cannot be counted twice across pieces,
                            // since each row belongs to only one queue.
                            results[archivedQueueRecord.status] = results[archivedQueueRecord.status] + dataObject.GetSqlDistinctCount(archivedqueue.Columns.BATCHNUM).Value;
                        }
                        else
                        {
                            results.Add(archivedQueueRecord.status, dataObject.GetSqlDistinctCount(archivedqueue.Columns.BATCHNUM).Value);
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Returns a list of batches that have uniquestatusid values in the
        /// statusnames table - depends on sp method being called from scanproedit
        /// 
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, long> GetBatchCountByUniqueStatusID()
        {
            // Dictionary.Add throws on a repeated key, so each status unique number must come back
            // in only one row; a null unique number would also throw.
            var results = new Dictionary<string, long>();
            // Reads all of archivedqueuexsp, with no parameters.
            var sqBStatusCount = _getCountForUniqueStatusID.ExecuteList(NewDataOperation());

            foreach (AggregateDataObject dataObject in sqBStatusCount)
            {
                archivedqueuexsp batchStatus = dataObject.GetDataObject<archivedqueuexsp>();
                results.Add(batchStatus.statusuniquenum, dataObject.GetSqlCount(archivedqueuexsp.Columns.STATUSUNIQUENUM).Value);
            }

            return results;
        }

        /// <summary>
        /// Returns the count of batches that are assigned status = -1
        /// THIS IS UNUSED CODE.
        /// </summary>
        /// <returns></returns>
        public long GetCountForUnknownStatus()
        {
            // The aggregate query returns a single row whose count column holds the number of
            // batches with status -1.
            var result = _getCountForUnknownStatus.Execute(NewDataOperation());
            return result.GetSqlCount(archivedqueue.Columns.STATUS).Value;
        }

        /// <summary>
        /// Returns a list of batch IDs for batches that have the matching unique status ID
        ///  in the statusnames table - depends on sp method being called from scanproedit
        /// </summary>
        /// <param name="uniqueStatusID">unique status id</param>
        /// <returns>List of batch ids</returns>
        public List<long> GetBatchIDsByUniqueStatusID(string uniqueStatusID)
        {
            var results = new List<long>();
            // A null or empty ID returns an empty list without querying.
            if (StringUtils.IsNotNullOrEmpty(uniqueStatusID))
            {
                // Only the batch numbers of the matching rows are kept.
                results = _getBatchIDsForUniqueStatusID.ExecuteList<archivedqueuexsp>(NewDataOperation(), uniqueStatusID)
                    .Select(batch => batch.batchnum).ToList();
            }

            return results;
        }
        /// <summary>
        /// Saves nonduplicate BLAQ records.
        /// NOTE: this used to be used in acquisition stuff, but not anymore.
        /// </summary>
        /// <param name="item"></param>
        public void InsertEISRecord(blaqitems item)
        {
            //only save nonduplicated itemdata records - there is no good way to unique this data since archive server may crash.
            blaqitems existingdata = _getBlaQItemQuery.Execute<blaqitems>(NewDataOperation(), item.batchnum, item.itemnum, item.status);
            // Inserts only when no row already has the same batch, item and status; the lookup and
            // the insert run on separate data operations.
            if (existingdata == null)
            {
                NewDataOperation().Insert(item);
            }
        }

        public long GetBatchEISRecordCountByStatusBatchID(long status, long batchnum)
        {
            // Arguments follow the query's placeholders: status first, then batch number.
            AggregateDataObject aqCount = _getBlaqItemsCountQuery.Execute(NewDataOperation(), status, batchnum);
            return aqCount.GetSqlCount(blaqitems.Columns.STATUS).Value;

        }

        /// <summary>
        /// Gets the documents that are awaiting Advanced Capture
        /// and do not have status = deleted.
        /// </summary>
        /// <returns></returns>
        public DocumentList GetDocsAwaitingAdHocAdvancedCapture()
        {
            // Each result row holds the joined itemdata and adhoczoneocr data; only the itemdata
            // part is used below.
            var rawListOfItems = _getDocsAwaitingAdHocAdvancedCaptureQuery.ExecuteList(NewDataOperation());
            var returnDocList = new DocumentList();

            foreach (AggregateDataObject tmp in rawListOfItems)
            {
                // Every document is built with this instance's session, which is null when the
                // internal constructor was used.
                returnDocList.Add(new CoreDocument(_session, tmp.GetDataObject<itemdata>()));
            }
            return returnDocList;
        }
        /// <summary>
        /// returns the batch flags for the given batch id.  If the value
        /// doesn't exist in the db, then just return NoFlags
        /// </summary>
        /// <param name="batchID"></param>
        /// <returns></returns>
        public CustomBatchFlags GetCustomBatchFlagsByID(long batchID)
        {
            // The lookup is by batch number alone, so only the row the single-row Execute returns
            // is used.
            archivedqueuexsp appBatch = _getCustomBatchByID.Execute<archivedqueuexsp>(NewDataOperation(), batchID);

            if (appBatch != null)
            {
                // The stored long is cast straight to the flags enum, with no check on its value.
                return (CustomBatchFlags)appBatch.custombatchflags;
            }

            // A batch with no archivedqueuexsp row reads as NoFlags.
            return CustomBatchFlags.NoFlags;
        }

        /// <summary>
        /// Inserts a new record in the archivedqueuexsp table.
        /// If the batchID already exists, the custom flags field
        /// will be updated
        /// </summary>
        /// <param name="batchID"></param>
        /// <param name="scanProcessXScanQueueID"></param>
        /// <param name="flags"></param>
        public void InsertCustomBatch(long batchID, long scanProcessXScanQueueID, CustomBatchFlags flags)
        {
            // Looks up by batch number to choose between an insert and an update.
            var appBatch = _getCustomBatchByID.Execute<archivedqueuexsp>(NewDataOperation(), batchID);

            if (appBatch == null)
            {
                // A new row takes the batch number, the scan process per queue number and the
                // flags stored as a long.
                appBatch = new archivedqueuexsp
                {
                    batchnum = batchID,
                    scanprocessxsqnum = scanProcessXScanQueueID,
                    custombatchflags = (long)flags
                };

                NewDataOperation().Insert(appBatch);
            }
            else
            {
                // For an existing row only the flags change; scanProcessXScanQueueID is ignored
                // and the row keeps its stored value.
                appBatch.custombatchflags = (long)flags;
                // The update is limited to rows with this batch number.
                var where = new WhereClause(archivedqueuexsp.Columns.BATCHNUM, batchID);
                NewDataOperation().Update(appBatch, where);
            }
        }

    }
}
