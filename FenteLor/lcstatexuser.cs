/*
 * Maps one row of lcstatexuser, which pairs a state number with a user number, onto a DataObject.
 * Both columns form the key. initTableDef builds a static TableDefinition that GetTableDefinition
 * and the Columns descriptors share. InitializeColumns binds the two backing fields by ref for the
 * mapper.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
namespace FenteLor
{
  [Serializable]
  public sealed class lcstatexuser : DataObject
  {
    public static class Columns
    {
      /// <summary>
      /// Creating this descriptor reads _tableDef, so the outer class's static initializer has
      /// already built the definition.
      /// </summary>
      public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STATENUM, USERNUM});
    }

    public static class ColumnNames
    {
      public const string STATENUM = "statenum";
      public const string USERNUM = "usernum";
    }

    [NonSerialized] 
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    public long statenum
    {
      get { return _statenum; }
      set { setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM); }
    }
    public long usernum
    {
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
    }

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Cached on first read as "lcstatexuser", the same name passed to the TableDefinition.
          _tableName = typeof (lcstatexuser).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // statenum is mapped before usernum, matching the column definitions.
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
      }));
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    

    private long _statenum;
    private long _usernum;
    private static string _tableName;
    
    internal static TableDefinition initTableDef()
    {
      var columns = new ColumnDefinition[] {
              new ColumnDefinition(ColumnNames.STATENUM,DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.USERNUM,DataType.Integer) { Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }};
      // The index lists columns[1], usernum, before columns[0], statenum, which is the reverse of
      // the declaration order. The index is not marked unique.
      return new TableDefinition("lcstatexuser", columns,
          new IndexDefinition[]
          {
              new IndexDefinition("lcstatexuser1",new ColumnDefinition[] {columns[1], columns[0]},DbSpace.DbSpace8)
          },
          DbSpace.DbSpace8, typeof (lcstatexuser), "dranerel");
    }

    
    
    
    
    public lcstatexuser()
    {
      
      
    }
  }
}
