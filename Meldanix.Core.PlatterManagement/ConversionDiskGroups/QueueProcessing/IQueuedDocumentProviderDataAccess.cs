using System.Collections.Generic;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing
{
    /// <summary>
    /// Reads and advances the queue status that holds the last item number and priority read.
    /// </summary>
    internal interface IQueuedDocumentProviderDataAccess
    {
        /// <summary>
        /// Returns the queue status from the db directly without cache
        /// </summary>
        tpcfqueuestatus GetQueueStatus();

        /// <summary>
        /// Stores the last item number and priority read so the next read continues after them.
        /// </summary>
        void UpdateQueueStatus(long lastItemnum, long lastPriority);

        /// <summary>
        /// Workload caps the number of documents returned in one call.
        /// </summary>
        List<tpcfdocqueue> GetNextQueuedDocuments(
            long lastItemnum,
            long lastPriority,
            int workload);
    }
}
