/*
 * Maps four database tables (sapbicprqueue, sapbicqueue, sapcertificate and sapconfig) onto sealed
 * DataObject subclasses, one class per table, each with a typed private field per column. Each
 * class builds its TableDefinition once in a static initializer and hands that same object back
 * from GetTableDefinition. The nested Columns class then creates typed column handles against that
 * definition. InitializeColumns binds every private field by reference to its handle so the mapper
 * can move values between rows and objects. Property setters all route through setFieldIfDifferent
 * with the column's name text, and no class generates its own keys.
 */
namespace FenteLor {
using System;
using Meldanix.Data;
using System.Collections.Generic;

/// <summary>
/// One row of the sapbicprqueue table, keyed by saptransactionnum; it carries the same seven
/// columns as sapbicqueue, with saptransactionnum added in front.
/// </summary>
[Serializable()]
public sealed class sapbicprqueue : Meldanix.Data.DataObject {
	/// <summary>
	/// Primary key and also covered by the unique index sapbicprqueue4; it starts at 0, and
	/// MaxNumKey is 0 with no key generation here, so a caller sets it before a row is written.
	/// </summary>
	private long _saptransactionnum;
	/// <summary>
	/// Not unique in this table: index sapbicprqueue3 on this column is left non-unique, so several
	/// rows may carry the same bicqueuenum.
	/// </summary>
	private long _bicqueuenum;
	/// <summary>
	/// String fields start at the shared default from Common.Default rather than null, so a new
	/// object holds that default until a value is assigned or mapped in.
	/// </summary>
	private string _filename = Common.Default.ONBASE_DEFAULT_STRING;
	private long _dataformat;
	private string _sapobjectid = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Starts at the shared default date from Common.Default, not DateTime.MinValue, so a check for
	/// an unset date has to compare against that constant.
	/// </summary>
	private System.DateTime _transactiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
	/// <summary>
	/// Explicitly 0 for a new object, while the other long fields rely on the language default,
	/// which is also 0.
	/// </summary>
	private long _notified = (long) 0;
	private string _bicfilename = Common.Default.ONBASE_DEFAULT_STRING;

	/// <summary>
	/// Built once per type by initTableDef while the static fields are initialized; every instance
	/// and the nested Columns class share this one definition.
	/// </summary>
	[NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Returns the shared static definition, so every instance reports the same object and none
	/// builds its own.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition() {
		return _tableDef;
	}
	
	public long saptransactionnum {
		get { return _saptransactionnum; }
		// Each setter passes the field by reference together with the column name; that text
		// matches the ColumnNames constant and the ColumnDefinition name.
		set { setFieldIfDifferent(ref _saptransactionnum, value, "saptransactionnum"); }
	}

	public long bicqueuenum {
		get { return _bicqueuenum; }
		set { setFieldIfDifferent(ref _bicqueuenum, value, "bicqueuenum"); }
	}

	public string filename {
		get { return _filename; }
		set { setFieldIfDifferent(ref _filename, value, "filename"); }
	}

	public long dataformat {
		get { return _dataformat; }
		set { setFieldIfDifferent(ref _dataformat, value, "dataformat"); }
	}

	public string sapobjectid {
		get { return _sapobjectid; }
		set { setFieldIfDifferent(ref _sapobjectid, value, "sapobjectid"); }
	}

	public DateTime transactiondate {
		get { return _transactiondate; }
		set { setFieldIfDifferent(ref _transactiondate, value, "transactiondate"); }
	}

	public long notified {
		get { return _notified; }
		set { setFieldIfDifferent(ref _notified, value, "notified"); }
	}

	public string bicfilename {
		get { return _bicfilename; }
		set { setFieldIfDifferent(ref _bicfilename, value, "bicfilename"); }
	}

	private static string _tableName = null;
	/// <summary>
	/// Computed on first read and then cached; typeof(...).Name yields "sapbicprqueue", the same
	/// text as the table name passed in initTableDef, so renaming the class changes this value.
	/// </summary>
	public static string TableName {
		get {
			if (_tableName == null) {
				_tableName = typeof(sapbicprqueue).Name;
			} // end if
			return _tableName;
		} // end get
	} // end Property TableName

	/// <summary>
	/// Typed handles read _tableDef; touching that outer static field runs the outer type's
	/// initializer first, so initTableDef has already filled _tableDef when these are created.
	/// </summary>
	public static class Columns {
		public static readonly IntegerColumn SAPTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("saptransactionnum", _tableDef);
		public static readonly IntegerColumn BICQUEUENUM = DatabaseColumn.Create<IntegerColumn>("bicqueuenum", _tableDef);
		public static readonly CharColumn FILENAME = DatabaseColumn.Create<CharColumn>("filename", _tableDef);
		public static readonly IntegerColumn DATAFORMAT = DatabaseColumn.Create<IntegerColumn>("dataformat", _tableDef);
		public static readonly CharColumn SAPOBJECTID = DatabaseColumn.Create<CharColumn>("sapobjectid", _tableDef);
		public static readonly DateTimeColumn TRANSACTIONDATE = DatabaseColumn.Create<DateTimeColumn>("transactiondate", _tableDef);
		public static readonly IntegerColumn NOTIFIED = DatabaseColumn.Create<IntegerColumn>("notified", _tableDef);
		public static readonly CharColumn BICFILENAME = DatabaseColumn.Create<CharColumn>("bicfilename", _tableDef);
		/// <summary>
		/// Lists the handles in the same order as the column array in initTableDef and the map
		/// action in InitializeColumns.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] {SAPTRANSACTIONNUM, BICQUEUENUM, FILENAME, DATAFORMAT, SAPOBJECTID, TRANSACTIONDATE, NOTIFIED, BICFILENAME});
	} // end static Nested Class Columns

	/// <summary>
	/// Constant copies of the column names; unlike the Columns handles they are compile-time
	/// constants, usable in switch cases or attribute arguments.
	/// </summary>
	public static class ColumnNames {
		public const string SAPTRANSACTIONNUM = "saptransactionnum";
		public const string BICQUEUENUM = "bicqueuenum";
		public const string FILENAME = "filename";
		public const string DATAFORMAT = "dataformat";
		public const string SAPOBJECTID = "sapobjectid";
		public const string TRANSACTIONDATE = "transactiondate";
		public const string NOTIFIED = "notified";
		public const string BICFILENAME = "bicfilename";
	} // end Nested Class ColumnNames

	/// <summary>
	/// Registers a lambda that captures this object and binds each field by reference to its
	/// column, so mapping writes straight into the fields and bypasses the property setters.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {

		builder.SetMapAction((objectMapper) => {
			objectMapper.MapColumn(ref this._saptransactionnum, Columns.SAPTRANSACTIONNUM);
			objectMapper.MapColumn(ref this._bicqueuenum, Columns.BICQUEUENUM);
			objectMapper.MapColumn(ref this._filename, Columns.FILENAME);
			objectMapper.MapColumn(ref this._dataformat, Columns.DATAFORMAT);
			objectMapper.MapColumn(ref this._sapobjectid, Columns.SAPOBJECTID);
			objectMapper.MapColumn(ref this._transactiondate, Columns.TRANSACTIONDATE);
			objectMapper.MapColumn(ref this._notified, Columns.NOTIFIED);
			objectMapper.MapColumn(ref this._bicfilename, Columns.BICFILENAME);
		});
	}

	/// <summary>
	/// The body is empty, so calling it changes no state; all columns also have MaxNumKey 0.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	/// <summary>
	/// Always false, so this type declares no special key generation.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get {
			return false;
		} // end get
	} // end Property UseNonStandardKeyGeneration

	/// <summary>
	/// Builds the schema for the table: eight columns, three indexes, the default space and the
	/// schema namespace. It runs once, from the _tableDef initializer.
	/// </summary>
	internal static TableDefinition initTableDef() {
		TableDefinition retVal;
		ColumnDefinition saptransactionnum;
		ColumnDefinition bicqueuenum;
		ColumnDefinition filename;
		ColumnDefinition dataformat;
		ColumnDefinition sapobjectid;
		ColumnDefinition transactiondate;
		ColumnDefinition notified;
		ColumnDefinition bicfilename;
		IndexDefinition sapbicprqueue3;
		IndexDefinition sapbicprqueue4;
		IndexDefinition sapbicprqueue5;

		saptransactionnum = new ColumnDefinition("saptransactionnum", DataType.Long);
		// Names the backing field as a string; renaming _saptransactionnum is not caught by the
		// compiler and would leave this text out of step with the field.
		saptransactionnum.Property = "_saptransactionnum";
		// The only primary column; every other column below sets IsPrimary to false.
		saptransactionnum.IsPrimary = true;
		saptransactionnum.IsIdentity = false;
		saptransactionnum.MaxNumKey = 0;
		bicqueuenum = new ColumnDefinition("bicqueuenum", DataType.Long);
		bicqueuenum.Property = "_bicqueuenum";
		bicqueuenum.IsPrimary = false;
		bicqueuenum.IsIdentity = false;
		bicqueuenum.MaxNumKey = 0;
		// Fixed width of 60 characters; sapobjectid below is 50 and bicfilename is 90, in both
		// queue tables.
		filename = new ColumnDefinition("filename", DataType.Char, 60);
		filename.Property = "_filename";
		filename.IsPrimary = false;
		filename.IsIdentity = false;
		filename.MaxNumKey = 0;
		dataformat = new ColumnDefinition("dataformat", DataType.Long);
		dataformat.Property = "_dataformat";
		dataformat.IsPrimary = false;
		dataformat.IsIdentity = false;
		dataformat.MaxNumKey = 0;
		sapobjectid = new ColumnDefinition("sapobjectid", DataType.Char, 50);
		sapobjectid.Property = "_sapobjectid";
		sapobjectid.IsPrimary = false;
		sapobjectid.IsIdentity = false;
		sapobjectid.MaxNumKey = 0;
		transactiondate = new ColumnDefinition("transactiondate", DataType.DateTime);
		transactiondate.Property = "_transactiondate";
		transactiondate.IsPrimary = false;
		transactiondate.IsIdentity = false;
		transactiondate.MaxNumKey = 0;
		notified = new ColumnDefinition("notified", DataType.Long);
		notified.Property = "_notified";
		notified.IsPrimary = false;
		notified.IsIdentity = false;
		notified.MaxNumKey = 0;
		bicfilename = new ColumnDefinition("bicfilename", DataType.Char, 90);
		bicfilename.Property = "_bicfilename";
		bicfilename.IsPrimary = false;
		bicfilename.IsIdentity = false;
		bicfilename.MaxNumKey = 0;

		// Three indexes: bicqueuenum (non-unique), saptransactionnum (unique) and transactiondate
		// (non-unique), each placed in the default space.
		sapbicprqueue3 = new IndexDefinition("sapbicprqueue3", new ColumnDefinition[] {bicqueuenum}, DbSpace.Default);
		sapbicprqueue4 = new IndexDefinition("sapbicprqueue4", new ColumnDefinition[] {saptransactionnum}, DbSpace.Default);
		// Marks the index on the primary-key column unique; the other two indexes keep the
		// IsUnique default.
		sapbicprqueue4.IsUnique = true;
		sapbicprqueue5 = new IndexDefinition("sapbicprqueue5", new ColumnDefinition[] {transactiondate}, DbSpace.Default);

		// Arguments in order: table name, columns in declared order, indexes, storage space,
		// mapped type and schema namespace.
		retVal = new TableDefinition(
			"sapbicprqueue" // table Name
			, new ColumnDefinition[] {saptransactionnum,bicqueuenum,filename,dataformat,sapobjectid,transactiondate,notified,bicfilename} // columns
			, new IndexDefinition[] {sapbicprqueue3,sapbicprqueue4,sapbicprqueue5} // index definition
			, DbSpace.Default
			, typeof(sapbicprqueue) // data object type
			, "dranerel" // schema namespace
		);

		return retVal;
	}

	/// <summary>
	/// Leaves every field at its initializer value: longs at 0, strings and the date at the
	/// Common.Default constants.
	/// </summary>
	public sapbicprqueue()
	{
	}

} // end Data Object

} // end Namespace FenteLor



namespace FenteLor {
using System;
using Meldanix.Data;
using System.Collections.Generic;

/// <summary>
/// One row of the sapbicqueue table, keyed by bicqueuenum; same columns as sapbicprqueue without
/// saptransactionnum.
/// </summary>
[Serializable()]
public sealed class sapbicqueue : Meldanix.Data.DataObject {
	/// <summary>
	/// Primary key here and covered by the unique index sapbicqueue2, unlike sapbicprqueue, where
	/// the same column is non-unique.
	/// </summary>
	private long _bicqueuenum;
	private string _filename = Common.Default.ONBASE_DEFAULT_STRING;
	private long _dataformat;
	private string _sapobjectid = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Starts at the shared default date; transactiondate has no index in this table, while
	/// sapbicprqueue indexes it.
	/// </summary>
	private System.DateTime _transactiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
	private long _notified = (long) 0;
	private string _bicfilename = Common.Default.ONBASE_DEFAULT_STRING;

	/// <summary>
	/// Filled by initTableDef during static initialization and shared by all instances and by the
	/// nested Columns class.
	/// </summary>
	[NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();

	protected internal override TableDefinition GetTableDefinition() {
		return _tableDef;
	}
	
	public long bicqueuenum {
		get { return _bicqueuenum; }
		set { setFieldIfDifferent(ref _bicqueuenum, value, "bicqueuenum"); }
	}

	public string filename {
		get { return _filename; }
		set { setFieldIfDifferent(ref _filename, value, "filename"); }
	}

	public long dataformat {
		get { return _dataformat; }
		set { setFieldIfDifferent(ref _dataformat, value, "dataformat"); }
	}

	public string sapobjectid {
		get { return _sapobjectid; }
		set { setFieldIfDifferent(ref _sapobjectid, value, "sapobjectid"); }
	}

	public DateTime transactiondate {
		get { return _transactiondate; }
		set { setFieldIfDifferent(ref _transactiondate, value, "transactiondate"); }
	}

	public long notified {
		get { return _notified; }
		set { setFieldIfDifferent(ref _notified, value, "notified"); }
	}

	public string bicfilename {
		get { return _bicfilename; }
		set { setFieldIfDifferent(ref _bicfilename, value, "bicfilename"); }
	}

	private static string _tableName = null;
	/// <summary>
	/// Cached on first read; yields "sapbicqueue", which equals the table name given in
	/// initTableDef.
	/// </summary>
	public static string TableName {
		get {
			if (_tableName == null) {
				_tableName = typeof(sapbicqueue).Name;
			} // end if
			return _tableName;
		} // end get
	} // end Property TableName

	/// <summary>
	/// Reading _tableDef here forces the outer static initializer first, so the handles always bind
	/// to a built definition.
	/// </summary>
	public static class Columns {
		public static readonly IntegerColumn BICQUEUENUM = DatabaseColumn.Create<IntegerColumn>("bicqueuenum", _tableDef);
		public static readonly CharColumn FILENAME = DatabaseColumn.Create<CharColumn>("filename", _tableDef);
		public static readonly IntegerColumn DATAFORMAT = DatabaseColumn.Create<IntegerColumn>("dataformat", _tableDef);
		public static readonly CharColumn SAPOBJECTID = DatabaseColumn.Create<CharColumn>("sapobjectid", _tableDef);
		public static readonly DateTimeColumn TRANSACTIONDATE = DatabaseColumn.Create<DateTimeColumn>("transactiondate", _tableDef);
		public static readonly IntegerColumn NOTIFIED = DatabaseColumn.Create<IntegerColumn>("notified", _tableDef);
		public static readonly CharColumn BICFILENAME = DatabaseColumn.Create<CharColumn>("bicfilename", _tableDef);
		/// <summary>
		/// Seven handles, in the same order as the columns passed to TableDefinition.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] {BICQUEUENUM, FILENAME, DATAFORMAT, SAPOBJECTID, TRANSACTIONDATE, NOTIFIED, BICFILENAME});
	} // end static Nested Class Columns

	public static class ColumnNames {
		public const string BICQUEUENUM = "bicqueuenum";
		public const string FILENAME = "filename";
		public const string DATAFORMAT = "dataformat";
		public const string SAPOBJECTID = "sapobjectid";
		public const string TRANSACTIONDATE = "transactiondate";
		public const string NOTIFIED = "notified";
		public const string BICFILENAME = "bicfilename";
	} // end Nested Class ColumnNames

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {

		// Binds the seven fields by reference in column order; a new column needs a field, a
		// Columns handle, a ColumnDefinition and a line here.
		builder.SetMapAction((objectMapper) => {
			objectMapper.MapColumn(ref this._bicqueuenum, Columns.BICQUEUENUM);
			objectMapper.MapColumn(ref this._filename, Columns.FILENAME);
			objectMapper.MapColumn(ref this._dataformat, Columns.DATAFORMAT);
			objectMapper.MapColumn(ref this._sapobjectid, Columns.SAPOBJECTID);
			objectMapper.MapColumn(ref this._transactiondate, Columns.TRANSACTIONDATE);
			objectMapper.MapColumn(ref this._notified, Columns.NOTIFIED);
			objectMapper.MapColumn(ref this._bicfilename, Columns.BICFILENAME);
		});
	}

	/// <summary>
	/// Empty body; the key column has MaxNumKey 0 and this object assigns no key value itself.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get {
			return false;
		} // end get
	} // end Property UseNonStandardKeyGeneration

	/// <summary>
	/// Builds a seven-column schema with one unique index on the primary key, in the default space,
	/// under the same schema namespace as the other tables.
	/// </summary>
	internal static TableDefinition initTableDef() {
		TableDefinition retVal;
		ColumnDefinition bicqueuenum;
		ColumnDefinition filename;
		ColumnDefinition dataformat;
		ColumnDefinition sapobjectid;
		ColumnDefinition transactiondate;
		ColumnDefinition notified;
		ColumnDefinition bicfilename;
		IndexDefinition sapbicqueue2;

		bicqueuenum = new ColumnDefinition("bicqueuenum", DataType.Long);
		bicqueuenum.Property = "_bicqueuenum";
		// bicqueuenum is the only primary column in this table.
		bicqueuenum.IsPrimary = true;
		bicqueuenum.IsIdentity = false;
		bicqueuenum.MaxNumKey = 0;
		filename = new ColumnDefinition("filename", DataType.Char, 60);
		filename.Property = "_filename";
		filename.IsPrimary = false;
		filename.IsIdentity = false;
		filename.MaxNumKey = 0;
		dataformat = new ColumnDefinition("dataformat", DataType.Long);
		dataformat.Property = "_dataformat";
		dataformat.IsPrimary = false;
		dataformat.IsIdentity = false;
		dataformat.MaxNumKey = 0;
		sapobjectid = new ColumnDefinition("sapobjectid", DataType.Char, 50);
		sapobjectid.Property = "_sapobjectid";
		sapobjectid.IsPrimary = false;
		sapobjectid.IsIdentity = false;
		sapobjectid.MaxNumKey = 0;
		transactiondate = new ColumnDefinition("transactiondate", DataType.DateTime);
		transactiondate.Property = "_transactiondate";
		transactiondate.IsPrimary = false;
		transactiondate.IsIdentity = false;
		transactiondate.MaxNumKey = 0;
		notified = new ColumnDefinition("notified", DataType.Long);
		notified.Property = "_notified";
		notified.IsPrimary = false;
		notified.IsIdentity = false;
		notified.MaxNumKey = 0;
		bicfilename = new ColumnDefinition("bicfilename", DataType.Char, 90);
		bicfilename.Property = "_bicfilename";
		bicfilename.IsPrimary = false;
		bicfilename.IsIdentity = false;
		bicfilename.MaxNumKey = 0;

		// The only index; it covers the primary-key column and is marked unique on the next line.
		sapbicqueue2 = new IndexDefinition("sapbicqueue2", new ColumnDefinition[] {bicqueuenum}, DbSpace.Default);
		sapbicqueue2.IsUnique = true;

		retVal = new TableDefinition(
			"sapbicqueue" // table Name
			, new ColumnDefinition[] {bicqueuenum,filename,dataformat,sapobjectid,transactiondate,notified,bicfilename} // columns
			, new IndexDefinition[] {sapbicqueue2} // index definition
			, DbSpace.Default
			, typeof(sapbicqueue) // data object type
			, "dranerel" // schema namespace
		);

		return retVal;
	}

	/// <summary>
	/// Fields keep their initializer values until set or mapped.
	/// </summary>
	public sapbicqueue()
	{
	}

} // end Data Object

} // end Namespace FenteLor



namespace FenteLor {
using System;
using Meldanix.Data;
using System.Collections.Generic;

/// <summary>
/// One row of the sapcertificate table, keyed by authnum, holding a text id, a file name, a status
/// number, a version text and a repository number.
/// </summary>
[Serializable()]
public sealed class sapcertificate : Meldanix.Data.DataObject {
	/// <summary>
	/// Primary key; it starts at 0 and nothing here assigns it.
	/// </summary>
	private long _authnum;
	private string _sapauthid = Common.Default.ONBASE_DEFAULT_STRING;
	private string _certfile = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Starts at 0; the code gives no meaning to other values.
	/// </summary>
	private long _status = 0;
	private string _version = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Explicitly 0 for a new object, like status.
	/// </summary>
	private long _repositorynum = (long) 0;

	/// <summary>
	/// Built once by initTableDef and shared by every instance.
	/// </summary>
	[NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();

	protected internal override TableDefinition GetTableDefinition() {
		return _tableDef;
	}
	
	public long authnum {
		get { return _authnum; }
		set { setFieldIfDifferent(ref _authnum, value, "authnum"); }
	}

	public string sapauthid {
		get { return _sapauthid; }
		set { setFieldIfDifferent(ref _sapauthid, value, "sapauthid"); }
	}

	public string certfile {
		get { return _certfile; }
		set { setFieldIfDifferent(ref _certfile, value, "certfile"); }
	}

	public long status {
		get { return _status; }
		set { setFieldIfDifferent(ref _status, value, "status"); }
	}

	public string version {
		get { return _version; }
		set { setFieldIfDifferent(ref _version, value, "version"); }
	}

	public long repositorynum {
		get { return _repositorynum; }
		set { setFieldIfDifferent(ref _repositorynum, value, "repositorynum"); }
	}

	private static string _tableName = null;
	/// <summary>
	/// Cached on first read; yields "sapcertificate", the same text as the table name in
	/// initTableDef.
	/// </summary>
	public static string TableName {
		get {
			if (_tableName == null) {
				_tableName = typeof(sapcertificate).Name;
			} // end if
			return _tableName;
		} // end get
	} // end Property TableName

	/// <summary>
	/// Six handles; reading _tableDef runs the outer static initializer first, so the definition
	/// exists when these are built.
	/// </summary>
	public static class Columns {
		public static readonly IntegerColumn AUTHNUM = DatabaseColumn.Create<IntegerColumn>("authnum", _tableDef);
		public static readonly CharColumn SAPAUTHID = DatabaseColumn.Create<CharColumn>("sapauthid", _tableDef);
		public static readonly CharColumn CERTFILE = DatabaseColumn.Create<CharColumn>("certfile", _tableDef);
		public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
		public static readonly CharColumn VERSION = DatabaseColumn.Create<CharColumn>("version", _tableDef);
		public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>("repositorynum", _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] {AUTHNUM, SAPAUTHID, CERTFILE, STATUS, VERSION, REPOSITORYNUM});
	} // end static Nested Class Columns

	public static class ColumnNames {
		public const string AUTHNUM = "authnum";
		public const string SAPAUTHID = "sapauthid";
		public const string CERTFILE = "certfile";
		public const string STATUS = "status";
		public const string VERSION = "version";
		public const string REPOSITORYNUM = "repositorynum";
	} // end Nested Class ColumnNames

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {

		// Binds the six fields by reference in the same order as the column array.
		builder.SetMapAction((objectMapper) => {
			objectMapper.MapColumn(ref this._authnum, Columns.AUTHNUM);
			objectMapper.MapColumn(ref this._sapauthid, Columns.SAPAUTHID);
			objectMapper.MapColumn(ref this._certfile, Columns.CERTFILE);
			objectMapper.MapColumn(ref this._status, Columns.STATUS);
			objectMapper.MapColumn(ref this._version, Columns.VERSION);
			objectMapper.MapColumn(ref this._repositorynum, Columns.REPOSITORYNUM);
		});
	}

	/// <summary>
	/// Empty body; no key value is set here.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get {
			return false;
		} // end get
	} // end Property UseNonStandardKeyGeneration

	/// <summary>
	/// Builds six columns and no indexes, so only the primary column authnum is marked as a key.
	/// </summary>
	internal static TableDefinition initTableDef() {
		TableDefinition retVal;
		ColumnDefinition authnum;
		ColumnDefinition sapauthid;
		ColumnDefinition certfile;
		ColumnDefinition status;
		ColumnDefinition version;
		ColumnDefinition repositorynum;

		authnum = new ColumnDefinition("authnum", DataType.Long);
		authnum.Property = "_authnum";
		authnum.IsPrimary = true;
		authnum.IsIdentity = false;
		authnum.MaxNumKey = 0;
		// Widths here: sapauthid 100, certfile 40, version 20 characters.
		sapauthid = new ColumnDefinition("sapauthid", DataType.Char, 100);
		sapauthid.Property = "_sapauthid";
		sapauthid.IsPrimary = false;
		sapauthid.IsIdentity = false;
		sapauthid.MaxNumKey = 0;
		certfile = new ColumnDefinition("certfile", DataType.Char, 40);
		certfile.Property = "_certfile";
		certfile.IsPrimary = false;
		certfile.IsIdentity = false;
		certfile.MaxNumKey = 0;
		status = new ColumnDefinition("status", DataType.Long);
		status.Property = "_status";
		status.IsPrimary = false;
		status.IsIdentity = false;
		status.MaxNumKey = 0;
		version = new ColumnDefinition("version", DataType.Char, 20);
		version.Property = "_version";
		version.IsPrimary = false;
		version.IsIdentity = false;
		version.MaxNumKey = 0;
		repositorynum = new ColumnDefinition("repositorynum", DataType.Long);
		repositorynum.Property = "_repositorynum";
		repositorynum.IsPrimary = false;
		repositorynum.IsIdentity = false;
		repositorynum.MaxNumKey = 0;


		// Passes an empty index array and DbSpace.Seq, where both queue tables use
		// DbSpace.Default.
		retVal = new TableDefinition(
			"sapcertificate" // table Name
			, new ColumnDefinition[] {authnum,sapauthid,certfile,status,version,repositorynum} // columns
			, new IndexDefinition[] {} // index definition
			, DbSpace.Seq
			, typeof(sapcertificate) // data object type
			, "dranerel" // schema namespace
		);

		return retVal;
	}

	/// <summary>
	/// Fields keep their initializer values: 0 for the longs, the Common.Default string for the
	/// text fields.
	/// </summary>
	public sapcertificate()
	{
	}

} // end Data Object

} // end Namespace FenteLor



namespace FenteLor {
using System;
using Meldanix.Data;
using System.Collections.Generic;

/// <summary>
/// One row of the sapconfig table, a name/value pair keyed by the name text.
/// </summary>
[Serializable()]
public sealed class sapconfig : Meldanix.Data.DataObject {
	/// <summary>
	/// Primary key, at most 40 characters; each property name can appear in one row only.
	/// </summary>
	private string _property = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Value text of at most 255 characters, stored as a string whatever it holds.
	/// </summary>
	private string _propvalue = Common.Default.ONBASE_DEFAULT_STRING;

	/// <summary>
	/// Built once by initTableDef and shared by every instance.
	/// </summary>
	[NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();

	protected internal override TableDefinition GetTableDefinition() {
		return _tableDef;
	}
	
	public string property {
		get { return _property; }
		set { setFieldIfDifferent(ref _property, value, "property"); }
	}

	public string propvalue {
		get { return _propvalue; }
		set { setFieldIfDifferent(ref _propvalue, value, "propvalue"); }
	}

	private static string _tableName = null;
	/// <summary>
	/// Cached on first read; yields "sapconfig", matching the table name in initTableDef.
	/// </summary>
	public static string TableName {
		get {
			if (_tableName == null) {
				_tableName = typeof(sapconfig).Name;
			} // end if
			return _tableName;
		} // end get
	} // end Property TableName

	/// <summary>
	/// Two handles bound to the shared definition; the outer static initializer runs before they
	/// read _tableDef.
	/// </summary>
	public static class Columns {
		public static readonly CharColumn PROPERTY = DatabaseColumn.Create<CharColumn>("property", _tableDef);
		public static readonly CharColumn PROPVALUE = DatabaseColumn.Create<CharColumn>("propvalue", _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] {PROPERTY, PROPVALUE});
	} // end static Nested Class Columns

	public static class ColumnNames {
		public const string PROPERTY = "property";
		public const string PROPVALUE = "propvalue";
	} // end Nested Class ColumnNames

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {

		// Binds both string fields by reference, key first, matching the column order.
		builder.SetMapAction((objectMapper) => {
			objectMapper.MapColumn(ref this._property, Columns.PROPERTY);
			objectMapper.MapColumn(ref this._propvalue, Columns.PROPVALUE);
		});
	}

	/// <summary>
	/// Empty body; the property column is text, so it takes no numeric key.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get {
			return false;
		} // end get
	} // end Property UseNonStandardKeyGeneration

	/// <summary>
	/// Builds two columns: property as the 40-character primary key and propvalue as 255
	/// characters, with no indexes.
	/// </summary>
	internal static TableDefinition initTableDef() {
		TableDefinition retVal;
		ColumnDefinition property;
		ColumnDefinition propvalue;

		property = new ColumnDefinition("property", DataType.Char, 40);
		property.Property = "_property";
		property.IsPrimary = true;
		property.IsIdentity = false;
		property.MaxNumKey = 0;
		propvalue = new ColumnDefinition("propvalue", DataType.Char, 255);
		propvalue.Property = "_propvalue";
		propvalue.IsPrimary = false;
		propvalue.IsIdentity = false;
		propvalue.MaxNumKey = 0;


		// Same shape as sapcertificate: no indexes, DbSpace.Seq, and the shared schema namespace.
		retVal = new TableDefinition(
			"sapconfig" // table Name
			, new ColumnDefinition[] {property,propvalue} // columns
			, new IndexDefinition[] {} // index definition
			, DbSpace.Seq
			, typeof(sapconfig) // data object type
			, "dranerel" // schema namespace
		);

		return retVal;
	}

	/// <summary>
	/// Both fields start at the Common.Default string until set or mapped.
	/// </summary>
	public sapconfig()
	{
	}

} // end Data Object

} // end Namespace FenteLor
