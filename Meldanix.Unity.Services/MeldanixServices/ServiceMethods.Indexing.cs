/*
 * Strings for the Indexing group, each "Indexing\" plus the field name with no exceptions.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Indexing
        {
            public const string ApplyUnindexedDocumentChanges = "Indexing\\ApplyUnindexedDocumentChanges";
            public const string ClearIndexingPagingInstance = "Indexing\\ClearIndexingPagingInstance";
            public const string GetBatchForIndexing = "Indexing\\GetBatchForIndexing";
            public const string GetUnindexedBatchStatuses = "Indexing\\GetUnindexedBatchStatuses";
            /// <summary>
            /// GetUnindexedDocument, GetUnindexedDocumentAndBatch,
            /// GetUnindexedDocumentKeywordRecords and GetUnindexedDocuments share one stem and
            /// differ only by suffix, so each is a separate value and picking the wrong member
            /// names a different one.
            /// </summary>
            public const string GetUnindexedDocument = "Indexing\\GetUnindexedDocument";
            public const string GetUnindexedDocumentAndBatch = "Indexing\\GetUnindexedDocumentAndBatch";
            public const string GetUnindexedDocumentKeywordRecords = "Indexing\\GetUnindexedDocumentKeywordRecords";
            public const string GetUnindexedDocuments = "Indexing\\GetUnindexedDocuments";
            public const string StoreUnindexedDocument = "Indexing\\StoreUnindexedDocument";
        }
    }
}
