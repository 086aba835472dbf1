/*
 * Provides full-text attribute definitions from the data-source cache, along with three derived
 * views memoized under named association maps. The views are the definitions filtered by class and
 * catalog, a per-class map from attribute ID to the full-text attributes whose data address
 * contains that attribute, and a per-class set of catalog IDs. The catalog set is stored as a side
 * effect of building the per-class attribute map. For that reason, catalog lookups must build or
 * fetch that map before reading the catalog map.
 */
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using static Meldanix.WorkView.Core.WorkViewUtility;
using Meldanix.WorkView.Internal;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
    class FullTextAttributeProvider : ProviderBase, IFullTextAttributeProvider
    {
        private readonly IAttributeProvider _attributeProvider;

        public FullTextAttributeProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService,
            IAttributeProvider attributeProvider)
            : base(dataSourceCacheProvider, userSecurityService)
        {
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));

            _attributeProvider = attributeProvider;
        }

        /// <summary>
        /// The three association map names yielded here are the ones used by the memoized lookups
        /// below.
        /// </summary>
        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return DataSourceCollectionCacheKey<IFullTextAttribute>();

            yield return "ClassID2FullTextAttributes";
            yield return "ClassID2FullTextAttributeMap";
            yield return "ClassID2FullTextCatalogs";
        }

        /// <summary>
        /// Returns null when the ID is not in the cached list; the data source name is validated
        /// inside GetFullTextAttributes.
        /// </summary>
        public IFullTextAttribute FromID(string datasourceName, long fullTextAttributeId)
        {
            return GetFullTextAttributes(datasourceName).Find(fullTextAttributeId);
        }

        public ICoreObjectList<IFullTextAttribute> GetFullTextAttributes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return GetDataSourceCache(dataSourceName).GetFullTextAttributes();
        }

        /// <summary>
        /// Memoized per (classID, catalogID) tuple, so each combination, including the zero
        /// wildcards, has its own entry.
        /// </summary>
        public ICoreObjectList<IFullTextAttribute> GetFullTextAttributes(string datasourceName, long classID, long catalogID)
        {
            return GetPrivateDataSourceCacheInterface(datasourceName).GetOrAddAssociationMap("ClassID2FullTextAttributes", (classID, catalogID), () =>
            {
                return GetFullTextAttributes_NotCached(datasourceName, classID, catalogID);
            });
        }

        /// <summary>
        /// Zero acts as a wildcard for either ID. With classID 0 and catalogID 4, every full-text
        /// attribute in catalog 4 is returned regardless of class, while a negative ID matches only
        /// attributes carrying that same ID.
        /// </summary>
        private ICoreObjectList<IFullTextAttribute> GetFullTextAttributes_NotCached(string datasourceName, long classID, long catalogID)
        {
            var usable = new CoreObjectList<IFullTextAttribute>();
            var fullTextAttributes = GetFullTextAttributes(datasourceName);
            foreach (FullTextAttribute fts in fullTextAttributes)
            {
                if ((classID == 0 || fts.ClassID == classID) &&
                    (catalogID == 0 || fts.CatalogID == catalogID))
                {
                    usable.Add(fts);
                }
            }

            return usable;
        }

        /// <summary>
        /// Memoized per classID; building the entry also stores the class's catalog set under
        /// "ClassID2FullTextCatalogs".
        /// </summary>
        public IDictionary<long, ICoreObjectList<IFullTextAttribute>> GetAttribute2FullTextAttributeMapForClass(string dataSourceName, long classID)
        {
            return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap("ClassID2FullTextAttributeMap", classID, () =>
            {
                return GetAttribute2FullTextAttributeMapForClass_NotCached(dataSourceName, classID);
            });
        }

        /// <summary>
        /// The call to GetAttribute2FullTextAttributeMapForClass is made only for its side effect
        /// of populating the catalog entry, and its return value is discarded. The catalog lookup's
        /// factory throws, so it succeeds only when that entry already exists.
        /// </summary>
        public HashSet<long> GetFullTextCatalogsForClass(string dataSourceName, long classID)
        {
            IDataSourceCachePrivate dataSourceCache = GetPrivateDataSourceCacheInterface(dataSourceName);
            GetAttribute2FullTextAttributeMapForClass(dataSourceName, classID);

            return dataSourceCache.GetOrAddAssociationMap<long, HashSet<long>>("ClassID2FullTextCatalogs", classID, () =>
            {
                throw new Exception("ClassID2FullTextCatalogs should already be populated.");
            });
        }

        /// <summary>
        /// Computes the attribute map and the catalog set in one pass. The catalog set goes into
        /// its association map here, and the attribute map is returned so the caller's
        /// GetOrAddAssociationMap can store it.
        /// </summary>
        private Dictionary<long, ICoreObjectList<IFullTextAttribute>> GetAttribute2FullTextAttributeMapForClass_NotCached(string dataSourceName, long classID)
        {
            (Dictionary<long, ICoreObjectList<IFullTextAttribute>> attribute2FullTextAttributeMap, HashSet<long> catalogIDs)
                = GetClassMappingInfo(dataSourceName, classID);

            IDataSourceCachePrivate dataSourceCache = GetPrivateDataSourceCacheInterface(dataSourceName);
            dataSourceCache.GetOrAddAssociationMap("ClassID2FullTextCatalogs", classID, () =>
            {
                return catalogIDs;
            });

            return attribute2FullTextAttributeMap;
        }

        /// <summary>
        /// For each attribute of the class, every full-text attribute's DataAddress is searched for
        /// that attribute ID, with -1 meaning absent, so the work grows with attributes times
        /// full-text attributes. For example, if attribute 8 appears in the addresses of A (catalog
        /// 2) and B (catalog 3), the result maps 8 to [A, B] and the catalogs are {2, 3}.
        /// </summary>
        private (Dictionary<long, ICoreObjectList<IFullTextAttribute>> attribute2FullTextAttributeMap, HashSet<long> catalogIDs)
            GetClassMappingInfo(string dataSourceName, long classId)
        {
            var attribute2FullTextAttributeMap = new Dictionary<long, ICoreObjectList<IFullTextAttribute>>();
            var catalogIDs = new HashSet<long>();

            var fullTextAttributes = GetFullTextAttributes(dataSourceName);
            foreach (IAttribute attribute in _attributeProvider.GetAttributesForClass(dataSourceName, classId, true))
            {
                var attributeID = attribute.ID;
                foreach (FullTextAttribute fts in fullTextAttributes)
                {
                    var da = fts.DataAddress;
                    var idx = IndexOfAttributeID(da, attributeID);
                    if (idx != -1)
                    {
                        ICoreObjectList<IFullTextAttribute> fullTextAttributesForAttribute;
                        if (!attribute2FullTextAttributeMap.TryGetValue(attributeID, out fullTextAttributesForAttribute))
                        {
                            fullTextAttributesForAttribute = new CoreObjectList<IFullTextAttribute>();
                            attribute2FullTextAttributeMap[attributeID] = fullTextAttributesForAttribute;
                        }
                        ((CoreObjectList<IFullTextAttribute>)fullTextAttributesForAttribute).Add(fts);

                        if (!catalogIDs.Contains(fts.CatalogID))
                        {
                            catalogIDs.Add(fts.CatalogID);
                        }
                    }
                }
            }

            return (attribute2FullTextAttributeMap, catalogIDs);
        }
    }
}
