using Meldanix.OnBaseApps.DataAccess;

namespace Meldanix.OnBaseApps.Providers
{
    /// <summary>
    /// The base for providers that work against an application data source.
    /// </summary>
    public interface IProviderBase
    {
        /// <summary>
        /// Gets the cache for the given application data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the application data source.</param>
        /// <returns>The cache for the data source.</returns>
        IDataSourceCache GetDataSourceCache(string dataSourceName);
    }
}
