/*
 * Maps the roirequestxmpi table, which links an mpinum to a roirequestnum with a flags value, onto
 * a DataObject subclass. One static TableDefinition, built by initTableDef when the type is first
 * used, describes the three integer columns. GetTableDefinition returns that definition, and the
 * nested Columns class builds typed column objects from it. InitializeColumns then binds those
 * column objects to the private backing fields. Setters route every change through
 * setFieldIfDifferent, and key generation is turned off because no column is primary or carries a
 * MaxNumKey.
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
  #region roirequestxmpi

  /// <summary>
  /// Represents the roirequestxmpi table in the database.
  /// </summary>
  [Serializable]
  public sealed class roirequestxmpi : DataObject
  {
    /// <summary>
    /// Built once when the type is initialized, before any instance or the nested Columns class
    /// reads it, so every instance returns this same shared definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Constructor

    /// <summary>
    /// Constructs a new instance of roirequestxmpi.
    /// </summary>
    public roirequestxmpi()
    { 
    }

    #endregion // Constructor

    #region Database Columns

    private long _mpinum;
    private long _roirequestnum;
    private long _flags;

    #endregion // Database Columns

    #region Public Properties

    /// <summary>
    /// Gets or sets the mpinum column in the database.
    /// </summary>
    public long mpinum
    {
      get { return _mpinum; }
      // The backing field is passed by reference, so setFieldIfDifferent works on the field itself
      // rather than a copy; every setter in this class follows the same pattern.
      set { setFieldIfDifferent(ref _mpinum, value, nameof(mpinum)); }
    }

    /// <summary>
    /// Gets or sets the roirequestnum column in the database.
    /// </summary>
    public long roirequestnum
    {
      get { return _roirequestnum; }
      set { setFieldIfDifferent(ref _roirequestnum, value, nameof(roirequestnum)); }
    }

    /// <summary>
    /// Gets or sets the flags column in the database.
    /// </summary>
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
    }

    private static string _tableName;

    /// <summary>
    /// Gets the table name of "roirequestxmpi"
    /// </summary>
    public static string TableName
    {
      get
      {
        // Filled on first read from the type's name, giving "roirequestxmpi", which matches the
        // table name in initTableDef only while the class name and that literal stay equal.
        if (_tableName == null)
          _tableName = typeof(roirequestxmpi).Name;
        return _tableName;
      }
    }

    #endregion // Public Properties

    #region Column Builders

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda pairs each backing field, passed by reference, with the Columns entry of the
      // same name; a column added to initTableDef also needs a line here and one in Columns.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
        objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }
    #endregion // Column Builders

    #region Key Generation

    /// <summary>
    /// initTableDef gives every column MaxNumKey 0, so there is no key value to assign here.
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
      // No column is marked IsPrimary and the index array is empty, so this definition declares no
      // key or uniqueness for an mpinum and roirequestnum pair.
      return new TableDefinition("roirequestxmpi",
              new ColumnDefinition[]
              {
                new ColumnDefinition("mpinum", DataType.Integer) {Property = "_mpinum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("roirequestnum", DataType.Integer) {Property = "_roirequestnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) {Property = "_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0}
              },
              new IndexDefinition[]
              {
              }, DbSpace.Workflow, typeof(roirequestxmpi), "dranerel");
    }

    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef here runs the outer type's static initializer first if needed, so these
      /// columns are always created from the finished definition.
      /// </summary>
      public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPINUM, _tableDef);
      public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ROIREQUESTNUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{MPINUM,ROIREQUESTNUM,FLAGS});
    }

    public static class ColumnNames
    {
      /// <summary>
      /// Columns passes these names with _tableDef to DatabaseColumn.Create, so each must equal the
      /// column name written in initTableDef.
      /// </summary>
      public const string MPINUM = "mpinum";
      public const string ROIREQUESTNUM = "roirequestnum";
      public const string FLAGS = "flags";
    }

  }
  #endregion // roirequestxmpi
}
