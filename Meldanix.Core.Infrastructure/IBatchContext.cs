using System.Collections.Generic;

using Meldanix.Data;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Query information from the parsedqueue table that relates to scans.
    /// </summary>
    public interface IBatchContext
    {
        /// <summary>
        /// Get the number of batches by scanqueueID and batchstatus
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="batchStatus"></param>
        /// <returns></returns>
        IEnumerable<BatchCountStatus> GetBatchCountByScanQueuesAndNotCommitted(InClauseList scanqueueIDs, long batchStatus);
        
        /// <summary>
        /// Get the number of batches that are archived and committed by scanqueueIDs 
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="statusIDs"></param>
        /// <returns></returns>
        long ArchivedQueueCountByQueueListAndStatusList(InClauseList scanqueueIDs, InClauseList statusIDs);

        /// <summary>
        /// Get the number of batches by status and scanqueueID
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="batchStatus"></param>
        /// <returns></returns>
        IEnumerable<BatchCountStatus> GetBatchCountByStatusAndScanQueueList(InClauseList scanqueueIDs, long batchStatus);

        /// <summary>
        /// Get the number of batches by scanqueueID. There is no filter based on batch status, so it would include
        /// committed, archived, queued, or any other status in that count.
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="batchStatus"></param>
        /// <returns></returns>
        IEnumerable<BatchCountStatus> GetBatchCountByQueueList(InClauseList scanqueueIDs, long batchStatus);

        /// <summary>
        /// Get the number of batches by batchstatus, scanqueueID, and workstationid.
        /// </summary>
        /// <param name="scanqueueIDs"></param>
        /// <param name="batchStatus"></param>
        /// <param name="workstationID"></param>
        /// <returns></returns>
        IEnumerable<BatchCountStatus> GetBatchCountByStatusesAndScanQueuesAndWorkstation(InClauseList scanqueueIDs, long batchStatus, long workstationID);
    }
}
