/*
 * Maps one row of the analysishist table, which records a single analysis run, to a data object
 * with one long or DateTime field per column. The schema is built once by initTableDef into the
 * static _tableDef, which both the Columns objects and GetTableDefinition read. Each property
 * setter writes its backing field through setFieldIfDifferent, passing the column name.
 * InitializeColumns binds those same fields by reference to the Columns objects for the mapper.
 * Key generation is empty here, so analysishistnum holds whatever the caller sets.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// One platter analysis run: what was analysed, how, and its result.
	/// </summary>
	[System.Serializable()]
	public sealed class analysishist : DataObject
	{
		/// <summary>
		/// Numeric columns are held as long and start at 0. analysishistnum is the primary key, and
		/// nothing in this class assigns it, because SetMaxnumKey is empty.
		/// </summary>
		private long _analysishistnum;
		private long _diskgroupnum;
		private long _logicalplatternum;
		private long _physicalplatternum;
		private long _comparecopy;
		/// <summary>
		/// analyzedon starts at the shared default date-time constant rather than the type's own
		/// default, so a run whose date is never set carries that constant into the mapper.
		/// </summary>
		private DateTime _analyzedon = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _analysistype;
		private long _analysisflags;
		private long _analysischecksumtype;
		private long _analysisresult;
		private long _performedrepairs;
		private long _sourcetype;
		private long _sourcenum;
		private long _elapsedseconds;
		private long _filesonvolume;
		private long _filesanalyzed;
		private long _reportnum;
		/// <summary>
		/// Filled on first read of TableName. Concurrent first reads all store the same string.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Built once when analysishist is first initialized and shared by every instance. Columns
		/// and GetTableDefinition both depend on it.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// These column objects are built from _tableDef when Columns is first used. Reading
		/// _tableDef runs the outer static initializer first, so initTableDef must not reference
		/// Columns, or the column objects would be created against a definition that is still null.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ANALYSISHISTNUM = DatabaseColumn.Create<IntegerColumn>("analysishistnum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
			public static readonly IntegerColumn COMPARECOPY = DatabaseColumn.Create<IntegerColumn>("comparecopy", _tableDef);
			public static readonly DateTimeColumn ANALYZEDON = DatabaseColumn.Create<DateTimeColumn>("analyzedon", _tableDef);
			public static readonly IntegerColumn ANALYSISTYPE = DatabaseColumn.Create<IntegerColumn>("analysistype", _tableDef);
			public static readonly IntegerColumn ANALYSISFLAGS = DatabaseColumn.Create<IntegerColumn>("analysisflags", _tableDef);
			public static readonly IntegerColumn ANALYSISCHECKSUMTYPE = DatabaseColumn.Create<IntegerColumn>("analysischecksumtype", _tableDef);
			public static readonly IntegerColumn ANALYSISRESULT = DatabaseColumn.Create<IntegerColumn>("analysisresult", _tableDef);
			public static readonly IntegerColumn PERFORMEDREPAIRS = DatabaseColumn.Create<IntegerColumn>("performedrepairs", _tableDef);
			public static readonly IntegerColumn SOURCETYPE = DatabaseColumn.Create<IntegerColumn>("sourcetype", _tableDef);
			public static readonly IntegerColumn SOURCENUM = DatabaseColumn.Create<IntegerColumn>("sourcenum", _tableDef);
			public static readonly IntegerColumn ELAPSEDSECONDS = DatabaseColumn.Create<IntegerColumn>("elapsedseconds", _tableDef);
			public static readonly IntegerColumn FILESONVOLUME = DatabaseColumn.Create<IntegerColumn>("filesonvolume", _tableDef);
			public static readonly IntegerColumn FILESANALYZED = DatabaseColumn.Create<IntegerColumn>("filesanalyzed", _tableDef);
			public static readonly IntegerColumn REPORTNUM = DatabaseColumn.Create<IntegerColumn>("reportnum", _tableDef);
			/// <summary>
			/// All holds the seventeen columns in the same order as the initTableDef array and the
			/// map action. Keep all three lists in step when a column is added.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ANALYSISHISTNUM, DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, COMPARECOPY, ANALYZEDON, ANALYSISTYPE, ANALYSISFLAGS, ANALYSISCHECKSUMTYPE, ANALYSISRESULT, PERFORMEDREPAIRS, SOURCETYPE, SOURCENUM, ELAPSEDSECONDS, FILESONVOLUME, FILESANALYZED, REPORTNUM });
		}

		/// <summary>
		/// Each constant must equal a column name given in initTableDef. The setters below repeat
		/// these names as string literals instead of using the constants, so a rename has to change
		/// both places.
		/// </summary>
		public static class ColumnNames
		{
			public const string ANALYSISHISTNUM = "analysishistnum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string PHYSICALPLATTERNUM = "physicalplatternum";
			public const string COMPARECOPY = "comparecopy";
			public const string ANALYZEDON = "analyzedon";
			public const string ANALYSISTYPE = "analysistype";
			public const string ANALYSISFLAGS = "analysisflags";
			public const string ANALYSISCHECKSUMTYPE = "analysischecksumtype";
			public const string ANALYSISRESULT = "analysisresult";
			public const string PERFORMEDREPAIRS = "performedrepairs";
			public const string SOURCETYPE = "sourcetype";
			public const string SOURCENUM = "sourcenum";
			public const string ELAPSEDSECONDS = "elapsedseconds";
			public const string FILESONVOLUME = "filesonvolume";
			public const string FILESANALYZED = "filesanalyzed";
			public const string REPORTNUM = "reportnum";
		}

		/// <summary>
		/// Every instance returns the one static definition built by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Each setter passes the backing field by reference, the new value and a literal column name
	/// to setFieldIfDifferent. The literal must match the name used for that column in
	/// initTableDef.
	/// </summary>
	public long analysishistnum {
		get { return _analysishistnum; }
		set { setFieldIfDifferent<long>(ref _analysishistnum, value, "analysishistnum"); }
	}
	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long logicalplatternum {
		get { return _logicalplatternum; }
		set { setFieldIfDifferent<long>(ref _logicalplatternum, value, "logicalplatternum"); }
	}
	public long physicalplatternum {
		get { return _physicalplatternum; }
		set { setFieldIfDifferent<long>(ref _physicalplatternum, value, "physicalplatternum"); }
	}
	public long comparecopy {
		get { return _comparecopy; }
		set { setFieldIfDifferent<long>(ref _comparecopy, value, "comparecopy"); }
	}
	/// <summary>
	/// This is the only DateTime column. It sits at position 5 in all three lists: a DateTimeColumn
	/// in Columns, DataType.DateTime in initTableDef and the sixth MapColumn call.
	/// </summary>
	public DateTime analyzedon {
		get { return _analyzedon; }
		set { setFieldIfDifferent<DateTime>(ref _analyzedon, value, "analyzedon"); }
	}
	public long analysistype {
		get { return _analysistype; }
		set { setFieldIfDifferent<long>(ref _analysistype, value, "analysistype"); }
	}
	public long analysisflags {
		get { return _analysisflags; }
		set { setFieldIfDifferent<long>(ref _analysisflags, value, "analysisflags"); }
	}
	public long analysischecksumtype {
		get { return _analysischecksumtype; }
		set { setFieldIfDifferent<long>(ref _analysischecksumtype, value, "analysischecksumtype"); }
	}
	public long analysisresult {
		get { return _analysisresult; }
		set { setFieldIfDifferent<long>(ref _analysisresult, value, "analysisresult"); }
	}
	public long performedrepairs {
		get { return _performedrepairs; }
		set { setFieldIfDifferent<long>(ref _performedrepairs, value, "performedrepairs"); }
	}
	public long sourcetype {
		get { return _sourcetype; }
		set { setFieldIfDifferent<long>(ref _sourcetype, value, "sourcetype"); }
	}
	public long sourcenum {
		get { return _sourcenum; }
		set { setFieldIfDifferent<long>(ref _sourcenum, value, "sourcenum"); }
	}
	public long elapsedseconds {
		get { return _elapsedseconds; }
		set { setFieldIfDifferent<long>(ref _elapsedseconds, value, "elapsedseconds"); }
	}
	public long filesonvolume {
		get { return _filesonvolume; }
		set { setFieldIfDifferent<long>(ref _filesonvolume, value, "filesonvolume"); }
	}
	public long filesanalyzed {
		get { return _filesanalyzed; }
		set { setFieldIfDifferent<long>(ref _filesanalyzed, value, "filesanalyzed"); }
	}
	public long reportnum {
		get { return _reportnum; }
		set { setFieldIfDifferent<long>(ref _reportnum, value, "reportnum"); }
	}

	/// <summary>
	/// The type name, analysishist, matches the table name passed to TableDefinition in
	/// initTableDef. Renaming the class would change TableName but not the definition.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(analysishist).Name; } return _tableName; }
	}

	/// <summary>
	/// The map action hands the mapper each backing field by reference, not the properties. A
	/// column left out of this list is not bound by this action, even if initTableDef defines it.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _analysishistnum, Columns.ANALYSISHISTNUM);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
			objectMapper.MapColumn(ref _comparecopy, Columns.COMPARECOPY);
			objectMapper.MapColumn(ref _analyzedon, Columns.ANALYZEDON);
			objectMapper.MapColumn(ref _analysistype, Columns.ANALYSISTYPE);
			objectMapper.MapColumn(ref _analysisflags, Columns.ANALYSISFLAGS);
			objectMapper.MapColumn(ref _analysischecksumtype, Columns.ANALYSISCHECKSUMTYPE);
			objectMapper.MapColumn(ref _analysisresult, Columns.ANALYSISRESULT);
			objectMapper.MapColumn(ref _performedrepairs, Columns.PERFORMEDREPAIRS);
			objectMapper.MapColumn(ref _sourcetype, Columns.SOURCETYPE);
			objectMapper.MapColumn(ref _sourcenum, Columns.SOURCENUM);
			objectMapper.MapColumn(ref _elapsedseconds, Columns.ELAPSEDSECONDS);
			objectMapper.MapColumn(ref _filesonvolume, Columns.FILESONVOLUME);
			objectMapper.MapColumn(ref _filesanalyzed, Columns.FILESANALYZED);
			objectMapper.MapColumn(ref _reportnum, Columns.REPORTNUM);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	/// <summary>
	/// Builds the static schema once, when the class is first initialized. Because the array is
	/// given both a size of 17 and an initializer, the compiler rejects any count mismatch. Each
	/// Property string must name the backing field it describes.
	/// </summary>
	internal static TableDefinition initTableDef() {
		// analysishistnum is the only primary column. No column is an identity and every MaxNumKey
		// is 0, so neither the database nor SetMaxnumKey supplies the key; it must come from the
		// caller.
		var columns = new ColumnDefinition[17] {
				new ColumnDefinition("analysishistnum",DataType.Integer) {Property = "_analysishistnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("physicalplatternum",DataType.Integer) {Property = "_physicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("comparecopy",DataType.Integer) {Property = "_comparecopy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("analyzedon",DataType.DateTime) {Property = "_analyzedon", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("analysistype",DataType.Integer) {Property = "_analysistype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("analysisflags",DataType.Integer) {Property = "_analysisflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("analysischecksumtype",DataType.Integer) {Property = "_analysischecksumtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("analysisresult",DataType.Integer) {Property = "_analysisresult", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("performedrepairs",DataType.Integer) {Property = "_performedrepairs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("sourcetype",DataType.Integer) {Property = "_sourcetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("sourcenum",DataType.Integer) {Property = "_sourcenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("elapsedseconds",DataType.Integer) {Property = "_elapsedseconds", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filesonvolume",DataType.Integer) {Property = "_filesonvolume", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filesanalyzed",DataType.Integer) {Property = "_filesanalyzed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("reportnum",DataType.Integer) {Property = "_reportnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// An empty index array is passed, so unlike amtextoverlay no unique index on the key is
		// declared here, and the storage space is DbSpace.None. The table name must stay equal to
		// TableName.
		return new TableDefinition("analysishist", columns, new IndexDefinition[0], DbSpace.None, typeof(analysishist), "dranerel");
	}

	/// <summary>
	/// Nothing runs here, so a new instance keeps its field initializers: 0 for every numeric
	/// column and the shared default constant for analyzedon.
	/// </summary>
	public analysishist() {
	}
  }
}
