using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups;
using Meldanix.Logging;
using Meldanix.Services;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Canvas.Foundation.Services
{
    /// <summary>
    /// Cache for renditions.
    /// 
    /// When a request is made for a rendition will look to see if it exists in the cache.
    ///     If yes, returns rendition instance from the cache.
    ///     If no, retrieves rendition, adds it to the cache, then returns the rendition from the cache.
    /// 
    /// Maintains a mapping of specific documents to the rendtions that relate to them which
    /// allows us to remove renditions from the cache if needed
    /// </summary>
    internal sealed class RenditionCache
    {
        /// <summary>
        /// Fixed key under which the one RenditionCache instance for a session is stored in the
        /// session cache; any other item stored under the same key would break the typed lookup in
        /// GetCache.
        /// </summary>
        private const long RenditionCacheKeyId = 444;

        /// <summary>
        /// Static so that two threads creating the first cache for the same session cannot both add
        /// an instance.
        /// </summary>
        private static readonly object _getCacheLock = new object();
        private readonly object _instanceLock;

        /// <summary>
        /// Tracks which ItemCacher keys belong to each document so they can all be removed
        /// together; keys stored only through ItemCacher would never be invalidated.
        /// </summary>
        private readonly Dictionary<long, HashSet<string>> _documentIdToCachedRenditionKeys;
        private readonly Session _session;

        /// <summary>
        /// Instantiates a new instance of the RenditionCache class.
        /// </summary>
        private RenditionCache(Session session)
        {
            _documentIdToCachedRenditionKeys = new Dictionary<long, HashSet<string>>();
            _instanceLock = new object();
            _session = session;
        }

        /// <summary>
        /// Attempts to get the requested rendition from the cache. If it doesn't exist, will retrieve it from OnBase, 
        /// and add it to the cache.
        /// </summary>
        /// <param name="session">A Session instance containing the security information.</param>
        /// <param name="documentId">The DocumentID for which to retrieve the rendition.</param>
        /// <param name="revisionId">
        /// The RevisionID of the rendition to return. If set to a value lower than zero, the latest revision will be
        /// used.
        /// </param>
        /// <param name="renditionId">
        /// The RenditionID of the rendition to return. If set to a value lower than zero, the rendition from the 
        /// original file type will be returned. If set to zero, the default rendition will be returned.
        /// </param>
        /// <returns>
        /// Rendition with Rendition.ID = renditionId from the Revision with Revision.ID = revisionId.
        /// Will return null if no rendition could be found.
        /// </returns>
        public static Rendition GetRendition(Session session, long documentId, long revisionId = -1, long renditionId = -1)
        {
            return GetCache(session).GetRendition(documentId, revisionId, renditionId);
        }

        public static void InvalidateCachedRenditions(Session session, long documentId)
        {
            GetCache(session).InvalidateCachedRenditions(documentId);
        }

        private static RenditionCache GetCache(Session session)
        {
            // The check and the add must happen under one lock, otherwise two callers could each
            // build a cache and one document-to-key map would be lost.
            lock (_getCacheLock)
            {
                if (session.Cache.TryGetItem((CacheKey)RenditionCacheKeyId, out RenditionCache renditionCache))
                {
                    return renditionCache;
                }

                renditionCache = new RenditionCache(session);
                session.Cache.AddItem((CacheKey)RenditionCacheKeyId, renditionCache);
                return renditionCache;
            }
        }

        private Rendition GetRendition(long documentId, long revisionId = -1, long renditionId = -1)
        {
            lock (_instanceLock)
            {
                // A lookup is only possible when both ids are concrete; a negative revision or a
                // rendition of zero or below asks for "latest", "original" or "default", which is
                // resolved only by the fetch below.
                if (revisionId >= 0 && renditionId > 0)
                {
                    var key = GetKey(documentId, revisionId, renditionId);

                    if (ItemCacher.GetItem(_session, key) is Rendition cachedRendition)
                    {
                        return cachedRendition;
                    }
                }

                try
                {
                    // Any failure here is logged and turned into a null result, so callers must
                    // handle null rather than an exception.
                    var rendition = DocumentHelper.GetRenditionFromIds(_session, documentId, revisionId, renditionId);
                    if (!ShouldCacheRendition(rendition))
                    {
                        return rendition;
                    }

                    // The key uses the ids of the rendition actually returned, so a "latest"
                    // request (-1) is stored under the real revision, e.g. "12|3|5", and later
                    // concrete requests hit it.
                    var key = GetKey(documentId, rendition.RevisionID, rendition.ID);
                    ItemCacher.SetItem(_session, key, rendition);
                    // Registering the key is what lets InvalidateCachedRenditions find it; storing
                    // without registering would leave stale renditions after a document change.
                    SafeGetCachedRenditionKeys(documentId).Add(key);
                    return rendition;
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e);
                    return null;
                }
            }
        }

        private static string GetKey(long documentId, long revisionId, long renditionId)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", documentId, revisionId, renditionId);
        }

        private HashSet<string> SafeGetCachedRenditionKeys(long documentId)
        {
            // Re-entering the same lock is allowed because C# monitors are reentrant, so calling
            // this from GetRendition does not deadlock.
            lock (_instanceLock)
            {
                if (_documentIdToCachedRenditionKeys.TryGetValue(documentId, out var renditionKeys))
                {
                    return renditionKeys;
                }

                renditionKeys = new HashSet<string>();
                _documentIdToCachedRenditionKeys.Add(documentId, renditionKeys);
                return renditionKeys;
            }
        }

        private void InvalidateCachedRenditions(long documentId)
        {
            lock (_instanceLock)
            {
                if (!_documentIdToCachedRenditionKeys.TryGetValue(documentId, out var cachedRenditionKeys))
                {
                    return;
                }

                // The per-document set is removed only after every cached item is dropped, so a
                // later request for the document starts with an empty key set.
                foreach (var key in cachedRenditionKeys)
                {
                    ItemCacher.RemoveItem(_session, key);
                }
                
                _documentIdToCachedRenditionKeys.Remove(documentId);
            }
        }

        private bool ShouldCacheRendition(Rendition rendition)
        {
            // Renditions with any page on that disk group are returned uncached and so are fetched
            // again on every request.
            if (SettingsCache.IsAnyPageOnF3DiskGroup(_session.DataSourceName, rendition))
            {
                return false;
            }

            return true;
        }
    }
}
