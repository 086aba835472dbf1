/*
 * Maps a row of the mfptransaction table, whose mfptransactionnum key is the number the sibling
 * tables store in their own mfptransactionnum columns. The static definition is built at type
 * initialization, and Columns derives typed handles from it. Setters pass through
 * setFieldIfDifferent, and InitializeColumns registers a delegate binding fields to columns.
 * SetMaxnumKey generates the key only while it is zero, before dependent rows can reference it.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
[Serializable]
public sealed class mfptransaction : DataObject {

  #region Fields

  private long _mfptransactionnum;
  /// <summary>
  /// Both name strings start at the shared default string instead of null.
  /// </summary>
  private string _mfptransname = Common.Default.ONBASE_DEFAULT_STRING;
  private string _mfptranstitle = Common.Default.ONBASE_DEFAULT_STRING;
  private long _queuenum;
  private long _flags;

  [NonSerialized]
private static TableDefinition _tableDef = initTableDef();

  #endregion

  #region Constructors

  public mfptransaction() {
  }

  #endregion

  #region Table definition

  protected internal override TableDefinition GetTableDefinition() {
    return _tableDef;
  }

/// <summary>
/// Handles are looked up by name in _tableDef, so each must match a column defined below.
/// </summary>
public static class Columns {
public static readonly IntegerColumn MFPTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("mfptransactionnum", _tableDef);
public static readonly CharColumn MFPTRANSNAME = DatabaseColumn.Create<CharColumn>("mfptransname", _tableDef);
public static readonly CharColumn MFPTRANSTITLE = DatabaseColumn.Create<CharColumn>("mfptranstitle", _tableDef);
public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
  /// <summary>
  /// Five handles in definition order, matching the map action.
  /// </summary>
  public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
    MFPTRANSACTIONNUM, 
    MFPTRANSNAME, 
    MFPTRANSTITLE, 
    QUEUENUM, 
    FLAGS
  });
}

/// <summary>
/// Literal name copies, kept in step with Columns by hand.
/// </summary>
public static class ColumnNames {
  public const string MFPTRANSACTIONNUM = "mfptransactionnum";
  public const string MFPTRANSNAME = "mfptransname";
  public const string MFPTRANSTITLE = "mfptranstitle";
  public const string QUEUENUM = "queuenum";
  public const string FLAGS = "flags";
}

  /// <summary>
  /// This key's value is also held by mfpkeytypes, mfpscreen and mfpugroupxtrans rows. A changed
  /// key leaves their stored numbers unchanged.
  /// </summary>
  public long mfptransactionnum {
    get {
      return _mfptransactionnum;
    }
    set {
      setFieldIfDifferent(ref _mfptransactionnum, value, "mfptransactionnum");
    }
  }
  public string mfptransname {
    get {
      return _mfptransname;
    }
    set {
      setFieldIfDifferent(ref _mfptransname, value, "mfptransname");
    }
  }
  public string mfptranstitle {
    get {
      return _mfptranstitle;
    }
    set {
      setFieldIfDifferent(ref _mfptranstitle, value, "mfptranstitle");
    }
  }
  public long queuenum {
    get {
      return _queuenum;
    }
    set {
      setFieldIfDifferent(ref _queuenum, value, "queuenum");
    }
  }
  public long flags {
    get {
      return _flags;
    }
    set {
      setFieldIfDifferent(ref _flags, value, "flags");
    }
  }

  /// <summary>
  /// The name of this table.
  /// </summary>
  public static string TableName { 
    get {
      // Returns the cached class name, equal today to the "mfptransaction" literal below.
      if(_tableName == null) {
        _tableName = typeof(mfptransaction).Name;
      }
      return _tableName;
    }
  }
  private static string _tableName;

  protected override void InitializeColumns(DatabaseColumnBuilder builder) {
    // Binds all five fields by ref to their columns in the order of Columns.All.
    builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
    objectMapper.MapColumn(ref _mfptransactionnum, Columns.MFPTRANSACTIONNUM);
    objectMapper.MapColumn(ref _mfptransname, Columns.MFPTRANSNAME);
    objectMapper.MapColumn(ref _mfptranstitle, Columns.MFPTRANSTITLE);
    objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
    });
  }

  /// <summary>
  /// Assigns the MaxnumKey of this object if key generation is not being asynchronously handled.
  /// </summary>
  /// <param name="dataSourceName">The data source name where the data object is located.</param>
  public override void SetMaxnumKey(string dataSourceName) {

    // This is the primary key of the data object if true.
    if(mfptransactionnum == 0) {
      // Only a zero key is replaced. Generating the key before creating screens or key types lets
      // those rows copy a nonzero mfptransactionnum.
      mfptransactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFPTransactionNum);
    }
  }

  /// <summary>
  /// Determines whether or not to use non-standard key generation.
  /// </summary>
public override bool UseNonStandardKeyGeneration {
  get {
    return false;
  }
}

  internal static TableDefinition initTableDef() {
    // mfptransactionnum is primary with a nonzero MaxNumKey. Name and title are CHAR of length 50
    // and 100.
    var columns = new[] {
      new ColumnDefinition("mfptransactionnum", DataType.INT) { Property = "_mfptransactionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 361 },
      new ColumnDefinition("mfptransname", DataType.CHAR, 50) { Property = "_mfptransname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("mfptranstitle", DataType.CHAR, 100) { Property = "_mfptranstitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("queuenum", DataType.INT) { Property = "_queuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("flags", DataType.INT) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
    };

    // The only index that sets IsUnique, on the primary key alone, so two rows cannot share a
    // transaction number.
    var indexes = new[] {
      new IndexDefinition("mfptransaction1", new[] { columns[0] }, DbSpace.HS_DATA) { IsUnique = true }

    };

    return new TableDefinition("mfptransaction", columns, indexes, DbSpace.HS_DATA, typeof(mfptransaction), "dranerel");
  }

  #endregion
}
}
