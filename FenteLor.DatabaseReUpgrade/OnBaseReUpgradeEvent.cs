using Meldanix.ADCU;
using Meldanix.ADCU.ReUpgrade;
using Meldanix.Data;
using Meldanix.Data.Database;
using FenteLor.Common;
using FenteLor.DatabaseUpgrade;

namespace FenteLor.DatabaseReUpgrade
{
  public class OnBaseReUpgradeEvent : ReUpgradeEvent
  {
    private OnBaseMigrationLoader _loader;

    internal OnBaseReUpgradeEvent(OnBaseMigrationLoader onBaseMigrationLoader)
    {
      Guard.VerifyArgumentNotNull(onBaseMigrationLoader, nameof(onBaseMigrationLoader));
      _loader = onBaseMigrationLoader;
    }

    public override Meldanix.Data.Database.Schema Schema => FenteLorBase.DRANERELSchema;

    public override bool CanExecuteReUpgrade(string lastCompletedMigrationName)
    {
      Guard.StringIsNotNullOrEmpty(lastCompletedMigrationName, nameof(lastCompletedMigrationName));
      // A re-upgrade is allowed only when the recorded migration is the newest one known; unknown
      // names throw in IsLastMigration.
      return _loader.IsLastMigration(lastCompletedMigrationName);
    }

    public override void Execute(string migrationName, ReUpgradeContext context)
    {
      // Migration name validation done in .IsLastMigration
      Guard.StringIsNotNullOrEmpty(migrationName, nameof(migrationName));
      Guard.VerifyArgumentNotNull(context, nameof(context));

      ProcessReUpgradeMigrations(migrationName, context.LoggingAdapter, context.DatabaseContext);
    }

    internal void ProcessReUpgradeMigrations(string migrationName, LoggingAdapter loggingAdapter, DatabaseContext databaseContext)
    {
      // Includes the named migration itself, so the latest step is applied again.
      foreach (OnBaseDatabaseMigration onBaseMigration in _loader.GetOnBaseDatabaseMigrationsFrom(migrationName))
      {
        loggingAdapter.LogInformation(LoggingEvents.ReUpgrade, $"Performing ReUpgrade for migration '{onBaseMigration.Name}'");

        // A fresh builder per migration keeps each migration's column updaters from mixing with
        // the others.
        var migrationBuilder = new NewColumnMigrationBuilder();
        onBaseMigration.Migration(migrationBuilder);

        // I couldn't put this function in the migration.Migration function because the DatabaseContext object is not created at that point.
        // If a column is added without a default value (column is not null), then the schema update will fail
        // 1) if the table has existing data
        // 2) two of these methods exist to give you more control over if you need to update existing rows with the value
        // 3) it utilizes the same method as the data upgrade to set the default values so it is consistent across all data updates
        // There's a slight difference between what an OnBase migration sees compared to an ADCU migration.  ADCU's DatabaseContext can TRUNCATE or still be connected
        // after the SchemaUpdate, while in OnBase, the migrationBuilder's DatabaseContext instance was already closed by the time the ReUpgrade is called.
        migrationBuilder.UpdateNewColumns(databaseContext);

        // ExecuteAlways and the schema version update come after the new columns are filled, and
        // they run in that order for every migration.
        onBaseMigration.ExecuteAlways(databaseContext);

        onBaseMigration.UpdateSchemaVersion(databaseContext);
      }
    }
  }
}
