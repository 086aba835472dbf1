using System;
using Meldanix.ADCU.Common;

namespace Meldanix.ADCU.Migration
{
    /// <summary>
    /// Interacts with <see cref="LockOperation"/> to create locking operations.
    /// </summary>
    internal class LockOperationFactory
    {
        private MigrationRepository _migrationRepository;

        protected LockOperationFactory()
        {
        }

        internal LockOperationFactory(MigrationRepository migrationRepository)
        {
            Guard.VerifyArgumentNotNull(migrationRepository, nameof(migrationRepository));
            _migrationRepository = migrationRepository;
        }

        /// <summary>
        /// Creates a <see cref="LockOperation"/> instance on the migration record.
        /// </summary>
        /// <param name="targeMigrationStatus">The target migration status. The migration should not exceed this status.</param>
        /// <param name="databaseMigration">The related migration.</param>
        /// <returns>A locked <see cref="LockOperation"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <paramref name="targeMigrationStatus"/> is set to
        /// <see cref="MigrationStatus.InProgress"/>. Locking a migration in this state will place the DB in an invalid state.</exception>
        /// <exception cref="MigrationLockException">Thrown when another process has already locked the migration.</exception>
        internal virtual LockOperation Create(long targeMigrationStatus, DatabaseMigration databaseMigration)
        {
            return create(targeMigrationStatus, databaseMigration, _migrationRepository);
        }

        /// <summary>
        /// Creates a <see cref="LockOperation"/> instance on the migration record.
        /// </summary>
        /// <param name="targetMigrationStatus">The target migration status. The migration should not exceed this status.</param>
        /// <param name="databaseMigration">The related migration.</param>
        /// <param name="migrationRepository">The <see cref="MigrationRepository"/> to perform the locking.</param>
        /// <returns>A locked <see cref="LockOperation"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <paramref name="targetMigrationStatus"/> is set to
        /// <see cref="MigrationStatus.InProgress"/>. Locking a migration in this state will place the DB in an invalid state.</exception>
        /// <exception cref="MigrationLockException">Thrown when another process has already locked the migration.</exception>
        internal virtual LockOperation Create(long targetMigrationStatus, DatabaseMigration databaseMigration,
            MigrationRepository migrationRepository)
        {
            return create(targetMigrationStatus, databaseMigration, migrationRepository);
        }

        private LockOperation create(long targetMigrationStatus, DatabaseMigration databaseMigration,
            MigrationRepository migrationRepository)
        {
            // The operation is created before validation; a rejected request returns nothing and
            // takes no lock.
            var lockOperation = new LockOperation(databaseMigration, migrationRepository);
            // InProgress is the lock marker itself, so targeting it would leave the record looking
            // permanently locked.
            if (targetMigrationStatus == MigrationStatus.InProgress)
            {
                throw new InvalidOperationException(
                    "Locking on status 'InProgress' places the database in an invalid state.");
            }

            if (databaseMigration.StepCompleted == MigrationStatus.InProgress)
            {
                throw new MigrationLockException(
                    "Unable to lock the migration table. Another process is modifying the database/migration table.");
            }

            // Statuses are ordered; a target at or below the recorded step means it already ran,
            // e.g. target PreMigrationCompleted when MigrationCompleted is recorded.
            if (targetMigrationStatus <= databaseMigration.StepCompleted)
            {
                throw new MigrationLockException($"Step has already been completed for '{databaseMigration.Name}'");
            }

            ObtainLock(lockOperation, targetMigrationStatus);
            return lockOperation;
        }

        internal void ObtainLock(LockOperation lockOperation, long targetMigrationStatus)
        {
            Guard.VerifyArgumentNotNull(lockOperation, nameof(lockOperation));

            // If locking fails the operation is disposed before rethrowing so no partial lock
            // state remains.
            try
            {
                lockOperation.Lock(targetMigrationStatus);
            }
            catch
            {
                lockOperation.Dispose();
                throw;
            }
        }
    }
}
