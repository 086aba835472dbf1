using Meldanix.Data;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing
{
    /// <summary>
    /// Provides methods related to operation of a queue status lock.
    /// </summary>
    internal interface IQueueStatusLockDataAccess
    {
        /// <summary>
        /// Begins a transaction to facilitate a queue status lock.
        /// </summary>
        /// <returns>The transaction to use for the lock.</returns>
        DatabaseTransaction BeginTransaction();
        
        /// <summary>
        /// Acquires a queue status lock to the document queue.
        /// </summary>
        /// <returns>A value indicating whether or not the lock was acquired.</returns>
        bool SetQueueStatusInProgress();

        /// <summary>
        /// Releases a queue status lock on the document queue.
        /// </summary>
        /// <returns>A value indicating whether or not the lock was released.</returns>
        bool SetQueueStatusCompleted();
    }
}
