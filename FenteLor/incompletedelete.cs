/*
 * Records a platter file delete that did not finish, keyed by disk group, logical platter,
 * physical platter and file path. Alongside the key it stores an offset and a file size, the
 * delete and scrub methods, the item number, a removal reason and flags. initTableDef builds the
 * eleven-column definition once during static initialization. Columns creates its constants
 * against that definition, and InitializeColumns binds each backing field by reference to the
 * matching constant. Setters go through setFieldIfDifferent with the column name, and because
 * SetMaxnumKey is empty the caller supplies every value, including each key column.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A platter file whose delete did not complete, with how it is to be deleted and scrubbed.
	/// </summary>
	[System.Serializable()]
	public sealed class incompletedelete : DataObject
	{
		private long _diskgroupnum;
		private long _logicalplatternum;
		private long _physicalplatternum;
		/// <summary>
		/// This is the only string field and also a key column. It starts at the shared default
		/// string, so a new row carries that value until a path is assigned, and the definition
		/// limits it to 255 characters.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _offset;
		private long _filesize;
		/// <summary>
		/// deletemethod and scrubmethod are stored as raw numbers, and this type attaches no names
		/// or meanings to their values.
		/// </summary>
		private long _deletemethod;
		private long _scrubmethod;
		private long _itemnum;
		private long _fileremovereason;
		/// <summary>
		/// flags is an opaque long here, and this type defines and tests no bits within it.
		/// </summary>
		private long _flags;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn OFFSET = DatabaseColumn.Create<IntegerColumn>("offset", _tableDef);
			public static readonly IntegerColumn FILESIZE = DatabaseColumn.Create<IntegerColumn>("filesize", _tableDef);
			public static readonly IntegerColumn DELETEMETHOD = DatabaseColumn.Create<IntegerColumn>("deletemethod", _tableDef);
			public static readonly IntegerColumn SCRUBMETHOD = DatabaseColumn.Create<IntegerColumn>("scrubmethod", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn FILEREMOVEREASON = DatabaseColumn.Create<IntegerColumn>("fileremovereason", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All must list the same eleven columns as initTableDef, in the same order, and
			/// nothing in this type checks that they stay in step.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, FILEPATH, OFFSET, FILESIZE, DELETEMETHOD, SCRUBMETHOD, ITEMNUM, FILEREMOVEREASON, FLAGS });
		}

		public static class ColumnNames
		{
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string PHYSICALPLATTERNUM = "physicalplatternum";
			public const string FILEPATH = "filepath";
			public const string OFFSET = "offset";
			public const string FILESIZE = "filesize";
			public const string DELETEMETHOD = "deletemethod";
			public const string SCRUBMETHOD = "scrubmethod";
			public const string ITEMNUM = "itemnum";
			public const string FILEREMOVEREASON = "fileremovereason";
			public const string FLAGS = "flags";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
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
	public long deletemethod {
		get { return _deletemethod; }
		set { setFieldIfDifferent<long>(ref _deletemethod, value, "deletemethod"); }
	}
	public long scrubmethod {
		get { return _scrubmethod; }
		set { setFieldIfDifferent<long>(ref _scrubmethod, value, "scrubmethod"); }
	}

	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}

	public long fileremovereason {
		get { return _fileremovereason; }
		set { setFieldIfDifferent<long>(ref _fileremovereason, value, "fileremovereason"); }
	}

	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(incompletedelete).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// Each of the eleven fields is bound to its constant in column-array order; binding a
		// field to the wrong constant would load one column's value into another property.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _offset, Columns.OFFSET);
			objectMapper.MapColumn(ref _filesize, Columns.FILESIZE);
			objectMapper.MapColumn(ref _deletemethod, Columns.DELETEMETHOD);
			objectMapper.MapColumn(ref _scrubmethod, Columns.SCRUBMETHOD);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _fileremovereason, Columns.FILEREMOVEREASON);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
		// The fixed size of 11 must equal the number of entries, so adding a column means changing
		// the count, the entry, Columns, ColumnNames, the field and the mapping together. Only the
		// first four entries are primary. Because offset is not in the key, two records for the
		// same path on the same disk group and platters, one at offset 0 and one at offset 4096,
		// would share a single key.
		var columns = new ColumnDefinition[11] {
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("physicalplatternum",DataType.Integer) {Property = "_physicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("offset",DataType.Integer) {Property = "_offset", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filesize",DataType.Integer) {Property = "_filesize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("deletemethod",DataType.Integer) {Property = "_deletemethod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("scrubmethod",DataType.Integer) {Property = "_scrubmethod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("fileremovereason",DataType.Integer) {Property = "_fileremovereason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags",DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// The index array is empty, so this definition adds no index beyond its four primary
		// columns.
		return new TableDefinition("incompletedelete", columns, new IndexDefinition[0], DbSpace.None, typeof(incompletedelete), "dranerel");
	}

	/// <summary>
	/// The fields keep their declared starting values: zero for every number and the shared default
	/// string for filepath.
	/// </summary>
	public incompletedelete() {
	}
  }
}
