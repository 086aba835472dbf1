/*
 * Maps one row of the timerwindow table onto a serializable DataObject with nine long columns,
 * built the same way as timerinfo: a ColumnNames constant, a Columns object and a backing field
 * with a property for each. initTableDef fills the static _tableDef once, and Columns and
 * GetTableDefinition read it. InitializeColumns hands refs to the fields to the mapper, and
 * SetMaxnumKey fills timerwindownum only while it is 0. The table declares no index.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

  /// <summary>
  /// Represents a DataObject for the timerwindow table.
  /// </summary>
  [Serializable]
  public sealed class timerwindow : DataObject {

    /// <summary>
    /// Contains the name of all columns in the timerwindow table.
    /// </summary>
    public static class ColumnNames {
      /// <summary>
      /// timerinfonum here is an ordinary column with the same name as timerinfo's primary key.
      /// Nothing in this class checks that its value matches an existing timerinfo row.
      /// </summary>
      public const string TIMERWINDOWNUM = "timerwindownum";
      public const string TIMERINFONUM = "timerinfonum";
      public const string DAYOFWEEK = "dayofweek";
      public const string STARTMINUTES = "startminutes";
      public const string ENDMINUTES = "endminutes";
      public const string TIMERDAY = "timerday";
      public const string TIMERMONTH = "timermonth";
      public const string TIMERYEAR = "timeryear";
      public const string TIMERADJUSTMENT = "timeradjustment";
    }

    /// <summary>
    /// Contains the <see cref="DataColumn"/> instances for all
    /// columns in the timerwindow table.
    /// </summary>
    public static class Columns {
      /// <summary>
      /// Every entry is an IntegerColumn because every definition in initTableDef uses
      /// DataType.INTEGER. These initializers read _tableDef, so the outer type's initializer runs
      /// first.
      /// </summary>
      public static readonly IntegerColumn TIMERWINDOWNUM = DatabaseColumn.Create<IntegerColumn>("timerwindownum", _tableDef);
      public static readonly IntegerColumn TIMERINFONUM = DatabaseColumn.Create<IntegerColumn>("timerinfonum", _tableDef);
      public static readonly IntegerColumn DAYOFWEEK = DatabaseColumn.Create<IntegerColumn>("dayofweek", _tableDef);
      public static readonly IntegerColumn STARTMINUTES = DatabaseColumn.Create<IntegerColumn>("startminutes", _tableDef);
      public static readonly IntegerColumn ENDMINUTES = DatabaseColumn.Create<IntegerColumn>("endminutes", _tableDef);
      public static readonly IntegerColumn TIMERDAY = DatabaseColumn.Create<IntegerColumn>("timerday", _tableDef);
      public static readonly IntegerColumn TIMERMONTH = DatabaseColumn.Create<IntegerColumn>("timermonth", _tableDef);
      public static readonly IntegerColumn TIMERYEAR = DatabaseColumn.Create<IntegerColumn>("timeryear", _tableDef);
      public static readonly IntegerColumn TIMERADJUSTMENT = DatabaseColumn.Create<IntegerColumn>("timeradjustment", _tableDef);
      /// <summary>
      /// All holds the nine column objects in table order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(TIMERWINDOWNUM, TIMERINFONUM, DAYOFWEEK, STARTMINUTES, ENDMINUTES, TIMERDAY, TIMERMONTH, TIMERYEAR, TIMERADJUSTMENT);
    }

    /// <summary>
    /// Built once at type initialization and shared by every instance. initTableDef must stay free
    /// of references to Columns, which reads this field.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    // Vars
    private long _timerwindownum;
    /// <summary>
    /// All fields are longs starting at 0, including the primary key above, which SetMaxnumKey
    /// reads as unset.
    /// </summary>
    private long _timerinfonum;
    private long _dayofweek;
    /// <summary>
    /// startminutes and endminutes are plain longs. No range or ordering between them is checked
    /// here, so a start after the end is stored as given.
    /// </summary>
    private long _startminutes;
    private long _endminutes;
    private long _timerday;
    private long _timermonth;
    private long _timeryear;
    private long _timeradjustment;

    ///<summary>
    ///Gets and sets the value of the primary key column timerwindownum.
    ///</summary>
    public long timerwindownum {
      get { return _timerwindownum; }
      // Writes go through setFieldIfDifferent with the column name, as in every other setter in
      // this class.
      set { setFieldIfDifferent<long>(ref _timerwindownum, value, "timerwindownum"); }
    }

    ///<summary>
    ///Gets and sets the value of column timerinfonum.
    ///</summary>
    public long timerinfonum {
      get { return _timerinfonum; }
      set { setFieldIfDifferent<long>(ref _timerinfonum, value, "timerinfonum"); }
    }

    ///<summary>
    ///Gets and sets the value of column dayofweek.
    ///</summary>
    public long dayofweek {
      get { return _dayofweek; }
      set { setFieldIfDifferent<long>(ref _dayofweek, value, "dayofweek"); }
    }

    ///<summary>
    ///Gets and sets the value of column startminutes.
    ///</summary>
    public long startminutes {
      get { return _startminutes; }
      set { setFieldIfDifferent<long>(ref _startminutes, value, "startminutes"); }
    }

    ///<summary>
    ///Gets and sets the value of column endminutes.
    ///</summary>
    public long endminutes {
      get { return _endminutes; }
      set { setFieldIfDifferent<long>(ref _endminutes, value, "endminutes"); }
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
    ///Gets the name of this table.
    ///</summary>
    private static String _tableName;

    /// <summary>
    /// Cached on the first read. The value comes from the class name, which agrees with the literal
    /// table name in initTableDef only because the two strings match.
    /// </summary>
    public static String TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(timerwindow).Name;
        }

        return _tableName;
      }
    }

    /// <summary>
    /// The lambda captures this instance and passes refs to its nine fields, in table order, each
    /// time the builder runs it.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _timerwindownum, Columns.TIMERWINDOWNUM);
        objectMapper.MapColumn(ref _timerinfonum, Columns.TIMERINFONUM);
        objectMapper.MapColumn(ref _dayofweek, Columns.DAYOFWEEK);
        objectMapper.MapColumn(ref _startminutes, Columns.STARTMINUTES);
        objectMapper.MapColumn(ref _endminutes, Columns.ENDMINUTES);
        objectMapper.MapColumn(ref _timerday, Columns.TIMERDAY);
        objectMapper.MapColumn(ref _timermonth, Columns.TIMERMONTH);
        objectMapper.MapColumn(ref _timeryear, Columns.TIMERYEAR);
        objectMapper.MapColumn(ref _timeradjustment, Columns.TIMERADJUSTMENT);
      });
    }

    /// <summary>
    /// A nonzero timerwindownum is kept. At 0 a key is drawn from KeyGenerator for the given data
    /// source under LegacyKeys.TimerWindowNum, a different key name from the one timerinfo uses.
    /// </summary>
    public override void SetMaxnumKey(String dataSourceName) {
      if (timerwindownum == 0) {
        timerwindownum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TimerWindowNum);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    internal static TableDefinition initTableDef() {
      // Nine slots, each filled below in the same order as Columns. No column passes a length,
      // because none is CHAR.
      var columns = new ColumnDefinition[9];

      // This is the primary key and the only column with a nonzero MaxNumKey. It is not an
      // identity column.
      columns[0] = new ColumnDefinition("timerwindownum", DataType.INTEGER) {
        Property = "_timerwindownum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 253
      };
      // An ordinary INTEGER column with MaxNumKey 0, which SetMaxnumKey never fills. It stays 0
      // until it is set through the property or the mapper.
      columns[1] = new ColumnDefinition("timerinfonum", DataType.INTEGER) {
        Property = "_timerinfonum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[2] = new ColumnDefinition("dayofweek", DataType.INTEGER) {
        Property = "_dayofweek",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[3] = new ColumnDefinition("startminutes", DataType.INTEGER) {
        Property = "_startminutes",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[4] = new ColumnDefinition("endminutes", DataType.INTEGER) {
        Property = "_endminutes",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[5] = new ColumnDefinition("timerday", DataType.INTEGER) {
        Property = "_timerday",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[6] = new ColumnDefinition("timermonth", DataType.INTEGER) {
        Property = "_timermonth",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[7] = new ColumnDefinition("timeryear", DataType.INTEGER) {
        Property = "_timeryear",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };
      columns[8] = new ColumnDefinition("timeradjustment", DataType.INTEGER) {
        Property = "_timeradjustment",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      // A zero-length array: unlike timerinfo, no index is declared, not even on the primary key.
      var indices = new IndexDefinition[0];

      // The table space and final argument match timerinfo's definition; only the table name and
      // class differ.
      return new TableDefinition("timerwindow", columns, indices, DbSpace.DATA, typeof(timerwindow), "dranerel");
    }

  }

}
