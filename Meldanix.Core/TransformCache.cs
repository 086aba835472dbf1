using System.Collections.Generic;
using System.Xml.Xsl;

namespace Meldanix.Core
{
    /// <summary>
    /// Class for Caching and retrieving compiled transforms
    /// </summary>
    public static class TransformCache
    {
        private static readonly object cacheLock = new object();
        /// <summary>
        /// Try to get a transform from the cache
        /// </summary>
        /// <param name="DataSourceName">data source name</param>
        /// <param name="TransformKey">transform key</param>
        /// <param name="Transform">output parameter for transform data</param>
        /// <returns>true if transform was found, false otherwise</returns>
        public static bool TryGetTransform(string DataSourceName, string TransformKey, out XslCompiledTransform Transform)
        {
            // A missing cache entry gives a new empty dictionary, so the lookup returns false.
            lock (cacheLock)
            {
                if (loadCache(DataSourceName).TryGetValue(TransformKey, out Transform))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Add a transform to the cache
        /// </summary>
        /// <param name="DataSourceName">data source name</param>
        /// <param name="TransformKey">transform key</param>
        /// <param name="Transform">transform data</param>
        /// <returns>void</returns>
        public static void AddTransform(string DataSourceName, string TransformKey, XslCompiledTransform Transform)
        {
            // The dictionary comes back from the shared cache and is mutated in place, under
            // a lock. It is only re-added to the cache when it was freshly created.
            lock (cacheLock)
            {
                Dictionary<string, XslCompiledTransform> transformDictionary = loadCache(DataSourceName);
                if(!transformDictionary.ContainsKey(TransformKey))
                {
                    transformDictionary.Add(TransformKey, Transform);
                    saveToCache(DataSourceName, transformDictionary);
                }
            }
        }
        /// <summary>
        /// Load a transform dictionary from the cache
        /// </summary>
        /// <param name="dataSourceName">data source name</param>
        /// <returns>Transform dictionary</returns>
        private static Dictionary<string, XslCompiledTransform> loadCache(string dataSourceName)
        {
            if (!DataSource.GetCache(dataSourceName).ContainsKey(CacheKey.TransformCache))
            {
                return new Dictionary<string, XslCompiledTransform>();
            }
            // If the cached item is some other type, the as cast returns null and callers will
            // throw.
            return DataSource.GetCache(dataSourceName).GetItem(CacheKey.TransformCache) as Dictionary<string, XslCompiledTransform>;
        }
        /// <summary>
        /// Save a transform dictionary to cache
        /// </summary>
        /// <param name="dataSourceName">data source name</param>
        /// <param name="transformDictionary">transform dictionary</param>
        /// <returns>void</returns>
        private static void saveToCache(string dataSourceName, Dictionary<string, XslCompiledTransform> transformDictionary)
        {
            // This is a non-sensitive static asset, so skip session checks in this query/cache code.
            DataSource.GetCache(dataSourceName).AddItem(CacheKey.TransformCache, transformDictionary);
        }
    }
}
