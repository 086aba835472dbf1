/*
 * Hands out one cache map per session for each of three cache keys and empties a map, disposing
 * its entries, once it reaches a size limit. The limit is read once from the
 * StatementCompCacheLimit app setting and falls back to 1 when the setting is missing or not a
 * valid long.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.Core
{
    /// <summary>
    /// Manages the cache for image statements and dynamic documents
    /// </summary>
    public static class StatementCacheManager
    {
        private static readonly string APP_SETTINGS_CACHE_KEY;
        private static readonly long DEFAULT_CACHE_LIMIT;

        static StatementCacheManager()
        {
            APP_SETTINGS_CACHE_KEY = "StatementCompCacheLimit";
            DEFAULT_CACHE_LIMIT = 1;
            if (!long.TryParse(ConfigurationManager.AppSettings[APP_SETTINGS_CACHE_KEY], out _cacheLimit))
                _cacheLimit = DEFAULT_CACHE_LIMIT;
        }

        private static long _cacheLimit;

        public static CacheMap GetCache(Session session, CacheKey cacheKey)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            // Any key other than these three is rejected, so these maps stay separate from the
            // session's other cache entries.
            if (cacheKey != CacheKey.StatementCompCacheMap &&
                cacheKey != CacheKey.DynamicDocCompCacheMap &&
                cacheKey != CacheKey.DynamicDocFontCacheMap)
                throw new ArgumentOutOfRangeException("cacheKey");

            CacheMap cacheMap;
            // The factory supplies an empty CacheMap for the key; the map held by the session
            // comes back through cacheMap.
            session.Cache.TryAddItem(cacheKey, () => new CacheMap(), out cacheMap);
            return cacheMap;
        }

        public static void VerifyCacheSize(CacheMap cacheMap)
        {
            // With the default limit of 1, a map holding one item is cleared; a limit of 0 or
            // below clears on every call.
            if (cacheMap.Count >= _cacheLimit)
                ClearCacheMap(cacheMap);
        }

        private static void ClearCacheMap(CacheMap cacheMap)
        {
            var cache = cacheMap.Values;
            cacheMap.Clear();
            foreach (object cacheItem in cache)
            {
                // Disposable entries are disposed directly; any other entry is walked as a
                // collection of disposables, disposing each non-null item.
                IDisposable statementComp = cacheItem as IDisposable;
                if (statementComp != null)
                    statementComp.Dispose();
                else
                {
                    EnumerableUtils.SafeForEach(cacheItem as IEnumerable<IDisposable>, (item) => 
                    { 
                        if (item != null) 
                            item.Dispose(); 
                    });
                }
            }
        }
    }
}
