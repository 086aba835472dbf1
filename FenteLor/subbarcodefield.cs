/*
 * Maps one row of the subbarcodefield table, fifteen columns of integer settings and short
 * character fields, to an object, and defines that table's schema once in a static initializer.
 * initTableDef builds the TableDefinition that GetTableDefinition returns and that the Columns
 * entries are created from. InitializeColumns binds every backing field by reference to its column
 * for the mapper. The primary key spans scanfieldnum and keytypenum, and SetMaxnumKey generates
 * nothing, so callers set both before saving. Each column appears in six places that must stay in
 * step: property, Columns, All, ColumnNames, the map action and initTableDef.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using static Meldanix.Data.DatabaseColumn;

namespace FenteLor
{
  [Serializable]
  public sealed class 
  subbarcodefield : Meldanix.Data.DataObject
  {
    /// <summary>
    /// Static, so it is not part of an instance's serialized state; each process builds the
    /// definition through initTableDef instead.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Returns the one shared definition, so every instance reports the same object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region reflector

    /// <summary>
    /// First of the two primary key columns; keytypenum below is the second.
    /// </summary>
    private Int64 _scanfieldnum;
    public Int64 scanfieldnum
    {
      get
      {
        return _scanfieldnum;
      }
      set
      {
        // As in every property here, the value goes through setFieldIfDifferent with the field
        // passed by reference and the column name, not through a plain assignment.
        this.setFieldIfDifferent(ref _scanfieldnum, value, "scanfieldnum");
      }
    }
    private Int64 _keytypenum;
    public Int64 keytypenum
    {
      get
      {
        return _keytypenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
      }
    }
    private Int64 _flags;
    public Int64 flags
    {
      get
      {
        return _flags;
      }
      set
      {
        this.setFieldIfDifferent(ref _flags, value, "flags");
      }
    }
    private Int64 _startposition;
    public Int64 startposition
    {
      get
      {
        return _startposition;
      }
      set
      {
        this.setFieldIfDifferent(ref _startposition, value, "startposition");
      }
    }
    private Int64 _fieldlength;
    public Int64 fieldlength
    {
      get
      {
        return _fieldlength;
      }
      set
      {
        this.setFieldIfDifferent(ref _fieldlength, value, "fieldlength");
      }
    }
    /// <summary>
    /// String fields start from the shared default string in Common.Default rather than null, so a
    /// freshly built object holds that value until a setter or the mapper changes it.
    /// </summary>
    private string _fielddelimiter = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string fielddelimiter
    {
      get
      {
        return _fielddelimiter;
      }
      set
      {
        // initTableDef declares the column behind this field as CHARACTER of length 10; decsymbol
        // and grpsymbol allow 4 and currsymbol allows 6.
        this.setFieldIfDifferent(ref _fielddelimiter, value, "fielddelimiter");
      }
    }
    private Int64 _dateformat;
    public Int64 dateformat
    {
      get
      {
        return _dateformat;
      }
      set
      {
        this.setFieldIfDifferent(ref _dateformat, value, "dateformat");
      }
    }
    private Int64 _dateseparator;
    public Int64 dateseparator
    {
      get
      {
        return _dateseparator;
      }
      set
      {
        this.setFieldIfDifferent(ref _dateseparator, value, "dateseparator");
      }
    }
    private Int64 _currmask;
    public Int64 currmask
    {
      get
      {
        return _currmask;
      }
      set
      {
        this.setFieldIfDifferent(ref _currmask, value, "currmask");
      }
    }
    private Int64 _decplaces;
    public Int64 decplaces
    {
      get
      {
        return _decplaces;
      }
      set
      {
        this.setFieldIfDifferent(ref _decplaces, value, "decplaces");
      }
    }
    private string _decsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string decsymbol
    {
      get
      {
        return _decsymbol;
      }
      set
      {
        this.setFieldIfDifferent(ref _decsymbol, value, "decsymbol");
      }
    }
    private Int64 _grpdigits;
    public Int64 grpdigits
    {
      get
      {
        return _grpdigits;
      }
      set
      {
        this.setFieldIfDifferent(ref _grpdigits, value, "grpdigits");
      }
    }
    private string _grpsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string grpsymbol
    {
      get
      {
        return _grpsymbol;
      }
      set
      {
        this.setFieldIfDifferent(ref _grpsymbol, value, "grpsymbol");
      }
    }
    private string _currsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string currsymbol
    {
      get
      {
        return _currsymbol;
      }
      set
      {
        this.setFieldIfDifferent(ref _currsymbol, value, "currsymbol");
      }
    }
    private Int64 _currencyformatnum;
    public Int64 currencyformatnum
    {
      get
      {
        return _currencyformatnum;
      }
      set
      {
        this.setFieldIfDifferent(ref _currencyformatnum, value, "currencyformatnum");
      }
    }
    #endregion

    public static class Columns
    {
      public static readonly IntegerColumn SCANFIELDNUM = Create<IntegerColumn>("scanfieldnum", _tableDef);
      public static readonly IntegerColumn KEYTYPENUM = Create<IntegerColumn>("keytypenum", _tableDef);
      public static readonly IntegerColumn FLAGS = Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn STARTPOSITION = Create<IntegerColumn>("startposition", _tableDef);
      public static readonly IntegerColumn FIELDLENGTH = Create<IntegerColumn>("fieldlength", _tableDef);
      /// <summary>
      /// Character columns use CharColumn and integer columns use IntegerColumn, matching the
      /// DataType each is given in initTableDef.
      /// </summary>
      public static readonly CharColumn FIELDDELIMITER = Create<CharColumn>("fielddelimiter", _tableDef);
      public static readonly IntegerColumn DATEFORMAT = Create<IntegerColumn>("dateformat", _tableDef);
      public static readonly IntegerColumn DATESEPARATOR = Create<IntegerColumn>("dateseparator", _tableDef);
      public static readonly IntegerColumn CURRMASK = Create<IntegerColumn>("currmask", _tableDef);
      public static readonly IntegerColumn DECPLACES = Create<IntegerColumn>("decplaces", _tableDef);
      public static readonly CharColumn DECSYMBOL = Create<CharColumn>("decsymbol", _tableDef);
      public static readonly IntegerColumn GRPDIGITS = Create<IntegerColumn>("grpdigits", _tableDef);
      public static readonly CharColumn GRPSYMBOL = Create<CharColumn>("grpsymbol", _tableDef);
      public static readonly CharColumn CURRSYMBOL = Create<CharColumn>("currsymbol", _tableDef);
      public static readonly IntegerColumn CURRENCYFORMATNUM = Create<IntegerColumn>("currencyformatnum", _tableDef);
      /// <summary>
      /// All lists the fifteen columns in the same order as the columns array in initTableDef.
      /// </summary>
      public static readonly AllColumns All = Create(
        SCANFIELDNUM,
        KEYTYPENUM,
        FLAGS,
        STARTPOSITION,
        FIELDLENGTH,
        FIELDDELIMITER,
        DATEFORMAT,
        DATESEPARATOR,
        CURRMASK,
        DECPLACES,
        DECSYMBOL,
        GRPDIGITS,
        GRPSYMBOL,
        CURRSYMBOL,
        CURRENCYFORMATNUM);
    }
		
		/// <summary>
		/// Compile-time constants with the same text as the Columns names, usable where a const
		/// string is required, such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
    {
      public const string SCANFIELDNUM = "scanfieldnum";
      public const string KEYTYPENUM = "keytypenum";
      public const string FLAGS = "flags";
      public const string STARTPOSITION = "startposition";
      public const string FIELDLENGTH = "fieldlength";
      public const string FIELDDELIMITER = "fielddelimiter";
      public const string DATEFORMAT = "dateformat";
      public const string DATESEPARATOR = "dateseparator";
      public const string CURRMASK = "currmask";
      public const string DECPLACES = "decplaces";
      public const string DECSYMBOL = "decsymbol";
      public const string GRPDIGITS = "grpdigits";
      public const string GRPSYMBOL = "grpsymbol";
      public const string CURRSYMBOL = "currsymbol";
      public const string CURRENCYFORMATNUM = "currencyformatnum";
    }

		private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Computed once on first read. The class name matches the table name passed to
          // TableDefinition, so renaming the class changes this value.
          _tableName = typeof(subbarcodefield).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// The lambda is handed to the builder rather than run here, so field binding happens whenever
    /// the builder invokes it with a mapper.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Registers each of the fifteen fields by reference with its Columns entry; a column added
      // to initTableDef needs a matching line here too.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _scanfieldnum, Columns.SCANFIELDNUM);
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _startposition, Columns.STARTPOSITION);
        objectMapper.MapColumn(ref _fieldlength, Columns.FIELDLENGTH);
        objectMapper.MapColumn(ref _fielddelimiter, Columns.FIELDDELIMITER);
        objectMapper.MapColumn(ref _dateformat, Columns.DATEFORMAT);
        objectMapper.MapColumn(ref _dateseparator, Columns.DATESEPARATOR);
        objectMapper.MapColumn(ref _currmask, Columns.CURRMASK);
        objectMapper.MapColumn(ref _decplaces, Columns.DECPLACES);
        objectMapper.MapColumn(ref _decsymbol, Columns.DECSYMBOL);
        objectMapper.MapColumn(ref _grpdigits, Columns.GRPDIGITS);
        objectMapper.MapColumn(ref _grpsymbol, Columns.GRPSYMBOL);
        objectMapper.MapColumn(ref _currsymbol, Columns.CURRSYMBOL);
        objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
      });
    }

		/// <summary>
		/// Left empty because there is no single generated key column. Neither scanfieldnum nor
		/// keytypenum is filled in here, so a new row keeps whatever values the caller set, zero
		/// included.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        // Reports false for this type, as the other tables in this document do.
        return false;
      }
    }

    #region class initialization code

    internal static TableDefinition initTableDef()
    {
			// The array size must equal the number of entries below: fifteen, at indexes 0 through
			// 14, in the same order as Columns.All.
			ColumnDefinition[] columns = new ColumnDefinition[15];
      columns[0] = new ColumnDefinition("scanfieldnum",DataType.INTEGER);
      columns[0].Property = "_scanfieldnum";
      // scanfieldnum and keytypenum both have IsPrimary set, forming a composite key. Every column
      // here has MaxNumKey 0, which fits with SetMaxnumKey generating nothing.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("keytypenum",DataType.INTEGER);
      columns[1].Property = "_keytypenum";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("flags",DataType.INTEGER);
      columns[2].Property = "_flags";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("startposition",DataType.INTEGER);
      columns[3].Property = "_startposition";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("fieldlength",DataType.INTEGER);
      columns[4].Property = "_fieldlength";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      // The third argument is the character length; the four CHARACTER columns use 10, 4, 4 and 6.
      columns[5] = new ColumnDefinition("fielddelimiter",DataType.CHARACTER, 10);
      columns[5].Property = "_fielddelimiter";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6] = new ColumnDefinition("dateformat",DataType.INTEGER);
      columns[6].Property = "_dateformat";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      columns[7] = new ColumnDefinition("dateseparator",DataType.INTEGER);
      columns[7].Property = "_dateseparator";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;
      columns[8] = new ColumnDefinition("currmask",DataType.INTEGER);
      columns[8].Property = "_currmask";
      columns[8].IsPrimary = false;
      columns[8].IsIdentity = false;
      columns[8].MaxNumKey = 0;
      columns[9] = new ColumnDefinition("decplaces",DataType.INTEGER);
      columns[9].Property = "_decplaces";
      columns[9].IsPrimary = false;
      columns[9].IsIdentity = false;
      columns[9].MaxNumKey = 0;
      columns[10] = new ColumnDefinition("decsymbol",DataType.CHARACTER, 4);
      columns[10].Property = "_decsymbol";
      columns[10].IsPrimary = false;
      columns[10].IsIdentity = false;
      columns[10].MaxNumKey = 0;
      columns[11] = new ColumnDefinition("grpdigits",DataType.INTEGER);
      columns[11].Property = "_grpdigits";
      columns[11].IsPrimary = false;
      columns[11].IsIdentity = false;
      columns[11].MaxNumKey = 0;
      columns[12] = new ColumnDefinition("grpsymbol",DataType.CHARACTER, 4);
      columns[12].Property = "_grpsymbol";
      columns[12].IsPrimary = false;
      columns[12].IsIdentity = false;
      columns[12].MaxNumKey = 0;
      columns[13] = new ColumnDefinition("currsymbol",DataType.CHARACTER, 6);
      columns[13].Property = "_currsymbol";
      columns[13].IsPrimary = false;
      columns[13].IsIdentity = false;
      columns[13].MaxNumKey = 0;
      columns[14] = new ColumnDefinition("currencyformatnum",DataType.INTEGER);
      columns[14].Property = "_currencyformatnum";
      columns[14].IsPrimary = false;
      columns[14].IsIdentity = false;
      columns[14].MaxNumKey = 0;
      // A single index, placed in the same dbspace as the table.
      IndexDefinition[] indexes = new IndexDefinition[1];
      // The index covers scanfieldnum alone and, unlike the other tables' indexes, gets no
      // IsUnique assignment. Under the two-column key, one scanfieldnum can repeat with different
      // keytypenum values, for example scanfieldnum 3 with keytypenum 1 and again with keytypenum
      // 7.
      indexes[0] = new IndexDefinition("subbarcodefield1",new ColumnDefinition[]{columns[0]}, DbSpace.DRANEREL_DBSPACE);
      // The trailing string and DbSpace value are the same as in the other tables here; the type
      // argument ties the definition back to this class.
      return new TableDefinition("subbarcodefield", columns, indexes, DbSpace.DRANEREL_DBSPACE, typeof(subbarcodefield), "dranerel");
    }

    #endregion
  }
}
