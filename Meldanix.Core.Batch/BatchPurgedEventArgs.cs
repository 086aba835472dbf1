/*
 * Event data for a purged batch that holds either a BatchScan or a CommittedBatchScan, depending
 * on which constructor built it; the other property stays null.
 */
using System;

namespace Meldanix.Core.Batch
{
    public class BatchPurgedEventArgs : EventArgs
    {
        private BatchScan _batch;
        private CommittedBatchScan _committed;

        public BatchPurgedEventArgs(BatchScan batch)
        {
            _batch = batch;
        }

        public BatchPurgedEventArgs(CommittedBatchScan committed)
        {
            _committed = committed;
        }

        public BatchScan Batch
        {
            get
            {
                return _batch;
            }
        }

        public CommittedBatchScan CommittedBatch
        {
            get
            {
                return _committed;
            }
        }
    }
}
