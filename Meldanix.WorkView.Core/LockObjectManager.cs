/*
 * Gives each cache key one shared lock object, created on first request and kept in a concurrent
 * map for later callers.
 */
using System.Collections.Concurrent;

using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core {
    internal class LockObjectManager {
        private ConcurrentDictionary<string, object> _lockObjectMap = new ConcurrentDictionary<string, object>();

        internal object GetLockObjectForCacheKey(string cacheKey) {
            object lockObject = null;
            if (!_lockObjectMap.TryGetValue(cacheKey, out lockObject)) {
                // Rechecking under the lock stops two threads that both missed from creating
                // different objects for the same key.
                lock (_lockObjectMap) {
                    if (!_lockObjectMap.TryGetValue(cacheKey, out lockObject)) {
                        lockObject = new object();

                        _lockObjectMap.TryAdd(cacheKey, lockObject);
                    }
                }
            }
            return lockObject;
        }
    }
}
