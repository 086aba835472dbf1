/*
 * Wraps doctypexmerge data objects as read-only rows that place merge items on a document type's
 * pages, each giving the type, revision, merge item, page and an x/y position. The full list for a
 * data source is obtained through CoreUtility.GetDatasourceCollection, which receives a loader and
 * a cache key. The loader builds the list with the data access service taken from the registry.
 */
using System.IO;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class DocumentTypeXMergeItem : DataObjectContainer<doctypexmerge>
    {
        #region DatasourceLoader methods and fields

        /// <summary>
        /// Static, so one loader object serves every data source; loadDatasource receives the data
        /// source name to load for.
        /// </summary>
        private static DatasourceLoader<DocumentTypeXMergeItemList> _datasourceLoader
            = new DatasourceLoader<DocumentTypeXMergeItemList>(loadDatasource);

        private static DocumentTypeXMergeItemList loadDatasource(string dataSourceName)
        {
            return DocumentTypeXMergeItemsDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetDocumentTypeXMergeItems();
        }

        public static DocumentTypeXMergeItemList GetDocumentTypeXMergeItems(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<DocumentTypeXMergeItemList>(datasourceName, _datasourceLoader, Core.CacheKey.DocumentTypeXMergeItemList);
        }
        #endregion
        
        public long DocumentTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }
        public long RevisionID
        {
            get
            {
                return dataObject.itrevnum;
            }
        }

        public long MergeID
        {
            get
            {
                return dataObject.mergenum;
            }
        }
        /// <summary>
        /// Left and Top return the stored x and y location as they are, with no conversion.
        /// </summary>
        public long Left
        {
            get
            {
                return dataObject.locationx;
            }
        }
        public long Top
        {
            get
            {
                return dataObject.locationy;
            }
        }
        public long PageID
        {
            get
            {
                return dataObject.itempagenum;
            }
        }

        public DocumentTypeXMergeItem() : base() { }
    }


    public class DocumentTypeXMergeItemList : DataObjectList<DocumentTypeXMergeItem>
    {
        public DocumentTypeXMergeItemList() : base() { }
    }
}
