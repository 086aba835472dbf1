using System;
using System.Collections;
using Meldanix.Common;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core
{
    public class SessionStateService : ISessionStateService
    {
        /// <summary>
        /// All runtime variables for a session live in this one hashtable.
        /// </summary>
        private const string RUNTIME_VARIABLE_CACHE_KEY = "Workview_Runtime_Variable_Cache";

        private ILegacyWorkView _legacyWorkView;

        public SessionStateService(ILegacyWorkView legacyWorkView)
        {
            _legacyWorkView = legacyWorkView;
        }

        public object GetRuntimeVariable(ISession session, string key)
        {
            Hashtable cache = GetHashtable(session, RUNTIME_VARIABLE_CACHE_KEY);
            // A stored null cannot be told apart from a missing key here, so both end in the
            // exception below.
            object value = cache[key];
            if (value == null)
            {
                // The re-read under the lock gives a concurrent writer one more chance before the
                // exception is thrown.
                lock (cache.SyncRoot)
                {
                    value = cache[key];
                    if (value == null)
                    {
                        throw new Exception("Failed to get property from Session cache.");
                    }
                }
            }

            return value;
        }

        public bool TryGetRuntimeVariable(ISession session, string key, out object value)
        {
            value = null;
            Hashtable cache = GetHashtable(session, RUNTIME_VARIABLE_CACHE_KEY);
            // A key present with a null value passes this test and is returned as null.
            if (cache.ContainsKey(key))
            {
                value = cache[key];
                return true;
            }

            return false;
        }

        public void SetRuntimeVariable(ISession session, string key, object value)
        {
            // Key must not be null; Hashtable rejects null keys.
            Guard.VerifyArgumentNotNull(key, "Session Variable Key");

            Hashtable cache = GetHashtable(session, RUNTIME_VARIABLE_CACHE_KEY);
            if (cache.ContainsKey(key))
            {
                // Existing keys are overwritten, so setting a variable twice never throws.
                cache[key] = value;
                return;
            }

            cache.Add(key, value);
        }

        public void RemoveRuntimeVariable(ISession session, string key)
        {
            Hashtable cache = GetHashtable(session, RUNTIME_VARIABLE_CACHE_KEY);
            if (cache.Contains(key))
            {
                cache.Remove(key);
            }
        }

        public bool ContainsKey(ISession session, string key)
        {
            return GetHashtable(session, RUNTIME_VARIABLE_CACHE_KEY).ContainsKey(key);
        }

        public Hashtable GetHashtable(ISession session, string cacheKey)
        {
            return _legacyWorkView.SessionStateService_GetHashtable(session, cacheKey);
        }

        /// <summary>
        /// Try add an item to the session cache if it doesn't already exist.
        /// </summary>
        /// <typeparam name="T">The item's type.</typeparam>
        /// <param name="session">The session for which to check the cache.</param>
        /// <param name="key">The item's key.</param>
        /// <param name="value">A function that returns the item to add to the cache.</param>
        /// <param name="existingValue">The existing item in the cache, if found.</param>
        /// <returns>True if a new item was added to the cache, or false if the item already exists in the cache.</returns>
        public bool TryAddItem<T>(ISession session, long key, Func<T> value, out T existingValue)
        {
            // The factory is forwarded as given, and whether it is invoked when the item already
            // exists is up to that implementation.
            return _legacyWorkView.SessionStateService_TryAddItem(session, key, value, out existingValue);
        }

        public bool TryGetItem(ISession session, long key, out object objout)
        {
            return _legacyWorkView.SessionCache_TryGetItem(session, key, out objout);
        }

        public bool AddItem(ISession session, long key, object obj)
        {
            return _legacyWorkView.SessionCache_AddItem(session, key, obj);
        }

        public void AddItem(ISession session, long key, object obj, bool removeExisting)
        {
            _legacyWorkView.SessionCache_AddItem(session, key, obj, removeExisting);
        }

        public object RemoveItem(ISession session, long key, bool shouldDispose)
        {
            return _legacyWorkView.SessionCache_RemoveItem(session, key, shouldDispose);
        }

        public bool TryGetItem<T>(ISession session, long key, out T objout)
        {
            return _legacyWorkView.SessionCache_TryGetItem(session, key, out objout);
        }
    }
}
