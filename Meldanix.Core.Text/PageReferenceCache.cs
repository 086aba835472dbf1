using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Cached instances of PageReferenceCacheItems.
    /// </summary>
    internal class PageReferenceCache
    {
        #region members

        const string UNDERSCORE = "_";
        private long _maxItems;
        private Dictionary<string, PageReferenceCacheItem> _pageReferences = new Dictionary<string, PageReferenceCacheItem>();
        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="maxItems">max cache</param>
        internal PageReferenceCache(long maxItems)
        {
            _maxItems = maxItems;
        }

        #endregion

        Object theLock = new Object();
        #region methods

        /// <summary>
        /// Adds/Replaces a page reference into the cache. If the DocumentID+RevisionID combo already exists,
        /// it will be updated.
        /// </summary>
        /// <param name="documentID">document id</param>
        /// <param name="revisionID">revision id</param>
        /// <returns>PageReferenceCacheItem collection</returns>
        internal PageReferenceCacheItem AddOrReplacePageReferenceCacheItem(long documentID, long revisionID, PageReferenceCacheItem prcItem)
        {
            // Key is "documentID_revisionID", for example 42_3.
            string key = documentID.ToString()+UNDERSCORE+revisionID.ToString();
            lock (theLock)
            {
                // Replacing an existing key never evicts anything; only a new key can push out
                // older entries.
                if (_pageReferences.ContainsKey(key))
                    _pageReferences.Remove(key);
                else
                while (_pageReferences.Count >= _maxItems)
                {
                    KeyValuePair<string, PageReferenceCacheItem> oldest = _pageReferences.First();
                    foreach (KeyValuePair<string, PageReferenceCacheItem> cacheItem2 in _pageReferences)
                    {
                        if (oldest.Value.LastAccessed > cacheItem2.Value.LastAccessed)
                        {
                            oldest = cacheItem2;
                        }
                    }

                    _pageReferences.Remove(oldest.Key);
                }

                _pageReferences.Add(key, prcItem);
            }
            return prcItem;
        }

        /// <summary>
        /// Finds a page reference cache item
        /// </summary>
        /// <param name="documentID">document id</param>
        /// <param name="revisionID">revision id</param>
        /// <param name="item">item returned</param>
        /// <returns>true if item returned</returns>
        internal bool FindPageReferenceCacheItem(long documentID, long revisionID, out PageReferenceCacheItem item)
        {  
            // Reads under theLock so AddOrReplacePageReferenceCacheItem cannot change the
            // dictionary meanwhile. A hit refreshes LastAccessed, so this entry is evicted later.
            lock (theLock)
            {
                if (_pageReferences.TryGetValue(documentID.ToString()+UNDERSCORE+revisionID.ToString(), out item))
                {
                    item.LastAccessed = System.DateTime.Now;
                }
            }

            return (item != null);
        }

        /// <summary>
        /// Removes a page reference cache item
        /// </summary>
        /// <param name="documentID">document id</param>
        /// <param name="revisionID">revision id</param>
        internal void RemovePageReferenceCacheItem(long documentID, long revisionID)
        {
            // Removal also runs under theLock.
            string key = documentID.ToString()+UNDERSCORE+revisionID.ToString();

            lock (theLock)
            {
                if (_pageReferences.ContainsKey(key))
                {
                    _pageReferences.Remove(key);
                }
            }
        }
        #endregion
    }
}
