/*
 * Separation adapter for documents outside a scan batch: its storage callbacks and save-failure
 * hook do nothing, and only deletion has an effect. BatchSeparationDataAdapter forwards to it when
 * its batch cannot be loaded.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Model.DocumentSeparation;

namespace Meldanix.Core.Canvas.DocumentSeparation
{
	public class DocumentSeparationDataAdapter : SeparationDataAdapter
	{
		private readonly DocumentOptionalParams _optionalParams;

		public DocumentSeparationDataAdapter(Core.Session session, DocumentOptionalParams optionalParams, bool isSaveAll) : 
			base(session)
		{
			_optionalParams = optionalParams;
			IsSaveAll = isSaveAll;
		}

		public override void OnBeforeDocumentStored(DocumentModel documentModel, Core.PageBasedDocumentEditor documentEditor)
		{
		}

		public override void OnDocumentStored(DocumentModel documentModel, Document document)
		{
		}

		public override void OnDocumentModificationsProcessed(Document document)
		{
		}

		public override void OnAllDocumentsStored(IEnumerable<DocumentModel> documents)
		{
		}

		public override void DeleteDocument(long documentId)
		{
			var doc = DocumentHelper.GetDocument(Session, documentId);
			// Deletion is permanent only when the user holds the PermanentlyDeleteDocuments
			// privilege.
			bool permanent = User.AccessPermissions(Session, ClientPrivilege.PermanentlyDeleteDocuments);
			doc.Delete(permanent);
		}

		public override void OnSaveFailed() { }
	}
}
