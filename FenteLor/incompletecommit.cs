/*
 * Holds one record of an unfinished commit, identified by disk group, logical platter, physical
 * platter and file path, with the item number stored alongside. initTableDef builds the table
 * definition once when the type initializes. Columns builds its constants from that definition,
 * and InitializeColumns binds each backing field by reference to its constant. Setters pass values
 * through setFieldIfDifferent with the column name. Because SetMaxnumKey does nothing, every
 * value, including each key column, comes from the caller.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A document file whose commit to a platter did not complete.
	/// </summary>
	[System.Serializable()]
	public sealed class incompletecommit : DataObject
	{
		private long _diskgroupnum;
		private long _logicalplatternum;
		private long _physicalplatternum;
		private long _itemnum;
		/// <summary>
		/// Starts at the shared default string, so a new row carries that value in this key column
		/// until the caller assigns a path.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, ITEMNUM, FILEPATH });
		}

		public static class ColumnNames
		{
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string PHYSICALPLATTERNUM = "physicalplatternum";
			public const string ITEMNUM = "itemnum";
			public const string FILEPATH = "filepath";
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
	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}

	public static string TableName {
		// Built lazily from the class name, which matches the table name that initTableDef passes
		// in.
		get { if (_tableName  == null) {_tableName = typeof(incompletecommit).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			// The mapping follows the order of the column array; each ref binds this instance's
			// own field, so the lambda both fills and reads the fields in place.
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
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
		// The key spans four columns, so a row is identified by diskgroupnum, logicalplatternum,
		// physicalplatternum and filepath together, and itemnum is stored but is not part of the
		// key. For example, item 12 and item 40 recorded for the same path on the same platters
		// would share one key. The explicit array size of 5 must match the number of entries.
		var columns = new ColumnDefinition[5] {
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("physicalplatternum",DataType.Integer) {Property = "_physicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
			};
		// The index array is empty, and the definition caps filepath at 255 characters.
		return new TableDefinition("incompletecommit", columns, new IndexDefinition[0], DbSpace.None, typeof(incompletecommit), "dranerel");
	}

	public incompletecommit() {
	}
  }
}
