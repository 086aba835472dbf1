/*
 * Adds logging on top of LockingMigrationManager. Each override delegates through CallBase to the
 * locking behaviour, then writes an entry under LoggingEvent based on the result. The Execute
 * overrides log a start line before the locked phase runs and a Completed or Failed line after it,
 * so an exception from the lock or the phase leaves only the start line. Building a
 * DatabaseBuilder is preceded by a privilege check that only warns. A DatabaseException from the
 * build is logged and turned into false.
 */
using System.Text;
using Meldanix.Data.Database;
using Microsoft.Extensions.Logging;

namespace Meldanix.ADCU.Migration
{
    internal class LoggedMigrationManager : LockingMigrationManager
    {
        private readonly LoggingAdapter _loggingAdapter;
        /// <summary>
        /// Defaults to the Creation event; callers can assign another LoggingEvents value so that
        /// every entry from this manager carries it.
        /// </summary>
        internal EventId LoggingEvent { get; set; } = LoggingEvents.Creation;

        /// <summary>
        /// The lock factory comes from the wrapped locking manager, so both use the same factory
        /// instance.
        /// </summary>
        internal LoggedMigrationManager(LockingMigrationManager manager, LoggingAdapter loggingAdapter) : base(manager, manager.LockOperationFactory)
        {
            Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));
            _loggingAdapter = loggingAdapter;
        }

        internal override bool VerifyInitialMigration()
        {
            // Only a false result is logged, and at error level, because creation cannot proceed.
            var returnValue = CallBase(base.VerifyInitialMigration);

            if (!returnValue)
            {
                _loggingAdapter.LogError(LoggingEvent, "Database creation cannot be executed; the database already exists.");
            }

            return returnValue;
        }

        internal override bool VerifyMigrationSetup()
        {
            // Unlike the initial check, a missing migration table is logged only as information;
            // the false is still returned to the caller.
            var returnValue = CallBase(base.VerifyMigrationSetup);

            if (!returnValue)
            {
                _loggingAdapter.LogInformation(LoggingEvent, "A valid migration table does not exist.");
            }

            return returnValue;
        }

        internal override bool IsMigrationComplete(DatabaseMigration migration)
        {
            // Only the already-executed case is logged; a migration still to run passes without an
            // entry.
            var returnValue = CallBase(() => base.IsMigrationComplete(migration));

            if (returnValue)
            {
                _loggingAdapter.LogInformation(LoggingEvent, $"The '{migration.Name}' migration has already been executed.");
            }

            return returnValue;
        }

        internal override bool ExecutePreMigration(DatabaseMigration migration)
        {
            _loggingAdapter.LogInformation(LoggingEvent, $"Beginning PreMigration for '{migration.Name}'");
            var returnValue = CallBase(() => base.ExecutePreMigration(migration));

            if (returnValue)
            {
                _loggingAdapter.LogInformation(LoggingEvent, $"PreMigration for '{migration.Name}' Completed.");
                return returnValue;
            }

            _loggingAdapter.LogInformation(LoggingEvent, $"PreMigration for '{migration.Name}' Failed.");
            return returnValue;
        }

        internal override bool ExecuteMigration(DatabaseMigration migration)
        {
            _loggingAdapter.LogInformation(LoggingEvent, $"Beginning Migration for '{migration.Name}'");
            var returnValue = CallBase(() => base.ExecuteMigration(migration));

            if (returnValue)
            {
                _loggingAdapter.LogInformation(LoggingEvent, $"Migration for '{migration.Name}' Completed.");
                return returnValue;
            }

            _loggingAdapter.LogInformation(LoggingEvent, $"Migration for '{migration.Name}' Failed.");
            return returnValue;
        }

        internal override bool ExecutePostMigration(DatabaseMigration migration)
        {
            _loggingAdapter.LogInformation(LoggingEvent, $"Beginning PostMigration for '{migration.Name}'");
            var returnValue = CallBase(() => base.ExecutePostMigration(migration));

            if (returnValue)
            {
                _loggingAdapter.LogInformation(LoggingEvent, $"PostMigration for '{migration.Name}' Completed.");
                return returnValue;
            }

            _loggingAdapter.LogInformation(LoggingEvent, $"PostMigration for '{migration.Name}' Failed.");
            return returnValue;
        }

        internal override bool TryExecuteBuilder(DatabaseBuilder builder)
        {
            try
            {
                // Privileges are checked first, and a shortfall only produces a warning; it never
                // stops the build.
                TryCheckRequiredPrivileges(builder);
                // Calls the base ExecuteBuilder, not TryExecuteBuilder, so this catch is what
                // turns a DatabaseException into false. Other exception types still propagate.
                CallBase(() => base.ExecuteBuilder(builder));
            }
            catch (Meldanix.Data.Exceptions.DatabaseException ex)
            {
                _loggingAdapter.LogError(LoggingEvent, ex.Message, ex);
                return false;
            }
            return true;
        }

        internal void TryCheckRequiredPrivileges(DatabaseBuilder builder)
        {
            _loggingAdapter.LogInformation(LoggingEvent, "Checking required privileges");
            var privilegesSummary = CheckPrivileges(builder);

            // A null summary adds nothing beyond the earlier information line; otherwise its text
            // is appended to the warning.
            if (privilegesSummary != null)
            {
                _loggingAdapter.LogWarning(LoggingEvent, $"Logged in user may not have the necessary privileges to perform the needed database actions. {privilegesSummary.ToString()}");
            }
        }

        /// <summary>
        /// Virtual wrapper around the base privilege check, so a subclass can replace how the
        /// summary is produced.
        /// </summary>
        internal virtual StringBuilder CheckPrivileges(DatabaseBuilder builder)
        {
            return base.CheckRequiredPrivileges(builder);
        }
    }
}
