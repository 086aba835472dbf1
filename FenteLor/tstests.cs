/*
 * Maps one row of the tstests table onto a DataObject with seventeen fields: longs for the key,
 * category, author and several counts and settings, plus a fixed-length name, a long text and
 * three dates. A static TableDefinition from initTableDef lists the columns in one fixed order.
 * The nested Columns.All list and the map action in InitializeColumns repeat that order. The
 * definition adds a unique index on the key and plain indexes on the category and author columns.
 * Setters route changes through the base helper, the mapper reaches fields by reference, and
 * SetMaxnumKey assigns the key only while it is zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
  [System.Serializable]
  public sealed class tstests : DataObject
  {

    /// <summary>
    /// Built once by initTableDef during type initialization. Columns reads this field, so the
    /// first use of any Columns handle triggers this initializer, and the handles are created
    /// against a finished definition.
    /// </summary>
    [System.NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _tstestnum;
    public long tstestnum
    {
      get
      {
        return _tstestnum;
      }
      set
      {
        // Each setter hands the base helper three things instead of assigning directly: the
        // backing field by reference, the new value and the column name. Every change therefore
        // reaches the base class together with its column name.
        base.setFieldIfDifferent<long>(ref _tstestnum, value, "tstestnum");
      }
    }

    /// <summary>
    /// Stored under the same column name as the primary key of tstestcategory, and index tstests2
    /// covers it. The setter accepts any long without checking that a matching category row exists.
    /// </summary>
    private long _tstestcategorynum;
    public long tstestcategorynum
    {
      get
      {
        return _tstestcategorynum;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _tstestcategorynum, value, "tstestcategorynum");
      }
    }

    private long _testtype;
    public long testtype
    {
      get
      {
        return _testtype;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _testtype, value, "testtype");
      }
    }

    /// <summary>
    /// Both string fields start at Default.ONBASE_DEFAULT_STRING rather than null. A new object
    /// holds that default until a setter or the mapper writes another value.
    /// </summary>
    private string _tstestname = Default.ONBASE_DEFAULT_STRING;
    public string tstestname
    {
      get
      {
        return _tstestname;
      }
      set
      {
        base.setFieldIfDifferent<string>(ref _tstestname, value, "tstestname");
      }
    }

    private long _tstestauthornum;
    public long tstestauthornum
    {
      get
      {
        return _tstestauthornum;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _tstestauthornum, value, "tstestauthornum");
      }
    }

    private string _tstesttext = Default.ONBASE_DEFAULT_STRING;
    public string tstesttext
    {
      get
      {
        return _tstesttext;
      }
      set
      {
        base.setFieldIfDifferent<string>(ref _tstesttext, value, "tstesttext");
      }
    }

    /// <summary>
    /// The creation, start and end dates all start at Default.ONBASE_DEFAULT_DATETIME, so an unset
    /// date reads back as that value.
    /// </summary>
    private System.DateTime _tstestcreationdate = Default.ONBASE_DEFAULT_DATETIME;
    public System.DateTime tstestcreationdate
    {
      get
      {
        return _tstestcreationdate;
      }
      set
      {
        base.setFieldIfDifferent<System.DateTime>(ref _tstestcreationdate, value, "tstestcreationdate");
      }
    }

    private System.DateTime _tsteststartdate = Default.ONBASE_DEFAULT_DATETIME;
    public System.DateTime tsteststartdate
    {
      get
      {
        return _tsteststartdate;
      }
      set
      {
        base.setFieldIfDifferent<System.DateTime>(ref _tsteststartdate, value, "tsteststartdate");
      }
    }

    /// <summary>
    /// No setter compares the start and end dates, so an end date earlier than the start date is
    /// stored as given.
    /// </summary>
    private System.DateTime _tstestenddate = Default.ONBASE_DEFAULT_DATETIME;
    public System.DateTime tstestenddate
    {
      get
      {
        return _tstestenddate;
      }
      set
      {
        base.setFieldIfDifferent<System.DateTime>(ref _tstestenddate, value, "tstestenddate");
      }
    }

    /// <summary>
    /// randomizequestions, donotrandomizelast, isactive and islocked are kept as longs and declared
    /// as Integer columns. Their setters accept any long, not only 0 or 1.
    /// </summary>
    private long _randomizequestions;
    public long randomizequestions
    {
      get
      {
        return _randomizequestions;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _randomizequestions, value, "randomizequestions");
      }
    }

    private long _donotrandomizelast;
    public long donotrandomizelast
    {
      get
      {
        return _donotrandomizelast;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _donotrandomizelast, value, "donotrandomizelast");
      }
    }

    /// <summary>
    /// minimumtopass and maxretries take any long, including zero or negative values, because their
    /// setters perform no bounds check.
    /// </summary>
    private long _minimumtopass;
    public long minimumtopass
    {
      get
      {
        return _minimumtopass;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _minimumtopass, value, "minimumtopass");
      }
    }

    private long _isactive;
    public long isactive
    {
      get
      {
        return _isactive;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _isactive, value, "isactive");
      }
    }

    /// <summary>
    /// Held as a single long. This class defines no bit meanings for it and passes the whole value
    /// through unchanged.
    /// </summary>
    private long _flags;
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _flags, value, "flags");
      }
    }

    private long _islocked;
    public long islocked
    {
      get
      {
        return _islocked;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _islocked, value, "islocked");
      }
    }

    private long _maxretries;
    public long maxretries
    {
      get
      {
        return _maxretries;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _maxretries, value, "maxretries");
      }
    }

    private long _tscertitemtypenum;
    public long tscertitemtypenum
    {
      get
      {
        return _tscertitemtypenum;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _tscertitemtypenum, value, "tscertitemtypenum");
      }
    }

    public tstests()
    {
    }

    private static string _tableName;
    public static string TableName
    {
      get
      {
        // Cached on first read. typeof(tstests).Name equals the table name passed to
        // TableDefinition in initTableDef, but a class rename would change this value and not the
        // table.
        if (_tableName == null)
        {
          _tableName = typeof(tstests).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Returns the shared static definition, so every tstests instance reports the same object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public static class Columns
    {
      public static readonly IntegerColumn TSTESTNUM = DatabaseColumn.Create<IntegerColumn>("tstestnum", _tableDef);
      public static readonly IntegerColumn TSTESTCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>("tstestcategorynum", _tableDef);
      public static readonly IntegerColumn TESTTYPE = DatabaseColumn.Create<IntegerColumn>("testtype", _tableDef);
      public static readonly CharColumn TSTESTNAME = DatabaseColumn.Create<CharColumn>("tstestname", _tableDef);
      public static readonly IntegerColumn TSTESTAUTHORNUM = DatabaseColumn.Create<IntegerColumn>("tstestauthornum", _tableDef);
      public static readonly VarcharColumn TSTESTTEXT = DatabaseColumn.Create<VarcharColumn>("tstesttext", _tableDef);
      public static readonly DateTimeColumn TSTESTCREATIONDATE = DatabaseColumn.Create<DateTimeColumn>("tstestcreationdate", _tableDef);
      public static readonly DateTimeColumn TSTESTSTARTDATE = DatabaseColumn.Create<DateTimeColumn>("tsteststartdate", _tableDef);
      public static readonly DateTimeColumn TSTESTENDDATE = DatabaseColumn.Create<DateTimeColumn>("tstestenddate", _tableDef);
      public static readonly IntegerColumn RANDOMIZEQUESTIONS = DatabaseColumn.Create<IntegerColumn>("randomizequestions", _tableDef);
      public static readonly IntegerColumn DONOTRANDOMIZELAST = DatabaseColumn.Create<IntegerColumn>("donotrandomizelast", _tableDef);
      public static readonly IntegerColumn MINIMUMTOPASS = DatabaseColumn.Create<IntegerColumn>("minimumtopass", _tableDef);
      public static readonly IntegerColumn ISACTIVE = DatabaseColumn.Create<IntegerColumn>("isactive", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn ISLOCKED = DatabaseColumn.Create<IntegerColumn>("islocked", _tableDef);
      public static readonly IntegerColumn MAXRETRIES = DatabaseColumn.Create<IntegerColumn>("maxretries", _tableDef);
      public static readonly IntegerColumn TSCERTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("tscertitemtypenum", _tableDef);
      /// <summary>
      /// All lists the seventeen handles in the same order as the columns array in initTableDef and
      /// the map action in InitializeColumns. Adding a column therefore means adding it in each of
      /// these places, plus ColumnNames.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TSTESTNUM, TSTESTCATEGORYNUM, TESTTYPE, TSTESTNAME, TSTESTAUTHORNUM, TSTESTTEXT, TSTESTCREATIONDATE, TSTESTSTARTDATE, TSTESTENDDATE
																	, RANDOMIZEQUESTIONS, DONOTRANDOMIZELAST, MINIMUMTOPASS, ISACTIVE, FLAGS, ISLOCKED, MAXRETRIES, TSCERTITEMTYPENUM });
    }    

    /// <summary>
    /// Plain constants with the same text as the handles in Columns. Being compile-time constants,
    /// they can be used where C# requires a constant, such as attribute arguments or switch case
    /// labels.
    /// </summary>
    public static class ColumnNames
    {
      public const string TSTESTNUM = "tstestnum";
      public const string TSTESTCATEGORYNUM = "tstestcategorynum";
      public const string TESTTYPE = "testtype";
      public const string TSTESTNAME = "tstestname";
      public const string TSTESTAUTHORNUM = "tstestauthornum";
      public const string TSTESTTEXT = "tstesttext";
      public const string TSTESTCREATIONDATE = "tstestcreationdate";
      public const string TSTESTSTARTDATE = "tsteststartdate";
      public const string TSTESTENDDATE = "tstestenddate";
      public const string RANDOMIZEQUESTIONS = "randomizequestions";
      public const string DONOTRANDOMIZELAST = "donotrandomizelast";
      public const string MINIMUMTOPASS = "minimumtopass";
      public const string ISACTIVE = "isactive";
      public const string FLAGS = "flags";
      public const string ISLOCKED = "islocked";
      public const string MAXRETRIES = "maxretries";
      public const string TSCERTITEMTYPENUM = "tscertitemtypenum";
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) 
    { 
      // The delegate captures this instance, and each MapColumn call receives a backing field by
      // reference together with its handle. The mapper can therefore read or write the field
      // directly, bypassing the setters and the base helper they call.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
      {
        objectMapper.MapColumn(ref _tstestnum, tstests.Columns.TSTESTNUM);
        objectMapper.MapColumn(ref _tstestcategorynum, tstests.Columns.TSTESTCATEGORYNUM);
        objectMapper.MapColumn(ref _testtype, tstests.Columns.TESTTYPE);
        objectMapper.MapColumn(ref _tstestname, tstests.Columns.TSTESTNAME);
        objectMapper.MapColumn(ref _tstestauthornum, tstests.Columns.TSTESTAUTHORNUM);
        objectMapper.MapColumn(ref _tstesttext, tstests.Columns.TSTESTTEXT);
        objectMapper.MapColumn(ref _tstestcreationdate, tstests.Columns.TSTESTCREATIONDATE);
        objectMapper.MapColumn(ref _tsteststartdate, tstests.Columns.TSTESTSTARTDATE);
        objectMapper.MapColumn(ref _tstestenddate, tstests.Columns.TSTESTENDDATE);
        objectMapper.MapColumn(ref _randomizequestions, tstests.Columns.RANDOMIZEQUESTIONS);
        objectMapper.MapColumn(ref _donotrandomizelast, tstests.Columns.DONOTRANDOMIZELAST);
        objectMapper.MapColumn(ref _minimumtopass, tstests.Columns.MINIMUMTOPASS);
        objectMapper.MapColumn(ref _isactive, tstests.Columns.ISACTIVE);
        objectMapper.MapColumn(ref _flags, tstests.Columns.FLAGS);
        objectMapper.MapColumn(ref _islocked, tstests.Columns.ISLOCKED);
        objectMapper.MapColumn(ref _maxretries, tstests.Columns.MAXRETRIES);
        objectMapper.MapColumn(ref _tscertitemtypenum, tstests.Columns.TSCERTITEMTYPENUM);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero, the long default, marks an unassigned key. A new object gets a key from KeyGenerator
      // under LegacyKeys.TSTestNum, while one that already holds, say, 1234 keeps it. The
      // generated key is written through the property setter, so the base helper sees it.
      if (this.tstestnum == 0)
      {
        this.tstestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TSTestNum);
      }
    }
    
    /// <summary>
    /// A constant false for every instance.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      // The array size, 17, must equal the number of entries filled in below. The index
      // definitions at the end pick columns by their position in this array.
      Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[17];
      columns[0] = new Meldanix.Data.ColumnDefinition("tstestnum", Meldanix.Data.DataType.Integer);
      // Property is the backing field name as a plain string. The compiler does not catch a field
      // rename, so each such string must be edited along with its field.
      columns[0].Property = "_tstestnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // Only this primary key column has a nonzero MaxNumKey; the other sixteen columns all set 0.
      columns[0].MaxNumKey = 670;
      columns[1] = new Meldanix.Data.ColumnDefinition("tstestcategorynum", Meldanix.Data.DataType.Integer);
      columns[1].Property = "_tstestcategorynum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new Meldanix.Data.ColumnDefinition("testtype", Meldanix.Data.DataType.Integer);
      columns[2].Property = "_testtype";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      // Declared as Char with length 100, whereas tstesttext below is String with length 64000.
      // The Columns class matches these with CharColumn and VarcharColumn.
      columns[3] = new Meldanix.Data.ColumnDefinition("tstestname", Meldanix.Data.DataType.Char, (long)(100));
      columns[3].Property = "_tstestname";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new Meldanix.Data.ColumnDefinition("tstestauthornum", Meldanix.Data.DataType.Integer);
      columns[4].Property = "_tstestauthornum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new Meldanix.Data.ColumnDefinition("tstesttext", Meldanix.Data.DataType.String, (long)(64000));
      columns[5].Property = "_tstesttext";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      // Positions 6 to 8 hold the three DateTime columns that back the date fields defaulting to
      // Default.ONBASE_DEFAULT_DATETIME.
      columns[6] = new Meldanix.Data.ColumnDefinition("tstestcreationdate", Meldanix.Data.DataType.DateTime);
      columns[6].Property = "_tstestcreationdate";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      columns[7] = new Meldanix.Data.ColumnDefinition("tsteststartdate", Meldanix.Data.DataType.DateTime);
      columns[7].Property = "_tsteststartdate";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;
      columns[8] = new Meldanix.Data.ColumnDefinition("tstestenddate", Meldanix.Data.DataType.DateTime);
      columns[8].Property = "_tstestenddate";
      columns[8].IsPrimary = false;
      columns[8].IsIdentity = false;
      columns[8].MaxNumKey = 0;
      columns[9] = new Meldanix.Data.ColumnDefinition("randomizequestions", Meldanix.Data.DataType.Integer);
      columns[9].Property = "_randomizequestions";
      columns[9].IsPrimary = false;
      columns[9].IsIdentity = false;
      columns[9].MaxNumKey = 0;
      columns[10] = new Meldanix.Data.ColumnDefinition("donotrandomizelast", Meldanix.Data.DataType.Integer);
      columns[10].Property = "_donotrandomizelast";
      columns[10].IsPrimary = false;
      columns[10].IsIdentity = false;
      columns[10].MaxNumKey = 0;
      columns[11] = new Meldanix.Data.ColumnDefinition("minimumtopass", Meldanix.Data.DataType.Integer);
      columns[11].Property = "_minimumtopass";
      columns[11].IsPrimary = false;
      columns[11].IsIdentity = false;
      columns[11].MaxNumKey = 0;
      columns[12] = new Meldanix.Data.ColumnDefinition("isactive", Meldanix.Data.DataType.Integer);
      columns[12].Property = "_isactive";
      columns[12].IsPrimary = false;
      columns[12].IsIdentity = false;
      columns[12].MaxNumKey = 0;
      columns[13] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
      columns[13].Property = "_flags";
      columns[13].IsPrimary = false;
      columns[13].IsIdentity = false;
      columns[13].MaxNumKey = 0;
      columns[14] = new Meldanix.Data.ColumnDefinition("islocked", Meldanix.Data.DataType.Integer);
      columns[14].Property = "_islocked";
      columns[14].IsPrimary = false;
      columns[14].IsIdentity = false;
      columns[14].MaxNumKey = 0;
      columns[15] = new Meldanix.Data.ColumnDefinition("maxretries", Meldanix.Data.DataType.Integer);
      columns[15].Property = "_maxretries";
      columns[15].IsPrimary = false;
      columns[15].IsIdentity = false;
      columns[15].MaxNumKey = 0;
      columns[16] = new Meldanix.Data.ColumnDefinition("tscertitemtypenum", Meldanix.Data.DataType.Integer);
      columns[16].Property = "_tscertitemtypenum";
      columns[16].IsPrimary = false;
      columns[16].IsIdentity = false;
      columns[16].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[3];
      // tstests1 is unique on columns[0], the key. tstests2 uses columns[1] (tstestcategorynum)
      // and tstests3 uses columns[4] (tstestauthornum), and neither sets IsUnique. Inserting a
      // column before position 4 would shift these indexes onto other columns.
      indexes[0] = new IndexDefinition("tstests1", new ColumnDefinition[1]{columns[0]}, DbSpace.Dranerel);
      indexes[0].IsUnique = true;
      indexes[1] = new IndexDefinition("tstests2", new ColumnDefinition[1]{columns[1]}, DbSpace.Dranerel);
      indexes[2] = new IndexDefinition("tstests3", new ColumnDefinition[1]{columns[4]}, DbSpace.Dranerel);
      // The definition also records typeof(tstests), which ties the table back to this class.
      return new Meldanix.Data.TableDefinition("tstests", columns, indexes, DbSpace.Dranerel, typeof(tstests), "dranerel");
    }
  }

}
