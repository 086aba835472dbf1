using System.Collections.Generic;

using Meldanix.Core.Batch;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Legacy code object that holds the information of a 
    /// <see cref="Meldanix.Core.Batch.ScanQueue"/>, relates directly
    /// to the scanqueue and related BatchQueueHolding rows.
    /// </summary>
    public class BatchQueueDataAccess : DataAccessBase, IBatchQueueDataAccess
    {
        #region Variables

        private static IQuery _getScanQueueByIDQuery =
            Select.From<scanqueue>().Where
                .Column(scanqueue.Columns.QUEUENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Filtering on QUEUENUM greater than a value, bound to 0 by GetScanQueues, keeps only
        /// positive queue numbers, sorted by name.
        /// </summary>
        private static IQuery _getAllScanQueuesQuery =
            Select.From<scanqueue>().Where
                .Column(scanqueue.Columns.QUEUENUM).GreaterThan.Value
                .OrderAscendingBy.Column(scanqueue.Columns.QUEUENAME)
                .EndQuery;

        /// <summary>
        /// A user reaches a queue through any of their groups, so DISTINCT collapses the duplicates
        /// when several groups grant the same queue.
        /// </summary>
        private static IQuery _getUserScanQueuesQuery =
            Select.Distinct.Columns(scanqueue.Columns.QUEUENUM, scanqueue.Columns.QUEUENAME)
                .From<scanqueue>()
                .InnerJoin<usergscanqueue>().On
                    .Column(usergscanqueue.Columns.QUEUENUM).Equals.Column(scanqueue.Columns.QUEUENUM)
                .InnerJoin<userxusergroup>().On
                    .Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergscanqueue.Columns.USERGROUPNUM)
                .Where
                    .Column(userxusergroup.Columns.USERNUM).Equals.Value
                .OrderAscendingBy.Column(scanqueue.Columns.QUEUENAME)
                .EndQuery;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public BatchQueueDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// Only the session's data source name is kept; the session itself is not stored.
        /// </summary>
        public BatchQueueDataAccess(Session session) : base(session.DataSourceName) { }

        #endregion

        /// <summary>
        /// Retrieves all the scan queues holdings for the system.
        /// </summary>
        /// <exception cref="DALException">Database Exception</exception>
        /// <returns></returns>
        public ScanQueueList GetScanQueues()
        {
            // The 0 fills the GreaterThan placeholder, so every queue with a positive number is
            // returned.
            return _getAllScanQueuesQuery.ExecuteListAs<ScanQueueList>(this.NewDataOperation(), 0);
        }

        /// <summary>
        /// Retrieves a <see cref="Meldanix.Core.Batch.ScanQueue"/> unique record from the
        /// database using the primary ID of the record, finds both the scanqueue and the
        /// batchqueueholding associated with it.
        /// </summary>
        /// <param name="scanQueueID">The unique ID of the scan queue to retrieve.</param>
        /// <exception cref="DALException">If a database exception occurs.</exception>
        /// <exception cref="ScanQueueException">If a scan queue exception occurs.</exception>
        /// <returns>The <see cref="Meldanix.Core.Batch.ScanQueue"/> object containing the populated information.</returns>
        public ScanQueue GetScanQueueByID(long scanQueueID)
        {
            // IDs of zero or below are never queried and return null, which the Save methods treat
            // as "nothing to update".
            if (scanQueueID <= 0)
            {
                return null;
            }

            return _getScanQueueByIDQuery.ExecuteAs<ScanQueue>(this.NewDataOperation(), scanQueueID);
        }

        /// <summary>
        /// Finds the scan queues this user can access.
        /// </summary>
        /// <param name="session">The session to find accessible scan queues for.</param>
        /// <returns>List of <see cref="ScanQueue"/> object containing zero or more scanqueues.</returns>
        public ScanQueueList GetScanQueuesForUser(Session session)
        {
            // The full list is loaded first so that authorized rows, which carry only number and
            // name, can be matched to fully populated queue objects.
            ScanQueueList scanQueuesList = ScanQueue.GetScanQueues(session.DataSourceName);
            ScanQueueList userscanQueuesList = null;
            // Service accounts get every queue, with no group check.
            if (session.User.IsServiceAccount)
            {
                userscanQueuesList = scanQueuesList;
            }
            else
            {
                userscanQueuesList = new ScanQueueList();

                //
                // We have a authorized scan queues list find find the cooresponding batch queue
                //
                IEnumerable<AggregateDataObject> userScanQueues = _getUserScanQueuesQuery
                    .ExecuteList(this.NewDataOperation(), session.User.ID);
                // The result follows the query's name order, not the full list's order.
                foreach (AggregateDataObject agg in userScanQueues)
                {
                    scanqueue authorizedQueue = agg.GetDataObject<scanqueue>();
                    // An authorized queue number missing from the full list is skipped rather than
                    // added as a partial object.
                    ScanQueue foundQueue = scanQueuesList.Find(authorizedQueue.queuenum);
                    if (foundQueue != null)
                    {
                        userscanQueuesList.Add(foundQueue);
                    }
                }
            }

            return userscanQueuesList;
        }

        /// <summary>
        /// Save settings set on Batch advanced capture rules tab.
        /// </summary>
        /// <param name="scanQueueId">ID of scan queue to modify.</param>
        /// <param name="aiScanQueue">Advanced Capture Scan Queue</param>
        /// <param name="autoAIQueue">Auto Advanced Capture Queue</param>
        /// <param name="skipFirstPageUnidentified">Skip Documents that are unidentified on first page</param>
        /// <returns>Result of updated, true for failure false for success</returns>
        public bool SaveAIScanQueueSettings(long scanQueueId, bool aiScanQueue, bool autoAIQueue, bool skipFirstPageUnidentified)
        {
            // The return value is inverted: true means failure, false means success or that no
            // queue was found.
            bool result = false;

            ScanQueue scanQueue = this.GetScanQueueByID(scanQueueId);
            if (scanQueue != null)
            {
                scanQueue.AdvancedCaptureQueue = aiScanQueue;
                scanQueue.AutoAdvancedCaptureQueue = autoAIQueue;
                scanQueue.ACSkipDocumentsUnidentifiedFirstPage = skipFirstPageUnidentified;

                WhereClause where = new WhereClause();
                where.Add(scanqueue.Columns.QUEUENUM, scanQueue.ID);
                // Anything other than exactly one updated row, including zero, counts as a
                // failure.
                if (this.NewDataOperation().Update(scanQueue, where) != 1) 
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Save setting set from the ICAP tab.
        /// </summary>
        /// <param name="scanQueueId">ID of a scanqueue to modify.</param>
        /// <param name="icapScanQueue">bool for if it's an ICAP queue.</param>
        /// <returns>Result of update, true for failure false for success.</returns>
        public bool SaveICAPScanQueueSettings(long scanQueueId, bool icapScanQueue)
        {
            // True means failure; an unknown or non-positive ID still returns false.
            bool result = false;

            ScanQueue scanQueue = this.GetScanQueueByID(scanQueueId);
            if (scanQueue != null)
            {
                scanQueue.IntelligentCaptureAPQueue = icapScanQueue;

                WhereClause where = new WhereClause();
                where.Add(scanqueue.Columns.QUEUENUM, scanQueue.ID);
                // The update is limited to this queue number, so a count other than 1 means the
                // row was not written as expected.
                if (this.NewDataOperation().Update(scanQueue, where) != 1) 
                {
                    result = true;
                }
            }

            return result;
        }
        /// <summary>
        /// Save settings set on Batch OCR settings tab.
        /// </summary>
        /// <param name="scanQueueId">ID of scan queue to modify.</param>
        /// <param name="ocrScanQueue">Is an OCR Scan Queue</param>
        /// <param name="autoBatchOcr">Should Batches be full page OCR'd</param>
        /// <param name="ocrRespectLines">Should the pages be full page OCR'd respecting the lines per page settings.</param>
        /// <returns>Result of updated, true for failure false for success</returns>
        public bool SaveBatchOCRScanQueueSettings(long scanQueueId, bool ocrScanQueue, bool autoBatchOcr, bool ocrRespectLines)
        {
            // True means failure; an unknown or non-positive ID returns false without writing.
            bool result = false;

            ScanQueue scanQueue = this.GetScanQueueByID(scanQueueId);
            if (scanQueue != null)
            {
                scanQueue.FullPageOCRDocuments = ocrScanQueue;
                scanQueue.AutoFullPageOCRBatches = autoBatchOcr;
                scanQueue.FullPageOCRRespectLinesPerPage = ocrRespectLines;

                WhereClause where = new WhereClause();
                where.Add(scanqueue.Columns.QUEUENUM, scanQueue.ID);
                // The whole queue object is written back, not just the three OCR flags.
                if (this.NewDataOperation().Update(scanQueue, where) != 1)
                {
                    result = true;
                }
            }

            return result;
        }
    }
}
