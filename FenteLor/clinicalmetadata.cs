/*
 * Maps a row of clinicalmetadata onto an object in the same way as the neighbouring data classes.
 * Private fields hold itemnum, relevantdate and flags, setters go through setFieldIfDifferent, and
 * a map action binds each field to its column. Unlike its neighbours, the table has no primary
 * column, its only index is not unique, and SetMaxnumKey does nothing. Which row is which
 * therefore rests on the values the caller stores.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class clinicalmetadata : DataObject {
		public static class Columns {
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly DateTimeColumn RELEVANTDATE = DatabaseColumn.Create<DateTimeColumn>("relevantdate", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMNUM, RELEVANTDATE, FLAGS});
		}

		public static class ColumnNames {
			public const string ITEMNUM = "itemnum";
			public const string RELEVANTDATE = "relevantdate";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// No column here is IsPrimary or carries a MaxNumKey, so there is no key to fill in before
		/// a row is stored.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		private long _itemnum;
		private DateTime _relevantdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
		private static string _tableName;
		public clinicalmetadata() {
		}

		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public long itemnum {
			get {
				return this._itemnum;
			}
			set {
				this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
			}
		}

		public DateTime relevantdate {
			get {
				return this._relevantdate;
			}
			set {
				this.setFieldIfDifferent(ref this._relevantdate, value, "relevantdate");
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

		/// <summary>
		/// Cached on first read from the class name, which matches the table name passed in
		/// initTableDef; renaming the class would make the two differ.
		/// </summary>
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(clinicalmetadata).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(new System.Action<IDataObjectMapper>(objectMapper => {
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._relevantdate, Columns.RELEVANTDATE);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			}));
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// The index clinicalmetadata2 covers itemnum and then relevantdate without IsUnique. The
		/// definition therefore allows two rows with the same item and date, for example item 12
		/// twice on one day.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// columns
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("itemnum", DataType.Int) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("relevantdate", DataType.DateTimeMin) { Property = "_relevantdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Int) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// indexes
			IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("clinicalmetadata2", new ColumnDefinition[] {columns[0], columns[1]}, DbSpace.Set1) };
			return new TableDefinition("clinicalmetadata", columns, indexes, DbSpace.Set1, typeof(clinicalmetadata),"dranerel");
		}
	}
}
