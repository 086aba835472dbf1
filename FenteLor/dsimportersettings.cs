/*
 * Maps one row of the dsimportersettings table to an object with five values, one of them a
 * DateTime. Properties send writes through setFieldIfDifferent, and InitializeColumns binds each
 * field by ref to its column. initTableDef builds the static TableDefinition once for
 * GetTableDefinition and the nested Columns class. No column is marked primary and no key is
 * generated, so rows are told apart only by the unique index on institution.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable]
  public sealed class dsimportersettings : DataObject
  {
    private long _itemtypenum;
    /// <summary>
    /// Starts at the shared default DateTime constant, so a new object's lastpolltime has a defined
    /// value before any row is mapped in.
    /// </summary>
    private DateTime _lastpolltime = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    private long _institution;
    private long _keytypenum;
    private static string _tableName = null;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    // PROPERTIES

    public long itemtypenum
    {
      get { return _itemtypenum; }
      set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
    }
    
    public DateTime lastpolltime
    {
      get { return _lastpolltime; }
      set { setFieldIfDifferent(ref _lastpolltime, value, "lastpolltime"); }
    }
    
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    
    /// <summary>
    /// institution is the only indexed column, and the index is unique, so each institution value
    /// can appear in only one row.
    /// </summary>
    public long institution
    {
      get { return _institution; }
      set { setFieldIfDifferent(ref _institution, value, "institution"); }
    }
    
    public long keytypenum
    {
      get { return _keytypenum; }
      set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
    }
    
    // TABLE INFORMATION
    
    public static class ColumnNames
    {
      public const string ITEMTYPENUM = "itemtypenum";
      public const string LASTPOLLTIME = "lastpolltime";
      public const string FLAGS = "flags";
      public const string INSTITUTION = "institution";
      public const string KEYTYPENUM = "keytypenum";
    }

    // No long keys.
    
    public static class Columns
    {
            /// <summary>
            /// Initializing Columns reads _tableDef and so triggers the outer type's initializer
            /// first, which means each column finds its definition.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
            public static readonly DateTimeColumn LASTPOLLTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTPOLLTIME, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, LASTPOLLTIME, FLAGS, INSTITUTION, KEYTYPENUM });

    }
  
    [NonSerialized]
    private static TableDefinition _tableDef = dsimportersettings.initTableDef();

    /// <summary>
    /// Each MapColumn call binds a field by ref to the column of the same name, in the order of
    /// defs; lastpolltime is mapped through a DateTimeColumn, and the other four through
    /// IntegerColumns.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _lastpolltime, Columns.LASTPOLLTIME);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
      });
    }// end method ()
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(dsimportersettings).Name;
        }
        return _tableName;
      }
    }// end TableName
    /// <summary>
    /// Empty because nothing here needs numbering: IsPrimary is false for every column, so a new
    /// row gets no generated key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] defs = new ColumnDefinition[5];
      defs[0] = new ColumnDefinition("itemtypenum", DataType.Integer);
      defs[0].Property = "_itemtypenum";
      // Unlike the first columns of the other tables, itemtypenum is not a key here.
      defs[0].IsPrimary = false;
      defs[0].IsIdentity = false;
      defs[0].MaxNumKey = 0;
      defs[1] = new ColumnDefinition("lastpolltime", DataType.DateTime);
      defs[1].Property = "_lastpolltime";
      defs[1].IsPrimary = false;
      defs[1].IsIdentity = false;
      defs[1].MaxNumKey = 0;
      defs[2] = new ColumnDefinition("flags", DataType.Integer);
      defs[2].Property = "_flags";
      defs[2].IsPrimary = false;
      defs[2].IsIdentity = false;
      defs[2].MaxNumKey = 0;
      defs[3] = new ColumnDefinition("institution", DataType.Integer);
      defs[3].Property = "_institution";
      defs[3].IsPrimary = false;
      defs[3].IsIdentity = false;
      defs[3].MaxNumKey = 0;
      defs[4] = new ColumnDefinition("keytypenum", DataType.Integer);
      defs[4].Property = "_keytypenum";
      defs[4].IsPrimary = false;
      defs[4].IsIdentity = false;
      defs[4].MaxNumKey = 0;

      IndexDefinition[] indexDefs = new IndexDefinition[1];
      // defs[3] is institution, so if the column order in defs changes, this index must follow
      // that column to its new position.
      indexDefs[0] = new IndexDefinition("dsimportersettings1", new ColumnDefinition[] { defs[3] }, DbSpace.Data);
      // Because the index is unique, the database refuses a second row with an institution value
      // already present.
      indexDefs[0].IsUnique = true;
      return new TableDefinition("dsimportersettings", defs, indexDefs, DbSpace.Data, typeof(dsimportersettings), "dranerel");
    }
  }
}
