using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Linq;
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
	internal class ReportCaptureErrorDataAccess {
		private readonly Session _session;
		private readonly DatabaseContext _dbContext;

		#region Static Queries		
		/// <summary>
		/// Errors are ordered by error number, so callers get them in ascending ID order.
		/// </summary>
		private static readonly IQuery _getAllErrors = Select
			.From<repcaperror>()
			.OrderAscendingBy.Column(repcaperror.Columns.RCERRORNUM)
			.EndQuery;
		private static readonly IQuery _getErrorsForBatchID = Select
			.From<repcaperror>()
				.Where.Column(repcaperror.Columns.RCBATCHNUM).Equals.Value
			.EndQuery;

		#endregion

		public ReportCaptureErrorDataAccess(Session session) {
			Guard.VerifyArgumentNotNull(session, "session");

			_session = session;
			_dbContext = new DatabaseContext(session.DataSourceName);
		}

		/// <summary>
		/// Inserts the given repcaperror dataobject into the table
		/// </summary>
		/// <param name="repcaperror"></param>
		internal void Insert(repcaperror repcaperror) {
			// The second argument is passed as false on this insert, unlike the other inserts in
			// these classes, which use the default.
			_dbContext.Insert(
				repcaperror, false
			);
		}
		/// <summary>
		/// Obtains all of the error objects in a Report Capture error table.
		/// </summary>
		/// <returns></returns>
		internal ReportCaptureRequestErrorList GetAllRCErrors() {
			return new ReportCaptureRequestErrorList(_dbContext.Execute(_getAllErrors).Select(r =>
				new ReportCaptureError(_session, r.GetDataObject<repcaperror>())
			));
		}

		/// <summary>
		/// Returns the errors recorded for one batch in no set order; an unknown batch gives an
		/// empty list.
		/// </summary>
		internal ReportCaptureRequestErrorList GetErrorsForBatchID(long BatchID) {
			return new ReportCaptureRequestErrorList(_dbContext.Execute(_getErrorsForBatchID, BatchID).Select(r =>
				new ReportCaptureError(_session, r.GetDataObject<repcaperror>())
			));
		}
	}
}
