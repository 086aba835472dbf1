using System;
using System.Collections.Concurrent;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A keyed cache of values that are built once and then shared (e.g. by one serialization
    /// context). Keys are any objects (strings, enum values, types).
    /// </summary>
    public class Cache
    {
        private readonly ConcurrentDictionary<object, Lazy<object>> _items = new ConcurrentDictionary<object, Lazy<object>>();

        /// <summary>
        /// Gets the value cached under <paramref name="key"/>, or builds it with
        /// <paramref name="value"/> and caches it. Made for keys that are read far more often than
        /// they are added: a cached key is found without building anything, and the builder runs
        /// at most once per key.
        /// </summary>
        /// <returns>True if the value was added, false if an existing value was returned.</returns>
        public bool TryAddItemHighCacheHit<T>(object key, Func<T> value, out T existingValue)
        {
            Lazy<object> item;
            if (_items.TryGetValue(key, out item))
            {
                existingValue = (T)item.Value;
                return false;
            }

            Lazy<object> created = new Lazy<object>(() => value());
            item = _items.GetOrAdd(key, created);
            existingValue = (T)item.Value;
            return ReferenceEquals(item, created);
        }
    }
}
