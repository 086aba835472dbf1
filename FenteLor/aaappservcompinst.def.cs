/*
 * Maps rows of the aaappservcompinst table to a serializable object with three columns: the
 * integer key aacompinstnum, the long text field appserverlocation and the integer flags.
 * initTableDef builds the table definition once, when the type is first used. GetTableDefinition,
 * the Columns helpers and the map action registered in InitializeColumns all share that one
 * instance. Each property setter passes its field and column name to setFieldIfDifferent.
 * SetMaxnumKey generates nothing, so aacompinstnum keeps whatever value the caller assigns.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class aaappservcompinst : DataObject
  {
    private long _aacompinstnum;
    /// <summary>
    /// Starts at the shared default string, not null, so a new object whose location was never set
    /// still holds that default.
    /// </summary>
    private string _appserverlocation = Default.ONBASE_DEFAULT_STRING;
    private long _flags;

    /// <summary>
    /// Built once during type initialization and shared by every instance. The Columns initializers
    /// read this field, and touching it from Columns first runs this outer initializer, so the
    /// definition is always in place before any column is created.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Class Properties

    public long aacompinstnum
    {
      get { return _aacompinstnum; }
      // Passes the field by reference with its column name, so the helper can assign it in place
      // and knows which column it belongs to.
      set { setFieldIfDifferent(ref _aacompinstnum, value, "aacompinstnum"); }
    }

    public string appserverlocation
    {
      get { return _appserverlocation; }
      set { setFieldIfDifferent(ref _appserverlocation, value, "appserverlocation"); }
    }

    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    #endregion
    #region TableName

    private static String _tableName;

    /// <summary>
    /// Computed from the class name on first read and then cached. It equals the literal table name
    /// given to TableDefinition only because the class is named after its table, so renaming the
    /// class changes this value.
    /// </summary>
    public static String TableName
    {
      get
      {
        if (_tableName == null)
          _tableName = typeof(aaappservcompinst).Name;

        return _tableName;
      }
    }

    #endregion
    #region Database Columns

    public static class Columns
    {
      public static readonly IntegerColumn AACOMPINSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AACOMPINSTNUM, _tableDef);
      public static readonly VarcharColumn APPSERVERLOCATION = DatabaseColumn.Create<VarcharColumn>(ColumnNames.APPSERVERLOCATION, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

      /// <summary>
      /// Static initializers run in text order. All must stay below the three columns it lists, or
      /// it would be built from fields that are still null.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
          AACOMPINSTNUM,
          APPSERVERLOCATION,
          FLAGS
        );
    }

    public static class ColumnNames
    {
      public const string AACOMPINSTNUM = "aacompinstnum";
      public const string APPSERVERLOCATION = "appserverlocation";
      public const string FLAGS = "flags";
    }

    #endregion

    /// <summary>
    /// The map action passes each backing field to the mapper by reference, paired with its column,
    /// so the mapper can read or write the field directly. The three calls cover exactly the
    /// columns in the table definition.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
        {
          objectMapper.MapColumn(ref _aacompinstnum, Columns.AACOMPINSTNUM);
          objectMapper.MapColumn(ref _appserverlocation, Columns.APPSERVERLOCATION);
          objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

    /// <summary>
    /// Assigns nothing, so aacompinstnum keeps the caller's value, or 0 if none was set.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #region Table Definition

    internal static TableDefinition initTableDef()
    {
      ColumnDefinition AACOMPINSTNUM = new ColumnDefinition("aacompinstnum", DataType.Integer);
      AACOMPINSTNUM.Property = "_aacompinstnum";
      // This is the only primary-key column, and the unique index aaappservcompinst1 is built on
      // it alone.
      AACOMPINSTNUM.IsPrimary = true;
      AACOMPINSTNUM.IsIdentity = false;
      AACOMPINSTNUM.MaxNumKey = 0;
      // The length argument is 64000, and the matching Columns entry is a VarcharColumn.
      ColumnDefinition APPSERVERLOCATION = new ColumnDefinition("appserverlocation", DataType.Varchar, 64000L);
      APPSERVERLOCATION.Property = "_appserverlocation";
      APPSERVERLOCATION.IsPrimary = false;
      APPSERVERLOCATION.IsIdentity = false;
      APPSERVERLOCATION.MaxNumKey = 0;
      ColumnDefinition FLAGS = new ColumnDefinition("flags", DataType.Integer);
      FLAGS.Property = "_flags";
      FLAGS.IsPrimary = false;
      FLAGS.IsIdentity = false;
      FLAGS.MaxNumKey = 0;
      IndexDefinition aaappservcompinst1 = new IndexDefinition("aaappservcompinst1", new ColumnDefinition[] { AACOMPINSTNUM }, DbSpace.Data);
      aaappservcompinst1.IsUnique = true;
      return new TableDefinition("aaappservcompinst", new ColumnDefinition[] { AACOMPINSTNUM, APPSERVERLOCATION, FLAGS }
        , new IndexDefinition[] { aaappservcompinst1 }
        , DbSpace.Data, typeof(aaappservcompinst), "dranerel");
    }

    #endregion
  }
}
