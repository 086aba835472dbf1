/*
 * Keeps up to 100 external documents per session, keyed by document ID, in a concurrent dictionary
 * held in the session cache. CacheDocument ignores an ID already present; when the cache is full,
 * it evicts and disposes one entry before adding. FindDocument and RemoveDocument look up or drop
 * entries without disposing them, and disposing the cache disposes every document still held.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Meldanix.Core
{
    internal class ExternalDocumentCache : IDisposable
    {
        private const int MAX_SIZE = 100;

        private bool _isDisposed;
        private ConcurrentDictionary<long, ExternalDocument> _documents =
            new ConcurrentDictionary<long, ExternalDocument>();

        /// <summary>
        /// Returns the session's shared instance, created through TryAddItem on first use; the
        /// result is null if the item stored under that key is of another type.
        /// </summary>
        public static ExternalDocumentCache GetExternalDocumentCache(Session session)
        {
            object documentCache;
            session.Cache.TryAddItem(CacheKey.ExternalReferenceCounter, new Func<object>(() =>
            {
                return new ExternalDocumentCache();
            }), out documentCache);

            return documentCache as ExternalDocumentCache;
        }

        internal void CacheDocument(ExternalDocument retDoc)
        {
            if (!_documents.ContainsKey(retDoc.ID))
            {
                // Evicts whichever entry the enumeration yields first, in no defined order; that
                // document's Dispose also calls RemoveDocument.
                if (_documents.Count >= MAX_SIZE)
                {
                    foreach (KeyValuePair<long, ExternalDocument> kvp in _documents)
                    {
                        ExternalDocument old;
                        _documents.TryRemove(kvp.Key, out old);
                        if (kvp.Value != null)
                        {
                            kvp.Value.Dispose();
                        }
                        break;
                    }
                }
                _documents.TryAdd(retDoc.ID, retDoc);
            }
        }

        internal bool FindDocument(long documentID, out ExternalDocument retDoc)
        {
            return _documents.TryGetValue(documentID, out retDoc);
        }

        /// <summary>
        /// Does not dispose the document; ExternalDocument.Dispose calls this to drop itself.
        /// </summary>
        internal void RemoveDocument(long documentID)
        {
            ExternalDocument doc = null;
            if (_documents.TryGetValue(documentID, out doc))
            {
                _documents.TryRemove(documentID, out doc);
            }
        }

        /// <summary>
        /// Errors while disposing are ignored, so one failing document does not stop the rest.
        /// </summary>
        private void clearCache()
        {
            foreach (KeyValuePair<long, ExternalDocument> kvp in _documents)
            {
                try
                {
                    kvp.Value.Dispose();
                }
                catch { }
            }
            _documents.Clear();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    clearCache();
                }
            }
            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
