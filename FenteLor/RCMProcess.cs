/*
 * Maps rows of the rcmprocess table onto a DataObject whose private fields hold the column values.
 * initTableDef builds one shared table definition when the type is first used; the Columns fields
 * bind to it, and InitializeColumns ties each field to its column so loads and saves move data
 * through those fields. Property setters route every change through setFieldIfDifferent. Both key
 * columns, parsefilenum and rcmediconfignum, start at 0, and nothing in this class assigns them.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>
  /// Per-parse-file processing configuration. Unlike the log tables it has no generated key: the
  /// caller must supply the key values.
  /// </summary>
  [Serializable]
  public sealed class rcmprocess : DataObject {
    #region Fields

    /// <summary>
    /// The long fields have no initializer, so a new instance holds 0 in each until a setter or a
    /// load fills it.
    /// </summary>
    private long _parsefilenum;
    private long _itemtypenum;
    private long _flags;
    private long _rcmediconfignum;
    /// <summary>
    /// seflocation is limited to 255 characters by its column definition.
    /// </summary>
    private string _seflocation = Default.ONBASE_DEFAULT_STRING;
    private long _rcmbillingtypenum;

    /// <summary>
    /// This runs once when the type is first touched. It must complete before Columns reads it, and
    /// it does, because reading rcmprocess._tableDef starts the outer type's static initialization
    /// first.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Filled lazily from the type name, "rcmprocess", which matches the tableName given to
    /// TableDefinition; renaming the class would change this value but not the table definition.
    /// </summary>
    private static string _tableName;
    #endregion //Fields

    #region DbSchemaInfo

    /// <summary>
    /// All instances return the same static definition, so it must not be changed per row.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    #endregion //DbSchemaInfo

    #region Public Properties

    public long parsefilenum {
      get { return _parsefilenum; }
      // nameof keeps the reported name in step with the property if it is renamed.
      set { setFieldIfDifferent(ref _parsefilenum, value, nameof(parsefilenum)); }
    }

    public long itemtypenum {
      get { return _itemtypenum; }
      set { setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum)); }
    }

    public long flags {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
    }

    public long rcmediconfignum {
      get { return _rcmediconfignum; }
      set { setFieldIfDifferent(ref _rcmediconfignum, value, nameof(rcmediconfignum)); }
    }

    public string seflocation {
      get { return _seflocation; }
      set { setFieldIfDifferent(ref _seflocation, value, nameof(seflocation)); }
    }

    public long rcmbillingtypenum {
      get { return _rcmbillingtypenum; }
      set { setFieldIfDifferent(ref _rcmbillingtypenum, value, nameof(rcmbillingtypenum)); }
    }

    public static string TableName {
      get {
        // The check takes no lock. Two threads that race here both store "rcmprocess", so the
        // result is the same.
        if(_tableName == null) {
          _tableName = typeof(rcmprocess).Name;
        }

        return _tableName;
      }
    }

    #endregion

    #region Public Methods

    public static class Columns {
      /// <summary>
      /// Each column binds its name from ColumnNames to the shared _tableDef.
      /// </summary>
      public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(rcmprocess.ColumnNames.PARSEFILENUM, rcmprocess._tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(rcmprocess.ColumnNames.ITEMTYPENUM, rcmprocess._tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(rcmprocess.ColumnNames.FLAGS, rcmprocess._tableDef);
      public static readonly IntegerColumn RCMEDICONFIGNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocess.ColumnNames.RCMEDICONFIGNUM, rcmprocess._tableDef);
      public static readonly CharColumn SEFLOCATION = DatabaseColumn.Create<CharColumn>(rcmprocess.ColumnNames.SEFLOCATION, rcmprocess._tableDef);
      public static readonly IntegerColumn RCMBILLINGTYPENUM = DatabaseColumn.Create<IntegerColumn>(rcmprocess.ColumnNames.RCMBILLINGTYPENUM, rcmprocess._tableDef);

      /// <summary>
      /// Lists the six columns in the same order as initTableDef; keep both lists aligned when a
      /// column is added.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        PARSEFILENUM,
        ITEMTYPENUM,
        FLAGS,
        RCMEDICONFIGNUM,
        SEFLOCATION,
        RCMBILLINGTYPENUM);
    }

    /// <summary>
    /// These strings must equal the names passed to ColumnDefinition in initTableDef, or Columns
    /// would look up a column that is not defined.
    /// </summary>
    public static class ColumnNames {
      public const string PARSEFILENUM = "parsefilenum";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string FLAGS = "flags";
      public const string RCMEDICONFIGNUM = "rcmediconfignum";
      public const string SEFLOCATION = "seflocation";
      public const string RCMBILLINGTYPENUM = "rcmbillingtypenum";
    }

    /// <summary>
    /// MapColumn takes each field by ref, so a load writes directly into the backing fields and
    /// does not pass through the property setters.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _rcmediconfignum, Columns.RCMEDICONFIGNUM);
        objectMapper.MapColumn(ref _seflocation, Columns.SEFLOCATION);
        objectMapper.MapColumn(ref _rcmbillingtypenum, Columns.RCMBILLINGTYPENUM);
      });
    }

    /// <summary>
    /// Empty on purpose: both key columns are set by the caller, so no key is generated before
    /// insert.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
    }

    /// <summary>
    /// False, so key handling goes through SetMaxnumKey, which does nothing for this table.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }

    /// <summary>
    /// Two columns are marked primary, parsefilenum and rcmediconfignum, so a row is identified by
    /// the pair; no index is declared and the table goes in the standard table space.
    /// </summary>
    internal static TableDefinition initTableDef() {
      // Each Property string must match its private field name exactly.
      return new TableDefinition(
        tableName: "rcmprocess",
        columns: new ColumnDefinition[] {
          new ColumnDefinition("parsefilenum", DataType.Integer) {Property = "_parsefilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
          new ColumnDefinition("itemtypenum", DataType.Integer) {Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
          new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
          new ColumnDefinition("rcmediconfignum", DataType.Integer) {Property = "_rcmediconfignum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
          new ColumnDefinition("seflocation", DataType.Char, 255) {Property = "_seflocation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
          new ColumnDefinition("rcmbillingtypenum", DataType.Integer) {Property = "_rcmbillingtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        },
        indexes: new IndexDefinition[0],
        dbspace: DbSpace.STANDARD_TABLE,
        dataObjectType: typeof(rcmprocess),
        schemaName: "dranerel"
      );
    }

    #endregion //Public Methods
  }
}
