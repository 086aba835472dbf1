/*
 * Maps one row of the dgmfailedfile table to an object with nine columns and a single-column key,
 * dgmfailedfilenum. Each column appears once as a field, a Columns entry, a ColumnNames constant,
 * a property, a MapColumn call and a ColumnDefinition, and all six must change together. The
 * static TableDefinition from initTableDef is shared by Columns, GetTableDefinition and
 * InitializeColumns. The job, disk group, platter and path columns carry the same names and types
 * as columns in dgmigratorjob, dgmqueuedfile and dgfnpathalias, but this definition declares no
 * index or foreign key linking them.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A file a disk group migration job failed to move, with the failure.
	/// </summary>
	[System.Serializable()]
	public sealed class dgmfailedfile : DataObject
	{
		/// <summary>
		/// The sole primary key. It starts at 0, and nothing in this class generates it:
		/// SetMaxnumKey is empty and MaxNumKey is 0.
		/// </summary>
		private long _dgmfailedfilenum;
		/// <summary>
		/// Names the job under the same column name as dgmigratorjob's key.
		/// </summary>
		private long _dgmigratorjobnum;
		private long _diskgroupnum;
		private long _logicalplatternum;
		/// <summary>
		/// Starts at the shared default string. The column is Char of length 255.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Both counters and codes are stored as plain longs, and this class checks no range or
		/// meaning for them.
		/// </summary>
		private long _failurecount;
		private long _failuretype;
		/// <summary>
		/// Char of length 255 in initTableDef, starting at the shared default string like filepath.
		/// </summary>
		private string _errordescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _status;
		private static string _tableName;
		/// <summary>
		/// Built once during static initialization. Columns reads it, so the first use of any
		/// column object runs initTableDef first.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DGMFAILEDFILENUM = DatabaseColumn.Create<IntegerColumn>("dgmfailedfilenum", _tableDef);
			public static readonly IntegerColumn DGMIGRATORJOBNUM = DatabaseColumn.Create<IntegerColumn>("dgmigratorjobnum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn FAILURECOUNT = DatabaseColumn.Create<IntegerColumn>("failurecount", _tableDef);
			public static readonly IntegerColumn FAILURETYPE = DatabaseColumn.Create<IntegerColumn>("failuretype", _tableDef);
			public static readonly CharColumn ERRORDESCRIPTION = DatabaseColumn.Create<CharColumn>("errordescription", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			/// <summary>
			/// All must follow the nine fields it lists, because static fields initialize in
			/// textual order. Its order runs from the key to status, as in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DGMFAILEDFILENUM, DGMIGRATORJOBNUM, DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, FAILURECOUNT, FAILURETYPE, ERRORDESCRIPTION, STATUS });
		}

		/// <summary>
		/// String copies of the column names. They must stay equal to the strings in Columns and
		/// initTableDef, since no code here checks them against each other.
		/// </summary>
		public static class ColumnNames
		{
			public const string DGMFAILEDFILENUM = "dgmfailedfilenum";
			public const string DGMIGRATORJOBNUM = "dgmigratorjobnum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string FILEPATH = "filepath";
			public const string FAILURECOUNT = "failurecount";
			public const string FAILURETYPE = "failuretype";
			public const string ERRORDESCRIPTION = "errordescription";
			public const string STATUS = "status";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Every setter passes its backing field by reference to setFieldIfDifferent, together with the
	/// column name string used in initTableDef.
	/// </summary>
	public long dgmfailedfilenum {
		get { return _dgmfailedfilenum; }
		set { setFieldIfDifferent<long>(ref _dgmfailedfilenum, value, "dgmfailedfilenum"); }
	}
	public long dgmigratorjobnum {
		get { return _dgmigratorjobnum; }
		set { setFieldIfDifferent<long>(ref _dgmigratorjobnum, value, "dgmigratorjobnum"); }
	}
	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long logicalplatternum {
		get { return _logicalplatternum; }
		set { setFieldIfDifferent<long>(ref _logicalplatternum, value, "logicalplatternum"); }
	}
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}
	public long failurecount {
		get { return _failurecount; }
		set { setFieldIfDifferent<long>(ref _failurecount, value, "failurecount"); }
	}
	public long failuretype {
		get { return _failuretype; }
		set { setFieldIfDifferent<long>(ref _failuretype, value, "failuretype"); }
	}
	public string errordescription {
		get { return _errordescription; }
		set { setFieldIfDifferent<string>(ref _errordescription, value, "errordescription"); }
	}
	public long status {
		get { return _status; }
		set { setFieldIfDifferent<long>(ref _status, value, "status"); }
	}

	/// <summary>
	/// Lazily caches typeof(dgmfailedfile).Name, which equals the table name given to
	/// TableDefinition below.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(dgmfailedfile).Name; } return _tableName; }
	}

	/// <summary>
	/// Nine MapColumn calls in the same order as Columns, each binding one backing field to its
	/// column object.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _dgmfailedfilenum, Columns.DGMFAILEDFILENUM);
			objectMapper.MapColumn(ref _dgmigratorjobnum, Columns.DGMIGRATORJOBNUM);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _failurecount, Columns.FAILURECOUNT);
			objectMapper.MapColumn(ref _failuretype, Columns.FAILURETYPE);
			objectMapper.MapColumn(ref _errordescription, Columns.ERRORDESCRIPTION);
			objectMapper.MapColumn(ref _status, Columns.STATUS);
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
		// Nine entries for a declared size of nine; a mismatch does not compile. Only
		// dgmfailedfilenum is primary, and filepath and errordescription are the two Char columns
		// of length 255.
		var columns = new ColumnDefinition[9] {
				new ColumnDefinition("dgmfailedfilenum",DataType.Integer) {Property = "_dgmfailedfilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("dgmigratorjobnum",DataType.Integer) {Property = "_dgmigratorjobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("failurecount",DataType.Integer) {Property = "_failurecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("failuretype",DataType.Integer) {Property = "_failuretype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("errordescription",DataType.Char,255) {Property = "_errordescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("status",DataType.Integer) {Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// Declares no indexes, so lookups by job or path get no index from this definition.
		return new TableDefinition("dgmfailedfile", columns, new IndexDefinition[0], DbSpace.None, typeof(dgmfailedfile), "dranerel");
	}

	/// <summary>
	/// Leaves every field at its initializer: 0 for numbers and the shared default for both
	/// strings.
	/// </summary>
	public dgmfailedfile() {
	}
  }
}
