/*
 * Maps one row of the rcmdetailpostingstatus table onto a serializable DataObject: four integer
 * columns tie batchnum, rcmeobchecknum and rcmdetailnum values to an rcmpoststatnum. initTableDef
 * builds the shared TableDefinition once, in the Reporting space and with no primary key. The
 * Columns helpers are created against that definition, and InitializeColumns binds each backing
 * field by ref to its column. Property setters send every change through setFieldIfDifferent
 * instead of writing the fields directly.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class rcmdetailpostingstatus : DataObject {
		private long _batchnum = 0;
		private long _rcmeobchecknum = 0;
		private long _rcmdetailnum = 0;
		private long _rcmpoststatnum = 0;
		/// <summary>
		/// Each setter passes the backing field by ref, plus the property name, to
		/// setFieldIfDifferent instead of assigning it, so every change goes through that base
		/// method; assigning _batchnum directly bypasses it.
		/// </summary>
		public long batchnum { get => _batchnum; set => setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
		public long rcmeobchecknum { get => _rcmeobchecknum; set => setFieldIfDifferent(ref _rcmeobchecknum, value, nameof(rcmeobchecknum)); }
		public long rcmdetailnum { get => _rcmdetailnum; set => setFieldIfDifferent(ref _rcmdetailnum, value, nameof(rcmdetailnum)); }
		public long rcmpoststatnum { get => _rcmpoststatnum; set => setFieldIfDifferent(ref _rcmpoststatnum, value, nameof(rcmpoststatnum)); }

		public static class Columns {
			/// <summary>
			/// These column objects read _tableDef, so touching Columns first runs the outer
			/// class's static initializer; initTableDef never refers back to Columns, so there is
			/// no initialization cycle.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", _tableDef);
			public static readonly IntegerColumn RCMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailnum", _tableDef);
			public static readonly IntegerColumn RCMPOSTSTATNUM = DatabaseColumn.Create<IntegerColumn>("rcmpoststatnum", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				BATCHNUM,
				RCMEOBCHECKNUM,
				RCMDETAILNUM,
				RCMPOSTSTATNUM
			});
		}

		public static class ColumnNames {
			public const string BATCHNUM = "batchnum";
			public const string RCMEOBCHECKNUM = "rcmeobchecknum";
			public const string RCMDETAILNUM = "rcmdetailnum";
			public const string RCMPOSTSTATNUM = "rcmpoststatnum";
		}
		private static string _tableName = null;
		protected internal sealed override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public static string TableName {
			get {
				// Cached from the class name, which matches the table name string in initTableDef
				// only while the two are spelled alike.
				if (_tableName == null) _tableName = typeof(rcmdetailpostingstatus).Name;
				return _tableName;
			}
		}
		protected sealed override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _rcmeobchecknum, Columns.RCMEOBCHECKNUM);
				objectMapper.MapColumn(ref _rcmdetailnum, Columns.RCMDETAILNUM);
				objectMapper.MapColumn(ref _rcmpoststatnum, Columns.RCMPOSTSTATNUM);
			});
		}
		/// <summary>
		/// Left empty: no column is marked primary and every MaxNumKey is 0, so there is no
		/// generated key to fill in.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override bool UseNonStandardKeyGeneration => false;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] temp1 = new ColumnDefinition[4];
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
			temp1[2] = new ColumnDefinition("rcmdetailnum", DataType.Integer);
			temp1[2].Property = "_rcmdetailnum";
			temp1[2].IsPrimary = false;
			temp1[2].IsIdentity = false;
			temp1[2].MaxNumKey = 0;
			temp1[3] = new ColumnDefinition("rcmpoststatnum", DataType.Integer);
			temp1[3].Property = "_rcmpoststatnum";
			temp1[3].IsPrimary = false;
			temp1[3].IsIdentity = false;
			temp1[3].MaxNumKey = 0;
			// Three single-column indexes cover batchnum, rcmdetailnum and rcmpoststatnum;
			// rcmeobchecknum has none, so a lookup by it alone has no index behind it.
			IndexDefinition[] temp2 = new IndexDefinition[3];
			temp2[0] = new IndexDefinition("rcmdetailpostingstatus1", new ColumnDefinition[] {temp1[0]}, DbSpace.Reporting);
			temp2[1] = new IndexDefinition("rcmdetailpostingstatus2", new ColumnDefinition[] {temp1[2]}, DbSpace.Reporting);
			temp2[2] = new IndexDefinition("rcmdetailpostingstatus3", new ColumnDefinition[] {temp1[3]}, DbSpace.Reporting);
			return new TableDefinition("rcmdetailpostingstatus", temp1, temp2, DbSpace.Reporting, typeof(rcmdetailpostingstatus), "dranerel");
		}
	}
}
