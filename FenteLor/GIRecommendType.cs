using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Maps one row of the girecommendtype table, which is stored with its indexes in the system
  /// space.
  /// </summary>
  [Serializable]
  public sealed class girecommendtype : DataObject
  {
    /// Records the definition of our database table
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// Returns the TableDefinition object for this DataObject
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// girectypenum
    public long girectypenum
    {
      get { return _girectypenum; }
      // The value is set only when it differs from the current one.
      set { setFieldIfDifferent(ref _girectypenum, value, "girectypenum"); }
    }
    /// girectypenum Database Column
    /// GIRECTYPE this is the unique key for this object
    /// [ColumnDefinition(girectypenum, INTEGER NOT NULL)]
    private long _girectypenum;

    // A plain column

    /// giproctypenum
    public long giproctypenum
    {
      get { return _giproctypenum; }
      set { setFieldIfDifferent(ref _giproctypenum, value, "giproctypenum"); }
    }
    /// giproctypenum Database Column
    /// [ColumnDefinition(giproctypenum, INTEGER NOT NULL)]
    private long _giproctypenum;

    // A plain column

    /// recommendtype
    public string recommendtype
    {
      get { return _recommendtype; }
      // The field starts at the shared default string because the column is NOT NULL. The column
      // is a fixed-width CHAR(100), unlike the VARCHAR text columns.
      set { setFieldIfDifferent(ref _recommendtype, value, "recommendtype"); }
    }
    /// recommendtype Database Column
    /// [ColumnDefinition(recommendtype, CHAR(100, IN dranerel) NOT NULL)]
    private string _recommendtype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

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

    /// recommendtext
    public string recommendtext
    {
      get { return _recommendtext; }
      set { setFieldIfDifferent(ref _recommendtext, value, "recommendtext"); }
    }
    /// recommendtext Database Column
    /// [ColumnDefinition(recommendtext, VARCHAR(64000, IN dranerel) NOT NULL)]
    private string _recommendtext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    // A plain column

    /// seqnum
    public long seqnum
    {
      get { return _seqnum; }
      set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
    }
    /// seqnum Database Column
    /// [ColumnDefinition(seqnum, INTEGER NOT NULL)]
    private long _seqnum;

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
          _tableName = typeof(girecommendtype).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName;

    #region This region contains all of our housekeeping methods.

    /// Initializes our database mapper APIs
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The mapping order follows the column array, where flags comes before recommendtext and
      // seqnum.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _girectypenum, Columns.GIRECTYPENUM);
        objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
        objectMapper.MapColumn(ref _recommendtype, Columns.RECOMMENDTYPE);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _recommendtext, Columns.RECOMMENDTEXT);
        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only a key of zero is replaced, so calling this again on a keyed row does not draw another
      // key.
      if (girectypenum == 0)
      {
        // The key is drawn from the GIRecTypeNum legacy key source; the key column is not an
        // identity column.
        girectypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIRecTypeNum);
      }
    }

    public override bool UseNonStandardKeyGeneration => false;

    /// Table and Column schema definition
    internal static TableDefinition initTableDef() {
      // Index positions below depend on this order: columns[0] is the key and columns[1] is
      // giproctypenum. Reordering would silently move the indexes onto other columns.
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("girectypenum", DataType.Integer) {Property="_girectypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=699},
        new ColumnDefinition("giproctypenum", DataType.Integer) {Property="_giproctypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("recommendtype", DataType.Char, 100L) {Property="_recommendtype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("flags", DataType.Integer) {Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("recommendtext", DataType.Varchar, 64000L) {Property="_recommendtext", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("seqnum", DataType.Integer) {Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
      };
      // The girecommendtype1 index keeps the key unique, and girecommendtype2 indexes
      // giproctypenum. Both are in the system space.
      return new TableDefinition("girecommendtype", columns, new IndexDefinition[] {
          new IndexDefinition("girecommendtype1", new ColumnDefinition[] { columns[0] }, DbSpace.system) {IsUnique=true},
          new IndexDefinition("girecommendtype2", new ColumnDefinition[] { columns[1] }, DbSpace.system)
      }, DbSpace.system, typeof(girecommendtype), "dranerel");
    }

    /// Which columns do we use for this object?
    public static class Columns
    {
      public static readonly IntegerColumn GIRECTYPENUM = DatabaseColumn.Create<IntegerColumn>("girectypenum", _tableDef);
      public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
      /// <summary>
      /// RECOMMENDTYPE is a CharColumn to match the fixed-width CHAR column type in the definition.
      /// </summary>
      public static readonly CharColumn RECOMMENDTYPE = DatabaseColumn.Create<CharColumn>("recommendtype", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly VarcharColumn RECOMMENDTEXT = DatabaseColumn.Create<VarcharColumn>("recommendtext", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      /// <summary>
      /// This list follows the table's column order, so it matches the mapping order above.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{GIRECTYPENUM, GIPROCTYPENUM, RECOMMENDTYPE, FLAGS, RECOMMENDTEXT, SEQNUM}); // Accessor for all columns
    }
    /// For faster schema retrieval we have enabled direct access to just the column names
    public static class ColumnNames
    {
      public const string GIRECTYPENUM = "girectypenum";
      public const string GIPROCTYPENUM = "giproctypenum";
      public const string RECOMMENDTYPE = "recommendtype";
      public const string FLAGS = "flags";
      public const string RECOMMENDTEXT = "recommendtext";
      public const string SEQNUM = "seqnum";
    }
    #endregion
  }
}
