namespace Meldanix.Core.Unity.Services
{
    /// <summary>
    /// The session cache keys the Unity API services keep their own entries under.
    /// </summary>
    internal static class CacheKeys
    {
        /// <summary>
        /// The session's documents fetched through the API, a Dictionary of Document by ID.
        /// </summary>
        internal const CacheKey DocumentCacheKey = CacheKey.UnityAPIDocuments;
    }
}
