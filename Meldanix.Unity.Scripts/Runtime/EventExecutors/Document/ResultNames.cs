/*
 * Result key names for the document event scripts that return values, a subset of the interfaces
 * in the matching ParameterNames class. Three of the four groups pair ScriptResult with IsModified
 * and document fields. The cross-reference group has ScriptResult alone.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Document
{
    public static class ResultNames
    {
        public static class IDocumentAddModifyKeywordsEventScript
        {
            public const string ScriptResult = "ScriptResult";
            public const string IsModified = "IsModified";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
        }

        public static class IDocumentCrossReferenceEventScript
        {
            public const string ScriptResult = "ScriptResult";
        }

        /// <summary>
        /// Uses the key "FileType", where the reindex group below and the parameter groups use
        /// "FileTypeID". These are two distinct strings.
        /// </summary>
        public static class IDocumentFileImportPreArchiveEventScript
        {
            public const string ScriptResult = "ScriptResult";
            public const string IsModified = "IsModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string FileType = "FileType";
            public const string KeywordRecords = "KeywordRecords";
            /// <summary>
            /// ReverseKeysetLookupName appears only in this group and the reindex group below.
            /// </summary>
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
        }

        public static class IDocumentReindexPreArchiveEventScript
        {
            public const string ScriptResult = "ScriptResult";
            public const string IsModified = "IsModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string FileTypeID = "FileTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
        }
    }
}
