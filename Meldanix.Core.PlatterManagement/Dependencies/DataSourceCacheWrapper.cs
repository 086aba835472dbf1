using System;

using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    /// <summary>
    /// Platter management objects cached per data source: keyed objects in the data source's
    /// platter management cache, persistent objects for the data source's lifetime.
    /// </summary>
    internal class DataSourceCacheWrapper : IDataSourceCache
    {
        public T GetCachedObject<T>(string datasourceName, Loader<T> loader, string cacheKey)
        {
            return DataSource.GetCachedObject<T>(datasourceName, dsn => loader(dsn), CacheKey.PlatterManagementDataCache, cacheKey);
        }

        public T GetPersistentDataSourceObject<T>(string dataSourceName, Func<string, T> loader)
        {
            return PersistentDataSourceObjects.GetObject<T>(dataSourceName, loader);
        }
    }
}
