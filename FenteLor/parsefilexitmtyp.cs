/*
 * Maps one row of the parsefilexitmtyp table, a pair of long values, onto a DataObject. It uses
 * the same static table definition, name-based Columns lookup and by-reference field mapping as
 * parsefiledesc. Both columns form the primary key, so the table holds at most one row per
 * parsefilenum and itemtypenum pair. Neither value is generated here: SetMaxnumKey is empty and
 * both columns have MaxNumKey 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A document type that a parse file processor may import.
	/// </summary>
	[System.Serializable()]
	public sealed class parsefilexitmtyp : DataObject
	{
		/// <summary>
		/// Uses the same column name as the primary key of parsefiledesc; it has no initializer, so
		/// it stays 0 until a caller sets it.
		/// </summary>
		private long _parsefilenum;
		private long _itemtypenum;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, ITEMTYPENUM });
		}

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string ITEMTYPENUM = "itemtypenum";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long parsefilenum {
		get { return _parsefilenum; }
		set { setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum"); }
	}
	public long itemtypenum {
		get { return _itemtypenum; }
		set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(parsefilexitmtyp).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
			objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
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
		// Both columns are marked IsPrimary and together form a composite key, so the same pair of
		// values cannot be stored twice.
		var columns = new ColumnDefinition[2] {
				new ColumnDefinition("parsefilenum",DataType.Integer) {Property = "_parsefilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemtypenum",DataType.Integer) {Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
			};
		// Defined with an empty index array and DbSpace.None, like parsefiledesc; the table name
		// string matches the class name that TableName caches.
		return new TableDefinition("parsefilexitmtyp", columns, new IndexDefinition[0], DbSpace.None, typeof(parsefilexitmtyp), "dranerel");
	}

	public parsefilexitmtyp() {
	}
  }
}
