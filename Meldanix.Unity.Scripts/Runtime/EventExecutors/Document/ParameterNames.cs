/*
 * Parameter key names for document event scripts, with one nested class per script interface. They
 * cover client scripts, keyword changes, cross-references, file import and reindex around
 * archiving, and create-new-document events. Values repeat across classes; "DocumentID" appears in
 * six of them, so each class lists every key for its script. As public constants the strings are
 * compiled into any assembly that uses them, so changing a value means rebuilding those
 * assemblies.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Document
{
    public static class ParameterNames
    {
        /// <summary>
        /// Uses the plural "DocumentIDs", unlike the single "DocumentID" in the event classes
        /// below.
        /// </summary>
        public static class IClientScript
        {
            public const string DocumentIDs = "DocumentIDs";
        }

        public static class IDocumentAddModifyKeywordsEventScript
        {
            public const string DocumentID = "DocumentID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
        }

        public static class IDocumentCrossReferenceEventScript
        {
            public const string DocumentID = "DocumentID";
        }

        /// <summary>
        /// Holds the same five keys as the pre-archive import class, plus DocumentID.
        /// </summary>
        public static class IDocumentFileImportPostArchiveAsRevisionEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string FileTypeID = "FileTypeID";
            public const string FilePaths = "FilePaths";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentID = "DocumentID";
        }

        /// <summary>
        /// Holds only DocumentID, unlike the revision variant above, which also repeats the import
        /// keys.
        /// </summary>
        public static class IDocumentFileImportPostArchiveEventScript
        {
            public const string DocumentID = "DocumentID";
        }

        public static class IDocumentFileImportPreArchiveEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string FileTypeID = "FileTypeID";
            public const string FilePaths = "FilePaths";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
        }

        /// <summary>
        /// Holds type, file type, date and keywords plus DocumentID, but no FilePaths key.
        /// </summary>
        public static class IDocumentReindexPostArchiveEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string FileTypeID = "FileTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentID = "DocumentID";
        }

        /// <summary>
        /// Each of the four keys has an Original-prefixed twin, giving eight keys in all. There is
        /// no DocumentID key.
        /// </summary>
        public static class IDocumentReindexPreArchiveEventScript
        {
            public const string OriginalDocumentTypeID = "OriginalDocumentTypeID";
            public const string OriginalFileTypeID = "OriginalFileTypeID";
            public const string OriginalDocumentDate = "OriginalDocumentDate";
            public const string OriginalKeywordRecords = "OriginalKeywordRecords";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string FileTypeID = "FileTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
        }

        public static class IDocumentSendToCreateNewDocumentEventScript
        {
            public const string DocumentID = "DocumentID";
        }
    }
}
