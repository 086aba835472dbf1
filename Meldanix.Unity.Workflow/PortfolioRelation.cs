using System;

using Meldanix.Unity.Services;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// Provides the details of a portfolio relation.
    /// </summary>
    public sealed class PortfolioRelation: UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Gets the unique identifier of the portfolio relation.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the name of the portfolio relation.
        /// </summary>
        public string Name { get; internal set; }

        internal WFContentType InternalContentType { get; set; }

        /// <summary>
        /// ContentType and RelatedContentType must match each query method's expected pair, or that
        /// method throws.
        /// </summary>
        internal WFContentType InternalRelatedContentType { get; set; }

        /// <summary>
        /// Gets the <see cref="WorkflowContentTypeFlags">WorkflowContentTypeFlags</see>.
        /// </summary>
        public WorkflowContentTypeFlags ContentType { get { return Utilities.ToWorkflowContentTypeFlags(InternalContentType); } }

        /// <summary>
        /// Gets the <see cref="WorkflowContentTypeFlags">WorkflowContentTypeFlags</see>.
        /// </summary>
        public WorkflowContentTypeFlags RelatedContentType { get{ return Utilities.ToWorkflowContentTypeFlags(InternalRelatedContentType); } }
        /// <summary>
        /// Each related-item query uses Queue.ID, so it must be set before any of the GetRelated
        /// methods are called.
        /// </summary>
        internal Queue Queue { get; set; }

        internal PortfolioRelation(Application app) : base(app) { }

        /// <summary>
        /// Gets a DocumentList of documents related to the given document by the rules of the
        /// PortfolioRelation.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="maxDocuments"></param>
        /// <param name="options"></param>
        /// <returns>A DocumentList of documents related to the given document</returns>
        /// <remarks>This will only return a non-null/non-empty list if the PortfolioRelation's
        /// ContentType and RelatedContentType are both Document.</remarks>
        public DocumentList GetRelatedDocumentList(Document document, long maxDocuments, DocumentRetrievalOptions options)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull("document");

            // The pair must be Document to Document; any other pair throws instead of returning an
            // empty list.
            if (InternalContentType != WFContentType.Document || InternalRelatedContentType != WFContentType.Document)
                throw new InvalidOperationException("Mismatched content types: the portfolio relation's content type and related content type are document.");

            // A document needs no class, so 0 is passed as the class ID.
            return Application.CoreContext.QueueServiceAccess.GetRelatedWorkItems(Queue.ID, ID, WFContentType.Document, document.ID, 0, maxDocuments, options);
        }

        /// <summary>
        /// Gets a DocumentList of documents related to the given WorkView object by the rules of the
        /// PortfolioRelation.
        /// </summary>
        /// <param name="wvObject"></param>
        /// <param name="maxDocuments"></param>
        /// <param name="options"></param>
        /// <returns>A DocumentList of documents related to the given WorkView object</returns>
        /// <remarks>This will only return a non-null/non-empty list if the PortfolioRelation's
        /// ContentType is WorkViewObject and RelatedContentType is Document.</remarks>
        public DocumentList GetRelatedDocumentList(Meldanix.Unity.WorkView.Object wvObject, long maxDocuments, DocumentRetrievalOptions options)
        {
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull("wvObject");

            // Accepts only a WorkView object source with a Document target.
            if (InternalContentType != WFContentType.WorkViewObject || InternalRelatedContentType != WFContentType.Document)
                throw new InvalidOperationException("Mismatched content types: the portfolio relation's content type is workview object and related content type is document.");

            // WorkView objects are keyed by object ID and class ID together, so Class must not be
            // null.
            return Application.CoreContext.QueueServiceAccess.GetRelatedWorkItems(Queue.ID, ID, WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID, maxDocuments, options);
        }

        /// <summary>
        /// Gets an ObjectList of WorksView objects related to the given document by the rules of the
        /// PortfolioRelation.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="maxObjects"></param>
        /// <param name="options"></param>
        /// <returns>An ObjectList of WorkView objects related to the given Document object</returns>
        /// <remarks>This will only return a non-null/non-empty list if the PortfolioRelation's
        /// ContentType is Document and RelatedContentType is WorkViewObject.</remarks>
        public Meldanix.Unity.WorkView.ObjectList GetRelatedObjectList(Document document, long maxObjects, WorkViewObjectRetrievalOptions options)
        {
            if (document == null)
                throw ArgumentExceptions.ObjectNull("document");

            // Accepts only a Document source with a WorkView object target.
            if (InternalContentType != WFContentType.Document || InternalRelatedContentType != WFContentType.WorkViewObject)
                throw new InvalidOperationException("Mismatched content types: the portfolio relation's content type is document and related content type is workview object.");

            // No retrieval options are passed here; the options argument is accepted but not
            // forwarded.
            return Application.CoreContext.QueueServiceAccess.GetRelatedWorkItems(Queue.ID, ID, WFContentType.Document, document.ID, 0, maxObjects);
        }

        /// <summary>
        /// Gets an ObjectList of WorksView objects related to the given object by the rules of the
        /// PortfolioRelation.
        /// </summary>
        /// <param name="wvObject"></param>
        /// <param name="maxObjects"></param>
        /// <param name="options"></param>
        /// <returns>An ObjectList of WorkView objects related to the given Object</returns>
        /// <remarks>This will only return a non-null/non-empty list if the PortfolioRelation's
        /// ContentType and RelatedContentType are both WorkViewObject.</remarks>
        public Meldanix.Unity.WorkView.ObjectList GetRelatedObjectList(Meldanix.Unity.WorkView.Object wvObject, long maxObjects, WorkViewObjectRetrievalOptions options)
        {
            if (wvObject == null)
                throw ArgumentExceptions.ObjectNull("wvObject");

            // Both the source and related content types must be WorkViewObject.
            if (InternalContentType != WFContentType.WorkViewObject || InternalRelatedContentType != WFContentType.WorkViewObject)
                throw new InvalidOperationException("Mismatched content types: the portfolio relation's content type and related content type are workview object.");

            // The options argument is not forwarded to the service here either.
            return Application.CoreContext.QueueServiceAccess.GetRelatedWorkItems(Queue.ID, ID, WFContentType.WorkViewObject, wvObject.ID, wvObject.Class.ID, maxObjects);
        }
    }
}
