/*
 * Maps a row of mfpugroupxtrans, a two-column table pairing a usergroupnum with an
 * mfptransactionnum. Both columns are marked primary, so together they form the key. SetMaxnumKey
 * is empty, so callers must set both numbers themselves. As in the sibling classes, the static
 * definition feeds the Columns handles, and setters route through setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
[Serializable]
public sealed class mfpugroupxtrans : DataObject {

  #region Fields

  private long _usergroupnum;
  private long _mfptransactionnum;

  [NonSerialized]
private static TableDefinition _tableDef = initTableDef();

  #endregion

  #region Constructors

  public mfpugroupxtrans() {
  }

  #endregion

  #region Table definition

  protected internal override TableDefinition GetTableDefinition() {
    return _tableDef;
  }

/// <summary>
/// Two handles built from _tableDef, one per primary-key column.
/// </summary>
public static class Columns {
public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
public static readonly IntegerColumn MFPTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("mfptransactionnum", _tableDef);
  public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
    USERGROUPNUM, 
    MFPTRANSACTIONNUM
  });
}

/// <summary>
/// Literal copies of the two column names.
/// </summary>
public static class ColumnNames {
  public const string USERGROUPNUM = "usergroupnum";
  public const string MFPTRANSACTIONNUM = "mfptransactionnum";
}

  /// <summary>
  /// No key is generated for this class. The caller sets this value and mfptransactionnum before
  /// saving.
  /// </summary>
  public long usergroupnum {
    get {
      return _usergroupnum;
    }
    set {
      setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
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

  /// <summary>
  /// The name of this table.
  /// </summary>
  public static string TableName { 
    get {
      // Caches the class name, which matches the "mfpugroupxtrans" literal below.
      if(_tableName == null) {
        _tableName = typeof(mfpugroupxtrans).Name;
      }
      return _tableName;
    }
  }
  private static string _tableName;

  protected override void InitializeColumns(DatabaseColumnBuilder builder) {
    // Binds both key fields by ref to their columns.
    builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
    objectMapper.MapColumn(ref _mfptransactionnum, Columns.MFPTRANSACTIONNUM);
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

  internal static TableDefinition initTableDef() {
    // Both columns are primary with MaxNumKey 0, so neither is ever generated. A row is identified
    // only by its pair of values.
    var columns = new[] {
      new ColumnDefinition("usergroupnum", DataType.INT) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition("mfptransactionnum", DataType.INT) { Property = "_mfptransactionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
    };

    // Ordered usergroupnum first, then mfptransactionnum, so lookups by user group lead the index.
    var indexes = new[] {
      new IndexDefinition("mfpugroupxtrans1", new[] { columns[0], columns[1] }, DbSpace.HS_DATA)

    };

    return new TableDefinition("mfpugroupxtrans", columns, indexes, DbSpace.HS_DATA, typeof(mfpugroupxtrans), "dranerel");
  }

  #endregion
}
}
