/*
 * Maps one row of the filedownloadrequest table to an object. Seven private fields hold the column
 * values. The public properties read them and write through setFieldIfDifferent, and
 * InitializeColumns registers a delegate that binds each field by ref to its column in Columns.
 * The static _tableDef is built once by initTableDef, returned by GetTableDefinition and used to
 * create every Columns member, so the column names in Columns, ColumnNames and initTableDef must
 * agree. A row is identified by four key columns that the caller fills in; nothing here generates
 * a key.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A platter file queued for download by a replication download job.
	/// </summary>
	[System.Serializable()]
	public sealed class filedownloadrequest : DataObject
	{
		private long _downloadjobid;
		private long _diskgroupnum;
		private long _logicalplatternum;
		/// <summary>
		/// The string fields and the queue time start at the shared defaults in
		/// FenteLor.Common.Default rather than null or DateTime.MinValue, and the numeric fields
		/// start at 0.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _downloadjobtype;
		private long _priority;
		private DateTime _timequeued = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		/// <summary>
		/// Created once per type. Columns reads this field in its own static initializers, so
		/// initTableDef must not read Columns: doing so would run those initializers while
		/// _tableDef is still null.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DOWNLOADJOBID = DatabaseColumn.Create<IntegerColumn>("downloadjobid", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn DOWNLOADJOBTYPE = DatabaseColumn.Create<IntegerColumn>("downloadjobtype", _tableDef);
			public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
			public static readonly DateTimeColumn TIMEQUEUED = DatabaseColumn.Create<DateTimeColumn>("timequeued", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOWNLOADJOBID, DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, DOWNLOADJOBTYPE, PRIORITY, TIMEQUEUED });
		}

		public static class ColumnNames
		{
			public const string DOWNLOADJOBID = "downloadjobid";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string FILEPATH = "filepath";
			public const string DOWNLOADJOBTYPE = "downloadjobtype";
			public const string PRIORITY = "priority";
			public const string TIMEQUEUED = "timequeued";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long downloadjobid {
		get { return _downloadjobid; }
		set { setFieldIfDifferent<long>(ref _downloadjobid, value, "downloadjobid"); }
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
	public long downloadjobtype {
		get { return _downloadjobtype; }
		set { setFieldIfDifferent<long>(ref _downloadjobtype, value, "downloadjobtype"); }
	}
	public long priority {
		get { return _priority; }
		set { setFieldIfDifferent<long>(ref _priority, value, "priority"); }
	}
	public DateTime timequeued {
		get { return _timequeued; }
		set { setFieldIfDifferent<DateTime>(ref _timequeued, value, "timequeued"); }
	}

	public static string TableName {
		// Yields the type name "filedownloadrequest", which is the same text initTableDef passes
		// to TableDefinition only as long as the class keeps this name. The null check is not
		// locked; concurrent first calls each store the same string.
		get { if (_tableName  == null) {_tableName = typeof(filedownloadrequest).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// The builder keeps this delegate to run when a record is mapped. Passing the fields by
		// ref lets the mapper read and write them without going through the property setters.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _downloadjobid, Columns.DOWNLOADJOBID);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _downloadjobtype, Columns.DOWNLOADJOBTYPE);
			objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
			objectMapper.MapColumn(ref _timequeued, Columns.TIMEQUEUED);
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
		// Four columns are marked IsPrimary (downloadjobid, diskgroupnum, logicalplatternum and
		// filepath), so they form a composite key, and every MaxNumKey is 0, which matches the
		// empty SetMaxnumKey. For example, job 3 requesting the same path on the same disk group
		// and platter twice gives the same key both times, while job 4 requesting that file gets a
		// key of its own.
		var columns = new ColumnDefinition[7] {
				new ColumnDefinition("downloadjobid",DataType.Integer) {Property = "_downloadjobid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("downloadjobtype",DataType.Integer) {Property = "_downloadjobtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("priority",DataType.Integer) {Property = "_priority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("timequeued",DataType.DateTime) {Property = "_timequeued", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes are declared and the table uses DbSpace.None; "dranerel" is passed as given.
		return new TableDefinition("filedownloadrequest", columns, new IndexDefinition[0], DbSpace.None, typeof(filedownloadrequest), "dranerel");
	}

	public filedownloadrequest() {
	}
  }
}
