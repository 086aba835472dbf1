namespace Meldanix.ADCU.Migration
{
  /// <summary>   A migrations status represents the step id and status of a migration process. </summary>
  internal class MigrationStatus
  {
    /// <summary>   Gets the migration step num for initiated migration. Required to migrate a database. </summary>
    internal static long InitiatedMigration { get; } = 0;

    /// <summary>   Gets the migration step num for pre migration. Required to migrate a database.</summary>
    internal static long PreMigrationCompleted { get; } = 1;

    /// <summary>   Gets the migration step num for migration completed. Required to migrate a database.</summary>
    internal static long MigrationCompleted { get; } = 2;

    /// <summary>   Gets the migration step num for post migration. Required to migrate a database.</summary>
    internal static long PostMigrationCompleted { get; } = 3;
    /// <summary>
    /// Not a stage; it marks a row as locked by a running migration.
    /// </summary>
    internal static long InProgress { get; } = 4;
  }
}
