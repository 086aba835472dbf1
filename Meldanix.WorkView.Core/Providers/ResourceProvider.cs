/*
 * Looks up resources for a data source. Single resources and file-name lookups go straight to the
 * data access layer, while the per-data-source cache only supplies a map from object type to
 * parent ID to resource IDs. ClearCache drops the resource collection key and the "ResXResMap"
 * entry.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers
{
    class ResourceProvider : ProviderBase, IResourceProvider
    {
        private readonly IResourceDataAccess _resourceDataAccess;
        public ResourceProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService, IResourceDataAccess resourceDataAccess) 
            : base(dataSourceCacheProvider, userSecurityService)
        {
            _resourceDataAccess = resourceDataAccess;
        }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return DataSourceCollectionCacheKey<IResource>();
            yield return "ResXResMap";
        }

        public IResource FromIDNonCache(string dataSourceName, long id)
        {
            return _resourceDataAccess.GetResource(dataSourceName, id);
        }

        public IResource GetFromResourceFileNameNonCache(string dataSourceName, string resourceFileName)
        {
            return _resourceDataAccess.GetFromResourceFileName(dataSourceName, resourceFileName);
        }

        public IReadOnlyList<IResource> GetResourcesForParentResource(string dataSourceName, ObjectType parentObjectType,
            long parentId)
        {
            List<IResource> results = new List<IResource>();

            var resourcesForObjectType = GetPrivateDataSourceCacheInterface(dataSourceName)
                .GetResourcesByObjectTypeByParentIDMap();

            // The parent type is cast to int for the outer map key; a missing type or parent ID
            // yields an empty list.
            if (resourcesForObjectType.TryGetValue((int) parentObjectType, out var resourcesForParent)
                && resourcesForParent.TryGetValue(parentId, out var resourceIds))
            {
                // Fetches each ID from data access one at a time, in the map's order, and adds the
                // result without filtering out nulls.
                foreach (var resourceId in resourceIds)
                {
                    var resource = _resourceDataAccess.GetResource(dataSourceName, resourceId);
                    results.Add(resource);
                }
            }

            return results;
        }
    }
}
