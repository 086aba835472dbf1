/*
 * Fills newly added not-null columns of one table with a default value. Columns are collected per
 * DataObject type through AddColumn, then Update sends one UPDATE per column. The non-generic base
 * class lets updaters for different table types be held in one list and run together.
 */
using Meldanix.Data;
using System.Collections.Generic;

namespace FenteLor.DatabaseUpgrade
{
  internal abstract class NewColumnDefaultDataUpdater
  {
    internal abstract void Update(DatabaseContext context);
  }

  internal sealed class NewColumnDefaultDataUpdater<T> : NewColumnDefaultDataUpdater where T : DataObject, new()
  {
    /// <summary>
    /// Used to add new columns that are not null
    /// </summary>
    private readonly List<DatabaseColumn> _columns = new List<DatabaseColumn>();

    internal void AddColumn(DatabaseColumn column)
    {
      _columns.Add(column);
    }

    internal override void Update(DatabaseContext context)
    {
      OnBaseDataBuilder.SetCharColumnsToSingleSpace(_columns);

      foreach (var column in _columns)
      {
        // Only rows where this column is still NULL are set. Rows that already hold a value keep
        // it, so running the update a second time changes nothing.
        var update = Update<T>
                        .Set
                        .Column(column)
                        .Equals
                        .ConstantValue(column.GetValue())
                      .Where
                        .Column(column)
                        .Is
                        .Null
                      .EndQuery;

        context.Execute(update);
      }
    }
  }
}
