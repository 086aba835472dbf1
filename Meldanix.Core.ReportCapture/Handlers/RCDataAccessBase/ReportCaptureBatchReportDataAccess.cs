using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase {
	/// <summary>
	/// The data access class used to perform database actions related to requests
	/// for Report Capture.
	/// </summary>
	/// <remarks>
	/// This class is <b>not</b> intended to be used for database transactions
	/// outside the scope of the Report Capture Import Provider. This comment also means that
	/// intentionally EFModel FML is not performed on requests processed in this
	/// class, as FML is already handled in higher level Report Capture objects.
	/// </remarks>
	internal class ReportCaptureBatchReportDataAccess {
		private readonly DatabaseContext _dbContext;
		private readonly Session _session;

		public ReportCaptureBatchReportDataAccess(Session session) {
			Guard.VerifyArgumentNotNull(session, "session");

			_session = session;
			// Each instance opens its own database context on the session's data source, so work
			// done here is not shared with contexts owned by other data access objects.
			_dbContext = new DatabaseContext(session.DataSourceName);
		}

		/// <summary>
		/// Saves a new Report Capture Batch Report to the database
		/// </summary>
		/// <param name="reportCaptureBatchReport"></param>
		internal void Insert(ReportCaptureBatchReport reportCaptureBatchReport) {
			_dbContext.Insert(
				reportCaptureBatchReport.BackingItem
			);
		}
		/// <summary>
		/// Inserts a list of report capture batch reports
		/// </summary>
		/// <param name="repcapbatchreportlist">IEnumerable of repcapbatchreport</param>
		internal void InsertList(IEnumerable<ReportCaptureBatchReport> repcapbatchreportlist) {
			// Rows are inserted one at a time in enumeration order; a failure partway leaves the
			// earlier rows inserted, and an empty sequence inserts nothing.
			foreach (ReportCaptureBatchReport reportCaptureBatchReport in repcapbatchreportlist) {
				_dbContext.Insert(
					reportCaptureBatchReport.BackingItem
				);
			}
		}
		/// <summary>
		/// Returns every batch report whose batch number matches; an unknown batch yields an empty
		/// list rather than null.
		/// </summary>
		internal ReportCaptureBatchReportList GetBatchReportList(long batchID) {
			return new ReportCaptureBatchReportList(_dbContext.Execute(_getBatchReport, batchID).Select(r =>
				new ReportCaptureBatchReport(_session, r.GetDataObject<repcapbatchreport>())
			));
		}
		#region Static Queries

		private static readonly IQuery _getBatchReport = Select
			.From<repcapbatchreport>()
				.Where.Column(repcapbatchreport.Columns.RCBATCHNUM).Equals.Value
			.EndQuery;

		#endregion

	}
}
