/*
 * Maps one row of the fcmpbcentryinstance table onto a serializable DataObject with nineteen typed
 * fields. When the type is first initialized, initTableDef builds a single static TableDefinition.
 * That definition describes the columns, their sizes, the primary key and three indexes.
 * GetTableDefinition hands this shared definition to the base class, and the nested Columns class
 * creates its column handles against it. Property setters send each write to setFieldIfDifferent
 * along with the column name, and InitializeColumns registers a map action that binds each backing
 * field by reference to its column. SetMaxnumKey fills a zero primary key from the legacy key
 * generator.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Only instance fields take part in serialization; static state such as the table definition and
  /// the cached table name is never part of an object's serialized form.
  /// </summary>
  [Serializable]
  public sealed class fcmpbcentryinstance : DataObject
  {
    /// <summary>
    /// Built by initTableDef as the type is initialized. Columns reads this field through
    /// fcmpbcentryinstance, so the field is set before any column handle is created. Every instance
    /// returns this same object from GetTableDefinition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Primary key backing field. It starts at the long default of 0, which SetMaxnumKey treats as
    /// not yet assigned.
    /// </summary>
    private long _fcpbcentryinstnum;
    /// <summary>
    /// String and date fields start from the shared constants in Default, not null or
    /// DateTime.MinValue, so a new unsaved object already holds those values.
    /// </summary>
    private string _fctitle = Default.ONBASE_DEFAULT_STRING;
    private string _fccategory = Default.ONBASE_DEFAULT_STRING;
    private long _fcpbcentrynum;
    private long _fcpbclistnum;
    private long _fcdescriptionnum;
    private long _fcnotestonum;
    private long _fcnotesfromnum;
    private long _fcmnotenum;
    private long _fcentitynum;
    private long _fccompanynum;
    private long _preparerusernum;
    private long _reviewerusernum;
    private long _reviewer2usernum;
    private long _status;
    private DateTime _fcduedate = Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _fccompleteddate = Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    private string _fcpbcauditorid = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Filled lazily by the TableName getter; no constructor sets it.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// The base class reads the schema through this override. All instances share one static
    /// definition, so any change to it affects every object of this type.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    
    /// <summary>
    /// Typed column handles, each created by name against _tableDef. The name strings repeat those
    /// in ColumnNames and initTableDef, so renaming a column means editing all three places, plus
    /// the backing field named in the Property string.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FCPBCENTRYINSTNUM = DatabaseColumn.Create<IntegerColumn>("fcpbcentryinstnum", fcmpbcentryinstance._tableDef);
      public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", fcmpbcentryinstance._tableDef);
      public static readonly CharColumn FCCATEGORY = DatabaseColumn.Create<CharColumn>("fccategory", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FCPBCENTRYNUM = DatabaseColumn.Create<IntegerColumn>("fcpbcentrynum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FCPBCLISTNUM = DatabaseColumn.Create<IntegerColumn>("fcpbclistnum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FCDESCRIPTIONNUM = DatabaseColumn.Create<IntegerColumn>("fcdescriptionnum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FCNOTESTONUM = DatabaseColumn.Create<IntegerColumn>("fcnotestonum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FCNOTESFROMNUM = DatabaseColumn.Create<IntegerColumn>("fcnotesfromnum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FCMNOTENUM = DatabaseColumn.Create<IntegerColumn>("fcmnotenum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn PREPARERUSERNUM = DatabaseColumn.Create<IntegerColumn>("preparerusernum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", fcmpbcentryinstance._tableDef);
      public static readonly DateTimeColumn FCDUEDATE = DatabaseColumn.Create<DateTimeColumn>("fcduedate", fcmpbcentryinstance._tableDef);
      public static readonly DateTimeColumn FCCOMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("fccompleteddate", fcmpbcentryinstance._tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", fcmpbcentryinstance._tableDef);
      public static readonly CharColumn FCPBCAUDITORID = DatabaseColumn.Create<CharColumn>("fcpbcauditorid", fcmpbcentryinstance._tableDef);
      /// <summary>
      /// All lists the nineteen columns in the same order as the columns array in initTableDef and
      /// the map action in InitializeColumns, so a new column has to be added to every one of these
      /// lists.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(FCPBCENTRYINSTNUM, FCTITLE, FCCATEGORY, FCPBCENTRYNUM, FCPBCLISTNUM, FCDESCRIPTIONNUM, FCNOTESTONUM, FCNOTESFROMNUM, FCMNOTENUM, FCENTITYNUM, FCCOMPANYNUM, PREPARERUSERNUM, REVIEWERUSERNUM, REVIEWER2USERNUM, STATUS, FCDUEDATE, FCCOMPLETEDDATE, FLAGS, FCPBCAUDITORID);
    } 
    
    /// <summary>
    /// Compile-time constants for the same names. They can be used where a constant expression is
    /// required, such as attribute arguments or switch labels, and because constants are inlined,
    /// reading them does not initialize Columns or build the table definition.
    /// </summary>
    public static class ColumnNames
    {
      public const string FCPBCENTRYINSTNUM = "fcpbcentryinstnum";
      public const string FCTITLE = "fctitle";
      public const string FCCATEGORY = "fccategory";
      public const string FCPBCENTRYNUM = "fcpbcentrynum";
      public const string FCPBCLISTNUM = "fcpbclistnum";
      public const string FCDESCRIPTIONNUM = "fcdescriptionnum";
      public const string FCNOTESTONUM = "fcnotestonum";
      public const string FCNOTESFROMNUM = "fcnotesfromnum";
      public const string FCMNOTENUM = "fcmnotenum";
      public const string FCENTITYNUM = "fcentitynum";
      public const string FCCOMPANYNUM = "fccompanynum";
      public const string PREPARERUSERNUM = "preparerusernum";
      public const string REVIEWERUSERNUM = "reviewerusernum";
      public const string REVIEWER2USERNUM = "reviewer2usernum";
      public const string STATUS = "status";
      public const string FCDUEDATE = "fcduedate";
      public const string FCCOMPLETEDDATE = "fccompleteddate";
      public const string FLAGS = "flags";
      public const string FCPBCAUDITORID = "fcpbcauditorid";
    } 
    
    /// <summary>
    /// Primary key property. A key assigned by hand and one generated by SetMaxnumKey both pass
    /// through this setter.
    /// </summary>
    public long fcpbcentryinstnum
    {
      get
      {
        return _fcpbcentryinstnum;
      }
      // The first write through any setter initializes the nested Columns class, because its Name
      // is read here before the call.
      set
      {
        setFieldIfDifferent(ref _fcpbcentryinstnum, value, Columns.FCPBCENTRYINSTNUM.Name);
      }
    }
    
    /// <summary>
    /// The column definition gives this value a length of 255; the setter passes it on unchanged.
    /// </summary>
    public string fctitle
    {
      get
      {
        return _fctitle;
      }
      set
      {
        setFieldIfDifferent(ref _fctitle, value, Columns.FCTITLE.Name);
      }
    }
    
    /// <summary>
    /// The column definition gives this value a length of 100.
    /// </summary>
    public string fccategory
    {
      get
      {
        return _fccategory;
      }
      set
      {
        setFieldIfDifferent(ref _fccategory, value, Columns.FCCATEGORY.Name);
      }
    }
    
    public long fcpbcentrynum
    {
      get
      {
        return _fcpbcentrynum;
      }
      set
      {
        setFieldIfDifferent(ref _fcpbcentrynum, value, Columns.FCPBCENTRYNUM.Name);
      }
    }
    
    public long fcpbclistnum
    {
      get
      {
        return _fcpbclistnum;
      }
      set
      {
        setFieldIfDifferent(ref _fcpbclistnum, value, Columns.FCPBCLISTNUM.Name);
      }
    }
    
    public long fcdescriptionnum
    {
      get
      {
        return _fcdescriptionnum;
      }
      set
      {
        setFieldIfDifferent(ref _fcdescriptionnum, value, Columns.FCDESCRIPTIONNUM.Name);
      }
    }
    
    public long fcnotestonum
    {
      get
      {
        return _fcnotestonum;
      }
      set
      {
        setFieldIfDifferent(ref _fcnotestonum, value, Columns.FCNOTESTONUM.Name);
      }
    }
    
    public long fcnotesfromnum
    {
      get
      {
        return _fcnotesfromnum;
      }
      set
      {
        setFieldIfDifferent(ref _fcnotesfromnum, value, Columns.FCNOTESFROMNUM.Name);
      }
    }
    
    public long fcmnotenum
    {
      get
      {
        return _fcmnotenum;
      }
      set
      {
        setFieldIfDifferent(ref _fcmnotenum, value, Columns.FCMNOTENUM.Name);
      }
    }
    
    public long fcentitynum
    {
      get
      {
        return _fcentitynum;
      }
      set
      {
        setFieldIfDifferent(ref _fcentitynum, value, Columns.FCENTITYNUM.Name);
      }
    }
    
    public long fccompanynum
    {
      get
      {
        return _fccompanynum;
      }
      set
      {
        setFieldIfDifferent(ref _fccompanynum, value, Columns.FCCOMPANYNUM.Name);
      }
    }
    
    public long preparerusernum
    {
      get
      {
        return _preparerusernum;
      }
      set
      {
        setFieldIfDifferent(ref _preparerusernum, value, Columns.PREPARERUSERNUM.Name);
      }
    }
    
    public long reviewerusernum
    {
      get
      {
        return _reviewerusernum;
      }
      set
      {
        setFieldIfDifferent(ref _reviewerusernum, value, Columns.REVIEWERUSERNUM.Name);
      }
    }
    
    public long reviewer2usernum
    {
      get
      {
        return _reviewer2usernum;
      }
      set
      {
        setFieldIfDifferent(ref _reviewer2usernum, value, Columns.REVIEWER2USERNUM.Name);
      }
    }
    
    /// <summary>
    /// Stored as a plain integer column; this class defines no named values for it.
    /// </summary>
    public long status
    {
      get
      {
        return _status;
      }
      set
      {
        setFieldIfDifferent(ref _status, value, Columns.STATUS.Name);
      }
    }
    
    /// <summary>
    /// Starts at Default.ONBASE_DEFAULT_DATETIME until it is assigned or loaded.
    /// </summary>
    public DateTime fcduedate
    {
      get
      {
        return _fcduedate;
      }
      set
      {
        setFieldIfDifferent(ref _fcduedate, value, Columns.FCDUEDATE.Name);
      }
    }
    
    /// <summary>
    /// Like fcduedate, this starts at the shared default date, so a freshly created object carries
    /// that value here.
    /// </summary>
    public DateTime fccompleteddate
    {
      get
      {
        return _fccompleteddate;
      }
      set
      {
        setFieldIfDifferent(ref _fccompleteddate, value, Columns.FCCOMPLETEDDATE.Name);
      }
    }
    
    /// <summary>
    /// Integer column with no bit values defined in this class; any meaning comes from code that
    /// reads it.
    /// </summary>
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name);
      }
    }
    
    /// <summary>
    /// The column definition gives this value a length of 50.
    /// </summary>
    public string fcpbcauditorid
    {
      get
      {
        return _fcpbcauditorid;
      }
      set
      {
        setFieldIfDifferent(ref _fcpbcauditorid, value, Columns.FCPBCAUDITORID.Name);
      }
    }
    
    /// <summary>
    /// Static, so it can be read without an instance; unlike Columns, reading it does not depend on
    /// the column handles.
    /// </summary>
    public static string TableName
    {
      get
      {
        // Computed on the first read and cached after that. typeof(...).Name gives the unqualified
        // class name, "fcmpbcentryinstance", which matches the table name passed to
        // TableDefinition in initTableDef.
        if (_tableName == null)
        {
          _tableName = typeof(fcmpbcentryinstance).Name;
        }
        return _tableName;
      }
    }
    
    /// <summary>
    /// Supplies the base class with the field-to-column binding. The fields are listed in the same
    /// order as Columns.All and the definition array.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The delegate is handed to the builder, not run here. Each field is passed by ref, so the
      // mapper can read or assign the backing field directly without going through the property
      // setters.
      builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
      {
        objectMapper.MapColumn(ref _fcpbcentryinstnum, fcmpbcentryinstance.Columns.FCPBCENTRYINSTNUM);
        objectMapper.MapColumn(ref _fctitle, fcmpbcentryinstance.Columns.FCTITLE);
        objectMapper.MapColumn(ref _fccategory, fcmpbcentryinstance.Columns.FCCATEGORY);
        objectMapper.MapColumn(ref _fcpbcentrynum, fcmpbcentryinstance.Columns.FCPBCENTRYNUM);
        objectMapper.MapColumn(ref _fcpbclistnum, fcmpbcentryinstance.Columns.FCPBCLISTNUM);
        objectMapper.MapColumn(ref _fcdescriptionnum, fcmpbcentryinstance.Columns.FCDESCRIPTIONNUM);
        objectMapper.MapColumn(ref _fcnotestonum, fcmpbcentryinstance.Columns.FCNOTESTONUM);
        objectMapper.MapColumn(ref _fcnotesfromnum, fcmpbcentryinstance.Columns.FCNOTESFROMNUM);
        objectMapper.MapColumn(ref _fcmnotenum, fcmpbcentryinstance.Columns.FCMNOTENUM);
        objectMapper.MapColumn(ref _fcentitynum, fcmpbcentryinstance.Columns.FCENTITYNUM);
        objectMapper.MapColumn(ref _fccompanynum, fcmpbcentryinstance.Columns.FCCOMPANYNUM);
        objectMapper.MapColumn(ref _preparerusernum, fcmpbcentryinstance.Columns.PREPARERUSERNUM);
        objectMapper.MapColumn(ref _reviewerusernum, fcmpbcentryinstance.Columns.REVIEWERUSERNUM);
        objectMapper.MapColumn(ref _reviewer2usernum, fcmpbcentryinstance.Columns.REVIEWER2USERNUM);
        objectMapper.MapColumn(ref _status, fcmpbcentryinstance.Columns.STATUS);
        objectMapper.MapColumn(ref _fcduedate, fcmpbcentryinstance.Columns.FCDUEDATE);
        objectMapper.MapColumn(ref _fccompleteddate, fcmpbcentryinstance.Columns.FCCOMPLETEDDATE);
        objectMapper.MapColumn(ref _flags, fcmpbcentryinstance.Columns.FLAGS);
        objectMapper.MapColumn(ref _fcpbcauditorid, fcmpbcentryinstance.Columns.FCPBCAUDITORID);
      });
    }
    
    /// <summary>
    /// Gives a new object its primary key from the legacy generator, keyed by the data source name
    /// and LegacyKeys.FCPBCEntryInstNum.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero means unassigned. For example, a new object with key 0 receives a generated value; a
      // second call then finds that value nonzero and does nothing. A row loaded with key 42 also
      // keeps 42.
      if (fcpbcentryinstnum == 0)
        fcpbcentryinstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCPBCEntryInstNum);
    }
    
    /// <summary>
    /// Fixed at false for this type. The key column is not an identity, so its value comes from
    /// SetMaxnumKey.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }
    
    /// <summary>
    /// Runs once, from the static field initializer of _tableDef. It returns the full schema:
    /// nineteen column definitions, three index definitions and the table name.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // The key column is the only one with IsPrimary true and the only one with a nonzero
      // MaxNumKey. IsIdentity is false, so its values come from SetMaxnumKey.
      ColumnDefinition fcpbcentryinstnum = new ColumnDefinition("fcpbcentryinstnum", DataType.Integer);
      // Property holds the private backing field's name, with its underscore, not the public
      // property's name. Renaming a field means updating these strings as well.
      fcpbcentryinstnum.Property = "_fcpbcentryinstnum";
      fcpbcentryinstnum.IsPrimary = true;
      fcpbcentryinstnum.IsIdentity = false;
      fcpbcentryinstnum.MaxNumKey = 681;
      // Char columns carry a length: 255 here, 100 for fccategory and 50 for fcpbcauditorid.
      // Integer and date columns are created without one.
      ColumnDefinition fctitle = new ColumnDefinition("fctitle", DataType.Char, 255);
      fctitle.Property = "_fctitle";
      fctitle.IsPrimary = false;
      fctitle.IsIdentity = false;
      fctitle.MaxNumKey = 0;
      ColumnDefinition fccategory = new ColumnDefinition("fccategory", DataType.Char, 100);
      fccategory.Property = "_fccategory";
      fccategory.IsPrimary = false;
      fccategory.IsIdentity = false;
      fccategory.MaxNumKey = 0;
      // Every non-key column follows the same pattern: not primary, not identity, MaxNumKey 0.
      ColumnDefinition fcpbcentrynum = new ColumnDefinition("fcpbcentrynum", DataType.Integer);
      fcpbcentrynum.Property = "_fcpbcentrynum";
      fcpbcentrynum.IsPrimary = false;
      fcpbcentrynum.IsIdentity = false;
      fcpbcentrynum.MaxNumKey = 0;
      ColumnDefinition fcpbclistnum = new ColumnDefinition("fcpbclistnum", DataType.Integer);
      fcpbclistnum.Property = "_fcpbclistnum";
      fcpbclistnum.IsPrimary = false;
      fcpbclistnum.IsIdentity = false;
      fcpbclistnum.MaxNumKey = 0;
      ColumnDefinition fcdescriptionnum = new ColumnDefinition("fcdescriptionnum", DataType.Integer);
      fcdescriptionnum.Property = "_fcdescriptionnum";
      fcdescriptionnum.IsPrimary = false;
      fcdescriptionnum.IsIdentity = false;
      fcdescriptionnum.MaxNumKey = 0;
      ColumnDefinition fcnotestonum = new ColumnDefinition("fcnotestonum", DataType.Integer);
      fcnotestonum.Property = "_fcnotestonum";
      fcnotestonum.IsPrimary = false;
      fcnotestonum.IsIdentity = false;
      fcnotestonum.MaxNumKey = 0;
      ColumnDefinition fcnotesfromnum = new ColumnDefinition("fcnotesfromnum", DataType.Integer);
      fcnotesfromnum.Property = "_fcnotesfromnum";
      fcnotesfromnum.IsPrimary = false;
      fcnotesfromnum.IsIdentity = false;
      fcnotesfromnum.MaxNumKey = 0;
      ColumnDefinition fcmnotenum = new ColumnDefinition("fcmnotenum", DataType.Integer);
      fcmnotenum.Property = "_fcmnotenum";
      fcmnotenum.IsPrimary = false;
      fcmnotenum.IsIdentity = false;
      fcmnotenum.MaxNumKey = 0;
      ColumnDefinition fcentitynum = new ColumnDefinition("fcentitynum", DataType.Integer);
      fcentitynum.Property = "_fcentitynum";
      fcentitynum.IsPrimary = false;
      fcentitynum.IsIdentity = false;
      fcentitynum.MaxNumKey = 0;
      ColumnDefinition fccompanynum = new ColumnDefinition("fccompanynum", DataType.Integer);
      fccompanynum.Property = "_fccompanynum";
      fccompanynum.IsPrimary = false;
      fccompanynum.IsIdentity = false;
      fccompanynum.MaxNumKey = 0;
      ColumnDefinition preparerusernum = new ColumnDefinition("preparerusernum", DataType.Integer);
      preparerusernum.Property = "_preparerusernum";
      preparerusernum.IsPrimary = false;
      preparerusernum.IsIdentity = false;
      preparerusernum.MaxNumKey = 0;
      ColumnDefinition reviewerusernum = new ColumnDefinition("reviewerusernum", DataType.Integer);
      reviewerusernum.Property = "_reviewerusernum";
      reviewerusernum.IsPrimary = false;
      reviewerusernum.IsIdentity = false;
      reviewerusernum.MaxNumKey = 0;
      ColumnDefinition reviewer2usernum = new ColumnDefinition("reviewer2usernum", DataType.Integer);
      reviewer2usernum.Property = "_reviewer2usernum";
      reviewer2usernum.IsPrimary = false;
      reviewer2usernum.IsIdentity = false;
      reviewer2usernum.MaxNumKey = 0;
      ColumnDefinition status = new ColumnDefinition("status", DataType.Integer);
      status.Property = "_status";
      status.IsPrimary = false;
      status.IsIdentity = false;
      status.MaxNumKey = 0;
      // The two date columns use DataType.DateTime and take no length.
      ColumnDefinition fcduedate = new ColumnDefinition("fcduedate", DataType.DateTime);
      fcduedate.Property = "_fcduedate";
      fcduedate.IsPrimary = false;
      fcduedate.IsIdentity = false;
      fcduedate.MaxNumKey = 0;
      ColumnDefinition fccompleteddate = new ColumnDefinition("fccompleteddate", DataType.DateTime);
      fccompleteddate.Property = "_fccompleteddate";
      fccompleteddate.IsPrimary = false;
      fccompleteddate.IsIdentity = false;
      fccompleteddate.MaxNumKey = 0;
      ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer);
      flags.Property = "_flags";
      flags.IsPrimary = false;
      flags.IsIdentity = false;
      flags.MaxNumKey = 0;
      ColumnDefinition fcpbcauditorid = new ColumnDefinition("fcpbcauditorid", DataType.Char, 50);
      fcpbcauditorid.Property = "_fcpbcauditorid";
      fcpbcauditorid.IsPrimary = false;
      fcpbcauditorid.IsIdentity = false;
      fcpbcauditorid.MaxNumKey = 0;
      // The array order matches the field declarations, Columns.All and the map action.
      ColumnDefinition[] columns = new ColumnDefinition[] {
        fcpbcentryinstnum,
        fctitle,
        fccategory,
        fcpbcentrynum,
        fcpbclistnum,
        fcdescriptionnum,
        fcnotestonum,
        fcnotesfromnum,
        fcmnotenum,
        fcentitynum,
        fccompanynum,
        preparerusernum,
        reviewerusernum,
        reviewer2usernum,
        status,
        fcduedate,
        fccompleteddate,
        flags,
        fcpbcauditorid};
      // The first index covers only the primary key and is the one set unique.
      IndexDefinition fcmpbcentryinstance1 = new IndexDefinition("fcmpbcentryinstance1", new ColumnDefinition[] {
        fcpbcentryinstnum}, DbSpace.UserSpace);
      fcmpbcentryinstance1.IsUnique = true;
      // These two indexes cover fcpbclistnum and fcpbcentrynum; IsUnique is not set on them here.
      IndexDefinition fcmpbcentryinstance2 = new IndexDefinition("fcmpbcentryinstance2", new ColumnDefinition[] {
        fcpbclistnum}, DbSpace.UserSpace);
      IndexDefinition fcmpbcentryinstance3 = new IndexDefinition("fcmpbcentryinstance3", new ColumnDefinition[] {
        fcpbcentrynum}, DbSpace.UserSpace);
      IndexDefinition[] indexes = new IndexDefinition[] {
        fcmpbcentryinstance1,
        fcmpbcentryinstance2,
        fcmpbcentryinstance3};
      // The name string equals what TableName returns. The type argument ties the definition back
      // to this class, and the table is placed in DbSpace.UserSpace like its indexes.
      return new TableDefinition("fcmpbcentryinstance", columns, indexes, DbSpace.UserSpace, typeof(fcmpbcentryinstance), "dranerel");
    }
    
    /// <summary>
    /// Does nothing itself: each field keeps its initializer, so the key is 0 and strings and dates
    /// hold the Default values until they are set or loaded.
    /// </summary>
    public fcmpbcentryinstance()
    {	
    }
  }
}
