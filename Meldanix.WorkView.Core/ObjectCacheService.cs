using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.WorkView.Fake;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Object caching service over session state.
    /// </summary>
    internal class ObjectCacheService : IObjectCacheService
    {
        /// <summary>
        /// Log message formats take their arguments in the order shown; keep the placeholders
        /// aligned with the string.Format calls.
        /// </summary>
        private const string CACHE_ADD_MESSAGE = "(ObjectID: {0}/ClassID: {1}) added to cache with GetMode: {2} and timeout of {3} msecs";
        private const string CACHE_HIT_MESSAGE = "Cache hit for ObjectID: {0} and GetMode: {1}";
        private const string CACHE_REMOVE_MESSAGE = "(ObjectID: {0}/ClassID: {1}) with GetMode: {2} removed from cache";
        /// <summary>
        /// Fixed session cache slot that holds this service's per-session dictionary; another user
        /// of the same slot would collide with it.
        /// </summary>
        private const long OBJECT_CACHE_KEY = 4984;

        /// <summary>
        /// Static, so the double-checked creation below is serialised across all sessions and
        /// instances.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectCacheService"/> class.
        /// Caching service uses <see cref="ILegacyWorkView"/> to manage session state.
        /// </summary>
        /// <param name="legacyWorkView">Manages session state.</param>
        public ObjectCacheService(ILegacyWorkView legacyWorkView)
        {
            Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
            _legacyWorkView = legacyWorkView;
        }

        #region Interface Methods

        /// <summary>
        /// Adds an object added to session cache with the given key.
        /// </summary>
        /// <param name="session">The session to cache data from.</param>
        /// <param name="obj">The object to add to the cache.</param>
        /// <param name="millisecondLifeSpan">The lifespan in milliseconds of the object in the cache defaulted at 0 (no expiration).</param>
        public void AddCacheObject(ISession session, IObject obj, long millisecondLifeSpan = 0)
        {
            // Any earlier entry under the same (object, class, mode) key is removed and disposed
            // before the new one is added, so Add never throws on a duplicate.
            var dict = IntializeCache(session);

            string key = MakeObjectKey(obj);

            //If we already have an existing value in cache, dispose of it
            if (dict.TryGetValue(key, out CacheItem prevVal))
            {
                dict.Remove(key);
                prevVal.Dispose();
            }

            _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.ObjectCacheService).WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed,
                () => string.Format(CACHE_ADD_MESSAGE, obj.ID, obj.ClassID, obj.GetMode, millisecondLifeSpan));

            // A lifespan of 0 means never expire; for example 30000 gives now plus 30 seconds.
            DateTime expireTimestamp = SetExpiration(millisecondLifeSpan);

            //Add/Overwrite the object to the cache with appropriate lifespan.
            dict.Add(key, new CacheItem(obj, expireTimestamp));

            //Clear out old entries when we have the lock for writing to cache anyway.
            RemoveExpiredItems(dict);
        }

        /// <summary>
        /// Gets an object with the given key from cache and returns null if not attempted to be cached <see cref="AddCacheObject(ISession, IObject, long)"/>.
        /// If it's not cached it will call the getObject delegate and cache the result if the class supports this optimization.
        /// </summary>
        /// <param name="session">The session to retrieve the cache from.</param>
        /// <param name="wvClass">The class from the object.</param>
        /// <param name="objectId">The object id.</param>
        /// <param name="getMode">Get mode of the IObject.</param>
        /// <param name="getObject">A function to object retrieval from the data source.</param>
        /// <returns>The object from cache or the result of the delegate.</returns>
        public IObject GetOrAddObject(ISession session, IClass wvClass, long objectId, GetObjectFlags getMode,
            Func<IObject> getObject)
        {
            // passthrough no caching in GetOriginalValues mode
            if (getMode == GetObjectFlags.GetOriginalValues || !wvClass.Flags.HasFlag(ClassFlags.CacheObjectsAsFetched)) 
            {
                // Objects fetched for original values, or of classes not marked cacheable, are
                // neither read from nor written to the cache.
                return getObject();
            }

            var dict = IntializeCache(session);

            // 1) Attempt (OID,CID,GetMode) fetch from cache /or/
            // 2) Attempt to fetch based on GetMode hierarchy:
            //    Optional object data
            //    --> Minimal object data
            //    --> Data & Workflow
            // 3) Finally, attempt to fetch from data source & cache

            var objectKey = MakeObjectKey(wvClass.ID, objectId, getMode);

            //// Step 1: First check the cache with without attempting to retrieve any modified object from the database.
            RemoveExpiredItems(dict);

            // Expired entries were purged just above, so a hit here is never stale.
            if (tryGetObjectFromCacheAndLog(session, dict, objectKey, objectId, out CacheItem item))
            {
                return item?.Object as IObject;
            }

            //// Step 2: Logic for supporting GetMode hierarchy...
            //// Let get fetch API becomes more robust if fetch mode isn't enough 
            //// (eg: attributes in object parent only known at runtime in lookup)
            if (getMode == GetObjectFlags.GetMinimal || getMode == GetObjectFlags.GetData)
            {
                // Check for optional data first
                objectKey = MakeObjectKey(wvClass.ID, objectId, GetObjectFlags.GetOptional);
                // An object cached with optional data also satisfies a minimal or data request, so
                // it is tried first.
                if (tryGetObjectFromCacheAndLog(session, dict, objectKey, objectId, out item))
                {
                    return item?.Object as IObject;
                }

                // Then, check for minimal data second (lesser included case)
                if (getMode == GetObjectFlags.GetData)
                {
                    // Only a data request falls back to a minimal entry; a minimal request never
                    // uses a data entry.
                    objectKey = MakeObjectKey(wvClass.ID, objectId, GetObjectFlags.GetMinimal);
                    if (tryGetObjectFromCacheAndLog(session, dict, objectKey, objectId, out item))
                    {
                        return item?.Object as IObject;
                    }
                }
            }

            //// Step 3: Attempt to fetch if not in cache and cache if successful for any future use.
            IObject wvObject = getObject();

            //// Set GetMode on successful object retrieval so recaching alignes with current fetch API.
            if (wvObject.GetMode == GetObjectFlags.Unknown)
            {
                // The mode is stamped before caching because the cache key is built from the
                // object's GetMode; an Unknown mode would store it under a key no lookup uses.
                wvObject.GetMode = getMode;
            }

            // The class's CacheDuration becomes the lifespan, so 0 there means the entry never
            // expires.
            AddCacheObject(session, wvObject, ((IClassProperties)wvObject.Class).CacheDuration);

            return wvObject;
        }

        /// <summary>
        /// Tries to remove an object with the given key if it is in the cache.
        /// </summary>
        /// <param name="session">The session that contains the cache.</param>
        /// <param name="classId">The class id.</param>
        /// <param name="objectId">The object id.</param>
        /// <returns>Returns true if the object was removed.</returns>
        public bool TryRemoveObject(ISession session, long classId, long objectId)
        {
            // The prefix ends in a colon so that, for example, object 12 class 3 does not also
            // match object 12 class 34.
            var objectFound = false;
            var dict = IntializeCache(session);

            string keyPrefix = MakeObjectKeyPrefix(classId, objectId);

            var keys = new List<string>();
            // Matching keys are collected first because the dictionary cannot be modified while
            // enumerating it.
            foreach (string key in dict.Keys)
            {
                if (key.StartsWith(keyPrefix))
                {
                    keys.Add(key);
                }
            }

            foreach (string key in keys)
            {
                // Every cached mode of the object is removed, not just one.
                ISessionDiagnosticsHelper diagHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.ObjectCacheService);

                if (dict.TryGetValue(key, out CacheItem item))
                {
                    dict.Remove(key);
                    item.Dispose();

                    diagHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed, () =>
                        string.Format(CACHE_REMOVE_MESSAGE, ((IObject)item.Object).ID, ((IObject)item.Object).ClassID, ((IObject)item.Object).GetMode));

                    objectFound = true;
                }
            }
            
            // Expired entries are also purged on removal, so cleanup happens on every cache call.
            RemoveExpiredItems(dict);
            return objectFound;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Attempt to retrieve the object from the cache and log the success.
        /// </summary>
        /// <param name="session">The session from which the cache is stored.</param>
        /// <param name="dict">The session object cache.</param>
        /// <param name="key">The key of the specific object in the cache.</param>
        /// <param name="objectId">The object id.</param>
        /// <param name="item">The wrapper that contains the cached object.</param>
        /// <returns>True if the object was in the cache, otherwise false.</returns>
        private bool tryGetObjectFromCacheAndLog(ISession session, IDictionary<string, CacheItem> dict, string key, long objectId, out CacheItem item)
        {
            if (dict.TryGetValue(key, out item))
            {
                // The item may hold a non-IObject, giving null here and a failure when the log
                // delegate runs.
                IObject wvObject = item.Object as IObject;

                _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.ObjectCacheService).WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed,
                    () => string.Format(CACHE_HIT_MESSAGE, objectId, wvObject.GetMode));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Lazy instantiation of the Cache for the current Session.
        /// </summary>
        /// <param name="session">The session to check for the cache.</param>
        /// <returns>The object cache.</returns>
        private IDictionary<string, CacheItem> IntializeCache(ISession session)
        {
            object obj = null;
            // The first check runs without the lock so the common case of an existing cache costs
            // no locking.
            if (!_legacyWorkView.SessionCache_TryGetItem(session, OBJECT_CACHE_KEY, out obj))
            {
                // Lock the entire session cache when we're manipulating the session's object cache so we don't
                // get a stale cache object.
                lock (_lock)
                {
                    // Check again after the lock in case another thread set the object cache during our lock
                    if (!_legacyWorkView.SessionCache_TryGetItem(session, OBJECT_CACHE_KEY, out obj))
                    {
                        obj = new DisposableDictionary<string, CacheItem>();
                        // The final true argument asks the session cache to replace any existing
                        // item under this key.
                        _legacyWorkView.SessionCache_AddItem(session, OBJECT_CACHE_KEY, obj, true);
                    }
                }
            }

            // If the slot holds something other than this dictionary type, null is returned and
            // callers will fail on it.
            return obj as IDictionary<string, CacheItem>;
        }

        /// <summary>
        /// Removes any items from the dictionary that have expired.
        /// </summary>
        /// <param name="dict">The dictionary to remove expired elements from.</param>
        private void RemoveExpiredItems(IDictionary<string, CacheItem> dict)
        {
            var expiredItems = new List<string>();
            // Local time is used both here and when setting expiry, so the two comparisons stay
            // consistent.
            DateTime now = DateTime.Now;

            //Get all the objects with expired timestamps.
            foreach (var keyvp in dict)
            {
                if (keyvp.Value.ExpireTime < now)
                {
                    expiredItems.Add(keyvp.Key);
                }
            }

            foreach (string key in expiredItems)
            {
                dict.TryGetValue(key, out CacheItem prevVal);
                dict.Remove(key);
                // Evicted items are disposed as well as removed, so a caller must not keep using
                // an object after it expires.
                prevVal?.Dispose();
            }
        }

        // Caching strategy for objects
        /// <summary>
        /// Determines the expiration timestamp according to the millisecond lifespan.
        /// </summary>
        /// <param name="millisecondsLifeSpan">The length of time until the object expires in the cache so it is evicted in ms.</param>
        /// <returns>The time after which the object is considered expired and is subject to removal.</returns>
        private DateTime SetExpiration(long millisecondsLifeSpan)
        {
            if (millisecondsLifeSpan == 0) //zero indicates no expiration
            {
                // MaxValue never compares as earlier than now, so such entries are only removed
                // explicitly or by replacement.
                return DateTime.MaxValue; //generally meaning 9999 when cast to string
            }

            return DateTime.Now + TimeSpan.FromMilliseconds(millisecondsLifeSpan);
        }

        private string MakeObjectKeyPrefix(long classId, long objectId)
        {
            // Keys have the form objectId:classId:mode, for example "12:3:GetData".
            return string.Format("{0}:{1}:", objectId, classId);
        }

        private string MakeObjectKey(long classId, long objectId, GetObjectFlags getMode)
        {
            return MakeObjectKeyPrefix(classId, objectId) + getMode;
        }

        private string MakeObjectKey(IObject obj)
        {
            return MakeObjectKey(obj.ClassID, obj.ID, obj.GetMode);
        }
        #endregion
    }
}
