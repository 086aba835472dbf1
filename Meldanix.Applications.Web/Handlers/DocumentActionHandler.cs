/*
 * Dispatches document operations by the posted action field: deleting documents, removing them
 * from an envelope, running a correction and saving a file encoding. Each branch reads its own
 * form fields, converts the IDs to long and passes them to the shared DocumentService. Every
 * branch except SaveEncoding writes the service result to the response.
 */
using System;
using System.Linq;
using System.Web;
using Meldanix.Applications.Web.ApiServices;


namespace Meldanix.Applications.Web.Handlers
{
    class DocumentActionHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// Resolved from the singleton on every access, so the handler keeps no service state of
        /// its own.
        /// </summary>
        private DocumentService service { get { return DocumentService.Instance; } } 

        void DeleteDocuments(HttpContext context)
        {
            var documentIDs = context.Request.Form["documentIds"];
            // Convert.ToBoolean gives false for a missing field but throws on any text other than
            // true or false.
            var isOverrideDocRetention = Convert.ToBoolean(context.Request.Form["overrideDocRetention"]);
            var Results = service.Delete(documentIDs, isOverrideDocRetention);
            // Results are joined with the literal "|-|-|" separator, so a client must split the
            // response on that token.
            context.Response.Write(String.Join("|-|-|", Results));
            return;
        }

        void DeleteDocumentsFromEnvelope(HttpContext context)
        {
            var documentIDs = context.Request.Form["documentIDs"];
            var envelopeId = Convert.ToInt64(context.Request.Form["envelopeID"]);
            var result = service.DeleteFromEnvelope(documentIDs, envelopeId);
            context.Response.Write(result);
            return; 
        }

        void ExecuteDocumentCorrection(HttpContext context)
        {
            long docId = Convert.ToInt64(context.Request.Form["docid"]);
            long lifeCycleId = Convert.ToInt64(context.Request.Form["lifecycleId"]);
            context.Response.Write(service.ExecuteDocumentCorrection(docId, lifeCycleId));
            return;
        }

        private void SaveEncoding(HttpContext context)
        {
            var req = context.Request;
            long documentId = Convert.ToInt64(req.Form["documentId"]);
            long revisionId = Convert.ToInt64(req.Form["revisionId"]);
            long fileTypeId = Convert.ToInt64(req.Form["fileTypeId"]);
            // A missing or empty encoding is saved as 0 instead of making Convert.ToInt64 throw on
            // an empty string.
            long encodingVal = StringUtils.IsNotNullOrEmpty(req.Form["encoding"]) ? Convert.ToInt64(req.Form["encoding"]) : 0;

            service.SaveEncoding(documentId, revisionId, fileTypeId, encodingVal);
        }
        
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            var action = Convert.ToString(context.Request.Form["action"]);
            // An unrecognised action matches no case, and the response is left empty.
            switch (action)
            {
                case "DeleteDocuments":
                    DeleteDocuments(context);
                    break;
                case "DeleteDocumentsFromEnvelope":
                    DeleteDocumentsFromEnvelope(context);
                    break;
                case "Correction":
                    ExecuteDocumentCorrection(context);
                    break;
                case "SaveEncoding":
                    SaveEncoding(context);
                    break;
            }
        }

    }

}
