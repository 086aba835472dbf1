using System;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Object to store any value in a cache for a specified amount of time
    /// </summary>
    internal sealed class CachedObject<T>
    {
        private readonly T _objectToCache;
        private readonly TimeSpan _cacheDuration;
        private readonly DateTime _createdTime;

        /// <summary>
        /// Create a new cached object
        /// </summary>
        /// <param name="objectToCache">The object to be cached</param>
        /// <param name="cacheDurationInMinutes">How long to cache the object in minutes</param>
        public CachedObject(T objectToCache, int cacheDurationInMinutes)
        {
            _objectToCache = objectToCache;
            // With 1440 minutes this is 24 hours; zero makes the value expire as soon as any time
            // has passed.
            _cacheDuration = TimeSpan.FromMinutes(cacheDurationInMinutes);
            // UTC avoids clock jumps from daylight saving changes when comparing against the
            // expiry time.
            _createdTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Tries to retrieve the cached object.
        /// </summary>
        /// <param name="cachedValue">
        /// When this method returns, it contains the cached object with the specified key
        /// if it has not yet expired; otherwise it contains the default value used in the
        /// cached object.</param>
        /// <returns>true if the cached object has not yet expired; otherwise, false.</returns>
        public bool TryGet(out T cachedValue)
        {
            cachedValue = default!;

            DateTime currentTime = DateTime.UtcNow;
            // Strictly greater, so a read at exactly created time plus duration still counts as
            // valid.
            if (currentTime > _createdTime.Add(_cacheDuration))
            {
                return false;
            }

            cachedValue = _objectToCache;
            return true;
        }
    }
}
