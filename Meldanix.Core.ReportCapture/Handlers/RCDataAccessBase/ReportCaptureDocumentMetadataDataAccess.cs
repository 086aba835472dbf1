using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase {
	/// <summary>
	/// The data access class used to perform database actions related to
	/// Report Capture Document Metadata.
	/// </summary>
	/// <remarks>
	/// This class is <b>not</b> intended to be used for database transactions
	/// outside the scope of the Report Capture Import Provider. This comment also means that
	/// intentionally EFModel FML is not performed on requests processed in this
	/// class, as FML is already handled in higher level Report Capture objects.
	/// </remarks>
	internal class ReportCaptureDocumentMetadataDataAccess {
		private readonly Session _session;
		private readonly DatabaseContext _dbContext;
		#region Static Queries

		private static readonly IQuery _getDocumentMetadataforDocumentID = Select
			.From<repcapdocmetadata>()
				.Where.Column(repcapdocmetadata.Columns.RCDOCUMENTNUM).Equals.Value
			.EndQuery;
		private static readonly IQuery _getDocumentMetadata = Select
			.From<repcapdocmetadata>()
				.Where.Column(repcapdocmetadata.Columns.RCMETADATANUM).Equals.Value
			.EndQuery;

		#endregion
		public ReportCaptureDocumentMetadataDataAccess(Session session) {
			Guard.VerifyArgumentNotNull(session, "session");

			_session = session;
			// Opens a separate database context on the session's data source for this object's
			// reads and writes.
			_dbContext = new DatabaseContext(session.DataSourceName);
		}

		/// <summary>
		/// Saves a new or existing Report Capture Document Metadata to the database
		/// </summary>
		/// <param name="docMetadata"></param>
		internal bool Save(ReportCaptureDocumentMetadata docMetadata) {
			// Existing metadata is updated and reports success only if a row changed; new metadata
			// is inserted and returns the insert's result.
			if (docMetadata.IsNew == false) {
				return _dbContext.Update(docMetadata.BackingItem) > 0;
			} else {
				return _dbContext.Insert(docMetadata.BackingItem);
			}
		}

		/// <summary>
		/// Gets all the document metadata for the given Report Capture document ID
		/// </summary>
		/// <param name="DocumentID"></param>
		/// <returns></returns>
		internal ReportCaptureDocumentMetadataList GetDocumentMetadataForDocumentID(long DocumentID) {
			// Returns all metadata rows for the document; a document with none gives an empty
			// list.
			return new ReportCaptureDocumentMetadataList(_dbContext.Execute(_getDocumentMetadataforDocumentID, DocumentID).Select(r =>
				new ReportCaptureDocumentMetadata(_session, r.GetDataObject<repcapdocmetadata>())
			));
		}
		/// <summary>
		/// Gets a speific document metadata for the given document metadata ID
		/// </summary>
		/// <param name="documentMetadataID"></param>
		/// <returns></returns>
		internal ReportCaptureDocumentMetadata GetDocumentMetadata(long documentMetadataID) {
			// When no row matches, a blank metadata object is returned instead of null, so callers
			// cannot tell a missing ID from an empty record by null check.
			repcapdocmetadata docMetadata =
				_dbContext.Execute(_getDocumentMetadata, documentMetadataID)
					.FirstOrDefault()?.GetDataObject<repcapdocmetadata>()
				?? new repcapdocmetadata();
			return new ReportCaptureDocumentMetadata(_session, docMetadata);
		}
	}
}
