/*
 * Adapts the core document service to the responsive apps document interface. GetByIdAsync parses
 * the ID as a 64-bit integer and fetches the document synchronously. It returns a completed task
 * holding a DocumentModel with the ID and name. Any exception is logged and yields a null result,
 * as does a missing document, so callers see null in both cases.
 */
using Meldanix.Logging;
using Meldanix.ResponsiveApps.Services.Exceptions;
using Meldanix.ResponsiveApps.Services.Models;
using Meldanix.ResponsiveApps.Services.Services;
using System;
using System.Threading.Tasks;

namespace Meldanix.ResponsiveApps.Services.Core.Services
{
    internal class DocumentService : Meldanix.ResponsiveApps.Services.Services.IDocumentService
    {
        private static readonly ContextualTraceLogWriter Logger = new ContextualTraceLogWriter(category: "AppServerOwinPipeline", context: nameof(DocumentService));
        
        private readonly Meldanix.IDocumentService _documentService;

        public DocumentService(Meldanix.IDocumentService documentService)
        {
            if (documentService == null) throw new ArgumentNullException(nameof(documentService));

            _documentService = documentService;
        }
        
        public Task<DocumentModel> GetByIdAsync(string documentId)
        {
            Logger.WriteInfo("Getting document " + documentId);
            
            Meldanix.IDocument doc = null;
            try
            {
                // Int64.Parse throws on null, empty, non-numeric or out-of-range text such as
                // "12a"; the catch below turns that into a null result.
                doc = _documentService.GetDocument(Int64.Parse(documentId));
            }
            catch (Exception ex)
            {
                Logger.WriteError("Error getting document " + documentId + ": " + ex.Message);
                return Task.FromResult<DocumentModel>(null);
            }
            
            if (doc == null)
            {
                Logger.WriteDebug("No document " + documentId);
                return Task.FromResult<DocumentModel>(null);
            }

            // Id is the string form of the stored ID, so a request for "007" can come back with Id
            // "7".
            var documentModel = new DocumentModel()
            {
                Id = doc.ID.ToString(),
                Name = doc.Name,
            };

            Logger.WriteDebug("Found document " + documentId);

            return Task.FromResult(documentModel);
        }
    }
}
