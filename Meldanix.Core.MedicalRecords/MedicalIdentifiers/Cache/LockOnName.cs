/*
 * Hands out one lock object per external key and one per internal ID, creating each on demand, so
 * callers can serialize work on a single record without blocking the others. Two dictionaries hold
 * the objects. The Update methods copy an existing object from one dictionary into the other, so
 * that both keys of one record can end up sharing a lock. A single private monitor guards every
 * dictionary access, and RemoveLockObject drops both of a record's entries when it leaves the
 * cache.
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
    internal sealed class LockOnName<TKey>
    {
        /// <summary>
        /// External keys are matched with the comparer passed to the constructor, so equality
        /// follows the same rules as the caller's own dictionary.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<TKey, object> _backingDictionary;
        private readonly System.Collections.Generic.Dictionary<long, object> _internalIDDictionary;
        private readonly object _lockObject = new object();

        public LockOnName(System.Collections.Generic.IEqualityComparer<TKey> comparer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(comparer);

            _backingDictionary = new System.Collections.Generic.Dictionary<TKey, object>(comparer);
            _internalIDDictionary = new System.Collections.Generic.Dictionary<long, object>();
        }

        /// <summary>
        /// Called after a load by external key: reuses that key's lock, creating one if absent, and
        /// registers the same object under the internal ID. If the internal ID already has a lock,
        /// tryAdd leaves it in place and the two keys keep separate objects.
        /// </summary>
        public void UpdateInternalKeyForExternalKey(TKey key, long internalID)
        {
            lock (_lockObject)
            {
                if (!_backingDictionary.TryGetValue(key, out object value))
                {
                    Meldanix.Logging.TraceLogWriter.Write($"Could not find lock for Exernal ID: {key} when attempting to update it for internal ID: {internalID}. Adding new lock");
                    value = new object();
                    tryAdd(_backingDictionary, key, value);
                }

                tryAdd(_internalIDDictionary, internalID, value);
            }
        }

        /// <summary>
        /// Same linking in the other direction, used after a load by internal ID; an external key
        /// that already has a lock keeps its own object.
        /// </summary>
        public void UpdateExternalKeyForInternalKey(long internalID, TKey key)
        {
            lock (_lockObject)
            {
                if (!_internalIDDictionary.TryGetValue(internalID, out object value))
                {
                    Meldanix.Logging.TraceLogWriter.Write($"Could not find lock for internal ID: {internalID} when attempting to update it for Exernal ID: {key}. Adding new lock");
                    value = new object();
                    tryAdd(_internalIDDictionary, internalID, value);
                }

                tryAdd(_backingDictionary, key, value);
            }
        }

        public object GetLockObjectForKey(TKey key)
        {
            lock (_lockObject)
            {
                if (!_backingDictionary.TryGetValue(key, out object value))
                {
                    Meldanix.Logging.TraceLogWriter.Write($"Could not find lock for {key} adding to NamedLockCache");
                    value = new object();
                    _backingDictionary.Add(key, value);
                }

                return value;
            }
        }

        public object GetLockObjectForKey(long key)
        {
            lock (_lockObject)
            {
                if (!_internalIDDictionary.TryGetValue(key, out object value))
                {
                    Meldanix.Logging.TraceLogWriter.Write($"Could not find lock for {key} adding to NamedLockCache");
                    value = new object();
                    _internalIDDictionary.Add(key, value);
                }

                return value;
            }
        }

        /// <summary>
        /// Threads already holding a removed object keep using it, and the next GetLockObjectForKey
        /// call for either key creates a fresh one.
        /// </summary>
        public void RemoveLockObject(TKey key, long internalKey)
        {
            lock (_lockObject)
            {
                Meldanix.Logging.TraceLogWriter.Write($"Removing lock for {key} from NamedLockCache");
                _backingDictionary.Remove(key);
                _internalIDDictionary.Remove(internalKey);
            }
        }
        /// <summary>
        /// Returns false instead of throwing when the key is already present, so the first object
        /// stored for a key is the one that stays.
        /// </summary>
        private bool tryAdd(System.Collections.Generic.Dictionary<TKey, object> dictionary, TKey key, object value)
        {
            try
            {
                dictionary.Add(key, value);
            }
            catch (System.ArgumentException)
            {
                return false;
            }
            return true;
        }

        private bool tryAdd(System.Collections.Generic.Dictionary<long, object> dictionary, long key, object value)
        {
            try
            {
                dictionary.Add(key, value);
            }
            catch (System.ArgumentException)
            {
                return false;
            }
            return true;
        }
    }
}
