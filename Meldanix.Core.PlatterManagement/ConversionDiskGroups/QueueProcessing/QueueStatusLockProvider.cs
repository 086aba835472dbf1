/*
 * Opens a transaction and tries to claim the queue status inside it, handing the transaction to a
 * new QueueStatusLock when the claim succeeds.
 */
using Meldanix.Data;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing
{
    internal class QueueStatusLockProvider
    {
        private IQueueStatusLockDataAccess _dataAccess;

        public QueueStatusLockProvider(IQueueStatusLockDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        /// <summary>
        /// Returns null when SetQueueStatusInProgress returns false; in that case, or if it throws,
        /// the finally block rolls back and disposes the transaction, whereas on success the
        /// returned lock owns it.
        /// </summary>
        public virtual QueueStatusLock AcquireQueueStatusLock()
        {
            bool lockAcquired = false;
            DatabaseTransaction transaction = _dataAccess.BeginTransaction();
            try
            {
                lockAcquired = _dataAccess.SetQueueStatusInProgress();
                if (lockAcquired)
                {
                    return new QueueStatusLock(_dataAccess, transaction);
                }
                return null;
            }
            finally
            {
                // only dispose it if we didn't give out a queue status lock
                if (!lockAcquired)
                {
                    transaction?.Rollback();
                    transaction?.Dispose();
                }
            }
        }
    }
}
