/*
 * Declares document operations on renditions, keywords, properties, queries, revisions and e-form
 * fields. Paging work is exposed through a separate accessor.
 */
namespace Meldanix.Unity.Services
{
    internal interface IDocumentServiceAccess
    {
        /// <summary>
        /// Paging calls for document query results go through this accessor rather than through
        /// this interface.
        /// </summary>
        IDocumentPagingServiceAccess DocumentPagingServiceAccess { get; }
        long AddPages(Rendition rendition, long insertBeforePage, PageDataList pageDataList);
        string ApplyKeywordChanges(Document document, KeywordModificationPackage package);
        void ApplyPropertyChanges(DocumentPropertiesModifier modifier);
        /// <summary>
        /// Several pages are removed in one call by passing their page numbers as a collection.
        /// </summary>
        long DeletePages(Rendition rendition, System.Collections.Generic.ICollection<long> pageNumbers);
        long ExecuteCountDocumentQuery(DocumentQuery documentQuery);
        DocumentList ExecuteDocumentQuery(
                DocumentQuery documentQuery,
                long maxDocuments,
                DocumentRetrievalOptions retrievalOptions);
        /// <summary>
        /// cacheResults defaults to true, so callers that omit it request caching. pageSize and
        /// maxDocuments are passed as separate values.
        /// </summary>
        QueryResult ExecutePagedDocumentQuery(
                DocumentQuery documentQuery,
                long pageSize,
                long maxDocuments,
                DocumentRetrievalOptions retrievalOptions,
                bool cacheResults = true);
        Document GetDocumentByID(long id, DocumentRetrievalOptions options);
        DocumentMetaData GetDocumentMetaData(long id);
        DocumentProperties GetDocumentProperties(long id, long revisionId, long fileTypeId);
        FieldList GetEFormFields(Rendition renditions);
        /// <summary>
        /// Both lists come back through out parameters rather than a return value.
        /// </summary>
        void GetRevisionsAndVersions(
            Document document,
            bool allowVersions,
            out RevisionList revisions,
            out VersionList versions);
        void MovePage(Rendition rendition, long targetPage, long newIndex);
        /// <summary>
        /// Page numbers and rotations are passed as two separate collections.
        /// </summary>
        void SetRotations(
            Rendition rendition,
            System.Collections.Generic.ICollection<long> pageNumbers,
            System.Collections.Generic.ICollection<PageRotation> rotations);

        void StoreEFormFields(EForm eform, FieldModificationPackage modifications);
    }
}
