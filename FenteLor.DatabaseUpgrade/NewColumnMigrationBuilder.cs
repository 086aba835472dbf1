using Meldanix.ADCU.Migration;
using Meldanix.Data;
using FenteLor.DatabaseUpgrade;
using System;
using System.Collections.Generic;

namespace FenteLor.DatabaseUpgrade
{
  /// <summary>
  /// OnBase IMigrationBuilder that is just for the migration of new not null columns.  Also provides default data to the tables that will be changed
  /// </summary>
  internal class NewColumnMigrationBuilder : IOnBaseMigrationBuilder
  {
    /// <summary>
    /// OnBase only IMigrationBuilder method for adding columns
    /// </summary>
    /// <typeparam name="T">The Type of OnBase DataObject that correlates to a table</typeparam>
    /// <param name="columns">The columns to add</param>
    /// <returns>An IOnBaseMigrationBuilder class for chaining more commands</returns>
    public IOnBaseMigrationBuilder AddColumns<T>(params DatabaseColumn[] columns) where T : DataObject, new()
    {
      // One updater per call, so the columns from each AddColumns call are filled in their own
      // pass for table T.
      var columnCreator = new NewColumnDefaultDataUpdater<T>();
      foreach (var column in columns)
      {   //create a new database update statement to update all inserted not null column data to its empty or 0 value
        columnCreator.AddColumn(column);
      }
      _columnsToUpdate.Add(columnCreator);
      return this;
    }

    /// <inheritdoc />
    public virtual IOnBaseMigrationBuilder AddUninitializedColumns<T>(params DatabaseColumn[] columns) where T : DataObject, new()
    {
      // Do nothing because the AddColumns creates updaters that do NOT nessesarily handle nullable columns
      // If this changes, please implement properly
      return this;
    }

    /// <summary>
    /// Updaters run in the same order as the AddColumns calls that created them.
    /// </summary>
    private List<NewColumnDefaultDataUpdater> _columnsToUpdate { get; } = new List<NewColumnDefaultDataUpdater>();

    /// <summary>
    /// Needs an open DatabaseContext, so it must run after the migration has recorded its columns
    /// and not inside Migration itself.
    /// </summary>
    internal void UpdateNewColumns(DatabaseContext context)
    {
      foreach (var columnUpdater in _columnsToUpdate)
      {
        columnUpdater.Update(context);
      }
    }

    #region Do Nothings

    /// <summary>
    /// Do Nothing because the main ReUpgrade only applies schema changes after the migration to comply with ADCU.
    /// Therefore, the SchemaChanges database table will have a duplicate entry for these indexes.
    /// If the migration is ever run again, the index apply will not find these original indexes, so it does not cause any issues.
    /// </summary>
    /// <typeparam name="T">The Type of OnBase DataObject that correlates to a table</typeparam>
    /// <param name="indexes">The indexes to be added</param>
    /// <returns>An IOnBaseMigrationBuilder class for chaining more commands</returns>
    public IOnBaseMigrationBuilder AddIndexes<T>(params IndexBuilder<T>[] indexes) where T : DataObject, new() { return this; }

    /// <summary>
    /// Do Nothing because the main ReUpgrade only applies schema changes after the migration to comply with ADCU.
    /// Therefore, the SchemaChanges database table may have a duplicate entry for these indexes.
    /// If the migration is ever run again, the index apply will not find that original indexes, so it does not cause any issues.
    /// </summary>
    /// <typeparam name="T">The Type of OnBase DataObject that correlates to a table</typeparam>
    /// <returns>An IOnBaseMigrationBuilder class for chaining more commands</returns>
    public IOnBaseMigrationBuilder AddTable<T>() where T : DataObject, new() { return this; }

    /// <summary>
    /// Do Nothing because the main ReUpgrade only applies schema changes after the migration to comply with ADCU.
    /// This just removes the DropIndexes command that is normally run in the migration for simulating a re-upgrade to match what an upgrade looks like
    /// Also, this doesn't require an entry in the SchemaChanges table because the indexes should've been
    /// auto-populated into these tables after ADCU added the indexes back to the schema
    /// </summary>
    /// <typeparam name="T">The Type of OnBase DataObject that correlates to a table</typeparam>
    /// <param name="indexes">The indexes to be dropped</param>
    /// <returns>An IOnBaseMigrationBuilder class for chaining more commands</returns>
    public IOnBaseMigrationBuilder DropIndexes<T>(params IndexBuilder<T>[] indexes) where T : DataObject, new() { return this; }

    /// <summary>
    /// Column length changes are not replayed during a re-upgrade; schema changes are applied after
    /// the migration.
    /// </summary>
    public IOnBaseMigrationBuilder IncreaseColumnLength<T>(CharColumn column, int length) where T : DataObject, new() { return this; }

    public IOnBaseMigrationBuilder IncreaseColumnLength<T>(VarcharColumn column, int length) where T : DataObject, new() { return this; }

    #endregion Do Nothings

  }
}
