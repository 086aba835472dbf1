using System;




namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Per-session caches, looked up by type and by key.
    /// </summary>
    public interface ISessionCache
    {
        /// <summary>
        /// Returns false when no cache of type T is held.
        /// </summary>
        bool TryGetNonUNCFileCache<T>(out T cache);

        /// <summary>
        /// If removeExisting is true, any cache of the same type already held is replaced.
        /// </summary>
        void AddNonUNCFileCache<T>(T cache, bool removeExisting);

        /// <summary>
        /// Clears the cached page references for a single document revision.
        /// </summary>
        void RemovePageReferenceCacheItem(long documentID, long revisionID);

        /// <summary>
        /// Caches an item with a key for the session. If it already exists, returns the original item. Otherwise, returns the item added.
        /// </summary>
        T GetOrAddItem<T>(string cacheKey, Func<T> loader);
    }
}
