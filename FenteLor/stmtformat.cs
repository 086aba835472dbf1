/*
 * Maps rows of the stmtformat table onto a DataObject with five columns: an integer key, a name,
 * two path strings and an integer flags value. A shared static TableDefinition fixes the column
 * types and widths and an index on the key; InitializeColumns binds each backing field to its
 * Columns object, and setters pass the column name to setFieldIfDifferent. SetMaxnumKey assigns a
 * legacy key only while the key is still zero.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;


	/// <summary>
	/// 	
	/// 	 This table describes the ways in which statements are to be offered to an
	/// 	 institution -- as images in ONBASE, as text and compressed image files on a
	/// 	 network drive, etc. Also, the table prescribes what name will be used when
	/// 	 using these options -- the _IMAGEID field if off to create the document in
	/// 	 /ONBASE images, etc.
	/// 	
	/// </summary>
	[Serializable]
	public sealed class stmtformat : DataObject {
		/// <summary>
		/// Primary key; zero means unassigned, the value SetMaxnumKey checks for.
		/// </summary>
		private long _stmtformatnum;
		/// <summary>
		/// String fields start at the shared default constant, so an unset object holds that value
		/// rather than null.
		/// </summary>
		private string _stmtformatname	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// uncpath and uncbackpath are each backed by a 255-character column.
		/// </summary>
		private string _uncpath			= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _uncbackpath		= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// Cache for TableName, filled on first read.
		/// </summary>
		private static string _tableName;


		#region "Class Interface"
		/// <summary>
		/// Returns the one static definition that all instances share.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long stmtformatnum {
			get { return _stmtformatnum; }
			set { setFieldIfDifferent(ref _stmtformatnum, value, "stmtformatnum"); }
		}
		public string stmtformatname {
			get { return _stmtformatname; }
			set { setFieldIfDifferent(ref _stmtformatname, value, "stmtformatname"); }
		}
		public string uncpath {
			get { return _uncpath; }
			set { setFieldIfDifferent(ref _uncpath, value, "uncpath"); }
		}
		public string uncbackpath {
			get { return _uncbackpath; }
			set { setFieldIfDifferent(ref _uncbackpath, value, "uncbackpath"); }
		}
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Returns the class name, spelled the same as the table name given to TableDefinition, and
		/// caches it.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName==null) {
					_tableName = typeof(stmtformat).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// One MapColumn call per column, in the same order as the definition array.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _stmtformatnum, Columns.STMTFORMATNUM);
				objectMapper.MapColumn(ref _stmtformatname, Columns.STMTFORMATNAME);
				objectMapper.MapColumn(ref _uncpath, Columns.UNCPATH);
				objectMapper.MapColumn(ref _uncbackpath, Columns.UNCBACKPATH);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

        /// <summary>
        /// A new object with stmtformatnum 0 receives the next StmtFormat legacy key for the data
        /// source; one already holding 12 keeps 12.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (stmtformatnum == 0)
            {
                stmtformatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StmtFormat);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;
		#endregion

		#region "Table Definition"
		/// <summary>
		/// Built during static initialization; reads from the Columns class force this initializer
		/// to run before the column objects are created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal  static TableDefinition initTableDef() {
			// Five entries, one per column; the count must track the list below.
			var c = new ColumnDefinition[5];

			//_stmtformatnum
			c[0] = new ColumnDefinition("stmtformatnum", DataType.INT);
			c[0].Property = "_stmtformatnum";
			c[0].IsPrimary = true;
			c[0].IsIdentity = false;
			// Only the key column carries a nonzero MaxNumKey.
			c[0].MaxNumKey = 108;

			//_stmtformatname
			c[1] = new ColumnDefinition("stmtformatname", DataType.CHAR, 60);
			c[1].Property = "_stmtformatname";
			c[1].IsPrimary = false;
			c[1].IsIdentity = false;
			c[1].MaxNumKey = 0;

			//_uncpath
			c[2] = new ColumnDefinition("uncpath", DataType.CHAR, 255);
			c[2].Property = "_uncpath";
			c[2].IsPrimary = false;
			c[2].IsIdentity = false;
			c[2].MaxNumKey = 0;

			//_uncbackpath
			c[3] = new ColumnDefinition("uncbackpath", DataType.CHAR, 255);
			c[3].Property = "_uncbackpath";
			c[3].IsPrimary = false;
			c[3].IsIdentity = false;
			c[3].MaxNumKey = 0;

			//_flags
			c[4] = new ColumnDefinition("flags", DataType.INT);
			c[4].Property = "_flags";
			c[4].IsPrimary = false;
			c[4].IsIdentity = false;
			c[4].MaxNumKey = 0;

			var i = new IndexDefinition[1];
			// The only index is on the primary key alone, in the same SA8 space as the table.
			i[0] = new IndexDefinition("stmtformat1", new ColumnDefinition[] { c[0]}, DbSpace.SA8);

			return new TableDefinition("stmtformat", c, i, DbSpace.SA8, typeof(stmtformat), "dranerel");
		}

		public static class Columns {
			/// <summary>
			/// Each column object is found by name in _tableDef, so these strings must match
			/// initTableDef.
			/// </summary>
			public static readonly IntegerColumn STMTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("stmtformatnum", _tableDef);
			public static readonly CharColumn STMTFORMATNAME = DatabaseColumn.Create<CharColumn>("stmtformatname", _tableDef);
			public static readonly CharColumn UNCPATH = DatabaseColumn.Create<CharColumn>("uncpath", _tableDef);
			public static readonly CharColumn UNCBACKPATH = DatabaseColumn.Create<CharColumn>("uncbackpath", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STMTFORMATNUM, STMTFORMATNAME, UNCPATH, UNCBACKPATH, FLAGS});
		}

		public static class ColumnNames {
			public const string STMTFORMATNUM = "stmtformatnum";
			public const string STMTFORMATNAME = "stmtformatname";
			public const string UNCPATH = "uncpath";
			public const string UNCBACKPATH = "uncbackpath";
			public const string FLAGS = "flags";
		}
		#endregion
	}
}
