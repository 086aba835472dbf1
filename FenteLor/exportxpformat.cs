/*
 * Maps the exportxpformat table, whose two integers, formatnum and printformatnum, together form
 * the primary key. Each row records one pairing, and one formatnum may appear with several
 * printformatnum values. The static definition built by initTableDef backs both the Columns
 * handles and GetTableDefinition. InitializeColumns binds the two private fields to those handles
 * by ref.
 */
using Meldanix.Data;
using System;
namespace FenteLor {
	[Serializable]
	public sealed class exportxpformat : DataObject {

		public static class Columns {
			public static readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
			public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FORMATNUM, PRINTFORMATNUM});
		}

		public static class ColumnNames {
			public const string FORMATNUM = "formatnum";
			public const string PRINTFORMATNUM = "printformatnum";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _formatnum;
		private long _printformatnum;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		
		public exportxpformat() {
		}

		/// <summary>
		/// Both properties are key columns. Changing either one on a loaded object changes which
		/// row it identifies.
		/// </summary>
		public Int64 formatnum {
			get { return _formatnum; }
			set { setFieldIfDifferent(ref _formatnum, value, "formatnum"); }
		}
		public Int64 printformatnum {
			get { return _printformatnum; }
			set { setFieldIfDifferent(ref _printformatnum, value, "printformatnum"); }
		}

		public static string TableName {
			get {
				if (_tableName == null) {
					// Caches the type name "exportxpformat", identical to the table name passed in
					// initTableDef.
					_tableName = typeof(exportxpformat).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
				objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
			});
		}
		/// <summary>
		/// Empty override, consistent with MaxNumKey 0 on both columns.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}

		internal static TableDefinition initTableDef() {
			ColumnDefinition exportxpformat_formatnum = new ColumnDefinition("formatnum", Meldanix.Data.DataType.Integer, null) {Property = "_formatnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition exportxpformat_printformatnum = new ColumnDefinition("printformatnum", Meldanix.Data.DataType.Integer, null) {Property = "_printformatnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			// Passes an empty index array, so unlike the sibling tables no secondary index on
			// formatnum is declared here.
			return new TableDefinition("exportxpformat", new ColumnDefinition[] { exportxpformat_formatnum, exportxpformat_printformatnum }, new IndexDefinition[] { }, DbSpace.Standard, typeof(exportxpformat), "dranerel");
		}
	}
}
