using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Maps one row of the girecallrsntype table. Unlike the recall reason table, its table and
  /// indexes are stored in the system space.
  /// </summary>
  [Serializable]
  public sealed class girecallrsntype : DataObject
  {
    /// Records the definition of our database table
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// Returns the TableDefinition object for this DataObject
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// girecallrsntypnum
    public long girecallrsntypnum
    {
      get { return _girecallrsntypnum; }
      // The value is set only when it differs from the current one.
      set { setFieldIfDifferent(ref _girecallrsntypnum, value, "girecallrsntypnum"); }
    }
    /// girecallrsntypnum Database Column
    /// GIRECALLRSNTYP this is the unique key for this object
    /// [ColumnDefinition(girecallrsntypnum, INTEGER NOT NULL)]
    private long _girecallrsntypnum;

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

    /// recallreason
    public string recallreason
    {
      get { return _recallreason; }
      // The field starts at the shared default string because the column is NOT NULL.
      set { setFieldIfDifferent(ref _recallreason, value, "recallreason"); }
    }
    /// recallreason Database Column
    /// Reason for Recall Explanation
    /// [ColumnDefinition(recallreason, VARCHAR(64000, IN dranerel) NOT NULL)]
    private string _recallreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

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
          _tableName = typeof(girecallrsntype).Name;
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
        // Each field is bound by reference to its column; the order here follows the column array.
        objectMapper.MapColumn(ref _girecallrsntypnum, Columns.GIRECALLRSNTYPNUM);
        objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
        objectMapper.MapColumn(ref _recallreason, Columns.RECALLREASON);
        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only a key of zero is replaced, so a row that already has a key keeps it.
      if (girecallrsntypnum == 0)
      {
        // The key is drawn from the GIRecallRsnTypNum legacy key source because the key column is
        // not an identity column.
        girecallrsntypnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIRecallRsnTypNum);
      }
    }

    public override bool UseNonStandardKeyGeneration => false;

    /// Table and Column schema definition
    internal static TableDefinition initTableDef() {
      // Index positions below depend on this order: columns[0] is the key and columns[1] is
      // giproctypenum.
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("girecallrsntypnum", DataType.Integer) {Property="_girecallrsntypnum", IsPrimary=true, IsIdentity=false, MaxNumKey=791},
        new ColumnDefinition("giproctypenum", DataType.Integer) {Property="_giproctypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("recallreason", DataType.Varchar, 64000L) {Property="_recallreason", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("seqnum", DataType.Integer) {Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("flags", DataType.Integer) {Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
      };
      // The girecallrsntype1 index keeps the key unique, and girecallrsntype2 indexes
      // giproctypenum. Both are in the system space, while the last argument still reads "dranerel".
      return new TableDefinition("girecallrsntype", columns, new IndexDefinition[] {
          new IndexDefinition("girecallrsntype1", new ColumnDefinition[] { columns[0] }, DbSpace.system) {IsUnique=true},
          new IndexDefinition("girecallrsntype2", new ColumnDefinition[] { columns[1] }, DbSpace.system)
      }, DbSpace.system, typeof(girecallrsntype), "dranerel");
    }

    /// Which columns do we use for this object?
    public static class Columns
    {
      /// <summary>
      /// These fields depend on _tableDef already being built by the outer class's static
      /// initializer.
      /// </summary>
      public static readonly IntegerColumn GIRECALLRSNTYPNUM = DatabaseColumn.Create<IntegerColumn>("girecallrsntypnum", _tableDef);
      public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
      public static readonly VarcharColumn RECALLREASON = DatabaseColumn.Create<VarcharColumn>("recallreason", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{GIRECALLRSNTYPNUM, GIPROCTYPENUM, RECALLREASON, SEQNUM, FLAGS}); // Accessor for all columns
    }
    /// For faster schema retrieval we have enabled direct access to just the column names
    public static class ColumnNames
    {
      public const string GIRECALLRSNTYPNUM = "girecallrsntypnum";
      public const string GIPROCTYPENUM = "giproctypenum";
      public const string RECALLREASON = "recallreason";
      public const string SEQNUM = "seqnum";
      public const string FLAGS = "flags";
    }
    #endregion
  }
}
