using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.Canvas;
using Meldanix.Common.Core.Model.DocumentSeparation;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Canvas;
using Meldanix.Core.Canvas.DocumentSeparation;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services;
using Meldanix.Types;
using DocumentProperties = Meldanix.Common.Core.Model.DocumentProperties;

namespace Meldanix.Canvas.Services
{
	/// <summary>
	/// Holds no fields, so no state carries between calls except what the Session and its cache
	/// keep.
	/// </summary>
	[ServiceClass(typeof(CanvasProvider), "Core\\DocumentSeparation")]
	class DocumentSeparationServiceClass : ServiceClassBase
	{
		[ServiceMethod("GetPages")]
		[ServiceParameter("DocID", true)]
		[ServiceParameter("RENDID")]
		[ServiceParameter("REVID")]
		[ServiceParameter("Pages", true, ServiceParameterDirection.Output)]
		protected void GetPages()
		{
			// Absent optional IDs fall back to -1, and that value is passed to the module
			// unchanged.
			long docID = GetRequestProperty("DocID", -1L);
			long revisionId = GetRequestProperty("REVID", -1L);
			long renditionId = GetRequestProperty("RENDID", -1L);

			var docSeparator = new DocumentSeparationModule(Session);
			// The pages model is not kept; only its backing element goes into the response.
			SoaResponse.AddParameter("Pages", docSeparator.GetPages(docID, revisionId, renditionId).BackingElement);
		}

		[ServiceMethod("GetPagesForDocument")]
		[ServiceParameter("DocID", true)]
		[ServiceParameter("RENDID")]
		[ServiceParameter("REVID")]
		[ServiceParameter("Pages", true, ServiceParameterDirection.Output)]
		protected void GetPagesForDocument()
		{
			long docID = GetRequestProperty("DocID", -1L);
            long revisionId = GetRequestProperty("REVID", -1L);
            long renditionId = GetRequestProperty("RENDID", -1L);

			var docSeparator = new DocumentSeparationModule(Session);
			SoaResponse.AddParameter("Pages", docSeparator.GetPages(docID, revisionId, renditionId).BackingElement);

			// The audit entry is written only after the pages were added, so a failure in GetPages
			// leaves no SentToDocumentSeparation record.
			Document doc = Document.FromID(Session, docID);
			var auditEntry = AuditEntry.NewEntry<LogTransactionItem.SentToDocumentSeparation>(Session);
			auditEntry.Document = doc;
			auditEntry.Save();
		}

		[ServiceMethod("SaveDocument")]
		[ServiceParameter("D", true)]
		[ServiceParameter("OP", true)]
		[ServiceParameter("DP", true, ServiceParameterDirection.Output)]
		protected void SaveDocument()
		{
			// The "as" casts give null instead of throwing when a parameter is not an Element.
			var docModel = new DocumentModel(SoaRequest.Parameters.AccessElement("D") as Element);
			var optionalParams = OptionalParams.FromElement(SoaRequest.Parameters.AccessElement("OP") as Element);

            var docSeparator = new DocumentSeparationModule(Session);
            Rendition rendition = docSeparator.SaveDocument(docModel, optionalParams);
            // Turns the saved rendition into document, revision and rendition IDs plus a revision
            // count for the client.
            DocumentProperties docProps = ToDocumentProperties(rendition);

            SoaResponse.AddParameter("DP", docProps.BackingElement);
		}

        [ServiceMethod("SaveDocuments")]
        [ServiceParameter("DS", true)]
        [ServiceParameter("OP", true)]
        [ServiceParameter("DPS", true, ServiceParameterDirection.Output)]
        protected void SaveDocuments()
        {
            // Reads DS through AccessList, while the save-and-finish methods below use
            // GetRequestElementList.
            var docs = new ModelListBase<DocumentModel>(SoaRequest.Parameters.AccessList("DS") as ElementList);
            var optionalParams = OptionalParams.FromElement(SoaRequest.Parameters.AccessElement("OP") as Element);

            var docSeparator = new DocumentSeparationModule(Session);
            RenditionList renditions = docSeparator.SaveDocuments(docs, optionalParams);
            AddSaveDocumentsToResponse(renditions);
        }

        [ServiceMethod("SaveDocumentsAndFinish")]
        [ServiceParameter("DS", true)]
        [ServiceParameter("OP", true)]
        [ServiceParameter("DIDS", true)]
        [ServiceParameter("DPS", true, ServiceParameterDirection.Output)]
        protected void SaveAndFinishDocuments()
        {
            var docs = new ModelListBase<DocumentModel>(GetRequestElementList("DS"));
            var optionalParams = OptionalParams.FromElement(GetRequestElement("OP"));

            // DIDS is a comma-separated ID list with empty entries dropped, so "12,,40" gives [12,
            // 40] and an empty value gives an empty list. A non-numeric entry makes
            // Convert.ToInt64 throw before anything is saved.
            var strIds = GetRequestProperty("DIDS", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Cast<string>();
            var documentIds = new List<long>(strIds.Select(strId => new { strId, id = Convert.ToInt64(strId) }).Select(a => a.id));

            var docSeparator = new DocumentSeparationModule(Session);
            RenditionList renditions = docSeparator.SaveAndFinishDocuments(docs, optionalParams, documentIds);
            AddSaveDocumentsToResponse(renditions);
        }

        [ServiceMethod("BeginSaveDocumentsAndFinish")]
        [ServiceParameter("DS", true)]
        [ServiceParameter("OP", true)]
        [ServiceParameter("DIDS", true)]
        protected void BeginSaveAndFinishDocuments()
        {
            var docs = new ModelListBase<DocumentModel>(GetRequestElementList("DS"));
            var optionalParams = OptionalParams.FromElement(GetRequestElement("OP"));

            var strIds = GetRequestProperty("DIDS", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Cast<string>();
            var documentIds = new List<long>(strIds.Select(strId => new { strId, id = Convert.ToInt64(strId) }).Select(a => a.id));

            var docSeparator = new DocumentSeparationModule(Session);
            // Declares no output parameters and adds nothing to the response; a client reads the
            // save outcome through PollingSaveStatus.
            docSeparator.SaveAndFinishDocumentsWithThread(docs, optionalParams, documentIds);
        }

        [ServiceMethod("PollingSaveStatus")]
        [ServiceParameter("InProgress", true, ServiceParameterDirection.Output)]
        [ServiceParameter("DPS", false, ServiceParameterDirection.Output)]
        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Output)]
        public void PollingSaveStatus()
        {
            object result;
            // No cache entry yet means the save is reported as still running, with neither DPS nor
            // ErrorMessage.
            if (!Session.Cache.TryGetItem(CacheKey.SaveAndFinishError, out result))
            {
                SoaResponse.AddParameter("InProgress", true);
            }
            else
            {
                // The entry is removed before it is interpreted, so the result is delivered once.
                // A later poll finds nothing and reports InProgress true again.
                Session.Cache.RemoveItem(CacheKey.SaveAndFinishError, true);
                SoaResponse.AddParameter("InProgress", false);

                // A RenditionList is the success case and is checked first; an Exception is the
                // failure case.
                var renditions = result as RenditionList;
                if (renditions is object)
                {
                    AddSaveDocumentsToResponse(renditions);
                    return;
                }

                var ex = result as Exception;
                if (ex is object)
                {
                    SoaResponse.AddParameter("ErrorMessage", ex.Message);
                    return;
                }

                // Any other cached value still yields InProgress false, but with no DPS or
                // ErrorMessage, so only this warning records it.
                DiagnosticsLogger.WriteWarning("Encountered unknown Document Separation result '{0}'", result);
            }
        }

        [ServiceMethod("CanSplitDocuments")]
		[ServiceParameter("IDS", true)]
		[ServiceParameter("IDS", true, ServiceParameterDirection.Output)]
		protected void CanSplitDocuments()
		{
			// The response echoes this same list under IDS, so the check's outcome reaches the
			// client only through changes the module makes to these items.
			var idsList = new ModelListBase<DocumentSplitCheck>(SoaRequest.Parameters.AccessList("IDS") as ElementList);

			var docSeparator = new DocumentSeparationModule(Session);
            docSeparator.CanSplitDocuments(idsList);

			SoaResponse.AddParameter("IDS", idsList.GetBackingElementList("items"));
		}

		[ServiceMethod("CheckForDocumentComments")]
		[ServiceParameter("DCC", true)]
		[ServiceParameter("DCC", true, ServiceParameterDirection.Output)]
		protected void CheckForDocumentComments()
		{
			// As with IDS above, the same DCC object is returned, so the module's answer must be
			// written into it.
			var docCommentsCheck = new DocumentCommentsCheck(SoaRequest.Parameters.AccessElement("DCC") as Element);

			var docSeparator = new DocumentSeparationModule(Session);
			docSeparator.DoesDocumentRequireComments(docCommentsCheck);

			SoaResponse.AddParameter("DCC", docCommentsCheck.BackingElement);
		}

		[ServiceMethod("GetCreatableFileTypes")]
		[ServiceParameter("CFTS", true, ServiceParameterDirection.Output)]
		protected void GetCreatableFileTypes()
		{
			var docSeparator = new DocumentSeparationModule(Session);

			ModelListBase<FileTypeModel> fileTypes = docSeparator.GetCreateableFileTypes();

			SoaResponse.AddParameter("CFTS", fileTypes.GetBackingElementList("items"));
		}

		[ServiceMethod("GetDocumentTypeIconId")]
		[ServiceParameter("DTID", true)]
		[ServiceParameter("IID", true, ServiceParameterDirection.Output)]
		protected void GetDocumentTypeIconId()
		{
			// A missing DTID is passed as 0.
			var documentTypeId = GetRequestProperty("DTID", 0L);

			var docSeparator = new DocumentSeparationModule(Session);

			var iconId = docSeparator.GetDocumentTypeIconId(documentTypeId);

			SoaResponse.AddParameter("IID", iconId);
		}

		[ServiceMethod("PrepareForUpload")]
		[ServiceParameter("STS", true)]
		[ServiceParameter("EXT", true)]
		protected void PrepareForUpload()
		{
			string serializedFiles = GetRequestProperty("STS", string.Empty);
            var files = new StreamedFileList();
            // Depends on HttpContext.Current, so this only works inside a web request; the
            // client's headers choose how the STS XML is read.
            var context = SerializationContext.GetClientSerializationContext(System.Web.HttpContext.Current.Request.Headers);
            files.ReadXml(serializedFiles, context);
            
            // EXT is pipe-separated and, unlike DIDS, keeps empty entries: "pdf||tif" gives three
            // items including "", and a missing value gives one empty string.
            var extensions = GetRequestProperty("EXT", string.Empty).Split('|');

            var docSeparator = new DocumentSeparationModule(Session);
            docSeparator.CacheUploadedFiles(files, extensions);
		}

        [ServiceMethod("ValidateRequiredKeywords")]
        [ServiceParameter("D", true)]
        [ServiceParameter("OP", true)]
        [ServiceParameter("AreKeywordsValid", true, ServiceParameterDirection.Output)]
        protected void ValidateRequiredKeywords()
        {
            var doc = new DocumentModel(SoaRequest.Parameters.AccessElement("D") as Element);
            var optionalParams = OptionalParams.FromElement(SoaRequest.Parameters.AccessElement("OP") as Element);

            var docSeparator = new DocumentSeparationModule(Session);
            
            // Only the boolean result is returned; the document itself is not saved here.
            bool areKeywordsValid = docSeparator.ValidateRequiredKeywords(doc, optionalParams);

            SoaResponse.AddParameter("AreKeywordsValid", areKeywordsValid);
        }

		[ServiceMethod("GetDocumentSeparationWindowSize")]
		[ServiceParameter("width", true, ServiceParameterDirection.Output)]
		[ServiceParameter("height", true, ServiceParameterDirection.Output)]
		protected void GetDocumentSeparationWindowSize()
		{
			DocumentSeparationLayoutInfo layout = DocumentSeparationLayoutInfo.GetDocumentSeparationWindowSize(Session);
			// A null layout, meaning nothing stored for this session, is reported as -1 for both
			// dimensions.
			SoaResponse.AddParameter("width", layout?.Width ?? -1);
			SoaResponse.AddParameter("height", layout?.Height ?? -1);
		}

		[ServiceMethod("SetDocumentSeparationWindowSize")]
		[ServiceParameter("width", true)]
		[ServiceParameter("height", true)]
		protected void SetDocumentSeparationWindowSize()
		{
			// Missing values are passed on as -1 rather than rejected.
			long width = GetRequestProperty("width", -1L);
			long height = GetRequestProperty("height", -1L);
			DocumentSeparationLayoutInfo.SetDocumentSeparationWindowSize(Session, width, height);
		}

		[ServiceMethod("GetPageViewerWindowSize")]
		[ServiceParameter("width", true, ServiceParameterDirection.Output)]
		[ServiceParameter("height", true, ServiceParameterDirection.Output)]
		protected void GetPageViewerWindowSize()
		{
			// Same pattern as the document separation window, with -1 standing for a missing
			// layout.
			PageViewerInfo layout = PageViewerInfo.GetPageViewerWindowSize(Session);
			SoaResponse.AddParameter("width", layout?.Width ?? -1);
			SoaResponse.AddParameter("height", layout?.Height ?? -1);
		}

		[ServiceMethod("SetPageViewerWindowSize")]
		[ServiceParameter("width", true)]
		[ServiceParameter("height", true)]
		protected void SetPageViewerWindowSize()
		{
			long width = GetRequestProperty("width", -1L);
			long height = GetRequestProperty("height", -1L);
			PageViewerInfo.SetPageViewerWindowSize(Session, width, height);
		}

        private void AddSaveDocumentsToResponse(IEnumerable<Rendition> renditions)
        {
            // Used by SaveDocuments, SaveAndFinishDocuments and PollingSaveStatus, so all three
            // return the same DPS shape.
            var docProps = new ModelListBase<DocumentProperties>();
            // The adds run inside the bulk-modification scope, which is disposed before the
            // backing list is read below.
            using (docProps.PerformBulkModifications())
            {
                // Output order follows the order of the renditions given.
                foreach (var rendition in renditions)
                {
                    docProps.Add(ToDocumentProperties(rendition));
                }
            }

            SoaResponse.AddParameter("DPS", docProps.GetBackingElementList("items"));
        }

        /// <summary>
        /// Builds the per-rendition result record; RevisionCount is the number of revisions the
        /// document has when the record is built.
        /// </summary>
        private DocumentProperties ToDocumentProperties(Rendition rendition)
        {
            var doc = rendition.Document;
            // The two document-type privilege checks are lifted only while the properties are
            // built. The scope ends when the return leaves the using block, so the override does
            // not outlive this call.
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DocTypeProtectedViewOriginalDoc | DocumentPrivilege.DocTypeViewResourceFiles))
            {
                return new DocumentProperties
                {
                    DocumentId = doc.ID,
                    RevisionCount = doc.Revisions.Count(),
                    RevisionId = rendition.RevisionID,
                    RenditionId = rendition.ID
                };
            }
        }
    }
}
