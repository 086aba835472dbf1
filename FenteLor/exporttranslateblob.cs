/*
 * Maps the exporttranslateblob table, whose rows each hold a String value of declared length 64000
 * under an obblobnum and seqnum key. Because the primary key is the pair, one obblobnum can own
 * many rows, told apart by seqnum. A separate index on obblobnum alone covers fetching all rows
 * for one number. The static definition feeds both the Columns handles and GetTableDefinition, and
 * InitializeColumns binds the three private fields to those handles.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;
namespace FenteLor {
	[Serializable]
	public sealed class exporttranslateblob : DataObject {

		public static class Columns {
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {OBBLOBNUM, SEQNUM, OBBLOBDATA});
		}

		public static class ColumnNames {
			public const string OBBLOBNUM = "obblobnum";
			public const string SEQNUM = "seqnum";
			public const string OBBLOBDATA = "obblobdata";
		}

		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_STRING rather than null until set or mapped.
		/// </summary>
		private string _obblobdata = Default.ONBASE_DEFAULT_STRING;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _obblobnum;
		private long _seqnum;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		
		public exporttranslateblob() {
		}

		/// <summary>
		/// Shares its column name with the obblobnum column of exporttranslate. Nothing in this
		/// class ties the two tables together.
		/// </summary>
		public Int64 obblobnum {
			get { return _obblobnum; }
			set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
		}
		public Int64 seqnum {
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		public String obblobdata {
			get { return _obblobdata; }
			set { setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
		}

		public static string TableName {
			get {
				if (_tableName == null) {
					// Caches "exportxpformat"-style type name logic for this class, yielding
					// "exporttranslateblob", the same string used as the table name below.
					_tableName = typeof(exporttranslateblob).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
			});
		}
		/// <summary>
		/// Empty override. Both key columns carry MaxNumKey 0, so no key value is produced here.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}

		internal static TableDefinition initTableDef() {
			ColumnDefinition exporttranslateblob_obblobnum = new ColumnDefinition("obblobnum", Meldanix.Data.DataType.Integer, null) {Property = "_obblobnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			// Example: rows (7, 1) and (7, 2) can coexist, while a second (7, 1) would repeat the
			// primary key.
			ColumnDefinition exporttranslateblob_seqnum = new ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer, null) {Property = "_seqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			// obblobdata is the only String rather than Char column in these tables. It is
			// declared with length 64000 and read through a VarcharColumn handle.
			ColumnDefinition exporttranslateblob_obblobdata = new ColumnDefinition("obblobdata", Meldanix.Data.DataType.String, 64000L) {Property = "_obblobdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// Indexes obblobnum by itself, so lookups that do not know seqnum still have an index.
			IndexDefinition exporttranslateblob_exporttranslateblob1 = new IndexDefinition("exporttranslateblob1", new ColumnDefinition[] {exporttranslateblob_obblobnum}, DbSpace.Standard);
			return new TableDefinition("exporttranslateblob", new ColumnDefinition[] { exporttranslateblob_obblobnum, exporttranslateblob_seqnum, exporttranslateblob_obblobdata }, new IndexDefinition[] { exporttranslateblob_exporttranslateblob1 }, DbSpace.Standard, typeof(exporttranslateblob), "dranerel");
		}
	}
}
