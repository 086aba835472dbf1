using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core.ReportCapture;
using System.Collections.Concurrent;
using Guard = Meldanix.Common.Guard;
using ReportCaptureDocumentInfo = Meldanix.Core.EventManager.ReportCaptureEventProperties.ReportCaptureDocumentInfo;

namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase {
	/// <summary>
	/// The data access class used to perform database actions related to Report Capture Documents.
	/// </summary>
	/// <remarks>
	/// This class is <b>not</b> intended to be used for database transactions
	/// outside the scope of the Report Capture Import Provider. This comment also means that
	/// intentionally EFModel FML is not performed on requests processed in this
	/// class, as FML is already handled in higher level Report Capture objects.
	/// </remarks>
	internal class ReportCaptureDocumentDataAccess {
		private readonly Session _session;
		private readonly DatabaseContext _dbContext;
		#region Static Queries

		private static readonly IQuery _getDocumentsForRequestID = Select
			.From<repcapdocument>()
				.Where.Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Only documents that already have an item number above zero count as loaded, so rows with
		/// a zero or null item number are left out.
		/// </summary>
		private static readonly IQuery _getLoadedDocumentsForRequestID = Select
			.From<repcapdocument>()
				.Where.Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Value
				.And.Column(repcapdocument.Columns.ITEMNUM).GreaterThan.ConstantValue(0)
			.EndQuery;

		private static readonly IQuery _getDocumentsForRequestIDandStatus = Select
			.From<repcapdocument>()
				.Where.Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Value
					.And.Column(repcapdocument.Columns.STATUS).Equals.Value
				.EndQuery;

		/// <summary>
		/// Unlike the request-and-status query above, this one also skips documents flagged as
		/// deleted.
		/// </summary>
		private static readonly IQuery _getDocumentsForRequestAndStatus = Select
			.From<repcapdocument>()
				.Where.Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Value
					.And.Column(repcapdocument.Columns.RCDELETED).Equals.ConstantValue(0)
					.And.Column(repcapdocument.Columns.STATUS).Equals.Value
			.EndQuery;

		private static readonly IQuery _getDocumentForDocumentID = Select
			.From<repcapdocument>()
				.Where.Column(repcapdocument.Columns.RCDOCUMENTNUM).Equals.Value
			.EndQuery;

		private static readonly IQuery _getDocumentForRequestSequence = Select
			.From<repcapdocument>()
				.Where.Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Value
				.And.Column(repcapdocument.Columns.SEQNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Each nullable column is returned as -1 when null, so callers can build document info
		/// without null checks and must treat -1 as "not set".
		/// </summary>
		private static readonly IQuery _getDocumentInfoForBatch = Select
			.Columns(
				DatabaseColumn.Create(repcapdocument.Columns.RCDOCUMENTNUM,
					Case.When
						.Column(repcapdocument.Columns.RCDOCUMENTNUM).Is.Null.Then.ConstantValue(-1)
						.Else.Column(repcapdocument.Columns.RCDOCUMENTNUM)
						.End
				),
				DatabaseColumn.Create(repcapdocument.Columns.ITEMNUM,
					Case.When
						.Column(repcapdocument.Columns.ITEMNUM).Is.Null.Then.ConstantValue(-1)
						.Else.Column(repcapdocument.Columns.ITEMNUM)
						.End
				),
				DatabaseColumn.Create(repcapdocument.Columns.ITEMREVISIONNUM,
					Case.When
						.Column(repcapdocument.Columns.ITEMREVISIONNUM).Is.Null.Then.ConstantValue(-1)
						.Else.Column(repcapdocument.Columns.ITEMREVISIONNUM)
						.End
				),
				DatabaseColumn.Create(repcapdocument.Columns.FILETYPENUM,
					Case.When
						.Column(repcapdocument.Columns.FILETYPENUM).Is.Null.Then.ConstantValue(-1)
						.Else.Column(repcapdocument.Columns.FILETYPENUM)
						.End
				)
			)
				.From<repcapdocument>()
					.InnerJoin<repcaprequest>()
						.On.Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Column(repcaprequest.Columns.RCREQUESTNUM)
				.Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value
			.EndQuery;

		private static readonly IQuery _captureAuditRow = Select
		.From<repcapdocument>()
			.Where.Column(repcapdocument.Columns.RCDOCUMENTNUM).Equals.Value
			.EndQuery;
		#endregion
		public ReportCaptureDocumentDataAccess(Session session) {
			Guard.VerifyArgumentNotNull(session, "session");

			_session = session;
			_dbContext = new DatabaseContext(session.DataSourceName);
		}

		/// <summary>
		/// Get the document number, item number, revision number and file type for documents with the specified batch ID
		/// </summary>
		/// <param name="batchID"></param>
		/// <returns></returns>
		internal List<ReportCaptureDocumentInfo> GetDocumentsForBatchID(long batchID) {
			// The inner join limits results to documents whose request belongs to the given batch;
			// documents with no matching request are never returned.
			IEnumerable<AggregateDataObject> docsInfo = _dbContext.Execute(_getDocumentInfoForBatch, batchID);
			List<ReportCaptureDocumentInfo> elist = new List<ReportCaptureDocumentInfo>();
			foreach (var doc in docsInfo) {
				repcapdocument rr = doc.GetDataObject<repcapdocument>();
				ReportCaptureDocumentInfo docinfo = new ReportCaptureDocumentInfo(rr.rcdocumentnum, rr.itemnum, rr.itemrevisionnum, rr.filetypenum);
				elist.Add(docinfo);
			}
			return elist;
		}
		/// <summary>
		/// Gets the documents associated with the given Report Capture Request.
		/// </summary>
		/// <param name="requestID">The Request ID.</param>
		/// <returns>A ReportCaptureDocumentList representing the Documents for the Request.</returns>
		internal ReportCaptureDocumentList GetDocumentsForRequestID(long requestID) {
			return new ReportCaptureDocumentList(_dbContext.Execute(_getDocumentsForRequestID, requestID).Select(r =>
				new ReportCaptureDocument(_session, r.GetDataObject<repcapdocument>())
			));
		}
		/// <summary>
		/// Gets the loaded documents associated with the given Report Capture Request.
		/// </summary>
		/// <param name="requestID">The Request ID.</param>
		/// <returns>A ReportCaptureDocumentList representing the loaded Documents for the Request.</returns>
		internal ReportCaptureDocumentList GetLoadedDocumentsForRequestID(long requestID) {
			return new ReportCaptureDocumentList(_dbContext.Execute(_getLoadedDocumentsForRequestID, requestID).Select(r =>
				new ReportCaptureDocument(_session, r.GetDataObject<repcapdocument>())
			));
		}
		/// <summary>
		/// Gets the documents associated with the given Report Capture Request and document status.
		/// </summary>
		/// <param name="requestID">The Request ID.</param>
		/// <returns>A ReportCaptureDocumentList representing the Documents for the Request.</returns>
		internal ReportCaptureDocumentList GetDocumentsForRequestIDandStatus(long requestID, ReportCaptureDocumentStatus status) {
			// The status enum is passed as it stands here, while GetDocuments casts it to long
			// first.
			return new ReportCaptureDocumentList(_dbContext.Execute(_getDocumentsForRequestIDandStatus, requestID, status).Select(r =>
				new ReportCaptureDocument(_session, r.GetDataObject<repcapdocument>())
			));
		}
		/// <summary>
		/// Checks if the given DocumentID exists in the RepCapDocument table.
		/// </summary>
		/// <param name="documentID">The Document ID to check.</param>
		/// <returns>bool indicating if the document exists</returns>
		internal bool DocumentIDExists(long documentID) {
			// Any count above zero means the document exists; duplicates on the document number
			// are not reported.
			return _dbContext.ExecuteCount(_getDocumentForDocumentID, documentID) > 0;
		}
		/// <summary>
		/// Gets the Report Capture Document for the given Report Capture Document ID.
		/// </summary>
		/// <param name="documentID">The Report Capture Document ID.</param>
		/// <returns>The ReportCaptureDocument for the ID or null if the document
		/// cannot be found.</returns>
		internal ReportCaptureDocument GetDocument(long documentID) {
			// Only the first matching row is used; if none is found the method returns null
			// instead of an empty document.
			repcapdocument doc =
				_dbContext.Execute(_getDocumentForDocumentID, documentID)
					.FirstOrDefault()?.GetDataObject<repcapdocument>();

			if (doc != null)
				return new ReportCaptureDocument(_session, doc);

			return null;
		}
		/// <summary>
		/// Gets document on request ID and sequence
		/// </summary>
		/// <param name="requestID">The Report Capture Request ID.</param>
		/// <param name="sequence">sequence number of the document within the request</param>
		/// <returns>The ReportCaptureDocument for the ID or null if the document
		/// cannot be found.</returns>
		internal ReportCaptureDocument GetDocument(long requestID, long sequence) {
			repcapdocument doc =
				_dbContext.Execute(_getDocumentForRequestSequence, requestID, sequence)
					.FirstOrDefault()?.GetDataObject<repcapdocument>();

			if (doc != null)
				return new ReportCaptureDocument(_session, doc);

			return null;
		}
		/// <summary>
		/// Gets the Report Capture Documents based on Request Number and Status
		/// </summary>
		/// <param name="requestID">The Report Capture Request ID.</param>
		/// <param name="status">The corresponding report capture document status.</param>
		/// <returns>The ReportCaptureDocumentList for the corresponding status</returns>
		internal ReportCaptureDocumentList GetDocuments(long requestID, ReportCaptureDocumentStatus status) {
			// Deleted documents are excluded by the query, so a document marked deleted through
			// Delete no longer appears here.
			return new ReportCaptureDocumentList(_dbContext.Execute(
				_getDocumentsForRequestAndStatus,
				requestID, (long) status
			).Select(r => new ReportCaptureDocument(_session, r.GetDataObject<repcapdocument>())));
		}

		/// <summary>
		/// Saves the Report Capture Document to the Database.
		/// </summary>
		/// <param name="doc">The document to save.</param>
		/// <returns>Boolean indicating success.</returns>
		public bool Save(ReportCaptureDocument doc) {
			bool re = false;

			if (doc.IsDirty || doc.IsNew) {
				// IsNew is captured before stamping and inserting, because the insert or the stamp
				// may change it and the audit and dirty-column steps below depend on the original
				// value.
				bool isNew = doc.IsNew;

				// Stamping must come before the write so the modified-by, modified date and reset
				// reason and action are saved in the same row.
				StampDocument(doc);

				if (isNew) {
					re = _dbContext.Insert(doc.BackingItem);
				} else {
					// An update counts as success only when at least one row changed, so a missing
					// row makes Save return false and skips the audit row.
					re = _dbContext.Update(doc.BackingItem) > 0;
				}

				if (re) {
					// The audit row is read back from the database after the write, so it records
					// the stored values rather than the in-memory object.
					CaptureAuditRow(doc.DocumentID);
					// Dirty columns are cleared only for new documents; after an update they are
					// left as they were.
					if (isNew) {
						doc.ClearDirtyColumns();
					}
				}

			}

			return re;
		}
		/// <summary>
		/// Marks the given Report Capture Document as Deleted in the
		/// database.
		/// </summary>
		/// <param name="doc">The document to perform the Delete operation on.</param>
		/// <returns>Boolean indicating success.</returns>
		public bool Delete(ReportCaptureDocument doc) {
			// Deletion is a soft delete: the row stays and only the deleted flag is set, then
			// written through the document's own Save.
			doc.Deleted = true;
			StampDocument(doc);
			doc.Save();

			// Always returns true; the outcome of the save is not checked.
			return true;
		}
		/// <summary>
		/// Updates the auditing columns on the document..
		/// </summary>
		/// <param name="doc">The doc to perform the stamp..</param>
		private void StampDocument(ReportCaptureDocument doc) {
			// A document with no dirty columns is left unstamped, so its last-modified values stay
			// as they were.
			if (doc.IsDirty) {
				string[] changedList = doc.GetDirtyColumns();

				//Update the changed on and by
				doc.LastModifiedBy = _session.User.ID;
				// Local time is used for the change date, not UTC.
				DateTime changeDate = DateTime.Now;
				doc.LastModified = changeDate;

				// Cannot have new that is older than this
				if (doc.IsNew && doc.Created < new DateTime(1965, 1, 1)) {
					doc.Created = changeDate;
				}

				//If the doc is not new and the change reason has not been changed, clear it
				if (doc.IsNew == false && changedList.Contains<string>(repcapdocument.Columns.CHANGEREASON) == false) {
					doc.Reason = string.Empty;
				}

				// The action is reset to None when the user action column was not changed in this
				// edit; the column name is taken from the batch table's column constants.
				if (doc.IsNew == false && changedList.Contains<string>(repcapbatch.Columns.USERACTIONID) == false) {
					doc.Action = ReportCaptureAction.None;
				}
			}
		}

		/// <summary>
		/// Creates and inserts a new row into repcapdocumentaudit.
		/// </summary>
		/// <param name="documentID">Document Id of the row to retrieve.</param>
		private void CaptureAuditRow(long documentID) {

			// If the document row cannot be read back, no audit row is written and no error is
			// raised.
			repcapdocument docToCopy = _dbContext.Execute(_captureAuditRow, documentID).FirstOrDefault()?.GetDataObject<repcapdocument>();

			if (docToCopy != null) {
				repcapdocumentaudit auditrow = new repcapdocumentaudit() {
					availabilityid = docToCopy.availabilityid,
					changereason = docToCopy.changereason,
					createdusernum = docToCopy.createdusernum,
					datecreated = docToCopy.datecreated,
					filetypenum = docToCopy.filetypenum,
					itemnum = docToCopy.itemnum,
					itemrevisionnum = docToCopy.itemrevisionnum,
					lastmodified = docToCopy.lastmodified,
					lastmodifiedusernum = docToCopy.lastmodifiedusernum,
					processnum = docToCopy.processnum,
					rcdeleted = docToCopy.rcdeleted,
					rcdocumentnum = docToCopy.rcdocumentnum,
					rcextdoctype = docToCopy.rcextdoctype,
					rcfilepath = docToCopy.rcfilepath,
					rcrequestnum = docToCopy.rcrequestnum,
					seqnum = docToCopy.seqnum,
					status = docToCopy.status,
					useractionid = docToCopy.useractionid,
				};

				_dbContext.Insert(auditrow);
			}
		}
	}
}
