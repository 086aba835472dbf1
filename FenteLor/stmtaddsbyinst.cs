/*
 * Maps rows of the stmtaddsbyinst table onto a DataObject whose seven integer columns are each
 * held in a long backing field. One static TableDefinition describes the columns and their index,
 * InitializeColumns binds each field by reference to its column object, and every setter routes
 * through setFieldIfDifferent with the column's name. SetMaxnumKey fills the primary key from the
 * legacy key generator only while it is still zero. Fields, column definitions, map calls, Columns
 * entries and ColumnNames constants all list the same seven names in the same order, so a change
 * to one list has to be made in all of them.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;


	/// <summary>
	/// 	
	/// 	 For each institution, this table stores the statement-add records
	/// 	 that represent custom addresses -- the default statement add exists
	/// 	 in the STATEMENTS table, but if the statements for a particular
	/// 	 institution need to go to a different address, then the records that
	/// 	 represent the custom address required for that institution exist here.
	/// 	
	/// </summary>
	[Serializable]
	public sealed class stmtaddsbyinst : DataObject {
		/// <summary>
		/// Primary key; zero means no key has been assigned yet, which is the exact condition
		/// SetMaxnumKey tests before generating one.
		/// </summary>
		private long _statementaddnum;
		private long _statementnum;
		private long _institution;
		private long _stmtaddtype;
		private long _seqnum;
		private long _itemnum;
		private long _flags;
		/// <summary>
		/// Cache for TableName, filled on the first read and reused afterwards.
		/// </summary>
		private static string _tableName;


		#region "Class Interface"
		/// <summary>
		/// Every instance returns the single static definition built by initTableDef, so the column
		/// metadata is shared rather than rebuilt per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long statementaddnum {
			get { return _statementaddnum; }
			// The setter passes the backing field by reference along with the column name, which
			// must stay identical to the name used in initTableDef and ColumnNames.
			set { setFieldIfDifferent(ref _statementaddnum, value, "statementaddnum"); }
		}
		public long statementnum {
			get { return _statementnum; }
			set { setFieldIfDifferent(ref _statementnum, value, "statementnum"); }
		}
		public long institution {
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, "institution"); }
		}
		public long stmtaddtype {
			get { return _stmtaddtype; }
			set { setFieldIfDifferent(ref _stmtaddtype, value, "stmtaddtype"); }
		}
		public long seqnum {
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		public long itemnum {
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Returns the class name, which is spelled the same as the table name given to
		/// TableDefinition below; it is computed once and then served from the cache.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName==null) {
					_tableName = typeof(stmtaddsbyinst).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// One MapColumn call per column, each tying a backing field by reference to its
			// Columns object; a new column needs a field, a ColumnDefinition, a Columns entry and
			// a line here.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _statementaddnum, Columns.STATEMENTADDNUM);
				objectMapper.MapColumn(ref _statementnum, Columns.STATEMENTNUM);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _stmtaddtype, Columns.STMTADDTYPE);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

        /// <summary>
        /// Assigns a key only to a row that has none: with statementaddnum 0 a key is drawn from
        /// the StatementAdd legacy sequence of the given data source, while a row already holding
        /// 25 keeps 25.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (statementaddnum == 0)
            {
                statementaddnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StatementAdd);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;
		#endregion

		#region "Table Definition"
		/// <summary>
		/// Built once during static initialization; Columns reads this field, and that access runs
		/// this class's static initializer first, so the definition exists before any column object
		/// is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal  static TableDefinition initTableDef() {
			// The array length must equal the number of columns filled in below, and the index
			// definition refers back to entries by position.
			var c = new ColumnDefinition[7];

			//_statementaddnum
			c[0] = new ColumnDefinition("statementaddnum", DataType.INT);
			// Property names the backing field as text, so renaming the field means changing this
			// string as well.
			c[0].Property = "_statementaddnum";
			c[0].IsPrimary = true;
			c[0].IsIdentity = false;
			// Only the primary key column carries a nonzero MaxNumKey; every other column sets it
			// to 0.
			c[0].MaxNumKey = 147;

			//_statementnum
			c[1] = new ColumnDefinition("statementnum", DataType.INT);
			c[1].Property = "_statementnum";
			c[1].IsPrimary = false;
			c[1].IsIdentity = false;
			c[1].MaxNumKey = 0;

			//_institution
			c[2] = new ColumnDefinition("institution", DataType.INT);
			c[2].Property = "_institution";
			c[2].IsPrimary = false;
			c[2].IsIdentity = false;
			c[2].MaxNumKey = 0;

			//_stmtaddtype
			c[3] = new ColumnDefinition("stmtaddtype", DataType.INT);
			c[3].Property = "_stmtaddtype";
			c[3].IsPrimary = false;
			c[3].IsIdentity = false;
			c[3].MaxNumKey = 0;

			//_seqnum
			c[4] = new ColumnDefinition("seqnum", DataType.INT);
			c[4].Property = "_seqnum";
			c[4].IsPrimary = false;
			c[4].IsIdentity = false;
			c[4].MaxNumKey = 0;

			//_itemnum
			c[5] = new ColumnDefinition("itemnum", DataType.INT);
			c[5].Property = "_itemnum";
			c[5].IsPrimary = false;
			c[5].IsIdentity = false;
			c[5].MaxNumKey = 0;

			//_flags
			c[6] = new ColumnDefinition("flags", DataType.INT);
			c[6].Property = "_flags";
			c[6].IsPrimary = false;
			c[6].IsIdentity = false;
			c[6].MaxNumKey = 0;

			var i = new IndexDefinition[1];
			// Two-column index on statementnum followed by institution, in that order, placed in
			// the same space as the table.
			i[0] = new IndexDefinition("stmtaddsbyinst1", new ColumnDefinition[] { c[1], c[2]}, DbSpace.SA8);

			return new TableDefinition("stmtaddsbyinst", c, i, DbSpace.SA8, typeof(stmtaddsbyinst), "dranerel");
		}

		public static class Columns {
			/// <summary>
			/// Each column object is found by name in _tableDef, so these strings must match the
			/// names given in initTableDef.
			/// </summary>
			public static readonly IntegerColumn STATEMENTADDNUM = DatabaseColumn.Create<IntegerColumn>("statementaddnum", _tableDef);
			public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly IntegerColumn STMTADDTYPE = DatabaseColumn.Create<IntegerColumn>("stmtaddtype", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All gathers the seven column objects in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STATEMENTADDNUM, STATEMENTNUM, INSTITUTION, STMTADDTYPE, SEQNUM, ITEMNUM, FLAGS});
		}

		public static class ColumnNames {
			/// <summary>
			/// The same names as compile-time constants, usable where a Columns object cannot be
			/// used.
			/// </summary>
			public const string STATEMENTADDNUM = "statementaddnum";
			public const string STATEMENTNUM = "statementnum";
			public const string INSTITUTION = "institution";
			public const string STMTADDTYPE = "stmtaddtype";
			public const string SEQNUM = "seqnum";
			public const string ITEMNUM = "itemnum";
			public const string FLAGS = "flags";
		}
		#endregion
	}
}
