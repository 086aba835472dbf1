using System;

namespace Meldanix.OnBaseApps.DataAccess
{
    /// <summary>
    /// A cache for an application data source.
    /// </summary>
    public interface IDataSourceCache
    {
        /// <summary>
        /// The name of the application data source.
        /// </summary>
        string DataSourceName { get; }

        /// <summary>
        /// Get an object from the cache. If the object wasn't in the cache, the loader will be called to retrieve it.
        /// </summary>
        /// <param name="loader">A method that can load the object to store in the cache if it isn't currently in the cache.</param>
        /// <param name="cacheKey">An optional key to store the cached item under. If not defined, a GUID will be generated.</param>
        /// <typeparam name="T">The type of the data to store in the cache.</typeparam>
        /// <returns>An object loaded from the cache or the loader function.</returns>
        T GetCachedItem<T>(Func<string, T> loader, string cacheKey = null) where T : class;
    }
}
