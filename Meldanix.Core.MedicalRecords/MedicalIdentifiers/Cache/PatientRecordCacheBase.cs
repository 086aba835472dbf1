/*
 * Two-way cache of records, indexed by external key and by internal long ID, with a size limit and
 * an age limit. Get looks an entry up under a per-key lock from LockOnName, loads it through the
 * abstract LoadItemByKey overloads on a miss, and reloads it once it is older than the maximum
 * lifetime. New entries go into both dictionaries under _iterationLock, and evicting the entry
 * with the oldest add time keeps the external dictionary at its size limit. A lookup that finds
 * nothing is cached as an entry with a default item, so repeated misses return null without
 * reaching the provider until that entry expires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    internal abstract class PatientRecordCacheBase<TDataType, TKey>
        where TDataType : IUniqueID
    {
        private readonly System.Collections.Concurrent.ConcurrentDictionary<TKey, ICacheItem<TDataType, TKey>> _externalIDCache;
        private readonly System.Collections.Concurrent.ConcurrentDictionary<long, ICacheItem<TDataType, TKey>> _internalIDCache;
        private readonly long _maxSize;
        private readonly System.TimeSpan _maximumLifeTime;
        private readonly LockOnName<TKey> _lockManager;
        /// <summary>
        /// Held around every change to the two dictionaries, so that an entry is added to or
        /// removed from both of them together.
        /// </summary>
        private readonly object _iterationLock = new object();
        protected abstract TDataType LoadItemByKey(TKey key);
        protected abstract TDataType LoadItemByKey(long key);
        protected abstract TKey GetKeyForData(TDataType data);
        /// <summary>
        /// Counts downward from -1 so that each null load by external key gets its own internal ID:
        /// the first miss gets -1, the next -2.
        /// </summary>
        private long nextNullKeyID = -1;
        protected PatientRecordCacheBase(
            int maxCacheSize,
                System.TimeSpan maxCacheLifetime,
            System.Collections.Generic.IEqualityComparer<TKey> comparer)
        {
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(maxCacheSize, nameof(maxCacheSize));

            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(maxCacheLifetime.Ticks, nameof(System.TimeSpan.Ticks));

            Meldanix.Common.Guard.VerifyArgumentNotNull(comparer, nameof(comparer));

            _externalIDCache = new System.Collections.Concurrent.ConcurrentDictionary<TKey, ICacheItem<TDataType, TKey>>(comparer);
            _internalIDCache = new System.Collections.Concurrent.ConcurrentDictionary<long, ICacheItem<TDataType, TKey>>();
            _lockManager = new LockOnName<TKey>(comparer);

            _maxSize = maxCacheSize;
            _maximumLifeTime = maxCacheLifetime;
        }

        private long GetIDKeyForData(TDataType data)
        {
            if (data == null)
            {
                return nextNullKeyID--;
            }

            return data.ID;
        }

        protected TDataType Get(TKey key)
        {
            ICacheItem<TDataType, TKey> item = null;
            // Locking the key's own object lets different keys load in parallel. Two callers for
            // the same key wait in turn, so a miss is loaded once and the second caller finds it
            // in the cache.
            lock (_lockManager.GetLockObjectForKey(key))
            {
                if (!_externalIDCache.TryGetValue(key, out item))
                {
                    Meldanix.Logging.TraceLogWriter.Write($"Cache item {key} not found in cache. Refreshing from provider");
                    item = QueryAndAddToCache(key);
                }
                else if (IsPastMaximumAge(item))
                {
                    Meldanix.Logging.TraceLogWriter.Write($"Cache item {key} has exceded maximum age. Refreshing from provider");
                    item = RefreshItemInCache(item);
                }
            }

            return item.Item;
        }

        protected TDataType Get(long key)
        {
            ICacheItem<TDataType, TKey> item = null;
            lock (_lockManager.GetLockObjectForKey(key))
            {
                if (!_internalIDCache.TryGetValue(key, out item))
                {
                    Meldanix.Logging.TraceLogWriter.Write($"Cache item {key} not found in cache. Refreshing from provider");
                    item = QueryAndAddToCache(key);
                }
                else if (IsPastMaximumAge(item))
                {
                    // A null entry with a default external ID came from a load by internal ID and
                    // has no external key to reload through, so it is dropped and queried again by
                    // ID. Every other stale entry is reloaded by its external ID.
                    if (item.Item == null && System.Collections.Generic.EqualityComparer<TKey>.Default.Equals(item.ExternalID, default))
                    {
                        // Removed first because the TryAdd in QueryAndAddToCache never overwrites
                        // a key that is already present.
                        _internalIDCache.TryRemove(key, out _);
                        item = QueryAndAddToCache(key);
                    }
                    else
                    {
                        item = RefreshItemInCache(item);
                    }
                }
            }

            return item.Item;
        }

        private ICacheItem<TDataType, TKey> QueryAndAddToCache(TKey key)
        {
            TDataType data = LoadItemByKey(key);
            long id = GetIDKeyForData(data);

            ICacheItem<TDataType, TKey> cachedItem = new CacheItem(data, id, key);

            AddItemToCache(cachedItem);
            // Links the internal ID to this key's lock, so a later lookup by ID waits on the same
            // object as lookups by this key.
            _lockManager.UpdateInternalKeyForExternalKey(key, id);
            return cachedItem;
        }

        private ICacheItem<TDataType, TKey> QueryAndAddToCache(long key)
        {
            TDataType data = LoadItemByKey(key);

            if (data == null)
            {
                // Stored only in the internal dictionary, since its external key is default, and
                // it bypasses AddItemToCache and its size check.
                ICacheItem<TDataType, TKey> nullItem = new CacheItem(default, key, default);
                lock (_iterationLock)
                {
                    _internalIDCache.TryAdd(key, nullItem);
                }

                return nullItem;
            }

            TKey externalID = GetKeyForData(data);

            ICacheItem<TDataType, TKey> cachedItem = new CacheItem(data, key, externalID);

            AddItemToCache(cachedItem);
            _lockManager.UpdateExternalKeyForInternalKey(key, externalID);
            return cachedItem;
        }

        private void AddItemToCache(ICacheItem<TDataType, TKey> item)
        {
            lock (_iterationLock)
            {
                // With a limit of 100 and 100 external entries, the oldest is evicted first to
                // make room for this one.
                if (_externalIDCache.Count >= _maxSize)
                {
                    RemoveOldestItem();
                }

                _internalIDCache.TryAdd(item.InternalID, item);
                _externalIDCache.TryAdd(item.ExternalID, item);
            }
        }

        private ICacheItem<TDataType, TKey> RefreshItemInCache(ICacheItem<TDataType, TKey> item)
        {
            Meldanix.Logging.TraceLogWriter.Write($"Cache item {item.ExternalID} has exceded maximum age. Refreshing from provider");
            // Reloads through the external key even when called from Get(long). The provider call
            // runs outside _iterationLock, so a slow load does not hold up other cache changes.
            TDataType updatedData = LoadItemByKey(item.ExternalID);

            lock (_iterationLock)
            {
                // The old entry is removed under both keys before the new one goes in, because
                // TryAdd does not replace an existing entry.
                _externalIDCache.TryRemove(item.ExternalID, out _);
                _internalIDCache.TryRemove(item.InternalID, out _);
            }

            if (updatedData == null)
            {
                Meldanix.Logging.TraceLogWriter.Write($"Item {item.ExternalID} Was merged away or deleted since last query. ");
                // Lock entries are dropped, but a null entry is stored under both old keys, so
                // further lookups return null until it ages out.
                _lockManager.RemoveLockObject(item.ExternalID, item.InternalID);
                ICacheItem<TDataType, TKey> nullItem = new CacheItem(default, item.InternalID, item.ExternalID);
                lock (_iterationLock)
                {
                    _externalIDCache.TryAdd(nullItem.ExternalID, nullItem);
                    _internalIDCache.TryAdd(nullItem.InternalID, nullItem);
                }

                return nullItem;
            }

            long id = updatedData.ID;

            // The reloaded record can carry a different ID or external key. The new entry is
            // stored under those, and its old keys were already removed above.
            TKey updatedExternalID = GetKeyForData(updatedData);

            ICacheItem<TDataType, TKey> cachedItem = new CacheItem(updatedData, id, updatedExternalID);
            lock (_iterationLock)
            {
                _externalIDCache.TryAdd(cachedItem.ExternalID, cachedItem);
                _internalIDCache.TryAdd(cachedItem.InternalID, cachedItem);
            }

            return cachedItem;
        }

        private bool IsPastMaximumAge(ICacheItem<TDataType, TKey> item)
        {
            // Age is counted from CacheItem construction in local time. With a 10-minute lifetime,
            // an entry made at 9:00 becomes stale just after 9:10.
            return System.DateTime.Now - item.DateAdded > _maximumLifeTime;
        }

        private void RemoveOldestItem()
        {
            // Checked before sorting so that an empty dictionary does not yield a default pair to
            // remove.
            if (_externalIDCache.Count == 0)
            {
                return;
            }

            System.Collections.Generic.KeyValuePair<TKey, ICacheItem<TDataType, TKey>> oldestItem = new System.Collections.Generic.KeyValuePair<TKey, ICacheItem<TDataType, TKey>>();
            lock (_iterationLock)
            {
                oldestItem = System.Linq.Enumerable.FirstOrDefault(
                    System.Linq.Enumerable.OrderBy(_externalIDCache, kvp => kvp.Value.DateAdded));
            }

            Meldanix.Logging.TraceLogWriter.Write($"Cache is full removing oldest item : {oldestItem.Key} ");
            lock (_iterationLock)
            {
                if (!_externalIDCache.TryRemove(oldestItem.Key, out ICacheItem<TDataType, TKey> removedData))
                {
                    Meldanix.Logging.TraceLogWriter.Write($"Could not remove item from cache: {oldestItem.Key}. Cache Size is being exceeded {_externalIDCache.Count}");
                    return;
                }

                // Clears the matching internal entry and both lock entries, so the evicted record
                // leaves every index.
                _internalIDCache.TryRemove(removedData.InternalID, out _);
                _lockManager.RemoveLockObject(oldestItem.Key, removedData.InternalID);
            }
        }

        /// <summary>
        /// Immutable: DateAdded is stamped at construction, so a refresh replaces the whole object
        /// rather than updating it.
        /// </summary>
        private sealed class CacheItem : ICacheItem<TDataType, TKey>
        {
            public System.DateTime DateAdded { get; }
            public TDataType Item { get; }
            public long InternalID { get; }
            public TKey ExternalID { get; }

            public CacheItem(TDataType item, long internalID, TKey externalID)
            {
                Item = item;
                DateAdded = System.DateTime.Now;
                InternalID = internalID;
                ExternalID = externalID;
            }
        }
    }
}
