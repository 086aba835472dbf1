using System;
using System.Data.Common;

namespace FenteLor
{
  /// <summary>
  /// Data object used to map rows in the docretdynamic table.
  /// </summary>
  [Serializable]
  public sealed class docretdynamic : Meldanix.Data.DataObject
  {
    #region Private fields
    /// <summary>
    /// The table definition is built once, when the type is first used, and every instance shares
    /// it. The nested Columns class reads it, so it must be set before any column reference is
    /// made.
    /// </summary>
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    private long _itemnum;
    /// <summary>
    /// Starts at the shared default date rather than DateTime.MinValue, so a new row that never
    /// sets an expiry writes that default.
    /// </summary>
    private System.DateTime _dateexpire=FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _retainstatus;
    private long _lcnum;
    private long _itemtypenum;
    private static string _tableName;
    #endregion
    /// <summary>
    /// Used to get the Table Definition of the docretdynamic table
    /// </summary>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
        // Always the shared static definition, so changes made through it affect every
        // docretdynamic instance.
        return _tableDef;
    }

    #region Public Properties
    /// <summary>
    /// Represents the column "itemnum" in the database.
    /// </summary>
    public long itemnum
    {
      get { return _itemnum; }
      // The name passed here must match the column name in initTableDef. It drives change
      // tracking, and assigning an equal value records no change.
      set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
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
    /// Represents the column "retainstatus" in the database.
    /// </summary>
    public long retainstatus
    {
      get { return _retainstatus; }
      set { this.setFieldIfDifferent(ref _retainstatus, value, "retainstatus"); }
    }
    /// <summary>
    /// Represents the column "lcnum" in the database.
    /// </summary>
    public long lcnum
    {
      get { return _lcnum; }
      set { this.setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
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
    /// Gets the table name associated with the docretdynamic
    /// </summary>
    public static string TableName
    {
        get
        {
          // The lazy set is not locked, but every racing thread writes the same type name, so the
          // result is the same.
          if (null == _tableName)
          {
            // Comes from the class name, not the "docretdynamic" string in initTableDef. Renaming
            // the class changes this value but not the mapped table.
            _tableName = typeof(docretdynamic).Name;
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
        // Each private field is bound to its Columns entry. A new column needs a field, a
        // property, a MapColumn call, a ColumnDefinition, a Columns entry, a ColumnNames constant
        // and a place in Columns.All.
        builder.SetMapAction(objectMapper => 
        {
            objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref this._dateexpire, Columns.DATEEXPIRE);
            objectMapper.MapColumn(ref this._retainstatus, Columns.RETAINSTATUS);
            objectMapper.MapColumn(ref this._lcnum, Columns.LCNUM);
            objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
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
      // Keys come from the standard path. SetMaxnumKey does nothing and every MaxNumKey is 0, so
      // the caller supplies itemnum.
      get { return false; }
    }
    /// <summary>
    /// Helper function to initialize the table definition.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition [] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("itemnum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("dateexpire",Meldanix.Data.DataType.DateTime),new Meldanix.Data.ColumnDefinition("retainstatus",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("lcnum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("itemtypenum",Meldanix.Data.DataType.Integer)};
      // Property names the private field, not the public property, and must match it exactly.
      columns[0].Property = "_itemnum";
      // itemnum is the only primary key column.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1].Property = "_dateexpire";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2].Property = "_retainstatus";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3].Property = "_lcnum";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4].Property = "_itemtypenum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      // The indexes point at array positions: columns[2] is retainstatus and columns[0] is
      // itemnum. Reordering the column array silently moves them. docretdynamic2 repeats the key
      // column and is not marked unique.
      Meldanix.Data.IndexDefinition [] indices = new Meldanix.Data.IndexDefinition[]{new Meldanix.Data.IndexDefinition("docretdynamic1", new Meldanix.Data.ColumnDefinition[]{columns[2]}, Meldanix.Data.DbSpace.Index),new Meldanix.Data.IndexDefinition("docretdynamic2", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.Index)};
      // Both the table and its indexes are placed in the Index storage space.
      return new Meldanix.Data.TableDefinition(
        "docretdynamic",
        columns,
        indices,
        Meldanix.Data.DbSpace.Index,
        typeof(FenteLor.docretdynamic),
        "dranerel");
    }
    #endregion
    /// <summary>
    /// Contains column objects that represent all of the columns for the docretdynamic table.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// The "itemnum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum",_tableDef);
        /// <summary>
        /// The "dateexpire" column
        /// </summary>
        public static readonly Meldanix.Data.DateTimeColumn DATEEXPIRE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateexpire",_tableDef);
        /// <summary>
        /// The "retainstatus" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn RETAINSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("retainstatus",_tableDef);
        /// <summary>
        /// The "lcnum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn LCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcnum",_tableDef);
        /// <summary>
        /// The "itemtypenum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum",_tableDef);
        /// <summary>
        /// This object represents all columns of the table.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ITEMNUM, DATEEXPIRE, RETAINSTATUS, LCNUM, ITEMTYPENUM);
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
        /// The "dateexpire" column
        /// </summary>
        public const string DATEEXPIRE = "dateexpire";
        /// <summary>
        /// The "retainstatus" column
        /// </summary>
        public const string RETAINSTATUS = "retainstatus";
        /// <summary>
        /// The "lcnum" column
        /// </summary>
        public const string LCNUM = "lcnum";
        /// <summary>
        /// The "itemtypenum" column
        /// </summary>
        public const string ITEMTYPENUM = "itemtypenum";
    }
  }
}
