using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Maps one row of the girecommend table, which is stored with its indexes in the dranerel space.
  /// </summary>
  [Serializable]
  public sealed class girecommend : DataObject
  {
    /// Records the definition of our database table
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// Returns the TableDefinition object for this DataObject
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// girecommendnum
    public long girecommendnum
    {
      get { return _girecommendnum; }
      // The value is set only when it differs from the current one.
      set { setFieldIfDifferent(ref _girecommendnum, value, "girecommendnum"); }
    }
    /// girecommendnum Database Column
    /// GIRECOMMEND this is the unique key for this object
    /// [ColumnDefinition(girecommendnum, INTEGER NOT NULL)]
    private long _girecommendnum;

    // A plain column

    /// gireportnum
    public long gireportnum
    {
      get { return _gireportnum; }
      set { setFieldIfDifferent(ref _gireportnum, value, "gireportnum"); }
    }
    /// gireportnum Database Column
    /// [ColumnDefinition(gireportnum, INTEGER NOT NULL)]
    private long _gireportnum;

    // A plain column

    /// girectypenum
    public long girectypenum
    {
      get { return _girectypenum; }
      set { setFieldIfDifferent(ref _girectypenum, value, "girectypenum"); }
    }
    /// girectypenum Database Column
    /// [ColumnDefinition(girectypenum, INTEGER NOT NULL)]
    private long _girectypenum;

    // A plain column

    /// girecommendtext
    public string girecommendtext
    {
      get { return _girecommendtext; }
      // The field starts at the shared default string because the column is NOT NULL, up to 64000
      // characters.
      set { setFieldIfDifferent(ref _girecommendtext, value, "girecommendtext"); }
    }
    /// girecommendtext Database Column
    /// [ColumnDefinition(girecommendtext, VARCHAR(64000, IN dranerel) NOT NULL)]
    private string _girecommendtext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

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
          // The table name comes from the class name, so renaming the class changes the mapped
          // table.
          _tableName = typeof(girecommend).Name;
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
        // Each field is bound by reference so the mapper fills and reads this instance's own
        // fields.
        objectMapper.MapColumn(ref _girecommendnum, Columns.GIRECOMMENDNUM);
        objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
        objectMapper.MapColumn(ref _girectypenum, Columns.GIRECTYPENUM);
        objectMapper.MapColumn(ref _girecommendtext, Columns.GIRECOMMENDTEXT);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero marks a row with no key yet. An existing key is never replaced.
      if (girecommendnum == 0)
      {
        // The key is drawn from the GIRecommendNum legacy key source; the key column is not an
        // identity column.
        girecommendnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIRecommendNum);
      }
    }

    public override bool UseNonStandardKeyGeneration => false;

    /// Table and Column schema definition
    internal static TableDefinition initTableDef() {
      // Index positions below depend on this order: columns[0] is the key and columns[1] is
      // gireportnum.
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("girecommendnum", DataType.Integer) {Property="_girecommendnum", IsPrimary=true, IsIdentity=false, MaxNumKey=739},
        new ColumnDefinition("gireportnum", DataType.Integer) {Property="_gireportnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("girectypenum", DataType.Integer) {Property="_girectypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("girecommendtext", DataType.Varchar, 64000L) {Property="_girecommendtext", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("flags", DataType.Integer) {Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
      };
      // The girecommend1 index keeps the key unique, and girecommend2 is a non-unique index on
      // gireportnum, so rows can be looked up by report.
      return new TableDefinition("girecommend", columns, new IndexDefinition[] {
          new IndexDefinition("girecommend1", new ColumnDefinition[] { columns[0] }, DbSpace.dranerel) {IsUnique=true},
          new IndexDefinition("girecommend2", new ColumnDefinition[] { columns[1] }, DbSpace.dranerel)
      }, DbSpace.dranerel, typeof(girecommend), "dranerel");
    }

    /// Which columns do we use for this object?
    public static class Columns
    {
      /// <summary>
      /// These fields need _tableDef to be built first by the outer class's static initializer.
      /// </summary>
      public static readonly IntegerColumn GIRECOMMENDNUM = DatabaseColumn.Create<IntegerColumn>("girecommendnum", _tableDef);
      public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
      public static readonly IntegerColumn GIRECTYPENUM = DatabaseColumn.Create<IntegerColumn>("girectypenum", _tableDef);
      public static readonly VarcharColumn GIRECOMMENDTEXT = DatabaseColumn.Create<VarcharColumn>("girecommendtext", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{GIRECOMMENDNUM, GIREPORTNUM, GIRECTYPENUM, GIRECOMMENDTEXT, FLAGS}); // Accessor for all columns
    }
    /// For faster schema retrieval we have enabled direct access to just the column names
    public static class ColumnNames
    {
      public const string GIRECOMMENDNUM = "girecommendnum";
      public const string GIREPORTNUM = "gireportnum";
      public const string GIRECTYPENUM = "girectypenum";
      public const string GIRECOMMENDTEXT = "girecommendtext";
      public const string FLAGS = "flags";
    }
    #endregion
  }
}
