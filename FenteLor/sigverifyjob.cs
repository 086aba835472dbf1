/*
 * Describes one row of the sigverifyjob table: sigjobnum, batchnum, startitem, enditem and locked,
 * each a long behind a property routed through setFieldIfDifferent. Unlike the other two tables
 * here, sigjobnum is the primary key, and SetMaxnumKey fills it from KeyGenerator while it is
 * still 0. The definition built once by initTableDef places both the table and its batchnum index
 * in DbSpace.SysObjects. The Columns handles are created from that definition.
 */
using System;
using Meldanix.Data;
using Meldanix.Logging;


namespace FenteLor
{
  /// <summary>
  /// Serializable row type; the static table definition is not part of instance state.
  /// </summary>
  [Serializable]
  public sealed class sigverifyjob : DataObject
  {
    #region Data Access Layer

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    private long _sigjobnum;
    private long _batchnum;
    private long _startitem;
    private long _enditem;
    private long _locked;
    private static string _tableName;

    /// <summary>
    /// Primary key; the value 0 means no key has been assigned yet, and SetMaxnumKey checks for
    /// exactly that.
    /// </summary>
    public long sigjobnum
    {
      get { return _sigjobnum; }
      set { setFieldIfDifferent(ref _sigjobnum, value, "sigjobnum"); }
    }

    public long batchnum
    {
      get { return _batchnum; }
      set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
    }

    public long startitem
    {
      get { return _startitem; }
      set { setFieldIfDifferent(ref _startitem, value, "startitem"); }
    }

    public long enditem
    {
      get { return _enditem; }
      set { setFieldIfDifferent(ref _enditem, value, "enditem"); }
    }

    public long locked
    {
      get { return _locked; }
      set { setFieldIfDifferent(ref _locked, value, "locked"); }
    }


    /// <summary>
    /// Cached type name, "sigverifyjob", the same string as the table name in initTableDef.
    /// </summary>
    public static string TableName
    {
      get 
      { 
        if (_tableName == null)
        {
          _tableName = typeof(sigverifyjob).Name;
        }

        return _tableName; 
      }
    }

    /// <summary>
    /// Initializes data columns into TableDefinition for "sigverifyjob".
    /// </summary>
    /// <param name="builder">Column builder used to initialize table column information.</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Map action with refs to the five fields, in column order.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _sigjobnum, Columns.SIGJOBNUM);
        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
        objectMapper.MapColumn(ref _startitem, Columns.STARTITEM);
        objectMapper.MapColumn(ref _enditem, Columns.ENDITEM);
        objectMapper.MapColumn(ref _locked, Columns.LOCKED);
      });
    }

    /// <summary>
    /// Generates a key only for a row without one. With sigjobnum 0, it stores the value
    /// GenerateLegacyKey returns for dataSourceName. With sigjobnum 57, it returns without calling
    /// the generator, so a repeated call never replaces a key. The assignment goes through the
    /// property setter.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (sigjobnum == 0)
      {
        sigjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SigJobNum);
      }
    }

    public override Boolean UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #endregion

    #region Table and column definitions

    public static class Columns
    {
      #region Column Definitions
      public static readonly IntegerColumn SIGJOBNUM = DatabaseColumn.Create<IntegerColumn>("sigjobnum", _tableDef);
      public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
      public static readonly IntegerColumn STARTITEM = DatabaseColumn.Create<IntegerColumn>("startitem", _tableDef);
      public static readonly IntegerColumn ENDITEM = DatabaseColumn.Create<IntegerColumn>("enditem", _tableDef);
      public static readonly IntegerColumn LOCKED = DatabaseColumn.Create<IntegerColumn>("locked", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(SIGJOBNUM, BATCHNUM, STARTITEM, ENDITEM, LOCKED);
      #endregion
    }

    public static class ColumnNames
    {
      public const string SIGJOBNUM = "sigjobnum";
      public const string BATCHNUM = "batchnum";
      public const string STARTITEM = "startitem";
      public const string ENDITEM = "enditem";
      public const string LOCKED = "locked";
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();


    internal static TableDefinition initTableDef()
    {
      ColumnDefinition sigjobnum_column = new ColumnDefinition("sigjobnum", DataType.Int);
      sigjobnum_column.Property = "_sigjobnum";
      sigjobnum_column.IsPrimary = true;
      sigjobnum_column.IsIdentity = false;
      // The only nonzero MaxNumKey in these three definitions, set on the one primary column.
      sigjobnum_column.MaxNumKey = 291;
      ColumnDefinition batchnum_column = new ColumnDefinition("batchnum", DataType.Int);
      batchnum_column.Property = "_batchnum";
      batchnum_column.IsPrimary = false;
      batchnum_column.IsIdentity = false;
      batchnum_column.MaxNumKey = 0;
      ColumnDefinition startitem_column = new ColumnDefinition("startitem", DataType.Int);
      startitem_column.Property = "_startitem";
      startitem_column.IsPrimary = false;
      startitem_column.IsIdentity = false;
      startitem_column.MaxNumKey = 0;
      ColumnDefinition enditem_column = new ColumnDefinition("enditem", DataType.Int);
      enditem_column.Property = "_enditem";
      enditem_column.IsPrimary = false;
      enditem_column.IsIdentity = false;
      enditem_column.MaxNumKey = 0;
      ColumnDefinition locked_column = new ColumnDefinition("locked", DataType.Int);
      locked_column.Property = "_locked";
      locked_column.IsPrimary = false;
      locked_column.IsIdentity = false;
      locked_column.MaxNumKey = 0;
      // Index sigverifyjob1 covers batchnum only and, unlike the other tables' indexes, sits in
      // DbSpace.SysObjects.
      IndexDefinition[] indexes = {
                    new IndexDefinition("sigverifyjob1",
                        new ColumnDefinition[] {
                            batchnum_column},
                        DbSpace.SysObjects)};

      
      // The table is also in DbSpace.SysObjects, and its column order matches the fields and the
      // map action.
      return new TableDefinition("sigverifyjob", new ColumnDefinition[] {
                    sigjobnum_column,
                    batchnum_column,
                    startitem_column,
                    enditem_column,
                    locked_column},
                indexes,
                DbSpace.SysObjects,
                typeof(sigverifyjob), "dranerel");
    }
    #endregion
  }
}
