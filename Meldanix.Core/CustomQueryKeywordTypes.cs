/*
 * Maps custom queries to keyword types in both directions for one datasource.
 * CustomQueryXKeywordType wraps a single customkeytype row and exposes its custom query number as
 * the container ID that the shared interface expects. CustomQueryXKeywordTypeCache gets its
 * instance for a datasource through CoreUtility, passing a loader delegate and a cache key. Its
 * LoadAll reads every mapping row and files each one under both its keyword type ID and its custom
 * query ID. The two internal static methods then answer lookups through the base class's container
 * and keyword-type queries.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Defines the mapping between custom queries and keyword types.
    /// </summary>
    public sealed class CustomQueryXKeywordType : DataObjectContainer<customkeytype>, IKeywordTypeXTypeContainer
    {
        #region IKeyTypeXTypeContainer Members
        /// <summary>
        /// The raw cqnum column; KeywordTypeContainerID returns this same value, so for this link
        /// the container is the custom query.
        /// </summary>
        internal long CustomQueryID
        {
            get { return this.dataObject.cqnum; }
        }

        /// <summary>
        /// Gets the KeyType id associated with this link.
        /// </summary>
        public long KeywordTypeID { get { return this.dataObject.keytypenum; } }

        /// <summary>
        /// Gets the TypeContainer id associated with this link.
        /// </summary>
        public long KeywordTypeContainerID { get { return this.CustomQueryID; } }

        #endregion
    }


    /// <summary>
    /// A container for CustomQueryXKeywordType objects.
    /// </summary>
    public sealed class CustomQueryXKeywordTypeList : DataObjectList<CustomQueryXKeywordType> { }


    /// <summary>
    /// Defines the mapping between custom queries and keyword type.
    /// </summary>
    internal sealed class CustomQueryXKeywordTypeCache : KeywordTypeContainerXKeywordTypeCache<CustomQueryXKeywordType, CustomQueryXKeywordTypeList>
    {
        #region CACHE
        /// <summary>
        /// Static delegate built once per type; GetCache hands it to CoreUtility so a cache object
        /// can be created for a datasource name on demand.
        /// </summary>
        private static DatasourceLoader<CustomQueryXKeywordTypeCache> _loader =
        new DatasourceLoader<CustomQueryXKeywordTypeCache>(loader);

        /// <summary>
        /// Private, so instances are created only through the loader delegate.
        /// </summary>
        private CustomQueryXKeywordTypeCache(string datasource)
            : base(datasource)
        {
        }

        private static CustomQueryXKeywordTypeCache loader(string datasource)
        {
            return new CustomQueryXKeywordTypeCache(datasource);
        }

        private static CustomQueryXKeywordTypeCache GetCache(string datasource)
        {

            // CacheKey.CustomQueryXKeywordTypeCache names the entry this datasource's instance is
            // stored under.
            return CoreUtility.GetDatasourceCollection<CustomQueryXKeywordTypeCache>(datasource, _loader, CacheKey.CustomQueryXKeywordTypeCache);
        }
        #endregion
        #region SPECIFIC API

        internal static CustomQueryXKeywordTypeList GetKeywordTypesForCustomQuery(string datasource, CustomQuery cq)
        {
            return GetCache(datasource).GetKeywordTypesForTypeContainer(cq);
        }

        internal static CustomQueryXKeywordTypeList GetCustomQueriesForKeywordType(string datasource, KeywordType keywordType)
        {
            return GetCache(datasource).GetTypeContainersForKeywordType(keywordType);
        }

        #endregion

        #region Loading logic

        /// <summary>
        /// Loads all the CustomQueryKeywordType map entries from the datasource.
        /// </summary>
        protected override void LoadAll()
        {
            // The data access service is resolved for this cache's own Datasource, not a
            // caller-supplied one.
            ICustomQueryDataAccess da = CustomQueryDataAccessRegistry.Instance.GetService().Create(Datasource);
            foreach (CustomQueryXKeywordType map in
                    da.GetCQKeywordTypes())
            {
                CustomQueryXKeywordTypeList mapList;

                // Groups rows by keyword type. For example, rows (query 5, type 10) and (query 6,
                // type 10) both end up in KeyTypeToContainer[10].
                if (!this.KeyTypeToContainer.TryGetValue(map.KeywordTypeID, out mapList))
                {
                    mapList = new CustomQueryXKeywordTypeList();
                    this.KeyTypeToContainer.Add(map.KeywordTypeID, mapList);
                }
                mapList.Add(map);

                // mapList is reassigned by TryGetValue, so the same map object is also filed under
                // its query; in the example, ContainerToKeyType[5] and [6] each hold one row.
                if (!this.ContainerToKeyType.TryGetValue(map.CustomQueryID, out mapList))
                {
                    mapList = new CustomQueryXKeywordTypeList();
                    this.ContainerToKeyType.Add(map.CustomQueryID, mapList);
                }
                mapList.Add(map);
            }
        }

        #endregion
    }
}
