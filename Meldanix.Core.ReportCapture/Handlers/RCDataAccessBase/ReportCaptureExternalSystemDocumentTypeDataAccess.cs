using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase {
	/// <summary>
	/// The data access class used to perform database actions related Report Capture External System Document Type.
	/// </summary>
	/// <remarks>
	/// This class is <b>not</b> intended to be used for database transactions
	/// outside the scope of the Report Capture Import Provider. This comment also means that
	/// intentionally EFModel FML is not performed on requests processed in this
	/// class, as FML is already handled in higher level Report Capture objects.
	/// </remarks>
	internal class ReportCaptureExternalSystemDocumentTypeDataAccess {
		private readonly Session _session;
		private readonly DatabaseContext _dbContext;
		#region Static Queries

		private static readonly IQuery _getExternalDocumentTypeForOnBaseDocumentTypes = Select
			.From<doctypexextsystem>()
				.Where.Column(doctypexextsystem.Columns.ITEMTYPENUM).In.Values
			.EndQuery;

		private static readonly IQuery _getExternalDocumentTypeForExternalSystem = Select
			.From<doctypexextsystem>()
				.Where.Column(doctypexextsystem.Columns.EXTSYSTEMNUM).Equals.Value
			.EndQuery;

		private static readonly IQuery _getExternalDocumentTypes = Select
			.From<doctypexextsystem>()
			.EndQuery;

		private static readonly IQuery _getExternalDocumentTypeForOnBaseDocumentTypesAndExternalSystem = Select
			.From<doctypexextsystem>()
				.Where.Column(doctypexextsystem.Columns.EXTSYSTEMNUM).Equals.Value
				.And.Column(doctypexextsystem.Columns.ITEMTYPENUM).In.Values
			.EndQuery;

		#endregion
		public ReportCaptureExternalSystemDocumentTypeDataAccess(Session session) {
			Guard.VerifyArgumentNotNull(session, "session");

			_session = session;
			_dbContext = new DatabaseContext(session.DataSourceName);
		}

		/// <summary>
		/// Gets the external document types on ONBase Document Type ID
		/// based on Integration builder document conversion settings
		/// </summary>
		/// <param name="docTypeIDs">The ONBase Document Type IDs.</param>
		/// <returns>A list of ReportCaptureExternalSystemDocumentType.</returns>
		internal ReportCaptureExternalSystemDocumentTypeList GetExternalDocumentTypeForOnBaseDocumentTypes(IEnumerable<long> docTypeIDs) {
			ReportCaptureExternalSystemDocumentTypeList docList = new ReportCaptureExternalSystemDocumentTypeList();
			// The IDs are split into slices so each IN clause stays bounded; one query runs per
			// slice and the results are appended in slice order, and an empty ID list runs no
			// query.
			foreach (InClauseList sliceIDs in docTypeIDs.Slice().AsInClauseList()) {
				IEnumerable<AggregateDataObject> batchDocList = _dbContext.Execute(
						_getExternalDocumentTypeForOnBaseDocumentTypes,
						sliceIDs
					);
				docList.AddRange(
					batchDocList.Select(r => new ReportCaptureExternalSystemDocumentType(_session, r.GetDataObject<doctypexextsystem>()))
				);
			}
			return docList;
		}
		/// <summary>
		/// Gets the external document types based on specified external system
		/// </summary>
		/// <param name="externalSystem">The external system, or null for all external systems.</param>
		/// <returns>A list of ReportCaptureExternalSystemDocumentType.</returns>
		internal ReportCaptureExternalSystemDocumentTypeList GetExternalDocumentTypeForExternalSystem(ExternalSystem externalSystem) {
			ReportCaptureExternalSystemDocumentTypeList docList = new ReportCaptureExternalSystemDocumentTypeList();
			// A null external system means no filter, so every mapping row is returned.
			if (externalSystem is null) {
				IEnumerable<AggregateDataObject> batchDocList = _dbContext.Execute(
						_getExternalDocumentTypes
					);
				docList.AddRange(
					batchDocList.Select(r => new ReportCaptureExternalSystemDocumentType(_session, r.GetDataObject<doctypexextsystem>()))
				);
			} else {
				IEnumerable<AggregateDataObject> batchDocList = _dbContext.Execute(
					_getExternalDocumentTypeForExternalSystem,
					externalSystem.ID
				);
				docList.AddRange(
					batchDocList.Select(r => new ReportCaptureExternalSystemDocumentType(_session, r.GetDataObject<doctypexextsystem>()))
				);
			}
			return docList;
		}
		/// <summary>
		/// Gets the external document types based on ONBase Document Type IDs and External System
		/// </summary>
		/// <returns>A list of ReportCaptureExternalSystemDocumentType.</returns>
		internal ReportCaptureExternalSystemDocumentTypeList GetExternalDocumentType(IEnumerable<long> docTypeIDs, ExternalSystem externalSystem) {
			ReportCaptureExternalSystemDocumentTypeList docList = new ReportCaptureExternalSystemDocumentTypeList();
			// Same slicing as above; each slice is also filtered by the external system, and rows
			// are added to one list across slices.
			foreach (InClauseList sliceIDs in docTypeIDs.Slice().AsInClauseList()) {
				IEnumerable<AggregateDataObject> batchDocList = _dbContext.Execute(
						_getExternalDocumentTypeForOnBaseDocumentTypesAndExternalSystem,
						externalSystem.ID,
						sliceIDs
					);
				docList.AddRange(
					batchDocList.Select(r => new ReportCaptureExternalSystemDocumentType(_session, r.GetDataObject<doctypexextsystem>()))
				);
			}
			return docList;
		}
	}
}
