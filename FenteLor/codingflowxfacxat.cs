/*
 * Maps a row of codingflowxfacxat, a three-column table holding codingflownum, facilitynum and
 * admittypenum. These are the same columns that codingflow stores as its key and in its
 * codingflow3 index. The object follows the common pattern of properties over private fields,
 * writes through setFieldIfDifferent, and a map action that binds fields to typed columns. It
 * neither generates a key nor declares one.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class codingflowxfacxat : DataObject {
		public static class Columns {
			public static readonly IntegerColumn CODINGFLOWNUM = DatabaseColumn.Create<IntegerColumn>("codingflownum", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {CODINGFLOWNUM, FACILITYNUM, ADMITTYPENUM});
		}

		public static class ColumnNames {
			public const string CODINGFLOWNUM = "codingflownum";
			public const string FACILITYNUM = "facilitynum";
			public const string ADMITTYPENUM = "admittypenum";
		}

		/// <summary>
		/// Nothing to fill here, because none of the three columns is primary or has a MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		private long _codingflownum;
		private long _facilitynum;
		private long _admittypenum;
		private static string _tableName;
		public codingflowxfacxat() {
		}

		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public long codingflownum {
			get {
				return this._codingflownum;
			}
			set {
				this.setFieldIfDifferent(ref this._codingflownum, value, "codingflownum");
			}
		}

		public long facilitynum {
			get {
				return this._facilitynum;
			}
			set {
				this.setFieldIfDifferent(ref this._facilitynum, value, "facilitynum");
			}
		}

		public long admittypenum {
			get {
				return this._admittypenum;
			}
			set {
				this.setFieldIfDifferent(ref this._admittypenum, value, "admittypenum");
			}
		}

		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(codingflowxfacxat).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Each field must be paired with the column of the same name. All three fields are long,
		/// so swapping two of them would still compile but would exchange their values on every
		/// read and write.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(new System.Action<IDataObjectMapper>(objectMapper => {
				objectMapper.MapColumn(ref this._codingflownum, Columns.CODINGFLOWNUM);
				objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref this._admittypenum, Columns.ADMITTYPENUM);
			}));
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// Declares no primary column and an empty index array. The definition itself therefore
		/// does not stop the same row, such as (3, 1, 2), from being stored twice.
		/// </summary>
		internal static TableDefinition initTableDef() => new TableDefinition("codingflowxfacxat",
			// columns
			new ColumnDefinition[] {
				new ColumnDefinition("codingflownum", DataType.Int) { Property = "_codingflownum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("facilitynum", DataType.Int) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("admittypenum", DataType.Int) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			},
			// indexes
			new IndexDefinition[] {  },
			DbSpace.Set8, typeof(codingflowxfacxat),"dranerel");
	}
}
