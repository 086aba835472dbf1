/*
 * Creates a new database from a CreationConfiguration and runs the creation. Create builds two
 * separate LocalDBContext instances from the same connection settings and setup options: the first
 * backs the license table check and the lock factory's repository, the second backs the migration
 * repository, the event dispatcher and the manager chain. It also checks the collation before
 * returning an instance. Execute either only runs the registered migration events, or, after
 * refusing a database whose license table already has data, runs creation initialization and then
 * the single creation migration.
 */
using Meldanix.ADCU.Common;
using Meldanix.ADCU.Migration;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Mock;
using Meldanix.Data.Utils;
using System;
using System.Collections.Generic;

namespace Meldanix.ADCU
{
    /// <summary>
    /// Used to create a new database instance. 
    /// </summary>
    public class DatabaseCreation
    {
        private MigrationManager _migrationManager;
        private readonly LicenseTableRepository _licenseTableRepository;
        private CreationMigration _creationMigration;

        /// <summary>
        /// Internal, so code outside the assembly gets instances only through Create; the three
        /// fields are what Execute works with.
        /// </summary>
        internal DatabaseCreation(MigrationManager migrationManager,
            LicenseTableRepository licenseTableRepository,
            CreationMigration creationMigration)
        {
            Guard.VerifyArgumentNotNull(migrationManager, nameof(migrationManager));
            Guard.VerifyArgumentNotNull(creationMigration, nameof(creationMigration));
            _migrationManager = migrationManager;
            _licenseTableRepository = licenseTableRepository;
            _creationMigration = creationMigration;
        }

        /// <summary>
        /// Creates an instance of the ADCU Database to perform actions on.
        /// </summary>
        /// <param name="creationConfiguration">The configuration values for the database to create.</param>
        /// <param name="loggingAdapter">The adapter that wraps the ILogger to accept log messages.</param>
        /// <returns>A database creation object to use to execute the create.</returns>
        public static DatabaseCreation Create(CreationConfiguration creationConfiguration, LoggingAdapter loggingAdapter)
        {
            Guard.VerifyArgumentNotNull(creationConfiguration, nameof(creationConfiguration));
            Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));
            // Registers the adapter's logger with the static Logger before any context, repository
            // or manager is built.
            Logger.SetILoggerInstance(loggingAdapter.Logger);
            var setupOptions = creationConfiguration.GetLocalDBSetupOptions();
            loggingAdapter.LogTrace(LoggingEvents.Creation, $"Database settings Unicode: {setupOptions.Unicode}");
            loggingAdapter.LogTrace(LoggingEvents.Creation, $"Database settings Use64bitIntegers: {setupOptions.Use64BitIntegers}");
            // This context is shared by the license table repository and the lock factory's
            // MigrationRepository; the migration work below uses the second context built from the
            // same settings.
            var licenseTableContext = new LocalDBContext(creationConfiguration.ConnectionStringSettings, setupOptions);
            var licenseTableRepository = new LicenseTableRepository(licenseTableContext);
            var lockFactory = new LockOperationFactory(new MigrationRepository(licenseTableContext));
            var databaseContext = new LocalDBContext(creationConfiguration.ConnectionStringSettings, setupOptions);
            var repository = new MigrationRepository(databaseContext);
            var creationMigration = new CreationMigration("Initial Database Creation", creationConfiguration);
            var eventDispatcher = new MigrationEventDispatcher(repository, lockFactory, loggingAdapter);
            // These are the events that CreationConfiguration.Create copied from the schema's
            // MigrationEventBuilder.
            eventDispatcher.RegisterEvents(creationConfiguration.MigrationEvents);
            // Calls pass through logging first, then locking with the shared lock factory, and
            // reach the base MigrationManager last.
            var migrationManager = new LoggedMigrationManager(
                new LockingMigrationManager(
                    new MigrationManager(repository, eventDispatcher),
                    lockFactory
                    ), loggingAdapter);

            // The collation lookup happens only when Unicode is true; a failing check throws here,
            // so no DatabaseCreation is returned.
            IsValidCollation(creationConfiguration.Unicode, databaseContext);

            return new DatabaseCreation(migrationManager, licenseTableRepository, creationMigration);
        }

        /// <summary>
        /// Executes the setup phase and the initialization portion of the database creation, 
        /// which verifies that the database has not already been created. This performs the create 
        /// database phase, using the model/RODB built in the initialization stage.
        /// </summary>
        public bool Execute()
        {
            bool executedCreationProcess;
            // When VerifyInitialMigration returns false, only the registered events run and
            // Execute returns false without creating anything.
            if (!_migrationManager.VerifyInitialMigration())
            {
                _migrationManager.ExecuteEvents();
                executedCreationProcess = false;
            }
            else
            {
                // Throws before any creation step if the license table exists and its dbversion
                // count is nonzero.
                if (_licenseTableRepository.IsLicenseTablePopulated())
                {
                    throw new InvalidOperationException("Database creation cannot be executed; the database already exists.");
                }
                // A false result here skips ProcessAllMigrations, and Execute returns false.
                executedCreationProcess = _migrationManager.ExecuteCreationInitialization(_creationMigration);

                if (executedCreationProcess)
                {
                    // The list holds only the creation migration; its result becomes the return
                    // value.
                    executedCreationProcess = _migrationManager.ProcessAllMigrations(
                        new List<DatabaseMigration>
                        {
                            _creationMigration
                        });
                }
            }

            return executedCreationProcess;
        }

        /// <summary>
        /// Returns nothing and signals an invalid collation by throwing; with createAsUnicode false
        /// it returns without touching the context.
        /// </summary>
        internal static void IsValidCollation(bool createAsUnicode, DatabaseContext context)
        {
            // Collation Check
            if (createAsUnicode && !DatabasePropertiesCache.IsValidCollation(context))
            {
                throw new InvalidOperationException($"The database collation is not supported for Unicode databases. Creation process aborted.");
            }
        }
    }
}
