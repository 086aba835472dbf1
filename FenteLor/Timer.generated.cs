/*
 * Maps one row of the timerinfo table onto a serializable DataObject with 23 columns, each held
 * three ways: a name constant in ColumnNames, a typed column object in Columns, and a private
 * backing field exposed by a property. initTableDef builds the schema once into the static
 * _tableDef. GetTableDefinition and every Columns entry read that field, so the schema exists
 * before any column object is created. InitializeColumns ties each backing field to its column
 * object for the mapper. SetMaxnumKey fills the primary key from KeyGenerator only while it is
 * still 0. The column order is the same in ColumnNames, Columns, the fields, the map action and
 * initTableDef.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

  /// <summary>
  /// Represents a DataObject for the timerinfo table.
  /// </summary>
  [Serializable]
  public sealed class timerinfo : DataObject {

    /// <summary>
    /// Contains the name of all columns in the timerinfo table.
    /// </summary>
    public static class ColumnNames {
      /// <summary>
      /// These string constants repeat the literals passed to DatabaseColumn.Create and
      /// ColumnDefinition below rather than being referenced by them. Renaming a column therefore
      /// means editing all three places.
      /// </summary>
      public const string TIMERINFONUM = "timerinfonum";
      public const string TIMERINFONAME = "timerinfoname";
      public const string ASSIGNEDWKS = "assignedwks";
      public const string TIMERTYPE = "timertype";
      public const string INTERVALCOUNT = "intervalcount";
      public const string INTERVALUNIT = "intervalunit";
      public const string DAYOFWEEK = "dayofweek";
      public const string TIMEOFDAY = "timeofday";
      public const string PROCESSORNAME = "processorname";
      public const string LASTRUN = "lastrun";
      public const string EXPIREDATE = "expiredate";
      public const string TIMERFLAGS = "timerflags";
      public const string TIMERTIME = "timertime";
      public const string TIMERDAY = "timerday";
      public const string TIMERMONTH = "timermonth";
      public const string TIMERYEAR = "timeryear";
      public const string TIMERADJUSTMENT = "timeradjustment";
      public const string CREATEDATE = "createdate";
      public const string LASTRESET = "lastreset";
      public const string EXECUTIONCOUNT = "executioncount";
      public const string TOTALRUNTIME = "totalruntime";
      public const string LASTRUNTIME = "lastruntime";
      public const string MAXRUNTIME = "maxruntime";
    }

    /// <summary>
    /// Contains the <see cref="DataColumn"/> instances for all
    /// columns in the timerinfo table.
    /// </summary>
    public static class Columns {
      /// <summary>
      /// Each column object is created against _tableDef. Reading that private field from this
      /// nested class forces timerinfo's static initializer to run first, so initTableDef has
      /// already returned and the definition is not null when these fields are set.
      /// </summary>
      public static readonly IntegerColumn TIMERINFONUM = DatabaseColumn.Create<IntegerColumn>("timerinfonum", _tableDef);
      public static readonly CharColumn TIMERINFONAME = DatabaseColumn.Create<CharColumn>("timerinfoname", _tableDef);
      public static readonly IntegerColumn ASSIGNEDWKS = DatabaseColumn.Create<IntegerColumn>("assignedwks", _tableDef);
      public static readonly IntegerColumn TIMERTYPE = DatabaseColumn.Create<IntegerColumn>("timertype", _tableDef);
      public static readonly IntegerColumn INTERVALCOUNT = DatabaseColumn.Create<IntegerColumn>("intervalcount", _tableDef);
      public static readonly IntegerColumn INTERVALUNIT = DatabaseColumn.Create<IntegerColumn>("intervalunit", _tableDef);
      public static readonly IntegerColumn DAYOFWEEK = DatabaseColumn.Create<IntegerColumn>("dayofweek", _tableDef);
      /// <summary>
      /// The generic type of each entry follows its DataType in initTableDef: IntegerColumn for
      /// INTEGER, CharColumn for CHAR, and DateTimeColumn for DATETIME, as here for columns[7].
      /// </summary>
      public static readonly DateTimeColumn TIMEOFDAY = DatabaseColumn.Create<DateTimeColumn>("timeofday", _tableDef);
      public static readonly CharColumn PROCESSORNAME = DatabaseColumn.Create<CharColumn>("processorname", _tableDef);
      public static readonly DateTimeColumn LASTRUN = DatabaseColumn.Create<DateTimeColumn>("lastrun", _tableDef);
      public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("expiredate", _tableDef);
      public static readonly IntegerColumn TIMERFLAGS = DatabaseColumn.Create<IntegerColumn>("timerflags", _tableDef);
      public static readonly IntegerColumn TIMERTIME = DatabaseColumn.Create<IntegerColumn>("timertime", _tableDef);
      public static readonly IntegerColumn TIMERDAY = DatabaseColumn.Create<IntegerColumn>("timerday", _tableDef);
      public static readonly IntegerColumn TIMERMONTH = DatabaseColumn.Create<IntegerColumn>("timermonth", _tableDef);
      public static readonly IntegerColumn TIMERYEAR = DatabaseColumn.Create<IntegerColumn>("timeryear", _tableDef);
      public static readonly IntegerColumn TIMERADJUSTMENT = DatabaseColumn.Create<IntegerColumn>("timeradjustment", _tableDef);
      public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
      public static readonly DateTimeColumn LASTRESET = DatabaseColumn.Create<DateTimeColumn>("lastreset", _tableDef);
      public static readonly IntegerColumn EXECUTIONCOUNT = DatabaseColumn.Create<IntegerColumn>("executioncount", _tableDef);
      public static readonly IntegerColumn TOTALRUNTIME = DatabaseColumn.Create<IntegerColumn>("totalruntime", _tableDef);
      public static readonly IntegerColumn LASTRUNTIME = DatabaseColumn.Create<IntegerColumn>("lastruntime", _tableDef);
      public static readonly IntegerColumn MAXRUNTIME = DatabaseColumn.Create<IntegerColumn>("maxruntime", _tableDef);
      /// <summary>
      /// All groups the 23 column objects in table order, the same order as columns[0] to
      /// columns[22] in initTableDef.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(TIMERINFONUM, TIMERINFONAME, ASSIGNEDWKS, TIMERTYPE, INTERVALCOUNT, INTERVALUNIT, DAYOFWEEK, TIMEOFDAY, PROCESSORNAME, LASTRUN, EXPIREDATE, TIMERFLAGS, TIMERTIME, TIMERDAY, TIMERMONTH, TIMERYEAR, TIMERADJUSTMENT, CREATEDATE, LASTRESET, EXECUTIONCOUNT, TOTALRUNTIME, LASTRUNTIME, MAXRUNTIME);
    }

    /// <summary>
    /// Built once during type initialization. initTableDef must not read Columns, because the
    /// Columns initializers read this field and would see it still null while that first run is in
    /// progress.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Every instance returns the same shared definition, so the schema is not rebuilt per object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    // Vars
    private long _timerinfonum;
    /// <summary>
    /// String and DateTime fields start at the shared defaults from FenteLor.Common.Default, while
    /// the long fields start at 0. A new object therefore has timerinfonum 0, which SetMaxnumKey
    /// treats as having no key yet.
    /// </summary>
    private String _timerinfoname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _assignedwks;
    private long _timertype;
    private long _intervalcount;
    private long _intervalunit;
    private long _dayofweek;
    private DateTime _timeofday = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private String _processorname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// lastrun, expiredate, createdate and lastreset start at the same shared default as timeofday.
    /// An object that has not been loaded can't be told apart from one whose stored value equals
    /// that default.
    /// </summary>
    private DateTime _lastrun = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _expiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _timerflags;
    private long _timertime;
    private long _timerday;
    private long _timermonth;
    private long _timeryear;
    private long _timeradjustment;
    private DateTime _createdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _lastreset = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// The run counters and runtimes are independent longs. Nothing in this class derives one from
    /// another or updates them when another changes.
    /// </summary>
    private long _executioncount;
    private long _totalruntime;
    private long _lastruntime;
    private long _maxruntime;

    ///<summary>
    ///Gets and sets the value of the primary key column timerinfonum.
    ///</summary>
    public long timerinfonum {
      get { return _timerinfonum; }
      // Every setter passes its backing field by ref, together with the column name as text, to
      // setFieldIfDifferent instead of assigning directly. All writes through the properties go
      // through that one base-class call.
      set { setFieldIfDifferent<long>(ref _timerinfonum, value, "timerinfonum"); }
    }

    ///<summary>
    ///Gets and sets the value of column timerinfoname.
    ///</summary>
    public String timerinfoname {
      get { return _timerinfoname; }
      set { setFieldIfDifferent<String>(ref _timerinfoname, value, "timerinfoname"); }
    }

    ///<summary>
    ///Gets and sets the value of column assignedwks.
    ///</summary>
    public long assignedwks {
      get { return _assignedwks; }
      set { setFieldIfDifferent<long>(ref _assignedwks, value, "assignedwks"); }
    }

    ///<summary>
    ///Gets and sets the value of column timertype.
    ///</summary>
    public long timertype {
      get { return _timertype; }
      set { setFieldIfDifferent<long>(ref _timertype, value, "timertype"); }
    }

    ///<summary>
    ///Gets and sets the value of column intervalcount.
    ///</summary>
    public long intervalcount {
      get { return _intervalcount; }
      set { setFieldIfDifferent<long>(ref _intervalcount, value, "intervalcount"); }
    }

    ///<summary>
    ///Gets and sets the value of column intervalunit.
    ///</summary>
    public long intervalunit {
      get { return _intervalunit; }
      set { setFieldIfDifferent<long>(ref _intervalunit, value, "intervalunit"); }
    }

    ///<summary>
    ///Gets and sets the value of column dayofweek.
    ///</summary>
    public long dayofweek {
      get { return _dayofweek; }
      set { setFieldIfDifferent<long>(ref _dayofweek, value, "dayofweek"); }
    }

    ///<summary>
    ///Gets and sets the value of column timeofday.
    ///</summary>
    public DateTime timeofday {
      get { return _timeofday; }
      set { setFieldIfDifferent<DateTime>(ref _timeofday, value, "timeofday"); }
    }

    ///<summary>
    ///Gets and sets the value of column processorname.
    ///</summary>
    public String processorname {
      get { return _processorname; }
      set { setFieldIfDifferent<String>(ref _processorname, value, "processorname"); }
    }

    ///<summary>
    ///Gets and sets the value of column lastrun.
    ///</summary>
    public DateTime lastrun {
      get { return _lastrun; }
      set { setFieldIfDifferent<DateTime>(ref _lastrun, value, "lastrun"); }
    }

    ///<summary>
    ///Gets and sets the value of column expiredate.
    ///</summary>
    public DateTime expiredate {
      get { return _expiredate; }
      set { setFieldIfDifferent<DateTime>(ref _expiredate, value, "expiredate"); }
    }

    ///<summary>
    ///Gets and sets the value of column timerflags.
    ///</summary>
    public long timerflags {
      get { return _timerflags; }
      set { setFieldIfDifferent<long>(ref _timerflags, value, "timerflags"); }
    }

    ///<summary>
    ///Gets and sets the value of column timertime.
    ///</summary>
    public long timertime {
      get { return _timertime; }
      set { setFieldIfDifferent<long>(ref _timertime, value, "timertime"); }
    }

    ///<summary>
    ///Gets and sets the value of column timerday.
    ///</summary>
    public long timerday {
      get { return _timerday; }
      set { setFieldIfDifferent<long>(ref _timerday, value, "timerday"); }
    }

    ///<summary>
    ///Gets and sets the value of column timermonth.
    ///</summary>
    public long timermonth {
      get { return _timermonth; }
      set { setFieldIfDifferent<long>(ref _timermonth, value, "timermonth"); }
    }

    ///<summary>
    ///Gets and sets the value of column timeryear.
    ///</summary>
    public long timeryear {
      get { return _timeryear; }
      set { setFieldIfDifferent<long>(ref _timeryear, value, "timeryear"); }
    }

    ///<summary>
    ///Gets and sets the value of column timeradjustment.
    ///</summary>
    public long timeradjustment {
      get { return _timeradjustment; }
      set { setFieldIfDifferent<long>(ref _timeradjustment, value, "timeradjustment"); }
    }

    ///<summary>
    ///Gets and sets the value of column createdate.
    ///</summary>
    public DateTime createdate {
      get { return _createdate; }
      set { setFieldIfDifferent<DateTime>(ref _createdate, value, "createdate"); }
    }

    ///<summary>
    ///Gets and sets the value of column lastreset.
    ///</summary>
    public DateTime lastreset {
      get { return _lastreset; }
      set { setFieldIfDifferent<DateTime>(ref _lastreset, value, "lastreset"); }
    }

    ///<summary>
    ///Gets and sets the value of column executioncount.
    ///</summary>
    public long executioncount {
      get { return _executioncount; }
      set { setFieldIfDifferent<long>(ref _executioncount, value, "executioncount"); }
    }

    ///<summary>
    ///Gets and sets the value of column totalruntime.
    ///</summary>
    public long totalruntime {
      get { return _totalruntime; }
      set { setFieldIfDifferent<long>(ref _totalruntime, value, "totalruntime"); }
    }

    ///<summary>
    ///Gets and sets the value of column lastruntime.
    ///</summary>
    public long lastruntime {
      get { return _lastruntime; }
      set { setFieldIfDifferent<long>(ref _lastruntime, value, "lastruntime"); }
    }

    ///<summary>
    ///Gets and sets the value of column maxruntime.
    ///</summary>
    public long maxruntime {
      get { return _maxruntime; }
      set { setFieldIfDifferent<long>(ref _maxruntime, value, "maxruntime"); }
    }

    ///<summary>
    ///Gets the name of this table.
    ///</summary>
    private static String _tableName;

    /// <summary>
    /// Computed on the first read and cached. The value comes from the class name, not from the
    /// literal table name in initTableDef. Renaming the class would change TableName but leave the
    /// schema name as timerinfo.
    /// </summary>
    public static String TableName {
      get {
        if (_tableName == null) {
          // typeof(timerinfo).Name gives the bare class name without the namespace, so the result
          // is timerinfo.
          _tableName = typeof(timerinfo).Name;
        }

        return _tableName;
      }
    }

    /// <summary>
    /// Registers a map action instead of copying values now. The lambda captures this object, so
    /// each time the builder runs it, MapColumn receives refs to this instance's backing fields.
    /// Those refs reach the mapper without passing through the property setters or
    /// setFieldIfDifferent.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        // One call per column, in table order. A column added to initTableDef is left out of this
        // mapping unless it gets a matching field and a call here.
        objectMapper.MapColumn(ref _timerinfonum, Columns.TIMERINFONUM);
        objectMapper.MapColumn(ref _timerinfoname, Columns.TIMERINFONAME);
        objectMapper.MapColumn(ref _assignedwks, Columns.ASSIGNEDWKS);
        objectMapper.MapColumn(ref _timertype, Columns.TIMERTYPE);
        objectMapper.MapColumn(ref _intervalcount, Columns.INTERVALCOUNT);
        objectMapper.MapColumn(ref _intervalunit, Columns.INTERVALUNIT);
        objectMapper.MapColumn(ref _dayofweek, Columns.DAYOFWEEK);
        objectMapper.MapColumn(ref _timeofday, Columns.TIMEOFDAY);
        objectMapper.MapColumn(ref _processorname, Columns.PROCESSORNAME);
        objectMapper.MapColumn(ref _lastrun, Columns.LASTRUN);
        objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE);
        objectMapper.MapColumn(ref _timerflags, Columns.TIMERFLAGS);
        objectMapper.MapColumn(ref _timertime, Columns.TIMERTIME);
        objectMapper.MapColumn(ref _timerday, Columns.TIMERDAY);
        objectMapper.MapColumn(ref _timermonth, Columns.TIMERMONTH);
        objectMapper.MapColumn(ref _timeryear, Columns.TIMERYEAR);
        objectMapper.MapColumn(ref _timeradjustment, Columns.TIMERADJUSTMENT);
        objectMapper.MapColumn(ref _createdate, Columns.CREATEDATE);
        objectMapper.MapColumn(ref _lastreset, Columns.LASTRESET);
        objectMapper.MapColumn(ref _executioncount, Columns.EXECUTIONCOUNT);
        objectMapper.MapColumn(ref _totalruntime, Columns.TOTALRUNTIME);
        objectMapper.MapColumn(ref _lastruntime, Columns.LASTRUNTIME);
        objectMapper.MapColumn(ref _maxruntime, Columns.MAXRUNTIME);
      });
    }

    /// <summary>
    /// Assigns a key only while timerinfonum is 0, so a key set by the caller or by an earlier call
    /// is kept. For a new object, whose field starts at 0, the first call asks
    /// KeyGenerator.GenerateLegacyKey for a key under LegacyKeys.TimerInfoNum for the named data
    /// source. It stores that key through the property setter.
    /// </summary>
    public override void SetMaxnumKey(String dataSourceName) {
      if (timerinfonum == 0) {
        timerinfonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TimerInfoNum);
      }
    }

    /// <summary>
    /// Returns the constant false; no field or argument changes it.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    /// <summary>
    /// Builds the schema from 23 ColumnDefinition entries, one index and the table definition
    /// itself. The array positions match the Columns order. Each Property value names a backing
    /// field as text, so it does not follow a field rename and must be edited by hand.
    /// </summary>
    internal static TableDefinition initTableDef() {
      // The array size must equal the number of slots filled below; any slot left unfilled would
      // stay null.
      var columns = new ColumnDefinition[23];

      // This is the only column marked IsPrimary and the only one with a nonzero MaxNumKey. No
      // column in the table is marked as an identity column.
      columns[0] = new ColumnDefinition("timerinfonum", DataType.INTEGER) {
        Property = "_timerinfonum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 252
      };
      // Only CHAR columns pass a third length argument, 100 here and 30 for processorname. The
      // INTEGER and DATETIME columns pass none.
      columns[1] = new ColumnDefinition("timerinfoname", DataType.CHAR, 100L) {
        Property = "_timerinfoname",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      // Every INTEGER column in this table is backed by a long field and has an IntegerColumn
      // entry in Columns.
      columns[2] = new ColumnDefinition("assignedwks", DataType.INTEGER) {
        Property = "_assignedwks",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[3] = new ColumnDefinition("timertype", DataType.INTEGER) {
        Property = "_timertype",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[4] = new ColumnDefinition("intervalcount", DataType.INTEGER) {
        Property = "_intervalcount",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[5] = new ColumnDefinition("intervalunit", DataType.INTEGER) {
        Property = "_intervalunit",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[6] = new ColumnDefinition("dayofweek", DataType.INTEGER) {
        Property = "_dayofweek",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[7] = new ColumnDefinition("timeofday", DataType.DATETIME) {
        Property = "_timeofday",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[8] = new ColumnDefinition("processorname", DataType.CHAR, 30L) {
        Property = "_processorname",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[9] = new ColumnDefinition("lastrun", DataType.DATETIME) {
        Property = "_lastrun",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[10] = new ColumnDefinition("expiredate", DataType.DATETIME) {
        Property = "_expiredate",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[11] = new ColumnDefinition("timerflags", DataType.INTEGER) {
        Property = "_timerflags",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[12] = new ColumnDefinition("timertime", DataType.INTEGER) {
        Property = "_timertime",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[13] = new ColumnDefinition("timerday", DataType.INTEGER) {
        Property = "_timerday",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[14] = new ColumnDefinition("timermonth", DataType.INTEGER) {
        Property = "_timermonth",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[15] = new ColumnDefinition("timeryear", DataType.INTEGER) {
        Property = "_timeryear",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[16] = new ColumnDefinition("timeradjustment", DataType.INTEGER) {
        Property = "_timeradjustment",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[17] = new ColumnDefinition("createdate", DataType.DATETIME) {
        Property = "_createdate",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[18] = new ColumnDefinition("lastreset", DataType.DATETIME) {
        Property = "_lastreset",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[19] = new ColumnDefinition("executioncount", DataType.INTEGER) {
        Property = "_executioncount",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[20] = new ColumnDefinition("totalruntime", DataType.INTEGER) {
        Property = "_totalruntime",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[21] = new ColumnDefinition("lastruntime", DataType.INTEGER) {
        Property = "_lastruntime",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[22] = new ColumnDefinition("maxruntime", DataType.INTEGER) {
        Property = "_maxruntime",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      // A single index named timerinfo1 that covers only the primary key column and sits in
      // DbSpace.DATA, like the table.
      var indices = new IndexDefinition[1];
      indices[0] = new IndexDefinition("timerinfo1", new ColumnDefinition[] { columns[0] }, DbSpace.DATA);

      // The table name is given as a literal rather than taken from TableName. The final argument
      // is passed through as written.
      return new TableDefinition("timerinfo", columns, indices, DbSpace.DATA, typeof(timerinfo), "dranerel");
    }

  }

}
