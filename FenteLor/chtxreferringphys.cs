/*
 * Maps one row of the chtxreferringphys table onto an object. Four private fields hold the row,
 * and the public properties read them and send writes through setFieldIfDifferent with the column
 * name. InitializeColumns binds each field by reference to its typed column, so the base
 * DataObject can fill or read it. A single static table definition from initTableDef feeds both
 * GetTableDefinition and the Columns handles. Its key is the pair chtnum and referringphysnum,
 * which the caller supplies, so no number is generated for new rows.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class chtxreferringphys : DataObject {
		/// <summary>
		/// Each handle looks up its column in _tableDef by name, so every name here must also
		/// appear in initTableDef. Reading _tableDef here first runs the outer class's static
		/// setup, so initTableDef must not touch Columns, or these handles would be built from a
		/// null definition.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public static readonly IntegerColumn REFERRINGPHYSNUM = DatabaseColumn.Create<IntegerColumn>("referringphysnum", _tableDef);
			public static readonly DateTimeColumn REFERDATETIME = DatabaseColumn.Create<DateTimeColumn>("referdatetime", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {CHTNUM, REFERRINGPHYSNUM, REFERDATETIME, FLAGS});
		}

		public static class ColumnNames {
			public const string CHTNUM = "chtnum";
			public const string REFERRINGPHYSNUM = "referringphysnum";
			public const string REFERDATETIME = "referdatetime";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// Left empty because both key columns are set by the caller rather than generated;
		/// codingflow, by contrast, fills a zero key here.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		private long _chtnum;
		private long _referringphysnum;
		/// <summary>
		/// Starts at the shared default date instead of default(DateTime), so a row saved without a
		/// referdatetime stores that shared value.
		/// </summary>
		private DateTime _referdatetime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
		private static string _tableName;
		public chtxreferringphys() {
		}

		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public long chtnum {
			get {
				return this._chtnum;
			}
			set {
				this.setFieldIfDifferent(ref this._chtnum, value, "chtnum");
			}
		}

		public long referringphysnum {
			get {
				return this._referringphysnum;
			}
			set {
				this.setFieldIfDifferent(ref this._referringphysnum, value, "referringphysnum");
			}
		}

		public DateTime referdatetime {
			get {
				return this._referdatetime;
			}
			set {
				this.setFieldIfDifferent(ref this._referdatetime, value, "referdatetime");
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

		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(chtxreferringphys).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(new System.Action<IDataObjectMapper>(objectMapper => {
				objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref this._referringphysnum, Columns.REFERRINGPHYSNUM);
				objectMapper.MapColumn(ref this._referdatetime, Columns.REFERDATETIME);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			}));
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// Each Property string names a private field and must match it exactly. Both key columns
		/// are IsPrimary, and the unique index chtxreferringphys1 covers the same pair, so a
		/// pairing such as (5, 9) may appear only once.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// columns
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("chtnum", DataType.Int) { Property = "_chtnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("referringphysnum", DataType.Int) { Property = "_referringphysnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("referdatetime", DataType.DateTimeMin) { Property = "_referdatetime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Int) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// indexes
			IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("chtxreferringphys1", new ColumnDefinition[] {columns[0], columns[1]}, DbSpace.Set1) { IsUnique = true } };
			return new TableDefinition("chtxreferringphys", columns, indexes, DbSpace.Set1, typeof(chtxreferringphys),"dranerel");
		}
	}
}
