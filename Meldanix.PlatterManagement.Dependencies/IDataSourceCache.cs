using System;
using System.Linq;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Defines a cache to store and retrieve datasource-related objects
    /// </summary>
    public interface IDataSourceCache
    {
        /// <summary>
        /// Gets the object from the cache
        /// </summary>
        /// <typeparam name="T">The type of the currently stored object</typeparam>
        /// <param name="datasourceName">the current datasource</param>
        /// <param name="loader">delegate that can load the object if it's not there</param>
        /// <returns>the object</returns>
        T GetCachedObject<T>(string datasourceName, Loader<T> loader, string cacheKey);

        /// <summary>
        /// Used to get a widely shared datasource object across multiple threads
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataSourceName"></param>
        /// <param name="loader"></param>
        /// <returns>The object</returns>
        T GetPersistentDataSourceObject<T>(string dataSourceName, Func<string, T> loader);
    }

    /// <summary>
    /// Receives the data source name and builds the value that is then cached for it.
    /// </summary>
    public delegate T Loader<T>(string datasourceName);
}
