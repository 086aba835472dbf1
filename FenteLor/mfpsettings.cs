/*
 * Maps a row of the mfpsettings table, which has four columns: three strings and a flags integer.
 * Unlike the keyed tables, its definition has no primary key and no indexes, and SetMaxnumKey does
 * nothing. Any identity for a row therefore comes from outside this class. The other parts work as
 * in the sibling classes: a static definition, typed Columns handles derived from it, setters
 * through setFieldIfDifferent and a field-binding map delegate.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
[Serializable]
public sealed class mfpsettings : DataObject {

  #region Fields

  /// <summary>
  /// All three string fields start at the shared default string instead of null.
  /// </summary>
  private string _mfpftpusername = Common.Default.ONBASE_DEFAULT_STRING;
  private string _mfpftppasswd = Common.Default.ONBASE_DEFAULT_STRING;
  private string _ftpurl = Common.Default.ONBASE_DEFAULT_STRING;
  private long _flags;

  [NonSerialized]
private static TableDefinition _tableDef = initTableDef();

  #endregion

  #region Constructors

  public mfpsettings() {
  }

  #endregion

  #region Table definition

  protected internal override TableDefinition GetTableDefinition() {
    return _tableDef;
  }

/// <summary>
/// Four handles built by name against _tableDef, one per column in initTableDef.
/// </summary>
public static class Columns {
public static readonly CharColumn MFPFTPUSERNAME = DatabaseColumn.Create<CharColumn>("mfpftpusername", _tableDef);
public static readonly CharColumn MFPFTPPASSWD = DatabaseColumn.Create<CharColumn>("mfpftppasswd", _tableDef);
public static readonly CharColumn FTPURL = DatabaseColumn.Create<CharColumn>("ftpurl", _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
  /// <summary>
  /// Same order as the fields and the map action.
  /// </summary>
  public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
    MFPFTPUSERNAME, 
    MFPFTPPASSWD, 
    FTPURL, 
    FLAGS
  });
}

/// <summary>
/// Hand-kept literals matching Columns and initTableDef.
/// </summary>
public static class ColumnNames {
  public const string MFPFTPUSERNAME = "mfpftpusername";
  public const string MFPFTPPASSWD = "mfpftppasswd";
  public const string FTPURL = "ftpurl";
  public const string FLAGS = "flags";
}

  /// <summary>
  /// Changes go through setFieldIfDifferent along with the column name.
  /// </summary>
  public string mfpftpusername {
    get {
      return _mfpftpusername;
    }
    set {
      setFieldIfDifferent(ref _mfpftpusername, value, "mfpftpusername");
    }
  }
  public string mfpftppasswd {
    get {
      return _mfpftppasswd;
    }
    set {
      setFieldIfDifferent(ref _mfpftppasswd, value, "mfpftppasswd");
    }
  }
  public string ftpurl {
    get {
      return _ftpurl;
    }
    set {
      setFieldIfDifferent(ref _ftpurl, value, "ftpurl");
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
      // Caches the class name, which matches the "mfpsettings" literal in initTableDef.
      if(_tableName == null) {
        _tableName = typeof(mfpsettings).Name;
      }
      return _tableName;
    }
  }
  private static string _tableName;

  protected override void InitializeColumns(DatabaseColumnBuilder builder) {
    // Registers a delegate that binds each of the four private fields by ref to its column.
    builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
    objectMapper.MapColumn(ref _mfpftpusername, Columns.MFPFTPUSERNAME);
    objectMapper.MapColumn(ref _mfpftppasswd, Columns.MFPFTPPASSWD);
    objectMapper.MapColumn(ref _ftpurl, Columns.FTPURL);
    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
    });
  }

  /// <summary>
  /// Assigns the MaxnumKey of this object if key generation is not being asynchronously handled.
  /// </summary>
  /// <param name="dataSourceName">The data source name where the data object is located.</param>
  public override void SetMaxnumKey(string dataSourceName) {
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
  /// No column is marked primary and every MaxNumKey is 0. That is consistent with the empty
  /// SetMaxnumKey, since no key is ever generated. String lengths are 50, 100 and 255.
  /// </summary>
  internal static TableDefinition initTableDef() {
    var columns = new[] {
      new ColumnDefinition("mfpftpusername", DataType.CHAR, 50) { Property = "_mfpftpusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("mfpftppasswd", DataType.CHAR, 100) { Property = "_mfpftppasswd", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("ftpurl", DataType.CHAR, 255) { Property = "_ftpurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("flags", DataType.INT) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
    };

    // Empty index list, so the table definition declares no index at all.
    var indexes = new IndexDefinition[] {

    };

    return new TableDefinition("mfpsettings", columns, indexes, DbSpace.HS_DATA, typeof(mfpsettings), "dranerel");
  }

  #endregion
}
}
