/*
 * Typed list of pending-commit batches, returned by the static lookups on PendingCommitBatch.
 */
using Meldanix.Common;

namespace Meldanix.Core.Batch
{
    public class PendingCommitBatchList : Meldanix.Data.Legacy.DataObjectList<PendingCommitBatch>
    {
        public PendingCommitBatchList()
            : base()
        {
        }
    }
}
