/*
 * Maps one row of the markupitem table to an object. Eight private fields hold the column values,
 * and initTableDef describes the table once, during type initialization, as a shared static
 * TableDefinition. The nested Columns class builds typed column objects against that definition,
 * InitializeColumns ties each backing field to its column, and the public properties write through
 * setFieldIfDifferent with the column name. No key is generated here, so itemnum and
 * markupitemnum, which together form the primary key, keep whatever values the caller gives them.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

	[System.Serializable()]
	public sealed class markupitem : DataObject
	{
		private long _itemnum;
		private long _markupitemnum;
		private long _mindocrev;
		private long _maxdocrev;
		private long _itempagenum;
		private long _seqnum;
		private long _datatype;
		private static string _tableName;
		/// <summary>
		/// _tableDef is filled by initTableDef during static initialization. Columns reads it, and
		/// first reaching Columns runs this class's initializer, so the definition exists before
		/// any column object is created.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Typed column objects bound to _tableDef. All lists the eight columns in the same order
		/// as the ColumnDefinition array in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn MARKUPITEMNUM = DatabaseColumn.Create<IntegerColumn>("markupitemnum", _tableDef);
			public static readonly IntegerColumn MINDOCREV = DatabaseColumn.Create<IntegerColumn>("mindocrev", _tableDef);
			public static readonly IntegerColumn MAXDOCREV = DatabaseColumn.Create<IntegerColumn>("maxdocrev", _tableDef);
			public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn HASHDATA = DatabaseColumn.Create<CharColumn>("hashdata", _tableDef);
			public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>("datatype", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, MARKUPITEMNUM, MINDOCREV, MAXDOCREV, ITEMPAGENUM, SEQNUM, HASHDATA, DATATYPE });
		}

		/// <summary>
		/// The same names as plain constants, for places that need a compile-time string. Renaming
		/// a column means changing initTableDef, Columns, ColumnNames and the map in
		/// InitializeColumns together.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string MARKUPITEMNUM = "markupitemnum";
			public const string MINDOCREV = "mindocrev";
			public const string MAXDOCREV = "maxdocrev";
			public const string ITEMPAGENUM = "itempagenum";
			public const string SEQNUM = "seqnum";
			public const string HASHDATA = "hashdata";
			public const string DATATYPE = "datatype";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}


	/// <summary>
	/// Each setter passes the backing field by ref, the new value and the column name to
	/// setFieldIfDifferent instead of assigning the field directly.
	/// </summary>
	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long markupitemnum {
		get { return _markupitemnum; }
		set { setFieldIfDifferent<long>(ref _markupitemnum, value, "markupitemnum"); }
	}
	public long mindocrev {
		get { return _mindocrev; }
		set { setFieldIfDifferent<long>(ref _mindocrev, value, "mindocrev"); }
	}
	public long maxdocrev {
		get { return _maxdocrev; }
		set { setFieldIfDifferent<long>(ref _maxdocrev, value, "maxdocrev"); }
	}
	public long itempagenum {
		get { return _itempagenum; }
		set { setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum"); }
	}
	public long seqnum {
		get { return _seqnum; }
		set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
	}
	private string _hashdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	public string hashdata {
		get { return _hashdata; }
		set { setFieldIfDifferent<string>(ref _hashdata, value, "hashdata"); }
	}
	public long datatype {
		get { return _datatype; }
		set { setFieldIfDifferent<long>(ref _datatype, value, "datatype"); }
	}

	/// <summary>
	/// Built lazily from the type name, which gives "markupitem", the same text passed to
	/// TableDefinition in initTableDef.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(markupitem).Name; } return _tableName; }
	}

	/// <summary>
	/// The map action passes the backing fields by ref, not the properties, so whatever the mapper
	/// does with them bypasses the setters and setFieldIfDifferent.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _markupitemnum, Columns.MARKUPITEMNUM);
			objectMapper.MapColumn(ref _mindocrev, Columns.MINDOCREV);
			objectMapper.MapColumn(ref _maxdocrev, Columns.MAXDOCREV);
			objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
			objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			objectMapper.MapColumn(ref _hashdata, Columns.HASHDATA);
			objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
		});

	}


	/// <summary>
	/// Left empty because every column has MaxNumKey 0, so callers set both key columns themselves.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	/// <summary>
	/// itemnum and markupitemnum are both IsPrimary, making a two-column key, and hashdata is
	/// fixed-length 250. The single index, markupitem1, covers only itemnum and is not flagged
	/// unique, so several rows may share an itemnum and are told apart by markupitemnum.
	/// </summary>
	internal static TableDefinition initTableDef() {
		var columns = new ColumnDefinition[8] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("markupitemnum",DataType.Integer) {Property = "_markupitemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("mindocrev",DataType.Integer) {Property = "_mindocrev", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("maxdocrev",DataType.Integer) {Property = "_maxdocrev", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itempagenum",DataType.Integer) {Property = "_itempagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("seqnum",DataType.Integer) {Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("hashdata",DataType.StringFixedLength,250) {Property = "_hashdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("datatype",DataType.Integer) {Property = "_datatype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		var indexes = new IndexDefinition[1] {
				new IndexDefinition("markupitem1", new ColumnDefinition[1] { columns[0], }, DbSpace.Data)
			};
		return new TableDefinition("markupitem", columns, indexes, DbSpace.Data, typeof(markupitem), "dranerel");
	}

	public markupitem() {
	}
  }
}
