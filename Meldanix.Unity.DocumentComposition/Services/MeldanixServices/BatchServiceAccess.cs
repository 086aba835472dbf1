/*
 * Sends document composition batch calls to the UnityDocComp service through the shared service
 * client and turns the replies into API objects. AddBatchRequest maps a ComposeDocumentRequest
 * onto request parameters and executes it. It then builds a ComposeDocumentResponse holding the
 * generated document and, when the reply carries an error, a DocumentCompositionError. The
 * failed-batch methods either deserialize the list of failed entries or pass a caller-built,
 * comma-separated ID string to remove or retry them.
 */
using System;
using System.Xml;
using Meldanix.Types;
using Meldanix.Unity.DocumentComposition.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
    internal class BatchServiceAccess : ServiceAccessBase, IBatchServiceAccess
    {
        internal BatchServiceAccess(Application Application, Meldanix.Unity.UnityServiceClient serviceClient) : base(Application, serviceClient) { }
        ComposeDocumentResponse IBatchServiceAccess.AddBatchRequest(ComposeDocumentRequest composeDocumentRequest)
        {
            Request request = ServiceClient.CreateRequest("UnityDocComp", "Batch\\AddBatchRequest");
            request.AddParameter("templateid", composeDocumentRequest.Template.ID);
            request.AddParameter("synchronous", composeDocumentRequest.Synchronous);
            // OverrideTemplate is derived, not stored: for example, DocumentType set with
            // InheritKeywords null still sends true, and both unset sends false.
            request.AddParameter("overrideTemplate", composeDocumentRequest.OverrideTemplate);
            request.AddParameter("createRevisionIfPossible", composeDocumentRequest.CreateRevisionIfPossible);
            // Optional inputs are added only when present; a null InheritKeywords sends no
            // parameter at all rather than false.
            if (composeDocumentRequest.InheritKeywords.HasValue)
            {
                request.AddParameter("inheritKeywords", composeDocumentRequest.InheritKeywords);
            }
            if (composeDocumentRequest.Document != null)
            {
                request.AddParameter("docID", composeDocumentRequest.Document.ID);
            }
            if (composeDocumentRequest.Object != null)
            {
                request.AddParameter("objectID", composeDocumentRequest.Object.ID);
            }
            // Xml is sent only when non-empty; an empty string passes ComposeDocument's null check
            // as a source but adds no parameter here.
            if (!string.IsNullOrEmpty(composeDocumentRequest.Xml))
            {
                request.AddParameter("xml", composeDocumentRequest.Xml);
            }
            if (composeDocumentRequest.DocumentType != null)
            {
                request.AddParameter("docTypeID", composeDocumentRequest.DocumentType.ID);
            }
            if (composeDocumentRequest.ParentDocument != null)
            {
                request.AddParameter("parentDocument", composeDocumentRequest.ParentDocument.ID);
            }
            Response response = ServiceClient.Execute(request);
            var composeDocumentResponse = new ComposeDocumentResponse(Application);
            Document generatedDocument = null;
            // The generated document and the error are read independently, so a response can carry
            // a document, error information, both or neither.
            if (response.Parameters.Values.ContainsKey("documentInfo"))
            {
                var xmlDocument = response.Parameters.AccessElement("documentInfo") as Element;
                generatedDocument = new DocumentDeserializer(Application).Deserialize(xmlDocument);
            }
            if (response.Parameters.Values.ContainsKey("error"))
            {
                DocumentCompositionError errorObject = null;

                // A matchingRevisions list sets the multiple-parent error type directly and fills
                // MatchingDocuments, and the numeric error type in the reply is not read.
                if (response.Parameters.Values.ContainsKey("matchingRevisions"))
                {
                    DocumentCompositionError documentCompositionError = new DocumentCompositionError(Application) { ErrorType = DocumentCompositionErrorType.MultipleParentDocumentsForRevisionFound };
                    ElementList matchingDocumentXml = response.Parameters.AccessList("matchingRevisions") as ElementList;
                    var documentDeserializer = new DocumentDeserializer(Application);
                    documentCompositionError.MatchingDocuments = documentDeserializer.DeserializeList(matchingDocumentXml);
                    errorObject = documentCompositionError;
                }

                // Otherwise the numeric documentCompositionErrorType is mapped through Utility,
                // where any code other than 1 or 2 becomes Other.
                if (errorObject == null)
                {
                    errorObject = new DocumentCompositionError(Application);
                    long errorType = Convert.ToInt64(response["documentCompositionErrorType"]);
                    errorObject.ErrorType = Utility.ConvertToDocumentCompositionErrorType(errorType);
                }
                // Both branches take their message from the error parameter.
                errorObject.ErrorMessage = Convert.ToString(response["error"]);
                composeDocumentResponse.ErrorInformation = errorObject;
            }
            composeDocumentResponse.Document = generatedDocument;
            return composeDocumentResponse;
        }
        CompositionRequestStatusList IBatchServiceAccess.GetFailedCompositionRequestStatuses(long minimumFailedCount)
        {
            Request request = ServiceClient.CreateRequest("UnityDocComp", "Batch\\GetFailedBatches");
            request.AddParameter("errorCount", minimumFailedCount);
            Response response = ServiceClient.Execute(request);
            // The cast uses as, so a failedBatches value of another type reaches the deserializer
            // as null.
            var list = response.Parameters.AccessList("failedBatches") as ElementList;
            return new CompositionRequestStatusDeserializer(Application).DeserializeList(list);
        }
        void IBatchServiceAccess.RemoveFailedBatches(string failedBatches)
        {
            Request request = ServiceClient.CreateRequest("UnityDocComp", "Batch\\RemoveFailedBatches");
            // failedBatches is the trailing-comma ID string built by DocumentComposition, for
            // example "12,15," for IDs 12 and 15, passed through unchanged.
            request.AddParameter("failedBatches", failedBatches);
            ServiceClient.Execute(request);
        }
        void IBatchServiceAccess.RetryFailedBatches(string failedBatches)
        {
            Request request = ServiceClient.CreateRequest("UnityDocComp", "Batch\\RetryFailedBatches");
            request.AddParameter("failedBatches", failedBatches);
            ServiceClient.Execute(request);
        }
    }
}
