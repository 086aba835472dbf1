/*
 * Maps rows of the itemtypewl table, each pairing an item type number with a file extension and a
 * flags value, onto a DataObject. A static table definition is built once when the type is
 * initialized, and the Columns objects are created from it, so initTableDef must define every
 * column that Columns names. InitializeColumns binds each private field to its column by
 * reference, and the property setters pass changes through setFieldIfDifferent. No column is
 * primary and the only index is non-unique, so one item type can have many rows.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Contains information about an item type that supports extensions
  /// that are defined for white list comparison for imports (Desktop Integration).
  /// </summary>
  [Serializable]
  public sealed class itemtypewl : DataObject
  {
    /// <summary>
    /// Shared by every instance and excluded from serialization; built by initTableDef during type
    /// initialization, before any Columns field reads it.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region "Public Properties"
    /// <summary>
    /// ItemTypeNumber
    /// </summary>
    public long itemtypenum
    {
      get { return _itemtypenum; }
      set
      {
        // The name string passed here must match the column name used in initTableDef and
        // ColumnNames.
        setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
      }
    }

    /// <summary>
    /// Extension without the "." including.
    /// (ex ".jpg")
    /// </summary>
    public string extension
    {
      get { return _extension; }
      set
      {
        setFieldIfDifferent(ref _extension, value, "extension");
      }
    }

    /// <summary>
    /// Flags specify from where item type was derived
    /// Value = 1, it came from DIP validTypes
    /// Value = 2, it came from DI.ini
    /// Value = 4, it came from OnBase Configuration ItemType Whitelist
    /// </summary>
    public long flags
    {
      get { return _flags; }
      set
      {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    #endregion

    #region "Public definitions"
    public static class Columns
    {
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly CharColumn EXTENSION = DatabaseColumn.Create<CharColumn>("extension", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// All lists the three columns in the same order as initTableDef defines them.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, EXTENSION, FLAGS });
    }

    public static class ColumnNames
    {
      public const string ITEMTYPENUM = "itemtypenum";
      public const string EXTENSION = "extension";
      public const string FLAGS = "flags";
    }

    #endregion

    #region "Public Members"
    private long _itemtypenum = 0;
    private string _extension = Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags = 0;
    #endregion

    #region "Internal Stuff"
    /// <summary>
    /// Each MapColumn call pairs a field with a Columns entry; a new column needs a matching entry
    /// here, in Columns, in ColumnNames and in initTableDef.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemtypenum, itemtypewl.Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _extension, itemtypewl.Columns.EXTENSION);
        objectMapper.MapColumn(ref _flags, itemtypewl.Columns.FLAGS);
      });
    }
    /// <summary>
    /// Left empty because no column in initTableDef sets a MaxNumKey.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      //Nothing to do here...no max num keys!
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    private static string _tableName = null;
    public static string TableName
    {
      get
      {
        // The type name equals the "itemtypewl" string passed to TableDefinition, so both refer to
        // the same table as long as the class keeps its name.
        if (_tableName == null) _tableName = typeof(itemtypewl).Name;
        return _tableName;
      }
    }

    internal static TableDefinition initTableDef()
    {
      // The extension column holds at most 20 characters; no column is marked primary or identity.
      ColumnDefinition[] colDefs =
          new ColumnDefinition[]{
                new ColumnDefinition("itemtypenum", DataType.Long){ Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("extension", DataType.Character, 20){ Property = "_extension", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("flags", DataType.Long){ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
      // The index covers itemtypenum alone and is non-unique, so a lookup by item type can return
      // several extension rows.
      IndexDefinition[] indDefs =
          new IndexDefinition[]{
                new IndexDefinition("itemtypewl1", new ColumnDefinition[]{ colDefs[0] }, DbSpace.Index)
              { IsUnique = false } };
      return new TableDefinition("itemtypewl", colDefs, indDefs, DbSpace.Table, typeof(itemtypewl), "dranerel");
    }

    public itemtypewl()
    {
      //Nothing to do here...but need default constructor!
    }
    #endregion
  }
}
