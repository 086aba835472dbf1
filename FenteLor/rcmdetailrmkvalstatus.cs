/*
 * Maps one rcmdetailrmkvalstatus row onto a serializable DataObject. batchnum and rcmeobchecknum
 * sit beside rcmdetailrmknum, which shares its column name with rcmdetailremark's primary key,
 * along with three more columns: rcmvalstatnum, rcmgrdcolenum and rcmerrormsg. Like
 * rcmdetailpostingstatus, this table has no primary key and lives in the Reporting space, so
 * SetMaxnumKey does nothing and rows are reached through the batchnum and rcmdetailrmknum indexes.
 * initTableDef builds the shared definition, Columns are created against it, and InitializeColumns
 * binds each field by ref.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class rcmdetailrmkvalstatus : DataObject {
        private long _batchnum = 0;
		private long _rcmeobchecknum = 0;
		private long _rcmdetailrmknum = 0;
		private long _rcmvalstatnum = 0;
		private long _rcmgrdcolenum = 0;
		/// <summary>
		/// The message starts at Common.Default.ONBASE_DEFAULT_STRING, not null, and is stored in a
		/// Char column declared 128 wide.
		/// </summary>
		private string _rcmerrormsg = Common.Default.ONBASE_DEFAULT_STRING;
		public long batchnum { get => _batchnum; set => setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
		public long rcmeobchecknum { get => _rcmeobchecknum; set => setFieldIfDifferent(ref _rcmeobchecknum, value, nameof(rcmeobchecknum)); }
		public long rcmdetailrmknum { get => _rcmdetailrmknum; set => setFieldIfDifferent(ref _rcmdetailrmknum, value, nameof(rcmdetailrmknum)); }
		public long rcmvalstatnum { get => _rcmvalstatnum; set => setFieldIfDifferent(ref _rcmvalstatnum, value, nameof(rcmvalstatnum)); }
		public long rcmgrdcolenum { get => _rcmgrdcolenum; set => setFieldIfDifferent(ref _rcmgrdcolenum, value, nameof(rcmgrdcolenum)); }
		/// <summary>
		/// Like the other setters, this one goes through setFieldIfDifferent with the property
		/// name, so direct writes to _rcmerrormsg skip that call.
		/// </summary>
		public string rcmerrormsg { get => _rcmerrormsg; set => setFieldIfDifferent(ref _rcmerrormsg, value, nameof(rcmerrormsg)); }

		public static class Columns {
			/// <summary>
			/// Creating these reads _tableDef, which forces the outer class's static initializer to
			/// run initTableDef first; initTableDef does not touch Columns, so there is no cycle.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", _tableDef);
			public static readonly IntegerColumn RCMDETAILRMKNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailrmknum", _tableDef);
			public static readonly IntegerColumn RCMVALSTATNUM = DatabaseColumn.Create<IntegerColumn>("rcmvalstatnum", _tableDef);
			public static readonly IntegerColumn RCMGRDCOLENUM = DatabaseColumn.Create<IntegerColumn>("rcmgrdcolenum", _tableDef);
			public static readonly CharColumn RCMERRORMSG = DatabaseColumn.Create<CharColumn>("rcmerrormsg", _tableDef);

			/// <summary>
			/// The order here matches initTableDef's array and the map action; keep all of them,
			/// plus ColumnNames, in step when adding a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				BATCHNUM,
				RCMEOBCHECKNUM,
				RCMDETAILRMKNUM,
				RCMVALSTATNUM,
				RCMGRDCOLENUM,
				RCMERRORMSG
			});
		}

		public static class ColumnNames {
			public const string BATCHNUM = "batchnum";
			public const string RCMEOBCHECKNUM = "rcmeobchecknum";
			public const string RCMDETAILRMKNUM = "rcmdetailrmknum";
			public const string RCMVALSTATNUM = "rcmvalstatnum";
			public const string RCMGRDCOLENUM = "rcmgrdcolenum";
			public const string RCMERRORMSG = "rcmerrormsg";
		}
		private static string _tableName = null;
		protected internal sealed override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public static string TableName {
			get {
				// Taken from the class name, which lines up with the "rcmdetailrmkvalstatus" table
				// string only while the two stay spelled alike.
				if (_tableName == null) _tableName = typeof(rcmdetailrmkvalstatus).Name;
				return _tableName;
			}
		}
		protected sealed override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _rcmeobchecknum, Columns.RCMEOBCHECKNUM);
				objectMapper.MapColumn(ref _rcmdetailrmknum, Columns.RCMDETAILRMKNUM);
				objectMapper.MapColumn(ref _rcmvalstatnum, Columns.RCMVALSTATNUM);
				objectMapper.MapColumn(ref _rcmgrdcolenum, Columns.RCMGRDCOLENUM);
				objectMapper.MapColumn(ref _rcmerrormsg, Columns.RCMERRORMSG);
			});
		}
		/// <summary>
		/// Empty because no column is primary and each MaxNumKey is 0, so there is no key to
		/// generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override bool UseNonStandardKeyGeneration => false;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			// Six definitions in field order; positions 0 and 2 are reused by the indexes below.
			ColumnDefinition[] temp1 = new ColumnDefinition[6];
			temp1[0] = new ColumnDefinition("batchnum", DataType.Integer);
			temp1[0].Property = "_batchnum";
			temp1[0].IsPrimary = false;
			temp1[0].IsIdentity = false;
			temp1[0].MaxNumKey = 0;
			temp1[1] = new ColumnDefinition("rcmeobchecknum", DataType.Integer);
			temp1[1].Property = "_rcmeobchecknum";
			temp1[1].IsPrimary = false;
			temp1[1].IsIdentity = false;
			temp1[1].MaxNumKey = 0;
			temp1[2] = new ColumnDefinition("rcmdetailrmknum", DataType.Integer);
			temp1[2].Property = "_rcmdetailrmknum";
			temp1[2].IsPrimary = false;
			temp1[2].IsIdentity = false;
			temp1[2].MaxNumKey = 0;
			temp1[3] = new ColumnDefinition("rcmvalstatnum", DataType.Integer);
			temp1[3].Property = "_rcmvalstatnum";
			temp1[3].IsPrimary = false;
			temp1[3].IsIdentity = false;
			temp1[3].MaxNumKey = 0;
			temp1[4] = new ColumnDefinition("rcmgrdcolenum", DataType.Integer);
			temp1[4].Property = "_rcmgrdcolenum";
			temp1[4].IsPrimary = false;
			temp1[4].IsIdentity = false;
			temp1[4].MaxNumKey = 0;
			temp1[5] = new ColumnDefinition("rcmerrormsg", DataType.Char, 128);
			temp1[5].Property = "_rcmerrormsg";
			temp1[5].IsPrimary = false;
			temp1[5].IsIdentity = false;
			temp1[5].MaxNumKey = 0;
			// Two indexes, on batchnum and rcmdetailrmknum; the other four columns have none.
			IndexDefinition[] temp2 = new IndexDefinition[2];
			temp2[0] = new IndexDefinition("rcmdetailrmkvalstatus1", new ColumnDefinition[] {temp1[0]}, DbSpace.Reporting);
			temp2[1] = new IndexDefinition("rcmdetailrmkvalstatus2", new ColumnDefinition[] {temp1[2]}, DbSpace.Reporting);
			return new TableDefinition("rcmdetailrmkvalstatus", temp1, temp2, DbSpace.Reporting, typeof(rcmdetailrmkvalstatus), "dranerel");
		}
	}
}
