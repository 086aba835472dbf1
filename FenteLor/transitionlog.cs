/*
 * Maps one row of the transitionlog table onto an object with nine fields. A single static
 * TableDefinition, built once by initTableDef, is the source for the typed Columns objects, for
 * GetTableDefinition and for the unique index on the key. Property setters report changes through
 * setFieldIfDifferent, while InitializeColumns binds the same backing fields straight to the
 * columns for the mapper. SetMaxnumKey fills the primary key from a legacy key generator only when
 * it is still zero.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
[Serializable()]
public sealed class transitionlog : DataObject {
  /// <summary>
  /// Filled on the first read of TableName and then reused.
  /// </summary>
  static string _tableName = null;
  /// <summary>
  /// Built during static initialization, so it is ready before the nested Columns class reads it to
  /// create its column objects.
  /// </summary>
  [NonSerialized]
  private static TableDefinition _tableDef = initTableDef();

  /// <summary>
  /// Hands the framework the shared static definition, so every instance reports the same table.
  /// </summary>
  protected internal override TableDefinition GetTableDefinition() {
    return _tableDef;
  }

  private long             _transitionlognum;
  /// <summary>
  /// Primary key; zero means no key has been assigned yet (see SetMaxnumKey).
  /// </summary>
  public long transitionlognum {
    get { return _transitionlognum; }
    // Setters pass the column name with the new value to setFieldIfDifferent instead of assigning
    // the field directly.
    set { setFieldIfDifferent(ref _transitionlognum, value, "transitionlognum"); }
  }

  private long             _sourcestepnum;
  public long sourcestepnum {
    get { return _sourcestepnum; }
    set { setFieldIfDifferent(ref _sourcestepnum, value, "sourcestepnum"); }
  }

  private long             _targetstepnum;
  public long targetstepnum {
    get { return _targetstepnum; }
    set { setFieldIfDifferent(ref _targetstepnum, value, "targetstepnum"); }
  }

  private long             _targetsetnum;
  public long targetsetnum {
    get { return _targetsetnum; }
    set { setFieldIfDifferent(ref _targetsetnum, value, "targetsetnum"); }
  }

  private long             _setaction;
  public long setaction {
    get { return _setaction; }
    set { setFieldIfDifferent(ref _setaction, value, "setaction"); }
  }

  /// <summary>
  /// Starts at the shared default date rather than DateTime.MinValue.
  /// </summary>
  private DateTime         _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
  public DateTime logdate {
    get { return _logdate; }
    set { setFieldIfDifferent(ref _logdate, value, "logdate"); }
  }

  private long             _evaluatornum;
  public long evaluatornum {
    get { return _evaluatornum; }
    set { setFieldIfDifferent(ref _evaluatornum, value, "evaluatornum"); }
  }

  private long             _batchnum;
  public long batchnum {
    get { return _batchnum; }
    set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
  }

  private long             _documentcount;
  public long documentcount {
    get { return _documentcount; }
    set { setFieldIfDifferent(ref _documentcount, value, "documentcount"); }
  }
  /// <summary>
  /// Uses the class name, which is the same text as the table name passed to TableDefinition in
  /// initTableDef.
  /// </summary>
  public static string TableName {
    get {
      if(_tableName == null) {
        _tableName = typeof(FenteLor.transitionlog).Name;
      }
      return _tableName;
    }
  }
  /// <summary>
  /// Typed column handles tied to _tableDef, for use where a column object is needed rather than
  /// its name.
  /// </summary>
  public static class Columns {
    public static readonly IntegerColumn TRANSITIONLOGNUM =
        DatabaseColumn.Create<IntegerColumn>("transitionlognum", _tableDef);
    public static readonly IntegerColumn SOURCESTEPNUM =
        DatabaseColumn.Create<IntegerColumn>("sourcestepnum", _tableDef);
    public static readonly IntegerColumn TARGETSTEPNUM =
        DatabaseColumn.Create<IntegerColumn>("targetstepnum", _tableDef);
    public static readonly IntegerColumn TARGETSETNUM =
        DatabaseColumn.Create<IntegerColumn>("targetsetnum", _tableDef);
    public static readonly IntegerColumn SETACTION =
        DatabaseColumn.Create<IntegerColumn>("setaction", _tableDef);
    public static readonly DateTimeColumn LOGDATE =
        DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
    public static readonly IntegerColumn EVALUATORNUM =
        DatabaseColumn.Create<IntegerColumn>("evaluatornum", _tableDef);
    public static readonly IntegerColumn BATCHNUM =
        DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
    public static readonly IntegerColumn DOCUMENTCOUNT =
        DatabaseColumn.Create<IntegerColumn>("documentcount", _tableDef);
    /// <summary>
    /// Lists the nine columns in the same order as the column definitions in initTableDef.
    /// </summary>
    public static readonly AllColumns All =
        DatabaseColumn.Create(new DatabaseColumn[] { TRANSITIONLOGNUM, SOURCESTEPNUM, TARGETSTEPNUM, TARGETSETNUM, SETACTION, LOGDATE, EVALUATORNUM, BATCHNUM, DOCUMENTCOUNT });
  }

  /// <summary>
  /// Compile-time constants with the same text as the column names, for places that need a constant
  /// instead of a column object.
  /// </summary>
  public static class ColumnNames {
    public const string TRANSITIONLOGNUM = "transitionlognum";
    public const string SOURCESTEPNUM = "sourcestepnum";
    public const string TARGETSTEPNUM = "targetstepnum";
    public const string TARGETSETNUM = "targetsetnum";
    public const string SETACTION = "setaction";
    public const string LOGDATE = "logdate";
    public const string EVALUATORNUM = "evaluatornum";
    public const string BATCHNUM = "batchnum";
    public const string DOCUMENTCOUNT = "documentcount";
  }

  public transitionlog() {}

protected override void InitializeColumns(DatabaseColumnBuilder builder) {
    // Each field is passed by ref, so the mapper reads and writes the backing fields directly and
    // bypasses the property setters.
    builder.SetMapAction(objectMapper => {
      objectMapper.MapColumn(ref _transitionlognum, Columns.TRANSITIONLOGNUM);
      objectMapper.MapColumn(ref _sourcestepnum, Columns.SOURCESTEPNUM);
      objectMapper.MapColumn(ref _targetstepnum, Columns.TARGETSTEPNUM);
      objectMapper.MapColumn(ref _targetsetnum, Columns.TARGETSETNUM);
      objectMapper.MapColumn(ref _setaction, Columns.SETACTION);
      objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
      objectMapper.MapColumn(ref _evaluatornum, Columns.EVALUATORNUM);
      objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
      objectMapper.MapColumn(ref _documentcount, Columns.DOCUMENTCOUNT);
    });
  }

  public override void SetMaxnumKey(string dataSourceName) {
    // Leaves an existing key alone. For example, 0 becomes a newly generated key, while 42 stays
    // 42; the assignment goes through the property setter.
    if (this.transitionlognum == 0) {
  this.transitionlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocumentSetTransitionLogNum);
    }
  }

  /// <summary>
  /// False keeps this type on the SetMaxnumKey path.
  /// </summary>
  public override bool UseNonStandardKeyGeneration { get { return false; } }

  /// <summary>
  /// Defines the nine columns, the single unique index and the storage space. Each Property string
  /// matches a backing field name above.
  /// </summary>
  internal static TableDefinition initTableDef() {
    ColumnDefinition[] columns = new ColumnDefinition[] {
          new ColumnDefinition("transitionlognum", DataType.Integer) { Property = "_transitionlognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1183 },
          new ColumnDefinition("sourcestepnum", DataType.Integer) { Property = "_sourcestepnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("targetstepnum", DataType.Integer) { Property = "_targetstepnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("targetsetnum", DataType.Integer) { Property = "_targetsetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("setaction", DataType.Integer) { Property = "_setaction", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("logdate", DataType.DateTime) { Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("evaluatornum", DataType.Integer) { Property = "_evaluatornum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("documentcount", DataType.Integer) { Property = "_documentcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };
    // The index "transitionlog1" covers only columns[0], the transitionlognum column, which is the
    // one column marked primary and the only one with a nonzero MaxNumKey.
    return new TableDefinition(
        "transitionlog",
        columns,
        new IndexDefinition[] { 
          new IndexDefinition("transitionlog1", new ColumnDefinition[] {columns[0]}, DbSpace.DfDefault) { IsUnique = true }
        },
        DbSpace.DfDefault,
        typeof(FenteLor.transitionlog),
        "dranerel");
  }
}

}
