/*
 * Reads and writes scan-batch data for one data source: archived and committed batch queue rows,
 * pending commits, document rows, custom-process links, QA review state, audit logs and the
 * per-batch document sequence table. Most reads run static prebuilt queries. The arguments given
 * to Execute fill each query's .Value and .Values placeholders in order, and every call runs on a
 * fresh NewDataOperation. When an ID list may exceed BatchDataUtilities.InClauseLimit, the list is
 * split into chunks, the query runs once per chunk, and the partial lists or counts are merged.
 * Members that read _session only work on an instance built with the Session constructor, and
 * rewrites of the sequence table are serialized through one static lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.DocumentSeparation;
using Meldanix.Common.Acquisition;
using Meldanix.Logging;
using Meldanix.Data;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch;
using Meldanix.Core;
using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// NewDataOperation, Insert, ObtainSustainedConnection and DataSourceName are used here without
    /// qualification and come from DataAccessBase.
    /// </summary>
    public class BatchScanDataAccess : DataAccessBase
    {
        /// <summary>
        /// Only the Session constructor sets this; it stays null when the instance is built from a
        /// data source name. Any member reading _session.User, .Workstation, .Security or
        /// .DataSourceName therefore needs the Session constructor.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Only the string constructor sets this; the Session constructor leaves it null and relies
        /// on the base class's data source name instead.
        /// </summary>
        private string _datasourceName;

        /// <summary>
        /// Because the field is static, one lock is shared by every instance in the process. It
        /// keeps the delete-then-insert rewrites of batchdocsseq from interleaving between threads
        /// of this process.
        /// </summary>
        private static readonly object _batchSeqLock = new object();

        /// <summary>
        /// Archived batches whose number is in one IN list, ordered by batch number;
        /// GetBatchesByIDs runs it once per chunk of IDs.
        /// </summary>
        [Obsolete]
        private static IQuery _archivedQueuebasedonBatchIDs = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.BATCHNUM).In.Values.OrderAscendingBy
            .Column(archivedqueue.Columns.BATCHNUM).EndQuery;

        /// <summary>
        /// Placeholders are filled in this order: the status value, then the IN list of batch
        /// numbers.
        /// </summary>
        private static IQuery _archivedQueuebasedonStatusAndBatchIDListQuery = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.STATUS).Equals.Value.And
            .Column(archivedqueue.Columns.BATCHNUM).In.Values.EndQuery;

        /// <summary>
        /// One placeholder, the status; rows come back in ascending batch-number order.
        /// </summary>
        private static IQuery _archivedQueuebasedonStatusQuery = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.STATUS).Equals.Value.OrderAscendingBy
            .Column(archivedqueue.Columns.BATCHNUM).EndQuery;

        /// <summary>
        /// One placeholder, an IN list of queue numbers; used by GetBatchesByScanQueues.
        /// </summary>
        private static IQuery _archivedQueuebasedonQueueNumList2Query = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.OrderAscendingBy
            .Column(archivedqueue.Columns.BATCHNUM).EndQuery;

        /// <summary>
        /// Placeholders: the queue number, then a status to exclude. GetBatchesByScanQueue passes
        /// Committed, so only batches not yet committed come back.
        /// </summary>
        private static IQuery _archivedQueuebasedonQueueNumWithoutCommittedQuery = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).Equals.Value.And
            .Column(archivedqueue.Columns.STATUS).NotEquals.Value.EndQuery;

        private static IQuery _archivedQueuebasedonUserNumQuery = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.USERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Placeholders: the IN list of queue numbers, then a single status value.
        /// </summary>
        private static IQuery _archivedQueuebasedonQueueNumListAndStatusQuery = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).Equals.Value.OrderAscendingBy
            .Column(archivedqueue.Columns.BATCHNUM).EndQuery;

        /// <summary>
        /// Lets a caller page through batches: the third placeholder is the lowest batch number to
        /// load, and MAXROWCOUNT caps each execution at 2000 rows in batch-number order. The nine
        /// placeholders are filled as queue IN list, status, next batch number, date start, date
        /// end, ID start, ID end, batch-name pattern and queue-name pattern, matching the argument
        /// order in GetBatchesByScanQueuesByStatusChunkRange.
        /// </summary>
        private static IQuery _archivedQueuebasedonQueueNumListAndStatusQueryChunkRange = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).Equals.Value.And
            .Column(archivedqueue.Columns.BATCHNUM).GreaterThanEquals.Value.And
            .Column(archivedqueue.Columns.DATEENDED).GreaterThanEquals.Value.And
            .Column(archivedqueue.Columns.DATEENDED).LessThanEquals.Value.And
            .Column(archivedqueue.Columns.BATCHNUM).GreaterThanEquals.Value.And
            .Column(archivedqueue.Columns.BATCHNUM).LessThanEquals.Value.And
            .Column(archivedqueue.Columns.BATCHNAME).Like.Value.And
            .Column(archivedqueue.Columns.QUEUENAME).Like.Value.And
        .MAXROWCOUNT(2000).OrderAscendingBy
        .Column(archivedqueue.Columns.BATCHNUM).EndQuery;

        /// <summary>
        /// Yields the single largest batch number for the queue list and status;
        /// GetMinMaxBatchNumByStatusAndQueues reads it through GetSqlMax.
        /// </summary>
        [Obsolete]
        private static IQuery _archivedQueueMaxBatchnumBasedOnStatusAndQueues = Select.Columns(archivedqueue.Columns.BATCHNUM.SQLMaxOf()).From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).Equals.Value.EndQuery;

        /// <summary>
        /// Yields the smallest batch number for the same filters; read through GetSqlMin.
        /// </summary>
        [Obsolete]
        private static IQuery _archivedQueueMinBatchnumBasedOnStatusAndQueues = Select.Columns(archivedqueue.Columns.BATCHNUM.SQLMinOf()).From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).Equals.Value.EndQuery;

        /// <summary>
        /// Same filters as the chunk-range query but without the next-batch bound or row cap,
        /// returning a count of batch numbers. Its eight placeholders are queue IN list, status,
        /// date start, date end, ID start, ID end, batch-name pattern and queue-name pattern.
        /// </summary>
        [Obsolete]
        private static IQuery _archivedQueueBatchCountByStatusScanQueue = Select.Columns(archivedqueue.Columns.BATCHNUM.SQLCountOf()).From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).Equals.Value.And
            .Column(archivedqueue.Columns.DATEENDED).GreaterThanEquals.Value.And
            .Column(archivedqueue.Columns.DATEENDED).LessThanEquals.Value.And
            .Column(archivedqueue.Columns.BATCHNUM).GreaterThanEquals.Value.And
            .Column(archivedqueue.Columns.BATCHNUM).LessThanEquals.Value.And
            .Column(archivedqueue.Columns.BATCHNAME).Like.Value.And
            .Column(archivedqueue.Columns.QUEUENAME).Like.Value.EndQuery;

        /// <summary>
        /// Largest committed batch number in the given queues; it has no status filter because the
        /// committed table is queried.
        /// </summary>
        private static IQuery _archivedCommitQMaxBatchnumBasedOnQueues = Select.Columns(archivedcommitq.Columns.BATCHNUM.SQLMaxOf()).From<archivedcommitq>().Where
            .Column(archivedcommitq.Columns.QUEUENUM).In.Values.EndQuery;

        /// <summary>
        /// Smallest committed batch number in the given queues, the partner of the max query above.
        /// </summary>
        private static IQuery _archivedCommitQMinBatchnumBasedOnQueues = Select.Columns(archivedcommitq.Columns.BATCHNUM.SQLMinOf()).From<archivedcommitq>().Where
            .Column(archivedcommitq.Columns.QUEUENUM).In.Values.EndQuery;

        /// <summary>
        /// Both filters are IN lists: queue numbers first, then status values.
        /// </summary>
        private static IQuery _archivedQueuebasedonQueueNumListAndStatusNumListQuery = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).In.Values.OrderAscendingBy
            .Column(archivedqueue.Columns.BATCHNUM).EndQuery;

        /// <summary>
        /// Like the query above, plus an exact match on REGISTERNUM as a third placeholder.
        /// </summary>
        private static IQuery _archivedQueuebasedonQueueNumListAndStatusNumListAndWorkstation = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).In.Values.And
            .Column(archivedqueue.Columns.REGISTERNUM).Equals.Value.OrderAscendingBy
            .Column(archivedqueue.Columns.BATCHNUM).EndQuery;

        /// <summary>
        /// Committed batches for one chunk of queue numbers, ordered by batch number.
        /// </summary>
        private static IQuery _archivedCommitQBasedOnQueueNumList = Select.From<archivedcommitq>().Where
            .Column(archivedcommitq.Columns.QUEUENUM).In.Values.OrderAscendingBy
            .Column(archivedcommitq.Columns.BATCHNUM).EndQuery;

        /// <summary>
        /// Selects each status alongside a count of statuses over batches matching the queue IN
        /// list and the status IN list.
        /// </summary>
        private static IQuery _getBatchCountByStatusesAndScanQueuesQuery = Select.Columns(archivedqueue.Columns.STATUS, archivedqueue.Columns.STATUS.SQLCountOf()).From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).In.Values.EndQuery;

        /// <summary>
        /// Same as the count above, narrowed by a REGISTERNUM value as the third placeholder.
        /// </summary>
        private static IQuery _getBatchCountByStatusesAndScanQueuesAndWorkstationQuery = Select.Columns(archivedqueue.Columns.STATUS, archivedqueue.Columns.STATUS.SQLCountOf()).From<archivedqueue>().Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).In.Values.And
            .Column(archivedqueue.Columns.REGISTERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// One blaqitems row identified by batch, item and status, in that placeholder order.
        /// </summary>
        private static IQuery _getBlaQItemQuery = Select.From<blaqitems>().Where
            .Column(blaqitems.Columns.BATCHNUM).Equals.Value.And
            .Column(blaqitems.Columns.ITEMNUM).Equals.Value.And
            .Column(blaqitems.Columns.STATUS).Equals.Value.EndQuery;

        /// <summary>
        /// Every blaqitems row of a batch; RemoveBatchEISRecords deletes them one by one.
        /// </summary>
        private static IQuery _getBlaQItemsByBatchIDQuery = Select.From<blaqitems>().Where
            .Column(blaqitems.Columns.BATCHNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Count of blaqitems rows with a given status in a given batch; status is the first
        /// placeholder.
        /// </summary>
        private static IQuery _getBlaqItemsCountQuery = Select.Columns(blaqitems.Columns.STATUS.SQLCountOf()).From<blaqitems>().Where
            .Column(blaqitems.Columns.STATUS).Equals.Value.And
            .Column(blaqitems.Columns.BATCHNUM).Equals.Value.EndQuery;

        /// <summary>
        /// File type of every page row of every document in the batch. The join on item number ties
        /// page rows to their document's batch.
        /// </summary>
        private static IQuery _getItemFileTypesByBatchIDQuery = Select.Columns(itemdatapage.Columns.FILETYPENUM).From<itemdatapage>().InnerJoin<itemdata>().On
            .Column(itemdatapage.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).Where
            .Column(itemdata.Columns.BATCHNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Counts every archived batch whose status differs from the one given;
        /// GetTotalUncommittedBatchCount passes Committed.
        /// </summary>
        private static IQuery _getUncommittedBatchCountQuery = Select.Columns(archivedqueue.Columns.STATUS.SQLCountOf()).From<archivedqueue>().Where
            .Column(archivedqueue.Columns.STATUS).NotEquals.Value.EndQuery;

        /// <summary>
        /// Same count restricted to one queue; the status comes first and the queue number second.
        /// </summary>
        private static IQuery _getUncommittedBatchCountbasedonQueueNumQuery = Select.Columns(archivedqueue.Columns.STATUS.SQLCountOf()).From<archivedqueue>().Where
            .Column(archivedqueue.Columns.STATUS).NotEquals.Value.And
            .Column(archivedqueue.Columns.QUEUENUM).Equals.Value.EndQuery;

        /// <summary>
        /// Item numbers of QA review rows for a batch, review mode and review status, in that
        /// placeholder order.
        /// </summary>
        private static IQuery _getQaReviewedItemdataQuery = Select.Columns(qareviewstat.Columns.ITEMNUM).From<qareviewstat>().Where
            .Column(qareviewstat.Columns.BATCHNUM).Equals.Value.And
            .Column(qareviewstat.Columns.REVIEWMODE).Equals.Value.And
            .Column(qareviewstat.Columns.REVIEWSTATUS).Equals.Value.EndQuery;

        /// <summary>
        /// QA review rows for a batch and review mode with no review-status filter.
        /// </summary>
        private static IQuery _getQaReviewedItemsQuery = Select.From<qareviewstat>().Where
            .Column(qareviewstat.Columns.BATCHNUM).Equals.Value.And
            .Column(qareviewstat.Columns.REVIEWMODE).Equals.Value.EndQuery;

        /// <summary>
        /// Scanning-log rows for a batch, user and action where both extra-info columns are
        /// positive. A non-null result from Execute is read as "such a row exists".
        /// </summary>
        private static IQuery _checkIfIndexingLogForSpecifiedBatchAndUserExistsQuery = Select.From<scanninglog>().Where
            .Column(scanninglog.Columns.BATCHNUM).Equals.Value.And
            .Column(scanninglog.Columns.USERNUM).Equals.Value.And
            .Column(scanninglog.Columns.ACTIONNUM).Equals.Value.And
            .Column(scanninglog.Columns.EXTRAINFO1).GreaterThan.ConstantValue(0).And
            .Column(scanninglog.Columns.EXTRAINFO2).GreaterThan.ConstantValue(0).EndQuery;

        /// <summary>
        /// Existence check on batchprocesslog for a batch, user and status;
        /// LogIndexProcessInBatchProcessLog inserts only when it finds nothing.
        /// </summary>
        private static IQuery _checkIfLogForSpecifiedBatchUserAndStatusExists = Select.From<batchprocesslog>().Where
            .Column(batchprocesslog.Columns.BATCHNUM).Equals.Value.And
            .Column(batchprocesslog.Columns.USERNUM).Equals.Value.And
            .Column(batchprocesslog.Columns.STATUS).Equals.Value.EndQuery;

        /// <summary>
        /// Update placeholders in order: the new review status, the batch number, then the IN list
        /// of item numbers to reset.
        /// </summary>
        private static IModifierQuery<qareviewstat> _resetSpecifiedDocumentsForQAReviewQuery = Meldanix.Data.Update<qareviewstat>.Set
            .Column(qareviewstat.Columns.REVIEWSTATUS).Equals.Value.Where
            .Column(qareviewstat.Columns.BATCHNUM).Equals.Value.And
            .Column(qareviewstat.Columns.ITEMNUM).In.Values.EndQuery;

        /// <summary>
        /// Items of the batch that have a row in checkouttable. MAXROWCOUNT(1) limits the result to
        /// at most one row, since callers only need to know whether one exists.
        /// </summary>
        private static IQuery _batchDocsCheckedOutQuery = Select.Columns(checkouttable.Columns.ITEMNUM).From<checkouttable>().InnerJoin<itemdata>().On
            .Column(checkouttable.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).Where
        .MAXROWCOUNT(1).And
            .Column(itemdata.Columns.BATCHNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Pairs each queue number with full document rows for batches that are not Committed,
        /// skipping Deleted documents.
        /// </summary>
        private static IQuery _getDocumentCountByScanQueuesQuery = Select.Columns(archivedqueue.Columns.QUEUENUM, itemdata.Columns.All).From<archivedqueue>().InnerJoin<itemdata>().On
            .Column(archivedqueue.Columns.BATCHNUM).Equals.Column(itemdata.Columns.BATCHNUM).Where
            .Column(archivedqueue.Columns.QUEUENUM).In.Values.And
            .Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue((long)BatchStatus.Committed).And
            .Column(itemdata.Columns.STATUS).NotEquals.ConstantValue((long)DocumentStatus.Deleted).EndQuery;

        /// <summary>
        /// Custom-process batch links for one scan-process-by-queue number.
        /// </summary>
        private static IQuery _scanProcessDocumentsOnStatusStepListQuery = Select.From<archivedqueuexsp>().Where
            .Column(archivedqueuexsp.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;

        private static IQuery _getPendingCommitBatchesByIDs = Select.From<pendingcommit>().Where
            .Column(pendingcommit.Columns.BATCHNUM).In.Values.EndQuery;

        /// <summary>
        /// Every archived batch number, with no filter.
        /// </summary>
        private static IQuery _getBatches = Select.Columns(archivedqueue.Columns.BATCHNUM).From<archivedqueue>().EndQuery;

        /// <summary>
        /// The left outer join keeps link rows even when no archived batch matches them. The null
        /// test on the archived batch number then leaves only links whose batch row no longer
        /// exists.
        /// </summary>
        private static IQuery _getOrphanedCustomBatches = Select.Columns(archivedqueue.Columns.BATCHNUM,
        archivedqueuexsp.Columns.BATCHNUM, archivedqueuexsp.Columns.SCANPROCESSXSQNUM).From<archivedqueuexsp>().LeftOuterJoin<archivedqueue>().On
            .Column(archivedqueuexsp.Columns.BATCHNUM).Equals.Column(archivedqueue.Columns.BATCHNUM).Where
            .Column(archivedqueue.Columns.BATCHNUM).Is.Null.EndQuery;

        /// <summary>
        /// Distinct batch and scan-process pairs, taken from the status rows of each document in
        /// the listed batches.
        /// </summary>
        private static IQuery _getScanProcessIDsInBatchIDs = Select.Distinct.Columns(itemdata.Columns.BATCHNUM, itemdataxstatus.Columns.SCANPROCESSXSQNUM).From<itemdata>().InnerJoin<itemdataxstatus>().On
            .Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM).Where
            .Column(itemdata.Columns.BATCHNUM).In.Values.EndQuery;

        /// <summary>
        /// Like the query above, but each pair also carries the status step name, reached through
        /// the statusstep join.
        /// </summary>
        private static IQuery _getProcessNumStatusNameByItemDataBatchNums = Select.Distinct.Columns(itemdata.Columns.BATCHNUM, statusstep.Columns.SCANPROCESSXSQNUM, statusstep.Columns.STATUSNAME).From<itemdata>()
            .InnerJoin<itemdataxstatus>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM)
            .InnerJoin<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
            .Where
            .Column(itemdata.Columns.BATCHNUM).In.Values.EndQuery;

        /// <summary>
        /// Batches of one queue whose status is in the given list. A row passes the workstation
        /// rule if the queue lacks the CheckRestrictedRegistration flag, or the matching process
        /// lacks CheckWorkstation, or the batch's REGISTERNUM equals the third placeholder or 0.
        /// GetBatchesByScanQueueAndStatuses passes the session workstation ID there.
        /// </summary>
        private static IQuery _getBatchesForStatusQueuesByQueueNumAndStatus = Select.From<archivedqueue>().InnerJoin<scanqueue>().On
            .Column(scanqueue.Columns.QUEUENUM).Equals.Column(archivedqueue.Columns.QUEUENUM).InnerJoin<scanprocess>().On
            .Column(scanprocess.Columns.STATUS).Equals.Column(archivedqueue.Columns.STATUS).Where
            .Column(archivedqueue.Columns.QUEUENUM).Equals.Value.And
            .Column(archivedqueue.Columns.STATUS).In.Values.And
            .BeginScope
                .Column(scanqueue.Columns.SCANFLAGS4).FlagNotSet.ConstantValue(ScanFlags4.CheckRestrictedRegistration).Or
                .Column(scanprocess.Columns.SCANPROCESSFLAGS).FlagNotSet.ConstantValue(ScanProcessFlags.CheckWorkstation).Or
                .BeginScope
                    .Column(archivedqueue.Columns.REGISTERNUM).Equals.Value.Or
                    .Column(archivedqueue.Columns.REGISTERNUM).Equals.ConstantValue(0)
                .EndScope
            .EndScope.EndQuery;

        /// <summary>
        /// One row per distinct batch, scan process and step name, for steps the given user reaches
        /// through user-group membership. Steps whose action is Committed are left out.
        /// Placeholders: user ID, then queue number.
        /// </summary>
        private static IQuery _getBatchesForCustomScanQueueByUser = Select.Distinct.Columns(archivedqueue.Columns.All, itemdataxstatus.Columns.SCANPROCESSXSQNUM, statusstep.Columns.STATUSNAME).From<archivedqueue>().InnerJoin<itemdata>().On
            .Column(archivedqueue.Columns.BATCHNUM).Equals.Column(itemdata.Columns.BATCHNUM).InnerJoin<itemdataxstatus>().On
            .Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM).InnerJoin<usergstatusstep>().On
            .Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(usergstatusstep.Columns.STATUSSTEPNUM).InnerJoin<userxusergroup>().On
            .Column(usergstatusstep.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).InnerJoin<statusstep>().On
            .Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM).Where
            .Column(userxusergroup.Columns.USERNUM).Equals.Value.And
            .Column(archivedqueue.Columns.QUEUENUM).Equals.Value.And
            .Column(statusstep.Columns.ACTIONNUM).NotEquals.ConstantValue(BatchDocumentAction.Committed).EndQuery;

        /// <summary>
        /// Counts distinct batches per scan queue for steps the given user reaches through group
        /// membership, excluding Committed steps. Placeholders: user ID, then an IN list of scan
        /// queue numbers.
        /// </summary>
        private static IQuery _getBatchCountForCustomScanQueueByUser = Select.Columns(itemdata.Columns.BATCHNUM.SQLDistinctCountOf(), scanprocessxsq.Columns.SCANQUEUENUM).From<itemdata>().InnerJoin<itemdataxstatus>().On
            .Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).InnerJoin<usergstatusstep>().On
            .Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(usergstatusstep.Columns.STATUSSTEPNUM).InnerJoin<userxusergroup>().On
            .Column(usergstatusstep.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).InnerJoin<scanprocessxsq>().On
            .Column(itemdataxstatus.Columns.SCANPROCESSXSQNUM).Equals.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).InnerJoin<statusstep>().On
            .Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM).InnerJoin<archivedqueue>().On
            .Column(itemdata.Columns.BATCHNUM).Equals.Column(archivedqueue.Columns.BATCHNUM).Where
            .Column(userxusergroup.Columns.USERNUM).Equals.Value.And
            .Column(scanprocessxsq.Columns.SCANQUEUENUM).In.Values.And
            .Column(statusstep.Columns.ACTIONNUM).NotEquals.ConstantValue(BatchDocumentAction.Committed).EndQuery;

        /// <summary>
        /// Archived batches with no document rows, found by the null item batch number after the
        /// left outer join, whose start date is earlier than the given cutoff.
        /// </summary>
        private static IQuery _getOrphanedBatches = Select.From<archivedqueue>().LeftOuterJoin<itemdata>().On
            .Column(archivedqueue.Columns.BATCHNUM).Equals.Column(itemdata.Columns.BATCHNUM).Where
            .Column(itemdata.Columns.BATCHNUM).Is.Null.And.Column(archivedqueue.Columns.DATESTARTED).LessThan.Value.EndQuery;

        /// <summary>
        /// Smallest batch number above the given one among batches in the queue and status lists. A
        /// batch counts as unlocked when it has no lockkeys row or its lock type is not ShortTerm.
        /// Placeholders: queue list, status list, batch number.
        /// </summary>
        private static IQuery _getUnlockedBatchGreaterThan = Select.Columns(archivedqueue.Columns.BATCHNUM.SQLMinOf()).From<archivedqueue>()
            .LeftOuterJoin<lockkeys>().On.Column(archivedqueue.Columns.BATCHNUM).Equals.Column(lockkeys.Columns.KEYNUM)
            .Where.BeginScope.Column(lockkeys.Columns.KEYKEYTYPE).NotEquals.ConstantValue(LockType.ShortTerm).Or.Column(lockkeys.Columns.KEYNUM).Is.Null.EndScope.And.Column(archivedqueue.Columns.QUEUENUM).In.Values.And.Column(archivedqueue.Columns.STATUS).In.Values.And
            .Column(archivedqueue.Columns.BATCHNUM).GreaterThan.Value.EndQuery;

        /// <summary>
        /// The same search below the given batch number, used as a wrap-around when nothing above
        /// is free.
        /// </summary>
        private static IQuery _getUnlockedBatchLessThan = Select.Columns(archivedqueue.Columns.BATCHNUM.SQLMinOf()).From<archivedqueue>()
            .LeftOuterJoin<lockkeys>().On.Column(archivedqueue.Columns.BATCHNUM).Equals.Column(lockkeys.Columns.KEYNUM)
            .Where.BeginScope.Column(lockkeys.Columns.KEYKEYTYPE).NotEquals.ConstantValue(LockType.ShortTerm).Or.Column(lockkeys.Columns.KEYNUM).Is.Null.EndScope.And.Column(archivedqueue.Columns.QUEUENUM).In.Values.And.Column(archivedqueue.Columns.STATUS).In.Values.And
            .Column(archivedqueue.Columns.BATCHNUM).LessThan.Value.EndQuery;

        /// <summary>
        /// Single archived batch by number; used to load the full row once GetNextUnlockedBatch has
        /// picked a number.
        /// </summary>
        private static IQuery _getBatchByIDQuery = Select.From<archivedqueue>().Where
            .Column(archivedqueue.Columns.BATCHNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Scan-process numbers from the status rows of the batch's documents;
        /// GetScanProcessXSQNumByBatchID reads one of them.
        /// </summary>
        private static IQuery _getScanProcessXSqNumByBatchID = Select.Columns(itemdataxstatus.Columns.SCANPROCESSXSQNUM).From<itemdataxstatus>().InnerJoin<itemdata>().On
            .Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM).Where
            .Column(itemdata.Columns.BATCHNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Builds an instance without a session; members that read _session cannot be used on it.
        /// </summary>
        public BatchScanDataAccess(string datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// The base class receives the session's data source name, so both constructors bind to a
        /// data source; only this one enables session-dependent members.
        /// </summary>
        public BatchScanDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Loads the pending-commit row whose batch number matches.
        /// </summary>
        internal Batch.PendingCommitBatch GetPendingCommitBatch(long batchID)
        {
            var wc = new WhereClause();
            wc.Add(pendingcommit.Columns.BATCHNUM, batchID);

            return NewDataOperation().Select<Batch.PendingCommitBatch>(wc);

        }

        /// <summary>
        /// Returns the pending-commit rows for the given batch numbers, splitting the ID list when
        /// it exceeds the IN-clause limit. For example, a list three times the limit long becomes
        /// three queries whose results are appended in chunk order.
        /// </summary>
        internal Batch.PendingCommitBatchList GetPendingCommitBatches(IEnumerable<long> batchIDs)
        {

            // An empty ID list skips the database and yields a new empty list.
            if (batchIDs.Any())
            {
                Batch.PendingCommitBatchList plist = null;
                if (batchIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                    var chunks = batchIDs.Chunk();
                    foreach (var chunk in chunks)
                    {
                        // The first chunk's result list becomes the accumulator and later chunks
                        // are appended to it.
                        if (plist == null)
                        {
                            plist = _getPendingCommitBatchesByIDs.ExecuteListAs<Batch.PendingCommitBatchList>(NewDataOperation(), new InClauseList(chunk));
                        }
                        else
                        {
                            plist.AddRange(_getPendingCommitBatchesByIDs.ExecuteListAs<Batch.PendingCommitBatchList>(NewDataOperation(), new InClauseList(chunk)));
                        }
                    }
                }
                else
                {
                    plist = _getPendingCommitBatchesByIDs.ExecuteListAs<Batch.PendingCommitBatchList>(NewDataOperation(), new InClauseList(batchIDs));
                }

                return plist;
            }

            return new Batch.PendingCommitBatchList();
        }

        /// <summary>
        /// Upserts by pending-commit ID. The existence count, update and insert each run on their
        /// own data operation, so they are not combined into one step here.
        /// </summary>
        internal void InsertOrUpdatePendingCommit(Batch.PendingCommitBatch pendingBatch)
        {
            var wc = new WhereClause();
            wc.Add(pendingcommit.Columns.PENDCOMMITNUM, pendingBatch.PendingCommitID);

            if ((NewDataOperation().SelectCount<Batch.PendingCommitBatch>(wc) > 0))
            {
                NewDataOperation().Update<Batch.PendingCommitBatch>(pendingBatch, wc);
            }
            else
            {
                NewDataOperation().Insert<Batch.PendingCommitBatch>(pendingBatch);
            }
        }

        /// <summary>
        /// Removes the pending-commit row by its own ID, not by batch number.
        /// </summary>
        internal void DeletePendingCommit(long id)
        {
            var wc = new WhereClause();
            wc.Add(pendingcommit.Columns.PENDCOMMITNUM, id);

            NewDataOperation().Delete<pendingcommit>(wc);
        }

        /// <summary>
        /// Runs a caller-built query and marks the results secure unless the session's security
        /// overrides batch query security. It needs the Session constructor because it reads
        /// _session.
        /// </summary>
        internal Batch.IBatchResults GetBatchResults(IQuery sql)
        {
            // don't use ExecuteList here, which will cast the Data Object List as BatchScanList, the results list object specified in the mapping.
            var lst = sql.ExecuteResultsAs<Batch.BatchScanResults>(NewDataOperation());
            lst.Secure = !_session.Security.IsBatchQuerySecurityOverridden();
            return lst;
        }

        /// <summary>
        /// Committed-batch counterpart of GetBatchResults with the same Secure rule and the same
        /// need for a session.
        /// </summary>
        internal Batch.ICommittedBatchResults GetCommittedBatchResults(IQuery sql)
        {
            // don't use ExecuteList here, which will cast the Data Object List as CommittedBatchScanList, the results list object specified in the mapping.
            var lst = sql.ExecuteResultsAs<Batch.CommittedBatchScanResults>(NewDataOperation());
            lst.Secure = !_session.Security.IsBatchQuerySecurityOverridden();
            return lst;
        }

        /// <summary>
        /// Gives the attached state object this instance's session, which is null when the string
        /// constructor was used.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        /// <summary>
        /// Asks the legacy key generator for the next BatchNum key on this instance's data source.
        /// </summary>
        public long GenerateBatchNumber()
        {
            return KeyGenerator.GenerateLegacyKey(base.DataSourceName, LegacyKeys.BatchNum);
        }

        /// <summary>
        /// Loads the batch from the archived (uncommitted) queue table.
        /// </summary>
        internal Batch.BatchScan GetBatchByID(long batchID)
        {
            var wcobj = new WhereClause();
            wcobj.Add(archivedqueue.Columns.BATCHNUM, batchID);

            return NewDataOperation().Select<Batch.BatchScan>(wcobj);
        }

        /// <summary>
        /// Loads from the committed table, so a batch present only in the archived queue yields
        /// whatever Select returns for no match.
        /// </summary>
        internal Batch.CommittedBatchScan GetCommittedBatchByID(long batchID)
        {
            var wcobj = new WhereClause();
            wcobj.Add(archivedcommitq.Columns.BATCHNUM, batchID);

            return NewDataOperation().Select<Batch.CommittedBatchScan>(wcobj);
        }

        /// <summary>
        /// Returns 0 when no archived batch row matches, so 0 doubles as "not found".
        /// </summary>
        internal long GetScanQueueIDByBatchID(long batchID)
        {
            long queueid = 0;

            WhereClause wcobj = new WhereClause();
            wcobj.Add(archivedqueue.Columns.BATCHNUM, batchID);

            archivedqueue bobj = NewDataOperation().Select<archivedqueue>(wcobj);

            if (bobj != null)
            {
                queueid = bobj.queuenum;
            }

            return queueid;
        }

        /// <summary>
        /// Reads the status stored in the database rather than any in-memory batch object and casts
        /// the numeric column to BatchStatus.
        /// </summary>
        internal BatchStatus GetDBStatusForBatch(long batchID)
        {
            var wc = new WhereClause();
            wc.Add(archivedqueue.Columns.BATCHNUM, batchID);

            return (BatchStatus) NewDataOperation().Select<archivedqueue>(wc).status;
        }

        /// <summary>
        /// Counts the batch's documents, leaving out those whose status is Deleted.
        /// </summary>
        public long GetTotalDocumentCountForBatch(long batchID)
        {
            
            WhereClause wcobj = new WhereClause();
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.Deleted), Operator.NotEqual);

            return NewDataOperation().SelectCount<itemdata>(wcobj);

        }

        /// <summary>
        /// Counts documents of the batch whose status is Unindexed.
        /// </summary>
        internal long GetUnindexedDocumentCountForBatch(long batchID)
        {
            
            WhereClause wcobj = new WhereClause();
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.Unindexed));
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.Deleted), Operator.NotEqual);

            return NewDataOperation().SelectCount<itemdata>(wcobj);
        }

        /// <summary>
        /// Counts documents of the batch in NeedsAttention or NeedsAttentionUnindexed. The batch
        /// condition is repeated after the Or connector so that each side of the Or is restricted
        /// to the batch under SQL's AND-before-OR precedence.
        /// </summary>
        internal long GetCountOfDocsNeedingAttentionForBatch(long batchID)
        {
           
            WhereClause wcobj = new WhereClause();
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.NeedsAttention), Connector.And);
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID, Connector.Or);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.NeedsAttentionUnindexed), Connector.And);

            return NewDataOperation().SelectCount<itemdata>(wcobj);
        }

        /// <summary>
        /// Same shape as the attention count, for NeedsManagerAttention and
        /// NeedsManagerAttentionUnindexed.
        /// </summary>
        internal long GetCountOfDocsNeedingManagerAttentionForBatch(long batchID)
        {
            
            WhereClause wcobj = new WhereClause();
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.NeedsManagerAttention), Connector.And);
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID, Connector.Or);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.NeedsManagerAttentionUnindexed), Connector.And);

            return NewDataOperation().SelectCount<itemdata>(wcobj);
        }

        /// <summary>
        /// Counts page rows across all documents of the batch. It returns -1 as soon as any page
        /// has file type 16, and 0 when batchID is not positive.
        /// </summary>
        internal long GetTotalPageCountForNonPDFBatch(long batchID)
        {
            long pages = 0;
            if (batchID > 0)
            {
                List<AggregateDataObject> itemDatas = _getItemFileTypesByBatchIDQuery.ExecuteList(NewDataOperation(), batchID).ToList();

                foreach (var record in itemDatas)
                {
                    var page = record.GetDataObject<itemdatapage>();
                    // The early return means no partial count is reported once such a page is
                    // seen.
                    if (page.filetypenum == 16)
                    {
                        return -1;
                    }
                    pages++;
                }
            }

            return pages;
        }

        /// <summary>
        /// Sets only the status column for the batch's documents, skipping rows whose
        /// ITEMTYPEGROUPNUM is 1 and rows already Deleted. It returns the value Update reports.
        /// </summary>
        public long UpdateDocumentsStatus(long batchID, DocumentStatus newStatus)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID);
            wcobj.Add(itemdata.Columns.ITEMTYPEGROUPNUM, 1, Operator.NotEqual, Connector.And);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.Deleted), Operator.NotEqual,
                Connector.And);

            itemdata data = new itemdata();
            data.status = Convert.ToInt64(newStatus);

            return NewDataOperation().Update<itemdata>(data, wcobj, itemdata.Columns.STATUS);
        }

        /// <summary>
        /// Moves only rows currently in NeedsAttention, with the same ITEMTYPEGROUPNUM exclusion.
        /// The target status is whatever the caller passes in newStatus.
        /// </summary>
        public long UpdateStatusOfDocsNeedingAttentionToUnidentified(long batchID, DocumentStatus newStatus)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID);
            wcobj.Add(itemdata.Columns.ITEMTYPEGROUPNUM, 1, Operator.NotEqual, Connector.And);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.NeedsAttention), Operator.Equal,
                Connector.And);

            itemdata data = new itemdata();
            data.status = Convert.ToInt64(newStatus);

            return NewDataOperation().Update<itemdata>(data, wcobj, itemdata.Columns.STATUS);
        }

        /// <summary>
        /// Moves only rows currently in NeedsAttentionUnindexed, with the same ITEMTYPEGROUPNUM
        /// exclusion; the target status comes from the caller.
        /// </summary>
        public long UpdateStatusOfDocsFromNeedsAttentionUnidentifiedToUnidentified(long batchID, DocumentStatus newStatus)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(itemdata.Columns.BATCHNUM, batchID);
            wcobj.Add(itemdata.Columns.ITEMTYPEGROUPNUM, 1, Operator.NotEqual, Connector.And);
            wcobj.Add(itemdata.Columns.STATUS, Convert.ToInt64(DocumentStatus.NeedsAttentionUnindexed), Operator.Equal,
                Connector.And);

            itemdata data = new itemdata();
            data.status = Convert.ToInt64(newStatus);

            return NewDataOperation().Update<itemdata>(data, wcobj, itemdata.Columns.STATUS);
        }

        /// <summary>
        /// Loads the batch's blaqitems rows, then deletes each one keyed by batch, item and status.
        /// Each delete runs on its own data operation.
        /// </summary>
        public void RemoveBatchEISRecords(long batchnum)
        {
            DataObjectList<blaqitems> items = _getBlaQItemsByBatchIDQuery.ExecuteList<blaqitems>(NewDataOperation(), batchnum);
            
           // A null or empty list means nothing to delete.
           if (items != null && items.Count > 0)
           {
              foreach(blaqitems item in items)
              {
                WhereClause wcobj = new WhereClause();
                wcobj.Add("batchnum", batchnum);
                wcobj.Add("itemnum", item.itemnum);
                wcobj.Add("status", item.status);
                NewDataOperation().Delete<blaqitems>(item, wcobj);
              }
            }
        }

        /// <summary>
        /// Deletes the archived queue row only; document, link, QA and sequence rows are removed by
        /// their own methods.
        /// </summary>
        internal void DeleteBatch(long batchID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(archivedqueue.Columns.BATCHNUM, batchID);
            NewDataOperation().Delete<archivedqueue>(wc);
        }

        /// <summary>
        /// Deletes only the committed-table row for the batch.
        /// </summary>
        internal void DeleteCommittedBatch(long batchID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(archivedcommitq.Columns.BATCHNUM, batchID);
            NewDataOperation().Delete<archivedcommitq>(wc);
        }

        /// <summary>
        /// A positive scanqueueID restricts the uncommitted count to that queue; zero or negative
        /// counts uncommitted batches across all queues.
        /// </summary>
        public long GetTotalUncommittedBatchCount(long scanqueueID)
        {
            if (scanqueueID > 0)
            {
                // Arguments follow placeholder order: the Committed status to exclude first, then
                // the queue number.
                return _getUncommittedBatchCountbasedonQueueNumQuery.Execute(NewDataOperation(), (long) BatchStatus.Committed, scanqueueID).GetSqlCount(archivedqueue.Columns.STATUS).Value;
            }
                
            return _getUncommittedBatchCountQuery.Execute(NewDataOperation(), (long) BatchStatus.Committed).GetSqlCount(archivedqueue.Columns.STATUS).Value;
        }

        /// <summary>
        /// Committed batches for every queue in the list. Queue IDs always go through
        /// BatchDataUtilities.Chunk, even when under the limit, and results are appended in chunk
        /// order.
        /// </summary>
        public CommittedBatchScanList GetCommittedBatchesByScanQueue(ScanQueueList scanQueues)
        {
            if (scanQueues.Any())
            {
                CommittedBatchScanList cblist = null;

                var scanQIDs = scanQueues.Select(sq => sq.ID).ToList();

                foreach (var parts in BatchDataUtilities.Chunk(scanQIDs.ToList()))
                {
                    if (cblist == null)
                    {
                        var bslist = _archivedCommitQBasedOnQueueNumList.ExecuteList<archivedcommitq>(NewDataOperation(), new InClauseList(parts));
                        // The first chunk's list starts the accumulator; later chunks are added to
                        // it.
                        cblist = _archivedCommitQBasedOnQueueNumList.ExecuteListAs<CommittedBatchScanList>(NewDataOperation(), new InClauseList(parts));
                    }
                    else
                    {
                        cblist.AddRange(_archivedCommitQBasedOnQueueNumList.ExecuteListAs<CommittedBatchScanList>(NewDataOperation(), new InClauseList(parts)));
                    }
                }

                return cblist;
            }

            // No queues gives an empty list rather than null.
            return new CommittedBatchScanList();
        }

        /// <summary>
        /// All archived batches in one status, ordered by batch number.
        /// </summary>
        public BatchScanList GetBatchesByStatus(long status)
        {
            return _archivedQueuebasedonStatusQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), status);
        }

        /// <summary>
        /// Same query as GetBatchesByStatus, reduced to IDs; gives an empty list when nothing
        /// matches.
        /// </summary>
        public List<long> GetBatchIDsByStatus(long status)
        {
            List<long>ids = new List<long>();

            BatchScanList batches = _archivedQueuebasedonStatusQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), status);

            if (batches != null && batches.Any())
            {
                ids.AddRange(batches.Select(bs => bs.ID));
            }

            return ids;
        }

        /// <summary>
        /// Keeps the IDs from the given list whose archived batch has the given status, chunking
        /// the ID list when it exceeds the IN-clause limit.
        /// </summary>
        public List<long> GetBatchIDsByStatusAndBatchIDList(long status, IEnumerable<long> ids)
        {
            List<long>batchIDs = new List<long>();

            if (ids.Any())
            {
                BatchScanList batches = null;
                if (ids.Count() > BatchDataUtilities.InClauseLimit)
                {
                    var chunks = ids.Chunk();
                    foreach (var chunk in chunks)
                    {
                        if (batches == null)
                        {
                            batches = _archivedQueuebasedonStatusAndBatchIDListQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), status, new InClauseList(chunk));
                        }
                        else
                        {
                            batches.AddRange(_archivedQueuebasedonStatusAndBatchIDListQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), status,new InClauseList(chunk)));
                        }
                    }
                }
                else
                {
                    batches = _archivedQueuebasedonStatusAndBatchIDListQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), status, new InClauseList(ids));
                }

                if (batches != null && batches.Any())
                {
                    batchIDs.AddRange(batches.Select(bs => bs.ID));
                }
            }

            return batchIDs;
        }

        /// <summary>
        /// Batches in the given queues with one status; an empty queue list returns null, not an
        /// empty list.
        /// </summary>
        public BatchScanList GetBatchesByScanQueuesByStatus(ScanQueueList scanQueues, long status)
        {
            // queueIDs is a deferred Select, so Any, Count and Chunk each enumerate scanQueues
            // again.
            var queueIDs = scanQueues.Select(sq => sq.ID);
            if (queueIDs.Any())
            {

                BatchScanList batches = null;
                if (queueIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                    var chunks = queueIDs.Chunk();
                    foreach (var chunk in chunks)
                    {
                        if (batches == null)
                        {
                            batches = _archivedQueuebasedonQueueNumListAndStatusQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk), status);
                        }
                        else
                        {
                            batches.AddRange(_archivedQueuebasedonQueueNumListAndStatusQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk), status));
                        }
                    }
                }
                else
                {
                    batches = _archivedQueuebasedonQueueNumListAndStatusQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(queueIDs), status);
                }

                return batches;
            }

            return null;
        }

        /// <summary>
        /// Loads one page of batches per queue chunk using the chunk-range query. Each chunk is
        /// capped at 2000 rows and sorted on its own, and merged results keep chunk order, so a
        /// merged list can hold more than 2000 rows.
        /// </summary>
        public BatchScanList GetBatchesByScanQueuesByStatusChunkRange(ScanQueueList scanQueues, long status, long nextBatchToLoad, DateRange dateRange, IDRange idRange, string batchName, string queueName)
        {

            var queueIDs = scanQueues.Select(sq => sq.ID).ToList();
            // Both name filters are wrapped in asterisks; "INV" becomes "*INV*", and an empty name
            // becomes "**".
            string sBatchName = String.Format("*{0}*", batchName);
            string sQueueName = String.Format("*{0}*", queueName);

            // No queues returns null.
            if (queueIDs.Any())
            {

                BatchScanList batches = null;

                if (queueIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                    var chunks = queueIDs.Chunk();
                    foreach (var chunk in chunks)
                    {
                        if (batches == null)
                        {
                            batches = _archivedQueuebasedonQueueNumListAndStatusQueryChunkRange.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk), status, nextBatchToLoad, dateRange.Start, dateRange.End, idRange.startID, idRange.endID, sBatchName, sQueueName);
                        }
                        else
                        {
                            batches.AddRange(_archivedQueuebasedonQueueNumListAndStatusQueryChunkRange.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk), status, nextBatchToLoad, dateRange.Start, dateRange.End, idRange.startID, idRange.endID, sBatchName, sQueueName));
                        }
                    }
                }
                else
                {
                    batches = _archivedQueuebasedonQueueNumListAndStatusQueryChunkRange.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(queueIDs), status, nextBatchToLoad, dateRange.Start, dateRange.End, idRange.startID, idRange.endID, sBatchName, sQueueName);
                }

                return batches;
            }

            return null;
        }

        /// <summary>
        /// Returns (min, max) committed batch numbers over the given queues in one query without
        /// chunking. It gives (0, 0) when the queue list is empty or no committed rows match.
        /// </summary>
        public Tuple<long, long>GetMinMaxCommittedBatchNumByQueues(ScanQueueList scanQueues)
        {

            var queueIDs = scanQueues.Select(sq => sq.ID).ToList();
            long? minBatchNum = 0;
            long? maxBatchNum = 0;

            if (queueIDs.Any())
            {
                // GetSqlMax yields a null value when nothing matched; the as long? cast keeps it
                // null so GetValueOrDefault later turns it into 0.
                maxBatchNum = _archivedCommitQMaxBatchnumBasedOnQueues.Execute(NewDataOperation(), new InClauseList(queueIDs)).GetSqlMax(archivedcommitq.Columns.BATCHNUM) as long?;
                minBatchNum = _archivedCommitQMinBatchnumBasedOnQueues.Execute(NewDataOperation(), new InClauseList(queueIDs)).GetSqlMin(archivedcommitq.Columns.BATCHNUM) as long?;
            }

            return new Tuple<long, long>(minBatchNum.GetValueOrDefault(), maxBatchNum.GetValueOrDefault());
        }

        /// <summary>
        /// Archived-queue counterpart of GetMinMaxCommittedBatchNumByQueues, also filtered by
        /// status; Item1 is the minimum and Item2 the maximum, both 0 when absent.
        /// </summary>
        public Tuple<long, long>GetMinMaxBatchNumByStatusAndQueues(ScanQueueList scanQueues, long status)
        {
            var queueIDs = scanQueues.Select(sq => sq.ID);
            long? minBatchNum = 0;
            long? maxBatchNum = 0;

            if (queueIDs.Any())
            {
                maxBatchNum = _archivedQueueMaxBatchnumBasedOnStatusAndQueues.Execute(NewDataOperation(), new InClauseList(queueIDs), status).GetSqlMax(archivedqueue.Columns.BATCHNUM) as long?;
                minBatchNum = _archivedQueueMinBatchnumBasedOnStatusAndQueues.Execute(NewDataOperation(), new InClauseList(queueIDs), status).GetSqlMin(archivedqueue.Columns.BATCHNUM) as long?;
            }

            return new Tuple<long, long>(minBatchNum.HasValue ? minBatchNum.Value : 0, maxBatchNum.HasValue ? maxBatchNum.Value : 0);
        }

        /// <summary>
        /// Counts committed batches matching queue, commit-date range, batch-number range and
        /// optional name filters, summing one count per chunk of queue IDs. It returns 0 when there
        /// are no queues.
        /// </summary>
        public long GetCommittedBatchCountByScanQueue(ScanQueueList scanQueues, DateRange dateRange, IDRange idRange, string batchName, string queueName)
        {
            var queueIDs = scanQueues.Select(sq => sq.ID).ToList();
            string sBatchName = String.Format("*{0}*", batchName);
            string sQueueName = String.Format("*{0}*", queueName);

            // The query is built dynamically so the LIKE conditions appear only for names that
            // were given; the fixed part has five placeholders.
            Meldanix.Data.DynamicQuery.DynamicQuery dq = new Meldanix.Data.DynamicQuery.DynamicQuery();
            dq.Add(Meldanix.Data.DynamicQuery.Select.Columns(archivedcommitq.Columns.BATCHNUM.SQLCountOf()).From<archivedcommitq>(null).End);
            dq.Add(Meldanix.Data.DynamicQuery.Where.Column(archivedcommitq.Columns.QUEUENUM).In.Values.End);
            dq.Add(Meldanix.Data.DynamicQuery.Where.Column(archivedcommitq.Columns.COMMITDATE).GreaterThanEquals.Value.End);
            dq.Add(Meldanix.Data.DynamicQuery.Where.Column(archivedcommitq.Columns.COMMITDATE).LessThanEquals.Value.End);
            dq.Add(Meldanix.Data.DynamicQuery.Where.Column(archivedcommitq.Columns.BATCHNUM).GreaterThanEquals.Value.End);
            dq.Add(Meldanix.Data.DynamicQuery.Where.Column(archivedcommitq.Columns.BATCHNUM).LessThanEquals.Value.End);

            var extraParameters = new List<object>();
            // must evaluate this value independently since the LIKE expression must have a LIKE operator which the IN clause does not
            // must also develop a separate process to construct the list of prescribed parameters to send to the query execution and also add LIKE expression to query
            if (!String.IsNullOrEmpty(batchName))
            {
                dq.Add(Meldanix.Data.DynamicQuery.Where.Column(archivedcommitq.Columns.BATCHNAME).Like.Value.End);
                extraParameters.Add(sBatchName);
            }
            if (!String.IsNullOrEmpty(queueName))
            {
                dq.Add(Meldanix.Data.DynamicQuery.Where.Column(archivedcommitq.Columns.QUEUENAME).Like.Value.End);
                extraParameters.Add(sQueueName);
            } 

            // Compiled once and reused for every chunk, since only the IN list changes between
            // executions.
            var query = dq.Compile();

            long batchCount = 0;

            if (queueIDs.Any())
            {
                var chunks = BatchDataUtilities.Chunk(queueIDs.ToList());

                foreach (var chunk in chunks)
                {
                    // create a list of parameters to account for the dynamically added query structures
                    // but ensure that the ORDER of the parameters are as follows:
                    // #1 = scan queue IDs (used for IN clause) - (InClauseList)
                    // #2 = between start date
                    // #3 = between end date
                    // #4 = between start batch num
                    // #5 = between end batch num
                    // #6 = like batch name (if batchName not empty string)
                    // #7 = like queue name (if queueName not emtry string)
                    object[] parameters = (new object[] { new InClauseList(chunk), dateRange.Start, dateRange.End, idRange.startID, idRange.endID }).Concat(extraParameters).ToArray();

                    // Whether the first branch assigns or the second adds, the result is the
                    // running sum of each chunk's count; a null count counts as 0.
                    if (batchCount == 0)
                    {
                        batchCount = query.Execute(NewDataOperation(), parameters).GetSqlCount(archivedcommitq.Columns.BATCHNUM).GetValueOrDefault();
                    }
                    else
                    {
                        batchCount += query.Execute(NewDataOperation(), parameters).GetSqlCount(archivedcommitq.Columns.BATCHNUM).GetValueOrDefault();
                    }
                }
            }

            return batchCount;
        }

        /// <summary>
        /// Counts archived batches in one status with the same range and name filters as the
        /// chunk-range query. The static query always applies both LIKE conditions, so empty names
        /// are sent as "**".
        /// </summary>
        public long GetBatchCountByStatusScanQueue(ScanQueueList scanQueues, long status, DateRange dateRange, IDRange idRange, string batchName, string queueName)
        {
            var queueIDs = scanQueues.Select(sq => sq.ID);
            string sBatchName = String.Format("*{0}*", batchName);
            string sQueueName = String.Format("*{0}*", queueName);

            // It stays null only when there are no queues, which the return turns into 0.
            long? batchCount = null;

            if (queueIDs.Any())
            {
                batchCount = 0;
                
                if (queueIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                   
                    var chunks = BatchDataUtilities.Chunk(queueIDs.ToList());
                    foreach (var chunk in chunks)
                    {
                        if (batchCount == 0)
                        {
                            // GetSqlCount returns a nullable count here. Summing into the nullable
                            // batchCount follows lifted-operator rules, so a null count from any
                            // chunk makes the running total null.
                            batchCount = _archivedQueueBatchCountByStatusScanQueue.Execute(NewDataOperation(), new InClauseList(chunk), status, dateRange.Start, dateRange.End, idRange.startID, idRange.endID, sBatchName, sQueueName).GetSqlCount(archivedqueue.Columns.BATCHNUM);
                        }
                        else
                        {
                            batchCount += _archivedQueueBatchCountByStatusScanQueue.Execute(NewDataOperation(), new InClauseList(chunk), status, dateRange.Start, dateRange.End, idRange.startID, idRange.endID, sBatchName, sQueueName).GetSqlCount(archivedqueue.Columns.BATCHNUM);
                        }
                    }
                }
                else
                {
                    batchCount = _archivedQueueBatchCountByStatusScanQueue.Execute(NewDataOperation(), new InClauseList(queueIDs), status, dateRange.Start, dateRange.End, idRange.startID, idRange.endID, sBatchName, sQueueName).GetSqlCount(archivedqueue.Columns.BATCHNUM);
                }
            }

            return batchCount.HasValue ? batchCount.Value : 0;
        }

        /// <summary>
        /// Batches in the given queues whose status is in statusIDs. It returns null when either
        /// list is empty. Queue IDs are always chunked while the status list is sent whole with
        /// each chunk.
        /// </summary>
        public BatchScanList GetBatchesByScanQueuesByStatuses(ScanQueueList scanQueues, IEnumerable<long> statusIDs)
        {
            var queueIDs = scanQueues.Select(sq => sq.ID);
            if (queueIDs.Any() && statusIDs.Any())
            {
                BatchScanList retData = null;

                foreach (var chunk in BatchDataUtilities.Chunk(queueIDs.ToList()))
                {
                    if (retData == null)
                    {
                        retData = _archivedQueuebasedonQueueNumListAndStatusNumListQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk), new InClauseList(statusIDs));
                    }
                    else
                    {
                        retData.AddRange(_archivedQueuebasedonQueueNumListAndStatusNumListQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk), new InClauseList(statusIDs)));
                    }
                }

                // The merged list is filtered again on status using a comma-joined string;
                // statuses 2 and 5 become "2,5".
                return retData.Filter(BatchScanList.SortColumnType.Status, string.Join(",", statusIDs));
            }

            return null;
        }

        /// <summary>
        /// All archived batches of the given queues, null when the queue list is empty, with
        /// chunking above the IN-clause limit.
        /// </summary>
        public BatchScanList GetBatchesByScanQueues(ScanQueueList scanQueues)
        {
            var queueIDs = scanQueues.Select(sq => sq.ID).ToList();
            if (!queueIDs.Any())
            {
                return null;
            }

            BatchScanList retData = null;
            if (queueIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                var chunks = queueIDs.Chunk();
                foreach (var chunk in chunks)
                {
                    if (retData == null)
                    {
                        retData = _archivedQueuebasedonQueueNumList2Query.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk));
                    }
                    else
                    {
                        retData.AddRange(_archivedQueuebasedonQueueNumList2Query.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk)));
                    }
                }
            }
            else
            {
                retData = _archivedQueuebasedonQueueNumList2Query.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(queueIDs));
            }

            return retData;
        }

        /// <summary>
        /// Batches whose numbers are in the list; a null or empty list returns null.
        /// </summary>
        public BatchScanList GetBatchesByIDs(IEnumerable<long> batchIDs)
        {
            if (batchIDs == null || !batchIDs.Any())
            {
                return null;
            }

            BatchScanList retData = null;
            if (batchIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                var chunks = batchIDs.Chunk();
                foreach (var chunk in chunks)
                {
                    if (retData == null)
                    {
                        retData = _archivedQueuebasedonBatchIDs.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk));
                    }
                    else
                    {
                        retData.AddRange(_archivedQueuebasedonBatchIDs.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(chunk)));
                    }
                }
            }
            else
            {
                retData = _archivedQueuebasedonBatchIDs.ExecuteListAs<BatchScanList>(NewDataOperation(), new InClauseList(batchIDs));
            }


            return retData;
        }

        /// <summary>
        /// Finds the lowest unlocked batch numbered above batchNum in the given queues and
        /// statuses. Failing that, it wraps around to the lowest unlocked batch below it, then
        /// loads and wraps that row. Example: with free batches 40, 120 and 150 and batchNum 100 it
        /// returns 120; with only 40 and 70 free it returns 40. It returns null when there are no
        /// queues or no candidate.
        /// </summary>
        public BatchScan GetNextUnlockedBatch(ScanQueueList scanQueues, long batchNum, IEnumerable<BatchStatus> batchStatusList)
        {
            if (scanQueues.Any())
            {
                var queueIDs = scanQueues.Select(sq => sq.ID).ToList();
                // In the chunked loops -1 means "no candidate yet"; in the single-query path a
                // missing result becomes 0 instead. Both cases satisfy the retval <= 0 test below.
                long retval = -1;

                if (queueIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                    foreach (var chunk in BatchDataUtilities.Chunk(queueIDs.ToList()))
                    {
                        // The ?. and as long? turn a null execution result or a null minimum into
                        // 0, and only positive numbers are treated as candidates. Across chunks
                        // the smallest candidate wins.
                        long curval = (_getUnlockedBatchGreaterThan.Execute(NewDataOperation(), new InClauseList(chunk), new InClauseList(batchStatusList), batchNum)?.GetSqlMin(archivedqueue.Columns.BATCHNUM) as long?).GetValueOrDefault();

                        if (curval > 0)
                        {
                            if (retval == -1)
                            {
                                //first batch
                                retval = curval;
                            }
                            else if (curval < retval)
                            {
                                retval = curval;
                            }
                        }
                    }
                }
                else
                {                            
                    retval = (_getUnlockedBatchGreaterThan.Execute(NewDataOperation(), new InClauseList(queueIDs), new InClauseList(batchStatusList), batchNum)?.GetSqlMin(archivedqueue.Columns.BATCHNUM) as long?).GetValueOrDefault();     
                }
                
                
                // Nothing above batchNum was free, so the search wraps to batch numbers below it.
                if(retval <= 0)
                {
                    if (queueIDs.Count() > BatchDataUtilities.InClauseLimit)
                    {
                        foreach (var chunk in BatchDataUtilities.Chunk(queueIDs.ToList()))
                        {
                            long curval = (_getUnlockedBatchLessThan.Execute(NewDataOperation(), new InClauseList(chunk), new InClauseList(batchStatusList), batchNum)?.GetSqlMin(archivedqueue.Columns.BATCHNUM) as long?).GetValueOrDefault();

                            if (curval > 0)
                            {
                                if (retval == -1)
                                {
                                    //first batch
                                    retval = curval;
                                    continue;
                                }
                                else if (curval < retval)
                                {
                                    retval = curval;
                                }
                            }
                        }
                    }
                    else
                    {
                        retval = (_getUnlockedBatchLessThan.Execute(NewDataOperation(), new InClauseList(queueIDs), new InClauseList(batchStatusList), batchNum)?.GetSqlMin(archivedqueue.Columns.BATCHNUM) as long?).GetValueOrDefault();
                    }
                    
                    if(retval <= 0)
                    {
                        return null;
                    }
                }

                // The minimum query returns only a number, so the full archived row is loaded by
                // ID before building the BatchScan with this session.
                archivedqueue bobj = _getBatchByIDQuery.Execute<archivedqueue>(NewDataOperation(), retval);

                return new BatchScan(_session, bobj);

            }

            return null;
        }

        /// <summary>
        /// Uncommitted batches of one queue, sorted by ID in memory after loading.
        /// </summary>
        internal IOrderedEnumerable<BatchScan> GetBatchesByScanQueue(long queuenum)
        {
            return _archivedQueuebasedonQueueNumWithoutCommittedQuery.ExecuteListAs<BatchScanList>(NewDataOperation(), queuenum, (long)BatchStatus.Committed)
                .OrderBy(batch => batch.ID);
        }

        /// <summary>
        /// Returns batches of one status queue that pass the workstation rule, using the session
        /// workstation ID. Each tuple has scan process 0 and a status name converted from the
        /// batch's own status.
        /// </summary>
        internal IEnumerable<(BatchScan batch, long scanProcessId, string statusName)> GetBatchesByScanQueueAndStatuses(
            long queuenum, IEnumerable<long> statusIDs)
        {
            return _getBatchesForStatusQueuesByQueueNumAndStatus
                .ExecuteListAs<BatchScanList>(NewDataOperation(), queuenum, new InClauseList(statusIDs), _session.Workstation.ID)
                .OrderBy(batch => batch.ID)
                .Select(batch => (batch, 0L, BatchStatusConverter.GetStatusString(batch.Status)));
        }

        /// <summary>
        /// Returns one entry per batch in a custom queue that the session user can reach. When a
        /// batch appears under several steps, the names of those steps are joined with ", ".
        /// </summary>
        internal IEnumerable<(BatchScan batch, long scanProcessId, string statusName)> GetBatchesByCustomScanQueue(long queuenum)
        {
            var queueBatches = new Dictionary<long, (BatchScan batch, long scanProcessId, string statusName)>();
            foreach (var itemData in _getBatchesForCustomScanQueueByUser.ExecuteList(NewDataOperation(), _session.User.ID, queuenum))
            {
                var batch = new BatchScan(_session, itemData.GetDataObject<archivedqueue>());
                var scanProcessId = itemData.GetDataObject<itemdataxstatus>().scanprocessxsqnum;
                var statusName = itemData.GetDataObject<statusstep>().statusname;
                // First row for a batch creates the entry.
                if (!queueBatches.ContainsKey(batch.ID))
                {
                    queueBatches[batch.ID] = (batch, scanProcessId, statusName);
                }
                else if(!queueBatches[batch.ID].statusName.Contains(statusName))
                {
                    // Later rows append their step name; "Review" followed by "Approve" gives
                    // "Review, Approve". The Contains test is a substring check on the joined
                    // string, so a name already appearing inside it is not appended again. The
                    // stored scan-process ID becomes that of the latest appended row.
                    var combinedStatusName = string.Join(", ", queueBatches[batch.ID].statusName, statusName);
                    queueBatches[batch.ID] = (batch, scanProcessId, combinedStatusName);
                }
            }
            return queueBatches.Values;
        }

        /// <summary>
        /// Maps scan queue number to the count of distinct batches the session user can reach in
        /// it, querying once per chunk of queue numbers. An empty input returns an empty
        /// dictionary.
        /// </summary>
        internal Dictionary<long, long> GetCustomBatchCountByScanQueueNum(IReadOnlyCollection<long> sqList)
        {
            var batchCounts = new Dictionary<long, long>();
            if (sqList.Any())
            {
                // The query expression is lazy, so the database calls happen while the foreach
                // below enumerates it.
                var results = from chunk in BatchDataUtilities.Chunk(sqList)
                              from data in _getBatchCountForCustomScanQueueByUser.ExecuteList(
                    NewDataOperation(), _session.User.ID, new InClauseList(chunk))
                              select data;

                foreach (var itemDataGroup in results)
                {
                    var queueNum = itemDataGroup.GetDataObject<scanprocessxsq>().scanqueuenum;
                    // Only the first count seen for a queue number is kept; later rows for the
                    // same queue are ignored.
                    if (!batchCounts.ContainsKey(queueNum))
                    {
                        batchCounts.Add(queueNum, itemDataGroup.GetSqlDistinctCount(itemdata.Columns.BATCHNUM).Value);
                    }
                }
            }
            return batchCounts;
        }

        /// <summary>
        /// Returns the links as a list, or null when the query yields a null list.
        /// </summary>
        public List<archivedqueuexsp> GetCustomProcessBatchLinks(long scanProcessID)
        {
            DataObjectList<archivedqueuexsp> lst = _scanProcessDocumentsOnStatusStepListQuery.ExecuteList<archivedqueuexsp>(NewDataOperation(), scanProcessID);

            if (lst != null)
            {
                return lst.ToList();
            }

            return null;
        }

        /// <summary>
        /// Removes every custom-process link row for the batch.
        /// </summary>
        internal void DeleteCustomBatchLink(long batchID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(archivedqueuexsp.Columns.BATCHNUM, batchID);
            NewDataOperation().Delete<archivedqueuexsp>(wc);
        }

        /// <summary>
        /// Maps each batch number to a scan-process number taken from its documents' status rows.
        /// When a batch has several, the first row read wins.
        /// </summary>
        internal Dictionary<long, long> GetScanProcessIDsByBatchIDs(IEnumerable<long> batchIDs)
        {
            var retDict = new Dictionary<long, long>();

            if (batchIDs.Any())
            {
                List<AggregateDataObject> processData = new List<AggregateDataObject>();

                // Chunk is applied regardless of list size, so even short lists go through the
                // chunked path.
                foreach (var parts in batchIDs.Chunk())
                {
                    processData.AddRange(_getScanProcessIDsInBatchIDs.ExecuteList(NewDataOperation(), new InClauseList(parts)));
                }

                foreach (var data in processData)
                {
                    var batchnum = data.GetDataObject<itemdata>().batchnum;
                    if (!retDict.ContainsKey(batchnum))
                    {
                        retDict.Add(batchnum, data.GetDataObject<itemdataxstatus>().scanprocessxsqnum);
                    }
                }
            }

            return retDict;
        }

        /// <summary>
        /// Maps each batch to a ScanProcessInfo whose process ID comes from the batch's first row
        /// and whose StepNames collect every status name from later rows. An empty input returns an
        /// empty dictionary.
        /// </summary>
        internal Dictionary<long, ScanProcessInfo> GetStepNamesAndProcessIdByBatchIDs(IEnumerable<long> batchIDs)
        {
            List<AggregateDataObject> processData = new List<AggregateDataObject>();
            Dictionary<long, ScanProcessInfo> retDict = new Dictionary<long, ScanProcessInfo>();
            if (batchIDs.Any())
            {
                foreach (var parts in batchIDs.Chunk())
                {
                    processData.AddRange(_getProcessNumStatusNameByItemDataBatchNums.ExecuteList(NewDataOperation(), new InClauseList(parts)));
                }
            }

            foreach (var data in processData)
            {
                var batchnum = data.GetDataObject<itemdata>().batchnum;
                var processnum = data.GetDataObject<statusstep>().scanprocessxsqnum;
                var statusname = data.GetDataObject<statusstep>().statusname;
                if (retDict.ContainsKey(batchnum))
                {
                    retDict[batchnum].StepNames.Add(statusname);
                }
                else
                {
                    ScanProcessInfo processInfo = new ScanProcessInfo();
                    processInfo.ScanProcessID = processnum;
                    processInfo.StepNames = new List<string> { statusname };
                    retDict.Add(batchnum, processInfo);
                }
            }
            return retDict;
        }

        /// <summary>
        /// Returns 0 when the batch has no document status rows.
        /// </summary>
        internal long GetScanProcessXSQNumByBatchID(long batchID)
        {
            var processData = _getScanProcessXSqNumByBatchID.Execute(NewDataOperation(), batchID);
            if (processData == null)
            {
                return 0;
            }
            return processData.GetDataObject<itemdataxstatus>().scanprocessxsqnum;
        }

        internal void RemoveScanProcessLinksByBatchID(long batchID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(archivedqueuexsp.Columns.BATCHNUM, batchID);
            NewDataOperation().Delete<archivedqueuexsp>(wcobj);
        }

        /// <summary>
        /// Deletes every custom-process link whose batch no longer exists in the archived queue,
        /// writing a trace line for each. Each delete runs on its own operation.
        /// </summary>
        public void RemoveOrphanedCustomBatches()
        {
            var batchLinks = _getOrphanedCustomBatches.ExecuteList(NewDataOperation());

            foreach (var link in batchLinks)
            {
                var o = link.GetDataObject<archivedqueuexsp>();
                TraceLogWriter.Write("Deleting Custom Batch Orphan: Batch ID - {0}, Scan Process ID - {1}", o.batchnum, o.scanprocessxsqnum);

                WhereClause wc = new WhereClause();
                wc.Add(archivedqueuexsp.Columns.BATCHNUM, o.batchnum);
                NewDataOperation().Delete<archivedqueuexsp>(wc);
            }
        }

        /// <summary>
        /// Returns the link's statusuniquenum, or an empty string when the batch has no
        /// custom-process link; the count runs first so that Select is only called when a row
        /// exists.
        /// </summary>
        internal string GetBatchStatusUniqueID(long batchID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(archivedqueuexsp.Columns.BATCHNUM, batchID);

            var retData = NewDataOperation().SelectCount<archivedqueuexsp>(wcobj);

            if (retData > 0)
            {
                return NewDataOperation().Select<archivedqueuexsp>(wcobj).statusuniquenum;
            }

            return string.Empty;
        }

        /// <summary>
        /// True when at least one custom-process link row exists for the batch.
        /// </summary>
        internal bool IsBatchLinkedWithCustomProcess(long batchID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(archivedqueuexsp.Columns.BATCHNUM, batchID);

            return (NewDataOperation().SelectCount<archivedqueuexsp>(wcobj) > 0);
        }

        /// <summary>
        /// Check and insert run as separate operations.
        /// </summary>
        internal void LinkBatchWithCustomProcess(long batchID, long scanProcessxScanQueueID)
        {
            // only link with process if not already linked
            if (!IsBatchLinkedWithCustomProcess(batchID))
            {
                archivedqueuexsp link = new archivedqueuexsp();
                link.batchnum = batchID;
                link.scanprocessxsqnum = scanProcessxScanQueueID;

                NewDataOperation().Insert<archivedqueuexsp>(link);
            }
        }

        /// <summary>
        /// Loads the batch's custom-process link, sets its unique status ID and writes back only
        /// that column.
        /// </summary>
        internal void UpdateUniqueStatusID(long batchID, string uniqueID)
        {
                WhereClause wcobj = new WhereClause();
                wcobj.Add(archivedqueue.Columns.BATCHNUM, batchID);

                archivedqueuexsp link = NewDataOperation().Select<archivedqueuexsp>(wcobj);
                link.statusuniquenum = uniqueID;

                NewDataOperation().Update<archivedqueuexsp>(link, wcobj, archivedqueuexsp.Columns.STATUSUNIQUENUM);
        }

        /// <summary>
        /// A reviewStatus of -1 or lower means "any status" and switches to the query without a
        /// review-status filter.
        /// </summary>
        public DataObjectList<qareviewstat> GetDocumentsQAReviewStats(long batchnum, long reviewMode, long reviewStatus)
        {
            if (reviewStatus > -1)
            {
                return _getQaReviewedItemdataQuery.ExecuteList<qareviewstat>(NewDataOperation(), batchnum, reviewMode, reviewStatus);

            }
 
            return _getQaReviewedItemsQuery.ExecuteList<qareviewstat>(NewDataOperation(), batchnum, reviewMode);

        }

        /// <summary>
        /// Deletes every QA review row for the batch, whatever its mode.
        /// </summary>
        public void RemoveBatchEntriesFromQAReview(long batchID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(qareviewstat.Columns.BATCHNUM, batchID);
            NewDataOperation().Delete<qareviewstat>(wcobj);
        }

        /// <summary>
        /// Deletes every documentset row tied to the batch.
        /// </summary>
        public void RemoveBatchEntriesFromDocSetTable(long batchID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(documentset.Columns.BATCHNUM, batchID);
            NewDataOperation().Delete<documentset>(wcobj);
        }

        /// <summary>
        /// Records the document's QA result under the BatchComplete review mode. It updates the
        /// review status of an existing row for that item and mode, and inserts a new row when the
        /// update touched none.
        /// </summary>
        public void MarkQAProcessCompleteOnDocument(long docID, long batchID, long reviewStatus)
        {
            qareviewstat qaobj = new qareviewstat();
            qaobj.reviewmode = (long)QaReviewModes.BatchComplete;
            qaobj.reviewstatus = reviewStatus;
            qaobj.batchnum = batchID;
            qaobj.itemnum = docID;

            WhereClause wcobj = new WhereClause();
            wcobj.Add(qareviewstat.Columns.ITEMNUM, docID);
            wcobj.Add(qareviewstat.Columns.REVIEWMODE, (long)QaReviewModes.BatchComplete);

            if (NewDataOperation().Update<qareviewstat>(qaobj, wcobj, qareviewstat.Columns.REVIEWSTATUS) == 0)
            {
                Insert<qareviewstat>(qaobj);
            }
        }

        /// <summary>
        /// Writes only review statuses through one shared operation. The match is on item number
        /// and the BatchComplete mode, so an item with no existing row is not inserted here.
        /// </summary>
        public void SaveDocumentsForQAReviewStats(List<qareviewstat> reviewStatList)
        {
            DataOperation op = NewDataOperation();
            foreach (qareviewstat obj in reviewStatList)
            {
                WhereClause wcobj = new WhereClause();
                wcobj.Add(qareviewstat.Columns.ITEMNUM, obj.itemnum);
                wcobj.Add(qareviewstat.Columns.REVIEWMODE, (long)QaReviewModes.BatchComplete);

                op.Update<qareviewstat>(obj, wcobj, qareviewstat.Columns.REVIEWSTATUS);
            }
        }

        /// <summary>
        /// Sets review status 0 on the document's QA rows in the batch and returns true only when
        /// exactly one row changed.
        /// </summary>
        public bool ResetDocumentOKedInQAReview(long batchID, long docID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(qareviewstat.Columns.BATCHNUM, batchID);
            wcobj.Add(qareviewstat.Columns.ITEMNUM, docID);

            qareviewstat qaobj = new qareviewstat();
            qaobj.reviewstatus = 0;

            return NewDataOperation().Update<qareviewstat>(qaobj, wcobj, qareviewstat.Columns.REVIEWSTATUS) == 1;
        }

        /// <summary>
        /// Sets review status 0 on every QA row of the batch; the boolean compares the changed-row
        /// count with one.
        /// </summary>
        public bool ResetDocumentsOKedInQAReview(long batchID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(qareviewstat.Columns.BATCHNUM, batchID);

            qareviewstat qaobj = new qareviewstat();
            qaobj.reviewstatus = 0;

            return NewDataOperation().Update<qareviewstat>(qaobj, wcobj, qareviewstat.Columns.REVIEWSTATUS) == 1;
        }

        /// <summary>
        /// Sets review status 0 for the listed documents of the batch, chunking the ID list above
        /// the IN-clause limit; a null or empty list does nothing.
        /// </summary>
        public void ResetSpecifiedDocumentsForQAReview(long batchID, IEnumerable<long> documentsToBeReset)
        {
            if (documentsToBeReset != null && documentsToBeReset.Any())
            {
                if (documentsToBeReset.Count() > BatchDataUtilities.InClauseLimit)
                {
                    var chunks = documentsToBeReset.Chunk();
                    foreach (var chunk in chunks)
                    {
                        _resetSpecifiedDocumentsForQAReviewQuery.Execute(NewDataOperation(), 0, batchID, new InClauseList(chunk));
                    }
                }
                else
                {
                    _resetSpecifiedDocumentsForQAReviewQuery.Execute(NewDataOperation(), 0, batchID, new InClauseList(documentsToBeReset));
                }
            }
        }

        /// <summary>
        /// True when the scanning log shows an EndIndex entry for this batch by the session user
        /// with both extra-info values positive.
        /// </summary>
        public bool CheckIfCurrentUserIndexedSpecifiedBatch(long batchID)
        {
            return (_checkIfIndexingLogForSpecifiedBatchAndUserExistsQuery.Execute(NewDataOperation(), batchID, _session.User.ID, Batch.Audit.ScanningLogAuditEntry.Actions.EndIndex) != null);
        }

        /// <summary>
        /// True when any document of the batch has a checkout row.
        /// </summary>
        public bool CheckIfBatchContainsDocsCheckedOut(long batchID)
        {
            return (_batchDocsCheckedOutQuery.Execute(NewDataOperation(), batchID) != null);
        }

        /// <summary>
        /// Adds a batch process log row for the batch, the session user and the batch's current
        /// status, unless one with the same three values already exists.
        /// </summary>
        public void LogIndexProcessInBatchProcessLog(Batch.BatchScan batch)
        {
            if (_checkIfLogForSpecifiedBatchUserAndStatusExists.Execute(NewDataOperation(), batch.ID, _session.User.ID, (long) batch.Status) == null)
            {
                batchprocesslog processLog = new batchprocesslog();
                processLog.batchnum = batch.ID;
                processLog.usernum = _session.User.ID;
                processLog.status = (long)batch.Status;

                Insert<batchprocesslog>(processLog);
            }
        }

        /// <summary>
        /// Removes the document's sequence row by item number alone, whichever batch it belongs to.
        /// </summary>
        public void RemoveDocumentFromSequenceTable(long docID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(batchdocsseq.Columns.ITEMNUM, docID);
            NewDataOperation().Delete<batchdocsseq>(wcobj);
        }

        /// <summary>
        /// Upserts a sequence row keyed by item number; the count, update and insert each use their
        /// own data operation.
        /// </summary>
        public void AddOrUpdateDocumentInTheSequenceTable(batchdocsseq seqRecord)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(batchdocsseq.Columns.ITEMNUM, seqRecord.itemnum);

            if (NewDataOperation().SelectCount<batchdocsseq>(wcobj) > 0)
            {
                NewDataOperation().Update<batchdocsseq>(seqRecord, wcobj);
            }
            else
            {
                NewDataOperation().Insert<batchdocsseq>(seqRecord);
            }
        }

        /// <summary>
        /// Replaces the batch's whole sequence with the given documents in enumeration order,
        /// numbered from 0; documents A, B and C get sequence numbers 0, 1 and 2.
        /// </summary>
        public void UpdateBatchDocumentsSequence(long batchID, IEnumerable<DocumentModel> documents)
        {
            // The using block holds what ObtainSustainedConnection returns for the whole
            // delete-then-insert.
            using (ObtainSustainedConnection())
            {
                var op = NewDataOperation();

                var wc = new WhereClause();
                wc.Add(batchdocsseq.Columns.BATCHNUM, batchID);

                List<batchdocsseq> sequenceRecords = new List<batchdocsseq>();

                long seqNum = 0;
                // The static lock keeps another rewrite in this process from inserting between
                // this delete and insert.
                lock (_batchSeqLock)
                {
                    //the delete does not need to be added to the sequence as if it fails the transaction with get rolled back
                    //adding the delete to the batch seq will cause nested deadlocks.
                    op.Delete<batchdocsseq>(wc);

                    foreach (var doc in documents)
                    {
                        var seqRecord = new batchdocsseq();
                        seqRecord.itemnum = doc.DocumentId; ;
                        seqRecord.batchnum = batchID;
                        seqRecord.seqnum = seqNum;

                        sequenceRecords.Add(seqRecord);
                        seqNum++;
                    }

                    // All records go in through one Insert call on the same operation as the
                    // delete.
                    op.Insert<batchdocsseq>(sequenceRecords);
                }
            }
        }

        public void RemoveBatchDocumentsFromSequenceTable(long batchID)
        {
            WhereClause wcobj = new WhereClause();
            wcobj.Add(batchdocsseq.Columns.BATCHNUM, batchID);
            NewDataOperation().Delete<batchdocsseq>(wcobj);
        }

        /// <summary>
        /// Rebuilds the batch's sequence so that each source document is followed by the new
        /// documents created from it. With batch order [1, 2, 7] and map {1: [7, 8]}, document 7 is
        /// skipped as a new document and the sequence becomes 1→0, 7→1, 8→2, 2→3.
        /// </summary>
        public void AddNewDocsToSeqTableAfterCorrepondingSourceDocs(Batch.BatchScan batch, Dictionary<long, List<long>> sourceDocWiseNewDocs)
        {
            using (ObtainSustainedConnection())
            {
                var op = NewDataOperation();

                List<batchdocsseq> sequenceRecords = new List<batchdocsseq>();

                // A null batch gives no documents and batch ID 0, so only rows for batch 0 are
                // deleted and nothing is inserted.
                var documents = batch?.Documents ?? new DocumentResults();
                var batchId = batch?.ID ?? 0L;
                long seqNum = 0;
                var wc = new WhereClause();
                wc.Add(batchdocsseq.Columns.BATCHNUM, batchId);

                lock (_batchSeqLock)
                {

                    //the delete does not need to be added to the sequence as if it fails the transaction with get rolled back
                    //adding the delete to the batch seq will cause nested deadlocks.                    
                    op.Delete<batchdocsseq>(wc);

                    foreach (Document doc in documents)
                    {
                        List<long> newDocIDsInSequence = new List<long>();

                        //We have already entered the corresponding new doc ids if the document in hand is a new doc
                        if (!sourceDocWiseNewDocs.Values.Any(ids => ids.Contains(doc.ID)))
                        {
                            newDocIDsInSequence.Add(doc.ID);
                        }

                        //If the document in hand is a source doc and it has corresponding new docs, then we need to insert new docs to the sequnce table as well.
                        if(sourceDocWiseNewDocs.Keys.Contains(doc.ID))
                        {
                            newDocIDsInSequence.AddRange(sourceDocWiseNewDocs[doc.ID]);
                        }

                        foreach(var docIDInSequence in newDocIDsInSequence)
                        {
                            // Deletes any existing sequence row for the item, whatever its batch,
                            // so the item can be inserted under this batch without a second row
                            // for the same item.
                            var wcobj = new WhereClause();
                            wcobj.Add(batchdocsseq.Columns.ITEMNUM, docIDInSequence);
                            op.Delete<batchdocsseq>(wcobj);

                            var seqRecord = new batchdocsseq();
                            seqRecord.itemnum = docIDInSequence;
                            seqRecord.batchnum = batchId;
                            seqRecord.seqnum = seqNum;

                            sequenceRecords.Add(seqRecord);
                            seqNum++;
                        }
                    }

                    // One Insert writes the rebuilt sequence after all deletes, still inside the
                    // lock.
                    op.Insert<batchdocsseq>(sequenceRecords);
                }
            }
        }

        /// <summary>
        /// Yields batches that have no documents and started more than one day before the data
        /// source's current time. As an iterator it runs the query only when enumerated, and it
        /// needs the Session constructor.
        /// </summary>
        public IEnumerable<BatchScan> GetOrphanedBatches()
        {
            // Uses the data source's clock rather than the local machine's, so the cutoff matches
            // the stored start dates.
            var customBatchingQueue = DataSource.GetDataSourceTime(_session.DataSourceName);

            // The cutoff is one day earlier than the data source time; batches started within the
            // last day are kept even if still empty.
            var sql = _getOrphanedBatches.ExecuteList(NewDataOperation(), customBatchingQueue.Subtract(new TimeSpan(1, 0, 0, 0)));
            foreach (var item in sql)
            {
                yield return new BatchScan(_session, item.GetDataObject<archivedqueue>());
            }
        }
    }
}
