/*
 * Maps one row of the tpcffileidentifier table, a file path for one page of one revision of an
 * item, onto a DataObject. It is built like the other tpcf records from a static table definition,
 * typed columns and ref bindings. The primary key is itemnum, docrevnum and itempagenum together,
 * so each page of each revision has at most one path. The caller must set all three key parts,
 * because SetMaxnumKey is empty.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The file of a document page that the conversion framework handles.
	/// </summary>
	[System.Serializable()]
	public sealed class tpcffileidentifier : DataObject
	{
		private long _itemnum;
		private long _docrevnum;
		private long _itempagenum;
		/// <summary>
		/// Starts at the shared default string. filepath maps to a Char column of width 255, and
		/// the setter does not check the length.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			/// <summary>
			/// Lists the four columns in the order of initTableDef, with the three key columns
			/// first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, DOCREVNUM, ITEMPAGENUM, FILEPATH });
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string ITEMPAGENUM = "itempagenum";
			public const string FILEPATH = "filepath";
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
	public long itempagenum {
		get { return _itempagenum; }
		set { setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum"); }
	}
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(tpcffileidentifier).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
			// The three key fields are all long and bound to IntegerColumns, so swapping revision
			// and page here would compile and file each path under the wrong key.
			objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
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
		// itemnum, docrevnum and itempagenum each have IsPrimary set. For example, item 10
		// revision 2 page 1 and item 10 revision 3 page 1 are two separate rows.
		var columns = new ColumnDefinition[4] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("docrevnum",DataType.Integer) {Property = "_docrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itempagenum",DataType.Integer) {Property = "_itempagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		return new TableDefinition("tpcffileidentifier", columns, new IndexDefinition[0], DbSpace.None, typeof(tpcffileidentifier), "dranerel");
	}

	public tpcffileidentifier() {
	}
  }
}
