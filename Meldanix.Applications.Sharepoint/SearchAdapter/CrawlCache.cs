/*
 * Keeps a process-wide map from content last-modified IDs to cached objects. The map lives in the
 * server cache of the configured data source under the DocResults key. GetCache creates the map
 * lazily and, at that point, starts a one-shot idle timer. Get and Remove restart the timer; when
 * it fires, ResetCache disposes disposable entries and empties the map. Add and Remove lock the
 * map's SyncRoot, while Get and Contains read without a lock.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Timers;

using Meldanix.Core;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    public class CrawlCache
    {
        private static Object _lockObject = new Object();

        /// <summary>
        /// Created only when GetCache builds a new map. AutoReset is off, so each Start produces at
        /// most one Elapsed event.
        /// </summary>
        private static Timer DocResultsTimer { get; set; }


        public static void Add(long ContentLastModID, object cachedObject)
        {
            Hashtable ht = GetCache();

                lock (ht.SyncRoot)
            {
                    // hashtables are thread safe for reads
                    // only one write at a time
                ht[ContentLastModID] = cachedObject;
            }
            DocResultsTimer.Start();
        }

        public static object Get(long ContentLastModID)
        {
            // no lock on hashtable reads
            // multiple reads allowed
            Hashtable ht = GetCache();
            // Stop followed by Start restarts the countdown, so every read pushes the flush out by
            // a full interval.
            DocResultsTimer.Stop();
            DocResultsTimer.Start();
            return ht[ContentLastModID];
        }

        public static void Remove(long ContentLastModID)
        {
            // remove the item from cache
            Hashtable ht = GetCache();
            lock (ht.SyncRoot)
            {
                ht.Remove(ContentLastModID);
            }
            DocResultsTimer.Stop();
            DocResultsTimer.Start();
        }

        public static bool Contains(long ContentLastModID)
        {
            return (GetCache().ContainsKey(ContentLastModID));
        }

        public static void ResetCache()
        {
            Hashtable ht = null;

            try
            {
                ht = GetCache();
                // Disposes each cached value that implements IDisposable. The finally block clears
                // the map even if one of the Dispose calls throws.
                foreach (var cachedObject in ht.Values)
                {
                    IDisposable disposable = cachedObject as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            }
            finally
            {
                ht.Clear();
                ht = null;
            }
        }
        
        public static void ResetTimer()
        {
            // The null check is needed because the timer only exists once GetCache has created a
            // map.
            if (DocResultsTimer != null)
            {
                DocResultsTimer.Stop();
                DocResultsTimer.Start();
            }
        }

        private static Hashtable GetCache()
        {
            ServerCache cache = Globals.GetCache(SearchAdapter.Configuration.Instance.DataSource.Name);
            object rtn = null;
            CacheKey key = CacheKey.DocResults;
            // rtn comes from TryGetItem when the key exists. Otherwise it comes from TryAddItem
            // after a new map with initial capacity 10 is offered.
            if (!cache.TryGetItem(key, out rtn))
            {
                Hashtable ht = new Hashtable(10);
                cache.TryAddItem(key, ht, out rtn);

                DocResultsTimer = new Timer();
                // 3,600,000 ms is one hour.
                DocResultsTimer.Interval = 3600000;
                DocResultsTimer.Elapsed += new ElapsedEventHandler(DocResultsTimer_Elapsed);
                DocResultsTimer.AutoReset = false;
                DocResultsTimer.Start();
            }
            return rtn as Hashtable;
        }
        /// <summary>
        /// With no SynchronizingObject set, System.Timers raises this on a thread-pool thread. It
        /// flushes the whole map.
        /// </summary>
        private static void DocResultsTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ResetCache();
        }
    }
}
