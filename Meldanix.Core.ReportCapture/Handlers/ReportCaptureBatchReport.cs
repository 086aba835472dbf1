/*
 * Wraps a batch-report row linking a report capture batch number to an item type number, together
 * with the session it was created with. Insert and the static list lookup both go through
 * ReportCaptureBatchReportDataAccess: Insert hands over this whole wrapper, while
 * GetBatchReportList fetches the reports for one batch number.
 */
using Schema = FenteLor;
using Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class ReportCaptureBatchReport
    {
        /// <summary>
        /// Kept so Insert can build its data access on the same session the object came from.
        /// </summary>
        internal Session Session { get; }
        internal Schema.repcapbatchreport BackingItem { get; }

        /// <summary>
        /// Starts from a new empty row, for building a record whose BatchID and ItemTypeNum are set
        /// before Insert is called.
        /// </summary>
        public ReportCaptureBatchReport(Session session) : this(session, new Schema.repcapbatchreport())
        {
        }

        public ReportCaptureBatchReport(Session session, Schema.repcapbatchreport repCapBatchReport)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(repCapBatchReport, "repCapBatchReport");
            this.Session = session;
            this.BackingItem = repCapBatchReport;
        }

        public long BatchID
        {
            get { return BackingItem.rcbatchnum; }
            set { BackingItem.rcbatchnum = value; }
        }

        public long ItemTypeNum
        {
            get { return BackingItem.itemtypenum; }
            set { BackingItem.itemtypenum = value; }
        }

        public void Insert()
        {
            ReportCaptureBatchReportDataAccess rcBatchReportDataAccess = new ReportCaptureBatchReportDataAccess(this.Session);
            rcBatchReportDataAccess.Insert(this);
        }

        public static ReportCaptureBatchReportList GetBatchReportList(Session session, long batchID)
        {
            ReportCaptureBatchReportDataAccess rcBatchReportDataAccess = new ReportCaptureBatchReportDataAccess(session);
            return rcBatchReportDataAccess.GetBatchReportList(batchID);
        }
    }
}
