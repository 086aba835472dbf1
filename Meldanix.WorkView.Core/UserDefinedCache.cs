/*
 * Keeps a per-user cache of collections: one dictionary per user number, each mapping a string key
 * to a value that is loaded on demand. A value is produced by the caller's loader, given the data
 * source name and the user number, the first time its key is asked for. After that it comes from
 * memory until its key or the whole user is cleared. Creating and removing a user's dictionary are
 * serialized on one shared lock object, while reads and writes inside a user's dictionary lock
 * that dictionary. The filter and filter bar methods are thin loaders over the data access facade.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Meldanix.WorkView.Internal;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core
{
    class UserDefinedCache : ConcurrentDictionary<long, Dictionary<string, object>>, IUserDefinedCache
    {
        private readonly IDataSourceCachePrivate _dataSourceCache;

        private readonly IDataAccessFacade _dataAccessFacade;

        private readonly IDataObjectHelper _dataObjectHelper;

        private LockObjectManager _lockObjectManager = new LockObjectManager();

        internal UserDefinedCache(IDataSourceCachePrivate dataSourceCache, IDataAccessFacade dataAccessFacade, IDataObjectHelper dataObjectHelper)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, "dataSourceCache");
            Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");

            _dataSourceCache = dataSourceCache;
            _dataAccessFacade = dataAccessFacade;
            _dataObjectHelper = dataObjectHelper;
        }

        internal string DataSourceName
        {
            get { return _dataSourceCache.DataSourceName; }
        }

        /// <summary>
        /// Double-checked: the unlocked TryGetValue serves the common case, and the second check
        /// under the master lock stops two threads from each creating a dictionary for the same
        /// user.
        /// </summary>
        private Dictionary<string, object> GetUserDefinedCache(long usernum)
        {
            Dictionary<string, object> cache = null;
            if (!TryGetValue(usernum, out cache))
            {
                lock (_lockObjectManager.GetLockObjectForCacheKey("MasterUserSpecificCache"))
                {
                    if (!TryGetValue(usernum, out cache))
                    {
                        cache = new Dictionary<string, object>();
                        TryAdd(usernum, cache);
                    }
                }
            }

            return cache;
        }
        
        #region IUserDefinedCache Members

        /// <summary>
        /// Uses the full name of T as the key, so each result type has one slot per user and
        /// ClearUserDefinedCollection&lt;T&gt; must name the same T.
        /// </summary>
        public T GetUserDefinedCollection<T>(long usernum, Func<string, long, T> loader) where T : class
        {
            var cache = GetUserDefinedCache(usernum);
            string cacheKey = typeof(T).ToString();
            return GetUserDefinedCollection<T>(usernum, cacheKey, loader);
        }

        public T GetUserDefinedCollection<T>(long usernum, string cacheKey, Func<string, long, T> loader) where T : class
        {
            var cache = GetUserDefinedCache(usernum);
            object val = null;
            // Holding the user's dictionary lock while loading runs the loader once per missing
            // key, and if it throws, nothing is stored and the next call tries again.
            lock (cache)
            {
                if (!cache.TryGetValue(cacheKey, out val))
                {
                    val = loader(DataSourceName, usernum);
                    cache.Add(cacheKey, val);
                }
            }

            // The cast throws InvalidCastException if the same key was earlier filled with a value
            // of another type.
            return (T)val;
        }

        public void ClearUserDefinedCollection<T>(long usernum) where T : class
        {
            string cacheKey = typeof(T).ToString();
            ClearUserDefinedCollection(usernum, cacheKey);
        }

        /// <summary>
        /// Goes through GetUserDefinedCache, so clearing a key for a user with no cache creates an
        /// empty dictionary for that user.
        /// </summary>
        public void ClearUserDefinedCollection(long usernum, string cacheKey)
        {
            var cache = GetUserDefinedCache(usernum);
            lock (cache)
            {
                cache.Remove(cacheKey);
            }
        }

        public void ClearUserDefinedCache(long usernum)
        {
            Dictionary<string, object> cache = null;
            // Removing under the lock that guards creation keeps this from running between another
            // caller's second check and its TryAdd.
            lock (_lockObjectManager.GetLockObjectForCacheKey("MasterUserSpecificCache"))
            {
                TryRemove(usernum, out cache);
            }
        }

        public ICoreObjectList<IFilter> GetUserDefinedFilters(long userNum)
        {
            // T is inferred from the type the data access call returns, and that type's name
            // becomes the cache key.
            return GetUserDefinedCollection(
                userNum,
                (dsn, userid) =>
                {
                    return _dataAccessFacade.FilterDataAccess.GetUserDefinedFilters(dsn, userid);
                });
        }

        public ICoreObjectList<IFilterBarItem> GetUserDefinedFilterBarItems(long userNum)
        {
            return GetUserDefinedCollection(
                userNum,
                (dsn, userid) =>
                {
                    return _dataAccessFacade.FilterBarItemDataAccess.GetUserDefinedFilterBarItems(dsn, userid);
                });
        }

        public ICoreObjectList<IFilterBarItemUserSettings> GetFilterBarItemUserSettings(long userNum)
        {
            return GetUserDefinedCollection(
                userNum,
                (dsn, userid) =>
                {
                    return _dataAccessFacade.FilterBarItemUserSettingsDataAccess.GetFilterBarItemUserSettings(dsn, userid);
                });
        }
        #endregion
    }
}
