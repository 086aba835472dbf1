/*
 * Maps one row of the tpcfdocerrors table onto a DataObject, with six fields that are each read
 * and written through a property whose setter calls setFieldIfDifferent with its column name.
 * initTableDef builds the column list once into the static _tableDef, the nested Columns class
 * builds its typed column objects from that same definition, and InitializeColumns binds each
 * field by ref to one of those objects. itemnum is the only primary-key column, so the table holds
 * at most one error row per item. Because SetMaxnumKey is empty, the caller must set itemnum
 * itself.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The last conversion error of a document and how many errors it has had.
	/// </summary>
	[System.Serializable()]
	public sealed class tpcfdocerrors : DataObject
	{
		private long _itemnum;
		private long _errorcount;
		/// <summary>
		/// Starts at the shared default date, just as _lasterrormessage starts at the shared
		/// default string, so a new object holds those values until they are set.
		/// </summary>
		private DateTime _lasterrordate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _lasterrorcode;
		private long _lasterrorclass;
		private string _lasterrormessage = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		/// <summary>
		/// Columns reads this field, and touching it runs this type's static initializers first, so
		/// initTableDef has already filled it when the column objects are built.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn ERRORCOUNT = DatabaseColumn.Create<IntegerColumn>("errorcount", _tableDef);
			public static readonly DateTimeColumn LASTERRORDATE = DatabaseColumn.Create<DateTimeColumn>("lasterrordate", _tableDef);
			public static readonly IntegerColumn LASTERRORCODE = DatabaseColumn.Create<IntegerColumn>("lasterrorcode", _tableDef);
			public static readonly IntegerColumn LASTERRORCLASS = DatabaseColumn.Create<IntegerColumn>("lasterrorclass", _tableDef);
			public static readonly CharColumn LASTERRORMESSAGE = DatabaseColumn.Create<CharColumn>("lasterrormessage", _tableDef);
			/// <summary>
			/// Lists the six columns in the same order as initTableDef. A new column has to be
			/// added here, in ColumnNames, in InitializeColumns and in initTableDef alike.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, ERRORCOUNT, LASTERRORDATE, LASTERRORCODE, LASTERRORCLASS, LASTERRORMESSAGE });
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These strings repeat the literals used in Columns and initTableDef, so renaming a
			/// column means changing every copy.
			/// </summary>
			public const string ITEMNUM = "itemnum";
			public const string ERRORCOUNT = "errorcount";
			public const string LASTERRORDATE = "lasterrordate";
			public const string LASTERRORCODE = "lasterrorcode";
			public const string LASTERRORCLASS = "lasterrorclass";
			public const string LASTERRORMESSAGE = "lasterrormessage";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long errorcount {
		get { return _errorcount; }
		set { setFieldIfDifferent<long>(ref _errorcount, value, "errorcount"); }
	}
	public DateTime lasterrordate {
		get { return _lasterrordate; }
		set { setFieldIfDifferent<DateTime>(ref _lasterrordate, value, "lasterrordate"); }
	}
	public long lasterrorcode {
		get { return _lasterrorcode; }
		set { setFieldIfDifferent<long>(ref _lasterrorcode, value, "lasterrorcode"); }
	}
	public long lasterrorclass {
		get { return _lasterrorclass; }
		set { setFieldIfDifferent<long>(ref _lasterrorclass, value, "lasterrorclass"); }
	}
	public string lasterrormessage {
		get { return _lasterrormessage; }
		set { setFieldIfDifferent<string>(ref _lasterrormessage, value, "lasterrormessage"); }
	}

	public static string TableName {
		// typeof(tpcfdocerrors).Name gives "tpcfdocerrors", the same string initTableDef passes as
		// the table name, and it is cached after the first read.
		get { if (_tableName  == null) {_tableName = typeof(tpcfdocerrors).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			// Four of these fields are long and bound to IntegerColumns, so swapping two of those
			// pairs would still compile and silently exchange their values.
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _errorcount, Columns.ERRORCOUNT);
			objectMapper.MapColumn(ref _lasterrordate, Columns.LASTERRORDATE);
			objectMapper.MapColumn(ref _lasterrorcode, Columns.LASTERRORCODE);
			objectMapper.MapColumn(ref _lasterrorclass, Columns.LASTERRORCLASS);
			objectMapper.MapColumn(ref _lasterrormessage, Columns.LASTERRORMESSAGE);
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
		// Every MaxNumKey here is 0, so no column is fed by a key counter, which matches the empty
		// SetMaxnumKey.
		var columns = new ColumnDefinition[6] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("errorcount",DataType.Integer) {Property = "_errorcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("lasterrordate",DataType.DateTime) {Property = "_lasterrordate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("lasterrorcode",DataType.Integer) {Property = "_lasterrorcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("lasterrorclass",DataType.Integer) {Property = "_lasterrorclass", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("lasterrormessage",DataType.Char,255) {Property = "_lasterrormessage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// The index array is empty, so no secondary index is declared and the primary key on
		// itemnum is the only key.
		return new TableDefinition("tpcfdocerrors", columns, new IndexDefinition[0], DbSpace.None, typeof(tpcfdocerrors), "dranerel");
	}

	public tpcfdocerrors() {
	}
  }
}
