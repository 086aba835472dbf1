using System.Collections.Generic;
using System.Linq;
using System;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Keyed cache whose writes are serialized by one lock.
    /// </summary>
    internal class LockingItemCollection<TKey, TValue> : IReadOnlyLockingItemCollection<TKey, TValue>
    {
        private readonly object _lock;
        private readonly Dictionary<TKey, TValue> _itemDictionary;

        public LockingItemCollection() 
        {
            _lock = new object();
            _itemDictionary = new Dictionary<TKey, TValue>();
        }

        public TValue GetOrAdd(TKey key,  Func<TKey, TValue> valueFactory)
        {
            TValue cachedInMemoryValue;
            // First lookup takes the lock only briefly, so a cached hit never runs the factory.
            if (!TryGetValue(key, out cachedInMemoryValue))
            {
                lock (_lock)
                {
                    // Re-checked under the lock so only one thread runs the factory and adds a
                    // given key.
                    if (!_itemDictionary.TryGetValue(key, out cachedInMemoryValue))
                    {
                        // The factory runs while the lock is held, so a slow factory blocks all
                        // other adds.
                        cachedInMemoryValue = valueFactory.Invoke(key);
                        _itemDictionary.Add(key, cachedInMemoryValue);
                    }
                }
            }

            return cachedInMemoryValue;
        }

        /// <summary>
        /// Adds a new key and value to the collection, bypassing the use of a factory function
        /// </summary>
        /// <param name="key">The key to be added</param>
        /// <param name="value">The value to be added</param>
        public void Add(TKey key, TValue value) 
        {
            lock (_lock)
            {
                // Dictionary.Add throws on a duplicate key, including one already added by
                // GetOrAdd.
                _itemDictionary.Add(key, value);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_lock)
            {
                return _itemDictionary.TryGetValue(key, out value);
            }
        }

        public IList<TValue> ToList()
        {
            // Returns a snapshot list; later additions do not appear in it.
            lock (_lock)
            {
                return _itemDictionary.Values.ToList();
            }
        }
    }
}
