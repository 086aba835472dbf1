/*
 * Holds one row of the docdeficiency table as 28 private fields. Each field is exposed through a
 * property whose setter hands the field, the new value and the column name to setFieldIfDifferent.
 * A static TableDefinition is built once by initTableDef and lists the columns, the single primary
 * key and nine indexes. The nested Columns class builds typed column handles from that shared
 * definition. InitializeColumns binds each field by reference to its handle, so the base mapper
 * reads and writes the fields directly. SetMaxnumKey fills the primary key from the legacy key
 * generator only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  ///This class maps to the 'docdeficiency' table.
  /// </summary>
  [Serializable]
  public sealed class docdeficiency : DataObject
  {
    /// <summary>
    /// Leaves every field at its initializer: the long fields start at 0, and the string and
    /// DateTime fields start at the Common.Default values. Because dfcynum starts at 0,
    /// SetMaxnumKey will generate a key for a freshly constructed row.
    /// </summary>
    public docdeficiency()
    {
    }

    /// <summary>
    /// Shared by all instances and built once, when the type is initialized. Columns reads this
    /// field, and reading a static field forces docdeficiency's static initialization first, so the
    /// handles never see an unbuilt definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Returns the single shared definition, so every instance reports the same columns, indexes
    /// and key settings.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    private long _dfcynum;
    /// <summary>
    /// The primary key, at column position 0. A value of 0 is what SetMaxnumKey treats as not yet
    /// assigned.
    /// </summary>
    public long dfcynum
    {
      get { return _dfcynum; }
      // The literal passed here must equal the ColumnDefinition name "dfcynum". Every other setter
      // follows the same pattern with its own column name, so a renamed column needs its setter
      // string changed too.
      set { setFieldIfDifferent( ref _dfcynum, value, "dfcynum"); }
    }

    private long _dfcytype;
    /// <summary>
    /// Appears as the last column of indexes docdeficiency5, 7, 9 and 10, always after the other
    /// filter columns.
    /// </summary>
    public long dfcytype
    {
      get { return _dfcytype; }
      set { setFieldIfDifferent( ref _dfcytype, value, "dfcytype"); }
    }

    private long _dfcystatus;
    /// <summary>
    /// dfcystatus has its own index, docdeficiency8, and is also the second column in
    /// docdeficiency5 and docdeficiency7.
    /// </summary>
    public long dfcystatus
    {
      get { return _dfcystatus; }
      set { setFieldIfDifferent( ref _dfcystatus, value, "dfcystatus"); }
    }

    /// <summary>
    /// Starts at the shared default string from Common.Default rather than at the CLR default for
    /// string.
    /// </summary>
    private string _dfcymessage = Common.Default.ONBASE_DEFAULT_STRING;
    public string dfcymessage
    {
      get { return _dfcymessage; }
      set { setFieldIfDifferent( ref _dfcymessage, value, "dfcymessage"); }
    }

    private long _chtnum;
    /// <summary>
    /// The leading column of both docdeficiency5 and docdeficiency7, which differ only in whether
    /// physassignednum or resassignednum comes third.
    /// </summary>
    public long chtnum
    {
      get { return _chtnum; }
      set { setFieldIfDifferent( ref _chtnum, value, "chtnum"); }
    }

    private long _itemnum;
    /// <summary>
    /// The leading column of docdeficiency3, docdeficiency6 and docdeficiency10.
    /// </summary>
    public long itemnum
    {
      get { return _itemnum; }
      set { setFieldIfDifferent( ref _itemnum, value, "itemnum"); }
    }

    private long _pagenum;
    public long pagenum
    {
      get { return _pagenum; }
      set { setFieldIfDifferent( ref _pagenum, value, "pagenum"); }
    }

    private long _notenum;
    /// <summary>
    /// Indexed on its own by docdeficiency4.
    /// </summary>
    public long notenum
    {
      get { return _notenum; }
      set { setFieldIfDifferent( ref _notenum, value, "notenum"); }
    }

    private long _analystnum;
    public long analystnum
    {
      get { return _analystnum; }
      set { setFieldIfDifferent( ref _analystnum, value, "analystnum"); }
    }

    /// <summary>
    /// Like every DateTime field here, this starts at the Common.Default date value rather than
    /// default(DateTime).
    /// </summary>
    private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime dateadded
    {
      get { return _dateadded; }
      set { setFieldIfDifferent( ref _dateadded, value, "dateadded"); }
    }

    private long _physassignednum;
    /// <summary>
    /// Index position 10; it is used in docdeficiency3, 5 and 9.
    /// </summary>
    public long physassignednum
    {
      get { return _physassignednum; }
      set { setFieldIfDifferent( ref _physassignednum, value, "physassignednum"); }
    }

    private long _physcompletednum;
    public long physcompletednum
    {
      get { return _physcompletednum; }
      set { setFieldIfDifferent( ref _physcompletednum, value, "physcompletednum"); }
    }

    private DateTime _physdecisiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime physdecisiondate
    {
      get { return _physdecisiondate; }
      set { setFieldIfDifferent( ref _physdecisiondate, value, "physdecisiondate"); }
    }

    private long _reanalystnum;
    public long reanalystnum
    {
      get { return _reanalystnum; }
      set { setFieldIfDifferent( ref _reanalystnum, value, "reanalystnum"); }
    }

    private DateTime _datereanalyzed = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime datereanalyzed
    {
      get { return _datereanalyzed; }
      set { setFieldIfDifferent( ref _datereanalyzed, value, "datereanalyzed"); }
    }

    private string _rejectreason = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// The only field backed by a Char column (CharColumn, DataType.Char). dfcymessage, the other
    /// string field, maps to Varchar.
    /// </summary>
    public string rejectreason
    {
      get { return _rejectreason; }
      set { setFieldIfDifferent( ref _rejectreason, value, "rejectreason"); }
    }

    private long _flags;
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent( ref _flags, value, "flags"); }
    }

    private long _dirtykey;
    public long dirtykey
    {
      get { return _dirtykey; }
      set { setFieldIfDifferent( ref _dirtykey, value, "dirtykey"); }
    }

    private long _resassignednum;
    /// <summary>
    /// Index position 18; it is used in docdeficiency6 and 7, mirroring how physassignednum is used
    /// in docdeficiency3 and 5.
    /// </summary>
    public long resassignednum
    {
      get { return _resassignednum; }
      set { setFieldIfDifferent( ref _resassignednum, value, "resassignednum"); }
    }

    private long _rescompletednum;
    public long rescompletednum
    {
      get { return _rescompletednum; }
      set { setFieldIfDifferent( ref _rescompletednum, value, "rescompletednum"); }
    }

    private DateTime _resdecisiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime resdecisiondate
    {
      get { return _resdecisiondate; }
      set { setFieldIfDifferent( ref _resdecisiondate, value, "resdecisiondate"); }
    }

    private long _delinqlevel;
    public long delinqlevel
    {
      get { return _delinqlevel; }
      set { setFieldIfDifferent( ref _delinqlevel, value, "delinqlevel"); }
    }

    private long _hourstillsuspen;
    public long hourstillsuspen
    {
      get { return _hourstillsuspen; }
      set { setFieldIfDifferent( ref _hourstillsuspen, value, "hourstillsuspen"); }
    }

    private long _reviewstatus;
    public long reviewstatus
    {
      get { return _reviewstatus; }
      set { setFieldIfDifferent( ref _reviewstatus, value, "reviewstatus"); }
    }

    private long _reviewusernum;
    public long reviewusernum
    {
      get { return _reviewusernum; }
      set { setFieldIfDifferent( ref _reviewusernum, value, "reviewusernum"); }
    }

    private DateTime _reviewdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime reviewdate
    {
      get { return _reviewdate; }
      set { setFieldIfDifferent( ref _reviewdate, value, "reviewdate"); }
    }

    private long _stat;
    public long stat
    {
      get { return _stat; }
      set { setFieldIfDifferent( ref _stat, value, "stat"); }
    }

    private long _resubmitdfcynum;
    /// <summary>
    /// A plain integer column with no index, no primary flag and no key generation.
    /// </summary>
    public long resubmitdfcynum
    {
      get { return _resubmitdfcynum; }
      set { setFieldIfDifferent( ref _resubmitdfcynum, value, "resubmitdfcynum"); }
    }

    private static string _tableName;
    /// <summary>
    /// Computed on first read from the class's own type name, giving "docdeficiency". That matches
    /// the table name passed to TableDefinition in initTableDef, but renaming the class would
    /// change this value and not that one. Concurrent first reads may each compute it, and they all
    /// assign the same string.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(docdeficiency).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Typed handles looked up in _tableDef by column name. Each name string must match a
    /// ColumnDefinition name in initTableDef, and each handle type (IntegerColumn, VarcharColumn,
    /// CharColumn, DateTimeColumn) follows that column's DataType.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn DFCYNUM = DatabaseColumn.Create<IntegerColumn>("dfcynum", _tableDef);
      public static readonly IntegerColumn DFCYTYPE = DatabaseColumn.Create<IntegerColumn>("dfcytype", _tableDef);
      public static readonly IntegerColumn DFCYSTATUS = DatabaseColumn.Create<IntegerColumn>("dfcystatus", _tableDef);
      public static readonly VarcharColumn DFCYMESSAGE = DatabaseColumn.Create<VarcharColumn>("dfcymessage", _tableDef);
      public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
      public static readonly IntegerColumn NOTENUM = DatabaseColumn.Create<IntegerColumn>("notenum", _tableDef);
      public static readonly IntegerColumn ANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("analystnum", _tableDef);
      public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
      public static readonly IntegerColumn PHYSASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>("physassignednum", _tableDef);
      public static readonly IntegerColumn PHYSCOMPLETEDNUM = DatabaseColumn.Create<IntegerColumn>("physcompletednum", _tableDef);
      public static readonly DateTimeColumn PHYSDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>("physdecisiondate", _tableDef);
      public static readonly IntegerColumn REANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("reanalystnum", _tableDef);
      public static readonly DateTimeColumn DATEREANALYZED = DatabaseColumn.Create<DateTimeColumn>("datereanalyzed", _tableDef);
      public static readonly CharColumn REJECTREASON = DatabaseColumn.Create<CharColumn>("rejectreason", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn DIRTYKEY = DatabaseColumn.Create<IntegerColumn>("dirtykey", _tableDef);
      public static readonly IntegerColumn RESASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>("resassignednum", _tableDef);
      public static readonly IntegerColumn RESCOMPLETEDNUM = DatabaseColumn.Create<IntegerColumn>("rescompletednum", _tableDef);
      public static readonly DateTimeColumn RESDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>("resdecisiondate", _tableDef);
      public static readonly IntegerColumn DELINQLEVEL = DatabaseColumn.Create<IntegerColumn>("delinqlevel", _tableDef);
      public static readonly IntegerColumn HOURSTILLSUSPEN = DatabaseColumn.Create<IntegerColumn>("hourstillsuspen", _tableDef);
      public static readonly IntegerColumn REVIEWSTATUS = DatabaseColumn.Create<IntegerColumn>("reviewstatus", _tableDef);
      public static readonly IntegerColumn REVIEWUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewusernum", _tableDef);
      public static readonly DateTimeColumn REVIEWDATE = DatabaseColumn.Create<DateTimeColumn>("reviewdate", _tableDef);
      public static readonly IntegerColumn STAT = DatabaseColumn.Create<IntegerColumn>("stat", _tableDef);
      public static readonly IntegerColumn RESUBMITDFCYNUM = DatabaseColumn.Create<IntegerColumn>("resubmitdfcynum", _tableDef);
      /// <summary>
      /// Groups all 28 handles in the same order as the ColumnDefinition array, from dfcynum first
      /// to resubmitdfcynum last.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {DFCYNUM, DFCYTYPE, DFCYSTATUS, DFCYMESSAGE, CHTNUM, ITEMNUM, PAGENUM, NOTENUM, ANALYSTNUM, DATEADDED, PHYSASSIGNEDNUM, PHYSCOMPLETEDNUM, PHYSDECISIONDATE, REANALYSTNUM, DATEREANALYZED, REJECTREASON, FLAGS, DIRTYKEY, RESASSIGNEDNUM, RESCOMPLETEDNUM, RESDECISIONDATE, DELINQLEVEL, HOURSTILLSUSPEN, REVIEWSTATUS, REVIEWUSERNUM, REVIEWDATE, STAT, RESUBMITDFCYNUM });
    }

    /// <summary>
    /// Plain string constants for code that needs column names without a column object. They repeat
    /// the literals used in the setters, in Columns and in initTableDef, so all four places change
    /// together.
    /// </summary>
    public static class ColumnNames
    {
      public const string DFCYNUM = "dfcynum";
      public const string DFCYTYPE = "dfcytype";
      public const string DFCYSTATUS = "dfcystatus";
      public const string DFCYMESSAGE = "dfcymessage";
      public const string CHTNUM = "chtnum";
      public const string ITEMNUM = "itemnum";
      public const string PAGENUM = "pagenum";
      public const string NOTENUM = "notenum";
      public const string ANALYSTNUM = "analystnum";
      public const string DATEADDED = "dateadded";
      public const string PHYSASSIGNEDNUM = "physassignednum";
      public const string PHYSCOMPLETEDNUM = "physcompletednum";
      public const string PHYSDECISIONDATE = "physdecisiondate";
      public const string REANALYSTNUM = "reanalystnum";
      public const string DATEREANALYZED = "datereanalyzed";
      public const string REJECTREASON = "rejectreason";
      public const string FLAGS = "flags";
      public const string DIRTYKEY = "dirtykey";
      public const string RESASSIGNEDNUM = "resassignednum";
      public const string RESCOMPLETEDNUM = "rescompletednum";
      public const string RESDECISIONDATE = "resdecisiondate";
      public const string DELINQLEVEL = "delinqlevel";
      public const string HOURSTILLSUSPEN = "hourstillsuspen";
      public const string REVIEWSTATUS = "reviewstatus";
      public const string REVIEWUSERNUM = "reviewusernum";
      public const string REVIEWDATE = "reviewdate";
      public const string STAT = "stat";
      public const string RESUBMITDFCYNUM = "resubmitdfcynum";
    }

    /// <summary>
    /// Registers a map action rather than mapping immediately; the builder decides when to run it.
    /// The lambda captures this instance and passes each backing field by ref. Values the mapper
    /// loads therefore go straight into the fields and skip the property setters and
    /// setFieldIfDifferent.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        // Each line pairs one field with its handle. Adding a column takes a field, a property, a
        // Columns handle, a ColumnNames constant, a line here, and a ColumnDefinition in
        // initTableDef with the array size raised.
        objectMapper.MapColumn(ref _dfcynum, Columns.DFCYNUM);
        objectMapper.MapColumn(ref _dfcytype, Columns.DFCYTYPE);
        objectMapper.MapColumn(ref _dfcystatus, Columns.DFCYSTATUS);
        objectMapper.MapColumn(ref _dfcymessage, Columns.DFCYMESSAGE);
        objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
        objectMapper.MapColumn(ref _notenum, Columns.NOTENUM);
        objectMapper.MapColumn(ref _analystnum, Columns.ANALYSTNUM);
        objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
        objectMapper.MapColumn(ref _physassignednum, Columns.PHYSASSIGNEDNUM);
        objectMapper.MapColumn(ref _physcompletednum, Columns.PHYSCOMPLETEDNUM);
        objectMapper.MapColumn(ref _physdecisiondate, Columns.PHYSDECISIONDATE);
        objectMapper.MapColumn(ref _reanalystnum, Columns.REANALYSTNUM);
        objectMapper.MapColumn(ref _datereanalyzed, Columns.DATEREANALYZED);
        objectMapper.MapColumn(ref _rejectreason, Columns.REJECTREASON);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _dirtykey, Columns.DIRTYKEY);
        objectMapper.MapColumn(ref _resassignednum, Columns.RESASSIGNEDNUM);
        objectMapper.MapColumn(ref _rescompletednum, Columns.RESCOMPLETEDNUM);
        objectMapper.MapColumn(ref _resdecisiondate, Columns.RESDECISIONDATE);
        objectMapper.MapColumn(ref _delinqlevel, Columns.DELINQLEVEL);
        objectMapper.MapColumn(ref _hourstillsuspen, Columns.HOURSTILLSUSPEN);
        objectMapper.MapColumn(ref _reviewstatus, Columns.REVIEWSTATUS);
        objectMapper.MapColumn(ref _reviewusernum, Columns.REVIEWUSERNUM);
        objectMapper.MapColumn(ref _reviewdate, Columns.REVIEWDATE);
        objectMapper.MapColumn(ref _stat, Columns.STAT);
        objectMapper.MapColumn(ref _resubmitdfcynum, Columns.RESUBMITDFCYNUM);
      });
    }

    /// <summary>
    /// Assigns a key only while dfcynum is 0. For example, a new row with dfcynum 0 receives a
    /// value from KeyGenerator.GenerateLegacyKey for the given data source under
    /// LegacyKeys.DfcyNum. A row loaded with dfcynum 42 keeps 42. A second call after a non-zero
    /// key has been generated leaves that key unchanged.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (dfcynum == 0)
        dfcynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DfcyNum);
    }

    /// <summary>
    /// A constant false for every instance of this type.
    /// </summary>
    public override bool UseNonStandardKeyGeneration => false;

    /// <summary>
    /// Builds the columns in a fixed order and then the indexes, which refer to columns by array
    /// position. Reordering or inserting a column therefore changes which columns every index
    /// covers. Each Property string names the matching private field exactly, underscore included.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // Sized for exactly 28 columns; the last slot filled is columns[27]. Adding a column
      // requires raising this size.
      ColumnDefinition[] columns = new ColumnDefinition[28];
      ColumnDefinition colDef;
      // Always starts with a fresh ColumnDefinition, so the settings that follow apply only to the
      // column being built.
      colDef = new ColumnDefinition("dfcynum", DataType.Integer);
      colDef.Property = "_dfcynum";
      // dfcynum is the only column marked primary. It is also not an identity column, so its value
      // comes from code such as SetMaxnumKey rather than from the database.
      colDef.IsPrimary = true;
      colDef.IsIdentity = false;
      // The only non-zero MaxNumKey among the columns; every other column sets 0.
      colDef.MaxNumKey = 180;
      columns[0] = colDef;
      colDef = new ColumnDefinition("dfcytype", DataType.Integer);
      colDef.Property = "_dfcytype";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[1] = colDef;
      colDef = new ColumnDefinition("dfcystatus", DataType.Integer);
      colDef.Property = "_dfcystatus";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[2] = colDef;
      // One of only two columns built with a third constructor argument; the other is
      // rejectreason.
      colDef = new ColumnDefinition("dfcymessage", DataType.Varchar, 64000);
      colDef.Property = "_dfcymessage";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[3] = colDef;
      colDef = new ColumnDefinition("chtnum", DataType.Integer);
      colDef.Property = "_chtnum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[4] = colDef;
      colDef = new ColumnDefinition("itemnum", DataType.Integer);
      colDef.Property = "_itemnum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[5] = colDef;
      colDef = new ColumnDefinition("pagenum", DataType.Integer);
      colDef.Property = "_pagenum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[6] = colDef;
      colDef = new ColumnDefinition("notenum", DataType.Integer);
      colDef.Property = "_notenum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[7] = colDef;
      colDef = new ColumnDefinition("analystnum", DataType.Integer);
      colDef.Property = "_analystnum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[8] = colDef;
      colDef = new ColumnDefinition("dateadded", DataType.DateTime);
      colDef.Property = "_dateadded";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[9] = colDef;
      colDef = new ColumnDefinition("physassignednum", DataType.Integer);
      colDef.Property = "_physassignednum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[10] = colDef;
      colDef = new ColumnDefinition("physcompletednum", DataType.Integer);
      colDef.Property = "_physcompletednum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[11] = colDef;
      colDef = new ColumnDefinition("physdecisiondate", DataType.DateTime);
      colDef.Property = "_physdecisiondate";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[12] = colDef;
      colDef = new ColumnDefinition("reanalystnum", DataType.Integer);
      colDef.Property = "_reanalystnum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[13] = colDef;
      colDef = new ColumnDefinition("datereanalyzed", DataType.DateTime);
      colDef.Property = "_datereanalyzed";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[14] = colDef;
      // Declared as DataType.Char with a third argument, matching the CharColumn handle and the
      // string field.
      colDef = new ColumnDefinition("rejectreason", DataType.Char, 250);
      colDef.Property = "_rejectreason";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[15] = colDef;
      colDef = new ColumnDefinition("flags", DataType.Integer);
      colDef.Property = "_flags";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[16] = colDef;
      colDef = new ColumnDefinition("dirtykey", DataType.Integer);
      colDef.Property = "_dirtykey";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[17] = colDef;
      colDef = new ColumnDefinition("resassignednum", DataType.Integer);
      colDef.Property = "_resassignednum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[18] = colDef;
      colDef = new ColumnDefinition("rescompletednum", DataType.Integer);
      colDef.Property = "_rescompletednum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[19] = colDef;
      colDef = new ColumnDefinition("resdecisiondate", DataType.DateTime);
      colDef.Property = "_resdecisiondate";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[20] = colDef;
      colDef = new ColumnDefinition("delinqlevel", DataType.Integer);
      colDef.Property = "_delinqlevel";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[21] = colDef;
      colDef = new ColumnDefinition("hourstillsuspen", DataType.Integer);
      colDef.Property = "_hourstillsuspen";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[22] = colDef;
      colDef = new ColumnDefinition("reviewstatus", DataType.Integer);
      colDef.Property = "_reviewstatus";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[23] = colDef;
      colDef = new ColumnDefinition("reviewusernum", DataType.Integer);
      colDef.Property = "_reviewusernum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[24] = colDef;
      colDef = new ColumnDefinition("reviewdate", DataType.DateTime);
      colDef.Property = "_reviewdate";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[25] = colDef;
      colDef = new ColumnDefinition("stat", DataType.Integer);
      colDef.Property = "_stat";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[26] = colDef;
      colDef = new ColumnDefinition("resubmitdfcynum", DataType.Integer);
      colDef.Property = "_resubmitdfcynum";
      colDef.IsPrimary = false;
      colDef.IsIdentity = false;
      colDef.MaxNumKey = 0;
      columns[27] = colDef;
      // Nine indexes, all over integer columns. The positions used are 0 dfcynum, 1 dfcytype, 2
      // dfcystatus, 4 chtnum, 5 itemnum, 7 notenum, 10 physassignednum and 18 resassignednum.
      IndexDefinition[] indexes = new IndexDefinition[9];
      IndexDefinition indexDef;
      // Covers only the primary key column dfcynum.
      indexDef = new IndexDefinition("docdeficiency1", new ColumnDefinition[] {
        columns[0]}, DbSpace.HSContent);
      indexes[0] = indexDef;
      // itemnum followed by physassignednum.
      indexDef = new IndexDefinition("docdeficiency3", new ColumnDefinition[] {
        columns[5],
        columns[10]}, DbSpace.HSContent);
      indexes[1] = indexDef;
      // notenum alone.
      indexDef = new IndexDefinition("docdeficiency4", new ColumnDefinition[] {
        columns[7]}, DbSpace.HSContent);
      indexes[2] = indexDef;
      // chtnum, dfcystatus, physassignednum, dfcytype, in that order; column order within an index
      // is kept as listed.
      indexDef = new IndexDefinition("docdeficiency5", new ColumnDefinition[] {
        columns[4],
        columns[2],
        columns[10],
        columns[1]}, DbSpace.HSContent);
      indexes[3] = indexDef;
      // itemnum followed by resassignednum, the resassignednum counterpart of docdeficiency3.
      indexDef = new IndexDefinition("docdeficiency6", new ColumnDefinition[] {
        columns[5],
        columns[18]}, DbSpace.HSContent);
      indexes[4] = indexDef;
      // Same shape as docdeficiency5, with resassignednum in place of physassignednum.
      indexDef = new IndexDefinition("docdeficiency7", new ColumnDefinition[] {
        columns[4],
        columns[2],
        columns[18],
        columns[1]}, DbSpace.HSContent);
      indexes[5] = indexDef;
      // dfcystatus alone.
      indexDef = new IndexDefinition("docdeficiency8", new ColumnDefinition[] {
        columns[2]}, DbSpace.HSContent);
      indexes[6] = indexDef;
      // physassignednum followed by dfcytype.
      indexDef = new IndexDefinition("docdeficiency9", new ColumnDefinition[] {
        columns[10],
        columns[1]}, DbSpace.HSContent);
      indexes[7] = indexDef;
      // itemnum, dfcystatus, dfcytype.
      indexDef = new IndexDefinition("docdeficiency10", new ColumnDefinition[] {
        columns[5],
        columns[2],
        columns[1]}, DbSpace.HSContent);
      indexes[8] = indexDef;
      // Uses the same table name that TableName derives from the type and the same
      // DbSpace.HSContent as every index, and records typeof(docdeficiency) as the mapped type.
      // The final string argument is passed through unchanged.
      return new TableDefinition("docdeficiency" ,columns, indexes, DbSpace.HSContent, typeof(docdeficiency), "dranerel");
    }
  }
}
