using System;
using System.Data.Common;

namespace FenteLor
{
  /// <summary>
  /// Data object used to map rows in the docretexternal table.
  /// </summary>
  [Serializable]
  public sealed class docretexternal : Meldanix.Data.DataObject
  {
    #region Private fields
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    private long _itemnum;
    /// <summary>
    /// Starts at the shared default date, so a row saved without one writes that default.
    /// </summary>
    private System.DateTime _dateadded=FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _purgesource;
    private long _flags;
    private static string _tableName;
    #endregion
    /// <summary>
    /// Used to get the Table Definition of the docretexternal table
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
      // The column name string must match initTableDef. Assigning an equal value records no
      // change.
      set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }
    /// <summary>
    /// Represents the column "dateadded" in the database.
    /// </summary>
    public System.DateTime dateadded
    {
      get { return _dateadded; }
      set { this.setFieldIfDifferent(ref _dateadded, value, "dateadded"); }
    }
    /// <summary>
    /// Represents the column "purgesource" in the database.
    /// </summary>
    public long purgesource
    {
      get { return _purgesource; }
      set { this.setFieldIfDifferent(ref _purgesource, value, "purgesource"); }
    }
    /// <summary>
    /// Represents the column "flags" in the database.
    /// </summary>
    public long flags
    {
      get { return _flags; }
      set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    /// <summary>
    /// Gets the table name associated with the docretexternal
    /// </summary>
    public static string TableName
    {
        get
        {
          if (null == _tableName)
          {
            // Comes from the class name, not the "docretexternal" string in initTableDef.
            _tableName = typeof(docretexternal).Name;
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
        // The MapColumn list must stay in step with the fields, the column definitions and
        // Columns.All.
        builder.SetMapAction(objectMapper => 
        {
            objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref this._dateadded, Columns.DATEADDED);
            objectMapper.MapColumn(ref this._purgesource, Columns.PURGESOURCE);
            objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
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
      // Standard keys only. SetMaxnumKey does nothing and no column has a MaxNumKey.
      get { return false; }
    }
    /// <summary>
    /// Helper function to initialize the table definition.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition [] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("itemnum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("dateadded",Meldanix.Data.DataType.DateTime),new Meldanix.Data.ColumnDefinition("purgesource",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("flags",Meldanix.Data.DataType.Integer)};
      columns[0].Property = "_itemnum";
      // No column is primary, so nothing in this definition stops two rows with the same itemnum.
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1].Property = "_dateadded";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2].Property = "_purgesource";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3].Property = "_flags";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      // The table has no indexes, so every lookup by itemnum scans it.
      Meldanix.Data.IndexDefinition [] indices = new Meldanix.Data.IndexDefinition[]{};
      return new Meldanix.Data.TableDefinition(
        "docretexternal",
        columns,
        indices,
        Meldanix.Data.DbSpace.Data,
        typeof(FenteLor.docretexternal),
        "dranerel");
    }
    #endregion
    /// <summary>
    /// Contains column objects that represent all of the columns for the docretexternal table.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// The "itemnum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum",_tableDef);
        /// <summary>
        /// The "dateadded" column
        /// </summary>
        public static readonly Meldanix.Data.DateTimeColumn DATEADDED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateadded",_tableDef);
        /// <summary>
        /// The "purgesource" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn PURGESOURCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("purgesource",_tableDef);
        /// <summary>
        /// The "flags" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags",_tableDef);
        /// <summary>
        /// This object represents all columns of the table.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ITEMNUM, DATEADDED, PURGESOURCE, FLAGS);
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
        /// The "dateadded" column
        /// </summary>
        public const string DATEADDED = "dateadded";
        /// <summary>
        /// The "purgesource" column
        /// </summary>
        public const string PURGESOURCE = "purgesource";
        /// <summary>
        /// The "flags" column
        /// </summary>
        public const string FLAGS = "flags";
    }
  }
}
