using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Provides to access to the DataSourceCache
    /// </summary>
    internal interface IDataSourceCacheProvider
    {
        /// <summary>
        /// Returns the cache for the named data source.
        /// </summary>
        IDataSourceCache GetDataSourceCache(string dataSourceName);
        /// <summary>
        /// Clears the whole data source cache. The user cache is cleared separately, per session.
        /// </summary>
        void ClearDataSourceCache(string dataSourceName);
        /// <summary>
        /// Clears all of the items in the UserCache to force them to reload
        /// </summary>
        /// <param name="session">The session for which to clear the cache</param>
        void ClearUserCache(ISession session);
    }
}
