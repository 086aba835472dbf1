/*
 * Maps each row of a table linking a state, a rule class and a variable onto an object with three
 * long fields. Loading the class first runs initTableDef to build the shared table definition. The
 * nested Columns objects are then created from that definition. InitializeColumns registers a map
 * action that binds each private field to its column.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
namespace FenteLor
{
  /// <summary>
  /// Links a state, rule class and variable; all three columns form the key.
  /// </summary>
  [Serializable]
  public sealed class lcstatexvariable : DataObject
  {
    /// <summary>
    /// Each column object is built from _tableDef, and reading _tableDef triggers the outer class's
    /// static initializer, so the definition exists before these fields are created.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
      public static readonly IntegerColumn RULECLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RULECLASSNUM, _tableDef);
      public static readonly IntegerColumn VARIABLENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VARIABLENUM, _tableDef);

      /// <summary>
      /// Order must match the column definitions and the map action.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STATENUM, RULECLASSNUM, VARIABLENUM});
    }

    public static class ColumnNames
    {
      public const string STATENUM = "statenum";
      public const string RULECLASSNUM = "ruleclassnum";
      public const string VARIABLENUM = "variablenum";
    }

    [NonSerialized] 
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    public long statenum
    {
      get { return _statenum; }
      // Assigning the current value records no change.
      set { setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM); }
    }
    public long ruleclassnum
    {
      get { return _ruleclassnum; }
      set { setFieldIfDifferent(ref _ruleclassnum, value, ColumnNames.RULECLASSNUM); }
    }
    public long variablenum
    {
      get { return _variablenum; }
      set { setFieldIfDifferent(ref _variablenum, value, ColumnNames.VARIABLENUM); }
    }

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Follows the class name, not the stored table name.
          _tableName = typeof (lcstatexvariable).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is passed by ref, so the mapper can write loaded values straight into the
      // fields and read them back for saving.
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
        objectMapper.MapColumn(ref _ruleclassnum, Columns.RULECLASSNUM);
        objectMapper.MapColumn(ref _variablenum, Columns.VARIABLENUM);
      }));
    }

    /// <summary>
    /// Empty: no key column is generated.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    

    /// <summary>
    /// On a new instance each key field stays 0 until a setter or the map action fills it.
    /// </summary>
    private long _statenum;
    private long _ruleclassnum;
    private long _variablenum;
    private static string _tableName;
    
    /// <summary>
    /// Every column is primary, and none is identity or has a MaxNumKey above 0, which is why
    /// SetMaxnumKey has nothing to do.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      var columns = new ColumnDefinition[] {
              new ColumnDefinition(ColumnNames.STATENUM,DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.RULECLASSNUM,DataType.Integer) { Property = "_ruleclassnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.VARIABLENUM,DataType.Integer) { Property = "_variablenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }};
      // Unique index over all three key columns in key order, so each triple may exist only once.
      return new TableDefinition("lcstatexvariable", columns,
          new IndexDefinition[]
          {
              new IndexDefinition("lcstatexvariable1",new ColumnDefinition[] {columns[0], columns[1], columns[2]},DbSpace.DbSpace8){IsUnique=true}
          },
          DbSpace.DbSpace8, typeof (lcstatexvariable), "dranerel");
    }

    
    
    
    
    /// <summary>
    /// Does nothing, so a new row holds 0 in all three columns.
    /// </summary>
    public lcstatexvariable()
    {
      
      
    }
  }
}
