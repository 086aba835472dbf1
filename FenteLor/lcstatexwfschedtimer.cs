/*
 * Maps one row of lcstatexwfschedtimer onto a DataObject. A row links a wfschedtimer number to a
 * state number and carries flags. initTableDef builds a static TableDefinition that
 * GetTableDefinition and the Columns descriptors share. InitializeColumns binds the three backing
 * fields by ref for the mapper. This is the only table here in which no column is marked as a
 * primary key.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
namespace FenteLor
{
  [Serializable]
  public sealed class lcstatexwfschedtimer : DataObject
  {
    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef triggers the outer class's static initializer, so the definition exists
      /// before these descriptors are built.
      /// </summary>
      public static readonly IntegerColumn WFSCHEDTIMERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFSCHEDTIMERNUM, _tableDef);
      public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {WFSCHEDTIMERNUM, STATENUM, FLAGS});
    }

    public static class ColumnNames
    {
      public const string WFSCHEDTIMERNUM = "wfschedtimernum";
      public const string STATENUM = "statenum";
      public const string FLAGS = "flags";
    }

    [NonSerialized] 
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    public long wfschedtimernum
    {
      get { return _wfschedtimernum; }
      // Routed through setFieldIfDifferent with the column name. The column is not a key, so the
      // value changes only row data.
      set { setFieldIfDifferent(ref _wfschedtimernum, value, ColumnNames.WFSCHEDTIMERNUM); }
    }
    public long statenum
    {
      get { return _statenum; }
      set { setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM); }
    }
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
    }

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Evaluates to "lcstatexwfschedtimer" on first read, matching the TableDefinition name.
          _tableName = typeof (lcstatexwfschedtimer).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _wfschedtimernum, Columns.WFSCHEDTIMERNUM);
        objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      }));
    }

    /// <summary>
    /// Left empty. No column is primary, and every MaxNumKey is 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    

    private long _wfschedtimernum;
    private long _statenum;
    private long _flags;
    private static string _tableName;
    
    internal static TableDefinition initTableDef()
    {
      // Every column has IsPrimary false, so this definition declares no key. Nothing here
      // prevents two rows with the same wfschedtimernum and statenum.
      var columns = new ColumnDefinition[] {
              new ColumnDefinition(ColumnNames.WFSCHEDTIMERNUM,DataType.Integer) { Property = "_wfschedtimernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.STATENUM,DataType.Integer) { Property = "_statenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.FLAGS,DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
      // The index covers columns[1], statenum, and is not unique. This table and its index use
      // DbSpace1, whereas the other tables in this namespace use DbSpace8.
      return new TableDefinition("lcstatexwfschedtimer", columns,
          new IndexDefinition[]
          {
              new IndexDefinition("lcstatexwfschedtimer1",new ColumnDefinition[] {columns[1]},DbSpace.DbSpace1)
          },
          DbSpace.DbSpace1, typeof (lcstatexwfschedtimer), "dranerel");
    }

    
    
    
    
    public lcstatexwfschedtimer()
    {
      
      
    }
  }
}
