/*
 * Maps one rcmdetailremark row onto a serializable DataObject through eleven columns: the row's
 * own rcmdetailrmknum; the batch, check and detail numbers; a remark code and a posted remark code
 * with their amounts; two priorities; and nullamounts. Unlike the two status tables beside it,
 * this table has a primary key, rcmdetailrmknum, and SetMaxnumKey fills that key from the legacy
 * key generator when it is still zero. initTableDef builds the shared definition in the primary
 * space. Columns and ColumnNames mirror its column names, and InitializeColumns binds each private
 * field by ref to its column.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class rcmdetailremark : DataObject {
		private long _rcmdetailrmknum = 0;
		private long _batchnum = 0;
		private long _rcmeobchecknum = 0;
		private long _rcmdetailnum = 0;
		/// <summary>
		/// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
		/// object carries that default in remarkcode and postedrmkcode until they are set.
		/// </summary>
		private string _remarkcode = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rmkarchivepriority = 0;
		private long _rmkpostingpriority = 0;
		/// <summary>
		/// Money fields are decimal and map to Currency columns; the remark amount and the posted
		/// amount are stored separately.
		/// </summary>
		private decimal _rmkamount = 0;
		private string _postedrmkcode = Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _postedrmkamount = 0;
		private long _nullamounts = 0;
		/// <summary>
		/// Setters pass the field by ref and the property name to setFieldIfDifferent, so assigning
		/// rcmdetailrmknum through the property (as SetMaxnumKey does) goes through that method,
		/// whereas writing _rcmdetailrmknum would not.
		/// </summary>
		public long rcmdetailrmknum { get => _rcmdetailrmknum; set => setFieldIfDifferent(ref _rcmdetailrmknum, value, nameof(rcmdetailrmknum)); }
		public long batchnum { get => _batchnum; set => setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
		public long rcmeobchecknum { get => _rcmeobchecknum; set => setFieldIfDifferent(ref _rcmeobchecknum, value, nameof(rcmeobchecknum)); }
		public long rcmdetailnum { get => _rcmdetailnum; set => setFieldIfDifferent(ref _rcmdetailnum, value, nameof(rcmdetailnum)); }
		public string remarkcode { get => _remarkcode; set => setFieldIfDifferent(ref _remarkcode, value, nameof(remarkcode)); }
		public long rmkarchivepriority { get => _rmkarchivepriority; set => setFieldIfDifferent(ref _rmkarchivepriority, value, nameof(rmkarchivepriority)); }
		public long rmkpostingpriority { get => _rmkpostingpriority; set => setFieldIfDifferent(ref _rmkpostingpriority, value, nameof(rmkpostingpriority)); }
		public decimal rmkamount { get => _rmkamount; set => setFieldIfDifferent(ref _rmkamount, value, nameof(rmkamount)); }
		public string postedrmkcode { get => _postedrmkcode; set => setFieldIfDifferent(ref _postedrmkcode, value, nameof(postedrmkcode)); }
		public decimal postedrmkamount { get => _postedrmkamount; set => setFieldIfDifferent(ref _postedrmkamount, value, nameof(postedrmkamount)); }
		public long nullamounts { get => _nullamounts; set => setFieldIfDifferent(ref _nullamounts, value, nameof(nullamounts)); }

		public static class Columns {
			public static readonly IntegerColumn RCMDETAILRMKNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailrmknum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", _tableDef);
			public static readonly IntegerColumn RCMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailnum", _tableDef);
			public static readonly CharColumn REMARKCODE = DatabaseColumn.Create<CharColumn>("remarkcode", _tableDef);
			public static readonly IntegerColumn RMKARCHIVEPRIORITY = DatabaseColumn.Create<IntegerColumn>("rmkarchivepriority", _tableDef);
			public static readonly IntegerColumn RMKPOSTINGPRIORITY = DatabaseColumn.Create<IntegerColumn>("rmkpostingpriority", _tableDef);
			public static readonly CurrencyColumn RMKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("rmkamount", _tableDef);
			public static readonly CharColumn POSTEDRMKCODE = DatabaseColumn.Create<CharColumn>("postedrmkcode", _tableDef);
			public static readonly CurrencyColumn POSTEDRMKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("postedrmkamount", _tableDef);
			public static readonly IntegerColumn NULLAMOUNTS = DatabaseColumn.Create<IntegerColumn>("nullamounts", _tableDef);

			/// <summary>
			/// All lists the columns in the same order as initTableDef's array and the map action.
			/// A new column has to be added to Columns, All, ColumnNames, InitializeColumns and
			/// initTableDef, with the array size raised.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				RCMDETAILRMKNUM,
				BATCHNUM,
				RCMEOBCHECKNUM,
				RCMDETAILNUM,
				REMARKCODE,
				RMKARCHIVEPRIORITY,
				RMKPOSTINGPRIORITY,
				RMKAMOUNT,
				POSTEDRMKCODE,
				POSTEDRMKAMOUNT,
				NULLAMOUNTS
			});
		}

		public static class ColumnNames {
			public const string RCMDETAILRMKNUM = "rcmdetailrmknum";
			public const string BATCHNUM = "batchnum";
			public const string RCMEOBCHECKNUM = "rcmeobchecknum";
			public const string RCMDETAILNUM = "rcmdetailnum";
			public const string REMARKCODE = "remarkcode";
			public const string RMKARCHIVEPRIORITY = "rmkarchivepriority";
			public const string RMKPOSTINGPRIORITY = "rmkpostingpriority";
			public const string RMKAMOUNT = "rmkamount";
			public const string POSTEDRMKCODE = "postedrmkcode";
			public const string POSTEDRMKAMOUNT = "postedrmkamount";
			public const string NULLAMOUNTS = "nullamounts";
		}
		private static string _tableName = null;
		protected internal sealed override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public static string TableName {
			get {
				// Lazily cached type name; it equals the "rcmdetailremark" string passed to
				// TableDefinition only as long as the class keeps that name.
				if (_tableName == null) _tableName = typeof(rcmdetailremark).Name;
				return _tableName;
			}
		}
		protected sealed override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The lambda hands each field to the mapper by ref, so the mapper can read and write
			// this object's own fields rather than copies.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _rcmdetailrmknum, Columns.RCMDETAILRMKNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _rcmeobchecknum, Columns.RCMEOBCHECKNUM);
				objectMapper.MapColumn(ref _rcmdetailnum, Columns.RCMDETAILNUM);
				objectMapper.MapColumn(ref _remarkcode, Columns.REMARKCODE);
				objectMapper.MapColumn(ref _rmkarchivepriority, Columns.RMKARCHIVEPRIORITY);
				objectMapper.MapColumn(ref _rmkpostingpriority, Columns.RMKPOSTINGPRIORITY);
				objectMapper.MapColumn(ref _rmkamount, Columns.RMKAMOUNT);
				objectMapper.MapColumn(ref _postedrmkcode, Columns.POSTEDRMKCODE);
				objectMapper.MapColumn(ref _postedrmkamount, Columns.POSTEDRMKAMOUNT);
				objectMapper.MapColumn(ref _nullamounts, Columns.NULLAMOUNTS);
			});
		}
		public override void SetMaxnumKey(string dataSourceName) {
			// Only a zero key is replaced. A new object with rcmdetailrmknum 0 gets a value from
			// KeyGenerator.GenerateLegacyKey for dataSourceName, while an object already holding,
			// say, 57 keeps 57, so a second call does not assign another key.
			if (rcmdetailrmknum == 0) {
				rcmdetailrmknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementDetailRemarkNum);
			}
		}
		public override bool UseNonStandardKeyGeneration => false;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			// Eleven definitions, at positions 0 to 10 in field order. The indexes below refer to
			// columns by these positions, so reordering this array changes which columns they
			// cover.
			ColumnDefinition[] temp1 = new ColumnDefinition[11];
			temp1[0] = new ColumnDefinition("rcmdetailrmknum", DataType.Integer);
			temp1[0].Property = "_rcmdetailrmknum";
			// rcmdetailrmknum is the only primary column and the only one with a nonzero
			// MaxNumKey, which pairs with the key assignment in SetMaxnumKey.
			temp1[0].IsPrimary = true;
			temp1[0].IsIdentity = false;
			temp1[0].MaxNumKey = 1022;
			temp1[1] = new ColumnDefinition("batchnum", DataType.Integer);
			temp1[1].Property = "_batchnum";
			temp1[1].IsPrimary = false;
			temp1[1].IsIdentity = false;
			temp1[1].MaxNumKey = 0;
			temp1[2] = new ColumnDefinition("rcmeobchecknum", DataType.Integer);
			temp1[2].Property = "_rcmeobchecknum";
			temp1[2].IsPrimary = false;
			temp1[2].IsIdentity = false;
			temp1[2].MaxNumKey = 0;
			temp1[3] = new ColumnDefinition("rcmdetailnum", DataType.Integer);
			temp1[3].Property = "_rcmdetailnum";
			temp1[3].IsPrimary = false;
			temp1[3].IsIdentity = false;
			temp1[3].MaxNumKey = 0;
			// Char columns take a width as a third argument; both remark code columns are declared
			// 10 wide.
			temp1[4] = new ColumnDefinition("remarkcode", DataType.Char, 10);
			temp1[4].Property = "_remarkcode";
			temp1[4].IsPrimary = false;
			temp1[4].IsIdentity = false;
			temp1[4].MaxNumKey = 0;
			temp1[5] = new ColumnDefinition("rmkarchivepriority", DataType.Integer);
			temp1[5].Property = "_rmkarchivepriority";
			temp1[5].IsPrimary = false;
			temp1[5].IsIdentity = false;
			temp1[5].MaxNumKey = 0;
			temp1[6] = new ColumnDefinition("rmkpostingpriority", DataType.Integer);
			temp1[6].Property = "_rmkpostingpriority";
			temp1[6].IsPrimary = false;
			temp1[6].IsIdentity = false;
			temp1[6].MaxNumKey = 0;
			temp1[7] = new ColumnDefinition("rmkamount", DataType.Currency);
			temp1[7].Property = "_rmkamount";
			temp1[7].IsPrimary = false;
			temp1[7].IsIdentity = false;
			temp1[7].MaxNumKey = 0;
			temp1[8] = new ColumnDefinition("postedrmkcode", DataType.Char, 10);
			temp1[8].Property = "_postedrmkcode";
			temp1[8].IsPrimary = false;
			temp1[8].IsIdentity = false;
			temp1[8].MaxNumKey = 0;
			temp1[9] = new ColumnDefinition("postedrmkamount", DataType.Currency);
			temp1[9].Property = "_postedrmkamount";
			temp1[9].IsPrimary = false;
			temp1[9].IsIdentity = false;
			temp1[9].MaxNumKey = 0;
			temp1[10] = new ColumnDefinition("nullamounts", DataType.Integer);
			temp1[10].Property = "_nullamounts";
			temp1[10].IsPrimary = false;
			temp1[10].IsIdentity = false;
			temp1[10].MaxNumKey = 0;
			// The first index is unique on the primary key. The others cover batchnum (position
			// 1), rcmdetailnum (position 3) and remarkcode (position 4), which leaves
			// rcmeobchecknum unindexed.
			IndexDefinition[] temp2 = new IndexDefinition[4];
			temp2[0] = new IndexDefinition("rcmdetailremark1", new ColumnDefinition[] {temp1[0]}, DbSpace.PrimarySpace);
			temp2[0].IsUnique = true;
			temp2[1] = new IndexDefinition("rcmdetailremark2", new ColumnDefinition[] {temp1[1]}, DbSpace.PrimarySpace);
			temp2[2] = new IndexDefinition("rcmdetailremark3", new ColumnDefinition[] {temp1[3]}, DbSpace.PrimarySpace);
			temp2[3] = new IndexDefinition("rcmdetailremark4", new ColumnDefinition[] {temp1[4]}, DbSpace.PrimarySpace);
			return new TableDefinition("rcmdetailremark", temp1, temp2, DbSpace.PrimarySpace, typeof(rcmdetailremark), "dranerel");
		}
	}
}
