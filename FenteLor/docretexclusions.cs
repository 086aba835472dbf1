using System;
using System.Data.Common;

namespace FenteLor
{
  /// <summary>
  /// Data object used to map rows in the docretexclusions table.
  /// </summary>
  [Serializable]
  public sealed class docretexclusions : Meldanix.Data.DataObject
  {
    #region Private fields
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    private long _itemnum;
    private long _usernum;
    /// <summary>
    /// Starts at the shared default date, so an exclusion saved without a date writes that default.
    /// </summary>
    private System.DateTime _dateexclude=FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// Starts at the shared default string rather than null.
    /// </summary>
    private string _reasonexclude=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private static string _tableName;
    #endregion
    /// <summary>
    /// Used to get the Table Definition of the docretexclusions table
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
    /// Represents the column "usernum" in the database.
    /// </summary>
    public long usernum
    {
      get { return _usernum; }
      set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }
    /// <summary>
    /// Represents the column "dateexclude" in the database.
    /// </summary>
    public System.DateTime dateexclude
    {
      get { return _dateexclude; }
      set { this.setFieldIfDifferent(ref _dateexclude, value, "dateexclude"); }
    }
    /// <summary>
    /// Represents the column "reasonexclude" in the database.
    /// </summary>
    public string reasonexclude
    {
      get { return _reasonexclude; }
      set { this.setFieldIfDifferent(ref _reasonexclude, value, "reasonexclude"); }
    }
    /// <summary>
    /// Gets the table name associated with the docretexclusions
    /// </summary>
    public static string TableName
    {
        get
        {
          if (null == _tableName)
          {
            // Comes from the class name, not the table string in initTableDef. Renaming the class
            // splits the two.
            _tableName = typeof(docretexclusions).Name;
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
            objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref this._dateexclude, Columns.DATEEXCLUDE);
            objectMapper.MapColumn(ref this._reasonexclude, Columns.REASONEXCLUDE);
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
      // No generated keys. SetMaxnumKey is empty and MaxNumKey is 0, so itemnum comes from the
      // caller.
      get { return false; }
    }
    /// <summary>
    /// Helper function to initialize the table definition.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      // reasonexclude is VarChar with a length of 250, so longer text does not fit the column as
      // defined.
      Meldanix.Data.ColumnDefinition [] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("itemnum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("usernum",Meldanix.Data.DataType.Integer),new Meldanix.Data.ColumnDefinition("dateexclude",Meldanix.Data.DataType.DateTime),new Meldanix.Data.ColumnDefinition("reasonexclude",Meldanix.Data.DataType.VarChar,250)};
      columns[0].Property = "_itemnum";
      // itemnum is the primary key.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1].Property = "_usernum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2].Property = "_dateexclude";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3].Property = "_reasonexclude";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      // The unique index on columns[0] (itemnum) allows at most one exclusion row per item. A
      // second insert for the same item is rejected by the database.
      Meldanix.Data.IndexDefinition [] indices = new Meldanix.Data.IndexDefinition[]{new Meldanix.Data.IndexDefinition("docretexclusions1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.Index) {IsUnique = true}};
      return new Meldanix.Data.TableDefinition(
        "docretexclusions",
        columns,
        indices,
        Meldanix.Data.DbSpace.Index,
        typeof(FenteLor.docretexclusions),
        "dranerel");
    }
    #endregion
    /// <summary>
    /// Contains column objects that represent all of the columns for the docretexclusions table.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// The "itemnum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum",_tableDef);
        /// <summary>
        /// The "usernum" column
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum",_tableDef);
        /// <summary>
        /// The "dateexclude" column
        /// </summary>
        public static readonly Meldanix.Data.DateTimeColumn DATEEXCLUDE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateexclude",_tableDef);
        /// <summary>
        /// The "reasonexclude" column
        /// </summary>
        public static readonly Meldanix.Data.CharColumn REASONEXCLUDE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("reasonexclude",_tableDef);
        /// <summary>
        /// This object represents all columns of the table.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ITEMNUM, USERNUM, DATEEXCLUDE, REASONEXCLUDE);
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
        /// The "usernum" column
        /// </summary>
        public const string USERNUM = "usernum";
        /// <summary>
        /// The "dateexclude" column
        /// </summary>
        public const string DATEEXCLUDE = "dateexclude";
        /// <summary>
        /// The "reasonexclude" column
        /// </summary>
        public const string REASONEXCLUDE = "reasonexclude";
    }
  }
}
