/*
 * Maps a two-column link table whose rows pair a mkplcasenum value with a mkplactnum value, both
 * held as long. The static definition from initTableDef backs the Columns descriptors and
 * GetTableDefinition. InitializeColumns hands the mapper a delegate that binds the two private
 * fields to those descriptors. Property setters pass each change, with its column name, to the
 * base class helper.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
[Serializable]
public sealed class mkplcasexact : DataObject
{
//******************************** Static properties and fields *******************************************

public static class Columns
{
  /// <summary>
  /// Touching _tableDef from this nested class forces the outer static initializer to run first, so
  /// the definition exists before the column is created.
  /// </summary>
  public static readonly IntegerColumn MKPLCASENUM = DatabaseColumn.Create<IntegerColumn>("mkplcasenum", _tableDef);
  public static readonly IntegerColumn MKPLACTNUM = DatabaseColumn.Create<IntegerColumn>("mkplactnum", _tableDef);
  public static readonly AllColumns All = DatabaseColumn.Create(MKPLCASENUM, MKPLACTNUM);
}

public static class ColumnNames
{
  public const string MKPLCASENUM = "mkplcasenum";
  public const string MKPLACTNUM = "mkplactnum";
}

[NonSerialized]
private static TableDefinition _tableDef = initTableDef();

//******************************** Private fields and auto-properties ***********************************
private long _mkplcasenum;
private long _mkplactnum;

//******************************** Public Properties ********************************************

protected internal override TableDefinition GetTableDefinition()
{
  return _tableDef;
}

public long mkplcasenum
{
  get 
  { 
    return _mkplcasenum; 
  }
  set 
  { 
    // The literal passed here must match the ColumnNames constant and the column name in
    // initTableDef.
    base.setFieldIfDifferent(ref _mkplcasenum, value, "mkplcasenum"); 
  }
}

public long mkplactnum
{
  get 
  { 
    return _mkplactnum; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _mkplactnum, value, "mkplactnum"); 
  }
}

private static string _tableName;

public static string TableName
{
  // Lazily set from the type name, which matches the "mkplcasexact" table name in initTableDef;
  // renaming the class would break that match.
  get { return _tableName ?? (_tableName = typeof(mkplcasexact).Name); }
}




protected override void InitializeColumns(DatabaseColumnBuilder builder)
{
  builder.SetMapAction(
    delegate(IDataObjectMapper objectMapper)
    {
      // Passing fields by ref lets the mapper write loaded values straight into storage, bypassing
      // the setters.
      objectMapper.MapColumn(ref _mkplcasenum, Columns.MKPLCASENUM);
      objectMapper.MapColumn(ref _mkplactnum, Columns.MKPLACTNUM);
    });
}

/// <summary>
/// Empty body; no column here sets MaxNumKey above 0.
/// </summary>
public override void SetMaxnumKey(string dataSourceName)
{
}

public override bool UseNonStandardKeyGeneration
{
    get { return false; }
}


//************************ Class Methods and Static Methods *********************************

internal static TableDefinition initTableDef() {
    ColumnDefinition[] cols = {
        new ColumnDefinition("mkplcasenum", DataType.Integer) { Property = "_mkplcasenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("mkplactnum", DataType.Integer) { Property = "_mkplactnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
    };

    IndexDefinition[] idxs = {
        new IndexDefinition("mkplcasexact1", new[] { cols[0],cols[1] }, DbSpace.Default) { IsUnique = true },
    };

    return new TableDefinition("mkplcasexact", cols, idxs, DbSpace.Default, typeof(mkplcasexact), "dranerel");

}

} // end class mkplcasexact

} // end namespace FenteLor
