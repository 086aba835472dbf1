using Meldanix.Data.Legacy;
using Meldanix.Core.Batch.Audit;
using FenteLor;
using StaticQuery = Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Implementation of the BatchLogHistory data access.  This object should
    /// only be instantiated via the methods in <see cref="Meldanix.Core.Data.BatchLogHistoryDataAccessRegistry"/>.
    /// </summary>
    public class BatchLogHistoryDataAccess : DataAccessBase, IBatchLogHistoryDataAccess
    {
        private Session _session;
        /// <summary>
        /// session must not be null, because its DataSourceName is read in the base call before
        /// this body runs.
        /// </summary>
        internal BatchLogHistoryDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Retrieves the scanning log for a batch
        /// </summary>
        /// <param name="batchID">The batch id of the batch to retrieve the log for</param>
        /// <exception cref="ArgumentException">Thrown if parameter values are invalid</exception>
        public ScanningLogHistoryResults ExecuteScanningLog(long batchID)
        {
            // IDs of zero or below are rejected before any query is built or run.
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(batchID, "batchID");

            // batchID fills the query's single Value placeholder, which is the BATCHNUM match.
            return _getScanningLog.ExecuteListAs<ScanningLogHistoryResults>(NewDataOperation(), batchID);
        }

		/// <summary>
        /// Retrieves the processing log for a batch
        /// </summary>
        /// <param name="batchID">The batch id of the batch to retrieve the log for</param>
        /// <exception cref="ArgumentException">Thrown if parameter values are invalid</exception>
        public ProcessingLogHistoryResults ExecuteProcessingLog(long batchID)
        {
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(batchID, "batchID");

            return _getProcessingLog.ExecuteListAs<ProcessingLogHistoryResults>(NewDataOperation(), batchID);
        }

        /// <summary>
        /// Built once per type and shared by all instances. Entries for the batch come newest first
        /// by LOGDATE.
        /// </summary>
        private static StaticQuery.IQuery _getProcessingLog = StaticQuery.Select.From<processinglog>()
            .Where.Column(processinglog.Columns.BATCHNUM).Equals.Value
                .OrderDescendingBy.Column(processinglog.Columns.LOGDATE)
            .EndQuery;

        /// <summary>
        /// Keeps only batch-creation and acquisition-complete entries. These are CreateBatch rows
        /// other than those with the CreatedFromBatchID subaction, plus CreateBatchFromDIP,
        /// CreateBatchFromExisting and CompleteAcquisition rows. The outer scope keeps the ORs
        /// inside the BATCHNUM condition, so rows from other batches never match. Results come
        /// newest first.
        /// </summary>
        private static StaticQuery.IQuery _getScanningLog = StaticQuery.Select.From<scanninglog>()
            .Where.Column(scanninglog.Columns.BATCHNUM).Equals.Value
                .And.BeginScope
                .BeginScope
                .Column(scanninglog.Columns.ACTIONNUM).Equals.ConstantValue(ScanningLogAuditEntry.Actions.CreateBatch)
                    .And.Column(scanninglog.Columns.SUBACTIONNUM).NotEquals.ConstantValue(ScanningLogAuditEntry.Subactions.CreatedFromBatchID)
                .EndScope
                .Or.Column(scanninglog.Columns.ACTIONNUM).Equals.ConstantValue(ScanningLogAuditEntry.Actions.CreateBatchFromDIP)
                .Or.Column(scanninglog.Columns.ACTIONNUM).Equals.ConstantValue(ScanningLogAuditEntry.Actions.CreateBatchFromExisting)
                .Or.Column(scanninglog.Columns.ACTIONNUM).Equals.ConstantValue(ScanningLogAuditEntry.Actions.CompleteAcquisition)
                .EndScope
            .OrderDescendingBy.Column(scanninglog.Columns.LOGDATE)
            .EndQuery;
    }
}
