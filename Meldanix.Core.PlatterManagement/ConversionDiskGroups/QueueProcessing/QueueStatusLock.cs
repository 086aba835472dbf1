/*
 * Holds an open queue-status transaction for as long as one caller owns the queue. Commit marks
 * the status completed and commits, while disposing without a successful Commit rolls the
 * transaction back; the transaction itself is disposed once, on the first Dispose.
 */
using Meldanix.Data;
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing
{
    internal class QueueStatusLock : IDisposable
    {
        private bool _committedTransaction = false;
        private bool _disposedValue = false;
        private readonly IQueueStatusLockDataAccess _dataAccess;
        private readonly DatabaseTransaction _transaction;


        public QueueStatusLock(IQueueStatusLockDataAccess dataAccess, DatabaseTransaction transaction)
        {
            _dataAccess = dataAccess;
            _transaction = transaction;
        }

        /// <summary>
        /// The committed flag is set only after the transaction commit returns, so if either call
        /// throws, Dispose still rolls back.
        /// </summary>
        public virtual void Commit()
        {
            _dataAccess.SetQueueStatusCompleted();
            _transaction.Commit();
            _committedTransaction = true;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (!_committedTransaction)
                {
                    _transaction?.Rollback();
                }

                if (disposing)
                {
                    _transaction?.Dispose();
                }
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
