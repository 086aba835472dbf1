using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Used to specify format and page characteristics for item types.  Not
  /// used for other file types (see ITEMTYPEWL).
  /// </summary>
  [Serializable]
  public sealed class itemtyperevision : DataObject
  {
    /// <summary>
    /// Built once per process and shared. It must be initialised before Columns, whose fields are
    /// created from this definition.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region "Public Properties"
    /// <summary>
    /// Item type to which this revision number belongs.
    /// </summary>
    public long itemtypenum
    {
      get { return _itemtypenum; }
      set
      {
        setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
      }
    }

    /// <summary>
    /// Revision number of the item type currently being referenced.
    /// </summary>
    public long itrevnum
    {
      get { return _itrevnum; }
      set
      {
        setFieldIfDifferent(ref _itrevnum, value, "itrevnum");
      }
    }

    /// <summary>
    /// Specifies the font to use when the item type is printed from within
    /// the MediaFile Form (as opposed to through a disposition.)
    /// </summary>
    public long fontnum
    {
      get { return _fontnum; }
      set
      {
        setFieldIfDifferent(ref _fontnum, value, "fontnum");
      }
    }

    /// <summary>
    /// Cross-reference to the print format catalog for determining whether
    /// print format characters are processed when this item is printed
    /// from the Item Form.  Character strings found in this item type will be 
    /// replaced by printer-specific instructions if this field contains a non-zero value.
    /// </summary>
    public long printformatnum
    {
      get { return _printformatnum; }
      set
      {
        setFieldIfDifferent(ref _printformatnum, value, "printformatnum");
      }
    }

    /// <summary>
    /// Maximum horizontal width of margin from the left to the right of
    /// the item when printed from the Item Form.  Value specifies the number
    /// of characters at this item's font to print on each line.  Item will
    /// wrap at the previous white space when displayed from the Item Form.
    /// </summary>
    public long charsperline
    {
      get { return _charsperline; }
      set
      {
        setFieldIfDifferent(ref _charsperline, value, "charsperline");
      }
    }

    /// <summary>
    /// Maximum vertical height of margin from the top to the bottom of
    /// the item, when printed from the Item Form.  Value is Expressed as the
    /// number of lines (at this item's font) to print before starting a new page.
    /// </summary>
    public long linesperpage
    {
      get { return _linesperpage; }
      set
      {
        setFieldIfDifferent(ref _linesperpage, value, "linesperpage");
      }
    }

    /// <summary>
    /// Maximum revision number for this item.  Incremented each time the item is updated.
    /// </summary>
    public long maxitrevnum
    {
      get { return _maxitrevnum; }
      set
      {
        setFieldIfDifferent(ref _maxitrevnum, value, "maxitrevnum");
      }
    }

    /// <summary>
    /// For Folders only.  When printed from Item Form, the first data layer from
    /// the Folder will print only until it runs out of space.  Thereafter, each
    /// item beneath will print with the first N lines of its mediafile set aside
    /// as "Header Lines".  This displays the
    /// number of lines relative to the font size these layers should be
    /// set aside for Header information.
    /// </summary>
    public long headerlines
    {
      get { return _headerlines; }
      set
      {
        setFieldIfDifferent(ref _headerlines, value, "headerlines");
      }
    }

    /// <summary>
    /// For Folders only.  When printed from Item Form, the
    /// first data layer from the Folder will print only until it runs out
    /// of space.  Thereafter, each item beneath will print with the first
    /// N lines of its mediafile set aside as "Header Lines".  This displays
    /// the number of lines relative to the font size these layers should
    /// be set aside for Footer information.
    /// </summary>
    public long footerlines
    {
      get { return _footerlines; }
      set
      {
        setFieldIfDifferent(ref _footerlines, value, "footerlines");
      }
    }

    #endregion

    #region "Public definitions"
    public static class Columns
    {
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
      public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
      public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
      public static readonly IntegerColumn CHARSPERLINE = DatabaseColumn.Create<IntegerColumn>("charsperline", _tableDef);
      public static readonly IntegerColumn LINESPERPAGE = DatabaseColumn.Create<IntegerColumn>("linesperpage", _tableDef);
      public static readonly IntegerColumn MAXITREVNUM = DatabaseColumn.Create<IntegerColumn>("maxitrevnum", _tableDef);
      public static readonly IntegerColumn HEADERLINES = DatabaseColumn.Create<IntegerColumn>("headerlines", _tableDef);
      public static readonly IntegerColumn FOOTERLINES = DatabaseColumn.Create<IntegerColumn>("footerlines", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, ITREVNUM, FONTNUM, PRINTFORMATNUM, CHARSPERLINE, LINESPERPAGE, MAXITREVNUM, HEADERLINES, FOOTERLINES });
    }

    public static class ColumnNames
    {
      public const string ITEMTYPENUM = "itemtypenum";
      public const string ITREVNUM = "itrevnum";
      public const string FONTNUM = "fontnum";
      public const string PRINTFORMATNUM = "printformatnum";
      public const string CHARSPERLINE = "charsperline";
      public const string LINESPERPAGE = "linesperpage";
      public const string MAXITREVNUM = "maxitrevnum";
      public const string HEADERLINES = "headerlines";
      public const string FOOTERLINES = "footerlines";
    }

    #endregion

    #region "Public Members"
    private long _itemtypenum = 0;
    private long _itrevnum = 0;
    private long _fontnum = 0;
    private long _printformatnum = 0;
    private long _charsperline = 0;
    private long _linesperpage = 0;
    private long _maxitrevnum = 0;
    private long _headerlines = 0;
    private long _footerlines = 0;
    #endregion

    #region "Internal Stuff"
    /// <summary>
    /// Every field that is persisted must be mapped here. An unmapped field keeps its default of 0
    /// after a read and is not written on save.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemtypenum, itemtyperevision.Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _itrevnum, itemtyperevision.Columns.ITREVNUM);
        objectMapper.MapColumn(ref _fontnum, itemtyperevision.Columns.FONTNUM);
        objectMapper.MapColumn(ref _printformatnum, itemtyperevision.Columns.PRINTFORMATNUM);
        objectMapper.MapColumn(ref _charsperline, itemtyperevision.Columns.CHARSPERLINE);
        objectMapper.MapColumn(ref _linesperpage, itemtyperevision.Columns.LINESPERPAGE);
        objectMapper.MapColumn(ref _maxitrevnum, itemtyperevision.Columns.MAXITREVNUM);
        objectMapper.MapColumn(ref _headerlines, itemtyperevision.Columns.HEADERLINES);
        objectMapper.MapColumn(ref _footerlines, itemtyperevision.Columns.FOOTERLINES);
      });
    }
    /// <summary>
    /// The key is itemtypenum plus itrevnum, both supplied by the caller, so no generated key
    /// number is needed.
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
        // Cached from the class name, which matches the table name given in initTableDef.
        if (_tableName == null) _tableName = typeof(itemtyperevision).Name;
        return _tableName;
      }
    }

    /// <summary>
    /// The key is itemtypenum plus itrevnum, so there is one row per revision of an item type. The
    /// unique index on positions 0 and 1 mirrors that key, and reordering colDefs would move it
    /// onto other columns. All layout values default to 0 when they are not set.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] colDefs =
          new ColumnDefinition[]{
                new ColumnDefinition("itemtypenum", DataType.Long){ Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("itrevnum", DataType.Long){ Property = "_itrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("fontnum", DataType.Long){ Property = "_fontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("printformatnum", DataType.Long){ Property = "_printformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("charsperline", DataType.Long){ Property = "_charsperline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("linesperpage", DataType.Long){ Property = "_linesperpage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("maxitrevnum", DataType.Long){ Property = "_maxitrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("headerlines", DataType.Long){ Property = "_headerlines", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("footerlines", DataType.Long){ Property = "_footerlines", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
      IndexDefinition[] indDefs =
          new IndexDefinition[]{
                new IndexDefinition("itemtyperevision1", new ColumnDefinition[]{ colDefs[0], colDefs[1] }, DbSpace.Index)
              { IsUnique = true } };
      // The last argument is the schema owner that the table is created under, shared by all three
      // tables.
      return new TableDefinition("itemtyperevision", colDefs, indDefs, DbSpace.Table, typeof(itemtyperevision), "dranerel");
    }

    public itemtyperevision()
    {
      //Nothing to do here...but need default constructor!
    }
    #endregion
  }
}
