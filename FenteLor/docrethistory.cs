using System;
using System.Data.Common;

namespace FenteLor
{
  /// <summary>
  /// Data object used to map rows in the docrethistory table.
  /// </summary>
  [Serializable]
  public sealed class docrethistory : Meldanix.Data.DataObject
  {
    #region Private fields
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Not a key here; one item can have many history rows.
    /// </summary>
    private long _itemnum;
    private long _itemtypenum;
    private long _usernum;
    private long _registernum;
    private long _batchnum;
    private long _parsefilenum;
    private long _processtype;
    /// <summary>
    /// Both date fields start at the shared default date, so rows that skip them write that
    /// default.
    /// </summary>
    private System.DateTime _processdate=FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _rettype;
    /// <summary>
    /// retdate is stored as an Integer column, not a DateTime, so it is not interchangeable with
    /// processdate or dateexpire.
    /// </summary>
    private long _retdate;
    private long _delafter;
    private long _delkeytypenum;
    private System.DateTime _dateexpire=FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private static string _tableName;
    #endregion
    /// <summary>
    /// Used to get the Table Definition of the docrethistory table
    /// </summary>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
        // Always the shared static definition, so changes made through it affect every instance.
        return _tableDef;
    }

    #region Public Properties
    /// <summary>
    /// Represents the column "itemnum" in the database.
    /// </summary>
    public long itemnum
    {
      get { return _itemnum; }
      // Each setter passes its column name for change tracking. The string must match
      // initTableDef, and assigning an equal value records no change.
      set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }
    /// <summary>
    /// Represents the column "itemtypenum" in the database.
    /// </summary>
    public long itemtypenum
    {
      get { return _itemtypenum; }
      set { this.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
    }
    /// <summary>
    /// Represents the column "usernum" in the database.
    /// </summary>
    public long usernum
    {
      get { return _usernum; }
      set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }
    /// <summary>
    /// Represents the column "registernum" in the database.
    /// </summary>
    public long registernum
    {
      get { return _registernum; }
      set { this.setFieldIfDifferent(ref _registernum, value, "registernum"); }
    }
    /// <summary>
    /// Represents the column "batchnum" in the database.
    /// </summary>
    public long batchnum
    {
      get { return _batchnum; }
      set { this.setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
    }
    /// <summary>
    /// Represents the column "parsefilenum" in the database.
    /// </summary>
    public long parsefilenum
    {
      get { return _parsefilenum; }
      set { this.setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
    }
    /// <summary>
    /// Represents the column "processtype" in the database.
    /// </summary>
    public long processtype
    {
      get { return _processtype; }
      set { this.setFieldIfDifferent(ref _processtype, value, "processtype"); }
    }
    /// <summary>
    /// Represents the column "processdate" in the database.
    /// </summary>
    public System.DateTime processdate
    {
      get { return _processdate; }
      set { this.setFieldIfDifferent(ref _processdate, value, "processdate"); }
    }
    /// <summary>
    /// Represents the column "rettype" in the database.
    /// </summary>
    public long rettype
    {
      get { return _rettype; }
      set { this.setFieldIfDifferent(ref _rettype, value, "rettype"); }
    }
    /// <summary>
    /// Represents the column "retdate" in the database.
    /// </summary>
    public long retdate
    {
      get { return _retdate; }
      // A plain long, matching its Integer column, not a date type.
      set { this.setFieldIfDifferent(ref _retdate, value, "retdate"); }
    }
    /// <summary>
    /// Represents the column "delafter" in the database.
    /// </summary>
    public long delafter
    {
      get { return _delafter; }
      set { this.setFieldIfDifferent(ref _delafter, value, "delafter"); }
    }
    /// <summary>
    /// Represents the column "delkeytypenum" in the database.
    /// </summary>
    public long delkeytypenum
    {
      get { return _delkeytypenum; }
      set { this.setFieldIfDifferent(ref _delkeytypenum, value, "delkeytypenum"); }
    }
    /// <summary>
    /// Represents the column "dateexpire" in the database.
    /// </summary>
    public System.DateTime dateexpire
    {
      get { return _dateexpire; }
      set { this.setFieldIfDifferent(ref _dateexpire, value, "dateexpire"); }
    }
    /// <summary>
    /// Gets the table name associated with the docrethistory
    /// </summary>
    public static string TableName
    {
        get
        {
          if (null == _tableName)
          {
            // Comes from the class name, not the "docrethistory" string in initTableDef. Renaming
            // the class splits the two.
            _tableName = typeof(docrethistory).Name;
          }

          return _tableName;
        }
    }
    #endregion

    #region Factory methods
    /// <summary>
    /// Initializes the column builder
    /// </summary>
    protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
    {
        // Thirteen fields map to thirteen Columns entries. A new column needs a field, a property,
        // a MapColumn call, a ColumnDefinition, a Columns entry, a ColumnNames constant and a
        // place in Columns.All.
        builder.SetMapAction(objectMapper => 
        {
            objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
            objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
            objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
            objectMapper.MapColumn(ref this._parsefilenum, Columns.PARSEFILENUM);
            objectMapper.MapColumn(ref this._processtype, Columns.PROCESSTYPE);
            objectMapper.MapColumn(ref this._processdate, Columns.PROCESSDATE);
            objectMapper.MapColumn(ref this._rettype, Columns.RETTYPE);
            objectMapper.MapColumn(ref this._retdate, Columns.RETDATE);
            objectMapper.MapColumn(ref this._delafter, Columns.DELAFTER);
            objectMapper.MapColumn(ref this._delkeytypenum, Columns.DELKEYTYPENUM);
            objectMapper.MapColumn(ref this._dateexpire, Columns.DATEEXPIRE);
        });
    }
    /// <summary>
    /// Sets the maxnum key for the data object type
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// Gets whether this data object uses non-standard key generation logic.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      // No generated keys. SetMaxnumKey is empty and every MaxNumKey is 0, so callers set all
      // values.
      get { return false; }
    }
    /// <summary>
    /// Helper function to initialize the table definition.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      // Array positions matter: the index below refers to columns[0] (itemnum). Inserting a column
      // ahead of it moves the index to another column.
      Meldanix.Data.ColumnDefinition [] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("itemnum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("itemtypenum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("usernum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("registernum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("batchnum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("parsefilenum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("processtype",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("processdate",Meldanix.Data.DataType.DateTime),new Meldanix.Data.ColumnDefinition("rettype",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("retdate",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("delafter",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("delkeytypenum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("dateexpire",Meldanix.Data.DataType.DateTime)};
      columns[0].Property = "_itemnum";
      // No column is primary, so the table keeps any number of rows per item, including exact
      // duplicates.
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1].Property = "_itemtypenum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2].Property = "_usernum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3].Property = "_registernum";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4].Property = "_batchnum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5].Property = "_parsefilenum";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6].Property = "_processtype";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      columns[7].Property = "_processdate";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;
      columns[8].Property = "_rettype";
      columns[8].IsPrimary = false;
      columns[8].IsIdentity = false;
      columns[8].MaxNumKey = 0;
      columns[9].Property = "_retdate";
      columns[9].IsPrimary = false;
      columns[9].IsIdentity = false;
      columns[9].MaxNumKey = 0;
      columns[10].Property = "_delafter";
      columns[10].IsPrimary = false;
      columns[10].IsIdentity = false;
      columns[10].MaxNumKey = 0;
      columns[11].Property = "_delkeytypenum";
      columns[11].IsPrimary = false;
      columns[11].IsIdentity = false;
      columns[11].MaxNumKey = 0;
      columns[12].Property = "_dateexpire";
      columns[12].IsPrimary = false;
      columns[12].IsIdentity = false;
      columns[12].MaxNumKey = 0;
      // docrethistory1 covers itemnum only and is not unique, so it speeds per-item lookups
      // without limiting how many rows an item has.
      Meldanix.Data.IndexDefinition [] indices = new Meldanix.Data.IndexDefinition[]{new Meldanix.Data.IndexDefinition("docrethistory1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.Index)};
      // Both the table and its index are placed in the Index storage space.
      return new Meldanix.Data.TableDefinition(
        "docrethistory",
        columns,
        indices,
        Meldanix.Data.DbSpace.Index,
        typeof(FenteLor.docrethistory),
        "dranerel");
    }
    #endregion
    /// <summary>
    /// Contains column objects that represent all of the columns for the docrethistory table.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// The "itemnum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum",_tableDef);
        /// <summary>
        /// The "itemtypenum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum",_tableDef);
        /// <summary>
        /// The "usernum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum",_tableDef);
        /// <summary>
        /// The "registernum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum",_tableDef);
        /// <summary>
        /// The "batchnum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum",_tableDef);
        /// <summary>
        /// The "parsefilenum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parsefilenum",_tableDef);
        /// <summary>
        /// The "processtype" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn PROCESSTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processtype",_tableDef);
        /// <summary>
        /// The "processdate" column
        /// </summary>
        public static readonly Meldanix.Data.DateTimeColumn PROCESSDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("processdate",_tableDef);
        /// <summary>
        /// The "rettype" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn RETTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rettype",_tableDef);
        /// <summary>
        /// The "retdate" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn RETDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("retdate",_tableDef);
        /// <summary>
        /// The "delafter" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn DELAFTER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delafter",_tableDef);
        /// <summary>
        /// The "delkeytypenum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn DELKEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delkeytypenum",_tableDef);
        /// <summary>
        /// The "dateexpire" column
        /// </summary>
        public static readonly Meldanix.Data.DateTimeColumn DATEEXPIRE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateexpire",_tableDef);
        /// <summary>
        /// This object represents all columns of the table.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ITEMNUM, ITEMTYPENUM, USERNUM, REGISTERNUM, BATCHNUM, PARSEFILENUM, PROCESSTYPE, PROCESSDATE, RETTYPE, RETDATE, DELAFTER, DELKEYTYPENUM, DATEEXPIRE);
    }
    /// <summary>
    /// Contains all of the column names for this table.
    /// </summary>
    public static class ColumnNames
    {
        /// <summary>
        /// The "itemnum" column
        /// </summary>
        public const string ITEMNUM = "itemnum";
        /// <summary>
        /// The "itemtypenum" column
        /// </summary>
        public const string ITEMTYPENUM = "itemtypenum";
        /// <summary>
        /// The "usernum" column
        /// </summary>
        public const string USERNUM = "usernum";
        /// <summary>
        /// The "registernum" column
        /// </summary>
        public const string REGISTERNUM = "registernum";
        /// <summary>
        /// The "batchnum" column
        /// </summary>
        public const string BATCHNUM = "batchnum";
        /// <summary>
        /// The "parsefilenum" column
        /// </summary>
        public const string PARSEFILENUM = "parsefilenum";
        /// <summary>
        /// The "processtype" column
        /// </summary>
        public const string PROCESSTYPE = "processtype";
        /// <summary>
        /// The "processdate" column
        /// </summary>
        public const string PROCESSDATE = "processdate";
        /// <summary>
        /// The "rettype" column
        /// </summary>
        public const string RETTYPE = "rettype";
        /// <summary>
        /// The "retdate" column
        /// </summary>
        public const string RETDATE = "retdate";
        /// <summary>
        /// The "delafter" column
        /// </summary>
        public const string DELAFTER = "delafter";
        /// <summary>
        /// The "delkeytypenum" column
        /// </summary>
        public const string DELKEYTYPENUM = "delkeytypenum";
        /// <summary>
        /// The "dateexpire" column
        /// </summary>
        public const string DATEEXPIRE = "dateexpire";
    }
  }
}
