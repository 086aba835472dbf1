/*
 * Maps one row of the mfpkeytypes table to an object with six fields. The static table definition
 * is built once by initTableDef when the type initializes. The nested Columns class builds its
 * typed column handles from that same definition. Each property setter passes its change and
 * column name to setFieldIfDifferent. InitializeColumns registers a delegate that binds every
 * private field to its column, and SetMaxnumKey generates the primary key only while it is still
 * zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
[Serializable]
public sealed class mfpkeytypes : DataObject {

  #region Fields

  private long _mfpkeytypesnum;
  private long _mfptransactionnum;
  /// <summary>
  /// Starts at the shared default string rather than null, so a new object holds that value until
  /// it is set or mapped from a row.
  /// </summary>
  private string _mfpkeywordalias = Common.Default.ONBASE_DEFAULT_STRING;
  private long _keytypenum;
  private long _sequencenum;
  private long _mfpinputtype;

  [NonSerialized]
private static TableDefinition _tableDef = initTableDef();

  #endregion

  #region Constructors

  public mfpkeytypes() {
  }

  #endregion

  #region Table definition

  protected internal override TableDefinition GetTableDefinition() {
    return _tableDef;
  }

/// <summary>
/// Typed handles created against _tableDef by column name. Each name must match a column in
/// initTableDef for the handle to refer to a defined column.
/// </summary>
public static class Columns {
public static readonly IntegerColumn MFPKEYTYPESNUM = DatabaseColumn.Create<IntegerColumn>("mfpkeytypesnum", _tableDef);
public static readonly IntegerColumn MFPTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("mfptransactionnum", _tableDef);
public static readonly CharColumn MFPKEYWORDALIAS = DatabaseColumn.Create<CharColumn>("mfpkeywordalias", _tableDef);
public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef);
public static readonly IntegerColumn MFPINPUTTYPE = DatabaseColumn.Create<IntegerColumn>("mfpinputtype", _tableDef);
  /// <summary>
  /// Keeps the same column order as the fields, the map action and initTableDef. Adding a column
  /// means extending all of these together.
  /// </summary>
  public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
    MFPKEYTYPESNUM, 
    MFPTRANSACTIONNUM, 
    MFPKEYWORDALIAS, 
    KEYTYPENUM, 
    SEQUENCENUM, 
    MFPINPUTTYPE
  });
}

/// <summary>
/// Plain string constants that repeat the literals in Columns and initTableDef. They are separate
/// copies, so a rename must touch each one.
/// </summary>
public static class ColumnNames {
  public const string MFPKEYTYPESNUM = "mfpkeytypesnum";
  public const string MFPTRANSACTIONNUM = "mfptransactionnum";
  public const string MFPKEYWORDALIAS = "mfpkeywordalias";
  public const string KEYTYPENUM = "keytypenum";
  public const string SEQUENCENUM = "sequencenum";
  public const string MFPINPUTTYPE = "mfpinputtype";
}

  /// <summary>
  /// Setters never assign the backing field directly. They hand it by ref to setFieldIfDifferent
  /// with the column name, so any new property should follow the same pattern.
  /// </summary>
  public long mfpkeytypesnum {
    get {
      return _mfpkeytypesnum;
    }
    set {
      setFieldIfDifferent(ref _mfpkeytypesnum, value, "mfpkeytypesnum");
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
  public string mfpkeywordalias {
    get {
      return _mfpkeywordalias;
    }
    set {
      setFieldIfDifferent(ref _mfpkeywordalias, value, "mfpkeywordalias");
    }
  }
  public long keytypenum {
    get {
      return _keytypenum;
    }
    set {
      setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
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
  public long mfpinputtype {
    get {
      return _mfpinputtype;
    }
    set {
      setFieldIfDifferent(ref _mfpinputtype, value, "mfpinputtype");
    }
  }

  /// <summary>
  /// The name of this table.
  /// </summary>
  public static string TableName { 
    get {
      // Cached on first read from the class name, which today equals the "mfpkeytypes" literal in
      // initTableDef. Renaming the class would change this value but not the definition's table
      // name.
      if(_tableName == null) {
        _tableName = typeof(mfpkeytypes).Name;
      }
      return _tableName;
    }
  }
  private static string _tableName;

  protected override void InitializeColumns(DatabaseColumnBuilder builder) {
    // Only registers the mapping delegate with the builder here. The delegate captures this
    // instance and binds each private field by ref to its column handle, in the same order as
    // Columns.All.
    builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
    objectMapper.MapColumn(ref _mfpkeytypesnum, Columns.MFPKEYTYPESNUM);
    objectMapper.MapColumn(ref _mfptransactionnum, Columns.MFPTRANSACTIONNUM);
    objectMapper.MapColumn(ref _mfpkeywordalias, Columns.MFPKEYWORDALIAS);
    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
    objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
    objectMapper.MapColumn(ref _mfpinputtype, Columns.MFPINPUTTYPE);
    });
  }

  /// <summary>
  /// Assigns the MaxnumKey of this object if key generation is not being asynchronously handled.
  /// </summary>
  /// <param name="dataSourceName">The data source name where the data object is located.</param>
  public override void SetMaxnumKey(string dataSourceName) {

    // This is the primary key of the data object if true.
    if(mfpkeytypesnum == 0) {
      // Zero marks an unassigned key. A new object has 0 and gets a generated key, while an object
      // already holding 42 keeps it. A second call does nothing once the key is nonzero.
      mfpkeytypesnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFPKeyTypesNum);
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

  /// <summary>
  /// Each Property string names the private field backing the column, so renaming a field requires
  /// updating its string here. Only mfpkeytypesnum is primary, and only it carries a nonzero
  /// MaxNumKey.
  /// </summary>
  internal static TableDefinition initTableDef() {
    var columns = new[] {
      new ColumnDefinition("mfpkeytypesnum", DataType.INT) { Property = "_mfpkeytypesnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 363 },
      new ColumnDefinition("mfptransactionnum", DataType.INT) { Property = "_mfptransactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("mfpkeywordalias", DataType.CHAR, 16) { Property = "_mfpkeywordalias", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("keytypenum", DataType.INT) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("sequencenum", DataType.INT) { Property = "_sequencenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("mfpinputtype", DataType.INT) { Property = "_mfpinputtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
    };

    // Indexes mfptransactionnum first and the primary key second (columns[1], then columns[0]), so
    // rows are grouped by transaction.
    var indexes = new[] {
      new IndexDefinition("mfpkeytypes1", new[] { columns[1], columns[0] }, DbSpace.HS_DATA)

    };

    // The table name is a literal here, independent of TableName. Passing typeof(mfpkeytypes)
    // links the definition back to this class.
    return new TableDefinition("mfpkeytypes", columns, indexes, DbSpace.HS_DATA, typeof(mfpkeytypes), "dranerel");
  }

  #endregion
}
}
