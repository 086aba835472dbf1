using System;
using System.Collections.Generic;
using System.Text;
namespace Meldanix.Unity.DocumentComposition
{
    /// <summary>
    /// An object representative of the DocumentComposition objects within the system.
    /// </summary>
    public sealed class DocumentComposition : UnityObject
    {
        private CategoryListImplementation _categoryList;
        /// <summary>
        /// Gets configured <see cref="Category"/> objects.
        /// </summary>
        public CategoryList Categories
        {
            // Created once and reused. The category data itself stays in the application cache.
            get { return _categoryList ?? (_categoryList = new CategoryListImplementation(Application)); }
        }
        internal DocumentComposition(Application application)
            : base(application)
        {
        }
        /// <summary>
        /// Executes the Document Composition Template provided in the compose document request.
        /// </summary>
        /// <param name="composeDocumentRequest">
        /// The <see cref="ComposeDocumentRequest" /> with <see cref="DocumentTemplate"/> to execute. <para>Only one execution of compose document request is permitted within <see cref="ComposeDocumentRequest"/> as a time. If you
        /// would like to execute more than one,you will have to create another instance of <see cref="ComposeDocumentRequest" /> and call this method again with the newly created composition request. 
        /// </para></param>
        /// <returns>Returns a collection of the objects that were returned from the request.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="composeDocumentRequest" />
        /// does not have <see cref="ComposeDocumentRequest.Document" />,<see cref="ComposeDocumentRequest.Object" />,
        /// or <see cref="ComposeDocumentRequest.Xml" /> set for the source.</exception>
        public ComposeDocumentResponse ComposeDocument(ComposeDocumentRequest composeDocumentRequest)
        {
            // The request must name at least one source, either Document, Object or Xml, and
            // InheritKeywords needs a DocumentType. The call goes straight to the batch service.
            if (composeDocumentRequest == null)
            {
                throw ArgumentExceptions.ObjectNull("composeDocumentRequest");
            }
            // Only null counts as unset. An empty Xml passes this check.
            if (composeDocumentRequest.Document == null
                && composeDocumentRequest.Object == null
                && composeDocumentRequest.Xml == null)
            {
                throw new ArgumentNullException("composeDocumentRequest", "At least Document, Object, or Xml property must be set on composeDocumentRequest.");
            }
            // Supplying DocumentType without InheritKeywords is allowed, and it still sets
            // OverrideTemplate.
            if (composeDocumentRequest.InheritKeywords.HasValue && composeDocumentRequest.DocumentType == null)
            {
                throw new ArgumentNullException("composeDocumentRequest", "DocumentType property must be set when InheritKeyword is set.");
            }
            return Application.CoreContext.DocumentCompositionServiceAccess.BatchServiceAccess.AddBatchRequest(composeDocumentRequest);
        }
        /// <summary>
        /// Creates the prequisite objects for Document Composition and defaults the following properties: <see cref="DocumentTemplate" />.
        /// </summary>
        /// <param name="template">A <see cref="DocumentTemplate" /> representing the Document Composition Template that will be executed.</param>
        /// <returns>A <see cref="ComposeDocumentRequest" /> for the specified template.</returns>
        public ComposeDocumentRequest CreateComposeDocumentRequest(DocumentTemplate template)
        {
            if (template == null)
            {
                throw ArgumentExceptions.ObjectNull("template");
            }
            return new ComposeDocumentRequest(Application, template);
        }


        /// <summary>
        /// Gets the <see cref="DocumentTemplate"/> by its unique identifier.
        /// </summary>
        /// <param name="documentTemplateID">The ID for the <see cref="DocumentTemplate"/> that you want to retrieve.</param>
        /// <returns>An existing <see cref="DocumentTemplate"/> for this ID or <c>null</c> if it does not exist.</returns>
        public DocumentTemplate GetDocumentTemplateByID(long documentTemplateID)
        {
            // A null name makes the service match on ID only.
            return Application.CoreContext.DocumentCompositionServiceAccess.ConfigServiceAccess.GetTemplate(
                documentTemplateID, null);
        }
        /// <summary>
        /// Gets the <see cref="DocumentTemplate"/> by its name.
        /// </summary>
        /// <param name="documentTemplateName">The name of the <see cref="DocumentTemplate"/> that you want to retrieve.</param>
        /// <returns>An existing <see cref="DocumentTemplate"/> for this name or <c>null</c> if it does not exist.</returns>
        public DocumentTemplate GetDocumentTemplateByName(string documentTemplateName)
        {
            // An ID of -1 makes the lookup go by name.
            return Application.CoreContext.DocumentCompositionServiceAccess.ConfigServiceAccess.GetTemplate(
                -1, documentTemplateName);
        }



        /// <summary>
        /// Gets the failed composition request status entries.
        /// </summary>
        /// <param name="minimumFailedCount"><c>long</c> specifying the minimum number of times a composition request has to error before surfacing in the list. <para>Must be at least 1, otherwise <see cref="ArgumentException"/> is thrown.</para></param>
        /// <returns>List of failed composition requests matching the minimum error count threshold.</returns>
        public CompositionRequestStatusList GetFailedCompositionRequestStatuses(long minimumFailedCount)
        {
            // Thresholds below 1 are rejected. With 1, every failed request is returned.
            if (minimumFailedCount < 1)
            {
                throw ArgumentExceptions.Custom("minimumFailedCount",
                                                    "Please provide an error threshold of at least 1.");
            }
            return
                Application.CoreContext.DocumentCompositionServiceAccess.BatchServiceAccess.
                    GetFailedCompositionRequestStatuses(minimumFailedCount);
        }
        /// <summary>
        /// Removes the composition request status entries from the database.
        /// </summary>
        /// <param name="failedRequests">The list of <see cref="CompositionRequestStatus" /> to remove.</param>
        public void Remove(IEnumerable<CompositionRequestStatus> failedRequests)
        {
            if (failedRequests == null)
            {
                throw ArgumentExceptions.ObjectNull("failedRequests");
            }
            // Validation and serialization happen before any service call, so a null item aborts
            // the whole operation with no effect on the server.
            var failedBatches = BuildFailedBatchesString(failedRequests);
            Application.CoreContext.DocumentCompositionServiceAccess.BatchServiceAccess.RemoveFailedBatches(failedBatches);
        }
        /// <summary>
        /// Retries the composition request status entries that have failed.
        /// </summary>
        /// <param name="failedRequests">The list of <see cref="CompositionRequestStatus" /> to retry.</param>
        public void Retry(IEnumerable<CompositionRequestStatus> failedRequests)
        {
            if (failedRequests == null)
            {
                throw ArgumentExceptions.ObjectNull("failedRequests");
            }
            var failedBatches = BuildFailedBatchesString(failedRequests);
            Application.CoreContext.DocumentCompositionServiceAccess.BatchServiceAccess.RetryFailedBatches(failedBatches);
        }
        /// <summary>
        /// Joins the request IDs with a comma after each one, so the string always ends with a
        /// comma. For example, IDs 5 and 12 become "5,12,".
        /// </summary>
        private static string BuildFailedBatchesString(IEnumerable<CompositionRequestStatus> failedRequests)
        {
            StringBuilder requestIds = new StringBuilder(32);
            foreach (var failedRequest in failedRequests)
            {
                // A single null item rejects the whole batch.
                if (failedRequest == null)
                {
                    throw ArgumentExceptions.Custom("failedRequest", "Must specify an item(s) to Remove or Retry.");
                }
                requestIds.AppendFormat(
                "{0},", failedRequest.ID);
            }
            // An empty sequence produces no text and is rejected.
            if (requestIds.Length == 0)
            {
                throw ArgumentExceptions.Custom("failedRequests", "Must specify an item(s) to Remove or Retry.");
            }
            return requestIds.ToString();
        }
    }
}
