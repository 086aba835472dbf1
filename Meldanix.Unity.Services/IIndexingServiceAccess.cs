/*
 * Declares indexing operations on unindexed documents and their scan batches. A separate paging
 * accessor lists unindexed documents.
 */
namespace Meldanix.Unity.Services
{
    internal interface IIndexingServiceAccess
    {
        IUnindexedDocumentPagingServiceAccess PagingServiceAccess { get; }
        void ApplyUnindexedDocumentChanges(UnindexedDocumentModifier modifier);
        IndexingBatch GetBatchForIndexing(long batchID);
        System.Collections.Generic.HashSet<InternalBatchStatus> GetUnindexedBatchStatuses();
        UnindexedDocument GetUnindexedDocument(long id, long scanBatchID);
        /// <summary>
        /// Unlike GetUnindexedDocument, the batch ID is an output here, so a caller needs only the
        /// document ID.
        /// </summary>
        UnindexedDocument GetUnindexedDocumentAndBatch(long id, out long scanBatchID);
        KeywordRecordList GetUnindexedDocumentKeywordRecords(long docID, long scanBatchID);
        /// <summary>
        /// transitionBatch defaults to false when omitted, while a BatchTransitionMethod must
        /// always be passed.
        /// </summary>
        UnindexedDocument StoreUnindexedDocument(
            System.Collections.Generic.IEnumerable<PageData> pageDatas, 
            StoreNewUnindexedDocumentProperties properties,
            BatchTransitionMethod batchTransitionMethod, 
            bool transitionBatch = false);
    }
}
