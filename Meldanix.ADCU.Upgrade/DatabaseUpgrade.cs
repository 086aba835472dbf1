using Meldanix.ADCU.Common;
using Meldanix.ADCU.Migration;
using Meldanix.Data;
using Meldanix.Data.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ADCU.Upgrade
{
  /// <summary>   Database upgrade. This is the top-level class to process a database update. </summary>
  public sealed class DatabaseUpgrade
  {
    /// <summary>   Creates a new <see cref="DatabaseUpgrade"/>. </summary>
    /// <param name="upgradeConfiguration"> The <see cref="UpgradeConfiguration"/> Configuration. </param>
    /// <param name="loggingAdapter">       The logging adapter. </param>
    /// <returns>   A <see cref="DatabaseUpgrade"/>. </returns>
    public static DatabaseUpgrade Create(UpgradeConfiguration upgradeConfiguration, LoggingAdapter loggingAdapter)
    {
      Guard.VerifyArgumentNotNull(upgradeConfiguration, nameof(upgradeConfiguration));
      Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));

      // Sets a process-wide logger for the data library, affecting every later user of it.
      Meldanix.Data.Utils.Logger.SetILoggerInstance(loggingAdapter.Logger);

      // Setup database contexts. The first one will be used to check for records that exist, the second will perform the actual database upgrade.
      DatabaseContext configDatabaseContext = new DatabaseContext(upgradeConfiguration.ConnectionStringSettings);
      // A second context on the same connection settings, kept apart so that lock operations do
      // not share the upgrade context.
      DatabaseContext updateTranContext = new Meldanix.Data.DatabaseContext(upgradeConfiguration.ConnectionStringSettings);

      var configurationMigrationRepository = new Common.MigrationRepository(configDatabaseContext);
      var updateLockFactory = new LockOperationFactory(new Common.MigrationRepository(updateTranContext));

      var eventDispatcher = new MigrationEventDispatcher(configurationMigrationRepository, updateLockFactory, loggingAdapter);
      eventDispatcher.RegisterEvents(upgradeConfiguration.MigrationEvents);

      // Locking wraps the core manager and logging wraps the outside, so lock failures are logged
      // as well.
      var migrationManager = new LoggedMigrationManager(new LockingMigrationManager(new MigrationManager(configurationMigrationRepository, eventDispatcher), updateLockFactory), loggingAdapter);
      migrationManager.LoggingEvent = LoggingEvents.Upgrade;

      return new DatabaseUpgrade(upgradeConfiguration.MigrationLoader, migrationManager);
    }

    private Common.MigrationLoader _migrationLoader;
    private MigrationManager _migrationManager;
    private IEnumerable<DatabaseMigration> _migrations;

    /// <summary>   Upgrade a database </summary>
    /// <param name="migrationLoader">  The migration loader. </param>
    /// <param name="migrationManager"> The database migration manager. </param>
    internal DatabaseUpgrade(Common.MigrationLoader migrationLoader, MigrationManager migrationManager)
    {
      Guard.VerifyArgumentNotNull(migrationLoader, nameof(migrationLoader));
      Guard.VerifyArgumentNotNull(migrationManager, nameof(migrationManager));

      _migrationLoader = migrationLoader;
      _migrationManager = migrationManager;
    }

    /// <summary>   Executes an upgrade of the specified database. </summary>
    /// <returns>   True, if it succeeds, otherwise false. </returns>
    public bool Execute()
    {
      // Make sure the database has a completed migration, if it doesn't refuse to do the upgrade and notify by exception.
      if (!_migrationManager.VerifyMigrationSetup())
      {
        throw new InvalidOperationException("Database Creation must occur before an Upgrade can be performed.");
      }

      // Make sure that there are no ongoing migrations occurring at the time of upgrade, if there are notify by exception.
      if (!_migrationManager.VerifyNoInProgressMigrations())
      {
        throw new MigrationLockException("The database cannot be upgraded when the migration table is currently locked by another process.");
      }

      // May return false without throwing when a stage, hook or build fails.
      return _migrationManager.ProcessAllMigrations(getMigrations());
    }

    /// <summary>   Query if we should attempt to upgrade the database. </summary>
    /// <returns>   True if it succeeds, false if it fails. </returns>
    public bool ShouldExecuteUpgrade()
    {
      // The list is cached, so calling this first fixes the migrations that Execute will later
      // apply.
      var migrations = getMigrations();
      return migrations.Any();
    }

    private IEnumerable<DatabaseMigration> getMigrations()
    {
      if (_migrations == null)
      {
        // Get the last completed migration from the database.
        string lastMigration = _migrationManager.GetLastCompletedMigrationName();

        // Load the migrations after the completed migration.
        _migrations = _migrationLoader.LoadMigrations(lastMigration) ?? throw new InvalidOperationException("An error occurred during migration loading.");
      }

      return _migrations;
    }
  }
}
