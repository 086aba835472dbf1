/*
 * Maps one row of the tpcffailqueue table onto a DataObject, holding the itemnum, diskgroupnum and
 * priority columns of tpcfdocqueue plus a fail status and the date the row was added. As in the
 * other tpcf records, initTableDef fills _tableDef once, Columns builds its typed columns from it,
 * and InitializeColumns binds each field by ref to its column. itemnum alone is the primary key,
 * so an item appears at most once. The caller sets itemnum because SetMaxnumKey is empty.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A document the conversion framework failed to convert, with when it was added and its fail status.
	/// </summary>
	[System.Serializable()]
	public sealed class tpcffailqueue : DataObject
	{
		private long _itemnum;
		private long _diskgroupnum;
		private long _priority;
		private long _failstatus;
		/// <summary>
		/// Starts at the shared default date until the caller sets it, and nothing in this class
		/// stamps the current time.
		/// </summary>
		private DateTime _dateadded = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
			public static readonly IntegerColumn FAILSTATUS = DatabaseColumn.Create<IntegerColumn>("failstatus", _tableDef);
			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
			/// <summary>
			/// Lists the five columns in the same order as initTableDef, so add or remove a column
			/// there, here and in InitializeColumns together.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, DISKGROUPNUM, PRIORITY, FAILSTATUS, DATEADDED });
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string PRIORITY = "priority";
			public const string FAILSTATUS = "failstatus";
			public const string DATEADDED = "dateadded";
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
		set { setFieldIfDifferent<long>(ref _priority, value, "priority"); }
	}
	public long failstatus {
		get { return _failstatus; }
		// The status is stored as given, and this class does not define what each number means.
		set { setFieldIfDifferent<long>(ref _failstatus, value, "failstatus"); }
	}
	public DateTime dateadded {
		get { return _dateadded; }
		set { setFieldIfDifferent<DateTime>(ref _dateadded, value, "dateadded"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(tpcffailqueue).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
			// Four of the five fields are long and bound to IntegerColumns, so a swapped pair
			// among them would still compile. Only dateadded is protected by its type.
			objectMapper.MapColumn(ref _failstatus, Columns.FAILSTATUS);
			objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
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
		// MaxNumKey is 0 on every column below, so no counter supplies itemnum.
		var columns = new ColumnDefinition[5] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("priority",DataType.Integer) {Property = "_priority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("failstatus",DataType.Integer) {Property = "_failstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("dateadded",DataType.DateTime) {Property = "_dateadded", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No secondary index is declared, so this definition gives no index for reading by
		// dateadded or failstatus.
		return new TableDefinition("tpcffailqueue", columns, new IndexDefinition[0], DbSpace.None, typeof(tpcffailqueue), "dranerel");
	}

	public tpcffailqueue() {
	}
  }
}
