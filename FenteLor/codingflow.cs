/*
 * Maps a row of codingflow, the only one of these four tables whose key is generated. When a new
 * object still has codingflownum 0, SetMaxnumKey asks KeyGenerator for a legacy key under
 * LegacyKeys.CodingFlowNum, which must happen before the row is stored. Reads and writes go
 * through the usual properties and setFieldIfDifferent, and InitializeColumns binds the six fields
 * to their typed columns for the base class. initTableDef places the table and both of its indexes
 * in DbSpace.Set8 and marks codingflownum as the sole primary column.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class codingflow : DataObject {
		public static class Columns {
			public static readonly IntegerColumn CODINGFLOWNUM = DatabaseColumn.Create<IntegerColumn>("codingflownum", _tableDef);
			public static readonly CharColumn CODINGFLOWNAME = DatabaseColumn.Create<CharColumn>("codingflowname", _tableDef);
			public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn PROCESSPRIORITY = DatabaseColumn.Create<IntegerColumn>("processpriority", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {CODINGFLOWNUM, CODINGFLOWNAME, ADMITTYPENUM, FLAGS, FACILITYNUM, PROCESSPRIORITY});
		}

		public static class ColumnNames {
			public const string CODINGFLOWNUM = "codingflownum";
			public const string CODINGFLOWNAME = "codingflowname";
			public const string ADMITTYPENUM = "admittypenum";
			public const string FLAGS = "flags";
			public const string FACILITYNUM = "facilitynum";
			public const string PROCESSPRIORITY = "processpriority";
		}

		/// <summary>
		/// Zero means no number has been assigned yet. An object with codingflownum 0 gets a fresh
		/// key from the named data source, while one the caller has already set to 42 keeps 42.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if ((this.codingflownum == 0)) {
				this.codingflownum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CodingFlowNum);
			}
		}

		private long _codingflownum;
		/// <summary>
		/// Starts at the shared default string, so a row saved without a name stores that shared
		/// value.
		/// </summary>
		private string _codingflowname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _admittypenum;
		private long _flags;
		private long _facilitynum;
		private long _processpriority;
		private static string _tableName;
		public codingflow() {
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

		public string codingflowname {
			get {
				return this._codingflowname;
			}
			set {
				this.setFieldIfDifferent(ref this._codingflowname, value, "codingflowname");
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

		public long flags {
			get {
				return this._flags;
			}
			set {
				this.setFieldIfDifferent(ref this._flags, value, "flags");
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

		public long processpriority {
			get {
				return this._processpriority;
			}
			set {
				this.setFieldIfDifferent(ref this._processpriority, value, "processpriority");
			}
		}

		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(codingflow).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The map action captures this instance and passes each field by ref. Values the mapper
		/// writes go straight into the private fields and do not pass through setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(new System.Action<IDataObjectMapper>(objectMapper => {
				objectMapper.MapColumn(ref this._codingflownum, Columns.CODINGFLOWNUM);
				objectMapper.MapColumn(ref this._codingflowname, Columns.CODINGFLOWNAME);
				objectMapper.MapColumn(ref this._admittypenum, Columns.ADMITTYPENUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref this._processpriority, Columns.PROCESSPRIORITY);
			}));
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// codingflowname is a Char column of width 100, and MaxNumKey is nonzero only on
		/// codingflownum, the one column SetMaxnumKey fills. The indexes pick columns by array
		/// position: codingflow1 makes columns[0] unique, and codingflow3 is keyed on columns[4]
		/// then columns[2], meaning facilitynum before admittypenum. Reordering this array would
		/// silently change which columns the indexes cover.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// columns
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("codingflownum", DataType.Int) { Property = "_codingflownum", IsPrimary = true, IsIdentity = false, MaxNumKey = 315 },
				new ColumnDefinition("codingflowname", DataType.Char, 100) { Property = "_codingflowname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("admittypenum", DataType.Int) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Int) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("facilitynum", DataType.Int) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("processpriority", DataType.Int) { Property = "_processpriority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// indexes
			IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("codingflow1", new ColumnDefinition[] {columns[0]}, DbSpace.Set8) { IsUnique = true }, new IndexDefinition("codingflow3", new ColumnDefinition[] {columns[4], columns[2]}, DbSpace.Set8) };
			return new TableDefinition("codingflow", columns, indexes, DbSpace.Set8, typeof(codingflow),"dranerel");
		}
	}
}
