/*
 * Maps one row of the dfcytxlog table to a DataObject with fourteen long fields, a date and a
 * string. Each field is exposed through a property whose setter hands the backing field, the new
 * value and the column name to setFieldIfDifferent. initTableDef builds one static TableDefinition
 * when the type is first initialized. Every instance returns it from GetTableDefinition, and the
 * Columns objects are created against it. InitializeColumns ties each backing field to its Columns
 * entry for the mapper, and SetMaxnumKey fills the primary key from KeyGenerator while it is still
 * 0.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Data;

namespace FenteLor {
  /// <summary>
  /// One entry of the dfcytxlog table. The primary key dfcytxlognum is drawn from the legacy key
  /// counter when it is still 0.
  /// </summary>
  [Serializable]
  [HysysTableName("dfcytxlog")]
  public sealed class dfcytxlog : DataObject {

    /// <summary>
    /// Primary key field. It stays 0 on a new object until a caller assigns it or SetMaxnumKey
    /// draws one, and 0 is the value SetMaxnumKey treats as unassigned.
    /// </summary>
    private long _dfcytxlognum;

    private long _chtnum;

    /// <summary>
    /// Starts at the shared default date rather than default(DateTime), so an unset row carries
    /// that default.
    /// </summary>
    private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;

    private long _action;

    private long _usernum;

    private long _itemnum;

    private long _extrainfo1;

    private long _extrainfo2;

    private long _extrainfo3;

    private long _dfcynum;

    /// <summary>
    /// Starts at the shared default string, so an unset message is not null.
    /// </summary>
    private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;

    private long _registernum;

    private long _actionnum;

    private long _subactionnum;

    private long _severityflag;

    private long _tracelvl;

    /// <summary>
    /// Cache for TableName. It has no initializer of its own and stays null until that property is
    /// first read.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Returns the one static definition, so every instance reports the same TableDefinition object
    /// rather than one built per row.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    public long dfcytxlognum {
      get {
        return _dfcytxlognum;
      }
      set {
        // The string passed here is the column name, the same text as ColumnNames.DFCYTXLOGNUM.
        // Every setter below follows this pattern, so renaming a column means changing its setter
        // string too.
        this.setFieldIfDifferent(ref _dfcytxlognum, value, "dfcytxlognum");
      }
    }

    public long chtnum {
      get {
        return _chtnum;
      }
      set {
        this.setFieldIfDifferent(ref _chtnum, value, "chtnum");
      }
    }

    public DateTime logdate {
      get {
        return _logdate;
      }
      set {
        this.setFieldIfDifferent(ref _logdate, value, "logdate");
      }
    }

    public long action {
      get {
        return _action;
      }
      set {
        this.setFieldIfDifferent(ref _action, value, "action");
      }
    }

    public long usernum {
      get {
        return _usernum;
      }
      set {
        this.setFieldIfDifferent(ref _usernum, value, "usernum");
      }
    }

    public long itemnum {
      get {
        return _itemnum;
      }
      set {
        this.setFieldIfDifferent(ref _itemnum, value, "itemnum");
      }
    }

    public long extrainfo1 {
      get {
        return _extrainfo1;
      }
      set {
        this.setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");
      }
    }

    public long extrainfo2 {
      get {
        return _extrainfo2;
      }
      set {
        this.setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2");
      }
    }

    public long extrainfo3 {
      get {
        return _extrainfo3;
      }
      set {
        this.setFieldIfDifferent(ref _extrainfo3, value, "extrainfo3");
      }
    }

    public long dfcynum {
      get {
        return _dfcynum;
      }
      set {
        this.setFieldIfDifferent(ref _dfcynum, value, "dfcynum");
      }
    }

    public string messagetext {
      get {
        return _messagetext;
      }
      set {
        this.setFieldIfDifferent(ref _messagetext, value, "messagetext");
      }
    }

    public long registernum {
      get {
        return _registernum;
      }
      set {
        this.setFieldIfDifferent(ref _registernum, value, "registernum");
      }
    }

    public long actionnum {
      get {
        return _actionnum;
      }
      set {
        this.setFieldIfDifferent(ref _actionnum, value, "actionnum");
      }
    }

    public long subactionnum {
      get {
        return _subactionnum;
      }
      set {
        this.setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
      }
    }

    public long severityflag {
      get {
        return _severityflag;
      }
      set {
        this.setFieldIfDifferent(ref _severityflag, value, "severityflag");
      }
    }

    public long tracelvl {
      get {
        return _tracelvl;
      }
      set {
        this.setFieldIfDifferent(ref _tracelvl, value, "tracelvl");
      }
    }

    /// <summary>
    /// Gives the class name, which reads dfcytxlog, the same text as the table name in
    /// initTableDef. The two are separate values, though: renaming the class changes this one and
    /// leaves the TableDefinition as it is. The name is computed on the first read and reused
    /// afterwards.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(dfcytxlog).Name;
        }
        return _tableName;
      }
    }

    public static class Columns {

      /// <summary>
      /// Reading _tableDef forces the outer static initializer, so initTableDef has run before any
      /// of these columns is built.
      /// </summary>
      public static readonly IntegerColumn DFCYTXLOGNUM = DatabaseColumn.Create<IntegerColumn>("dfcytxlognum", _tableDef);

      public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

      public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);

      public static readonly IntegerColumn ACTION = DatabaseColumn.Create<IntegerColumn>("action", _tableDef);

      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

      public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);

      public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);

      public static readonly IntegerColumn EXTRAINFO3 = DatabaseColumn.Create<IntegerColumn>("extrainfo3", _tableDef);

      public static readonly IntegerColumn DFCYNUM = DatabaseColumn.Create<IntegerColumn>("dfcynum", _tableDef);

      /// <summary>
      /// messagetext is a character column, and initTableDef gives it a width of 200.
      /// </summary>
      public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);

      public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);

      public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);

      public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);

      public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);

      public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);

      /// <summary>
      /// Lists the columns in the same order as the definitions in initTableDef.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        DFCYTXLOGNUM,
        CHTNUM,
        LOGDATE,
        ACTION,
        USERNUM,
        ITEMNUM,
        EXTRAINFO1,
        EXTRAINFO2,
        EXTRAINFO3,
        DFCYNUM,
        MESSAGETEXT,
        REGISTERNUM,
        ACTIONNUM,
        SUBACTIONNUM,
        SEVERITYFLAG,
        TRACELVL
      });
    }

    /// <summary>
    /// Compile-time constants holding the same names as the Columns entries, usable wherever a
    /// constant expression is required. They are not read from the TableDefinition, so a renamed
    /// column must be changed here as well.
    /// </summary>
    public static class ColumnNames {
      public const string DFCYTXLOGNUM = "dfcytxlognum";
      public const string CHTNUM = "chtnum";
      public const string LOGDATE = "logdate";
      public const string ACTION = "action";
      public const string USERNUM = "usernum";
      public const string ITEMNUM = "itemnum";
      public const string EXTRAINFO1 = "extrainfo1";
      public const string EXTRAINFO2 = "extrainfo2";
      public const string EXTRAINFO3 = "extrainfo3";
      public const string DFCYNUM = "dfcynum";
      public const string MESSAGETEXT = "messagetext";
      public const string REGISTERNUM = "registernum";
      public const string ACTIONNUM = "actionnum";
      public const string SUBACTIONNUM = "subactionnum";
      public const string SEVERITYFLAG = "severityflag";
      public const string TRACELVL = "tracelvl";
    }

    /// <summary>
    /// Only registers a callback; the MapColumn calls inside run when the builder invokes the map
    /// action. They take the backing fields by ref, so the mapper works on the fields themselves,
    /// not through the property setters.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction((objectMapper) => {
        // Every backing field is mapped exactly once. The Property string of each ColumnDefinition
        // must keep naming these fields.
        objectMapper.MapColumn(ref _dfcytxlognum, Columns.DFCYTXLOGNUM);
        objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
        objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
        objectMapper.MapColumn(ref _action, Columns.ACTION);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
        objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
        objectMapper.MapColumn(ref _extrainfo3, Columns.EXTRAINFO3);
        objectMapper.MapColumn(ref _dfcynum, Columns.DFCYNUM);
        objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
        objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
        objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
        objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
        objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
        objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
      });
    }

    /// <summary>
    /// A key of 0 means unassigned. A nonzero key, whether set by the caller or loaded with the
    /// row, is kept. A second call therefore draws no second key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      // For example, a new entry still at 0 receives whatever GenerateLegacyKey returns for this
      // data source and LegacyKeys.DfcyTxLog. An entry whose caller set dfcytxlognum to 5 keeps 5,
      // and no key is drawn.
      if (dfcytxlognum == 0) {
        // The key is assigned through the property setter, so it passes through
        // setFieldIfDifferent like any other field write.
        dfcytxlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DfcyTxLog);
      }
    }

    /// <summary>
    /// Always false for this type, whatever state the row is in.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

    /// <summary>
    /// A static field initializer runs once per type, so initTableDef is called a single time for
    /// the whole class. The result is shared by all rows and by the Columns class.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Each call builds a fresh TableDefinition, and only the result stored in _tableDef is shared.
    /// Calling this directly gives a separate object that the Columns entries do not refer to.
    /// </summary>
    internal static TableDefinition initTableDef() {
      // The index definitions below pick columns by position in this array: 0 dfcytxlognum, 1
      // chtnum, 2 logdate, 3 action, 4 usernum. Inserting or reordering entries silently changes
      // what those indexes cover.
      var columns = new ColumnDefinition[] {
        new ColumnDefinition("dfcytxlognum", DataType.OBINT) { Property = "_dfcytxlognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 194 },
        new ColumnDefinition("chtnum", DataType.OBINT) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("logdate", DataType.OBDATETIME) { Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("action", DataType.OBINT) { Property = "_action", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("usernum", DataType.OBINT) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("itemnum", DataType.OBINT) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("extrainfo1", DataType.OBINT) { Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("extrainfo2", DataType.OBINT) { Property = "_extrainfo2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("extrainfo3", DataType.OBINT) { Property = "_extrainfo3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("dfcynum", DataType.OBINT) { Property = "_dfcynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("messagetext", DataType.OBCHAR, 200) { Property = "_messagetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("registernum", DataType.OBINT) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("actionnum", DataType.OBINT) { Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("subactionnum", DataType.OBINT) { Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("severityflag", DataType.OBINT) { Property = "_severityflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("tracelvl", DataType.OBINT) { Property = "_tracelvl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // There are four indexes, none setting IsUnique, and all contain action. dfcytxlog1 covers
      // logdate then action, dfcytxlog2 covers action alone, dfcytxlog3 covers chtnum then action,
      // and dfcytxlog4 covers usernum then action. The table itself, like its indexes, is placed
      // in DbSpace.Index rather than DbSpace.Default. Only dfcytxlognum has a nonzero MaxNumKey.
      return new TableDefinition(
        "dfcytxlog",
        columns,
        new IndexDefinition[] {
          new IndexDefinition("dfcytxlog1", new ColumnDefinition[] { columns[2], columns[3] }, DbSpace.Index),
          new IndexDefinition("dfcytxlog2", new ColumnDefinition[] { columns[3] }, DbSpace.Index),
          new IndexDefinition("dfcytxlog3", new ColumnDefinition[] { columns[1], columns[3] }, DbSpace.Index),
          new IndexDefinition("dfcytxlog4", new ColumnDefinition[] { columns[4], columns[3] }, DbSpace.Index)
        },
        DbSpace.Index,
        typeof(dfcytxlog),
        "dranerel"
      );
    }
  }
}
