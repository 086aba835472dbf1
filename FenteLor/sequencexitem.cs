/*
 * Maps a one-column table whose single integer, itemnum, is also its primary key. The table
 * definition is built once by the type initializer; Columns looks its column up in that
 * definition, and InitializeColumns binds the _itemnum field to it. Since SetMaxnumKey does
 * nothing, itemnum must be set before saving.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The imprinter sequence entries of a document, removed with the document when a scan queue
	/// uses the imprinter.
	/// </summary>
	[System.Serializable()]
	public sealed class sequencexitem : DataObject
	{
		private long _itemnum;
		private static string _tableName;
		/// <summary>
		/// Built when the type initializes, before Columns reads it, so initTableDef must not refer
		/// to Columns.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM });
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(sequencexitem).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			// Leaving this mapping out would mean itemnum is never read or written.
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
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
		var columns = new ColumnDefinition[1] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
			};
		// The index array is empty and MaxNumKey is 0, so no index and no key counter are declared
		// for itemnum.
		return new TableDefinition("sequencexitem", columns, new IndexDefinition[0], DbSpace.None, typeof(sequencexitem), "dranerel");
	}

	public sequencexitem() {
	}
  }
}
