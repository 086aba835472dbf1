/*
 * Maps one row of the xmldipparseflds table to an object and describes that table for the data
 * layer. initTableDef builds the static table definition once, when the type is first initialized.
 * The Columns handles are created against that definition, and InitializeColumns binds each
 * private backing field to one of those handles. Properties read the backing fields directly and
 * send every write through setFieldIfDifferent with the column's name. Rows are identified by a
 * four-part key of parsefilenum, itemtypenum, keytypenum and xmltag, and SetMaxnumKey generates no
 * key value for them.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable()]
  public sealed class xmldipparseflds: DataObject
  {
    /// <summary>
    /// Typed column handles for queries, each created from a column name and the shared table
    /// definition. Reading any of them first runs the outer type's static initialization, so
    /// _tableDef is already built when these fields are created. initTableDef therefore must not
    /// read Columns, or these handles would be created against a null definition.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn PARSEFILENUM =
        DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);

      public static readonly IntegerColumn ITEMTYPENUM =
        DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

      public static readonly IntegerColumn KEYTYPENUM =
        DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

      public static readonly CharColumn XMLTAG =
        DatabaseColumn.Create<CharColumn>("xmltag", _tableDef);

      public static readonly IntegerColumn KEYSETNUM =
        DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);

      public static readonly IntegerColumn DATEFORMAT =
        DatabaseColumn.Create<IntegerColumn>("dateformat", _tableDef);

      public static readonly IntegerColumn DATESEPARATOR =
        DatabaseColumn.Create<IntegerColumn>("dateseparator", _tableDef);

      public static readonly CharColumn DECSYMBOL =
        DatabaseColumn.Create<CharColumn>("decsymbol", _tableDef);

      public static readonly CharColumn GRPSYMBOL =
        DatabaseColumn.Create<CharColumn>("grpsymbol", _tableDef);

      public static readonly CharColumn CURRSYMBOL =
        DatabaseColumn.Create<CharColumn>("currsymbol", _tableDef);

      public static readonly IntegerColumn CURRMASK =
        DatabaseColumn.Create<IntegerColumn>("currmask", _tableDef);

      public static readonly IntegerColumn GRPDIGITS =
        DatabaseColumn.Create<IntegerColumn>("grpdigits", _tableDef);

      public static readonly IntegerColumn DECPLACES =
        DatabaseColumn.Create<IntegerColumn>("decplaces", _tableDef);

      public static readonly IntegerColumn CURRENCYFORMATNUM =
        DatabaseColumn.Create<IntegerColumn>("currencyformatnum", _tableDef);

      public static readonly IntegerColumn FIELDREQUIRED =
        DatabaseColumn.Create<IntegerColumn>("fieldrequired", _tableDef);

      /// <summary>
      /// Lists all fifteen columns in the same order as the definitions in initTableDef. A new
      /// column must be added here, to ColumnNames, to the mapping in InitializeColumns, to the
      /// definition array and as a backing field.
      /// </summary>
      public static readonly AllColumns All =
        DatabaseColumn.Create(new DatabaseColumn[] {PARSEFILENUM, ITEMTYPENUM, KEYTYPENUM, XMLTAG, KEYSETNUM, DATEFORMAT,
          DATESEPARATOR, DECSYMBOL, GRPSYMBOL, CURRSYMBOL, CURRMASK, GRPDIGITS, DECPLACES,
          CURRENCYFORMATNUM, FIELDREQUIRED});
    }

    /// <summary>
    /// Plain string names for the same fifteen columns, usable where a compile-time constant is
    /// required, such as attribute arguments or switch cases. Each value must match the name given
    /// to that column in Columns and initTableDef.
    /// </summary>
    public static class ColumnNames
    {
      public const string PARSEFILENUM = "parsefilenum";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string KEYTYPENUM = "keytypenum";
      public const string XMLTAG = "xmltag";
      public const string KEYSETNUM = "keysetnum";
      public const string DATEFORMAT = "dateformat";
      public const string DATESEPARATOR = "dateseparator";
      public const string DECSYMBOL = "decsymbol";
      public const string GRPSYMBOL = "grpsymbol";
      public const string CURRSYMBOL = "currsymbol";
      public const string CURRMASK = "currmask";
      public const string GRPDIGITS = "grpdigits";
      public const string DECPLACES = "decplaces";
      public const string CURRENCYFORMATNUM = "currencyformatnum";
      public const string FIELDREQUIRED = "fieldrequired";
    }

    /// <summary>
    /// Built once by initTableDef during static initialization and shared by all instances, by the
    /// Columns handles and by GetTableDefinition.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Filled lazily by TableName on its first read.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Backing fields for the integer columns. They start at 0 and are held as long, although their
    /// columns are declared as INT.
    /// </summary>
    private long _parsefilenum;
    private long _itemtypenum;
    private long _keytypenum;
    private long _keysetnum;
    private long _dateformat;
    private long _dateseparator;
    private long _currmask;
    private long _grpdigits;
    private long _decplaces;
    private long _currencyformatnum;
    private long _fieldrequired;

    ///<summary>Defaults</summary>
    private string _xmltag = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// The string fields, including _xmltag above, start at the shared default string constant
    /// rather than null, so a new object reads that value until it is assigned.
    /// </summary>
    private string _decsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _grpsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _currsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    ///<summary>Standard constructor.</summary>
    public xmldipparseflds()
    {
    }

    ///<summary>Provides unqualified access to the primary key field.</summary>
    public long parsefilenum
    {
      get
      {
        return _parsefilenum;
      }
      set
      {
        // Like every setter below, this passes the field by reference and the column name to
        // setFieldIfDifferent, which decides whether to assign. The name string must match the
        // column name in initTableDef.
        setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum");
      }
    }

    ///<summary>Provides unqualified access to the primary key field.</summary>
    public long itemtypenum
    {
      get
      {
        return _itemtypenum;
      }
      set
      {
        setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
      }
    }

    ///<summary>Provides unqualified access to the primary key field.</summary>
    public long keytypenum
    {
      get
      {
        return _keytypenum;
      }
      set
      {
        setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
      }
    }

    ///<summary>Provides unqualified access to the primary key field.</summary>
    public string xmltag
    {
      get
      {
        return _xmltag;
      }
      set
      {
        // xmltag is the fourth key part, and initTableDef declares its column with a width of 255.
        setFieldIfDifferent(ref _xmltag, value, "xmltag");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long keysetnum
    {
      get
      {
        return _keysetnum;
      }
      set
      {
        setFieldIfDifferent(ref _keysetnum, value, "keysetnum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long dateformat
    {
      get
      {
        return _dateformat;
      }
      set
      {
        setFieldIfDifferent(ref _dateformat, value, "dateformat");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long dateseparator
    {
      get
      {
        return _dateseparator;
      }
      set
      {
        setFieldIfDifferent(ref _dateseparator, value, "dateseparator");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public string decsymbol
    {
      get
      {
        return _decsymbol;
      }
      set
      {
        // initTableDef declares decsymbol and grpsymbol with a width of 4 and currsymbol with a
        // width of 6, so values should stay within those widths.
        setFieldIfDifferent(ref _decsymbol, value, "decsymbol");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public string grpsymbol
    {
      get
      {
        return _grpsymbol;
      }
      set
      {
        setFieldIfDifferent(ref _grpsymbol, value, "grpsymbol");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public string currsymbol
    {
      get
      {
        return _currsymbol;
      }
      set
      {
        setFieldIfDifferent(ref _currsymbol, value, "currsymbol");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long currmask
    {
      get
      {
        return _currmask;
      }
      set
      {
        setFieldIfDifferent(ref _currmask, value, "currmask");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long grpdigits
    {
      get
      {
        return _grpdigits;
      }
      set
      {
        setFieldIfDifferent(ref _grpdigits, value, "grpdigits");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long decplaces
    {
      get
      {
        return _decplaces;
      }
      set
      {
        setFieldIfDifferent(ref _decplaces, value, "decplaces");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long currencyformatnum
    {
      get
      {
        return _currencyformatnum;
      }
      set
      {
        setFieldIfDifferent(ref _currencyformatnum, value, "currencyformatnum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long fieldrequired
    {
      get
      {
        return _fieldrequired;
      }
      set
      {
        setFieldIfDifferent(ref _fieldrequired, value, "fieldrequired");
      }
    }

    ///<summary>Name of database table</summary>
    public static string TableName
    {
      get
      {
        // Computed from the class name on first read, giving "xmldipparseflds". That is the same
        // name initTableDef passes to TableDefinition, but renaming the class would change this
        // value and not the definition.
        if(_tableName == null)
        {
          _tableName = typeof(xmldipparseflds).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Registers a mapping callback with the builder. The callback pairs each backing field, by
    /// reference, with its Columns handle, so the mapper works on the field itself. All fifteen
    /// fields are listed, in the same order as Columns.All.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
        objectMapper.MapColumn(ref _xmltag, Columns.XMLTAG);
        objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
        objectMapper.MapColumn(ref _dateformat, Columns.DATEFORMAT);
        objectMapper.MapColumn(ref _dateseparator, Columns.DATESEPARATOR);
        objectMapper.MapColumn(ref _decsymbol, Columns.DECSYMBOL);
        objectMapper.MapColumn(ref _grpsymbol, Columns.GRPSYMBOL);
        objectMapper.MapColumn(ref _currsymbol, Columns.CURRSYMBOL);
        objectMapper.MapColumn(ref _currmask, Columns.CURRMASK);
        objectMapper.MapColumn(ref _grpdigits, Columns.GRPDIGITS);
        objectMapper.MapColumn(ref _decplaces, Columns.DECPLACES);
        objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
        objectMapper.MapColumn(ref _fieldrequired, Columns.FIELDREQUIRED);
      }));
    }

    /// <summary>
    /// Left empty because this table has no generated key: every column definition has MaxNumKey 0.
    /// The four key parts keep whatever values the caller assigned.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    internal static TableDefinition initTableDef()
    {
      // Four columns carry IsPrimary and form a composite key of parsefilenum, itemtypenum,
      // keytypenum and xmltag; none is an identity column. Each Property string matches the name
      // of a private backing field, so keep them in step when renaming a field.
      var columns = new ColumnDefinition[]
                    {
                      new ColumnDefinition("parsefilenum", DataType.INT) {Property = "_parsefilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("itemtypenum", DataType.INT) {Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("keytypenum", DataType.INT) {Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("xmltag", DataType.CHAR, 255) {Property = "_xmltag", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("keysetnum", DataType.INT) {Property = "_keysetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("dateformat", DataType.INT) {Property = "_dateformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("dateseparator", DataType.INT) {Property = "_dateseparator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("decsymbol", DataType.CHAR, 4) {Property = "_decsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("grpsymbol", DataType.CHAR, 4) {Property = "_grpsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("currsymbol", DataType.CHAR, 6) {Property = "_currsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("currmask", DataType.INT) {Property = "_currmask", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("grpdigits", DataType.INT) {Property = "_grpdigits", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("decplaces", DataType.INT) {Property = "_decplaces", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("currencyformatnum", DataType.INT) {Property = "_currencyformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("fieldrequired", DataType.INT) {Property = "_fieldrequired", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    };
      // The only index covers just the first two key columns, parsefilenum and itemtypenum. It is
      // not marked unique, so it allows several rows with the same pair, which differ in
      // keytypenum or xmltag.
      var indexes = new IndexDefinition[]
                    {
                      new IndexDefinition("xmldipparseflds1", new ColumnDefinition[] {columns[0], columns[1]}, DbSpace.Default),
                    };
      // The table and its index both use the default storage area.
      return new TableDefinition("xmldipparseflds", columns, indexes, DbSpace.Default, typeof(xmldipparseflds), "dranerel");
    }
    /// <summary>
    /// Returns the shared static definition instead of building a new one, so every call and every
    /// instance see the same object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
  }
}
