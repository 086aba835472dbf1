/*
 * Holds COM API objects in the session cache, keyed by the pair of system name and source name. A
 * pair is stored only once, and every stored object is released when the cache is disposed. The
 * class takes no locks of its own.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
    internal class RemoteConnectionCache : IDisposable
    {
        List<RemoteConnectionCacheItem> _items = new List<RemoteConnectionCacheItem>();
        private bool _isDisposed;

        internal static RemoteConnectionCache GetRemoteConnectionCache(Session _session)
        {
            object cacheObject;
            // The factory runs only when the key is empty. If the item under that key is not a
            // RemoteConnectionCache, the `as` cast yields null.
            _session.Cache.TryAddItem(
                CacheKey.RemoteConnectionCache, () => new RemoteConnectionCache(), out cacheObject);
            return cacheObject as RemoteConnectionCache;
        }

        internal void CacheConnection(
            string systemName, 
            string sourceName, 
            OBAPILib.IOBAPI api)
        {
            //  Check for this connection already being in the cache
            if (FindConnection(systemName, sourceName) != null)
                return;

            // This point is reached only for a new pair. When the pair is already stored, the api
            // argument is neither kept nor released, so the caller still owns it.
            RemoteConnectionCacheItem item = new RemoteConnectionCacheItem();

            item._systemName = systemName;
            item._objectName = sourceName;
            item._api = api;

            _items.Add(item);
        }

        private OBAPILib.IOBAPI FindConnection(
            string systemName, 
            string sourceName)
        {
            //  Search the cache for this connection
            foreach (RemoteConnectionCacheItem item in _items)
            {
                // string.Compare with no options is culture-sensitive and case-sensitive, so names
                // differing only in case are stored as separate pairs.
                if (!(string.Compare(sourceName, item._objectName) == 0))
                    continue;
                if (!(string.Compare(systemName, item._systemName) == 0))
                    continue;
                return item._api;
            }

            return null;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (!this._isDisposed)
            {
                foreach (RemoteConnectionCacheItem item in _items)
                {
                    // Releases each cached COM object through the shared utility and then clears
                    // the reference. The finalizer path runs the same code.
                    Meldanix.Public.Utility.ReleaseComObject(item._api);
                    item._api = null;
                }
                _items.Clear();
                this._isDisposed = true;
            }
        }

        ~RemoteConnectionCache()
        {
            Dispose(false);
        }
        #endregion

        class RemoteConnectionCacheItem
        {
            public string _systemName = String.Empty;
            public string _objectName = String.Empty;
            public OBAPILib.IOBAPI _api;
        }
    }

   

}
