using System;
using System.Collections.Generic;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.Default
{
    /// <summary>
    /// Represents a default application cache service.
    /// </summary>
    internal class DefaultApplicationCacheService : IDisposable
    {
        /// <summary>
        /// One data-source cache shared by every runtime context, which is why only the session
        /// caches are kept per context.
        /// </summary>
        public Cache PublicDataSourceCache => _publicDataSourceCache;

        private object LockToken => _lockToken;

        private IDictionary<string, Cache> PublicSessionCaches => _publicSessionCaches;

        private bool IsDisposed { get; set; }

        private readonly object _lockToken = new object();

        private readonly Cache _publicDataSourceCache = new Cache();
        private readonly Dictionary<string, Cache> _publicSessionCaches = new Dictionary<string, Cache>();

        /// <summary>
        /// Releases the resources for use by the current instance.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> if the method call comes from a Dispose method (its value is <see langword="false"/> if it comes from a finalizer); otherwise, <see langword="false"/>.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so the caches are disposed only once.
            if (IsDisposed)
            {
                return;
            }

            ClearPublicSessionCaches();

            _publicDataSourceCache.Dispose();

            IsDisposed = true;
        }

        /// <summary>
        /// Locks the current instance.
        /// </summary>
        public LockContext Lock()
        {
            return new LockContext(LockToken);
        }

        /// <summary>
        /// Gets the public session <see cref="Cache"/> instance corresponding to the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>The public session <see cref="Cache"/>.</returns>
        public Cache GetPublicSessionCache(RuntimeContextID id)
        {
            // Lookups and changes share one lock token; the external Lock() takes the same token,
            // and the lock statements here then enter it again on the same thread.
            TraceLogWriter.Write(
                "Obtaining Application caches for runtme context {0}.",
                id.ToString());

            Cache? cache;

            var cacheKey = CreatePublicSessionCachesCacheKey(id);

            // A quick lookup under the lock; the create path below checks again, because another
            // thread may add the key between the two.
            lock (LockToken)
            {
                PublicSessionCaches.TryGetValue(cacheKey, out cache);
            }

            if (cache == null)
            {
                cache = CreateOrGetExistingPublicSessionCache(cacheKey);
            }

            return cache!;
        }

        /// <summary>
        /// Cleanups the caches corresponding to the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void CleanupSessionCaches(RuntimeContextID id)
        {
            TraceLogWriter.Write(
                "Cleaning up Application caches for runtime context {0}.",
                id.ToString());

            Cache? cache = null;

            var cacheKey = CreatePublicSessionCachesCacheKey(id);

            try
            {
                lock (LockToken)
                {
                    PublicSessionCaches.TryGetValue(cacheKey, out cache);
                    // The cache is taken out of the map under the lock but disposed outside it, so
                    // the lock is not held while the cache is disposed. An unknown ID does
                    // nothing.
                    PublicSessionCaches.Remove(cacheKey);
                }
            }
            finally
            {
                DisposeUtility.MaybeDispose(cache);
            }
        }

        /// <summary>
        /// Releases all resources used by the current instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Creates the cache before taking the lock. If another thread added one in the meantime,
        /// the spare is disposed and the existing cache is returned, so each key maps to only one
        /// cache.
        /// </summary>
        private Cache CreateOrGetExistingPublicSessionCache(string cacheKey)
        {
            Cache? cacheToDispose = null;

            var newCache = new Cache();

            try
            {
                lock (LockToken)
                {
                    if (PublicSessionCaches.TryGetValue(cacheKey, out var existingCache))
                    {
                        cacheToDispose = newCache;
                        newCache = existingCache;
                    }
                    else
                    {
                        PublicSessionCaches.Add(cacheKey, newCache);
                    }
                }

                DisposeUtility.MaybeDispose(cacheToDispose);

                return newCache;
            }
            catch
            {
                // On failure the new cache is always disposed; it was never added, or the
                // exception happened before it was returned.
                newCache.Dispose();
                DisposeUtility.MaybeDispose(cacheToDispose);
                throw;
            }
        }

        private void ClearPublicSessionCaches()
        {
            List<Cache>? cachesToDispose = null;

            try
            {
                lock (LockToken)
                {
                    // The caches are copied out and the map is cleared under the lock; disposing
                    // the copies outside the lock keeps the time under the lock short.
                    cachesToDispose = new List<Cache>(PublicSessionCaches.Values);
                    PublicSessionCaches.Clear();
                }
            }
            finally
            {
                DisposeUtility.MaybeDispose(cachesToDispose);
            }
        }

        /// <summary>
        /// The key is the ID's string form, so two IDs with the same ToString share a cache.
        /// </summary>
        private static string CreatePublicSessionCachesCacheKey(RuntimeContextID id)
        {
            return id.ToString();
        }
    }
}
