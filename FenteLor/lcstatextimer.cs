/*
 * Maps one row of lcstatextimer, which pairs a timer number with a state number, onto a
 * DataObject. Both columns form the key. The static TableDefinition from initTableDef is shared by
 * GetTableDefinition and the Columns descriptors, and InitializeColumns binds the two backing
 * fields for the mapper.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
namespace FenteLor
{
  [Serializable]
  public sealed class lcstatextimer : DataObject
  {
    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef runs the outer type's static initializer first, so the descriptors
      /// always see a built definition.
      /// </summary>
      public static readonly IntegerColumn TIMERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TIMERNUM, _tableDef);
      public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {TIMERNUM, STATENUM});
    }

    public static class ColumnNames
    {
      public const string TIMERNUM = "timernum";
      public const string STATENUM = "statenum";
    }

    [NonSerialized] 
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    public long timernum
    {
      get { return _timernum; }
      set { setFieldIfDifferent(ref _timernum, value, ColumnNames.TIMERNUM); }
    }
    public long statenum
    {
      get { return _statenum; }
      set { setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM); }
    }

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Computed on first read as "lcstatextimer", which matches the name in the
          // TableDefinition.
          _tableName = typeof (lcstatextimer).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // timernum is mapped before statenum, the same order as the columns array.
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _timernum, Columns.TIMERNUM);
        objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
      }));
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    

    private long _timernum;
    private long _statenum;
    private static string _tableName;
    
    internal static TableDefinition initTableDef()
    {
      var columns = new ColumnDefinition[] {
              new ColumnDefinition(ColumnNames.TIMERNUM,DataType.Integer) { Property = "_timernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.STATENUM,DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }};
      // Both columns are primary, but the index covers only columns[1], statenum, and is not
      // unique. It is therefore keyed on state alone and does not itself enforce the pair.
      return new TableDefinition("lcstatextimer", columns,
          new IndexDefinition[]
          {
              new IndexDefinition("lcstatextimer1",new ColumnDefinition[] {columns[1]},DbSpace.DbSpace8)
          },
          DbSpace.DbSpace8, typeof (lcstatextimer), "dranerel");
    }

    
    
    
    
    public lcstatextimer()
    {
      
      
    }
  }
}
