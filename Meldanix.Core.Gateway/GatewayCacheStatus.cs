namespace Meldanix.Core.Gateway
{
    /// <summary>
    /// Represents the state relative to cache for Gateway Entries
    /// </summary>
    public enum GatewayCacheStatus
    {
        /// <summary>
        /// The entry is cached, and is ready it's original source
        /// </summary>
        Cached,

        /// <summary>
        /// The entry is cached, but needs to re-check it's original source
        /// </summary>
        Stale,

        /// <summary>
        /// The entry is not cached, because the cache for the original source was deleted
        /// </summary>
        Removed,
        Caching,
    }
}
