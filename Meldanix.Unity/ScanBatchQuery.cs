using System;
using System.Collections.Generic;

using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides the ability to query for <see cref="ScanBatch"/> objects.
    /// </summary>
    public sealed class ScanBatchQuery : UnityObject
    {
        private readonly List<BatchStatus> _batchStatuses = new List<BatchStatus>();

        private readonly ScanQueueList _scanQueues = new ScanQueueList();



        internal ScanBatchQuery(Application app)
                            : base(app) { }



        /// <summary>
        /// Adds the specified BatchStatus to the list that will be used in when executing this query.
        /// If multiple <paramref name="batchStatus"/> values are added to this query, a boolean OR operator will be used in joining those statuses.
        /// </summary>
        /// <param name="batchStatus">The value of the <see cref="BatchStatus"/> to add to this query.</param>
        public void AddBatchStatus(BatchStatus batchStatus)
        {
            // Duplicates are ignored, so each status appears once in the query.
            if (!_batchStatuses.Contains(batchStatus))
                _batchStatuses.Add(batchStatus);
        }

        /// <summary>
        /// Adds all of the status values for batches that are considered to be indexable.
        /// </summary>
        public void AddIndexableBatchStatuses()
        {
            // Reads the shared indexable list and adds only statuses not already present.
            foreach (BatchStatus batchStatus in Application.Core.BatchManagement.indexableBatchStatusList)
            {
                if (!_batchStatuses.Contains(batchStatus))
                    _batchStatuses.Add(batchStatus);
            }
        }

        /// <summary>
        /// Adds the specified ScanQueue to the list of ScanQueue's to be queried against.  
        /// If multiple scanQueues are added to this object, a boolean OR operator will be used between those queues.
        /// </summary>
        /// <param name="scanQueue">
        /// The value of the <see cref="ScanQueue" /> to add to this query.
        /// </param>
        /// <exception cref="ArgumentException">
        /// <paramref name="scanQueue"/> is null.
        /// </exception>
        public void AddScanQueue(ScanQueue scanQueue)
        {
            if (scanQueue == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(scanQueue));
            }

            if (!_scanQueues.Contains(scanQueue))
            {
                _scanQueues.Add(scanQueue);
            }
        }

        /// <summary>
        /// Executes this scan batch query and returns the resulting ScanBatchList.
        /// </summary>
        /// <returns>A list of <see cref="ScanBatch"/> objects that meet the criteria specified in this query.</returns>
        public ScanBatchList Execute()
        {
            // Sends the lists as they stand; with no statuses or queues added, none are passed to
            // the query.
            return
               Application.CoreContext.ScanBatchServiceAccess.ExecuteScanBatchQuery(
                   _scanQueues, _batchStatuses);
        }
    }
}
