/*
 * Parameter key names for scan queue indexing event scripts, one group per event. The events are
 * ad hoc indexing, indexing into an existing document, document type change, keyword focus and
 * blur, point-and-shoot, pre-index, post-index, post-reindex and post-secondary-index. Five groups
 * share a core of document type, date, keyword records, document ID and scan queue ID, and some
 * add event-specific keys. The three post-event groups carry only two IDs each.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    public static class ParameterNames
    {
        public static class IScanQueueIndexAdHocEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentID = "DocumentID";
            public const string ScanQueueID = "ScanQueueID";
        }

        /// <summary>
        /// Uses RevisedDocumentID in place of DocumentID. It also adds ExistingKeywordRecords next
        /// to KeywordRecords, so the group names two keyword sets.
        /// </summary>
        public static class IScanQueueIndexDocumentIntoExistingEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string ExistingKeywordRecords = "ExistingKeywordRecords";
            public const string ScanQueueID = "ScanQueueID";
            public const string RevisedDocumentID = "RevisedDocumentID";
        }

        /// <summary>
        /// Adds PreviousDocumentTypeID to the core keys, so the group holds both DocumentTypeID and
        /// PreviousDocumentTypeID.
        /// </summary>
        public static class IScanQueueIndexDocumentTypeChangeEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string PreviousDocumentTypeID = "PreviousDocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentID = "DocumentID";
            public const string ScanQueueID = "ScanQueueID";
        }

        /// <summary>
        /// One parameter group serves both focus and blur, while ResultNames has separate focus and
        /// blur groups. It adds the keyword type ID and keyword value to the core keys.
        /// </summary>
        public static class IScanQueueKeywordFocusBlurEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentID = "DocumentID";
            public const string ScanQueueID = "ScanQueueID";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string KeywordValue = "KeywordValue";
        }

        /// <summary>
        /// Like the focus/blur group, but with FieldText instead of KeywordValue. FieldText is also
        /// a result key for this event.
        /// </summary>
        public static class IScanQueuePointAndShootIndexingEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentID = "DocumentID";
            public const string ScanQueueID = "ScanQueueID";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string FieldText = "FieldText";
        }

        /// <summary>
        /// Identifies the batch by ScanBatchID, where the other post-event groups use ScanQueueID.
        /// </summary>
        public static class IScanQueuePostIndexEventScript
        {
            public const string ScanBatchID = "ScanBatchID";
            public const string DocumentID = "DocumentID";
        }

        public static class IScanQueuePostReindexEventScript
        {
            public const string ScanQueueID = "ScanQueueID";
            public const string DocumentID = "DocumentID";
        }

        public static class IScanQueuePostSecondaryIndexEventScript
        {
            public const string ScanQueueID = "ScanQueueID";
            public const string DocumentID = "DocumentID";
        }

        /// <summary>
        /// Holds the same five core keys as the ad hoc group, with nothing added.
        /// </summary>
        public static class IScanQueuePreIndexEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentID = "DocumentID";
            public const string ScanQueueID = "ScanQueueID";
        }
    }
}
