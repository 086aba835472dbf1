using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Configuration;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using CoreCache = Meldanix.Core.CacheKey;

namespace Meldanix.Services
{
    /// <summary>
    /// Static class to cache items for quick retrieval.
    /// </summary>
    /// <remarks>
    /// This class provides the backing caching mechanism for the web services WebObjects. 
    /// </remarks>
    public static class ItemCacher
    {
        /// <summary>
        /// Unused by the shown code; the cache is looked up in the session through
        /// CoreCache.WebClient_Cache instead.
        /// </summary>
        private const string CACHE_KEY = "WebClient_Cache";
        private const string DOCUMENT_KEY_PREFIX = "document_";
        private const string DOCUMENT_PROPERTIES_KEY_PREFIX = "documentProperties_";
        private const string FOLDER_KEY_PREFIX = "folder_";
        /// <summary>
        /// Cap on each recent text search list; AddTextSearchString trims the list back to this
        /// many entries.
        /// </summary>
        private const int SEARCH_STRING_COUNT = 25;
        private const string INTERNAL_TEXT_SEARCH = "internalTextSearch";
        private const string EXTERNAL_TEXT_SEARCH = "externalTextSearch";
        /// <summary>
        /// Shared by every session, and held only while a session's first cache dictionary is
        /// created.
        /// </summary>
        private static object _lock = new object();

        #region Methods

        /// <summary>
        /// Stores an object in the cache without expiration.
        /// Replaces any existing objects in the cache that map to the given key.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="key">Key to be used for caching the object</param>
        /// <param name="obj">The object to store in the cache</param>
        public static void SetItem(Session session, string key, object obj)
        {
            SetItem(session, key, obj, false, 0);
        }

        /// <summary>
        /// Stores an object in the cache with a specified lifespan.
        /// Replaces any existing objects in the cache that map to the given key.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="key">Key to be used for caching the object</param>
        /// <param name="obj">The object to store in the cache</param>
        /// <param name="milliSecondsLifeSpan">Number of milliseconds after which item expires</param>
        public static void SetItem(Session session, string key, object obj, long milliSecondsLifeSpan)
        {
            SetItem(session, key, obj, true, milliSecondsLifeSpan);
        }

        /// <summary>
        /// Stores an object in the cache with an optional specified lifespan. Replaces any existing objects in the cache that map to the given key.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="key">Key to be used for caching the object</param>
        /// <param name="obj">The object to store in the cache</param>
        /// <param name="expire">Whether the object expires; if false it never expires</param>
        /// <param name="millisecondLifeSpan">Number of milliseconds after which item expires; 0 uses the configured default timeout</param>
        public static void SetItem(Session session, string key, object obj, bool expire, long millisecondLifeSpan = 0)
        {
            // Each session has its own dictionary, so keys only need to be unique within one
            // session.
            IDictionary<string, CacheItem> cache = intializeCache(session);

            CacheItem cacheItem;
            // If an item with the specified key already exists, remove it from the cache.
            if (cache.TryGetValue(key, out cacheItem))
            {
                cache.Remove(key);
                cacheItem.Dispose();
            }

            // With expire false the item lives until DateTime.MaxValue; with expire true and 0 ms
            // it gets the configured ItemCacheTimeout in seconds.
            DateTime expirationTime = setExpiration(expire, millisecondLifeSpan);

            Logger.ILogger.LogWithProfile(LogLevel.Trace, "cache", "Setting item in item cache with item key: " +
                                    key + ". Expiration Time: " + expirationTime.ToString(CultureInfo.InvariantCulture));

            cacheItem = new CacheItem(obj, expirationTime);
            cache.Add(key, cacheItem);
            // Expired entries are swept on each set, get and remove, so the cache only shrinks
            // when it is used.
            removeExpiredItems(cache);
        }

        /// <summary>
        /// Returns the given object from the cache.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="key">Key used for caching the object</param>
        /// <returns>object or null</returns>
        public static object GetItem(Session session, string key)
        {
            IDictionary<string, CacheItem> cache = intializeCache(session);
            // Sweeping before the lookup means an expired item is never returned, even though it
            // is still stored.
            removeExpiredItems(cache);
            CacheItem cacheItem;
            if (cache.TryGetValue(key, out cacheItem))
            {
                Logger.ILogger.LogWithProfile(LogLevel.Trace, "cache",
                    "Getting item from item cache with item key: " + key);
            }

            // cacheItem is null when the key is missing, so a miss returns null rather than
            // throwing.
            return cacheItem?.Object;
        }

        /// <summary>
        /// Remove the given object from the cache.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="key">The key of the object to remove from the cache</param>
        public static void RemoveItem(Session session, string key)
        {
            IDictionary<string, CacheItem> cache = intializeCache(session);
            CacheItem cacheItem;
            if (cache.TryGetValue(key, out cacheItem))
            {
                Logger.ILogger.LogWithProfile(LogLevel.Trace, "cache",
                    "Removing item from item cache with item key: " + key);

                cache.Remove(key);
                cacheItem.Dispose();
            }
            // A missing key is not an error; only the expiry sweep runs.
            removeExpiredItems(cache);
        }

        /// <summary>
        /// Removes all cached items that may contain objects modified after a workflow run such as documents, folders and document properties.
        /// </summary>
        public static void ClearStaleableItemsAfterWorkflowOperation(Session session)
        {
            IDictionary<string, CacheItem> cache = intializeCache(session);

            Logger.ILogger.LogWithProfile(LogLevel.Trace, "cache", "=== Start to clear items that might be modified during workflow operation ===");

            List<KeyValuePair<string, CacheItem>> drainList = new List<KeyValuePair<string, CacheItem>>();
            // Matches are removed from a copy of the entries, since removing from the dictionary
            // while enumerating it would throw.
            drainList.AddRange(cache);
            foreach (KeyValuePair<string, CacheItem> pair in drainList)
            {
                if (pair.Key.StartsWith(DOCUMENT_KEY_PREFIX) || pair.Key.StartsWith(DOCUMENT_PROPERTIES_KEY_PREFIX) || pair.Key.StartsWith(FOLDER_KEY_PREFIX))
                {
                    // Rechecked because disposing one item could in principle remove others from
                    // the same dictionary.
                    if (cache.ContainsKey(pair.Key))
                    {
                        cache.Remove(pair.Key);
                        Logger.ILogger.LogWithProfile(LogLevel.Trace, "cache", "Removed staleable item from item cache with item key: ", pair.Key);
                        pair.Value?.Dispose();
                    }
                }
            }
            Logger.ILogger.LogWithProfile(LogLevel.Trace, "cache", "=== Done with clearing items that might be modified during workflow operation ===");
        }

        #region Common

        /// <summary>
        /// Double-checked creation: the outer check skips the lock on the usual path, and the inner
        /// check stops two threads from each adding a dictionary.
        /// </summary>
        private static IDictionary<string, CacheItem> intializeCache(Session session)
        {
            if (session.Cache.GetItem(CoreCache.WebClient_Cache) == null)
            {
                lock (_lock)
                {
                    if (session.Cache.GetItem(CoreCache.WebClient_Cache) == null)
                    {
                        session.Cache.AddItem(CoreCache.WebClient_Cache, new DisposableDictionary<string, CacheItem>(), true);
                    }
                }
            }

            // Read back from the session cache, so every caller uses whichever dictionary was
            // stored.
            return session.Cache.GetItem(CoreCache.WebClient_Cache) as IDictionary<string, CacheItem>;
        }

        private static double _itemCacheTimeout = 0;
        /// <summary>
        /// Read lazily from the ItemCacheTimeout app setting, in seconds. A setting of 0 or a
        /// missing setting gives 0, so it is read again on every call.
        /// </summary>
        private static double ItemCacheTimeout
        {
            get
            {
                if (_itemCacheTimeout == 0)
                {
                    _itemCacheTimeout = Convert.ToDouble(WebConfigurationManager.AppSettings.Get("ItemCacheTimeout"));
                }

                return _itemCacheTimeout;
            }
        }

        private static void removeExpiredItems(IDictionary<string, CacheItem> dict)
        {
            // Expired keys are collected first and removed in a second pass, because the
            // dictionary cannot be changed while it is enumerated.
            List<string> drainList = new List<string>();
            DateTime now = DateTime.Now;

            foreach (KeyValuePair<string, CacheItem> pair in dict)
            {
                // Compared with local time, matching setExpiration, so the two must keep using
                // DateTime.Now together.
                if (pair.Value.ExpireTime < now)
                {
                    drainList.Add(pair.Key);
                }
            }

            foreach(string key in drainList)
            {
                CacheItem cacheItem;
                dict.TryGetValue(key, out cacheItem);

                Logger.ILogger.LogWithProfile(LogLevel.Trace, "cache", "Item expired from item cache with item key: " + key);

                dict.Remove(key);
                cacheItem?.Dispose();
            }
        }

        private static DateTime setExpiration(bool expire, long millisecondsLifeSpan)
        {
            if (expire)
            {
                // 0 means "use the configured default", not "expire now"; for example a setting of
                // 300 gives Now + 5 minutes.
                if (millisecondsLifeSpan == 0)
                {
                    double timeoutSeconds = ItemCacheTimeout;
                    return DateTime.Now + TimeSpan.FromSeconds(timeoutSeconds);
                }
                else
                {
                    return DateTime.Now + TimeSpan.FromMilliseconds(millisecondsLifeSpan);
                }
                
            }
            // A non-expiring item gets MaxValue, which never tests earlier than Now in the sweep.
            return DateTime.MaxValue;
        }

        #endregion // Common

        #region Documents, Document Properties and Renditions

        /// <summary>
        /// Retrieve string for item cache document.
        /// </summary>
        /// <param name="documentID">ID of document to use in key</param>
        /// <returns>String representing item cache document key</returns>
        public static string GetDocumentIdentifier(long documentID)
        {
            // Uses the current culture's number format; the same prefix is matched in
            // ClearStaleableItemsAfterWorkflowOperation.
            return DOCUMENT_KEY_PREFIX + documentID.ToString();
        }

        /// <summary>
        /// Retrieve string for item cache document properties.
        /// </summary>
        /// <param name="documentID">ID of document to use in key</param>
        /// <returns>String representing item cache document properties key</returns>
        private static string GetDocumentPropertiesIdentifier(long documentID)
        {
            return DOCUMENT_PROPERTIES_KEY_PREFIX + documentID.ToString();
        }

        /// <summary>
        /// Retrieve string for item cache folder.
        /// </summary>
        /// <param name="folderID">ID of folder to use in key</param>
        /// <returns>String representing item cache folder items key</returns>
        private static string GetFolderIdentifier(long folderID)
        {
            return FOLDER_KEY_PREFIX + folderID.ToString();
        }

        /// <summary>
        /// Returns the document associated with the given document ID, caching it if it is not cached yet.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="documentID">ID of document</param>
        /// <returns>Document associated with document ID</returns>
        public static Document GetDocument(Session session, long documentID)
        {
            string key = GetDocumentIdentifier(documentID);
            Document document = GetItem(session, key) as Document;
            if (document == null)
            {
                document = Document.FromID(session, documentID);
                // Cached with the configured default timeout, because expire is true and the
                // lifespan defaults to 0.
                SetItem(session, key, document, true);
            }

            return document;
        }

        /// <summary>
        /// Removes the document with the specified ID from item cache.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="documentID">ID of document</param>
        public static void RemoveDocument(Session session, long documentID)
        {
            RemoveItem(session, GetDocumentIdentifier(documentID));
            // Properties are keyed on the same document ID, so they are removed with the document
            // to keep both in step.
            RemoveDocumentProperties(session, documentID);
        }

        /// <summary>
        /// Removes the document properties with the specified ID from item cache.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="documentID">ID of document</param>
        public static void RemoveDocumentProperties(Session session, long documentID)
        {
            RemoveItem(session, GetDocumentPropertiesIdentifier(documentID));
        }

        /// <summary>
        /// Removes the folder with the ID from item cache.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="folderID">ID of folder</param>
        public static void RemoveFolder(Session session, long folderID)
        {
            RemoveItem(session, GetFolderIdentifier(folderID));
        }

        /// <summary>
        /// If the cached version of document properties is not stale (has already been initialized), return that. If it's not cached, then 
        /// get it, update the cache, and return it. If it's stale (already in item cache), update the necessary fields from the given flags 
        /// and return it. This method enables clients to sequentially invoke several partial document properties retrieval methods on the 
        /// same document until all the data has been populated into the cached DocumentProperties instance.
        /// </summary>
        /// <param name="session">user session</param>
        /// <param name="rendition">the rendition</param>
        /// <param name="flags">query flags</param>
        /// <param name="queryParams">query params</param>
        /// <returns>The document properties, or null when no rendition is given</returns>
        public static DocumentProperties GetCachedDocumentProperties(Session session, Rendition rendition, DocumentProperties.QueryFlags flags, DocumentProperties.QueryParameters queryParams = null)
        {
            DocumentProperties documentProperties = null;

            if (rendition == null)
            {
                return null;
            }

            string key = GetDocumentPropertiesIdentifier(rendition.Document.ID);

            documentProperties = GetItem(session, key) as DocumentProperties;
            if (documentProperties == null)
            {
                // not in the cache, query for the document properties and add to the cache
                documentProperties = DocumentProperties.GetDocumentProperties(session, rendition, flags, queryParams);
                // Stored without expiry; it leaves the cache only by removal or by the workflow
                // clear.
                SetItem(session, key, documentProperties);

                return documentProperties;
            }

            // Calculate the diffs between flags parameter and what has been queried before
            DocumentProperties.QueryFlags mask = (DocumentProperties.QueryFlags)0xFF;
            // Requested flags not yet loaded; for example cached 0x03 and requested 0x06 gives
            // 0x04.
            DocumentProperties.QueryFlags queryFlags = (~documentProperties.Flags) & flags & mask;

            // additional processing for revisions
            // only need to re-query if the requested document type, or current rev does not match the cache
            if (FlagUtility.IsFlagSet(documentProperties.Flags, DocumentProperties.QueryFlags.GeneralInfo) &&
                (documentProperties.GeneralInfo.FileTypeID != rendition.FileType.ID))
            {
                queryFlags |= DocumentProperties.QueryFlags.GeneralInfo;   //force re-query of general info
            }

            if (FlagUtility.IsFlagSet(documentProperties.Flags, DocumentProperties.QueryFlags.RevisionInfo) &&
                (documentProperties.RevisionRenditionInfo.CurrentRevisionId != rendition.RevisionID))
            {
                queryFlags |= DocumentProperties.QueryFlags.RevisionInfo;  //force re-query of revision info
            }

            // Nothing is re-queried when every requested part is already cached and still matches
            // the rendition.
            if (queryFlags != DocumentProperties.QueryFlags.Nothing)
            {
                documentProperties.UpdateDocumentProperties(session, rendition, queryFlags, queryParams);
            }

            return documentProperties;
        }

        #endregion // Documents, Document Properties and Renditions

        #region Folders

        /// <summary>
        /// Returns folder for the given folder ID.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="folderID">ID of folder</param>
        /// <returns>Folder associated with folder ID</returns>
        public static Folder GetFolder(Session session, long folderID)
        {
            string key = GetFolderIdentifier(folderID);
            Folder folder = GetItem(session, key) as Folder;

            // A cached folder without security clearance is returned only if its folder type is
            // still found; otherwise null is returned and the entry stays cached.
            if(folder != null && !FolderMap.GetFolderMap(session).HasSecurityClearance(folder.ID))
            {
                if(FolderType.GetFolderTypes(session).Find(folder.FolderTypeID) == null)
                {
                    folder = null;
                }
            }
            else if (folder == null)
            {
                folder = Folder.FromID(session, folderID);
                SetItem(session, key, folder, true);
            }

            return folder;
        }
        #endregion // Folders

        #region Text Search

        /// <summary>
        /// Returns list of internal or external text search strings.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="internalSearch">true for internal text search strings</param>
        /// <returns>List of text search strings</returns>
        public static List<string> GetTextSearchStrings(Session session, bool internalSearch)
        {
            string key = internalSearch ? INTERNAL_TEXT_SEARCH : EXTERNAL_TEXT_SEARCH;
            List<string> searchStrings = GetItem(session, key) as List<string>;

            if(searchStrings == null)
            {
                // initialize a new list
                searchStrings = new List<string>(SEARCH_STRING_COUNT);
                // Stored without expiry and returned by reference, so AddTextSearchString changes
                // the cached list in place.
                SetItem(session, key, searchStrings);
            }

            return searchStrings;
        }

        /// <summary>
        /// Adds text search string. Adds to top of list removing last item and makes unique per client scope.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="searchValue">String to add</param>
        /// <param name="internalSearch">true for internal text search strings</param>
        public static void AddTextSearchString(Session session, string searchValue, bool internalSearch)
        {
            // A null searchValue throws here; an empty one is ignored.
            if (searchValue.Length == 0)
                return;

            List<string> searchStrings = GetTextSearchStrings(session, internalSearch);

            // Duplicates are matched case-sensitively and leave the list order unchanged; an
            // existing entry is not moved to the top.
            foreach(string item in searchStrings)
            {
                if (string.Compare(searchValue, item, StringComparison.Ordinal) == 0)
                    return;
            }

            searchStrings.Insert(0, searchValue);

            // The newest entry is at index 0, so removing index 25 drops the oldest once the list
            // holds 26.
            if(searchStrings.Count > SEARCH_STRING_COUNT)
            {
                searchStrings.RemoveAt(SEARCH_STRING_COUNT);
            }
        }

        #endregion // Text Search

        #endregion // Methods
    }
}
