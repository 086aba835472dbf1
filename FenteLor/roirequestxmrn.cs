/*
 * Maps the roirequestxmrn table onto a DataObject subclass; each row links an mrnum to a
 * roirequestnum and carries a flags value. initTableDef builds a single static TableDefinition for
 * the three integer columns when the type is initialized. GetTableDefinition hands out that
 * definition, and the nested Columns class creates typed columns from it by name.
 * InitializeColumns binds those columns to the backing fields, and property setters pass each
 * change to setFieldIfDifferent. No column is primary and none has a MaxNumKey, so the
 * key-generation overrides do nothing.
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
  #region roirequestxmrn

  /// <summary>
  /// Represents the roirequestxmrn table in the database.
  /// </summary>
  [Serializable]
  public sealed class roirequestxmrn : DataObject
  {
    /// <summary>
    /// Shared by all instances and assigned at type initialization, so it already exists before
    /// GetTableDefinition or Columns first reads it.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Constructor

    /// <summary>
    /// Constructs a new instance of roirequestxmrn.
    /// </summary>
    public roirequestxmrn()
    { 
    }

    #endregion // Constructor

    #region Database Columns

    private long _mrnum;
    private long _roirequestnum;
    private long _flags;

    #endregion // Database Columns

    #region Public Properties

    /// <summary>
    /// Gets or sets the mrnum column in the database.
    /// </summary>
    public long mrnum
    {
      get { return _mrnum; }
      // Passes _mrnum by reference with the new value and the property name, so
      // setFieldIfDifferent can assign the field directly; the other setters work the same way.
      set { setFieldIfDifferent(ref _mrnum, value, nameof(mrnum)); }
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
    /// Gets the table name of "roirequestxmrn"
    /// </summary>
    public static string TableName
    {
      get
      {
        // Set on first access from typeof(roirequestxmrn).Name, which only agrees with the
        // "roirequestxmrn" literal in initTableDef while both are spelled the same.
        if (_tableName == null)
          _tableName = typeof(roirequestxmrn).Name;
        return _tableName;
      }
    }

    #endregion // Public Properties

    #region Column Builders

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each MapColumn call ties one backing field to its Columns entry; keep this list in step
      // with initTableDef and Columns when a column changes.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
        objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }
    #endregion // Column Builders

    #region Key Generation

    /// <summary>
    /// With MaxNumKey 0 on all three columns in initTableDef, there is no column for a maxnum key
    /// to fill.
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
      // The empty index array and IsPrimary false on every column leave this table with no
      // declared key or index in its definition.
      return new TableDefinition("roirequestxmrn",
              new ColumnDefinition[]
              {
                new ColumnDefinition("mrnum", DataType.Integer) {Property = "_mrnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("roirequestnum", DataType.Integer) {Property = "_roirequestnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) {Property = "_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0}
              },
              new IndexDefinition[]
              {
              }, DbSpace.Workflow, typeof(roirequestxmrn), "dranerel");
    }

    public static class Columns
    {
      /// <summary>
      /// Touching _tableDef from this nested class triggers the outer static initializer if it has
      /// not yet run, so the definition is complete before these columns are created.
      /// </summary>
      public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRNUM, _tableDef);
      public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ROIREQUESTNUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{MRNUM,ROIREQUESTNUM,FLAGS});
    }

    public static class ColumnNames
    {
      /// <summary>
      /// These names go to DatabaseColumn.Create together with _tableDef, so each has to match the
      /// name used in initTableDef.
      /// </summary>
      public const string MRNUM = "mrnum";
      public const string ROIREQUESTNUM = "roirequestnum";
      public const string FLAGS = "flags";
    }

  }
  #endregion // roirequestxmrn
}
