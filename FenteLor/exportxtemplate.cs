/*
 * Maps the exportxtemplate table, which pairs a formatnum with a templatenum. Both columns form
 * the composite primary key, so a formatnum can list several templates but each pair appears once.
 * A separate index on formatnum serves fetching every template of one format. As in the sibling
 * classes, one static definition feeds the Columns handles, GetTableDefinition and the name
 * checks, and InitializeColumns binds the fields by ref.
 */
using Meldanix.Data;
using System;
namespace FenteLor {
	[Serializable]
	public sealed class exportxtemplate : DataObject {

		public static class Columns {
			public static readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
			public static readonly IntegerColumn TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("templatenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FORMATNUM, TEMPLATENUM});
		}

		public static class ColumnNames {
			public const string FORMATNUM = "formatnum";
			public const string TEMPLATENUM = "templatenum";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _formatnum;
		private long _templatenum;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		
		public exportxtemplate() {
		}

		/// <summary>
		/// Both properties are key columns, so changing either one alters the row identity.
		/// </summary>
		public Int64 formatnum {
			get { return _formatnum; }
			set { setFieldIfDifferent(ref _formatnum, value, "formatnum"); }
		}
		public Int64 templatenum {
			get { return _templatenum; }
			set { setFieldIfDifferent(ref _templatenum, value, "templatenum"); }
		}

		public static string TableName {
			get {
				if (_tableName == null) {
					// Caches "exportxtemplate", the same string used as the table name in
					// initTableDef.
					_tableName = typeof(exportxtemplate).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
				objectMapper.MapColumn(ref _templatenum, Columns.TEMPLATENUM);
			});
		}
		/// <summary>
		/// Empty override, consistent with MaxNumKey 0 on both columns.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}

		internal static TableDefinition initTableDef() {
			ColumnDefinition exportxtemplate_formatnum = new ColumnDefinition("formatnum", Meldanix.Data.DataType.Integer, null) {Property = "_formatnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			// Example: (3, 10) and (3, 11) are distinct rows, while inserting (3, 10) twice would
			// repeat the key.
			ColumnDefinition exportxtemplate_templatenum = new ColumnDefinition("templatenum", Meldanix.Data.DataType.Integer, null) {Property = "_templatenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			// Single-column index on formatnum, the leading column of the key pair.
			IndexDefinition exportxtemplate_exportxtemplate1 = new IndexDefinition("exportxtemplate1", new ColumnDefinition[] {exportxtemplate_formatnum}, DbSpace.Standard);
			return new TableDefinition("exportxtemplate", new ColumnDefinition[] { exportxtemplate_formatnum, exportxtemplate_templatenum }, new IndexDefinition[] { exportxtemplate_exportxtemplate1 }, DbSpace.Standard, typeof(exportxtemplate), "dranerel");
		}
	}
}
