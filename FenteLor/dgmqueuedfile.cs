/*
 * Maps a row of the dgmqueuedfile table to an object with six columns, keyed by dgmqueuedfilenum
 * alone. Its job, disk group, platter, path and failure count columns have the same names and
 * types as the matching columns of dgmfailedfile, which adds failure type, error text and status.
 * Columns, ColumnNames, the properties, InitializeColumns and initTableDef each list the six
 * columns against the one static TableDefinition, so a new column has to be added in every one of
 * them.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A file queued for a disk group migration job.
	/// </summary>
	[System.Serializable()]
	public sealed class dgmqueuedfile : DataObject
	{
		/// <summary>
		/// The sole primary key. This class never generates it, because SetMaxnumKey is empty and
		/// MaxNumKey is 0.
		/// </summary>
		private long _dgmqueuedfilenum;
		/// <summary>
		/// Names the job by the same column name that dgmigratorjob uses as its key.
		/// </summary>
		private long _dgmigratorjobnum;
		private long _diskgroupnum;
		private long _logicalplatternum;
		/// <summary>
		/// Starts at the shared default string; the column is Char of length 255.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// A plain long with no limit checked here, sharing its name and type with dgmfailedfile's
		/// failurecount.
		/// </summary>
		private long _failurecount;
		private static string _tableName;
		/// <summary>
		/// Built during static initialization and read by Columns, so the first column access runs
		/// initTableDef.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DGMQUEUEDFILENUM = DatabaseColumn.Create<IntegerColumn>("dgmqueuedfilenum", _tableDef);
			public static readonly IntegerColumn DGMIGRATORJOBNUM = DatabaseColumn.Create<IntegerColumn>("dgmigratorjobnum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn FAILURECOUNT = DatabaseColumn.Create<IntegerColumn>("failurecount", _tableDef);
			/// <summary>
			/// All must come after the six fields it lists, since static fields initialize top to
			/// bottom.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DGMQUEUEDFILENUM, DGMIGRATORJOBNUM, DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, FAILURECOUNT });
		}

		/// <summary>
		/// String copies of the column names, kept equal to Columns and initTableDef by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string DGMQUEUEDFILENUM = "dgmqueuedfilenum";
			public const string DGMIGRATORJOBNUM = "dgmigratorjobnum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string FILEPATH = "filepath";
			public const string FAILURECOUNT = "failurecount";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Each setter hands its backing field by reference to setFieldIfDifferent, with the column
	/// name used in initTableDef.
	/// </summary>
	public long dgmqueuedfilenum {
		get { return _dgmqueuedfilenum; }
		set { setFieldIfDifferent<long>(ref _dgmqueuedfilenum, value, "dgmqueuedfilenum"); }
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

	/// <summary>
	/// Lazily caches the class name, which equals the table name passed below.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(dgmqueuedfile).Name; } return _tableName; }
	}

	/// <summary>
	/// Six MapColumn calls in Columns order, each pairing a field with its column.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _dgmqueuedfilenum, Columns.DGMQUEUEDFILENUM);
			objectMapper.MapColumn(ref _dgmigratorjobnum, Columns.DGMIGRATORJOBNUM);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _failurecount, Columns.FAILURECOUNT);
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
		// Six entries for a declared size of six; only dgmqueuedfilenum is primary.
		var columns = new ColumnDefinition[6] {
				new ColumnDefinition("dgmqueuedfilenum",DataType.Integer) {Property = "_dgmqueuedfilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("dgmigratorjobnum",DataType.Integer) {Property = "_dgmigratorjobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("failurecount",DataType.Integer) {Property = "_failurecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes are declared for the job or path columns.
		return new TableDefinition("dgmqueuedfile", columns, new IndexDefinition[0], DbSpace.None, typeof(dgmqueuedfile), "dranerel");
	}

	/// <summary>
	/// Leaves the numeric fields at 0 and the path at the shared default string.
	/// </summary>
	public dgmqueuedfile() {
	}
  }
}
