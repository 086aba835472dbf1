using System;
using Meldanix.ADCU.Common;

namespace Meldanix.ADCU.Migration
{
    /// <summary>
    ///     The <see cref="LockOperation"/> is responsible for handling all database interactions to
    ///     lock the ADCU Migration Unit.
    /// </summary>
    internal class LockOperation : IDisposable
    {
        /// <summary>
        /// Null until Lock obtains a transaction, and may stay null if Lock throws first.
        /// </summary>
        private Data.DatabaseTransaction _transactionScope;
        private long _targetMigrationStatus;
        private readonly MigrationRepository _migrationRepo;
        private readonly DatabaseMigration _databaseMigration;

        /// <summary>
        ///     Default constructor used for mocking.
        /// </summary>
        protected LockOperation() { }

        /// <summary>
        ///     Create a new <see cref="LockOperation"/>.
        /// </summary>
        /// <param name="databaseMigration">A <see cref="DatabaseMigration"/> to be locked.</param>
        /// <param name="migrationRepo">The <see cref="MigrationRepository"/> to write updates to</param>
        internal LockOperation(DatabaseMigration databaseMigration,
            MigrationRepository migrationRepo)
        {
            Guard.VerifyArgumentNotNull(migrationRepo, nameof(migrationRepo));
            Guard.VerifyArgumentNotNull(databaseMigration, nameof(databaseMigration));
            _migrationRepo = migrationRepo;
            _databaseMigration = databaseMigration;
        }

        /// <summary>
        ///     A flag indicating if this lock operation is disposed.
        /// </summary>
        internal bool IsDisposed { get; private set; }

        /// <summary>
        /// Attempts to perform the necessary database actions to lock the migration
        /// unit among other ADCU instances. The migration lock is held until 
        /// <see cref="ReleaseLock"/> is called or until the <see cref="LockOperation"/> is disposed. 
        /// This will update the row in the migration tables to MigrationStatus.InProgress. The overarching
        /// ADCU transaction will be held upon success.
        /// </summary>
        /// <param name="targetMigrationStatus">The <see cref="MigrationStatus"/> to update to on 
        /// releasing the migration lock.</param>
        internal virtual void Lock(long targetMigrationStatus)
        {
            // Stored before any check, so ReleaseLock writes this status back in place of
            // InProgress.
            _targetMigrationStatus = targetMigrationStatus;

            // The transaction for this connection must be managed, so fail if one
            // is already open on the connection.
            if (_migrationRepo.HasOpenTransaction())
            {
                // Refusing an existing transaction means that the commit in ReleaseLock and the
                // dispose below only ever end a transaction this operation opened.
                throw new MigrationLockException(
                    "Transaction already exists on the connection to the database.");
            }

            // Take holds of the database transaction. I.E. Handle starting and stopping
            // isolation. Database Calls after starting Transaction.
            _transactionScope = _migrationRepo.ObtainTransaction();

            // Update the migration table.
            if (!_migrationRepo.UpdateStepCompleted(MigrationStatus.InProgress, _databaseMigration, _databaseMigration.StepCompleted))
            {
                // The third argument is the status the row is expected to hold. A false result
                // throws with the obtained transaction still open, and it stays with this
                // operation until Dispose.
                throw new MigrationLockException("Unable to update migration table to 'MigrationStatus.InProgress'");
            }
        }//Lock

        /// <summary>
        /// Releases the lock established by a call to <see cref="Lock(long)"/>: updates the
        /// migration table to the target status, commits the transaction and disposes this operation.
        /// </summary>
        internal void ReleaseLock()
        {
            // Update the row in the migration table.
            _migrationRepo.UpdateStepCompleted(_targetMigrationStatus, _databaseMigration, MigrationStatus.InProgress);

            // Keeps the in-memory step status equal to the row written just above, ahead of the
            // commit.
            _databaseMigration.StepCompleted = _targetMigrationStatus;
            _transactionScope.Commit();
            // The transaction is disposed right after the commit, and a later Dispose call does
            // nothing.
            Dispose(true);
        }//ReleaseLock

        /// <summary>
        /// Disposes the <see cref="LockOperation"/> and releases the migration lock
        /// if it is currently held.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless, including after ReleaseLock.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // The null check covers a Lock that was never called or that threw before
                    // obtaining the transaction.
                    _transactionScope?.Dispose();
                }

                IsDisposed = true;
            }
        }//Dispose

        /// <summary>
        /// Disposes the <see cref="LockOperation"/> and releases the migration lock
        /// if it is currently held.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }//Dispose
    }//LockOperation class
}
