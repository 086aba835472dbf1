/*
 * Strings for the Document group, each "Document\" plus the field name with no exceptions.
 * ApplyKeywordChanges also exists in Folder with a "Folders\" prefix, so the nested class chooses
 * between the two values.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Document
        {
            public const string AddPages = "Document\\AddPages";
            public const string ApplyKeywordChanges = "Document\\ApplyKeywordChanges";
            public const string ApplyPropertyChanges = "Document\\ApplyPropertyChanges";
            /// <summary>
            /// ClearPagedDocumentQuery, ExecuteCountDocumentQuery, ExecuteDocumentQuery,
            /// ExecutePagedDocumentQuery and GetNextPageForDocumentQuery are five separate strings
            /// sharing the DocumentQuery stem, so a one-word slip picks another value.
            /// </summary>
            public const string ClearPagedDocumentQuery = "Document\\ClearPagedDocumentQuery";
            public const string DeletePages = "Document\\DeletePages";
            public const string ExecuteCountDocumentQuery = "Document\\ExecuteCountDocumentQuery";
            public const string ExecuteDocumentQuery = "Document\\ExecuteDocumentQuery";
            public const string ExecutePagedDocumentQuery = "Document\\ExecutePagedDocumentQuery";
            /// <summary>
            /// GetDocumentInfo, GetDocumentMetaData and GetDocumentProperties are likewise three
            /// distinct values.
            /// </summary>
            public const string GetDocumentInfo = "Document\\GetDocumentInfo";
            public const string GetDocumentMetaData = "Document\\GetDocumentMetaData";
            public const string GetDocumentProperties = "Document\\GetDocumentProperties";
            public const string GetEFormFields = "Document\\GetEFormFields";
            public const string GetNextPageForDocumentQuery = "Document\\GetNextPageForDocumentQuery";
            public const string GetRevisionsAndVersions = "Document\\GetRevisionsAndVersions";
            public const string MovePage = "Document\\MovePage";
            public const string SetRotations = "Document\\SetRotations";
            public const string StoreEFormFields = "Document\\StoreEFormFields";
        }
    }
}
