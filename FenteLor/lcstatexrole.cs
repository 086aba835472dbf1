/*
 * Maps one row of the lcstatexrole table, which pairs a state number with a role number and
 * carries a flags value, onto a DataObject. initTableDef builds a single static TableDefinition
 * with the columns, the composite key and a unique index. GetTableDefinition and the Columns
 * descriptors both hand out that shared definition. InitializeColumns binds each backing field to
 * its descriptor so the mapper can fill and read the row.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
namespace FenteLor
{
  [Serializable]
  public sealed class lcstatexrole : DataObject
  {
    public static class Columns
    {
      /// <summary>
      /// Building these descriptors reads _tableDef, and that read runs this class's static
      /// initializer first, so the shared definition already exists when they are created.
      /// </summary>
      public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
      public static readonly IntegerColumn ROLENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ROLENUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STATENUM, ROLENUM, FLAGS});
    }

    public static class ColumnNames
    {
      public const string STATENUM = "statenum";
      public const string ROLENUM = "rolenum";
      public const string FLAGS = "flags";
    }

    [NonSerialized] 
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    public long statenum
    {
      get { return _statenum; }
      // The write goes through the base class's setFieldIfDifferent with the column name rather
      // than assigning _statenum directly. The property is long although the column is declared
      // Integer.
      set { setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM); }
    }
    public long rolenum
    {
      get { return _rolenum; }
      set { setFieldIfDifferent(ref _rolenum, value, ColumnNames.ROLENUM); }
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
          // Cached from the type name, which gives "lcstatexrole", the same text passed to the
          // TableDefinition. Two threads racing here both store that same string.
          _tableName = typeof (lcstatexrole).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each backing field is passed by ref so the mapper reads and writes it in place. There are
      // three calls, one for each of the three column definitions.
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
        objectMapper.MapColumn(ref _rolenum, Columns.ROLENUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
    private long _rolenum;
    private long _flags;
    private static string _tableName;
    
    internal static TableDefinition initTableDef()
    {
      var columns = new ColumnDefinition[] {
              new ColumnDefinition(ColumnNames.STATENUM,DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.ROLENUM,DataType.Integer) { Property = "_rolenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.FLAGS,DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
      // statenum and rolenum are the primary key. The unique index takes columns[0] and columns[1]
      // by position, so reordering the array would change which columns it covers.
      return new TableDefinition("lcstatexrole", columns,
          new IndexDefinition[]
          {
              new IndexDefinition("lcstatexrole1",new ColumnDefinition[] {columns[0], columns[1]},DbSpace.DbSpace8){IsUnique=true}
          },
          DbSpace.DbSpace8, typeof (lcstatexrole), "dranerel");
    }

    
    
    
    
    public lcstatexrole()
    {
      
      
    }
  }
}
