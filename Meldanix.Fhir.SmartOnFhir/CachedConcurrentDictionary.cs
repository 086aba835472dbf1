using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// A thread safe concurrent dictionary which allows caching for a period of time.
    /// The cache duration can be customized when creating the dictionary.
    /// </summary>
    /// <typeparam name="T">The object type to store in the cache</typeparam>
    internal sealed class CachedConcurrentDictionary<T>
    {
        /// <summary>
        /// Duration in minutes, copied into every entry when it is added, so one dictionary gives
        /// all its entries the same lifetime.
        /// </summary>
        private readonly int _cacheDuration;
        /// <summary>
        /// Keys match without regard to case, so issuers differing only in letter case share one
        /// cache entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, CachedObject<T>> _cachedObjects = new ConcurrentDictionary<string, CachedObject<T>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Create a new cache with a specified duration.
        /// </summary>
        /// <param name="cacheDurationInMinutes">The length of time in minutes to cache values.</param>
        public CachedConcurrentDictionary(int cacheDurationInMinutes = 1440 /* 24 hours */)
        {
            _cacheDuration = cacheDurationInMinutes;
        }

        /// <summary>
        /// Attempts to add the specified key and value to the <see cref="CachedConcurrentDictionary{T}"/>.
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="value">The value of the element to add. The value can be null for reference types.</param>
        /// <returns>
        /// true if the key/value pair was added to the <see cref="CachedConcurrentDictionary{T}"/> successfully; false if the key already exists.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">key is null.</exception>
        /// <exception cref="System.OverflowException">THe dictionary already contains the maximum number of elements (<see cref="F:System.Int32.MaxValue"/>.</exception>
        public bool TryAdd(string key, T value)
        {
            // The expiry clock starts here, when the value is wrapped, not when the key was first
            // asked for.
            var cachedObject = new CachedObject<T>(value, _cacheDuration);
            // An existing key, even an expired one not yet read, makes this return false and keeps
            // the old entry.
            return _cachedObjects.TryAdd(key, cachedObject);
        }

        /// <summary>
        /// Gets the value associated with the specified key from the cache (will return null when the key has expired).
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        /// <param name="value">When this method returns, <paramref name="value"/> contains the object from
        /// the cache with the specified key (if it hasn't expired) or the default value of the type if the
        /// operation failed (or has expired).</param>
        /// <returns>
        /// true if the <see cref="CachedConcurrentDictionary{T}"/> successfully found key and
        /// has not yet expired; otherwise, false.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">key is null.</exception>
        public bool TryGetValue(string key, out T value)
        {
            value = default!;

            // An expired entry is removed only when it is read; entries never read again stay in
            // memory.
            if (_cachedObjects.TryGetValue(key, out CachedObject<T> cachedObject))
            {
                if (cachedObject.TryGet(out value) == false)
                {
                    // Removing on expiry lets the next TryAdd for this key succeed with a fresh
                    // value.
                    _cachedObjects.TryRemove(key, out _);
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
