/*
 * Batch counts keyed by long IDs, filtered by scan queue IDs and, for some methods, status IDs.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Data
{
    public interface IBatchDataAccess
    {
        Dictionary<long, long> GetBatchCountByStatusesAndScanQueues(IEnumerable<long> scanqueueIDs, IEnumerable<long> statusIDs);
        /// <summary>
        /// Returns two count dictionaries for the same scan queues in one call.
        /// </summary>
        Tuple<Dictionary<long, long>, Dictionary<long, long>> GetBatchCountByStatusAndScanQueueList(IEnumerable<long> scanqueueIDs);
        /// <summary>
        /// Returns a single total instead of a per-key map.
        /// </summary>
        long GetBatchCountOnlyByQueueListAndStatusList(IEnumerable<long> scanqueueIDs, IEnumerable<long> statusIDs);
        Dictionary<long, long> GetBatchCountByStatusList(IEnumerable<long> scanqueueIDs);
        Dictionary<long,long> GetBatchCountsByScanQueueNum(IEnumerable<long> scanqueueIDs);
    }
}
