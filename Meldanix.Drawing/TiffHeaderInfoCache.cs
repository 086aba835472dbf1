/*
 * Caches TIFF header entries under a key built from document, revision and rendition IDs plus a
 * relative path, up to a fixed number of entries. Each public method builds the same string key
 * and takes one shared lock around the dictionary, so adds, lookups and removals don't interleave.
 * Adding a key that isn't present while the cache is full evicts the entries with the oldest
 * LastAccessed until there is room. Lookups refresh LastAccessed, so entries that are found often
 * are the last to be evicted.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Drawing
{
    public class TiffHeaderInfoCache
    {
        private const string UNDERSCORE = "_";

        /// <summary>
        /// The number of header entries a cache holds when its creator names no other limit.
        /// </summary>
        public const long DEFAULT_MAX_NUMBER_OF_ITEMS_CACHED = 100;

        /// <summary>
        /// Entry limit, checked only when a key that isn't already present is added.
        /// </summary>
        private long _maxItems;
        private object theLock = new object();
        private Dictionary<string, TiffHeaderInfoCacheItem> _tiffHeaderInfos = new Dictionary<string, TiffHeaderInfoCacheItem>();

        public TiffHeaderInfoCache(long maxItems)
        {
            _maxItems = maxItems;
        }

        /// <summary>
        /// Joins the parts with underscores; for example, (5, 2, 7, "a/b.tif") gives
        /// "5_2_7_a/b.tif".
        /// </summary>
        private static string createKey(long documentID, long revisionID, long renditionID, string relativePath)
        {
            return documentID.ToString() + UNDERSCORE + revisionID.ToString() + UNDERSCORE + renditionID.ToString() + UNDERSCORE + relativePath;
        }

        public TiffHeaderInfoCacheItem AddOrReplaceTiffHeaderInfoCacheItem(long documentID, long revisionID, long renditionID, string relativePath, TiffHeaderInfoCacheItem thiCacheItem)
        {
            string key = createKey(documentID, revisionID, renditionID, relativePath);
            lock (theLock)
            {
                //make sure we don't re-add a key if ic changes,so do the remove
                if (_tiffHeaderInfos.ContainsKey(key))
                {
                    // Replacing an existing key leaves the count unchanged, so no eviction is
                    // needed; removing it first stops Add from throwing on the duplicate key.
                    _tiffHeaderInfos.Remove(key);
                }
                else
                {
                    // Each pass seeds the candidate with the last enumerated entry, then swaps in
                    // any entry with a strictly older LastAccessed and removes it. For example,
                    // with a limit of 100 and 100 entries held, one entry is evicted before the
                    // new key goes in.
                    while (_tiffHeaderInfos.Count >= _maxItems)
                    {
                        KeyValuePair<string, TiffHeaderInfoCacheItem> kvp = new KeyValuePair<string, TiffHeaderInfoCacheItem>();
                        foreach (KeyValuePair<string, TiffHeaderInfoCacheItem> entry in _tiffHeaderInfos)
                        { kvp = entry; }

                        foreach (KeyValuePair<string, TiffHeaderInfoCacheItem> kv in _tiffHeaderInfos)
                        {
                            if (kvp.Value.LastAccessed > kv.Value.LastAccessed)
                            {
                                kvp = kv;
                            }
                        }

                        _tiffHeaderInfos.Remove(kvp.Key);
                    }
                }

                _tiffHeaderInfos.Add(key, thiCacheItem);
            }

            return thiCacheItem;
        }

        public bool FindTiffHeaderInfoCacheItem(long documentID, long revisionID, long renditionID, string relativePath, out TiffHeaderInfoCacheItem item)
        {
            lock (theLock)
            {
                if (_tiffHeaderInfos.TryGetValue(createKey(documentID, revisionID, renditionID, relativePath), out item))
                {
                    // Refreshing the access time keeps this entry from being chosen in the next
                    // eviction.
                    item.LastAccessed = DateTime.Now;
                    // A found entry whose Headers is null reports false, but item is still set to
                    // that entry.
                    return (item.Headers != null);
                }
            }

            // On a miss, TryGetValue has already set item to null.
            return false;
        }

        public void RemoveTiffHeaderInfoCacheItem(long documentID, long revisionID, long renditionID, string relativePath)
        {
            string key = createKey(documentID, revisionID, renditionID, relativePath);
            lock (theLock)
            {
                if (_tiffHeaderInfos.ContainsKey(key))
                {
                    // Removing a key that isn't present does nothing.
                    _tiffHeaderInfos.Remove(key);
                }
            }
        }
    }
}
