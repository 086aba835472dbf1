/*
 * Maps one row of the batchdoclog table to a DataObject with five integer fields: a log row
 * number, the document's item number, its transition log number, a source set number and a page
 * count. initTableDef builds the static table definition once; GetTableDefinition returns it, and
 * the Columns fields are bound to it. InitializeColumns ties each private field to its column for
 * loading and saving. Only batchdoclognum is the primary key, and nothing here generates it, so a
 * caller must set it before a row is saved.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A document's entry in a batch transition log.
	/// </summary>
	[System.Serializable()]
	public sealed class batchdoclog : DataObject
	{
		private long _batchdoclognum;
		private long _itemnum;
		private long _transitionlognum;
		private long _sourcesetnum;
		private long _pagecount;
		private static string _tableName;
		/// <summary>
		/// Built once on first use of the type; the Columns fields read it, and that read runs this
		/// class's static initializer first, so they never see it unset.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn BATCHDOCLOGNUM = DatabaseColumn.Create<IntegerColumn>("batchdoclognum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn TRANSITIONLOGNUM = DatabaseColumn.Create<IntegerColumn>("transitionlognum", _tableDef);
			public static readonly IntegerColumn SOURCESETNUM = DatabaseColumn.Create<IntegerColumn>("sourcesetnum", _tableDef);
			public static readonly IntegerColumn PAGECOUNT = DatabaseColumn.Create<IntegerColumn>("pagecount", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHDOCLOGNUM, ITEMNUM, TRANSITIONLOGNUM, SOURCESETNUM, PAGECOUNT });
		}

		public static class ColumnNames
		{
			public const string BATCHDOCLOGNUM = "batchdoclognum";
			public const string ITEMNUM = "itemnum";
			public const string TRANSITIONLOGNUM = "transitionlognum";
			public const string SOURCESETNUM = "sourcesetnum";
			public const string PAGECOUNT = "pagecount";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// The string each setter passes to setFieldIfDifferent is the same column name used in
	/// initTableDef and ColumnNames.
	/// </summary>
	public long batchdoclognum {
		get { return _batchdoclognum; }
		set { setFieldIfDifferent<long>(ref _batchdoclognum, value, "batchdoclognum"); }
	}
	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long transitionlognum {
		get { return _transitionlognum; }
		set { setFieldIfDifferent<long>(ref _transitionlognum, value, "transitionlognum"); }
	}
	public long sourcesetnum {
		get { return _sourcesetnum; }
		set { setFieldIfDifferent<long>(ref _sourcesetnum, value, "sourcesetnum"); }
	}
	public long pagecount {
		get { return _pagecount; }
		set { setFieldIfDifferent<long>(ref _pagecount, value, "pagecount"); }
	}

	public static string TableName {
		// Built lazily from the class name, so it reads "batchdoclog" and matches the table name
		// in initTableDef only while the class keeps that name.
		get { if (_tableName  == null) {_tableName = typeof(batchdoclog).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _batchdoclognum, Columns.BATCHDOCLOGNUM);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _transitionlognum, Columns.TRANSITIONLOGNUM);
			objectMapper.MapColumn(ref _sourcesetnum, Columns.SOURCESETNUM);
			objectMapper.MapColumn(ref _pagecount, Columns.PAGECOUNT);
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

	/// <summary>
	/// Column order here matches Columns.All and InitializeColumns; MaxNumKey is 0 on every column,
	/// which is why SetMaxnumKey has no counter to draw from.
	/// </summary>
	internal static TableDefinition initTableDef() {
		var columns = new ColumnDefinition[5] {
				new ColumnDefinition("batchdoclognum",DataType.Integer) {Property = "_batchdoclognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("transitionlognum",DataType.Integer) {Property = "_transitionlognum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("sourcesetnum",DataType.Integer) {Property = "_sourcesetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("pagecount",DataType.Integer) {Property = "_pagecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes are declared and the space is DbSpace.None, so lookups by itemnum or
		// transitionlognum get no index from this definition.
		return new TableDefinition("batchdoclog", columns, new IndexDefinition[0], DbSpace.None, typeof(batchdoclog), "dranerel");
	}

	public batchdoclog() {
	}
  }
}
