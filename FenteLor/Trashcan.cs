/*
 * Maps one row of the trashcan table onto a DataObject. A single static table definition is built
 * by initTableDef when the type first initializes, every column object in Columns is created
 * against it, and InitializeColumns binds each private field by reference to its column. Public
 * setters route writes through setFieldIfDifferent with the column name. No key is ever generated
 * here: itemnum has MaxNumKey 0 and SetMaxnumKey is empty, so a caller must set itemnum before the
 * row is written.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
/// <summary>
/// Maps one row of the trashcan table, one per deleted item, with the names of item, user and item
/// type kept next to their numbers.
/// </summary>
[Serializable()]
public sealed class trashcan : DataObject {
  /// <summary>
  /// Stays null until TableName is first read, then holds the cached class name.
  /// </summary>
  static string _tableName = null;
  [NonSerialized]
  private static TableDefinition _tableDef = initTableDef();

  protected internal override TableDefinition GetTableDefinition() {
    // Every instance returns the same definition object, so it must never be altered for one row.
    return _tableDef;
  }

  /// <summary>
  /// Primary key column, filled only by the caller, since nothing in this class assigns it.
  /// </summary>
  private long             _itemnum;
  public long itemnum {
    get { return _itemnum; }
    // Each setter passes its column name, so the write is recorded against that column; assigning
    // the field directly skips that step.
    set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
  }

  /// <summary>
  /// Starts at the shared default string; the column is 255 characters wide.
  /// </summary>
  private string             _itemname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  public string itemname {
    get { return _itemname; }
    set { setFieldIfDifferent(ref _itemname, value, "itemname"); }
  }

  private long             _usernum;
  public long usernum {
    get { return _usernum; }
    set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
  }

  /// <summary>
  /// username and itemtypename start at the shared default string; their columns hold at most 75
  /// and 66 characters.
  /// </summary>
  private string             _username = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  public string username {
    get { return _username; }
    set { setFieldIfDifferent(ref _username, value, "username"); }
  }

  private long             _itemtypenum;
  public long itemtypenum {
    get { return _itemtypenum; }
    set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
  }

  private string             _itemtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  public string itemtypename {
    get { return _itemtypename; }
    set { setFieldIfDifferent(ref _itemtypename, value, "itemtypename"); }
  }

  /// <summary>
  /// Starts at the shared default date rather than the DateTime default.
  /// </summary>
  private DateTime         _datedeleted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
  public DateTime datedeleted {
    get { return _datedeleted; }
    set { setFieldIfDifferent(ref _datedeleted, value, "datedeleted"); }
  }

  /// <summary>
  /// Batchnum is the only column that appears in none of the indexes.
  /// </summary>
  private long             _batchnum;
  public long batchnum {
    get { return _batchnum; }
    set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
  }
  public static string TableName {
    get {
      // Two threads racing here both store the same string, so the outcome does not depend on
      // which one wins.
      if(_tableName == null) {
        // The class name matches the table name "trashcan" given in initTableDef; renaming the
        // class would split the two.
        _tableName = typeof(FenteLor.trashcan).Name;
      }
      return _tableName;
    }
  }
  public static class Columns {
    /// <summary>
    /// Reading any field here runs trashcan's static initializer first, so _tableDef is ready
    /// before this column is created.
    /// </summary>
    public static readonly IntegerColumn ITEMNUM =
        DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
    public static readonly CharColumn ITEMNAME =
        DatabaseColumn.Create<CharColumn>("itemname", _tableDef);
    public static readonly IntegerColumn USERNUM =
        DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
    public static readonly CharColumn USERNAME =
        DatabaseColumn.Create<CharColumn>("username", _tableDef);
    public static readonly IntegerColumn ITEMTYPENUM =
        DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
    public static readonly CharColumn ITEMTYPENAME =
        DatabaseColumn.Create<CharColumn>("itemtypename", _tableDef);
    public static readonly DateTimeColumn DATEDELETED =
        DatabaseColumn.Create<DateTimeColumn>("datedeleted", _tableDef);
    public static readonly IntegerColumn BATCHNUM =
        DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
    /// <summary>
    /// Lists columns in definition order; a new column left out of this list is also left out of
    /// queries built from All.
    /// </summary>
    public static readonly AllColumns All =
        DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, ITEMNAME, USERNUM, USERNAME, ITEMTYPENUM, ITEMTYPENAME, DATEDELETED, BATCHNUM });
  }

  /// <summary>
  /// Compile-time copies of the column names, for places such as attribute arguments or switch
  /// labels where the column objects cannot go.
  /// </summary>
  public static class ColumnNames {
    public const string ITEMNUM = "itemnum";
    public const string ITEMNAME = "itemname";
    public const string USERNUM = "usernum";
    public const string USERNAME = "username";
    public const string ITEMTYPENUM = "itemtypenum";
    public const string ITEMTYPENAME = "itemtypename";
    public const string DATEDELETED = "datedeleted";
    public const string BATCHNUM = "batchnum";
  }

  /// <summary>
  /// Leaves every field at its initial value: 0 for the numbers and the shared defaults for text
  /// and date.
  /// </summary>
  public trashcan() {}

protected override void InitializeColumns(DatabaseColumnBuilder builder) {
    // The mapper reads and writes the fields through these references, bypassing the
    // change-tracked setters.
    builder.SetMapAction(objectMapper => {
      objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
      objectMapper.MapColumn(ref _itemname, Columns.ITEMNAME);
      objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
      objectMapper.MapColumn(ref _username, Columns.USERNAME);
      objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
      objectMapper.MapColumn(ref _itemtypename, Columns.ITEMTYPENAME);
      objectMapper.MapColumn(ref _datedeleted, Columns.DATEDELETED);
      objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
    });
  }

  /// <summary>
  /// Empty because itemnum has MaxNumKey 0, so no counter is drawn from and the caller supplies
  /// itemnum.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName) {
    
  }

  /// <summary>
  /// False keeps the standard key path, which for this table draws no key at all.
  /// </summary>
  public override bool UseNonStandardKeyGeneration { get { return false; } }

  internal static TableDefinition initTableDef() {
    // Index column lists below use positions in this array: 0 itemnum, 1 itemname, 2 usernum, 3
    // username, 5 itemtypename, 6 datedeleted.
    ColumnDefinition[] columns = new ColumnDefinition[] {
          new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("itemname", DataType.Char, 255) { Property = "_itemname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("username", DataType.Char, 75) { Property = "_username", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("itemtypename", DataType.Char, 66) { Property = "_itemtypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("datedeleted", DataType.DateTime) { Property = "_datedeleted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };
    // In six of the seven indexes datedeleted follows a lookup column or leads; trashcan7 indexes
    // itemnum alone, and none of them sets IsUnique.
    TableDefinition ret = new TableDefinition(
        "trashcan",
        columns,
        new IndexDefinition[] { 
          new IndexDefinition("trashcan1", new ColumnDefinition[] {columns[2], columns[6]}, DbSpace.DfDefault),
          new IndexDefinition("trashcan2", new ColumnDefinition[] {columns[2], columns[1], columns[6]}, DbSpace.DfDefault),
          new IndexDefinition("trashcan3", new ColumnDefinition[] {columns[3], columns[6]}, DbSpace.DfDefault),
          new IndexDefinition("trashcan4", new ColumnDefinition[] {columns[5], columns[6]}, DbSpace.DfDefault),
          new IndexDefinition("trashcan5", new ColumnDefinition[] {columns[1], columns[6]}, DbSpace.DfDefault),
          new IndexDefinition("trashcan6", new ColumnDefinition[] {columns[6], columns[0]}, DbSpace.DfDefault),
          new IndexDefinition("trashcan7", new ColumnDefinition[] {columns[0]}, DbSpace.DfDefault)
        },
        DbSpace.DfDefault,
        typeof(FenteLor.trashcan),
        "dranerel");
    // The last argument, "dranerel", is the owner for the whole table, as in the other table
    // definitions.
    return ret;
  }
}

}
