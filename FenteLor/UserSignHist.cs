/*
 * Defines three persistent record classes, each binding one database table to a DataObject:
 * signature history rows, user time-off rows and user-to-approval-role links. Each class builds
 * its TableDefinition once in a static field initializer. Its nested Columns class then creates
 * typed column handles against that definition, so the definition exists before any handle is
 * made. Property setters pass the backing field by reference, plus the column name, to
 * setFieldIfDifferent. InitializeColumns registers a map delegate that binds the same fields to
 * the same handles. Keys come from the IsPrimary flags in the column definitions, and SetMaxnumKey
 * is empty in all three classes.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Row of the usersignhist table: seventeen columns keyed jointly by usernum and sigusagecount.
  /// They are integer columns for item, page, origin, size and other numbers, one DateTime, and
  /// three text columns of different widths.
  /// </summary>
  [Serializable]
  public sealed class usersignhist : DataObject
  {
    private long _usernum;
    private long _sigusagecount;
    /// <summary>
    /// String and DateTime fields start at the shared values from FenteLor.Common.Default rather
    /// than at the language defaults, while every long field starts at 0.
    /// </summary>
    private string _storythread = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private DateTime _sigtimestamp = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _itemnum;
    private long _pagenum;
    private string _sigtoken = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _sigwidth;
    private long _sigheight;
    private long _bitmapnum;
    private long _signflag;
    private string _certname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _originx;
    private long _originy;
    private long _docrevnum;
    private long _filetypenum;
    private long _seqnum;

    /// <summary>
    /// Built once, when the type is first touched. The Columns class reads this field, and that
    /// access forces this initializer to run first, so the column handles never see an unset
    /// definition. initTableDef does not touch Columns, which keeps that order free of cycles.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Filled lazily by TableName on its first read.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// Every instance hands the data layer the same shared static definition object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Typed handles, one per column, each created by name against _tableDef. The handle type
    /// follows the definition: IntegerColumn for INTEGER, CharColumn for CHAR, VarcharColumn for
    /// VARCHAR, DateTimeColumn for DATE_TIME.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn SIGUSAGECOUNT = DatabaseColumn.Create<IntegerColumn>("sigusagecount", _tableDef);
      public static readonly CharColumn STORYTHREAD = DatabaseColumn.Create<CharColumn>("storythread", _tableDef);
      public static readonly DateTimeColumn SIGTIMESTAMP = DatabaseColumn.Create<DateTimeColumn>("sigtimestamp", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
      public static readonly VarcharColumn SIGTOKEN = DatabaseColumn.Create<VarcharColumn>("sigtoken", _tableDef);
      public static readonly IntegerColumn SIGWIDTH = DatabaseColumn.Create<IntegerColumn>("sigwidth", _tableDef);
      public static readonly IntegerColumn SIGHEIGHT = DatabaseColumn.Create<IntegerColumn>("sigheight", _tableDef);
      public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
      public static readonly IntegerColumn SIGNFLAG = DatabaseColumn.Create<IntegerColumn>("signflag", _tableDef);
      public static readonly CharColumn CERTNAME = DatabaseColumn.Create<CharColumn>("certname", _tableDef);
      public static readonly IntegerColumn ORIGINX = DatabaseColumn.Create<IntegerColumn>("originx", _tableDef);
      public static readonly IntegerColumn ORIGINY = DatabaseColumn.Create<IntegerColumn>("originy", _tableDef);
      public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
      public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      /// <summary>
      /// All repeats every handle above in definition order, so a new column has to be added both
      /// above and in this list.
      /// </summary>
      public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
        USERNUM,
        SIGUSAGECOUNT,
        STORYTHREAD,
        SIGTIMESTAMP,
        ITEMNUM,
        PAGENUM,
        SIGTOKEN,
        SIGWIDTH,
        SIGHEIGHT,
        BITMAPNUM,
        SIGNFLAG,
        CERTNAME,
        ORIGINX,
        ORIGINY,
        DOCREVNUM,
        FILETYPENUM,
        SEQNUM});
    }

    /// <summary>
    /// Compile-time constants equal to the column names, usable where a constant expression is
    /// required, such as attribute arguments or switch labels.
    /// </summary>
    public static class ColumnNames
    {
      public const string USERNUM = "usernum";
      public const string SIGUSAGECOUNT = "sigusagecount";
      public const string STORYTHREAD = "storythread";
      public const string SIGTIMESTAMP = "sigtimestamp";
      public const string ITEMNUM = "itemnum";
      public const string PAGENUM = "pagenum";
      public const string SIGTOKEN = "sigtoken";
      public const string SIGWIDTH = "sigwidth";
      public const string SIGHEIGHT = "sigheight";
      public const string BITMAPNUM = "bitmapnum";
      public const string SIGNFLAG = "signflag";
      public const string CERTNAME = "certname";
      public const string ORIGINX = "originx";
      public const string ORIGINY = "originy";
      public const string DOCREVNUM = "docrevnum";
      public const string FILETYPENUM = "filetypenum";
      public const string SEQNUM = "seqnum";
    }

    /// <summary>
    /// Every setter passes the backing field by reference, the new value and the lowercase column
    /// name to setFieldIfDifferent. That name string matches the ColumnNames entry and the
    /// definition, so a rename has to change all of them together.
    /// </summary>
    public long usernum { 
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    public long sigusagecount { 
      get { return _sigusagecount; }
      set { setFieldIfDifferent(ref _sigusagecount, value, "sigusagecount"); }
    }

    public string storythread { 
      get { return _storythread; }
      set { setFieldIfDifferent(ref _storythread, value, "storythread"); }
    }

    public DateTime sigtimestamp { 
      get { return _sigtimestamp; }
      set { setFieldIfDifferent(ref _sigtimestamp, value, "sigtimestamp"); }
    }

    public long itemnum { 
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }

    public long pagenum { 
      get { return _pagenum; }
      set { setFieldIfDifferent(ref _pagenum, value, "pagenum"); }
    }

    public string sigtoken { 
      get { return _sigtoken; }
      set { setFieldIfDifferent(ref _sigtoken, value, "sigtoken"); }
    }

    public long sigwidth { 
      get { return _sigwidth; }
      set { setFieldIfDifferent(ref _sigwidth, value, "sigwidth"); }
    }

    public long sigheight { 
      get { return _sigheight; }
      set { setFieldIfDifferent(ref _sigheight, value, "sigheight"); }
    }

    public long bitmapnum { 
      get { return _bitmapnum; }
      set { setFieldIfDifferent(ref _bitmapnum, value, "bitmapnum"); }
    }

    public long signflag { 
      get { return _signflag; }
      set { setFieldIfDifferent(ref _signflag, value, "signflag"); }
    }

    public string certname { 
      get { return _certname; }
      set { setFieldIfDifferent(ref _certname, value, "certname"); }
    }

    public long originx { 
      get { return _originx; }
      set { setFieldIfDifferent(ref _originx, value, "originx"); }
    }

    public long originy { 
      get { return _originy; }
      set { setFieldIfDifferent(ref _originy, value, "originy"); }
    }

    public long docrevnum { 
      get { return _docrevnum; }
      set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
    }

    public long filetypenum { 
      get { return _filetypenum; }
      set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
    }

    public long seqnum { 
      get { return _seqnum; }
      set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
    }

    /// <summary>
    /// Lazily caches the CLR type name, which is "usersignhist", the same text that initTableDef
    /// passes as the table name. Renaming the class would change this value but not the
    /// definition's name. Two threads racing on the first read both compute the same string, so the
    /// result does not depend on which write wins.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null) {
          _tableName = typeof(usersignhist).Name;
        }
        return _tableName;
      }
    }

    public usersignhist()
      : base()
    {
    }

    /// <summary>
    /// Registers a delegate instead of mapping at once; the mapper later invokes it, and each
    /// MapColumn call binds one field by reference to its handle. The order follows Columns.All,
    /// and a new column needs a line here as well as in Columns and initTableDef.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
      objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
      objectMapper.MapColumn(ref _sigusagecount, Columns.SIGUSAGECOUNT);
      objectMapper.MapColumn(ref _storythread, Columns.STORYTHREAD);
      objectMapper.MapColumn(ref _sigtimestamp, Columns.SIGTIMESTAMP);
      objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
      objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
      objectMapper.MapColumn(ref _sigtoken, Columns.SIGTOKEN);
      objectMapper.MapColumn(ref _sigwidth, Columns.SIGWIDTH);
      objectMapper.MapColumn(ref _sigheight, Columns.SIGHEIGHT);
      objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
      objectMapper.MapColumn(ref _signflag, Columns.SIGNFLAG);
      objectMapper.MapColumn(ref _certname, Columns.CERTNAME);
      objectMapper.MapColumn(ref _originx, Columns.ORIGINX);
      objectMapper.MapColumn(ref _originy, Columns.ORIGINY);
      objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
      objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
      objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      });
    }

    /// <summary>
    /// Empty for this table: no column is an identity, every MaxNumKey is 0, and
    /// UseNonStandardKeyGeneration returns false.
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

    /// <summary>
    /// Builds the schema in three steps: one ColumnDefinition per column, with its type and, for
    /// text, its length; then the indexes; then the TableDefinition. Property holds the backing
    /// field's identifier as a string, so the compiler will not catch a rename of that field.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // The size, 17, must equal the number of entries filled below. The indexes further down pick
      // columns by their position in this array.
      ColumnDefinition[] cd = new ColumnDefinition[17];
      cd[0] = new ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
      cd[0].Property = "_usernum";
      // usernum and sigusagecount are both flagged IsPrimary, so together they form the key. Two
      // rows for one user differ in sigusagecount.
      cd[0].IsPrimary = true;
      cd[0].IsIdentity = false;
      cd[0].MaxNumKey = 0;
      cd[1] = new ColumnDefinition("sigusagecount", Meldanix.Data.DataType.INTEGER);
      cd[1].Property = "_sigusagecount";
      cd[1].IsPrimary = true;
      cd[1].IsIdentity = false;
      cd[1].MaxNumKey = 0;
      // A fixed-width CHAR column of length 100. certname below is CHAR 64.
      cd[2] = new ColumnDefinition("storythread", Meldanix.Data.DataType.CHAR, 100);
      cd[2].Property = "_storythread";
      cd[2].IsPrimary = false;
      cd[2].IsIdentity = false;
      cd[2].MaxNumKey = 0;
      cd[3] = new ColumnDefinition("sigtimestamp", Meldanix.Data.DataType.DATE_TIME);
      cd[3].Property = "_sigtimestamp";
      cd[3].IsPrimary = false;
      cd[3].IsIdentity = false;
      cd[3].MaxNumKey = 0;
      cd[4] = new ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER);
      cd[4].Property = "_itemnum";
      cd[4].IsPrimary = false;
      cd[4].IsIdentity = false;
      cd[4].MaxNumKey = 0;
      cd[5] = new ColumnDefinition("pagenum", Meldanix.Data.DataType.INTEGER);
      cd[5].Property = "_pagenum";
      cd[5].IsPrimary = false;
      cd[5].IsIdentity = false;
      cd[5].MaxNumKey = 0;
      // The one VARCHAR column, declared with a maximum length of 64000, far wider than the CHAR
      // columns.
      cd[6] = new ColumnDefinition("sigtoken", Meldanix.Data.DataType.VARCHAR, 64000);
      cd[6].Property = "_sigtoken";
      cd[6].IsPrimary = false;
      cd[6].IsIdentity = false;
      cd[6].MaxNumKey = 0;
      cd[7] = new ColumnDefinition("sigwidth", Meldanix.Data.DataType.INTEGER);
      cd[7].Property = "_sigwidth";
      cd[7].IsPrimary = false;
      cd[7].IsIdentity = false;
      cd[7].MaxNumKey = 0;
      cd[8] = new ColumnDefinition("sigheight", Meldanix.Data.DataType.INTEGER);
      cd[8].Property = "_sigheight";
      cd[8].IsPrimary = false;
      cd[8].IsIdentity = false;
      cd[8].MaxNumKey = 0;
      cd[9] = new ColumnDefinition("bitmapnum", Meldanix.Data.DataType.INTEGER);
      cd[9].Property = "_bitmapnum";
      cd[9].IsPrimary = false;
      cd[9].IsIdentity = false;
      cd[9].MaxNumKey = 0;
      cd[10] = new ColumnDefinition("signflag", Meldanix.Data.DataType.INTEGER);
      cd[10].Property = "_signflag";
      cd[10].IsPrimary = false;
      cd[10].IsIdentity = false;
      cd[10].MaxNumKey = 0;
      cd[11] = new ColumnDefinition("certname", Meldanix.Data.DataType.CHAR, 64);
      cd[11].Property = "_certname";
      cd[11].IsPrimary = false;
      cd[11].IsIdentity = false;
      cd[11].MaxNumKey = 0;
      cd[12] = new ColumnDefinition("originx", Meldanix.Data.DataType.INTEGER);
      cd[12].Property = "_originx";
      cd[12].IsPrimary = false;
      cd[12].IsIdentity = false;
      cd[12].MaxNumKey = 0;
      cd[13] = new ColumnDefinition("originy", Meldanix.Data.DataType.INTEGER);
      cd[13].Property = "_originy";
      cd[13].IsPrimary = false;
      cd[13].IsIdentity = false;
      cd[13].MaxNumKey = 0;
      cd[14] = new ColumnDefinition("docrevnum", Meldanix.Data.DataType.INTEGER);
      cd[14].Property = "_docrevnum";
      cd[14].IsPrimary = false;
      cd[14].IsIdentity = false;
      cd[14].MaxNumKey = 0;
      cd[15] = new ColumnDefinition("filetypenum", Meldanix.Data.DataType.INTEGER);
      cd[15].Property = "_filetypenum";
      cd[15].IsPrimary = false;
      cd[15].IsIdentity = false;
      cd[15].MaxNumKey = 0;
      cd[16] = new ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER);
      cd[16].Property = "_seqnum";
      cd[16].IsPrimary = false;
      cd[16].IsIdentity = false;
      cd[16].MaxNumKey = 0;

      // usersignhist1 covers the key pair cd[0] and cd[1], and usersignhist2 indexes itemnum alone
      // through cd[4]. Both refer to cd by position, so reordering the array would move them onto
      // other columns without any error.
      IndexDefinition[] id = new IndexDefinition[2];
      id[0] = new IndexDefinition("usersignhist1", new ColumnDefinition[] {
        cd[0],
        cd[1]}, Meldanix.Data.DbSpace.INDEXES);
      id[1] = new IndexDefinition("usersignhist2", new ColumnDefinition[] {
        cd[4]}, Meldanix.Data.DbSpace.INDEXES);

      // Passes the table name, the columns, the indexes, the storage space for the table and the
      // mapped CLR type, plus a final string as given. This table uses DbSpace.INDEXES for itself
      // and its indexes, where the other two tables use DATA.
      return new TableDefinition("usersignhist", cd, id, Meldanix.Data.DbSpace.INDEXES, typeof(usersignhist), "dranerel");
    }
  }  // class usersignhist

  /// <summary>
  /// Row of the usertimeoff table: a named period for a user, with startdate and enddate DateTime
  /// columns, each paired with an integer column (wstarttime, wendtime), plus a flags value.
  /// </summary>
  [Serializable]
  public sealed class usertimeoff : DataObject
  {
    private long _usernum;
    private string _timeoffname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private DateTime _startdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _wstarttime;
    private DateTime _enddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _wendtime;
    private long _flags;

    /// <summary>
    /// The same order as in usersignhist: this definition is built before the nested Columns
    /// handles read it.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private static string _tableName;
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public static class Columns
    {
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly CharColumn TIMEOFFNAME = DatabaseColumn.Create<CharColumn>("timeoffname", _tableDef);
      public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
      public static readonly IntegerColumn WSTARTTIME = DatabaseColumn.Create<IntegerColumn>("wstarttime", _tableDef);
      public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
      public static readonly IntegerColumn WENDTIME = DatabaseColumn.Create<IntegerColumn>("wendtime", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// Lists all seven handles in the same order as the definitions and the map delegate.
      /// </summary>
      public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
        USERNUM,
        TIMEOFFNAME,
        STARTDATE,
        WSTARTTIME,
        ENDDATE,
        WENDTIME,
        FLAGS});
    }

    public static class ColumnNames
    {
      public const string USERNUM = "usernum";
      public const string TIMEOFFNAME = "timeoffname";
      public const string STARTDATE = "startdate";
      public const string WSTARTTIME = "wstarttime";
      public const string ENDDATE = "enddate";
      public const string WENDTIME = "wendtime";
      public const string FLAGS = "flags";
    }

    /// <summary>
    /// Setters follow the same pattern: backing field by reference, new value and column name,
    /// handed to setFieldIfDifferent.
    /// </summary>
    public long usernum { 
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    public string timeoffname { 
      get { return _timeoffname; }
      set { setFieldIfDifferent(ref _timeoffname, value, "timeoffname"); }
    }

    public DateTime startdate { 
      get { return _startdate; }
      set { setFieldIfDifferent(ref _startdate, value, "startdate"); }
    }

    public long wstarttime { 
      get { return _wstarttime; }
      set { setFieldIfDifferent(ref _wstarttime, value, "wstarttime"); }
    }

    public DateTime enddate { 
      get { return _enddate; }
      set { setFieldIfDifferent(ref _enddate, value, "enddate"); }
    }

    public long wendtime { 
      get { return _wendtime; }
      set { setFieldIfDifferent(ref _wendtime, value, "wendtime"); }
    }

    public long flags { 
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    /// <summary>
    /// Returns "usertimeoff", which matches the name in initTableDef only while the class keeps
    /// that name.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null) {
          _tableName = typeof(usertimeoff).Name;
        }
        return _tableName;
      }
    }

    public usertimeoff()
      : base()
    {
    }

    /// <summary>
    /// Binds all seven fields to their handles in definition order; each added column needs a line
    /// here too.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
      objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
      objectMapper.MapColumn(ref _timeoffname, Columns.TIMEOFFNAME);
      objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
      objectMapper.MapColumn(ref _wstarttime, Columns.WSTARTTIME);
      objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
      objectMapper.MapColumn(ref _wendtime, Columns.WENDTIME);
      objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Nothing to do here: every MaxNumKey is 0, no column is an identity, and the flag below
    /// returns false.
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

    /// <summary>
    /// Unlike the other two tables, no column here is marked IsPrimary, so this definition declares
    /// no primary key.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] cd = new ColumnDefinition[7];
      cd[0] = new ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
      cd[0].Property = "_usernum";
      cd[0].IsPrimary = false;
      cd[0].IsIdentity = false;
      cd[0].MaxNumKey = 0;
      // timeoffname is a fixed-width CHAR of 60.
      cd[1] = new ColumnDefinition("timeoffname", Meldanix.Data.DataType.CHAR, 60);
      cd[1].Property = "_timeoffname";
      cd[1].IsPrimary = false;
      cd[1].IsIdentity = false;
      cd[1].MaxNumKey = 0;
      cd[2] = new ColumnDefinition("startdate", Meldanix.Data.DataType.DATE_TIME);
      cd[2].Property = "_startdate";
      cd[2].IsPrimary = false;
      cd[2].IsIdentity = false;
      cd[2].MaxNumKey = 0;
      cd[3] = new ColumnDefinition("wstarttime", Meldanix.Data.DataType.INTEGER);
      cd[3].Property = "_wstarttime";
      cd[3].IsPrimary = false;
      cd[3].IsIdentity = false;
      cd[3].MaxNumKey = 0;
      cd[4] = new ColumnDefinition("enddate", Meldanix.Data.DataType.DATE_TIME);
      cd[4].Property = "_enddate";
      cd[4].IsPrimary = false;
      cd[4].IsIdentity = false;
      cd[4].MaxNumKey = 0;
      cd[5] = new ColumnDefinition("wendtime", Meldanix.Data.DataType.INTEGER);
      cd[5].Property = "_wendtime";
      cd[5].IsPrimary = false;
      cd[5].IsIdentity = false;
      cd[5].MaxNumKey = 0;
      cd[6] = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
      cd[6].Property = "_flags";
      cd[6].IsPrimary = false;
      cd[6].IsIdentity = false;
      cd[6].MaxNumKey = 0;

      // A single index, usertimeoff1, on usernum only. It is placed in DbSpace.DATA, like the
      // table itself.
      IndexDefinition[] id = new IndexDefinition[1];
      id[0] = new IndexDefinition("usertimeoff1", new ColumnDefinition[] {
        cd[0]}, Meldanix.Data.DbSpace.DATA);

      return new TableDefinition("usertimeoff", cd, id, Meldanix.Data.DbSpace.DATA, typeof(usertimeoff), "dranerel");
    }
  }  // class usertimeoff

  /// <summary>
  /// Link row tying a user to an approval role, carrying a flags value; the pair (usernum,
  /// approvalrolenum) is the primary key. TABLE_NAME builds a new instance on every read rather
  /// than returning a cached one.
  /// </summary>
  [Serializable]
  public sealed class userxapprovalrole : DataObject
  {
      /// <summary>
      /// The table as the query builder's From and Join take it.
      /// </summary>
      public static userxapprovalrole TABLE_NAME => new userxapprovalrole();

    private long _usernum;
    private long _approvalrolenum;
    private long _flags;

    /// <summary>
    /// Built before the Columns handles, as in the other two classes.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private static string _tableName;
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public static class Columns
    {
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn APPROVALROLENUM = DatabaseColumn.Create<IntegerColumn>("approvalrolenum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// Holds the three handles in definition order.
      /// </summary>
      public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
        USERNUM,
        APPROVALROLENUM,
        FLAGS});
    }

    public static class ColumnNames
    {
      public const string USERNUM = "usernum";
      public const string APPROVALROLENUM = "approvalrolenum";
      public const string FLAGS = "flags";
    }

    /// <summary>
    /// Each setter passes the backing field, the new value and the column name to
    /// setFieldIfDifferent.
    /// </summary>
    public long usernum { 
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    public long approvalrolenum { 
      get { return _approvalrolenum; }
      set { setFieldIfDifferent(ref _approvalrolenum, value, "approvalrolenum"); }
    }

    public long flags { 
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    /// <summary>
    /// Returns "userxapprovalrole", the same text as the table name in initTableDef.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null) {
          _tableName = typeof(userxapprovalrole).Name;
        }
        return _tableName;
      }
    }

    public userxapprovalrole()
      : base()
    {
    }

    /// <summary>
    /// Binds the three fields to their handles; this order matches Columns.All and cd.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
      objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
      objectMapper.MapColumn(ref _approvalrolenum, Columns.APPROVALROLENUM);
      objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Empty: the key is the supplied pair of numbers, and every MaxNumKey is 0.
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

    /// <summary>
    /// The key pair sits in cd[0] and cd[1] with IsPrimary set on both; flags in cd[2] is the only
    /// non-key column.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] cd = new ColumnDefinition[3];
      cd[0] = new ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
      cd[0].Property = "_usernum";
      cd[0].IsPrimary = true;
      cd[0].IsIdentity = false;
      cd[0].MaxNumKey = 0;
      cd[1] = new ColumnDefinition("approvalrolenum", Meldanix.Data.DataType.INTEGER);
      cd[1].Property = "_approvalrolenum";
      cd[1].IsPrimary = true;
      cd[1].IsIdentity = false;
      cd[1].MaxNumKey = 0;
      cd[2] = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
      cd[2].Property = "_flags";
      cd[2].IsPrimary = false;
      cd[2].IsIdentity = false;
      cd[2].MaxNumKey = 0;

      // Two indexes cover the same pair in opposite orders. userxapprovalrole1 leads with usernum,
      // and userxapprovalrole2 leads with approvalrolenum. Either column can therefore be the
      // leading column of an index lookup, for example every user holding a given role.
      IndexDefinition[] id = new IndexDefinition[2];
      id[0] = new IndexDefinition("userxapprovalrole1", new ColumnDefinition[] {
        cd[0],
        cd[1]}, Meldanix.Data.DbSpace.DATA);
      id[1] = new IndexDefinition("userxapprovalrole2", new ColumnDefinition[] {
        cd[1],
        cd[0]}, Meldanix.Data.DbSpace.DATA);

      // The same constructor shape as the other tables, with DbSpace.DATA for this table and its
      // indexes.
      return new TableDefinition("userxapprovalrole", cd, id, Meldanix.Data.DbSpace.DATA, typeof(userxapprovalrole), "dranerel");
    }
  }  // class userxapprovalrole
}  // namespace FenteLor
