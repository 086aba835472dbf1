using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using System;
using Meldanix.Common;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices
{
    /// <summary>
    /// The DataSource scoped cache for WorkView.
    /// </summary>
    internal class DataSourceCache : WorkViewCacheKey, IDataSourceCache, IDataSourceCachePrivate
    {
        /// <summary>
        /// This lock is static, so creating the shared map is serialised across every data source
        /// and every instance, not just this one.
        /// </summary>
        private static object _lockSyncObject = new object();
        private readonly string _dataSourceName;
        private readonly IClassXFolderDataAccess _classXFolderDataAccess;
        
        // We use a distinct lock object for each specific cache key (class) type that is stored within this class's cache.
        // This allows the DataSourceCache to cache multiple distinct class types in parallel and still have thread safe caching per
        // cache class type.
        private readonly LockObjectManager _lockObjectManager = new LockObjectManager();

        /// <summary>
        /// Creates a new DataSourceCache
        /// </summary>
        /// <param name="dataSourceName">The datasource name of the datasource this cache resides in</param>
        /// <param name="classXFolderDataAccess">Data Access service for Class X Folders</param>
        public DataSourceCache(string dataSourceName, IClassXFolderDataAccess classXFolderDataAccess)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(classXFolderDataAccess, nameof(classXFolderDataAccess));

            _dataSourceName = dataSourceName;
            _classXFolderDataAccess = classXFolderDataAccess;
        }

        /// <summary>
        /// The underlying server cache of the datasource
        /// </summary>
        private ServerCache Cache
        {
            // Resolved on every access instead of being held, so the current global cache for the
            // data source is always used.
            get { return Globals.GetCache(DataSourceName); }
        }

        /// <inheritdoc />
        public string DataSourceName
        {
            get { return _dataSourceName; }
        }

        /// <inheritdoc />
        public void RemoveItem<T>() where T : class
        {
            // The key is the full type name, which matches the default key used by GetCachedItem.
            RemoveItemByKey(typeof(T).ToString());
        }

        /// <inheritdoc />
        public void RemoveItemByKey(string keyName)
        {
            // This calls GetWorkViewDataSourceMap, which creates and adds an empty map if none
            // exists yet, even when the call is only meant to remove something.
            GetWorkViewDataSourceMap().Remove(keyName);
        }

        /// <inheritdoc />
        public void ClearWorkViewInterfaceServicesCache()
        {
            // Drops the whole map, so every item cached by this class for the data source is
            // reloaded on its next request.
            Cache.RemoveItem<CacheMap>(s_interfaceServicesCacheMapKey, true);
        }

        /// <summary>
        /// Double-checked creation: the second lookup inside the lock stops two threads from each
        /// adding a new map.
        /// </summary>
        internal CacheMap GetWorkViewDataSourceMap()
        {
            CacheMap cachedMap = null;

            if (!Cache.TryGetItem(s_interfaceServicesCacheMapKey, out cachedMap))
            {
                lock (_lockSyncObject)
                {
                    if (!Cache.TryGetItem(s_interfaceServicesCacheMapKey, out cachedMap))
                    {
                        cachedMap = new CacheMap();
                        Cache.AddItem(s_interfaceServicesCacheMapKey, cachedMap);
                    }
                }
            }

            return cachedMap;
        }

        /// <summary>
        /// Loads an item once per key and caches it. Passing useCacheKey allows several values of
        /// the same type to be stored under separate keys.
        /// </summary>
        public TClassType GetCachedItem<TClassType>(Func<string, TClassType> loader, string useCacheKey = null) where TClassType : class
        {
            CacheMap cachedMap = GetWorkViewDataSourceMap();
            string key = useCacheKey ?? typeof(TClassType).ToString();

            TClassType cachedValue = null;

            // Don't lock if the cache entry already exists
            if (!cachedMap.TryGetValue(key, out cachedValue))
            {
				//lock while loading the cache entry if it does not exist yet
                lock (_lockObjectManager.GetLockObjectForCacheKey(key))
                {
                    // Check again for existence. Another thread may have loaded the value we're trying to load, while we were
                    // blocked by the lock.
                    if (!cachedMap.TryGetValue(key, out cachedValue))
                    {
                        // The loader runs under the per-key lock, so a slow loader blocks only
                        // callers waiting on the same key. If it throws, nothing is cached and the
                        // next call tries again.
                        cachedValue = loader.Invoke(_dataSourceName);
                        // A null result is still added and is then returned from the cache on
                        // later calls without invoking the loader again.
                        cachedMap.TryAdd(key, cachedValue);
                    }
                }
            }

            return cachedValue;
        }

        /// <summary>
        /// Static, so callers can evict an item without holding a cache instance. It never creates
        /// the map.
        /// </summary>
        public static TClassType RemoveCachedItem<TClassType>(string datasourceName, string useCacheKey = null) where TClassType : class
        {
            ServerCache cache = Globals.GetCache(datasourceName);
            if (cache.TryGetItem(s_interfaceServicesCacheMapKey, out CacheMap cachedMap))
            {
                // A key that is not present leaves value as null, and the method then returns
                // null.
                cachedMap.TryRemove(useCacheKey ?? typeof(TClassType).ToString(), out object value);
                // The cast throws if the item stored under the key is not a TClassType.
                return (TClassType)value;
            }

            // Returns null when no map has been created for the data source.
            return default(TClassType);
        }

        /// <inheritdoc />
        public void Clear()
        {
            ClearWorkViewInterfaceServicesCache();
        }

        /// <inheritdoc />
        public ICoreObjectList<IClassXFolder> GetClassXFolders()
        {
            // Cached under the full name of the list's generic type, so every caller shares a
            // single class folder list per data source.
            return GetCachedItem(
                dsn => _classXFolderDataAccess.GetClassXFolders(dsn));
        }
    }
}
