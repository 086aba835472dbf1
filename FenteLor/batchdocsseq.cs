/*
 * Maps batchdocsseq, which places a document (itemnum) at a position (seqnum) within a batch
 * (batchnum). batchnum and itemnum together form the primary key, so one document holds one
 * position per batch, while seqnum is plain data the caller sets; nothing here generates any key.
 * The static definition from initTableDef backs GetTableDefinition and the Columns fields, and
 * InitializeColumns binds the three fields to those columns.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The order of a document within a batch.
	/// </summary>
	[System.Serializable()]
	public sealed class batchdocsseq : DataObject
	{
		private long _batchnum;
		private long _itemnum;
		private long _seqnum;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, ITEMNUM, SEQNUM });
		}

		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string ITEMNUM = "itemnum";
			public const string SEQNUM = "seqnum";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long batchnum {
		get { return _batchnum; }
		set { setFieldIfDifferent<long>(ref _batchnum, value, "batchnum"); }
	}
	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	/// <summary>
	/// Not part of the key: item 10 placed third in batch 5 is stored as batchnum 5, itemnum 10,
	/// seqnum 3, and nothing shown stops two items of one batch from sharing a seqnum.
	/// </summary>
	public long seqnum {
		get { return _seqnum; }
		set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(batchdocsseq).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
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
		// Only the first two definitions set IsPrimary, giving a composite key over batchnum and
		// itemnum.
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("batchnum",DataType.Integer) {Property = "_batchnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("seqnum",DataType.Integer) {Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes and DbSpace.None, as in batchdoclog, so rows are found through the primary
		// key only.
		return new TableDefinition("batchdocsseq", columns, new IndexDefinition[0], DbSpace.None, typeof(batchdocsseq), "dranerel");
	}

	public batchdocsseq() {
	}
  }
}
