using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

using Meldanix.Data.Legacy;

using Microsoft.Extensions.Logging;

using Meldanix.Logging;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents classes used in Temporary File Mangement in the API.
    /// </summary>
    public static class CoreTempFileManager
    {
        // Datasources in use by calling app
        private static readonly HashSet<string> _Datasources = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // cleanup timer
        private static readonly System.Threading.Timer _CleanupTimer = new System.Threading.Timer(cleanupTimer, null, TimeSpan.Zero, TimeSpan.FromHours(12.0));

        /// <summary>
        /// Adds a new datasource to check and cleanup the temporary cache files from
        /// </summary>
        /// <param name="datasource">the new datasource to track</param>
        public static void addDataSource(string datasource)
        {
            // HashSet.Add ignores duplicates, and names are compared ignoring case. The set is not
            // synchronized, yet the timer callback enumerates it on a thread-pool thread.
            _Datasources.Add(datasource);
        }

        // removes temp files that were not explicitly marked for Deletion and now have exceeded their retention period, as a cleanup
        private static void cleanupTimer(object state)
        {
            // Any exception stops the whole sweep for this run, including the remaining data
            // sources, and is only logged. The next attempt comes 12 hours later.
            try
            {
                foreach (string datasource in _Datasources)
                {
                    ITemporaryCacheDataAccess dataAccess = TemporaryCacheDataAccessRegistry.Instance.GetService().Create(datasource);
                    foreach (TemporaryCacheItem item in dataAccess.GetAllTemporaryItems())
                    {
                        // Items flagged ManualDelete are kept here regardless of age; only
                        // explicit removal deletes them.
                        if (!item.Flags.HasFlag(TemporaryCacheFlags.ManualDelete))
                        {
                            TemporaryCache cache = dataAccess.GetTemporaryCache(item.CacheID);
                            // A retention of 0 or less means files are left behind and never
                            // expire.
                            if (cache.RetentionPolicy > 0)
                            {
                                DateTime now = DateTime.Now;
                                // Retention is in minutes from DateAdded. For example, 1440 on an
                                // item added at 08:00 expires it after 08:00 the next day. Both
                                // times use local time.
                                DateTime retentionDate = item.DateAdded.AddMinutes((double)cache.RetentionPolicy);
                                if (retentionPeriodHasElapsed(now, retentionDate))
                                {
                                    // Delete removes the file and the database row. Items are
                                    // deleted while the list from GetAllTemporaryItems is being
                                    // enumerated.
                                    item.Delete(datasource);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Strictly later: an item is not removed at the exact retention instant.
        /// </summary>
        private static bool retentionPeriodHasElapsed(DateTime now, DateTime retentionDate)
        {
            return now > retentionDate;
        }
    }
}
