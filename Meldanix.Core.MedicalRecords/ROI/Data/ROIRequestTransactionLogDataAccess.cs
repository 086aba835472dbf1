/*
 * Reads the status-change log of an ROI request and wraps each roirequesttxlog row as a
 * ROIRequestTransactionAudit bound to the session. Three static queries each filter on the request
 * number. The first returns all entries newest first. The second returns entries whose prior or
 * new status equals a given status, oldest first. The third returns entries whose new status is
 * OnHold, newest first, and one of these entries is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIRequestTransactionLogDataAccess : DataAccessBaseSessionAware
    {
        internal ROIRequestTransactionLogDataAccess(Session session) : base(session)
        {
        }

        internal ROIRequestTransactionLogList GetTransactionLogEntries(long requestId)
        {
            var auditEntries = new ROIRequestTransactionLogList();
            var parameters = new object[]
            {
                requestId,
            };

            var logEntries = _getTransactionHistoryByRequest.ExecuteList<roirequesttxlog>(this.NewDataOperation(), parameters);
            foreach (var logEntry in logEntries)
            {
                auditEntries.Add(new ROIRequestTransactionAudit(this.Session, logEntry));
            }

            return auditEntries;
        }

        /// <summary>
        /// The status is passed twice because the query has two placeholders for it, one tested
        /// against the prior status and one against the new status. As a result, entries where the
        /// request entered that status and entries where it left it are both returned.
        /// </summary>
        internal ROIRequestTransactionLogList GetEntriesByStatus(long requestID, ROIRequestStatus status)
        {
            var auditEntries = new ROIRequestTransactionLogList();
            var parameters = new object[]
            {
                requestID,
                (long)status,
                (long)status
            };

            var logEntries = _getTransactionHistoryByRequestAndStatus.ExecuteList<roirequesttxlog>(this.NewDataOperation(), parameters);
            foreach (var logEntry in logEntries)
            {
                auditEntries.Add(new ROIRequestTransactionAudit(this.Session, logEntry));
            }

            return auditEntries;
        }

        /// <summary>
        /// Reads from the query ordered newest first, so the entry it wraps is taken from the most
        /// recent entries whose new status is OnHold.
        /// </summary>
        internal ROIRequestTransactionAudit GetCurrentOnHoldEntry(long requestID)
        {
            var parameters = new object[]
            {
                requestID,
                (long)ROIRequestStatus.OnHold
            };

            var logEntry = _getCurrentOnHoldEntryByRequestAndStatus.Execute<roirequesttxlog>(this.NewDataOperation(), parameters);
            
            return new ROIRequestTransactionAudit(this.Session, logEntry);
        }

        /// <summary>
        /// Newest first, by descending log number.
        /// </summary>
        private static IQuery _getTransactionHistoryByRequest = Select
            .From<roirequesttxlog>()
            .Where.Column(roirequesttxlog.Columns.ROIREQUESTNUM).Equals.Value
            .OrderDescendingBy.Column(roirequesttxlog.Columns.ROIREQTXLOGNUM)
            .EndQuery;

        /// <summary>
        /// BeginScope and EndScope group the OR, so the request filter applies to both status
        /// tests; results are ordered oldest first.
        /// </summary>
        private static IQuery _getTransactionHistoryByRequestAndStatus = Select
            .From<roirequesttxlog>()
            .Where.Column(roirequesttxlog.Columns.ROIREQUESTNUM).Equals.Value
                .And.BeginScope
                .Column(roirequesttxlog.Columns.PRIORSTATUS).Equals.Value
                .Or.Column(roirequesttxlog.Columns.NEWSTATUS).Equals.Value
                .EndScope
            .OrderAscendingBy.Column(roirequesttxlog.Columns.ROIREQTXLOGNUM)
            .EndQuery;

        private static IQuery _getCurrentOnHoldEntryByRequestAndStatus = Select
            .From<roirequesttxlog>()
            .Where.Column(roirequesttxlog.Columns.ROIREQUESTNUM).Equals.Value
            .And.Column(roirequesttxlog.Columns.NEWSTATUS).Equals.Value
            .OrderDescendingBy.Column(roirequesttxlog.Columns.ROIREQTXLOGNUM)
            .EndQuery;
    }
}
