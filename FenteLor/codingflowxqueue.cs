/*
 * Maps a link row that places a coding queue into a coding flow at a sequence position, along with
 * a transit type. No column is primary or generated, so the caller supplies all four values. Each
 * setter hands its field to setFieldIfDifferent with the column's name. InitializeColumns binds
 * the private fields by reference in the same order as initTableDef's column array. Columns and
 * All are built against the static _tableDef, which initTableDef fills when the type is first
 * initialized.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Table record placing a coding queue as a step within a coding workflow, with seqnum giving
	/// its position.
	/// </summary>
	[Serializable]
	public sealed class codingflowxqueue : DataObject {
		/// <summary>
		/// Each column here is created against _tableDef, so the name strings must match those
		/// given in initTableDef.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn CODINGFLOWNUM = DatabaseColumn.Create<IntegerColumn>("codingflownum", _tableDef);
			public static readonly IntegerColumn CODINGQUEUENUM = DatabaseColumn.Create<IntegerColumn>("codingqueuenum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn TRANSITTYPE = DatabaseColumn.Create<IntegerColumn>("transittype", _tableDef);
			/// <summary>
			/// The order here follows the columns array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {CODINGFLOWNUM, CODINGQUEUENUM, SEQNUM, TRANSITTYPE});
		}

		/// <summary>
		/// These strings must stay equal to the literals the setters pass and to the names in
		/// initTableDef.
		/// </summary>
		public static class ColumnNames {
			public const string CODINGFLOWNUM = "codingflownum";
			public const string CODINGQUEUENUM = "codingqueuenum";
			public const string SEQNUM = "seqnum";
			public const string TRANSITTYPE = "transittype";
		}

		/// <summary>
		/// Empty because no column here is generated; flow, queue and sequence values come from the
		/// caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		private long _codingflownum;
		private long _codingqueuenum;
		private long _seqnum;
		private long _transittype;
		private static string _tableName;
		public codingflowxqueue() {
		}

		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public long codingflownum {
			get {
				return this._codingflownum;
			}
			set {
				// The setters pass literal names rather than ColumnNames constants, so a column
				// rename has to change both.
				this.setFieldIfDifferent(ref this._codingflownum, value, "codingflownum");
			}
		}

		public long codingqueuenum {
			get {
				return this._codingqueuenum;
			}
			set {
				this.setFieldIfDifferent(ref this._codingqueuenum, value, "codingqueuenum");
			}
		}

		public long seqnum {
			get {
				return this._seqnum;
			}
			// Nothing enforces uniqueness of seqnum within a flow; two steps may share a number.
			set {
				this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
			}
		}

		public long transittype {
			get {
				return this._transittype;
			}
			set {
				this.setFieldIfDifferent(ref this._transittype, value, "transittype");
			}
		}

		public static string TableName {
			get {
				if ((_tableName == null)) {
					// This gives "codingflowxqueue", which matches the table name in initTableDef
					// only while the class keeps this exact name.
					_tableName = typeof(codingflowxqueue).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(new System.Action<IDataObjectMapper>(objectMapper => {
				// Keep this order in step with the column array in initTableDef.
				objectMapper.MapColumn(ref this._codingflownum, Columns.CODINGFLOWNUM);
				objectMapper.MapColumn(ref this._codingqueuenum, Columns.CODINGQUEUENUM);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._transittype, Columns.TRANSITTYPE);
			}));
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// No column is primary and neither index is unique, so the same flow and queue pair can be
		/// stored twice. Index codingflowxqueue1 covers the queue column (columns[1]) and
		/// codingflowxqueue2 covers the flow column (columns[0]). Reordering the array would change
		/// which column each index covers.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// columns
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("codingflownum", DataType.Int) { Property = "_codingflownum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("codingqueuenum", DataType.Int) { Property = "_codingqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("seqnum", DataType.Int) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("transittype", DataType.Int) { Property = "_transittype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// indexes
			IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("codingflowxqueue1", new ColumnDefinition[] {columns[1]}, DbSpace.Set8), new IndexDefinition("codingflowxqueue2", new ColumnDefinition[] {columns[0]}, DbSpace.Set8) };
			// The table and both of its indexes are placed in DbSpace.Set8.
			return new TableDefinition("codingflowxqueue", columns, indexes, DbSpace.Set8, typeof(codingflowxqueue),"dranerel");
		}
	}
}
