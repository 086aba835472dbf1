using Meldanix.OnBaseApps.DataAccess;

namespace Meldanix.OnBaseApps.Providers
{
    /// <summary>
    /// A provider for application data source caches.
    /// </summary>
    public interface IDataSourceCacheProvider
    {
        /// <summary>
        /// Gets the cache for the given application data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the application data source.</param>
        /// <returns>The cache for the data source.</returns>
        IDataSourceCache GetDataSourceCache(string dataSourceName);
    }
}
