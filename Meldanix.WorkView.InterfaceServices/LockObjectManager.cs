/*
 * Hands out one lock object per cache key so DataSourceCache can serialize loads key by key. A
 * missing key gets its object under a lock on the map and is rechecked there, so callers racing on
 * the same key share one object.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices
{
    internal class LockObjectManager
    {
        private Dictionary<string, Object> _lockObjectMap = new Dictionary<string, Object>();

        internal Object GetLockObjectForCacheKey(string cacheKey)
        {
            Object lockObject = null;
            if (!_lockObjectMap.TryGetValue(cacheKey, out lockObject))
            {
                lock (_lockObjectMap)
                {
                    if (!_lockObjectMap.TryGetValue(cacheKey, out lockObject))
                    {
                        lockObject = new Object();
                        _lockObjectMap.Add(cacheKey, lockObject);
                    }
                }
            }
            return lockObject;
        }
    }
}
