using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Tracks which locks were taken so TryUnlock releases only those.
    /// </summary>
    public interface IRoutingTimerActionLocking
    {
        /// <summary>
        /// This indicates whether the docSet lock was successfully acquired
        /// </summary>
        bool DocumentSetLockAcquired { get; set; }

        /// <summary>
        /// This indicates where the batch lock was successfully acquired
        /// </summary>
        bool BatchLockAcquired { get; set; }

        /// <summary>
        /// Sets the acquired flags to show which locks succeeded.
        /// </summary>
        bool TryLock(BatchDocumentSet docSet);

        bool TryUnlock(BatchDocumentSet docSet);
    }
}
