/*
 * Extends the data source cache with its data source name, a generic load-on-demand lookup, and
 * removal by key, by type, or of the whole cache.
 */
using System;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IDataSourceCachePrivate : IDataSourceCache
    {
        string DataSourceName { get; }

        /// <summary>
        /// T must be a reference type; cacheKey is optional and defaults to null.
        /// </summary>
        T GetCachedItem<T>(Func<string, T> loader, string cacheKey = null) where T : class;

        void ClearWorkViewInterfaceServicesCache();

        void RemoveItemByKey(string cacheKeyName);

        void RemoveItem<T>() where T : class;
    }
}
