/*
 * Maps a row of the dgmigratorjob table to an object with ten columns, two of them DateTime, keyed
 * only by dgmigratorjobnum. The static TableDefinition from initTableDef feeds Columns,
 * GetTableDefinition and the map action that InitializeColumns registers. Each column appears once
 * in each of these, in ColumnNames and among the properties. dgmfailedfile and dgmqueuedfile carry
 * a column with the same name as this key, which is how their rows name a job, though no
 * constraint between the tables is declared here.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A disk group migration job: its destination, thresholds, status and dates.
	/// </summary>
	[System.Serializable()]
	public sealed class dgmigratorjob : DataObject
	{
		/// <summary>
		/// The primary key stays 0 until set or mapped, because SetMaxnumKey does nothing and no
		/// column is an identity.
		/// </summary>
		private long _dgmigratorjobnum;
		/// <summary>
		/// usernum and destdiskgroupnum are plain numbers; this definition declares no reference
		/// from them to another table.
		/// </summary>
		private long _usernum;
		private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _destdiskgroupnum;
		/// <summary>
		/// The two thresholds, status and flags are Integer columns held in longs. This class
		/// checks no range for them and defines no bit or status meanings.
		/// </summary>
		private long _processabortthreshold;
		private long _fileabortthreshold;
		private long _status;
		private long _flags;
		/// <summary>
		/// Both dates start at the shared default DateTime rather than the language default, so an
		/// unset date reads back as that shared value.
		/// </summary>
		private DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _lastprocessed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		/// <summary>
		/// Built once by initTableDef. Columns reads it, so accessing a column object first runs
		/// this class's static initialization.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DGMIGRATORJOBNUM = DatabaseColumn.Create<IntegerColumn>("dgmigratorjobnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
			public static readonly IntegerColumn DESTDISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("destdiskgroupnum", _tableDef);
			public static readonly IntegerColumn PROCESSABORTTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("processabortthreshold", _tableDef);
			public static readonly IntegerColumn FILEABORTTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("fileabortthreshold", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
			public static readonly DateTimeColumn LASTPROCESSED = DatabaseColumn.Create<DateTimeColumn>("lastprocessed", _tableDef);
			/// <summary>
			/// Static fields initialize in textual order, so All must stay after the ten columns it
			/// lists. Its order matches initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DGMIGRATORJOBNUM, USERNUM, DESCRIPTION, DESTDISKGROUPNUM, PROCESSABORTTHRESHOLD, FILEABORTTHRESHOLD, STATUS, FLAGS, DATECREATED, LASTPROCESSED });
		}

		/// <summary>
		/// Constant copies of the column strings. They are not derived from Columns, so a renamed
		/// column must be changed here by hand too.
		/// </summary>
		public static class ColumnNames
		{
			public const string DGMIGRATORJOBNUM = "dgmigratorjobnum";
			public const string USERNUM = "usernum";
			public const string DESCRIPTION = "description";
			public const string DESTDISKGROUPNUM = "destdiskgroupnum";
			public const string PROCESSABORTTHRESHOLD = "processabortthreshold";
			public const string FILEABORTTHRESHOLD = "fileabortthreshold";
			public const string STATUS = "status";
			public const string FLAGS = "flags";
			public const string DATECREATED = "datecreated";
			public const string LASTPROCESSED = "lastprocessed";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Each setter passes its backing field by reference to setFieldIfDifferent, along with the
	/// column name string used in initTableDef.
	/// </summary>
	public long dgmigratorjobnum {
		get { return _dgmigratorjobnum; }
		set { setFieldIfDifferent<long>(ref _dgmigratorjobnum, value, "dgmigratorjobnum"); }
	}
	public long usernum {
		get { return _usernum; }
		set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
	}
	public string description {
		get { return _description; }
		set { setFieldIfDifferent<string>(ref _description, value, "description"); }
	}
	public long destdiskgroupnum {
		get { return _destdiskgroupnum; }
		set { setFieldIfDifferent<long>(ref _destdiskgroupnum, value, "destdiskgroupnum"); }
	}
	public long processabortthreshold {
		get { return _processabortthreshold; }
		set { setFieldIfDifferent<long>(ref _processabortthreshold, value, "processabortthreshold"); }
	}
	public long fileabortthreshold {
		get { return _fileabortthreshold; }
		set { setFieldIfDifferent<long>(ref _fileabortthreshold, value, "fileabortthreshold"); }
	}
	public long status {
		get { return _status; }
		set { setFieldIfDifferent<long>(ref _status, value, "status"); }
	}
	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
	}
	/// <summary>
	/// The DateTime setters use the same call with a DateTime type argument.
	/// </summary>
	public DateTime datecreated {
		get { return _datecreated; }
		set { setFieldIfDifferent<DateTime>(ref _datecreated, value, "datecreated"); }
	}
	public DateTime lastprocessed {
		get { return _lastprocessed; }
		set { setFieldIfDifferent<DateTime>(ref _lastprocessed, value, "lastprocessed"); }
	}

	/// <summary>
	/// Lazily caches typeof(dgmigratorjob).Name, which matches the table name in initTableDef only
	/// while the class keeps that name.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(dgmigratorjob).Name; } return _tableName; }
	}

	/// <summary>
	/// Ten MapColumn calls in Columns order, binding each backing field by reference to its column,
	/// including the two DateTime fields.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _dgmigratorjobnum, Columns.DGMIGRATORJOBNUM);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
			objectMapper.MapColumn(ref _destdiskgroupnum, Columns.DESTDISKGROUPNUM);
			objectMapper.MapColumn(ref _processabortthreshold, Columns.PROCESSABORTTHRESHOLD);
			objectMapper.MapColumn(ref _fileabortthreshold, Columns.FILEABORTTHRESHOLD);
			objectMapper.MapColumn(ref _status, Columns.STATUS);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
			objectMapper.MapColumn(ref _lastprocessed, Columns.LASTPROCESSED);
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

	internal static TableDefinition initTableDef() {
		// Ten entries for a declared size of ten. Only dgmigratorjobnum is primary, description is
		// Char of length 255, and the two dates use DataType.DateTime.
		var columns = new ColumnDefinition[10] {
				new ColumnDefinition("dgmigratorjobnum",DataType.Integer) {Property = "_dgmigratorjobnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("usernum",DataType.Integer) {Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("description",DataType.Char,255) {Property = "_description", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("destdiskgroupnum",DataType.Integer) {Property = "_destdiskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("processabortthreshold",DataType.Integer) {Property = "_processabortthreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("fileabortthreshold",DataType.Integer) {Property = "_fileabortthreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("status",DataType.Integer) {Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags",DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("datecreated",DataType.DateTime) {Property = "_datecreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("lastprocessed",DataType.DateTime) {Property = "_lastprocessed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes are declared for this table.
		return new TableDefinition("dgmigratorjob", columns, new IndexDefinition[0], DbSpace.None, typeof(dgmigratorjob), "dranerel");
	}

	/// <summary>
	/// Leaves fields at their initializers: 0 for numbers, and the shared defaults for the string
	/// and both dates.
	/// </summary>
	public dgmigratorjob() {
	}
  }
}
