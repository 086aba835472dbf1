/*
 * Maps one row of the rcmprocessinglog table to an object with fourteen backing fields, each
 * exposed by a property whose setter passes through setFieldIfDifferent. A static TableDefinition,
 * built once by initTableDef, describes the columns, their types, the primary key and a unique
 * index, and GetTableDefinition returns it. The nested Columns class builds typed column objects
 * from the ColumnNames strings and that same definition. InitializeColumns then pairs each backing
 * field with its column, and SetMaxnumKey fills the primary key from KeyGenerator only while the
 * key is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor {
  [Serializable]
  public sealed class rcmprocessinglog : DataObject {
    #region Fields

    /// <summary>
    /// Primary key. It starts at 0, and SetMaxnumKey reads 0 as meaning that no key has been
    /// assigned yet.
    /// </summary>
    private long _rcmprocesslognum;
    private long _usernum;
    private long _registernum;
    /// <summary>
    /// Starts at Default.ONBASE_DEFAULT_DATETIME rather than the DateTime default, while the long
    /// fields have no initializer and start at 0.
    /// </summary>
    private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// Starts at Default.ONBASE_DEFAULT_STRING instead of null. initTableDef defines this column as
    /// Char with length 200.
    /// </summary>
    private string _messagetext = Default.ONBASE_DEFAULT_STRING;
    private long _actionnum;
    private long _subactionnum;
    private long _severityflag;
    private long _batchnum;
    private long _parsefilenum;
    private long _verifyitemnum;
    private long _extrainfo1;
    private long _tracelvl;
    private long _isacknowledged;

    /// <summary>
    /// Built once during static initialization. Columns reads this field from its own static
    /// initializers, and that read makes this type's static initializers run first, so Columns
    /// never sees it unset.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Stays null until TableName is first read, then holds the cached class name.
    /// </summary>
    private static string _tableName;
    #endregion //Fields

    #region DbSchemaInfo

    /// <summary>
    /// Returns the single static definition, so every instance reports the same schema object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    #endregion //DbSchemaInfo

    #region Public Properties

    /// <summary>
    /// Each setter in this region passes nameof of its property, and every property name is the
    /// same text as its ColumnNames constant, for example rcmprocesslognum and "rcmprocesslognum".
    /// </summary>
    public long rcmprocesslognum {
      get { return _rcmprocesslognum; }
      set { setFieldIfDifferent(ref _rcmprocesslognum, value, nameof(rcmprocesslognum)); }
    }

    public long usernum {
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, nameof(usernum)); }
    }

    public long registernum {
      get { return _registernum; }
      set { setFieldIfDifferent(ref _registernum, value, nameof(registernum)); }
    }

    public DateTime logdate {
      get { return _logdate; }
      set { setFieldIfDifferent(ref _logdate, value, nameof(logdate)); }
    }

    public string messagetext {
      get { return _messagetext; }
      set { setFieldIfDifferent(ref _messagetext, value, nameof(messagetext)); }
    }

    public long actionnum {
      get { return _actionnum; }
      set { setFieldIfDifferent(ref _actionnum, value, nameof(actionnum)); }
    }

    public long subactionnum {
      get { return _subactionnum; }
      set { setFieldIfDifferent(ref _subactionnum, value, nameof(subactionnum)); }
    }

    public long severityflag {
      get { return _severityflag; }
      set { setFieldIfDifferent(ref _severityflag, value, nameof(severityflag)); }
    }

    public long batchnum {
      get { return _batchnum; }
      set { setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
    }

    public long parsefilenum {
      get { return _parsefilenum; }
      set { setFieldIfDifferent(ref _parsefilenum, value, nameof(parsefilenum)); }
    }

    public long verifyitemnum {
      get { return _verifyitemnum; }
      set { setFieldIfDifferent(ref _verifyitemnum, value, nameof(verifyitemnum)); }
    }

    public long extrainfo1 {
      get { return _extrainfo1; }
      set { setFieldIfDifferent(ref _extrainfo1, value, nameof(extrainfo1)); }
    }

    public long tracelvl {
      get { return _tracelvl; }
      set { setFieldIfDifferent(ref _tracelvl, value, nameof(tracelvl)); }
    }

    public long isacknowledged {
      get { return _isacknowledged; }
      set { setFieldIfDifferent(ref _isacknowledged, value, nameof(isacknowledged)); }
    }

    /// <summary>
    /// Takes the class name on first read and caches it. The result is the same text as the
    /// tableName literal in initTableDef, so renaming the class would make the two differ.
    /// </summary>
    public static string TableName {
      get {
        if(_tableName == null) {
          _tableName = typeof(rcmprocessinglog).Name;
        }

        return _tableName;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Each typed column is created from its ColumnNames constant and the shared _tableDef. The
    /// column kind chosen here (Integer, DateTime, Char) matches the DataType given to the same
    /// column in initTableDef, so the two must change together.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn RCMPROCESSLOGNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.RCMPROCESSLOGNUM, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.USERNUM, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.REGISTERNUM, rcmprocessinglog._tableDef);
      public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(rcmprocessinglog.ColumnNames.LOGDATE, rcmprocessinglog._tableDef);
      public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>(rcmprocessinglog.ColumnNames.MESSAGETEXT, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.ACTIONNUM, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.SUBACTIONNUM, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.SEVERITYFLAG, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.BATCHNUM, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.PARSEFILENUM, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn VERIFYITEMNUM = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.VERIFYITEMNUM, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.EXTRAINFO1, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.TRACELVL, rcmprocessinglog._tableDef);
      public static readonly IntegerColumn ISACKNOWLEDGED = DatabaseColumn.Create<IntegerColumn>(rcmprocessinglog.ColumnNames.ISACKNOWLEDGED, rcmprocessinglog._tableDef);

      /// <summary>
      /// Lists the fourteen columns in the same order as the ColumnDefinition array. A newly added
      /// column is absent from All unless it is also listed here.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        RCMPROCESSLOGNUM,
        USERNUM,
        REGISTERNUM,
        LOGDATE,
        MESSAGETEXT,
        ACTIONNUM,
        SUBACTIONNUM,
        SEVERITYFLAG,
        BATCHNUM,
        PARSEFILENUM,
        VERIFYITEMNUM,
        EXTRAINFO1,
        TRACELVL,
        ISACKNOWLEDGED);
    }

    /// <summary>
    /// Column name strings used by Columns. initTableDef repeats the same names as literals rather
    /// than using these constants, so a rename has to be made in both places.
    /// </summary>
    public static class ColumnNames {
      public const string RCMPROCESSLOGNUM = "rcmprocesslognum";
      public const string USERNUM = "usernum";
      public const string REGISTERNUM = "registernum";
      public const string LOGDATE = "logdate";
      public const string MESSAGETEXT = "messagetext";
      public const string ACTIONNUM = "actionnum";
      public const string SUBACTIONNUM = "subactionnum";
      public const string SEVERITYFLAG = "severityflag";
      public const string BATCHNUM = "batchnum";
      public const string PARSEFILENUM = "parsefilenum";
      public const string VERIFYITEMNUM = "verifyitemnum";
      public const string EXTRAINFO1 = "extrainfo1";
      public const string TRACELVL = "tracelvl";
      public const string ISACKNOWLEDGED = "isacknowledged";
    }

    /// <summary>
    /// Registers a map action that ties each backing field, passed by ref, to its typed column.
    /// Adding a column needs a field, property, ColumnNames constant, Columns entry, All entry, a
    /// line here and a ColumnDefinition, all kept in step.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _rcmprocesslognum, Columns.RCMPROCESSLOGNUM);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
        objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
        objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
        objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
        objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
        objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
        objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
        objectMapper.MapColumn(ref _verifyitemnum, Columns.VERIFYITEMNUM);
        objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
        objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
        objectMapper.MapColumn(ref _isacknowledged, Columns.ISACKNOWLEDGED);
      });
    }

    /// <summary>
    /// Assigns a key only when the current one is 0, writing it through the property setter. An
    /// object with rcmprocesslognum 0 gets the generated value, while one already holding 42 keeps
    /// 42. The LegacyKeys entry used here differs from the one in rcmprocessinglogdet.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      if(rcmprocesslognum==0) {
        rcmprocesslognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementProcessingLogNum);
      }
    }

    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }

    /// <summary>
    /// Builds the schema once: fourteen columns with the primary key first and a non-zero MaxNumKey
    /// only on that key, one unique index, and the schema name dranerel. The Property strings name
    /// backing fields as plain text, so renaming a field without updating them is not caught by the
    /// compiler.
    /// </summary>
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("rcmprocesslognum", DataType.Integer) {Property = "_rcmprocesslognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1101},
        new ColumnDefinition("usernum", DataType.Integer) {Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("registernum", DataType.Integer) {Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("logdate", DataType.Datetime) {Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("messagetext", DataType.Char, 200) {Property = "_messagetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("actionnum", DataType.Integer) {Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("subactionnum", DataType.Integer) {Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("severityflag", DataType.Integer) {Property = "_severityflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("batchnum", DataType.Integer) {Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("parsefilenum", DataType.Integer) {Property = "_parsefilenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("verifyitemnum", DataType.Integer) {Property = "_verifyitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("extrainfo1", DataType.Integer) {Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("tracelvl", DataType.Integer) {Property = "_tracelvl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
        new ColumnDefinition("isacknowledged", DataType.Integer) {Property = "_isacknowledged", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
      };

      // The unique index takes columns[0] by position, so moving another column to the front of
      // the array would move the index onto that column.
      return new TableDefinition(
        tableName: "rcmprocessinglog",
        columns: columns,
        indexes: new IndexDefinition[] {
          new IndexDefinition("rcmprocessinglog1",
            columns: new ColumnDefinition[]{ columns[0] },
            dbspace: DbSpace.NON_STANDARD_INDEX
            ) {IsUnique = true}
        },
        dbspace: DbSpace.NON_STANDARD_INDEX,
        dataObjectType: typeof(rcmprocessinglog),
        schemaName: "dranerel"
      );
    }

    #endregion //Public Methods
  }
}
