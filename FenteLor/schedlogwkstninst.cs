/*
 * Describes one run record of a workstation in a table of fourteen columns: run, register and user
 * numbers, a name string, log type, status and flag numbers, four timestamps, an iteration count,
 * a process id and a peak severity. GetTableDefinition gives the data layer the static
 * TableDefinition built by initTableDef, and the Columns objects are created against that same
 * definition. InitializeColumns binds each backing field to its column. Before an insert,
 * SetMaxnumKey fills a zero wkstninstnum from a legacy key counter, so a freshly constructed
 * record gets a key while a preset one is kept.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
/// <summary>
/// Maps a run record for a workstation, with its start and end times, heartbeat, last processing
/// time and peak severity.
/// </summary>
[Serializable]
public sealed class schedlogwkstninst: DataObject 
{
/// <summary>
/// This is the primary key; it stays 0 after construction until SetMaxnumKey replaces it or the
/// caller sets it.
/// </summary>
private long _wkstninstnum;
private long _registernum;
private long _usernum;
/// <summary>
/// Starts at the shared default string rather than null; the column is Char of length 255, and the
/// setter does no length check.
/// </summary>
private string _instidname = Common.Default.ONBASE_DEFAULT_STRING;
/// <summary>
/// logtype has its own index, schedlogwkstninst3, and is also the second column of
/// schedlogwkstninst2.
/// </summary>
private long _logtype;
private long _status;
private long _flags;
/// <summary>
/// Every DateTime field starts at the shared default date instead of DateTime.MinValue, so unset
/// times are written as that default.
/// </summary>
private DateTime _starttime = Common.Default.ONBASE_DEFAULT_DATETIME;
private DateTime _endtime = Common.Default.ONBASE_DEFAULT_DATETIME;
private DateTime _scheduleheartbeat = Common.Default.ONBASE_DEFAULT_DATETIME;
private DateTime _schedulelastproctime = Common.Default.ONBASE_DEFAULT_DATETIME;
/// <summary>
/// iterations and processid are plain longs with no range checks here, and 0 is their value until
/// set.
/// </summary>
private long _iterations;
private long _processid;
/// <summary>
/// Mapped last, in the same order as the Columns.All list and the column definitions.
/// </summary>
private long _peakseverity;
private static string _tableName;

/// <summary>
/// All instances share the same static definition, so column metadata is changed in initTableDef,
/// not per object.
/// </summary>
protected internal override TableDefinition GetTableDefinition() {
	return _tableDef;
}


public long wkstninstnum {
	get { return _wkstninstnum; }
	// Each setter passes the column name as a literal string, which must match the ColumnNames
	// constant and the name in initTableDef.
	set { setFieldIfDifferent(ref _wkstninstnum, value, "wkstninstnum"); }
}


/// <summary>
/// registernum leads the schedlogwkstninst2 index, so lookups by register and then log type can use
/// that index.
/// </summary>
public long registernum {
	get { return _registernum; }
	set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
}


public long usernum {
	get { return _usernum; }
	set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
}


public string instidname {
	get { return _instidname; }
	set { setFieldIfDifferent(ref _instidname, value, "instidname"); }
}


public long logtype {
	get { return _logtype; }
	set { setFieldIfDifferent(ref _logtype, value, "logtype"); }
}


/// <summary>
/// status, flags and logtype hold bare numbers whose meanings are not defined in this class.
/// </summary>
public long status {
	get { return _status; }
	set { setFieldIfDifferent(ref _status, value, "status"); }
}


public long flags {
	get { return _flags; }
	set { setFieldIfDifferent(ref _flags, value, "flags"); }
}


/// <summary>
/// starttime and the other three DateTime properties use DateTimeColumn and DataType.DateTime;
/// every other numeric property is a long mapped to an IntegerColumn.
/// </summary>
public DateTime starttime {
	get { return _starttime; }
	set { setFieldIfDifferent(ref _starttime, value, "starttime"); }
}


public DateTime endtime {
	get { return _endtime; }
	set { setFieldIfDifferent(ref _endtime, value, "endtime"); }
}


public DateTime scheduleheartbeat {
	get { return _scheduleheartbeat; }
	set { setFieldIfDifferent(ref _scheduleheartbeat, value, "scheduleheartbeat"); }
}


public DateTime schedulelastproctime {
	get { return _schedulelastproctime; }
	set { setFieldIfDifferent(ref _schedulelastproctime, value, "schedulelastproctime"); }
}


public long iterations {
	get { return _iterations; }
	set { setFieldIfDifferent(ref _iterations, value, "iterations"); }
}


public long processid {
	get { return _processid; }
	set { setFieldIfDifferent(ref _processid, value, "processid"); }
}


public long peakseverity {
	get { return _peakseverity; }
	set { setFieldIfDifferent(ref _peakseverity, value, "peakseverity"); }
}



		/// <summary>
		/// Gets the name of the database table that this data type maps to
		/// </summary>
		public static string TableName
		{
			get
			{
				// Caches typeof(schedlogwkstninst).Name on first read; it equals the table name
				// passed to TableDefinition, "schedlogwkstninst".
				if ( _tableName == null )
				{
					_tableName = typeof( schedlogwkstninst ).Name;
				}
				return _tableName;
			}
		}

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fourteen MapColumn calls must cover every column definition; a field left out
            // here is neither read nor written.
            builder.SetMapAction((objectMapper) =>
                                 {
                                     // Each call pairs a backing field by ref with the Columns
                                     // entry of the same name. The field type and the column type
                                     // have to agree; for instance, the DateTime fields go with
                                     // DateTimeColumn entries.
                                     objectMapper.MapColumn(ref _wkstninstnum, Columns.WKSTNINSTNUM); 
                                     objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM); 
                                     objectMapper.MapColumn(ref _usernum, Columns.USERNUM); 
                                     objectMapper.MapColumn(ref _instidname, Columns.INSTIDNAME); 
                                     objectMapper.MapColumn(ref _logtype, Columns.LOGTYPE); 
                                     objectMapper.MapColumn(ref _status, Columns.STATUS); 
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
                                     objectMapper.MapColumn(ref _starttime, Columns.STARTTIME); 
                                     objectMapper.MapColumn(ref _endtime, Columns.ENDTIME); 
                                     objectMapper.MapColumn(ref _scheduleheartbeat, Columns.SCHEDULEHEARTBEAT); 
                                     objectMapper.MapColumn(ref _schedulelastproctime, Columns.SCHEDULELASTPROCTIME); 
                                     objectMapper.MapColumn(ref _iterations, Columns.ITERATIONS); 
                                     objectMapper.MapColumn(ref _processid, Columns.PROCESSID); 
                                     objectMapper.MapColumn(ref _peakseverity, Columns.PEAKSEVERITY);
                                 });
		   }

        /// <summary>
        /// The data source name selects the counter the key is drawn from. Only exactly 0L triggers
        /// generation; any other value, negative ones included, is left as it is.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
                // A record built with wkstninstnum already set keeps it; only zero gets a new key.
                if (this.wkstninstnum == 0L)
                {
                    // Uses the WorkstationInstanceNum legacy counter, matching MaxNumKey 1050 on
                    // the key column.
                    this.wkstninstnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.WorkstationInstanceNum);
                }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get {
                        return false;
            }
        }

/// <summary>
/// Being static, it is shared by all instances and is not part of an object's serialised state.
/// </summary>
[NonSerialized]
static TableDefinition _tableDef = initTableDef();

/// <summary>
/// Each entry is created against _tableDef by name, and those names must match the ColumnDefinition
/// names. All lists all fourteen entries in definition order.
/// </summary>
public static class Columns
{
	public static readonly IntegerColumn WKSTNINSTNUM = DatabaseColumn.Create<IntegerColumn>("wkstninstnum", _tableDef);
	public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
	public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
	public static readonly CharColumn INSTIDNAME = DatabaseColumn.Create<CharColumn>("instidname", _tableDef);
	public static readonly IntegerColumn LOGTYPE = DatabaseColumn.Create<IntegerColumn>("logtype", _tableDef);
	public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
	public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
	public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>("starttime", _tableDef);
	public static readonly DateTimeColumn ENDTIME = DatabaseColumn.Create<DateTimeColumn>("endtime", _tableDef);
	public static readonly DateTimeColumn SCHEDULEHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("scheduleheartbeat", _tableDef);
	public static readonly DateTimeColumn SCHEDULELASTPROCTIME = DatabaseColumn.Create<DateTimeColumn>("schedulelastproctime", _tableDef);
	public static readonly IntegerColumn ITERATIONS = DatabaseColumn.Create<IntegerColumn>("iterations", _tableDef);
	public static readonly IntegerColumn PROCESSID = DatabaseColumn.Create<IntegerColumn>("processid", _tableDef);
	public static readonly IntegerColumn PEAKSEVERITY = DatabaseColumn.Create<IntegerColumn>("peakseverity", _tableDef);
	public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {WKSTNINSTNUM, REGISTERNUM, USERNUM, INSTIDNAME, LOGTYPE, STATUS, FLAGS, STARTTIME, ENDTIME, SCHEDULEHEARTBEAT, SCHEDULELASTPROCTIME, ITERATIONS, PROCESSID, PEAKSEVERITY});
}
/// <summary>
/// These constants are copies of the column names for places that need a compile-time string; they
/// repeat the literals in the setters and in initTableDef.
/// </summary>
public static class ColumnNames
{
	public const string WKSTNINSTNUM = "wkstninstnum";
	public const string REGISTERNUM = "registernum";
	public const string USERNUM = "usernum";
	public const string INSTIDNAME = "instidname";
	public const string LOGTYPE = "logtype";
	public const string STATUS = "status";
	public const string FLAGS = "flags";
	public const string STARTTIME = "starttime";
	public const string ENDTIME = "endtime";
	public const string SCHEDULEHEARTBEAT = "scheduleheartbeat";
	public const string SCHEDULELASTPROCTIME = "schedulelastproctime";
	public const string ITERATIONS = "iterations";
	public const string PROCESSID = "processid";
	public const string PEAKSEVERITY = "peakseverity";
}
/// <summary>
/// Empty: a new record holds only the field initialisers, so wkstninstnum is 0, instidname holds
/// the default string and all four times hold the default date.
/// </summary>
public schedlogwkstninst() {
    }



internal static TableDefinition initTableDef() {
	// Array order matters because the index definitions below refer to columns by position, so
	// inserting a column shifts every later position.
	ColumnDefinition[] columns = {
		new ColumnDefinition("wkstninstnum", DataType.Integer) { Property = "_wkstninstnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1050 },
		new ColumnDefinition("registernum", DataType.Integer) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("instidname", DataType.Char, 255) { Property = "_instidname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("logtype", DataType.Integer) { Property = "_logtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("starttime", DataType.DateTime) { Property = "_starttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("endtime", DataType.DateTime) { Property = "_endtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("scheduleheartbeat", DataType.DateTime) { Property = "_scheduleheartbeat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("schedulelastproctime", DataType.DateTime) { Property = "_schedulelastproctime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("iterations", DataType.Integer) { Property = "_iterations", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("processid", DataType.Integer) { Property = "_processid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("peakseverity", DataType.Integer) { Property = "_peakseverity", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
	};
	// Only schedlogwkstninst1, on the key, is unique. schedlogwkstninst2 covers registernum
	// (columns[1]) then logtype (columns[4]), and schedlogwkstninst3 covers logtype alone.
	IndexDefinition[] indices = {
		new IndexDefinition("schedlogwkstninst1", new ColumnDefinition[] {columns[0]}, DbSpace.Detail) { IsUnique = true },
		new IndexDefinition("schedlogwkstninst2", new ColumnDefinition[] {columns[1], columns[4]}, DbSpace.Detail),
		new IndexDefinition("schedlogwkstninst3", new ColumnDefinition[] {columns[4]}, DbSpace.Detail)
		};
	// Table and indexes sit in the Detail storage area, unlike the group tables kept in Primary.
	return new TableDefinition("schedlogwkstninst", columns, indices, DbSpace.Detail, typeof(schedlogwkstninst), "dranerel");
}
}
}
