using Meldanix.Core;

namespace Meldanix.WorkView.Core.Query
{
    /// <summary>
    /// The cache keys the query item service keeps its query caches under: the user's screen
    /// queries in the session state (a long key), the object and filter queries in the data
    /// source's server cache.
    /// </summary>
    internal static class ServerCacheKeys
    {
        public const long CacheKeyUserScreenQueries = (long)CacheKey.WVScreenCache;

        public const CacheKey CacheKeyUserObjectQueries = CacheKey.WVObjectCache;

        public const CacheKey CacheKeyFilterQueries = CacheKey.WVFilterQuery;
    }
}
