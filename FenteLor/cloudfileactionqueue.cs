/*
 * Maps one row of the cloudfileactionqueue table onto a serializable data object, each row naming
 * a queued file by disk group, logical platter, physical platter and file path together. The
 * static table definition is built first, the Columns objects are then bound to it by name, and
 * InitializeColumns pairs each backing field with its column so the Meldanix.Data mapper can read
 * and write the row. Setters route every change through setFieldIfDifferent with that column's
 * name.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A cloud platter file waiting for an upload, download or delete action.
	/// </summary>
	[System.Serializable()]
	public sealed class cloudfileactionqueue : DataObject
	{
		/// <summary>
		/// The first four fields together form the composite primary key declared in initTableDef;
		/// none of them is generated, so a new row keeps whatever the caller assigns, 0 for any
		/// number left unset.
		/// </summary>
		private long _diskgroupnum;
		private long _logicalplatternum;
		private long _physicalplatternum;
		/// <summary>
		/// Starts at the shared default string rather than null, so an unset path holds that
		/// default; the column is declared with length 255.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _offset;
		private long _filesize;
		/// <summary>
		/// Action and priority are plain long values; nothing in this class checks their range.
		/// </summary>
		private long _action;
		private long _priority;
		/// <summary>
		/// Both timestamps start at the shared default date, so a row whose times were never set
		/// reads back that date.
		/// </summary>
		private DateTime _timequeued = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _lastfailedattempt = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Cached by TableName on first read.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Static, so the schema is built once by initTableDef when the type initializes and is
		/// shared by every instance.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each column object is created from _tableDef, so first touching Columns runs the outer
		/// type's static initializer and the definition exists before any name is looked up; every
		/// name must match a ColumnDefinition name in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn OFFSET = DatabaseColumn.Create<IntegerColumn>("offset", _tableDef);
			public static readonly IntegerColumn FILESIZE = DatabaseColumn.Create<IntegerColumn>("filesize", _tableDef);
			public static readonly IntegerColumn ACTION = DatabaseColumn.Create<IntegerColumn>("action", _tableDef);
			public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
			public static readonly DateTimeColumn TIMEQUEUED = DatabaseColumn.Create<DateTimeColumn>("timequeued", _tableDef);
			public static readonly DateTimeColumn LASTFAILEDATTEMPT = DatabaseColumn.Create<DateTimeColumn>("lastfailedattempt", _tableDef);
			/// <summary>
			/// All holds the ten columns in the same order as the definitions; adding or removing a
			/// column means changing both lists.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, FILEPATH, OFFSET, FILESIZE, ACTION, PRIORITY, TIMEQUEUED, LASTFAILEDATTEMPT });
		}

		/// <summary>
		/// These constants equal the column names, but the setters below pass their own string
		/// literals, so renaming a column means changing both places.
		/// </summary>
		public static class ColumnNames
		{
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string PHYSICALPLATTERNUM = "physicalplatternum";
			public const string FILEPATH = "filepath";
			public const string OFFSET = "offset";
			public const string FILESIZE = "filesize";
			public const string ACTION = "action";
			public const string PRIORITY = "priority";
			public const string TIMEQUEUED = "timequeued";
			public const string LASTFAILEDATTEMPT = "lastfailedattempt";
		}

		/// <summary>
		/// Returns the shared static definition, not a per-instance copy.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Each setter hands the new value and its column name to setFieldIfDifferent, so the base
	/// class knows which column a change belongs to.
	/// </summary>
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
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}
	public long offset {
		get { return _offset; }
		set { setFieldIfDifferent<long>(ref _offset, value, "offset"); }
	}
	public long filesize {
		get { return _filesize; }
		set { setFieldIfDifferent<long>(ref _filesize, value, "filesize"); }
	}
	public long action {
		get { return _action; }
		set { setFieldIfDifferent<long>(ref _action, value, "action"); }
	}
	public long priority {
		get { return _priority; }
		set { setFieldIfDifferent<long>(ref _priority, value, "priority"); }
	}
	public DateTime timequeued {
		get { return _timequeued; }
		set { setFieldIfDifferent<DateTime>(ref _timequeued, value, "timequeued"); }
	}
	public DateTime lastfailedattempt {
		get { return _lastfailedattempt; }
		set { setFieldIfDifferent<DateTime>(ref _lastfailedattempt, value, "lastfailedattempt"); }
	}

	/// <summary>
	/// Lazily cached from the type name, which here equals the table name passed to
	/// TableDefinition; renaming the class would make the two differ.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(cloudfileactionqueue).Name; } return _tableName; }
	}

	/// <summary>
	/// Field order follows the column array in initTableDef; each field is passed by ref, so the
	/// mapper works on the field itself rather than on a copy of its value.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _offset, Columns.OFFSET);
			objectMapper.MapColumn(ref _filesize, Columns.FILESIZE);
			objectMapper.MapColumn(ref _action, Columns.ACTION);
			objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
			objectMapper.MapColumn(ref _timequeued, Columns.TIMEQUEUED);
			objectMapper.MapColumn(ref _lastfailedattempt, Columns.LASTFAILEDATTEMPT);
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
		// Four columns are marked primary, forming a composite key: rows with disk group 1,
		// logical platter 2 and physical platter 3 but paths a and b are two distinct entries,
		// while repeating all four values names the same entry. MaxNumKey is 0 on every column,
		// matching the empty SetMaxnumKey.
		var columns = new ColumnDefinition[10] {
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("physicalplatternum",DataType.Integer) {Property = "_physicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("offset",DataType.Integer) {Property = "_offset", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filesize",DataType.Integer) {Property = "_filesize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("action",DataType.Integer) {Property = "_action", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("priority",DataType.Integer) {Property = "_priority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("timequeued",DataType.DateTime) {Property = "_timequeued", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("lastfailedattempt",DataType.DateTime) {Property = "_lastfailedattempt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// The empty IndexDefinition array declares no index beyond the primary key columns, and
		// the table space is given as DbSpace.None.
		return new TableDefinition("cloudfileactionqueue", columns, new IndexDefinition[0], DbSpace.None, typeof(cloudfileactionqueue), "dranerel");
	}

	/// <summary>
	/// Leaves numbers at 0 and strings and dates at the shared defaults set by the field
	/// initializers.
	/// </summary>
	public cloudfileactionqueue() {
	}
  }
}
