/*
 * Maps rows of the translatedlocale table onto objects with three fields: lcid, localename and
 * flags. It follows the same pattern as the other table classes: one static TableDefinition feeds
 * the typed Columns handles and GetTableDefinition, setters go through setFieldIfDifferent, and
 * InitializeColumns binds fields directly for the mapper. Unlike key-generating tables, it creates
 * no key and marks no column primary.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
[Serializable()]
public sealed class translatedlocale : DataObject {
  static string _tableName = null;
  /// <summary>
  /// Must be set before Columns is first used, because the Columns fields are built from it.
  /// </summary>
  [NonSerialized]
  private static TableDefinition _tableDef = initTableDef();

  protected internal override TableDefinition GetTableDefinition() {
    return _tableDef;
  }

  private long             _lcid;
  public long lcid {
    get { return _lcid; }
    set { setFieldIfDifferent(ref _lcid, value, "lcid"); }
  }

  /// <summary>
  /// Starts at the shared default string rather than null.
  /// </summary>
  private string             _localename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  public string localename {
    get { return _localename; }
    set { setFieldIfDifferent(ref _localename, value, "localename"); }
  }

  private long             _flags;
  public long flags {
    get { return _flags; }
    set { setFieldIfDifferent(ref _flags, value, "flags"); }
  }
  /// <summary>
  /// The value is computed once from the class name and cached. It matches the "translatedlocale"
  /// string given to TableDefinition.
  /// </summary>
  public static string TableName {
    get {
      if(_tableName == null) {
        _tableName = typeof(FenteLor.translatedlocale).Name;
      }
      return _tableName;
    }
  }
  public static class Columns {
    public static readonly IntegerColumn LCID =
        DatabaseColumn.Create<IntegerColumn>("lcid", _tableDef);
    public static readonly CharColumn LOCALENAME =
        DatabaseColumn.Create<CharColumn>("localename", _tableDef);
    public static readonly IntegerColumn FLAGS =
        DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    /// <summary>
    /// Holds the three columns in their definition order.
    /// </summary>
    public static readonly AllColumns All =
        DatabaseColumn.Create(new DatabaseColumn[] { LCID, LOCALENAME, FLAGS });
  }

  public static class ColumnNames {
    public const string LCID = "lcid";
    public const string LOCALENAME = "localename";
    public const string FLAGS = "flags";
  }

  public translatedlocale() {}

protected override void InitializeColumns(DatabaseColumnBuilder builder) {
    // The mapper writes fields by ref, bypassing the property setters.
    builder.SetMapAction(objectMapper => {
      objectMapper.MapColumn(ref _lcid, Columns.LCID);
      objectMapper.MapColumn(ref _localename, Columns.LOCALENAME);
      objectMapper.MapColumn(ref _flags, Columns.FLAGS);
    });
  }

  /// <summary>
  /// Does nothing, so lcid is never filled in here; a caller must set it before saving.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName) {
    
  }

  public override bool UseNonStandardKeyGeneration { get { return false; } }

  internal static TableDefinition initTableDef() {
    ColumnDefinition[] columns = new ColumnDefinition[] {
          new ColumnDefinition("lcid", DataType.Integer) { Property = "_lcid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("localename", DataType.Char, 100) { Property = "_localename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };
    // Uniqueness of lcid comes only from the "translatedlocale1" index on columns[0]. Both the
    // index and the table are placed in the Secget space.
    return new TableDefinition(
        "translatedlocale",
        columns,
        new IndexDefinition[] { 
          new IndexDefinition("translatedlocale1", new ColumnDefinition[] {columns[0]}, DbSpace.Secget) { IsUnique = true }
        },
        DbSpace.Secget,
        typeof(FenteLor.translatedlocale),
        "dranerel");
  }
}

}
