/*
 * Holds the settings and outcome of a search or indexing job: the indexes, flags, limits and
 * filter for searching, and the index path, memory and commit limits in megabytes and indexing
 * flags for building. It also holds the add, remove-listed and compress actions with the list and
 * data source they use, and the results, errors and file count.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    public class SearchJob {
        public object IndexesToSearch { get; set; }
        public void SetIndexCache(object arg1) { throw new NotImplementedException(); }
        public object SearchFlags { get; set; }
        public object MaxFilesToRetrieve { get; set; }
        public object Request { get; set; }
        public object AutoStopLimit { get; set; }
        public void SetFilter(object arg1) { throw new NotImplementedException(); }
        /// <summary>
        /// ActionCompress, ActionRemoveListed and ActionAdd are separate booleans, so one job may
        /// have several of them set.
        /// </summary>
        public bool ActionCompress { get; set; }
        public string IndexPath { get; set; }
        public int AutoCommitIntervalMB { get; set; }
        public int MaxMemToUseMB { get; set; }
        public object IndexingFlags { get; set; }
        public bool Execute() { throw new NotImplementedException(); }
        public object Errors { get; set; }
        public void AbortThreadImmediate() { throw new NotImplementedException(); }
        public bool ActionRemoveListed { get; set; }
        public string ToRemoveListName { get; set; }
        public bool ActionAdd { get; set; }
        public object StoredFields { get; set; }
        public object DataSourceToIndex { get; set; }
        public long Results { get; set; }
        public void Dispose() { throw new NotImplementedException(); }
        public int FileCount { get; set; }
    }
}
