/*
 * Exception for a locked batch, whose message includes the batch ID, with the BATCH_LOCKED error
 * code and an optional lock type.
 */
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Core.Batch
{
    public class BatchLockedException : MeldanixException
    {
        const string _errorCode = "BATCH_LOCKED";

        public LockType? LockType;
        public LockableItemList LockableItemList;

        /// <summary>
        /// This form passes null, so LockType stays unset.
        /// </summary>
        public BatchLockedException(IBatch batch) : this(batch, null)
        {
        }

        public BatchLockedException(IBatch batch, LockType? lockType) :
            base("Batch # " + batch.ID + " is locked", _errorCode, 0)
        {
            LockType = lockType;
        }
    }
}
