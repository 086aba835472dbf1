/*
 * Base for providers that read from a per-data-source cache handed out by a shared cache provider.
 * Each subclass names the cache keys it owns through CacheKeysToClear. ClearCache then removes
 * exactly those keys from the named data source's cache. DataSourceCollectionCacheKey gives the
 * key used for a whole-collection entry.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.Providers
{
    internal abstract class ProviderBase
    {
        private readonly IDataSourceCacheProviderPrivate _dataSourceCacheProvider;

        internal ProviderBase(IDataSourceCacheProviderPrivate dataSourceCacheProvider)
        {
            // Rejecting a null cache provider here lets every later lookup use the field without
            // checking it.
            Guard.VerifyArgumentNotNull(dataSourceCacheProvider, nameof(dataSourceCacheProvider));
            _dataSourceCacheProvider = dataSourceCacheProvider;
        }

        public IDataSourceCacheProvider DataSourceCacheProvider
        {
            get { return _dataSourceCacheProvider; }
        }

        internal IDataSourceCache GetDataSourceCache(string dataSourceName)
        {
            return GetPrivateDataSourceCacheInterface(dataSourceName);
        }

        internal IDataSourceCachePrivate GetPrivateDataSourceCacheInterface(string dataSourceName)
        {
            return _dataSourceCacheProvider.GetPrivateDataSourceCache(dataSourceName);
        }

        public void ClearCache(string dataSourceName)
        {
            var dataSourceCache = GetPrivateDataSourceCacheInterface(dataSourceName);
            // The subclass's iterator runs anew on each call, and each key is removed from this
            // data source's cache only.
            foreach (string key in CacheKeysToClear())
            {
                dataSourceCache.RemoveItemByKey(key);
            }
        }

        protected abstract IEnumerable<string> CacheKeysToClear();

        protected string DataSourceCollectionCacheKey<T>()
        {
            // The key is the runtime type name of ICoreObjectList<T>, so each element type maps to
            // one collection key shared by every provider that uses the same T.
            return typeof(ICoreObjectList<T>).ToString();
        }
    }
}
