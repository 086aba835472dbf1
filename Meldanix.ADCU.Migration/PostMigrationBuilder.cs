/*
 * Gives a post-migration step the database context plus a DataBuilder; Build copies the
 * DataBuilder's default data into the DatabaseBuilder supplied at construction.
 */
using Meldanix.Data;
using Meldanix.Data.Database;

namespace Meldanix.ADCU.Migration
{
  /// <summary>   The result of a post migration computation. </summary>
  public class PostMigrationBuilder
  {
    /// <summary>
    /// Created per instance, so each step fills its own.
    /// </summary>
    public DataBuilder DataBuilder { get; } = new DataBuilder();

    internal PostMigrationBuilder(DatabaseContext context, DatabaseBuilder builder)
    {
      Guard.VerifyArgumentNotNull(context, nameof(context));
      Guard.VerifyArgumentNotNull(builder, nameof(builder));

      DatabaseContext = context;
      Builder = builder;
    }

    internal DatabaseBuilder Builder { get; }
    public DatabaseContext DatabaseContext { get; }

    internal void Build()
    {
      DataBuilder.PopulateDefaultData(Builder);
    }
  }
}
