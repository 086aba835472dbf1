using System.Linq;
using Meldanix.Core.Data;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// This structure will cache all of the type-keyword relationships for Folders.
    ///
    /// This way we can lookup these relationships without having to query the database.
    /// This will be particularly useful when doing an indexer search, especially one with user actions (thumbnail strip).
    /// Those can all share a common cache, and not have to keep hitting the database like everything does now.
    /// This in particular has the potential to reduce the queries by hundreds.
    /// </summary>
    internal sealed class FolderTypeKeywordTypeCache : KeywordTypeContainerXKeywordTypeCache<FolderTypeXKeywordType, FolderTypeXKeywordTypeList>
    {
        /// <summary>
        /// The constructor is private, so instances only come from the loader delegate, one per
        /// datasource through the cache collection.
        /// </summary>
        private FolderTypeKeywordTypeCache(string datasource) : base(datasource)
        {
        }

        #region Datasource Loading / Caching
        static DatasourceLoader<FolderTypeKeywordTypeCache> _loader = new DatasourceLoader<FolderTypeKeywordTypeCache>(loader);

        /// <summary>
        /// This is the delegate that does all of the actual loading for the FolderTypeKeywordTypeCache.
        /// </summary>
        private static FolderTypeKeywordTypeCache loader(string datasource)
        {
            return new FolderTypeKeywordTypeCache(datasource);
        }

        /// <summary>
        /// This just gets the FolderTypeKeywordTypeCache for the given datasource.
        /// </summary>
        private static FolderTypeKeywordTypeCache GetCache(string datasource)
        {
            // The first call for a datasource builds the cache, running the full load, and later
            // calls reuse the stored instance under this key.
            return CoreUtility.GetDatasourceCollection<FolderTypeKeywordTypeCache>(datasource, _loader, CacheKey.FolderTypeKeywordTypeCache);
        }
        #endregion

        /// <summary>
        /// This is the method that will be called from within the FolderTypeKeywordTypeXList.GetAllForFolderType method.
        ///
        /// Hitting this will actually invoke the cache loading the first time.  After that they will be pulled from the cache.
        /// This method will have to be static, since we don't have our own instance of this thing, and that instance is 
        /// google'ble within the Core assembly, and has no way of refreshing, and required extra work in the new FolderForm. 
        /// 
        /// In addition, it's just plain useful to have, becuase only FolderType can kind of insulate the FolderTypeKeywordTypeCache
        /// </summary>
        internal static FolderTypeXKeywordTypeList GetKeywordTypesForFolderType(string datasource, FolderType folderType)
        {
            // A folder type with no linked keyword types gets the shared read-only empty list.
            return GetCache(datasource).GetKeywordTypesForTypeContainer(folderType);
        }

        /// <summary>
        /// This is the method that will be called from within the FolderTypeKeywordTypeXList.GetAllForKeywordType method.
        ///
        /// Hitting this will actually invoke the cache loading the first time.  After that they will be pulled from the cache.
        /// This method will have to be static, since we don't have our own instance of this thing, and that instance is 
        /// google'ble within the Core assembly, and has no way of refreshing, and required extra work in the new FolderForm. 
        /// 
        /// In addition, it's just plain useful to have, because KeywordType doesn't have the ability to invalidate this itself.
        /// 
        /// KeywordType would have to have internal knowledge about the cache, and have an internal method of hitting it (like you could with FolderType),
        /// which just doesn't make sense.
        /// </summary>
        internal static FolderTypeXKeywordTypeList GetFolderTypesForKeywordType(string datasource, KeywordType keywordType)
        {
            return GetCache(datasource).GetTypeContainersForKeywordType(keywordType);
        }

        /// <summary>
        /// Each link is turned into the FolderType it points to, giving a new, modifiable list that
        /// the caller owns.
        /// </summary>
        internal static FolderTypeList GetFolderTypeListForKeywordType(string datasource, KeywordType keywordType)
        {
            //This won't be found until about .35 seconds into the first invocation, but it will be lightning fast from there on.
            FolderTypeXKeywordTypeList allRelatedFolderTypes = GetCache(datasource).GetTypeContainersForKeywordType(keywordType);
            FolderTypeList retval = new FolderTypeList();

            foreach (FolderTypeXKeywordType ftxkt in allRelatedFolderTypes)
            {
                // A link whose folder type ID is missing from the datasource's folder type list is
                // skipped, so the result can be shorter than the number of links.
                FolderType ft = FolderType.GetFolderTypes(datasource).Find(ftxkt.FolderTypeID);
                if (ft != null) // Should never happen, but it's a better safe than sorry
                {
                    retval.Add(ft);
                }
            }
            return retval;
        }

        /// <summary>
        /// A single query loads every keyword type to folder type row, and that one pass fills both
        /// maps.
        /// </summary>
        protected override void LoadAll()
        {
            KeywordTypeDataAccess ktda = new KeywordTypeDataAccess(Datasource); //yea this is a little bit of overkill, but once again all of the code is already in place to do this.
            var types = ktda.GetKeywordTypesXFolderTypes();
            foreach (FolderTypeXKeywordType type in types)
            {
                FolderTypeXKeywordTypeList allRelatedFolderTypes;
                // A list is created lazily on the first row for each keyword type ID. For example,
                // rows (kt 5, ft 1) and (kt 5, ft 2) give one list under key 5 holding two
                // entries.
                if (!KeyTypeToContainer.TryGetValue(type.KeywordTypeID, out allRelatedFolderTypes))
                {
                    allRelatedFolderTypes = new FolderTypeXKeywordTypeList();
                    KeyTypeToContainer.Add(type.KeywordTypeID, allRelatedFolderTypes);
                }
             
                allRelatedFolderTypes.Add(type);

                // The same variable is reused for the second map. After this lookup it refers to
                // the folder type's list, not the keyword type's.
                if (!ContainerToKeyType.TryGetValue(type.FolderTypeID, out allRelatedFolderTypes))
                {
                    allRelatedFolderTypes = new FolderTypeXKeywordTypeList();
                    ContainerToKeyType.Add(type.FolderTypeID, allRelatedFolderTypes);
                }

                // The same row object is added to both maps, so each link is held twice by
                // reference.
                allRelatedFolderTypes.Add(type);
            }
        }
    }
}
