/*
 * Result key names for the indexing events whose scripts return values. Most groups return
 * IsModified with the document type, keyword records, date and a reverse keyset lookup name, and
 * some of these also return ScriptResult. Point-and-shoot returns field text. The post-index and
 * post-reindex groups return ScriptResult with a RemoveKeywordLocks key. No group here matches the
 * into-existing or post-secondary-index parameter groups.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    public static class ResultNames
    {
        public static class IScanQueueIndexAdHocEventScript
        {
            public const string IsModified = "IsModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentDate = "DocumentDate";
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
            public const string ScriptResult = "ScriptResult";
        }

        /// <summary>
        /// Unlike the ad hoc group, this group returns no ScriptResult.
        /// </summary>
        public static class IScanQueueIndexDocumentTypeChangeEventScript
        {
            public const string IsModified = "IsModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentDate = "DocumentDate";
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
        }

        /// <summary>
        /// Blur and focus return the same five keys, but only blur adds ScriptResult.
        /// </summary>
        public static class IScanQueueKeywordBlurEventScript
        {
            public const string IsModified = "IsModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentDate = "DocumentDate";
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
            public const string ScriptResult = "ScriptResult";
        }

        public static class IScanQueueKeywordFocusEventScript
        {
            public const string IsModified = "IsModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentDate = "DocumentDate";
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
        }

        /// <summary>
        /// FieldText is the same string as the parameter key for this event.
        /// </summary>
        public static class IScanQueuePointAndShootIndexingEventScript
        {
            public const string FieldText = "FieldText";
            public const string ScriptResult = "ScriptResult";
        }

        /// <summary>
        /// RemoveKeywordLocks appears only in the post-index and post-reindex groups.
        /// </summary>
        public static class IScanQueuePostIndexEventScript
        {
            public const string ScriptResult = "ScriptResult";
            public const string RemoveKeywordLocks = "RemoveKeywordLocks";
        }

        public static class IScanQueuePostReindexEventScript
        {
            public const string ScriptResult = "ScriptResult";
            public const string RemoveKeywordLocks = "RemoveKeywordLocks";
        }

        /// <summary>
        /// Holds the same six keys as the ad hoc group.
        /// </summary>
        public static class IScanQueuePreIndexEventScript
        {
            public const string IsModified = "IsModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentDate = "DocumentDate";
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
            public const string ScriptResult = "ScriptResult";
        }
    }
}
