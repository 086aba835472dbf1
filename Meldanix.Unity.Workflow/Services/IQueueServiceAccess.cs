/*
 * Declares the queue reads and the queue transition. The document, folder and WorkView object list
 * reads share one shape: queue identifier, query options, a maximum count, then retrieval options
 * of their own type.
 */
namespace Meldanix.Unity.Workflow.Services
{
    internal interface IQueueServiceAccess
    {
        TaskListList GetAdHocUserTasks(long queueID);

        DocumentList GetDocumentList(
            long queueID,
            QueueQueryOptions queueQueryOptions,
            long maxDocuments,
            DocumentRetrievalOptions retrievalOptions);

        CustomQueryList GetFilters(long queueID);

        FolderList GetFolderList(
            long queueID,
            QueueQueryOptions queueQueryOptions,
            long maxFolders,
            FolderRetrievalOptions retrievalOptions);

        Meldanix.Unity.WorkView.ObjectList GetObjectList(
            long queueID,
            QueueQueryOptions queueQueryOptions,
            long maxObjects,
            WorkViewObjectRetrievalOptions retrievalOptions);

        PortfolioRelationList GetPortfolioRelations(long queueID);

        long GetQueueCount(long queueID, QueueQueryOptions options);

        DocumentList GetRelatedDocumentList(
            long queueID,
            long documentID,
            long maxDocuments,
            DocumentRetrievalOptions options);

        /// <summary>
        /// The two GetRelatedWorkItems overloads differ by the final retrieval options argument.
        /// Passing it selects this overload, which returns documents; leaving it off selects the
        /// next, which returns WorkView objects.
        /// </summary>
        DocumentList GetRelatedWorkItems(
            long queueID,
            long prID,
            WFContentType contentType,
            long workitemID,
            long classID,
            long maxItems,
            DocumentRetrievalOptions retrievalOptions);

        Meldanix.Unity.WorkView.ObjectList GetRelatedWorkItems(
            long queueID,
            long prID,
            WFContentType contentType,
            long workitemID,
            long classID,
            long maxItems);

        /// <summary>
        /// Identifies the item by content type, content identifier and class identifier. It also
        /// takes a source and a destination queue identifier.
        /// </summary>
        void TransitionInternal(long queueID, long destinationQueueID, WFContentType contentType, long contentID, long classID);
    }
}
