/*
 * Maps rows of newdocuments: an item number as the only primary key, a revision number and a
 * modification time. The static _tableDef from initTableDef backs both GetTableDefinition and the
 * Columns bindings, and InitializeColumns ties each private field to its column. Nothing in this
 * class assigns itemnum, so it stays 0 until set.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// A document the FileNet listener has seen created: one row per item, with the lowest revision recorded.
	/// </summary>
	[System.Serializable()]
	public sealed class newdocuments : DataObject
	{
		/// <summary>
		/// Sole primary key column, so each itemnum value identifies one row.
		/// </summary>
		private long _itemnum;
		/// <summary>
		/// Not part of the key, so one itemnum carries a single docrevnum value.
		/// </summary>
		private long _docrevnum;
		/// <summary>
		/// Starts at the shared default date, not DateTime's own default.
		/// </summary>
		private DateTime _datemodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, DOCREVNUM, DATEMODIFIED });
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string DATEMODIFIED = "datemodified";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long docrevnum {
		get { return _docrevnum; }
		set { setFieldIfDifferent<long>(ref _docrevnum, value, "docrevnum"); }
	}
	public DateTime datemodified {
		get { return _datemodified; }
		set { setFieldIfDifferent<DateTime>(ref _datemodified, value, "datemodified"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(newdocuments).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
			objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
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
		// Only itemnum is flagged primary. No column sets MaxNumKey or IsIdentity, so no counter
		// backs the key.
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("docrevnum",DataType.Integer) {Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("datemodified",DataType.DateTime) {Property = "_datemodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// Declared with no indexes and DbSpace.None, so no named storage space is given.
		return new TableDefinition("newdocuments", columns, new IndexDefinition[0], DbSpace.None, typeof(newdocuments), "dranerel");
	}

	/// <summary>
	/// Parameterless constructor; every field keeps its declared initial value.
	/// </summary>
	public newdocuments() {
	}
  }
}
