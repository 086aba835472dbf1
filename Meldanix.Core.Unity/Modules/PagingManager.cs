using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Core.Unity.Modules;

namespace Meldanix.Core.Unity.Modules
{
    /// <summary>
    /// A utility that caches a set of objects so they can be used as data sets obtained
    /// via paging calls. Upon creating an instance of the paging maanger (normally done
    /// during a priming paging call), the resulting list is cached and then the caller
    /// uses the returned guid to retrieve subsequent "pages" of the total result set.
    /// </summary>
    /// <typeparam name="T">The type of list being managed.</typeparam>
    [SuppressMessage("SonarQube", "S110", Scope = "member")]
    internal class PagingManager<T> where T : class
    {
        /// <summary>
        /// The session is assigned once in each constructor and never null-checked, so every paging
        /// call assumes it and its Cache are present.
        /// </summary>
        private Session            _session;
        /// <summary>
        /// Instances built with the one-argument constructor share this key, so their paging guids
        /// all live in one CacheMap per session.
        /// </summary>
        private readonly CacheKey  _cacheKey = CacheKey.UnityAPIPaging;

        /// <summary>
        /// Default constructor that uses the default cache key.
        /// </summary>
        /// <param name="session">The unity session this paging manager uses.</param>
        internal PagingManager(Session session)
        {
            _session  = session;
        }

        /// <summary>
        /// Overload that uses the given cache key.
        /// </summary>
        /// <param name="session">The unity session this paging manager uses.</param>
        /// <param name="cacheKey">This cached map will use it's own cache key for storing and retrieving objects</param>
        internal PagingManager(Session session, CacheKey cacheKey)
        {
            _session  = session;
            _cacheKey = cacheKey;
        }

        /// <summary>
        /// Create a new paging instance, which reecords a unique guid and the correspondng cached object already passed in.
        /// </summary>
        /// <param name="item">The object to cache.</param>
        /// <returns>A guid representing the new cached object.</returns>
        internal String CreatePagingInstance(T item)
        {
            return this.createPagingInstance(item, this.createPagingGuid());
        }

        /// <summary>
        /// Create a new paging instance, which records a unique guid and the correspondng cached object already passed in.  This overload prefixes the guid with the supplied prefix.
        /// </summary>
        /// <param name="item">The object to cache.</param>
        /// <param name="pagingGuidPrefix">The prefix to use for the guid.  This is used by OnBase so paging is not allowed over Meldanix Cloud and we prefix the guids differently.</param>
        /// <returns>A guid representing the new cached object.</returns>
        internal String CreatePagingInstance(T item, string pagingGuidPrefix)
        {
            return this.createPagingInstance(item, this.createPagingGuid(pagingGuidPrefix));
        }

        /// <summary>
        /// Creates a paging instance using the paging guid provided.
        /// </summary>
        /// <param name="item">The item to cache.</param>
        /// <param name="pagingGuid">The guid representing the paging instance.</param>
        /// <returns>The paging guid supplied.</returns>
        private String createPagingInstance(T item, String pagingGuid)
        {
            CacheMap cmap;
            // All paging instances under one cache key share one CacheMap, so the first call
            // creates it and later calls add to it.
            if (_session.Cache.TryGetItem<CacheMap>(_cacheKey, out cmap))
            {
                // The result of TryAdd is ignored; a fresh guid makes a collision unlikely, but if
                // it happens the existing entry stays and the new item is not cached.
                cmap.TryAdd(pagingGuid, item);
            }
            else
            {
                cmap = new CacheMap();
                // The map is only handed to the cache once AddItem succeeds, so until then this
                // method owns it and must dispose it on failure.
                try
                {
                    cmap.TryAdd(pagingGuid, item);
                    _session.Cache.AddItem(_cacheKey, cmap);
                }
                catch
                {
                    cmap.Dispose();
                    throw;
                }
            }

            // The guid is returned whether or not the item was stored, so a later
            // GetPagingInstance may still return null for it.
            return pagingGuid;
        }

        /// <summary>
        /// Creates a new paging GUID.
        /// </summary>
        /// <returns>A new paging guid.</returns>
        private String createPagingGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Creates a new paging GUID given a specified paging prefix.  This is specific to OnBase whichs has it's own cloud prefix.
        /// </summary>
        /// <returns>A paging guid, which is prefixed with the supplied prefix.</returns>
        private String createPagingGuid(string prefix)
        {
            // With prefix "X-" the result is "X-" followed by the 36-character guid text, e.g.
            // "X-1b4e28ba-2fa1-11d2-883f-0016d3cca427".
            String pagingGuid = createPagingGuid();
            return prefix + pagingGuid;

        }

        /// <summary>
        /// Returns the paging instance if found, or null if the cached item has expired.
        /// </summary>
        /// <param name="pagingGuid">The guid for the paged list to return.</param>
        /// <returns>The list with the guid given, or null if the cached data has expired.</returns>
        internal T GetPagingInstance(String pagingGuid)
        {
            CacheMap cmap = null;
            if (_session.Cache.TryGetItem<CacheMap>(_cacheKey, out cmap))
            {
                // The "as T" cast yields null when the entry holds some other type, so a caller
                // cannot tell a type mismatch from an expired entry.
                return cmap[pagingGuid] as T;
            }
            
            return null;
        }

        /// <summary>
        /// Replaces the cached item only if it still equals currentValue; when the map is gone or
        /// the value has moved on, nothing changes and nothing is reported.
        /// </summary>
        internal void UpdatePagingInstance(String pagingGuid, T item, T currentValue)
        {
            CacheMap cmap = null;
            if (_session.Cache.TryGetItem<CacheMap>(_cacheKey, out cmap)) {
                cmap.TryUpdate(pagingGuid, item, currentValue);
            }
        }

        /// <summary>
        /// Removes the instance.
        /// </summary>
        /// <param name="pagingGuid">The instance to clear.</param>
        /// <returns>The item removed, or null if nothing was found.</returns>
        internal T ClearPagingInstance(String pagingGuid)
        {
            CacheMap cmap = null;
            T result = null;
            object removedItem = null;
            if (_session.Cache.TryGetItem<CacheMap>(_cacheKey, out cmap))
            {
                cmap.TryRemove(pagingGuid, out removedItem);
                // A missing guid leaves removedItem null, so the result stays null instead of
                // throwing.
                if (removedItem != null)
                {
                    result = removedItem as T;
                }
            }

            return result;
        }
    }
}
