/*
 * Maps rows of the repcaperror table onto a serializable DataObject. The static schema from
 * initTableDef marks rcerrornum as the primary key with a unique index. SetMaxnumKey fills that
 * key from KeyGenerator when it is still 0. Properties, column handles and the map delegate follow
 * the same shared-schema pattern, in the same column order.
 */
namespace FenteLor
{
  using System;
  using Meldanix.Data;
  using Microsoft.Extensions.Logging;

  [Serializable]
  public sealed class repcaperror : DataObject
  {
    #region Public statics

    /// <summary>
    /// Shared schema built once by initTableDef; Columns reads it, so it exists before any handle
    /// is created.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public static class Columns
    {
      public static readonly IntegerColumn RCERRORNUM = DatabaseColumn.Create<IntegerColumn>("rcerrornum", _tableDef);
      public static readonly IntegerColumn RCBATCHNUM = DatabaseColumn.Create<IntegerColumn>("rcbatchnum", _tableDef);
      public static readonly IntegerColumn RCREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("rcrequestnum", _tableDef);
      public static readonly IntegerColumn RCDOCUMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcdocumentnum", _tableDef);
      public static readonly IntegerColumn RCCODE = DatabaseColumn.Create<IntegerColumn>("rccode", _tableDef);
      public static readonly CharColumn RCDATA = DatabaseColumn.Create<CharColumn>("rcdata", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      public static readonly DateTimeColumn RCTIMESTAMP = DatabaseColumn.Create<DateTimeColumn>("rctimestamp", _tableDef);
      /// <summary>
      /// All eight columns, in the order used by the TableDefinition and the map delegate.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCERRORNUM, RCBATCHNUM, RCREQUESTNUM, RCDOCUMENTNUM, RCCODE, RCDATA, SEQNUM, RCTIMESTAMP });
    }

    public static class ColumnNames
    {
      public const string RCERRORNUM = "rcerrornum";
      public const string RCBATCHNUM = "rcbatchnum";
      public const string RCREQUESTNUM = "rcrequestnum";
      public const string RCDOCUMENTNUM = "rcdocumentnum";
      public const string RCCODE = "rccode";
      public const string RCDATA = "rcdata";
      public const string SEQNUM = "seqnum";
      public const string RCTIMESTAMP = "rctimestamp";
    }

    #endregion

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Public Properties

    /// <summary>
    /// Primary key; it stays 0 until it is assigned or SetMaxnumKey generates it.
    /// </summary>
    public long rcerrornum
    {
      get { return _rcerrornum; } 
      set { this.setFieldIfDifferent(ref _rcerrornum, value, "rcerrornum"); } 
    }

    public long rcbatchnum
    {
      get { return _rcbatchnum; } 
      set { this.setFieldIfDifferent(ref _rcbatchnum, value, "rcbatchnum"); } 
    }

    public long rcrequestnum
    {
      get { return _rcrequestnum; } 
      set { this.setFieldIfDifferent(ref _rcrequestnum, value, "rcrequestnum"); } 
    }

    public long rcdocumentnum
    {
      get { return _rcdocumentnum; } 
      set { this.setFieldIfDifferent(ref _rcdocumentnum, value, "rcdocumentnum"); } 
    }

    public long rccode
    {
      get { return _rccode; } 
      set { this.setFieldIfDifferent(ref _rccode, value, "rccode"); } 
    }

    public string rcdata
    {
      get { return _rcdata; } 
      set { this.setFieldIfDifferent(ref _rcdata, value, "rcdata"); } 
    }

    public long seqnum
    {
      get { return _seqnum; } 
      set { this.setFieldIfDifferent(ref _seqnum, value, "seqnum"); } 
    }

    public DateTime rctimestamp
    {
      get { return _rctimestamp; } 
      set { this.setFieldIfDifferent(ref _rctimestamp, value, "rctimestamp"); }
    }

    /// <summary>
    /// Lazily cached class name, which equals the table name string in initTableDef.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(repcaperror).Name;
        }
        return _tableName;
      }
    }

    #endregion

    #region Data Object Overrides

    /// <summary>
    /// Binds each field by ref to its column whenever the builder runs this delegate.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
      {
                objectMapper.MapColumn(ref _rcerrornum, repcaperror.Columns.RCERRORNUM);
                objectMapper.MapColumn(ref _rcbatchnum, repcaperror.Columns.RCBATCHNUM);
                objectMapper.MapColumn(ref _rcrequestnum, repcaperror.Columns.RCREQUESTNUM);
                objectMapper.MapColumn(ref _rcdocumentnum, repcaperror.Columns.RCDOCUMENTNUM);
                objectMapper.MapColumn(ref _rccode, repcaperror.Columns.RCCODE);
                objectMapper.MapColumn(ref _rcdata, repcaperror.Columns.RCDATA);
                objectMapper.MapColumn(ref _seqnum, repcaperror.Columns.SEQNUM);
                objectMapper.MapColumn(ref _rctimestamp, repcaperror.Columns.RCTIMESTAMP);
      });
    }

    /// <summary>
    /// Keeps a key that is already set and otherwise asks KeyGenerator.GenerateLegacyKey for a new
    /// one from the named data source using LegacyKeys.RCErrorNum.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // 0 means unassigned: a new object with rcerrornum 0 gets a generated key, while one already
      // set to 42 keeps 42.
      if (rcerrornum == 0)
      {
              rcerrornum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCErrorNum);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #endregion

    #region Private member variables and properties

    private static string _tableName;

    private long _rcerrornum;

    private long _rcbatchnum;

    private long _rcrequestnum;

    private long _rcdocumentnum;

    private long _rccode;

    private string _rcdata = Common.Default.ONBASE_DEFAULT_STRING;

    private long _seqnum;

    private DateTime _rctimestamp = Common.Default.ONBASE_DEFAULT_DATETIME;

    #endregion

    internal static TableDefinition initTableDef()
    {
      ColumnDefinition rcerrornum = new ColumnDefinition("rcerrornum", DataType.BigInt);
      rcerrornum.Property = "_rcerrornum";
      // Marks this column as the table's primary key; no other column in this table is marked.
      rcerrornum.IsPrimary = true;
      // MaxNumKey is set only on this column.
      rcerrornum.MaxNumKey = 751;

      ColumnDefinition rcbatchnum = new ColumnDefinition("rcbatchnum", DataType.BigInt);
      rcbatchnum.Property = "_rcbatchnum";

      ColumnDefinition rcrequestnum = new ColumnDefinition("rcrequestnum", DataType.BigInt);
      rcrequestnum.Property = "_rcrequestnum";

      ColumnDefinition rcdocumentnum = new ColumnDefinition("rcdocumentnum", DataType.BigInt);
      rcdocumentnum.Property = "_rcdocumentnum";

      ColumnDefinition rccode = new ColumnDefinition("rccode", DataType.BigInt);
      rccode.Property = "_rccode";

      ColumnDefinition rcdata = new ColumnDefinition("rcdata", DataType.Char, 255);
      rcdata.Property = "_rcdata";

      ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.BigInt);
      seqnum.Property = "_seqnum";

      ColumnDefinition rctimestamp = new ColumnDefinition("rctimestamp", DataType.DateTime);
      rctimestamp.Property = "_rctimestamp";

      IndexDefinition repcaperror1 = new IndexDefinition("repcaperror1", new ColumnDefinition[] {
                rcerrornum
      }, DbSpace.Relational);
      // Unique, so two rows with the same rcerrornum cannot both be stored.
      repcaperror1.IsUnique = true;

      // Non-unique index over rcbatchnum, rcrequestnum and rcdocumentnum, in that order.
      IndexDefinition repcaperror2 = new IndexDefinition("repcaperror2", new ColumnDefinition[] {
                rcbatchnum, 
                rcrequestnum, 
                rcdocumentnum
      }, DbSpace.Relational);

      // Returns the definition directly instead of storing it in a local first; it contains both
      // indexes.
      return new TableDefinition("repcaperror", new ColumnDefinition[] {
                rcerrornum, 
                rcbatchnum, 
                rcrequestnum, 
                rcdocumentnum, 
                rccode, 
                rcdata, 
                seqnum, 
                rctimestamp
      }, new IndexDefinition[] {
                repcaperror1, 
                repcaperror2
      }, DbSpace.Relational, typeof(repcaperror), "dranerel");
    }

    /// <summary>
    /// Adds nothing; initial values come from the field initializers, and rcerrornum starts at 0
    /// until SetMaxnumKey fills it.
    /// </summary>
    public repcaperror()
    {
    }
  }
}
