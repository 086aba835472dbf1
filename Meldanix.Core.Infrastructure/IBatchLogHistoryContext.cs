using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads scanning and processing history for a batch.
    /// </summary>
    public interface IBatchLogHistoryContext
    {
        /// <summary>
        /// Returns the scanning history for a given batch. History is ordered by latest event first.
        /// </summary>
        /// <param name="batchID"></param>
        /// <returns></returns>
        IEnumerable<scanninglog> GetScanningLog(long batchID);

        /// <summary>
        /// Returns the processing history for a given batch. History is ordered by latest event first.
        /// </summary>
        /// <param name="batchId"></param>
        /// <returns></returns>
        IEnumerable<processinglog> GetProcessingLogs(long batchId);
    }
}
