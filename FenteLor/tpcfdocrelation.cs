/*
 * Maps one parent-to-child link of the tpcfdocrelation table onto a DataObject, built like the
 * other tpcf records from a static definition, typed columns and ref bindings. The primary key
 * spans itemnum and childitemnum together, so a child can be linked to a given item only once,
 * while the same child may appear under other items. childorder sits outside the key, and nothing
 * here stops two children of one item from sharing an order value.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A child document of a document in the conversion framework, in its order.
	/// </summary>
	[System.Serializable()]
	public sealed class tpcfdocrelation : DataObject
	{
		private long _itemnum;
		private long _childitemnum;
		private long _childorder;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn CHILDITEMNUM = DatabaseColumn.Create<IntegerColumn>("childitemnum", _tableDef);
			public static readonly IntegerColumn CHILDORDER = DatabaseColumn.Create<IntegerColumn>("childorder", _tableDef);
			/// <summary>
			/// Lists the columns in the same order as initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, CHILDITEMNUM, CHILDORDER });
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string CHILDITEMNUM = "childitemnum";
			public const string CHILDORDER = "childorder";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long childitemnum {
		get { return _childitemnum; }
		set { setFieldIfDifferent<long>(ref _childitemnum, value, "childitemnum"); }
	}
	public long childorder {
		get { return _childorder; }
		// The order value is stored as given, with no check against the values of the item's other
		// children.
		set { setFieldIfDifferent<long>(ref _childorder, value, "childorder"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(tpcfdocrelation).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			// Both keys are long fields bound to IntegerColumns, so swapping itemnum and
			// childitemnum here would compile and store each link reversed.
			objectMapper.MapColumn(ref _childitemnum, Columns.CHILDITEMNUM);
			objectMapper.MapColumn(ref _childorder, Columns.CHILDORDER);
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
		// Both itemnum and childitemnum have IsPrimary set, so the key is the pair of them and not
		// either one alone.
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("childitemnum",DataType.Integer) {Property = "_childitemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("childorder",DataType.Integer) {Property = "_childorder", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		return new TableDefinition("tpcfdocrelation", columns, new IndexDefinition[0], DbSpace.None, typeof(tpcfdocrelation), "dranerel");
	}

	public tpcfdocrelation() {
	}
  }
}
