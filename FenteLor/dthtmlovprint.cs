/*
 * Maps one row of the dthtmlovprint table onto a DataObject: eight integer fields and one string
 * field, each exposed as a property and bound to its typed column in InitializeColumns.
 * initTableDef builds the schema once into the static _tableDef. GetTableDefinition returns that
 * schema, and the nested Columns class reads it to create its column objects. The primary key
 * spans itemtypenum, itrevnum and the string htmltagname. SetMaxnumKey generates nothing, so all
 * three key parts come from the caller.
 */
using Meldanix.Data;
using FenteLor.Common;
using FenteLor;
using System;

namespace FenteLor
{
  /// <summary>
  /// Type representing the dthtmlovprint table
  /// </summary>
  [Serializable]
  public sealed class dthtmlovprint : DataObject
  {
    /// <summary>
    /// First part of the primary key and of the index dthtmlovprint1.
    /// </summary>
    private long _itemtypenum;
    private long _itrevnum;
    /// <summary>
    /// Not part of the key or the index, although it sits between key columns in definition order.
    /// </summary>
    private long _htmloverlaynum;
    /// <summary>
    /// Held as a long and stored in an Integer column, like the other three edge values.
    /// </summary>
    private long _htmlleftinches;
    private long _htmltopinches;
    private long _htmlrightinches;
    private long _htmlbottominches;
    private long _fontnum;
    private static string _tableName;

    /// <summary>
    /// Built during static initialization; Columns reads it, so initTableDef must not reference
    /// Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public dthtmlovprint()
    {
    }

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Data Properties

    public long itemtypenum
    {
      get { return _itemtypenum; }
      set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
    }

    public long itrevnum
    {
      get { return _itrevnum; }
      set { setFieldIfDifferent(ref _itrevnum, value, "itrevnum"); }
    }

    public long htmloverlaynum
    {
      get { return _htmloverlaynum; }
      set { setFieldIfDifferent(ref _htmloverlaynum, value, "htmloverlaynum"); }
    }

    /// <summary>
    /// The only string column and the third part of the primary key. It is backed by a field at the
    /// end of the class that starts as the shared default string. The column holds at most 100
    /// characters.
    /// </summary>
    public string htmltagname
    {
      get { return _htmltagname; }
      set { setFieldIfDifferent(ref _htmltagname, value, "htmltagname"); }
    }

    public long htmlleftinches
    {
      get { return _htmlleftinches; }
      set { setFieldIfDifferent(ref _htmlleftinches, value, "htmlleftinches"); }
    }

    public long htmltopinches
    {
      get { return _htmltopinches; }
      set { setFieldIfDifferent(ref _htmltopinches, value, "htmltopinches"); }
    }

    public long htmlrightinches
    {
      get { return _htmlrightinches; }
      set { setFieldIfDifferent(ref _htmlrightinches, value, "htmlrightinches"); }
    }

    public long htmlbottominches
    {
      get { return _htmlbottominches; }
      set { setFieldIfDifferent(ref _htmlbottominches, value, "htmlbottominches"); }
    }

    public long fontnum
    {
      get { return _fontnum; }
      set { setFieldIfDifferent(ref _fontnum, value, "fontnum"); }
    }

    #endregion

    #region Static Properties

    public static string TableName
    {
      get
			{
				// Lazily caches the type name, which matches the table name dthtmlovprint.
				if (_tableName == null)
					_tableName = typeof(dthtmlovprint).Name;
				return _tableName;
			}
    }
    #endregion

    #region Mapping and Keys

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Binds the nine fields by reference in definition order, with htmltagname fourth as in the
      // column array.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
        objectMapper.MapColumn(ref _htmloverlaynum, Columns.HTMLOVERLAYNUM);
        objectMapper.MapColumn(ref _htmltagname, Columns.HTMLTAGNAME);
        objectMapper.MapColumn(ref _htmlleftinches, Columns.HTMLLEFTINCHES);
        objectMapper.MapColumn(ref _htmltopinches, Columns.HTMLTOPINCHES);
        objectMapper.MapColumn(ref _htmlrightinches, Columns.HTMLRIGHTINCHES);
        objectMapper.MapColumn(ref _htmlbottominches, Columns.HTMLBOTTOMINCHES);
        objectMapper.MapColumn(ref _fontnum, Columns.FONTNUM);
      });
    }

    /// <summary>
    /// Empty, so the three key parts keep the values already assigned; a new row whose htmltagname
    /// was never set keeps the default string as that key part.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    internal static TableDefinition initTableDef()
    {
      // Positions matter. The index below picks entries 0 and 1. htmltagname at position 3 is
      // marked primary, while position 2 is not.
      ColumnDefinition[] columns = new ColumnDefinition[]
      {
        new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("itrevnum", DataType.Integer) { Property = "_itrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("htmloverlaynum", DataType.Integer) { Property = "_htmloverlaynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("htmltagname", DataType.Char, 100L) { Property = "_htmltagname", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("htmlleftinches", DataType.Integer) { Property = "_htmlleftinches", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("htmltopinches", DataType.Integer) { Property = "_htmltopinches", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("htmlrightinches", DataType.Integer) { Property = "_htmlrightinches", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("htmlbottominches", DataType.Integer) { Property = "_htmlbottominches", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("fontnum", DataType.Integer) { Property = "_fontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // The index covers only itemtypenum and itrevnum, the first two of the three primary key
      // columns, and IsUnique is not set here.
      IndexDefinition[] indexes = new IndexDefinition[]
      {
        new IndexDefinition("dthtmlovprint1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Default)
      };

      return new TableDefinition("dthtmlovprint", columns, indexes, DbSpace.Default, typeof(dthtmlovprint), "dranerel");
    }
    #endregion

    #region Static Columns Class

    public static class Columns
    {
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
      public static readonly IntegerColumn HTMLOVERLAYNUM = DatabaseColumn.Create<IntegerColumn>("htmloverlaynum", _tableDef);
      public static readonly CharColumn HTMLTAGNAME = DatabaseColumn.Create<CharColumn>("htmltagname", _tableDef);
      public static readonly IntegerColumn HTMLLEFTINCHES = DatabaseColumn.Create<IntegerColumn>("htmlleftinches", _tableDef);
      public static readonly IntegerColumn HTMLTOPINCHES = DatabaseColumn.Create<IntegerColumn>("htmltopinches", _tableDef);
      public static readonly IntegerColumn HTMLRIGHTINCHES = DatabaseColumn.Create<IntegerColumn>("htmlrightinches", _tableDef);
      public static readonly IntegerColumn HTMLBOTTOMINCHES = DatabaseColumn.Create<IntegerColumn>("htmlbottominches", _tableDef);
      public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);

      /// <summary>
      /// All lists the nine columns in definition order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
      {
        ITEMTYPENUM,
        ITREVNUM,
        HTMLOVERLAYNUM,
        HTMLTAGNAME,
        HTMLLEFTINCHES,
        HTMLTOPINCHES,
        HTMLRIGHTINCHES,
        HTMLBOTTOMINCHES,
        FONTNUM
      });
    }

    /// <summary>
    /// Compile-time string constants equal to the column names used above.
    /// </summary>
    public static class ColumnNames
    {
      public const string ITEMTYPENUM = "itemtypenum";
      public const string ITREVNUM = "itrevnum";
      public const string HTMLOVERLAYNUM = "htmloverlaynum";
      public const string HTMLTAGNAME = "htmltagname";
      public const string HTMLLEFTINCHES = "htmlleftinches";
      public const string HTMLTOPINCHES = "htmltopinches";
      public const string HTMLRIGHTINCHES = "htmlrightinches";
      public const string HTMLBOTTOMINCHES = "htmlbottominches";
      public const string FONTNUM = "fontnum";
    }
    #endregion

    /// <summary>
    /// Instance initializers run before the constructor body wherever they appear, so htmltagname
    /// starts as the shared default string on each new instance.
    /// </summary>
    private string _htmltagname = Common.Default.ONBASE_DEFAULT_STRING;

  }
}
