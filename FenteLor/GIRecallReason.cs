using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Maps one row of the girecallreason table. Only the static table definition is marked
  /// non-serialized, so a serialized instance carries just its column values.
  /// </summary>
  [Serializable]
  public sealed class girecallreason : DataObject
  {
    /// Records the definition of our database table
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// Returns the TableDefinition object for this DataObject
    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance shares the one static definition built when the class is first used;
      // nothing here rebuilds or copies it.
      return _tableDef;
    }

    /// girecallreasonnum
    public long girecallreasonnum
    {
      get { return _girecallreasonnum; }
      // Setting a value equal to the current one does nothing, so only real changes go through
      // setFieldIfDifferent.
      set { setFieldIfDifferent(ref _girecallreasonnum, value, "girecallreasonnum"); }
    }
    /// girecallreasonnum Database Column
    /// GIRECALLREASON this is the unique key for this object
    /// [ColumnDefinition(girecallreasonnum, INTEGER NOT NULL)]
    private long _girecallreasonnum;

    // A plain column

    /// giptrecallnum
    public long giptrecallnum
    {
      get { return _giptrecallnum; }
      set { setFieldIfDifferent(ref _giptrecallnum, value, "giptrecallnum"); }
    }
    /// giptrecallnum Database Column
    /// [ColumnDefinition(giptrecallnum, INTEGER NOT NULL)]
    private long _giptrecallnum;

    // A plain column

    /// girecallrsntypnum
    public long girecallrsntypnum
    {
      get { return _girecallrsntypnum; }
      set { setFieldIfDifferent(ref _girecallrsntypnum, value, "girecallrsntypnum"); }
    }
    /// girecallrsntypnum Database Column
    /// [ColumnDefinition(girecallrsntypnum, INTEGER NOT NULL)]
    private long _girecallrsntypnum;

    // A plain column

    /// recallreason
    public string recallreason
    {
      get { return _recallreason; }
      // The field starts at the shared default string rather than null because the column is NOT
      // NULL.
      set { setFieldIfDifferent(ref _recallreason, value, "recallreason"); }
    }
    /// recallreason Database Column
    /// Reason for Recall Explanation
    /// [ColumnDefinition(recallreason, VARCHAR(64000, IN dranerel) NOT NULL)]
    private string _recallreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    // A plain column

    /// flags
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    /// flags Database Column
    /// [ColumnDefinition(flags, INTEGER NOT NULL)]
    private long _flags;

    // A plain column

    /// Returns the name of the database table we map this object on.
    public static string TableName
    {
      get
      {
        if ( _tableName == null )
        {
          // The table name comes from the class name, so renaming the class changes the table it
          // maps to.
          _tableName = typeof(girecallreason).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName;

    #region This region contains all of our housekeeping methods.

    /// Initializes our database mapper APIs
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        // Each field is bound by reference to its column, so the mapper reads and writes this
        // instance's fields directly.
        objectMapper.MapColumn(ref _girecallreasonnum, Columns.GIRECALLREASONNUM);
        objectMapper.MapColumn(ref _giptrecallnum, Columns.GIPTRECALLNUM);
        objectMapper.MapColumn(ref _girecallrsntypnum, Columns.GIRECALLRSNTYPNUM);
        objectMapper.MapColumn(ref _recallreason, Columns.RECALLREASON);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // A key of zero means no key has been given yet. A row that already has a key keeps it, so
      // calling this twice never draws a second key.
      if (girecallreasonnum == 0)
      {
        // The key comes from the GIRecallReasonNum legacy key source of the named data source, not
        // from an identity column; this matches IsIdentity=false on the key column.
        girecallreasonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIRecallReasonNum);
      }
    }

    public override bool UseNonStandardKeyGeneration => false;

    /// Table and Column schema definition
    internal static TableDefinition initTableDef() {
      // The column order here must match the index positions below: columns[0] is the key and
      // columns[1] is giptrecallnum.
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("girecallreasonnum", DataType.Integer) {Property="_girecallreasonnum", IsPrimary=true, IsIdentity=false, MaxNumKey=793},
        new ColumnDefinition("giptrecallnum", DataType.Integer) {Property="_giptrecallnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("girecallrsntypnum", DataType.Integer) {Property="_girecallrsntypnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("recallreason", DataType.Varchar, 64000L) {Property="_recallreason", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("flags", DataType.Integer) {Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
      };
      // Index girecallreason1 keeps girecallreasonnum unique, and girecallreason2 is a non-unique
      // index on giptrecallnum. The table and both indexes are stored in the dranerel space.
      return new TableDefinition("girecallreason", columns, new IndexDefinition[] {
          new IndexDefinition("girecallreason1", new ColumnDefinition[] { columns[0] }, DbSpace.dranerel) {IsUnique=true},
          new IndexDefinition("girecallreason2", new ColumnDefinition[] { columns[1] }, DbSpace.dranerel)
      }, DbSpace.dranerel, typeof(girecallreason), "dranerel");
    }

    /// Which columns do we use for this object?
    public static class Columns
    {
      /// <summary>
      /// These fields read _tableDef, which is built in the outer class's static initializer, so
      /// they can only be created once that definition exists.
      /// </summary>
      public static readonly IntegerColumn GIRECALLREASONNUM = DatabaseColumn.Create<IntegerColumn>("girecallreasonnum", _tableDef);
      public static readonly IntegerColumn GIPTRECALLNUM = DatabaseColumn.Create<IntegerColumn>("giptrecallnum", _tableDef);
      public static readonly IntegerColumn GIRECALLRSNTYPNUM = DatabaseColumn.Create<IntegerColumn>("girecallrsntypnum", _tableDef);
      public static readonly VarcharColumn RECALLREASON = DatabaseColumn.Create<VarcharColumn>("recallreason", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{GIRECALLREASONNUM, GIPTRECALLNUM, GIRECALLRSNTYPNUM, RECALLREASON, FLAGS}); // Accessor for all columns
    }
    /// For faster schema retrieval we have enabled direct access to just the column names
    public static class ColumnNames
    {
      public const string GIRECALLREASONNUM = "girecallreasonnum";
      public const string GIPTRECALLNUM = "giptrecallnum";
      public const string GIRECALLRSNTYPNUM = "girecallrsntypnum";
      public const string RECALLREASON = "recallreason";
      public const string FLAGS = "flags";
    }
    #endregion
  }
}
