using System;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Internal class that maps to the foldtypekeyorder database table.  Contains keyword type and sorting information for a given folder type and explicitly exposes
    /// a method to retrieve its information for an entire datasource efficiently.
    /// </summary>
    /// <seealso cref="T:Meldanix.Data.Legacy.DataObjectContainer`1"/>
    internal sealed class FolderTypeKeywordOrder : DataObjectContainer<foldtypekeyorder>
    {
        /// <summary>
        /// Return the set of FolderTypeKeywordOrders based on the type of order (folder or document)
        /// </summary>
        /// <param name="datasourceName">The name of the datasource in question to retrieve information about.</param>
        /// <param name="orderType">Which type of FolderTypeKeywordOrders to return.</param>
        /// <returns>
        /// The <see cref="T:Meldanix.Core.FolderTypeKeywordOrderList"/>.
        /// </returns>
        public static FolderTypeKeywordOrderList GetFolderTypeSubfolderKeywordOrders(string datasourceName, FolderTypeKeywordOrderType orderType)
        {
            // Only Folder and Document have cached loaders; any other enum value falls through to
            // the ArgumentException rather than returning an empty list.
            if (orderType == FolderTypeKeywordOrderType.Folder)
            {
                // Folder and Document entries are cached under separate keys, so each kind is
                // loaded once per datasource and neither can overwrite the other.
                return CoreUtility.GetDatasourceCollection<FolderTypeKeywordOrderList>(datasourceName, FolderTypeKeywordOrder.folderTypeSubfolderKeywordOrderFolderLoader, CacheKey.FolderTypeKeywordOrderList);
            }
            else if (orderType == FolderTypeKeywordOrderType.Document)
            {
                return CoreUtility.GetDatasourceCollection<FolderTypeKeywordOrderList>(datasourceName, FolderTypeKeywordOrder.folderTypeSubfolderKeywordOrderDocumentLoader, CacheKey.FolderTypeKeywordOrderDocumentList);
            }
            else
            {
                // Reaching here means a new FolderTypeKeywordOrderType was added without a loader
                // and cache key of its own.
                throw new ArgumentException("Unexpected foldtypexkeyorder sort requested: " + orderType.ToString());
            }
        }

        /// <summary>
        /// Load function for folder foldtypekeyorder entries.  Called only when not already in the cache.
        /// </summary>
        /// <param name="datasourceName">The name of the datasource from which to extract the foldtypekeyorder information.</param>
        /// <returns>FolderTypeKeywordOrderList containing all foldtypekeyorder folder entries of the specified datasource.</returns>
        private static FolderTypeKeywordOrderList loadFolderTypeKeywordOrderFolders(string datasourceName)
        {
            return loadFolderTypeKeywordOrder(datasourceName, FolderTypeKeywordOrderType.Folder);
        }

        /// <summary>
        /// Load function for document foldtypekeyorder entries.  Called only when not already in the cache.
        /// </summary>
        /// <param name="datasourceName">The name of the datasource from which to extract the foldtypekeyorder information.</param>
        /// <returns>FolderTypeKeywordOrderList containing all foldtypekeyorder document entries of the specified datasource.</returns>
        private static FolderTypeKeywordOrderList loadFolderTypeKeywordOrderDocuments(string datasourceName)
        {
            return loadFolderTypeKeywordOrder(datasourceName, FolderTypeKeywordOrderType.Document);
        }

        /// <summary>
        /// Private load function for foldtypekeyorder objects. Called only when not already in the cache.
        /// </summary>
        /// <param name="datasourceName">The name of the datasource from which to extract the foldtypekeyorder information.</param>
        /// <param name="orderType">Indicates which type of foldtypekeyorder entries to return.</param>
        /// <returns>FolderTypeKeywordOrderList containing all foldtypekeyorder folder entries of the specified datasource.</returns>
        private static FolderTypeKeywordOrderList loadFolderTypeKeywordOrder(string datasourceName, FolderTypeKeywordOrderType orderType)
        {
            // A fresh data access is built per load; this runs only on a cache miss, so its cost
            // is paid once per datasource and order type.
            FolderDataAccess folderAccess = new FolderDataAccess(datasourceName);
            return folderAccess.GetFolderTypeKeywordOrder(orderType);
        }

        /// <summary>
        /// The folder type identifier
        /// </summary>
        internal long FolderTypeID
        {
            get
            {
                // Exposes the raw foldertypenum column of the wrapped row with no lookup or
                // validation.
                return this.dataObject.foldertypenum;
            }
        }

        /// <summary>
        /// The keyword type identifier
        /// </summary>
        internal long KeywordTypeID
        {
            get
            {
                return this.dataObject.keytypenum;
            }
        }

        //A datasource caching loader for folder foldtypekeyorder entries
        private static DatasourceLoader<FolderTypeKeywordOrderList> folderTypeSubfolderKeywordOrderFolderLoader =
            new DatasourceLoader<FolderTypeKeywordOrderList>(loadFolderTypeKeywordOrderFolders);

        //A datasource caching loader for document foldtypekeyorder entries
        private static DatasourceLoader<FolderTypeKeywordOrderList> folderTypeSubfolderKeywordOrderDocumentLoader =
            new DatasourceLoader<FolderTypeKeywordOrderList>(loadFolderTypeKeywordOrderDocuments);
    }
}
