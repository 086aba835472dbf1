/*
 * Maps one row of the filecachestatus table, identified by four key columns taken together: cache
 * number, disk group, logical platter and file path. initTableDef builds the definition once in
 * the static initializer, and the Columns fields are created against it. The map action then binds
 * each backing field to its column in the same order. SetMaxnumKey draws nothing, so all four key
 * values must come from the caller. The definition declares no indexes and uses DbSpace.None.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A platter file held in a local cloud cache, with when it was cached and last read.
	/// </summary>
	[System.Serializable()]
	public sealed class filecachestatus : DataObject
	{
		private long _lclcloudcachenum;
		private long _diskgroupnum;
		private long _logicalplatternum;
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _offset;
		private long _filesize;
		/// <summary>
		/// Both timestamps start at the shared default date until the caller sets them.
		/// </summary>
		private DateTime _timecached = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _lastaccessed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		/// <summary>
		/// Shared by every instance; Columns reads it when its own fields are created.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn LCLCLOUDCACHENUM = DatabaseColumn.Create<IntegerColumn>("lclcloudcachenum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn OFFSET = DatabaseColumn.Create<IntegerColumn>("offset", _tableDef);
			public static readonly IntegerColumn FILESIZE = DatabaseColumn.Create<IntegerColumn>("filesize", _tableDef);
			public static readonly DateTimeColumn TIMECACHED = DatabaseColumn.Create<DateTimeColumn>("timecached", _tableDef);
			public static readonly DateTimeColumn LASTACCESSED = DatabaseColumn.Create<DateTimeColumn>("lastaccessed", _tableDef);
			/// <summary>
			/// Order matches initTableDef and the MapColumn calls; keep all three in step when
			/// columns change.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { LCLCLOUDCACHENUM, DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, OFFSET, FILESIZE, TIMECACHED, LASTACCESSED });
		}

		public static class ColumnNames
		{
			public const string LCLCLOUDCACHENUM = "lclcloudcachenum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string FILEPATH = "filepath";
			public const string OFFSET = "offset";
			public const string FILESIZE = "filesize";
			public const string TIMECACHED = "timecached";
			public const string LASTACCESSED = "lastaccessed";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// First of the four key parts; this value alone does not identify a row.
	/// </summary>
	public long lclcloudcachenum {
		get { return _lclcloudcachenum; }
		set { setFieldIfDifferent<long>(ref _lclcloudcachenum, value, "lclcloudcachenum"); }
	}
	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long logicalplatternum {
		get { return _logicalplatternum; }
		set { setFieldIfDifferent<long>(ref _logicalplatternum, value, "logicalplatternum"); }
	}
	/// <summary>
	/// Key part stored in a 255-character column, so two rows may differ by path alone within one
	/// cache, disk group and platter.
	/// </summary>
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}
	/// <summary>
	/// Offset and filesize are plain stored numbers; nothing in this class checks them against each
	/// other or against the file.
	/// </summary>
	public long offset {
		get { return _offset; }
		set { setFieldIfDifferent<long>(ref _offset, value, "offset"); }
	}
	public long filesize {
		get { return _filesize; }
		set { setFieldIfDifferent<long>(ref _filesize, value, "filesize"); }
	}
	public DateTime timecached {
		get { return _timecached; }
		set { setFieldIfDifferent<DateTime>(ref _timecached, value, "timecached"); }
	}
	/// <summary>
	/// Holds only what the caller assigns; nothing here updates it on a read.
	/// </summary>
	public DateTime lastaccessed {
		get { return _lastaccessed; }
		set { setFieldIfDifferent<DateTime>(ref _lastaccessed, value, "lastaccessed"); }
	}

	/// <summary>
	/// Yields "filecachestatus", the name passed to the TableDefinition.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(filecachestatus).Name; } return _tableName; }
	}

	/// <summary>
	/// Mapping by ref lets the mapper fill the backing fields directly when a row is loaded.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _lclcloudcachenum, Columns.LCLCLOUDCACHENUM);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _offset, Columns.OFFSET);
			objectMapper.MapColumn(ref _filesize, Columns.FILESIZE);
			objectMapper.MapColumn(ref _timecached, Columns.TIMECACHED);
			objectMapper.MapColumn(ref _lastaccessed, Columns.LASTACCESSED);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	/// <summary>
	/// Returns false for every instance, even though SetMaxnumKey assigns nothing.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	/// <summary>
	/// Every MaxNumKey value is 0, so no column is tied to a key counter.
	/// </summary>
	internal static TableDefinition initTableDef() {
		var columns = new ColumnDefinition[8] {
				new ColumnDefinition("lclcloudcachenum",DataType.Integer) {Property = "_lclcloudcachenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("offset",DataType.Integer) {Property = "_offset", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filesize",DataType.Integer) {Property = "_filesize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("timecached",DataType.DateTime) {Property = "_timecached", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("lastaccessed",DataType.DateTime) {Property = "_lastaccessed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// An empty IndexDefinition array means the definition lists no index, not even over the
		// four key columns.
		return new TableDefinition("filecachestatus", columns, new IndexDefinition[0], DbSpace.None, typeof(filecachestatus), "dranerel");
	}

	/// <summary>
	/// Fields keep their declared defaults: zeros, the shared default string and the shared default
	/// date.
	/// </summary>
	public filecachestatus() {
	}
  }
}
