/*
 * Wraps each migration phase of a MigrationManager in a lock on the migration record. Each Execute
 * override asks LockOperationFactory for a lock whose target is the status that phase reaches. The
 * factory throws if that target was already reached or if the record is marked InProgress. The
 * base phase then runs, and ReleaseLock is called only when it returns true; either way, the using
 * block disposes the lock. The ShouldExecute overrides throw MigrationLockException when the
 * record is InProgress, before asking the base.
 */
using System;

namespace Meldanix.ADCU.Migration
{
    /// <summary>
    /// Provides locking around DB interactions. Implements <see cref="MigrationManager"/>.
    /// </summary>
    internal class LockingMigrationManager : MigrationManager
    {
        /// <summary>
        /// Internal-only property to facilitate testing. Should not be overridden during normal use.
        /// </summary>
        internal LockOperationFactory LockOperationFactory { get; set; }

        /// <summary>
        /// Shares the wrapped manager's repository and event dispatcher; the wrapped manager itself
        /// is not kept.
        /// </summary>
        internal LockingMigrationManager(MigrationManager manager, LockOperationFactory lockOperationFactory) : base(manager.Repository, manager.EventDispatcher)
        {
            Guard.VerifyArgumentNotNull(lockOperationFactory, nameof(lockOperationFactory));
            Guard.VerifyArgumentNotNull(manager, nameof(manager));
            LockOperationFactory = lockOperationFactory;
        }

        internal override bool ExecutePreMigration(DatabaseMigration migration)
        {
            // Target is PreMigrationCompleted. If StepCompleted is already at or above it, Create
            // throws and the base pre-migration never runs.
            using (var lockOperation = LockOperationFactory.Create(MigrationStatus.PreMigrationCompleted, migration))
            {
                var returnValue = CallBase(() => base.ExecutePreMigration(migration));

                // A false result skips ReleaseLock, leaving only the disposal at the end of the
                // using block.
                if (returnValue)
                {
                    lockOperation.ReleaseLock();
                }

                return returnValue;
            }
        }

        internal override bool ExecuteMigration(DatabaseMigration migration)
        {
            using (var lockOperation = LockOperationFactory.Create(MigrationStatus.MigrationCompleted, migration))
            {
                var returnValue = CallBase(() => base.ExecuteMigration(migration));

                if (returnValue)
                {
                    lockOperation.ReleaseLock();
                }

                return returnValue;
            }
        }

        internal override bool ExecutePostMigration(DatabaseMigration migration)
        {
            // Only this phase passes the repository explicitly, so the lock goes through this
            // manager's Repository rather than the one the factory was constructed with.
            using (var lockOperation = LockOperationFactory.Create(MigrationStatus.PostMigrationCompleted, migration, Repository))
            {
                var returnValue = CallBase(() => base.ExecutePostMigration(migration));

                if (returnValue)
                {
                    lockOperation.ReleaseLock();
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Invokes the delegate unchanged; because it is virtual, a subclass can intercept every
        /// call into base behaviour.
        /// </summary>
        internal virtual bool CallBase(Func<bool> callBase)
        {
            return callBase();
        }

        internal virtual void CallBase(Action callBase)
        {
            callBase();
        }

        internal override bool ShouldExecutePreMigration(DatabaseMigration databaseMigration)
        {
            // A record at InProgress is treated as held by another process, so the check stops
            // before the base decides anything.
            if (databaseMigration.StepCompleted == MigrationStatus.InProgress)
            {
                throw new MigrationLockException("Migration table is already locked by another process.");
            }

            return base.ShouldExecutePreMigration(databaseMigration);
        }

        internal override bool ShouldExecuteMigration(DatabaseMigration databaseMigration)
        {
            if (databaseMigration.StepCompleted == MigrationStatus.InProgress)
            {
                throw new MigrationLockException("Migration table is already locked by another process.");
            }

            return base.ShouldExecuteMigration(databaseMigration);
        }

        internal override bool ShouldExecutePostMigration(DatabaseMigration databaseMigration)
        {
            if (databaseMigration.StepCompleted == MigrationStatus.InProgress)
            {
                throw new MigrationLockException("Migration table is already locked by another process.");
            }

            return base.ShouldExecutePostMigration(databaseMigration);
        }
    }
}
