/*
 * Maps document types to keyword types in both directions for one datasource.
 * DocumentTypeXKeywordTypeCache gets its instance for a datasource through CoreUtility, passing a
 * loader delegate and a cache key. LoadAll reads every document-type/keyword-type row and files
 * each row under both its keyword type ID and its document type ID. The static methods answer
 * lookups in either direction. One of them also turns the matching link rows into DocumentType
 * objects.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using FenteLor;

namespace Meldanix.Core
{
    #region Document Type X Keyword Type

    /// <summary>
    /// Defines the map between document types and keyword types.
    /// </summary>
    internal sealed class DocumentTypeXKeywordTypeCache : KeywordTypeContainerXKeywordTypeCache<DocumentTypeXKeywordType, DocumentTypeXKeywordTypeList>
    {
        #region CACHE
        /// <summary>
        /// Static delegate passed to CoreUtility so a cache object can be built for a datasource
        /// name when one is needed.
        /// </summary>
        private static DatasourceLoader<DocumentTypeXKeywordTypeCache> _loader = new DatasourceLoader<DocumentTypeXKeywordTypeCache>(loader);

        private DocumentTypeXKeywordTypeCache(string datasource)
            : base(datasource)
        {
        }

        private static DocumentTypeXKeywordTypeCache loader(string datasource)
        {

            return new DocumentTypeXKeywordTypeCache(datasource);
        }

        private static DocumentTypeXKeywordTypeCache GetCache(string datasource)
        {

            return CoreUtility.GetDatasourceCollection<DocumentTypeXKeywordTypeCache>(datasource, _loader, CacheKey.DocumentTypeXKeywordTypeCache);
        }
        #endregion

        #region SPECIFIC API

        internal static DocumentTypeXKeywordTypeList GetKeywordTypesForDocumentType(string datasource, DocumentType docType)
        {
            return GetCache(datasource).GetKeywordTypesForTypeContainer(docType);
        }

        internal static DocumentTypeXKeywordTypeList GetDocumentTypesForKeywordType(string datasource, KeywordType keywordType)
        {
            return GetCache(datasource).GetTypeContainersForKeywordType(keywordType);
        }

        /// <summary>
        /// Returns document types rather than link rows, resolving each linked ID within the same
        /// datasource.
        /// </summary>
        internal static DocumentTypeList GetDocumentTypeListForKeywordType(string datasource, KeywordType keywordType)
        {
            DocumentTypeXKeywordTypeList map = GetCache(datasource).GetTypeContainersForKeywordType(keywordType);
            DocumentTypeList list = new DocumentTypeList();
            foreach (DocumentTypeXKeywordType dxkt in map)
            {
                // A link whose document type ID does not resolve gives null, and that link is
                // dropped from the result rather than raising an error.
                DocumentType doc = DocumentType.FromID(datasource, dxkt.DocumentTypeID);
                if (doc != null)
                {
                    list.Add(doc);
                }
            }
            return list;
        }

        #endregion

        #region Loading logic

        /// <summary>
        /// Loads all the DocumentTypeKeywordType map entries from the datasource.
        /// </summary>
        protected override void LoadAll()
        {

            // Uses a keyword type data access object bound to this cache's Datasource to read all
            // mapping rows.
            Meldanix.Core.Data.KeywordTypeDataAccess keywordTypeDataAccess = new Data.KeywordTypeDataAccess(Datasource);
            foreach (DocumentTypeXKeywordType map in keywordTypeDataAccess.GetKeywordTypesXDocumentTypes())
            {
                DocumentTypeXKeywordTypeList mapList;

                // Each row is added to the list for its keyword type, creating the list on first
                // sight of that ID.
                if (!this.KeyTypeToContainer.TryGetValue(map.KeywordTypeID, out mapList))
                {
                    mapList = new DocumentTypeXKeywordTypeList();
                    this.KeyTypeToContainer.Add(map.KeywordTypeID, mapList);
                }
                mapList.Add(map);

                // The same row object is also added under its document type ID, so both directions
                // share the same entries.
                if (!this.ContainerToKeyType.TryGetValue(map.DocumentTypeID, out mapList))
                {
                    mapList = new DocumentTypeXKeywordTypeList();
                    this.ContainerToKeyType.Add(map.DocumentTypeID, mapList);
                }
                mapList.Add(map);
            }
        }

        #endregion
    }

    #endregion
}
