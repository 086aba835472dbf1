/*
 * Describes the ufsettings table and maps each row onto a ufsettings object holding a setting id,
 * its value and flags. The static definition from initTableDef backs both the Columns helpers and
 * the field mapping in InitializeColumns. Setters pass changes to setFieldIfDifferent under the
 * ColumnNames constants. The single-column key ufsettingnum is drawn from a counter by
 * SetMaxnumKey while it is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// Maps one numbered form setting. ufsettingid names the setting and ufsettingvalue holds its
	/// value.
	/// </summary>
	[Serializable]
	public sealed class ufsettings : DataObject {
		#region TableDefintion
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Columns
		private long _ufsettingnum;
		public long ufsettingnum { get { return _ufsettingnum; } set { setFieldIfDifferent(ref _ufsettingnum, value, ColumnNames.UFSETTINGNUM); } }
		private long _ufsettingid;
		public long ufsettingid { get { return _ufsettingid; } set { setFieldIfDifferent(ref _ufsettingid, value, ColumnNames.UFSETTINGID); } }
		/// <summary>
		/// Starts at the shared default string rather than null, like the string fields of the
		/// other tables.
		/// </summary>
		private string _ufsettingvalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string ufsettingvalue { get { return _ufsettingvalue; } set { setFieldIfDifferent(ref _ufsettingvalue, value, ColumnNames.UFSETTINGVALUE); } }
		private long _flags;
		public long flags { get { return _flags; } set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); } }
		#endregion
		public static class Columns {
			public static readonly IntegerColumn UFSETTINGNUM = DatabaseColumn.Create<IntegerColumn>("ufsettingnum", _tableDef);
			public static readonly IntegerColumn UFSETTINGID = DatabaseColumn.Create<IntegerColumn>("ufsettingid", _tableDef);
			/// <summary>
			/// Unlike the fixed-length char columns of the other tables, the value column is a
			/// VarcharColumn, matching its Varchar definition with length 64000 in initTableDef.
			/// </summary>
			public static readonly VarcharColumn UFSETTINGVALUE = DatabaseColumn.Create<VarcharColumn>("ufsettingvalue", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				UFSETTINGNUM,
				UFSETTINGID,
				UFSETTINGVALUE,
				FLAGS
			);
		}
		
		public static class ColumnNames {
			public const string UFSETTINGNUM = "ufsettingnum";
			public const string UFSETTINGID = "ufsettingid";
			public const string UFSETTINGVALUE = "ufsettingvalue";
			public const string FLAGS = "flags";
		}
		private static string _tableName;
		public static string TableName {
			get {
				if (null == _tableName) {
					_tableName = typeof(ufsettings).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// There is one MapColumn call for each of the four column definitions, so a column added
		/// to initTableDef needs its own line here as well.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _ufsettingnum, Columns.UFSETTINGNUM);
				objectMapper.MapColumn(ref _ufsettingid, Columns.UFSETTINGID);
				objectMapper.MapColumn(ref _ufsettingvalue, Columns.UFSETTINGVALUE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// A fresh key from the legacy UFSettingNum counter is drawn only while ufsettingnum is
		/// still zero, so a key that was already set is kept.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName) {
			// A long field starts at zero, so zero marks a row that has not been keyed yet. Any
			// nonzero value, including a negative one, is kept unchanged.
			if (this.ufsettingnum == 0) {
				this.ufsettingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFSettingNum);
			}
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			// ufsettingnum is the only primary key column and the only one with a nonzero
			// MaxNumKey, and it is the column that SetMaxnumKey fills.
			var colDefs = new ColumnDefinition[] {
				new ColumnDefinition("ufsettingnum", DataType.Int64) {Property = "_ufsettingnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1378},
				new ColumnDefinition("ufsettingid", DataType.Int64) {Property = "_ufsettingid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("ufsettingvalue", DataType.Varchar, 64000) {Property = "_ufsettingvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.Int64) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};
			// No indexes are declared, so lookups by ufsettingid scan the whole table, and nothing
			// stops two rows from sharing one ufsettingid.
			var indexDefs = new IndexDefinition[] {
			};
			// The table is placed in DbSpace.Mcdb, the same space that ufsecurity uses.
			return new TableDefinition("ufsettings", colDefs, indexDefs, DbSpace.Mcdb, typeof(ufsettings), "dranerel");
		}
	}
}
