/*
 * Maps a two-column link table whose rows pair a mkplbidnum value with a mkplnotenum value, both
 * held as long. initTableDef builds the table definition once, and both the Columns descriptors
 * and GetTableDefinition share it. The mapper delegate in InitializeColumns binds the private
 * fields to those columns. The public setters route edits through the base class helper, keyed by
 * column name.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
[Serializable]
public sealed class mkplbidxnote : DataObject
{
//******************************** Static properties and fields *******************************************

public static class Columns
{
  /// <summary>
  /// Reading _tableDef here runs the outer class's static initializer first, so initTableDef has
  /// already built the definition these descriptors attach to.
  /// </summary>
  public static readonly IntegerColumn MKPLBIDNUM = DatabaseColumn.Create<IntegerColumn>("mkplbidnum", _tableDef);
  public static readonly IntegerColumn MKPLNOTENUM = DatabaseColumn.Create<IntegerColumn>("mkplnotenum", _tableDef);
  public static readonly AllColumns All = DatabaseColumn.Create(MKPLBIDNUM, MKPLNOTENUM);
}

public static class ColumnNames
{
  public const string MKPLBIDNUM = "mkplbidnum";
  public const string MKPLNOTENUM = "mkplnotenum";
}

[NonSerialized]
private static TableDefinition _tableDef = initTableDef();

//******************************** Private fields and auto-properties ***********************************
private long _mkplbidnum;
private long _mkplnotenum;

//******************************** Public Properties ********************************************

protected internal override TableDefinition GetTableDefinition()
{
  return _tableDef;
}

public long mkplbidnum
{
  get 
  { 
    return _mkplbidnum; 
  }
  set 
  { 
    // The literal passed here must match the ColumnNames constant and the column name in
    // initTableDef.
    base.setFieldIfDifferent(ref _mkplbidnum, value, "mkplbidnum"); 
  }
}

public long mkplnotenum
{
  get 
  { 
    return _mkplnotenum; 
  }
  set 
  { 
    base.setFieldIfDifferent(ref _mkplnotenum, value, "mkplnotenum"); 
  }
}

private static string _tableName;

public static string TableName
{
  // Built from the type name on first read and then cached; it equals the "mkplbidxnote" name
  // given to TableDefinition, so renaming the class would make the two differ.
  get { return _tableName ?? (_tableName = typeof(mkplbidxnote).Name); }
}




protected override void InitializeColumns(DatabaseColumnBuilder builder)
{
  builder.SetMapAction(
    delegate(IDataObjectMapper objectMapper)
    {
      // Fields are passed by ref, so mapped values land directly in the backing fields without
      // going through the property setters.
      objectMapper.MapColumn(ref _mkplbidnum, Columns.MKPLBIDNUM);
      objectMapper.MapColumn(ref _mkplnotenum, Columns.MKPLNOTENUM);
    });
}

/// <summary>
/// Empty body; both column definitions set MaxNumKey to 0.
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
        new ColumnDefinition("mkplbidnum", DataType.Integer) { Property = "_mkplbidnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
        new ColumnDefinition("mkplnotenum", DataType.Integer) { Property = "_mkplnotenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0  },
    };

    IndexDefinition[] idxs = {
        new IndexDefinition("mkplbidxnote1", new[] { cols[0],cols[1] }, DbSpace.Default) { IsUnique = true },
    };

    return new TableDefinition("mkplbidxnote", cols, idxs, DbSpace.Default, typeof(mkplbidxnote), "dranerel");

}

} // end class mkplbidxnote

} // end namespace FenteLor
