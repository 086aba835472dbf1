using Meldanix.Core;

namespace Meldanix.DocumentComposition.Core
{
    /// <summary>
    /// The session cache keys under which document composition keeps its per-request caches,
    /// each a dictionary by request ID.
    /// </summary>
    internal static class Constants
    {
        internal const CacheKey CompositionCacheCacheKey = CacheKey.dcCompositionCache;
        internal const CacheKey ArchivalCacheCacheKey = CacheKey.dcArchivalCache;
    }
}
