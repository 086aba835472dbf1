/*
 * Maps one row of the rmencryptedalpha table, a memo string keyed by memoid and tagged with a
 * sourceattrid, onto a DataObject. One static TableDefinition, built by initTableDef, backs the
 * Columns handles, GetTableDefinition and the field mapping in InitializeColumns. Property setters
 * send every change through setFieldIfDifferent along with the matching column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// An encrypted alphanumeric WorkView value and the attribute it belongs to.
	/// </summary>
	[System.Serializable()]
	public sealed class rmencryptedalpha : DataObject
	{
		private long _memoid;
		private string _memo = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _sourceattrid;
		private static string _tableName;
		/// <summary>
		/// The Columns handles are created from this field, so it has to be assigned before any
		/// Columns member is first read; initTableDef builds the definition from plain
		/// ColumnDefinition values and never touches Columns.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			/// <summary>
			/// These handles spell the column names as literals rather than reading ColumnNames, so
			/// renaming a column means editing both places.
			/// </summary>
			public static readonly IntegerColumn MEMOID = DatabaseColumn.Create<IntegerColumn>("memoid", _tableDef);
			public static readonly VarcharColumn MEMO = DatabaseColumn.Create<VarcharColumn>("memo", _tableDef);
			public static readonly IntegerColumn SOURCEATTRID = DatabaseColumn.Create<IntegerColumn>("sourceattrid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MEMOID, MEMO, SOURCEATTRID });
		}

		public static class ColumnNames
		{
			public const string MEMOID = "memoid";
			public const string MEMO = "memo";
			public const string SOURCEATTRID = "sourceattrid";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long memoid {
		get { return _memoid; }
		set { setFieldIfDifferent<long>(ref _memoid, value, "memoid"); }
	}
	public string memo {
		get { return _memo; }
		set { setFieldIfDifferent<string>(ref _memo, value, "memo"); }
	}
	public long sourceattrid {
		get { return _sourceattrid; }
		set { setFieldIfDifferent<long>(ref _sourceattrid, value, "sourceattrid"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(rmencryptedalpha).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _memoid, Columns.MEMOID);
			objectMapper.MapColumn(ref _memo, Columns.MEMO);
			objectMapper.MapColumn(ref _sourceattrid, Columns.SOURCEATTRID);
		});
	}

	/// <summary>
	/// Empty: keys of this table come from its rmkey counter (non-standard key generation).
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return true; }
	}

	internal static TableDefinition initTableDef() {
		// The length 2147483647 on memo is int.MaxValue. memoid is the only primary column, and no
		// index is declared, because the IndexDefinition array passed below is empty.
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("memoid",DataType.Integer) {Property = "_memoid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("memo",DataType.String,2147483647) {Property = "_memo", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("sourceattrid",DataType.Integer) {Property = "_sourceattrid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		return new TableDefinition("rmencryptedalpha", columns, new IndexDefinition[0], DbSpace.None, typeof(rmencryptedalpha), "dranerel");
	}

	public rmencryptedalpha() {
	}
  }
}
