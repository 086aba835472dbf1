/*
 * Maps the roirequestxrejection table onto a DataObject subclass, so each row records one
 * rejection of a roirequestnum. A row holds a reason number and reason text, the date of the
 * rejection, the rejecting user's number and an itemnum. One static TableDefinition, built by
 * initTableDef at type initialization, lists the six columns and a two-column index. The nested
 * Columns class builds typed column objects from that definition. InitializeColumns binds those
 * column objects to the backing fields, which setters update through setFieldIfDifferent. The
 * string and DateTime fields start from shared default constants rather than null and
 * DateTime.MinValue, and no column takes part in maxnum key generation.
 */
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using Meldanix.Types;
using Meldanix.Unity;
using System;

namespace FenteLor
{
  #region roirequestxrejection

  /// <summary>
  /// Represents the roirequestxrejection table in the database.
  /// </summary>
  [Serializable]
  public sealed class roirequestxrejection : DataObject
  {
    /// <summary>
    /// Created once for the type and shared by every instance; GetTableDefinition, Columns and
    /// initTableDef's index all rely on this single object.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Constructor

    /// <summary>
    /// Constructs a new instance of roirequestxrejection.
    /// </summary>
    public roirequestxrejection()
    { 
    }

    #endregion // Constructor

    #region Database Columns

    private long _roirequestnum;
    private long _rejectreasonnum;
    /// <summary>
    /// Starts from the shared default constant rather than null, so a new row that never sets a
    /// reason still holds that default when mapped.
    /// </summary>
    private string _rejectreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Like _rejectreason, starts from a shared default rather than DateTime.MinValue, so an unset
    /// date holds that default value.
    /// </summary>
    private DateTime _rejecteddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// The long fields here have no initializer and start at 0.
    /// </summary>
    private long _rejectusernum;
    private long _itemnum;

    #endregion // Database Columns

    #region Public Properties

    /// <summary>
    /// Gets or sets the roirequestnum column in the database.
    /// </summary>
    public long roirequestnum
    {
      get { return _roirequestnum; }
      set { setFieldIfDifferent(ref _roirequestnum, value, nameof(roirequestnum)); }
    }

    /// <summary>
    /// Gets or sets the rejectreasonnum column in the database.
    /// </summary>
    public long rejectreasonnum
    {
      get { return _rejectreasonnum; }
      set { setFieldIfDifferent(ref _rejectreasonnum, value, nameof(rejectreasonnum)); }
    }

    /// <summary>
    /// Gets or sets the rejectreason column in the database.
    /// </summary>
    public string rejectreason
    {
      get { return _rejectreason; }
      // The text column is declared as Char with length 250 in initTableDef; nothing in this
      // setter checks the length of the value.
      set { setFieldIfDifferent(ref _rejectreason, value, nameof(rejectreason)); }
    }

    /// <summary>
    /// Gets or sets the rejecteddate column in the database.
    /// </summary>
    public DateTime rejecteddate
    {
      get { return _rejecteddate; }
      // Passed by reference like every other field, so setFieldIfDifferent assigns the DateTime
      // field itself.
      set { setFieldIfDifferent(ref _rejecteddate, value, nameof(rejecteddate)); }
    }

    /// <summary>
    /// Gets or sets the rejectusernum column in the database.
    /// </summary>
    public long rejectusernum
    {
      get { return _rejectusernum; }
      set { setFieldIfDifferent(ref _rejectusernum, value, nameof(rejectusernum)); }
    }

    /// <summary>
    /// Gets or sets the itemnum column in the database.
    /// </summary>
    public long itemnum
    {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, nameof(itemnum)); }
    }

    private static string _tableName;

    /// <summary>
    /// Gets the table name of "roirequestxrejection"
    /// </summary>
    public static string TableName
    {
      get
      {
        // Built from the class name on first read, giving "roirequestxrejection", the same text as
        // the table name in initTableDef as long as the two are kept equal.
        if (_tableName == null)
          _tableName = typeof(roirequestxrejection).Name;
        return _tableName;
      }
    }

    #endregion // Public Properties

    #region Column Builders

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Binds all six backing fields to their Columns entries in the same order as the column
      // array in initTableDef; a new column needs an entry here, in Columns and in ColumnNames.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
        objectMapper.MapColumn(ref _rejectreasonnum, Columns.REJECTREASONNUM);
        objectMapper.MapColumn(ref _rejectreason, Columns.REJECTREASON);
        objectMapper.MapColumn(ref _rejecteddate, Columns.REJECTEDDATE);
        objectMapper.MapColumn(ref _rejectusernum, Columns.REJECTUSERNUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
      });
    }
    #endregion // Column Builders

    #region Key Generation

    /// <summary>
    /// Every column has MaxNumKey 0 in initTableDef, so there is no key for this override to set.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // This table object does not use maxnum keys for the primary key.
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #endregion // Key Generation

    internal static TableDefinition initTableDef()
    {
      // Held in a local, not passed inline, so the index below can reuse the same ColumnDefinition
      // objects by position.
      ColumnDefinition[] columns = new ColumnDefinition[]
              {
                new ColumnDefinition("roirequestnum", DataType.Integer) {Property = "_roirequestnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("rejectreasonnum", DataType.Integer) {Property = "_rejectreasonnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("rejectreason", DataType.Char, 250) {Property = "_rejectreason",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("rejecteddate", DataType.DateTime) {Property = "_rejecteddate",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("rejectusernum", DataType.Integer) {Property = "_rejectusernum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("itemnum", DataType.Integer) {Property = "_itemnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0}
              };
      return new TableDefinition("roirequestxrejection",
              columns,
              new IndexDefinition[]
              {
                  new IndexDefinition("roirequestxrejection1", new []{columns[0],columns[3]}, DbSpace.Workflow)
              }, DbSpace.Workflow, typeof(roirequestxrejection), "dranerel");
    }

    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef here first runs the outer static initializer if needed, so each column
      /// is created from the complete definition, index included.
      /// </summary>
      public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ROIREQUESTNUM, _tableDef);
      public static readonly IntegerColumn REJECTREASONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REJECTREASONNUM, _tableDef);
      /// <summary>
      /// The column class follows each column's DataType: CharColumn for text, DateTimeColumn for
      /// the date, and IntegerColumn for the rest.
      /// </summary>
      public static readonly CharColumn REJECTREASON = DatabaseColumn.Create<CharColumn>(ColumnNames.REJECTREASON, _tableDef);
      public static readonly DateTimeColumn REJECTEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.REJECTEDDATE, _tableDef);
      public static readonly IntegerColumn REJECTUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REJECTUSERNUM, _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ROIREQUESTNUM,REJECTREASONNUM,REJECTREASON,REJECTEDDATE,REJECTUSERNUM,ITEMNUM});
    }

    public static class ColumnNames
    {
      /// <summary>
      /// These names are handed with _tableDef to DatabaseColumn.Create, so each must match the
      /// column name written in initTableDef.
      /// </summary>
      public const string ROIREQUESTNUM = "roirequestnum";
      public const string REJECTREASONNUM = "rejectreasonnum";
      public const string REJECTREASON = "rejectreason";
      public const string REJECTEDDATE = "rejecteddate";
      public const string REJECTUSERNUM = "rejectusernum";
      public const string ITEMNUM = "itemnum";
    }

  }
  #endregion // roirequestxrejection
}
