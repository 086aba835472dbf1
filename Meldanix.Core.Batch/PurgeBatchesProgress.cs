/*
 * Plain holder for a purge delegate, the current batch ID and a count of batches purged.
 */
namespace Meldanix.Core.Batch
{
    public class PurgeBatchesProgress
    {
        public PurgeBatchDelegate Delegate;
        public long BatchId;
        public long NumBatchesPurged;
    }
}
