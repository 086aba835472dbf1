namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The base for cached WorkView providers.
    /// </summary>
    public interface IProviderBase
    {
        /// <summary>
        /// Clears what this provider holds in the cache of the named data source.
        /// </summary>
        void ClearCache(string dataSourceName);
    }
}
