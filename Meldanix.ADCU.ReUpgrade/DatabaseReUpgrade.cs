using Meldanix.ADCU.Common;
using Meldanix.ADCU.Migration;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Utils;
using System;
using System.Linq;
using System.Text;

namespace Meldanix.ADCU.ReUpgrade {

    /// <summary>
    /// Class containing logic to safely perform a database ReUpgrade.
    /// </summary>
    public class DatabaseReUpgrade {

        /// <summary>
        /// May be null, because the constructor does not guard it. Execute logs through it only
        /// when there is a privileges warning.
        /// </summary>
        LoggingAdapter _loggingAdapter;

        internal ReUpgradeContext ReUpgradeContext { get; set; }

        internal MigrationRepository MigrationRepository { get; set; }

        internal ReUpgradeEvent ReUpgradeEvent { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reUpgradeContext">Context for the data store being reUpgraded.</param>
        /// <param name="migrationRepository">Object that handles reads from the migration table.</param>
        /// <param name="reUpgradeEvent">ReUpgradeEvent provided by the schema.</param>
        internal DatabaseReUpgrade(ReUpgradeContext reUpgradeContext, MigrationRepository migrationRepository, ReUpgradeEvent reUpgradeEvent,
                                   LoggingAdapter loggingAdapter) {
            Guard.VerifyArgumentNotNull(reUpgradeContext, nameof(reUpgradeContext));
            Guard.VerifyArgumentNotNull(migrationRepository, nameof(migrationRepository));
            Guard.VerifyArgumentNotNull(reUpgradeEvent, nameof(reUpgradeEvent));

            ReUpgradeContext = reUpgradeContext;
            MigrationRepository = migrationRepository;
            ReUpgradeEvent = reUpgradeEvent;
            _loggingAdapter = loggingAdapter;
        }

        /// <summary>
        /// Create an instance of DatabaseReUpgrade using the supplied reUpgrade configuration and logging adapter.
        /// </summary>
        /// <param name="reUpgradeConfiguration">Configuration used to reUpgrade the database.</param>
        /// <param name="loggingAdapter">LoggingAdapter used to perform ADCU logging.</param>
        /// <returns>An instance of DatabaseReUpgrade to complete a database reUpgrade.</returns>
        public static DatabaseReUpgrade Create(ReUpgradeConfiguration reUpgradeConfiguration, LoggingAdapter loggingAdapter) {
            Guard.VerifyArgumentNotNull(reUpgradeConfiguration, nameof(reUpgradeConfiguration));
            Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));

            // Sets the shared static logger before any database objects are built, so their
            // logging goes to this adapter.
            Logger.SetILoggerInstance(loggingAdapter.Logger);
            var databaseContext = new DatabaseContext(reUpgradeConfiguration.ConnectionStringSettings);
            var reUpgradeContext = new ReUpgradeContext(databaseContext, loggingAdapter);
            var migrationRepository = new MigrationRepository(databaseContext);

            return new DatabaseReUpgrade(reUpgradeContext, migrationRepository, reUpgradeConfiguration.ReUpgradeEvent,
                                         loggingAdapter);
        }

        /// <summary>
        /// The checks run in order, and each later one depends on the one before. There must be a
        /// migration table, no incomplete rows, and a last completed migration before the event is
        /// asked. This returns the initial-migration name for the first migration within 24 hours
        /// of the latest one.
        /// </summary>
        internal string GetMigrationName() {
            //Check to make sure that the migration table exists.
            if (!MigrationRepository.DoesMigrationTableExist()) {
                throw new InvalidOperationException(
                    "Cannot ReUpgrade because the migration table does not exist. Either the database has not been created" +
                    " or has not been upgraded to the minimum required version.");
            }
            //Check to make sure that all migrations from the previous run were completed.
            var count = MigrationRepository.GetCountOfNotCompletedRows();
            // Any row not marked complete, even one, blocks a ReUpgrade. Rolling back over a
            // half-finished upgrade is refused.
            if (count != 0) {
                throw new MigrationLockException("Cannot ReUpgrade a database when the previous upgrade did not complete successfully.");
            }

            //Get the last release and migration name from the migration table.
            var latestMigration = MigrationRepository.GetLastCompletedMigration();
            if (latestMigration == null) {
                throw new InvalidOperationException("There are no migrations to perform ReUpgrade.");
            }

            //Use ReUpgradeEvent's CanExecuteReUpgrade method to see if ReUpgrade can be performed.
            if (!ReUpgradeEvent.CanExecuteReUpgrade(MigrationRepository.IsInitialMigration(latestMigration.migrationname))) {
                throw new InvalidOperationException("Please perform an Upgrade to apply pending migrations before using ReUpgrade.");
            }

            //Get migrations that occurred within 24 hours of the latest migration
            var migrationsFromThreshold = MigrationRepository.GetMigrationsFromWithin24Hours(latestMigration.migrationdate);
            // First() throws if the window is empty. The window is anchored on the latest
            // migration's date, so it is expected to include at least that one.
            return MigrationRepository.IsInitialMigration(migrationsFromThreshold.First().migrationname);
        }

        /// <summary>
        /// Executes ReUpgradeEvent to roll back the last upgrade.
        /// </summary>
        public void Execute() {
            // Every precondition check runs before the privileges check or the event. A failed
            // check throws, and nothing is executed.
            var migrationName = GetMigrationName();
            //Check for ability to create database objects.
            var privilegesCheck = CheckRequiredPrivileges();
            // A null builder means no warning. Any text means the privileges may be insufficient,
            // and this is logged but does not stop the run.
            var privilegesWarning = privilegesCheck?.ToString();
            if (privilegesWarning != null) {
                _loggingAdapter.LogWarning(LoggingEvents.ReUpgrade, "The user specified in the connection string may not have" +
                    " the necessary privileges to perform database ReUpgrade. " + privilegesWarning);
            }

            //Execute ReUpgrade event for the database.
            ReUpgradeEvent.Execute(migrationName, ReUpgradeContext);
        }

        /// <summary>
        /// Checks privileges against the event's schema when it has one. A null schema, as with
        /// NullReUpgradeEvent, checks the bare builder.
        /// </summary>
        internal StringBuilder CheckRequiredPrivileges() {
            var dbBuilder = MigrationRepository.CreateBuilder();
            var schema = ReUpgradeEvent.Schema;
            if (schema != null) {
                dbBuilder.AddSchema(schema);
            }
            return MigrationRepository.CheckRequiredPrivileges(dbBuilder);
        }

    }

}
