/*
 * Maps one row of the zoneocrdoc table, an item number with a zonal OCR form number, onto a
 * DataObject. The static table definition is built first, the nested Columns fields look up their
 * columns in it by name, and InitializeColumns maps each column onto its backing field by
 * reference. Only itemnum is primary, so each item number has at most one row, and the table is
 * declared with no indexes and DbSpace.None.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The zonal OCR form a document was read with.
	/// </summary>
	[System.Serializable()]
	public sealed class zoneocrdoc : DataObject
	{
		private long _itemnum;
		private long _zoneocrformnum;
		private static string _tableName;
		/// <summary>
		/// Assigned in the static initialiser so it is set before any Columns field reads it.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn ZONEOCRFORMNUM = DatabaseColumn.Create<IntegerColumn>("zoneocrformnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, ZONEOCRFORMNUM });
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string ZONEOCRFORMNUM = "zoneocrformnum";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long zoneocrformnum {
		get { return _zoneocrformnum; }
		set { setFieldIfDifferent<long>(ref _zoneocrformnum, value, "zoneocrformnum"); }
	}

	public static string TableName {
		// Set on first use to the class name, the same text as the table name given in
		// initTableDef.
		get { if (_tableName  == null) {_tableName = typeof(zoneocrdoc).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _zoneocrformnum, Columns.ZONEOCRFORMNUM);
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
		// Only itemnum is a key column here; zoneocrformnum is a plain value column.
		var columns = new ColumnDefinition[2] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("zoneocrformnum",DataType.Integer) {Property = "_zoneocrformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		return new TableDefinition("zoneocrdoc", columns, new IndexDefinition[0], DbSpace.None, typeof(zoneocrdoc), "dranerel");
	}

	public zoneocrdoc() {
	}
  }
}
