/*
 * Maps one row of the mfpscreen table, which holds six fields including a text column of up to 100
 * characters. It follows the same pattern as the other table classes. A static definition is built
 * at type initialization and Columns derives its handles from it. Setters go through
 * setFieldIfDifferent, InitializeColumns registers a field-to-column delegate, and SetMaxnumKey
 * fills mfpscreennum only while it is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
[Serializable]
public sealed class mfpscreen : DataObject {

  #region Fields

  private long _mfpscreennum;
  private long _mfptransactionnum;
  private long _itemtypenum;
  /// <summary>
  /// Initialized to the shared default string, so an unmapped object never starts with null text.
  /// </summary>
  private string _mfpscreentext = Common.Default.ONBASE_DEFAULT_STRING;
  private long _sequencenum;
  private long _flags;

  [NonSerialized]
private static TableDefinition _tableDef = initTableDef();

  #endregion

  #region Constructors

  public mfpscreen() {
  }

  #endregion

  #region Table definition

  protected internal override TableDefinition GetTableDefinition() {
    return _tableDef;
  }

/// <summary>
/// Each handle is created from _tableDef by name. A name absent from initTableDef would not match
/// any defined column.
/// </summary>
public static class Columns {
public static readonly IntegerColumn MFPSCREENNUM = DatabaseColumn.Create<IntegerColumn>("mfpscreennum", _tableDef);
public static readonly IntegerColumn MFPTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("mfptransactionnum", _tableDef);
public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
public static readonly CharColumn MFPSCREENTEXT = DatabaseColumn.Create<CharColumn>("mfpscreentext", _tableDef);
public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
  /// <summary>
  /// Lists all six handles in definition order, matching the map action below.
  /// </summary>
  public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
    MFPSCREENNUM, 
    MFPTRANSACTIONNUM, 
    ITEMTYPENUM, 
    MFPSCREENTEXT, 
    SEQUENCENUM, 
    FLAGS
  });
}

/// <summary>
/// Literal copies of the column names. They are not derived from Columns, so they must be kept in
/// step by hand.
/// </summary>
public static class ColumnNames {
  public const string MFPSCREENNUM = "mfpscreennum";
  public const string MFPTRANSACTIONNUM = "mfptransactionnum";
  public const string ITEMTYPENUM = "itemtypenum";
  public const string MFPSCREENTEXT = "mfpscreentext";
  public const string SEQUENCENUM = "sequencenum";
  public const string FLAGS = "flags";
}

  /// <summary>
  /// Like every setter here, this routes through setFieldIfDifferent with the column name instead
  /// of writing the field.
  /// </summary>
  public long mfpscreennum {
    get {
      return _mfpscreennum;
    }
    set {
      setFieldIfDifferent(ref _mfpscreennum, value, "mfpscreennum");
    }
  }
  public long mfptransactionnum {
    get {
      return _mfptransactionnum;
    }
    set {
      setFieldIfDifferent(ref _mfptransactionnum, value, "mfptransactionnum");
    }
  }
  public long itemtypenum {
    get {
      return _itemtypenum;
    }
    set {
      setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
    }
  }
  public string mfpscreentext {
    get {
      return _mfpscreentext;
    }
    set {
      setFieldIfDifferent(ref _mfpscreentext, value, "mfpscreentext");
    }
  }
  public long sequencenum {
    get {
      return _sequencenum;
    }
    set {
      setFieldIfDifferent(ref _sequencenum, value, "sequencenum");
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
      // Lazily cached class name. It equals the "mfpscreen" literal in initTableDef only while the
      // class keeps that name.
      if(_tableName == null) {
        _tableName = typeof(mfpscreen).Name;
      }
      return _tableName;
    }
  }
  private static string _tableName;

  protected override void InitializeColumns(DatabaseColumnBuilder builder) {
    // The delegate binds fields by ref, so the mapper reads and writes this instance's fields
    // directly. A new column needs a line here as well as a field, property and definition.
    builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
    objectMapper.MapColumn(ref _mfpscreennum, Columns.MFPSCREENNUM);
    objectMapper.MapColumn(ref _mfptransactionnum, Columns.MFPTRANSACTIONNUM);
    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
    objectMapper.MapColumn(ref _mfpscreentext, Columns.MFPSCREENTEXT);
    objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
    });
  }

  /// <summary>
  /// Assigns the MaxnumKey of this object if key generation is not being asynchronously handled.
  /// </summary>
  /// <param name="dataSourceName">The data source name where the data object is located.</param>
  public override void SetMaxnumKey(string dataSourceName) {

    // This is the primary key of the data object if true.
    if(mfpscreennum == 0) {
      // Generates a key only when mfpscreennum is 0. For example, a freshly constructed screen
      // gets a new key, and a loaded one keeps its stored value.
      mfpscreennum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFPScreenNum);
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
    // mfpscreennum is the sole primary key and the only column with a nonzero MaxNumKey. The text
    // column is CHAR with length 100, and each Property string names its backing field.
    var columns = new[] {
      new ColumnDefinition("mfpscreennum", DataType.INT) { Property = "_mfpscreennum", IsPrimary = true, IsIdentity = false, MaxNumKey = 362 },
      new ColumnDefinition("mfptransactionnum", DataType.INT) { Property = "_mfptransactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("itemtypenum", DataType.INT) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("mfpscreentext", DataType.CHAR, 100) { Property = "_mfpscreentext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("sequencenum", DataType.INT) { Property = "_sequencenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("flags", DataType.INT) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
    };

    // Orders the index by mfptransactionnum and then mfpscreennum, so the screens of one
    // transaction sit together.
    var indexes = new[] {
      new IndexDefinition("mfpscreen1", new[] { columns[1], columns[0] }, DbSpace.HS_DATA)

    };

    return new TableDefinition("mfpscreen", columns, indexes, DbSpace.HS_DATA, typeof(mfpscreen), "dranerel");
  }

  #endregion
}
}
