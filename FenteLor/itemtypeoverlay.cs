using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Used for linking an item type or a revision of an item type
  /// to an item filter used to overlay information on Documents (not Folders) when 
  /// retrieved from the archive.
  /// </summary>
  [Serializable]
  public sealed class itemtypeoverlay : DataObject
  {
    /// <summary>
    /// Built once when the type is first used. It must be declared before the nested Columns class
    /// reads it, because Columns captures this definition when it is initialised. It is not
    /// serialized, so each process rebuilds it from initTableDef rather than carrying it with an
    /// object.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Every instance shares the one static definition, so changes to column or index layout belong
    /// in initTableDef and not on an instance.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region "Public Properties"
    /// <summary>
    /// Item type association
    /// </summary>
    public long itemtypenum
    {
      get { return _itemtypenum; }
      set
      {
        // setFieldIfDifferent takes the column name as a string. It has to match the name in
        // ColumnNames and in initTableDef, or the change is recorded against the wrong column.
        setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
      }
    }

    /// <summary>
    /// 0 = this overlay applies to all revisions of this item type
    /// >0 = this overlay applies only to this item type revision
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
    /// Modified item filter relationship to apply at retrieval time for
    /// overlaying content on the Document.
    /// </summary>
    public long overlayitemnum
    {
      get { return _overlayitemnum; }
      set
      {
        setFieldIfDifferent(ref _overlayitemnum, value, "overlayitemnum");
      }
    }

    /// <summary>
    /// Pixel space between left margin of both the document and the disposition 
    /// overlay value entered here. (Future feature to print this instead of being
    /// computed.)  Alignment value also entered at the same time.
    /// </summary>
    public long disleftmargin
    {
      get { return _disleftmargin; }
      set
      {
        setFieldIfDifferent(ref _disleftmargin, value, "disleftmargin");
      }
    }

    /// <summary>
    /// Pixel space between the right margin of both the document and the disposition
    /// overlay entered here. (Future feature to print this instead of being
    /// computed.)  Alignment value also entered at the same time.
    /// </summary>
    public long disrightmargin
    {
      get { return _disrightmargin; }
      set
      {
        setFieldIfDifferent(ref _disrightmargin, value, "disrightmargin");
      }
    }

    /// <summary>
    /// Pixel space between the top margin of both the document and the disposition
    /// overlay entered here. (Future feature to print this instead of being
    /// computed.)  Alignment value also entered at the same time.
    /// </summary>
    public long distopmargin
    {
      get { return _distopmargin; }
      set
      {
        setFieldIfDifferent(ref _distopmargin, value, "distopmargin");
      }
    }

    /// <summary>
    /// Pixel space between the bottom margin of both the document and the disposition
    /// overlay entered here. (Future feature to print this instead of being
    /// computed.)  Alignment value also entered at the same time.
    /// </summary>
    public long disbottommargin
    {
      get { return _disbottommargin; }
      set
      {
        setFieldIfDifferent(ref _disbottommargin, value, "disbottommargin");
      }
    }

    /// <summary>
    /// Link to the FONTLOOKUP table to determine the font to use for printing
    /// this disposition overlay. (Future feature to print this instead of being
    /// computed.)  Alignment value also entered at the same time.
    /// </summary>
    public long disfontnum
    {
      get { return _disfontnum; }
      set
      {
        setFieldIfDifferent(ref _disfontnum, value, "disfontnum");
      }
    }

    /// <summary>
    /// The number of characters to print on each line of the overlay.
    /// </summary>
    public long ovcharsperline
    {
      get { return _ovcharsperline; }
      set
      {
        setFieldIfDifferent(ref _ovcharsperline, value, "ovcharsperline");
      }
    }

    /// <summary>
    /// The number of lines in the overlay.
    /// </summary>
    public long ovlinesperpage
    {
      get { return _ovlinesperpage; }
      set
      {
        setFieldIfDifferent(ref _ovlinesperpage, value, "ovlinesperpage");
      }
    }

    /// <summary>
    /// part of index - institution command is modifying this field
    /// </summary>
    public long institution
    {
      get { return _institution; }
      set
      {
        setFieldIfDifferent(ref _institution, value, "institution");
      }
    }

    /// <summary>
    /// overlaytype being changed from Long to Integer.
    /// 1 = Disposition Overlay
    /// </summary>
    public long overlaytype
    {
      get { return _overlaytype; }
      set
      {
        setFieldIfDifferent(ref _overlaytype, value, "overlaytype");
      }
    }

    /// <summary>
    /// Max itemtyperevision number for this item type - Commands are
    /// modifying this field
    /// </summary>
    public long maxitrevnum
    {
      get { return _maxitrevnum; }
      set
      {
        setFieldIfDifferent(ref _maxitrevnum, value, "maxitrevnum");
      }
    }

    #endregion

    #region "Public definitions"
    /// <summary>
    /// Each column object is bound to _tableDef. The All list fixes the column order for callers
    /// that select every column, so a new column must be added here, in ColumnNames, in the map
    /// action and in initTableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
      public static readonly IntegerColumn OVERLAYITEMNUM = DatabaseColumn.Create<IntegerColumn>("overlayitemnum", _tableDef);
      public static readonly IntegerColumn DISLEFTMARGIN = DatabaseColumn.Create<IntegerColumn>("disleftmargin", _tableDef);
      public static readonly IntegerColumn DISRIGHTMARGIN = DatabaseColumn.Create<IntegerColumn>("disrightmargin", _tableDef);
      public static readonly IntegerColumn DISTOPMARGIN = DatabaseColumn.Create<IntegerColumn>("distopmargin", _tableDef);
      public static readonly IntegerColumn DISBOTTOMMARGIN = DatabaseColumn.Create<IntegerColumn>("disbottommargin", _tableDef);
      public static readonly IntegerColumn DISFONTNUM = DatabaseColumn.Create<IntegerColumn>("disfontnum", _tableDef);
      public static readonly IntegerColumn OVCHARSPERLINE = DatabaseColumn.Create<IntegerColumn>("ovcharsperline", _tableDef);
      public static readonly IntegerColumn OVLINESPERPAGE = DatabaseColumn.Create<IntegerColumn>("ovlinesperpage", _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
      public static readonly IntegerColumn OVERLAYTYPE = DatabaseColumn.Create<IntegerColumn>("overlaytype", _tableDef);
      public static readonly IntegerColumn MAXITREVNUM = DatabaseColumn.Create<IntegerColumn>("maxitrevnum", _tableDef);
      /// <summary>
      /// The order here follows colDefs in initTableDef. Keep the two in step when adding a column.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, ITREVNUM, OVERLAYITEMNUM, DISLEFTMARGIN, DISRIGHTMARGIN, DISTOPMARGIN, DISBOTTOMMARGIN, DISFONTNUM, OVCHARSPERLINE, OVLINESPERPAGE, INSTITUTION, OVERLAYTYPE, MAXITREVNUM });
    }

    public static class ColumnNames
    {
      public const string ITEMTYPENUM = "itemtypenum";
      public const string ITREVNUM = "itrevnum";
      public const string OVERLAYITEMNUM = "overlayitemnum";
      public const string DISLEFTMARGIN = "disleftmargin";
      public const string DISRIGHTMARGIN = "disrightmargin";
      public const string DISTOPMARGIN = "distopmargin";
      public const string DISBOTTOMMARGIN = "disbottommargin";
      public const string DISFONTNUM = "disfontnum";
      public const string OVCHARSPERLINE = "ovcharsperline";
      public const string OVLINESPERPAGE = "ovlinesperpage";
      public const string INSTITUTION = "institution";
      public const string OVERLAYTYPE = "overlaytype";
      public const string MAXITREVNUM = "maxitrevnum";
    }

    #endregion

    #region "Public Members"
    private long _itemtypenum = 0;
    private long _itrevnum = 0;
    private long _overlayitemnum = 0;
    private long _disleftmargin = 0;
    private long _disrightmargin = 0;
    private long _distopmargin = 0;
    private long _disbottommargin = 0;
    private long _disfontnum = 0;
    private long _ovcharsperline = 0;
    private long _ovlinesperpage = 0;
    private long _institution = 0;
    private long _overlaytype = 0;
    private long _maxitrevnum = 0;
    #endregion

    #region "Internal Stuff"
    /// <summary>
    /// The map action binds each backing field by reference to its column, so reads fill the fields
    /// directly and saves take values from them. A field that is left out here is never loaded or
    /// saved, even though a property exists for it.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemtypenum, itemtypeoverlay.Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _itrevnum, itemtypeoverlay.Columns.ITREVNUM);
        objectMapper.MapColumn(ref _overlayitemnum, itemtypeoverlay.Columns.OVERLAYITEMNUM);
        objectMapper.MapColumn(ref _disleftmargin, itemtypeoverlay.Columns.DISLEFTMARGIN);
        objectMapper.MapColumn(ref _disrightmargin, itemtypeoverlay.Columns.DISRIGHTMARGIN);
        objectMapper.MapColumn(ref _distopmargin, itemtypeoverlay.Columns.DISTOPMARGIN);
        objectMapper.MapColumn(ref _disbottommargin, itemtypeoverlay.Columns.DISBOTTOMMARGIN);
        objectMapper.MapColumn(ref _disfontnum, itemtypeoverlay.Columns.DISFONTNUM);
        objectMapper.MapColumn(ref _ovcharsperline, itemtypeoverlay.Columns.OVCHARSPERLINE);
        objectMapper.MapColumn(ref _ovlinesperpage, itemtypeoverlay.Columns.OVLINESPERPAGE);
        objectMapper.MapColumn(ref _institution, itemtypeoverlay.Columns.INSTITUTION);
        objectMapper.MapColumn(ref _overlaytype, itemtypeoverlay.Columns.OVERLAYTYPE);
        objectMapper.MapColumn(ref _maxitrevnum, itemtypeoverlay.Columns.MAXITREVNUM);
      });
    }
    /// <summary>
    /// The key is made up only of caller-supplied values (item type, revision, institution, overlay
    /// type). No key number is generated, so this is left empty and MaxNumKey is 0 on every column.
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
        // The name is cached lazily from the class name. It equals the physical name passed to
        // TableDefinition only because the two strings are the same. Renaming the class would
        // change this value but not the table name.
        if (_tableName == null) _tableName = typeof(itemtypeoverlay).Name;
        return _tableName;
      }
    }

    /// <summary>
    /// The primary key has four columns: itemtypenum, itrevnum, institution and overlaytype. An
    /// itrevnum of 0 in the key makes one row cover every revision, and it can sit beside rows for
    /// specific revisions. For example, (5, 0, 1, 1) and (5, 3, 1, 1) can both exist.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] colDefs =
          new ColumnDefinition[]{
                new ColumnDefinition("itemtypenum", DataType.Long){ Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("itrevnum", DataType.Long){ Property = "_itrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("overlayitemnum", DataType.Long){ Property = "_overlayitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("disleftmargin", DataType.Long){ Property = "_disleftmargin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("disrightmargin", DataType.Long){ Property = "_disrightmargin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("distopmargin", DataType.Long){ Property = "_distopmargin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("disbottommargin", DataType.Long){ Property = "_disbottommargin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("disfontnum", DataType.Long){ Property = "_disfontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("ovcharsperline", DataType.Long){ Property = "_ovcharsperline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("ovlinesperpage", DataType.Long){ Property = "_ovlinesperpage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("institution", DataType.Long){ Property = "_institution", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("overlaytype", DataType.Long){ Property = "_overlaytype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("maxitrevnum", DataType.Long){ Property = "_maxitrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
      // The index positions 0, 1, 10 and 11 point into colDefs, so reordering colDefs silently
      // changes which columns the unique index covers. The index mirrors the primary key, so a
      // second overlay row with the same four values is rejected.
      IndexDefinition[] indDefs =
          new IndexDefinition[]{
                new IndexDefinition("itemtypeoverlay2", new ColumnDefinition[]{ colDefs[0], colDefs[1], colDefs[10], colDefs[11] }, DbSpace.Index)
              { IsUnique = true } };
      return new TableDefinition("itemtypeoverlay", colDefs, indDefs, DbSpace.Table, typeof(itemtypeoverlay), "dranerel");
    }

    public itemtypeoverlay()
    {
      //Nothing to do here...but need default constructor!
    }
    #endregion
  }
}
