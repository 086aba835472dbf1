using System.Collections.Generic;

namespace Meldanix.ADCU.Migration
{
  /// <summary>   A post migration context, what is sent out is the database context. </summary>
  public class PostMigrationContext
  {
    /// <summary>
    /// Migrations added by hooks are run by the caller after each hook returns.
    /// </summary>
    internal List<DatabaseMigration> DatabaseMigrations { get; } = new List<DatabaseMigration>();

    internal PostMigrationContext(Meldanix.Data.DatabaseContext databaseContext, LoggingAdapter logger)
    {
      Guard.VerifyArgumentNotNull(databaseContext, nameof(databaseContext));
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      DatabaseContext = databaseContext;
      Logger = logger;
    }

    /// <summary>   Gets the database context. Can be used inside an event to access the datasource names  and connection string settings. </summary>
    public Data.DatabaseContext DatabaseContext { get; }

    /// <summary>   Gets the logger. Can be used inside an event to output log information. </summary>
    public LoggingAdapter Logger { get; set; }

    /// <summary>   Adds a database migration to the context reference to process after the <see cref="PostMigrationBuilder.Builder"/> has been executed. </summary>
    /// <param name="databaseMigration">    The database migration. </param>
    public void AddDatabaseMigration(DatabaseMigration databaseMigration)
    {
      // Null is rejected; duplicates are allowed and are later filtered by completion state.
      Guard.VerifyArgumentNotNull(databaseMigration, nameof(databaseMigration));

      DatabaseMigrations.Add(databaseMigration);
    }
  }
}
