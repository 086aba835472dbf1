/*
 * Caches, per data source name compared case-insensitively, the gap between the local clock and
 * the database clock, so database time is computed without a query per call. An entry must be
 * added before GetDatabaseTimeInfo is called for that name, since the indexer throws
 * KeyNotFoundException otherwise. Expired entries are re-queried under one shared lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.Database
{
    internal static class DatabaseTimeCache
    {
        private static readonly object _dbTimeLock = new object();
        private static readonly TimeSpan _dbTimeCachePolicy = new TimeSpan(0, 10, 0);
        private static readonly ConcurrentDictionary<string, DatabaseTimeInfo> _cachedDatabaseTime = new ConcurrentDictionary<string, DatabaseTimeInfo>(StringComparer.OrdinalIgnoreCase);

        internal static bool RemoveDatabaseTime(string dataSource)
        {
            Guard.StringIsNotNullOrEmpty(dataSource, nameof(dataSource));
            return _cachedDatabaseTime.TryRemove(dataSource, out _);
        }

        internal static void AddDatabaseTime(string dataSource, DatabaseTimeInfo databaseTimeInfo)
        {
            Guard.StringIsNotNullOrEmpty(dataSource, nameof(dataSource));

            // TryAdd keeps any entry already stored under this name.
            _cachedDatabaseTime.TryAdd(dataSource, databaseTimeInfo);
        }

        internal static DatabaseTimeInfo GetDatabaseTimeInfo(string dataSourceName, DatabaseServices databaseServices, DateTimeOffset localTime)
        {
            Guard.VerifyArgumentNotNull(databaseServices, nameof(databaseServices));

            DatabaseTimeInfo databaseTimeInfo = _cachedDatabaseTime[dataSourceName];

            if (databaseTimeInfo.TimeOut < localTime)
            {
                lock (_dbTimeLock)
                {
                    // Re-read under the lock so a thread that waited skips the query if another
                    // thread already refreshed the entry.
                    databaseTimeInfo = _cachedDatabaseTime[dataSourceName];
                    if (databaseTimeInfo.TimeOut < localTime)
                    {
                        DatabaseTimeInfo newDatabaseTimeInfo = new DatabaseTimeInfo(databaseServices.GetDatabaseTime(), _dbTimeCachePolicy, localTime);
                        // TryUpdate replaces only if the entry is still the one just read.
                        _cachedDatabaseTime.TryUpdate(dataSourceName, newDatabaseTimeInfo, databaseTimeInfo);
                    }
                }
            }
            
            return _cachedDatabaseTime[dataSourceName];
        }
    }

    internal class DatabaseTimeInfo
    {
        internal TimeSpan DatabaseTimeDifference { get; }
        internal TimeSpan DatabaseOffset { get; }

        internal DateTimeOffset TimeOut { get; }
        /// <summary>
        /// TimeOut stays at DateTimeOffset.MinValue, so the first lookup always refreshes.
        /// </summary>
        internal DatabaseTimeInfo() { }

        internal DatabaseTimeInfo(DateTimeOffset databaseTime, TimeSpan timeOut, DateTimeOffset localTime)
        {
            this.TimeOut = localTime + timeOut;
            this.DatabaseOffset = databaseTime.Offset;
            // Example: database 12:00:05, local 12:00:00 gives 5 seconds; later local 12:03:00
            // yields 12:03:05 in the database's offset.
            this.DatabaseTimeDifference = (databaseTime - localTime);
        }

        internal DateTimeOffset GetDatabaseTime(DateTimeOffset localTime)
        {
            return (localTime + this.DatabaseTimeDifference).ToOffset(this.DatabaseOffset);
        }
    }
}
