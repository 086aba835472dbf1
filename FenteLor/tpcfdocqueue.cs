/*
 * Maps one row of the tpcfdocqueue table, an item number with a disk group and a priority, onto a
 * DataObject, built the same way as the other tpcf records. initTableDef fills _tableDef, Columns
 * builds its typed columns from it, and InitializeColumns binds each field by ref. itemnum is the
 * sole primary key, so an item can be queued only once. The caller must supply itemnum because
 * SetMaxnumKey does nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A document waiting for the conversion framework, with its disk group and priority.
	/// </summary>
	[System.Serializable()]
	public sealed class tpcfdocqueue : DataObject
	{
		private long _itemnum;
		private long _diskgroupnum;
		private long _priority;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
			/// <summary>
			/// Holds the same three columns in the same order as initTableDef, so keep the two in
			/// step when adding a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, DISKGROUPNUM, PRIORITY });
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string PRIORITY = "priority";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long priority {
		get { return _priority; }
		// The priority is stored as given, and no range or ordering rule is applied in this class.
		set { setFieldIfDifferent<long>(ref _priority, value, "priority"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(tpcfdocqueue).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			// All three fields are long and all three columns are IntegerColumns, so a swapped
			// pair would still compile and exchange the values.
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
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
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("priority",DataType.Integer) {Property = "_priority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No secondary index is declared, so this definition gives no index for lookups by disk
		// group or priority.
		return new TableDefinition("tpcfdocqueue", columns, new IndexDefinition[0], DbSpace.None, typeof(tpcfdocqueue), "dranerel");
	}

	public tpcfdocqueue() {
	}
  }
}
