using System;
using System.Collections.Concurrent;

namespace Meldanix.Core
{
    /// <summary>
    /// A keyed cache of objects. Keys are any objects (types, strings, enum values); a value is
    /// built once per key and then shared. Values that are disposable are disposed when the cache
    /// is cleared or disposed.
    /// </summary>
    public class Cache : IDisposable
    {
        private readonly ConcurrentDictionary<object, Lazy<object>> _items = new ConcurrentDictionary<object, Lazy<object>>();

        /// <summary>
        /// Gets or sets the value cached under a key; reading a key that is not cached gives null.
        /// </summary>
        public object this[object key]
        {
            get
            {
                Lazy<object> item;
                return _items.TryGetValue(key, out item) ? item.Value : null;
            }
            set
            {
                Lazy<object> item = new Lazy<object>(() => value);
                _items[key] = item;
            }
        }

        /// <summary>
        /// Either adds the value built by <paramref name="value"/> under <paramref name="key"/>, or
        /// returns the value already cached there. The builder runs at most once per key.
        /// </summary>
        /// <returns>True if the value was added, false if an existing value was returned.</returns>
        public bool TryAddItem<T>(object key, Func<T> value, out T existingValue)
        {
            Lazy<object> created = new Lazy<object>(() => value());
            Lazy<object> item = _items.GetOrAdd(key, created);
            existingValue = (T)item.Value;
            return ReferenceEquals(item, created);
        }

        /// <summary>
        /// Like <see cref="TryAddItem{T}"/>, made for keys that are read far more often than they
        /// are added: a cached key is found without building anything.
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
            return TryAddItem(key, value, out existingValue);
        }

        /// <summary>
        /// Whether a value is cached under the key.
        /// </summary>
        public bool ContainsKey(object key)
        {
            return _items.ContainsKey(key);
        }

        /// <summary>
        /// Gets the value cached under the key; false, with the default value, when none is.
        /// </summary>
        public bool TryGetItem<T>(object key, out T value)
        {
            Lazy<object> item;
            if (_items.TryGetValue(key, out item))
            {
                value = (T)item.Value;
                return true;
            }
            value = default(T);
            return false;
        }

        /// <summary>
        /// Empties the cache, disposing the values that are disposable.
        /// </summary>
        public void Clear()
        {
            foreach (object key in _items.Keys)
            {
                Lazy<object> item;
                if (_items.TryRemove(key, out item) && item.IsValueCreated)
                {
                    (item.Value as IDisposable)?.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
