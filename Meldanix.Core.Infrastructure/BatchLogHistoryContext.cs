/*
 * Reads audit log rows for one batch from the scanning log and processing log tables. Each read
 * goes through a static query that takes the batch number as its only parameter. Rows come back
 * newest first by LOGDATE and are mapped to scanninglog or processinglog objects through LINQ
 * Select as they are enumerated.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class BatchLogHistoryContext : IBatchLogHistoryContext
    {
        private DatabaseContext _context;

        internal BatchLogHistoryContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IBatchLogHistoryContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IBatchLogHistoryContext Create(DatabaseContext context)
        {
            return new BatchLogHistoryContext(context);
        }
        #region Queries
        /// <summary>
        /// These action and subaction numbers go in through ConstantValue, so they are written into
        /// the query rather than passed on each call.
        /// </summary>
        static readonly long ScanningLogAuditEntryActionsCreateBatch = 200;
        static readonly long ScanningLogAuditEntrySubactionsCreatedFromBatchID = 4;
        static readonly long ScanningLogAuditEntryActionsCreateBatchFromDIP = 229;
        static readonly long ScanningLogAuditEntryActionsCreateBatchFromExisting = 241;
        static readonly long ScanningLogAuditEntryActionsCompleteAcquisition = 260;

        /// <summary>
        /// Matches the batch and then any of these: action 200 with a subaction other than 4, or
        /// action 229, 241 or 260. For example, an entry with action 200 and subaction 4 is left
        /// out, while action 260 is kept whatever its subaction.
        /// </summary>
        private static IQuery _getScanningLog = Select.From<scanninglog>()
                .Where.Column(scanninglog.Columns.BATCHNUM).Equals.Value
                    .And
                    .BeginScope
                        .BeginScope
                            .Column(scanninglog.Columns.ACTIONNUM).Equals.ConstantValue(ScanningLogAuditEntryActionsCreateBatch)
                            .And.Column(scanninglog.Columns.SUBACTIONNUM).NotEquals.ConstantValue(ScanningLogAuditEntrySubactionsCreatedFromBatchID)
                        .EndScope
                        .Or.Column(scanninglog.Columns.ACTIONNUM).Equals.ConstantValue(ScanningLogAuditEntryActionsCreateBatchFromDIP)
                        .Or.Column(scanninglog.Columns.ACTIONNUM).Equals.ConstantValue(ScanningLogAuditEntryActionsCreateBatchFromExisting)
                        .Or.Column(scanninglog.Columns.ACTIONNUM).Equals.ConstantValue(ScanningLogAuditEntryActionsCompleteAcquisition)
                    .EndScope
                .OrderDescendingBy.Column(scanninglog.Columns.LOGDATE)
            .EndQuery;

        /// <summary>
        /// Returns every processing log row of the batch, with no action filter.
        /// </summary>
        private static IQuery _getProcessingLog = Select.From<processinglog>()
                .Where.Column(processinglog.Columns.BATCHNUM).Equals.Value
                .OrderDescendingBy.Column(processinglog.Columns.LOGDATE)
            .EndQuery;
        #endregion
        public IEnumerable<scanninglog> GetScanningLog(long batchID)
        {
            return _context.Execute(_getScanningLog, batchID).Select(x => x.GetDataObject<scanninglog>());
        }

        public IEnumerable<processinglog> GetProcessingLogs(long batchId)
        {
            return _context.Execute(_getProcessingLog, batchId).Select(x => x.GetDataObject<processinglog>());
        }
    }
}
