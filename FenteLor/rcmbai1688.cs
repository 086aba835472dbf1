/*
 * Maps one text continuation record to a database table row, using the same pattern as rcmbai16.
 * It has private backing fields, properties whose setters go through setFieldIfDifferent, a static
 * TableDefinition built when the type initializes, typed Columns built from ColumnNames, and a map
 * action that binds the fields to those columns. SetMaxnumKey assigns the primary key from the
 * legacy key generator only while it is zero.
 */
using Meldanix.Data;
using System;
using Meldanix.Data.Oracle;


namespace FenteLor {
    /// <summary>
    ///The class rcmbai1688 represents the Bank Administration Institute 1688 Record 
    ///("Continuation of Text" Record)
    ///</summary>
    
    [Serializable]
    public sealed class rcmbai1688 : DataObject {
        /// <summary>
        /// Primary key. It stays zero until SetMaxnumKey or a caller sets it.
        /// </summary>
        private long _rcmbai1688num;
        private long _rcmbai01num;
        /// <summary>
        /// Shares its column name with rcmbai16's primary key and is indexed by rcmbai16883, so
        /// rows can be found by that value.
        /// </summary>
        private long _rcmbai16num;
        private long _bairecordcode;
        private static string _tableName;
        /// <summary>
        /// Built in the static initializer, so it is already set when the Columns class reads
        /// rcmbai1688._tableDef.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// The six column objects follow the same order as the ColumnDefinition array in
        /// initTableDef.
        /// </summary>
        public static class Columns {
			public static readonly IntegerColumn RCMBAI1688NUM = DatabaseColumn.Create<IntegerColumn>(rcmbai1688.ColumnNames.RCMBAI1688NUM, rcmbai1688._tableDef);
			public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>(rcmbai1688.ColumnNames.RCMBAI01NUM, rcmbai1688._tableDef);
			public static readonly IntegerColumn RCMBAI16NUM = DatabaseColumn.Create<IntegerColumn>(rcmbai1688.ColumnNames.RCMBAI16NUM, rcmbai1688._tableDef);
			public static readonly IntegerColumn BAIRECORDCODE = DatabaseColumn.Create<IntegerColumn>(rcmbai1688.ColumnNames.BAIRECORDCODE, rcmbai1688._tableDef);
			public static readonly CharColumn BAITEXT = DatabaseColumn.Create<CharColumn>(rcmbai1688.ColumnNames.BAITEXT, rcmbai1688._tableDef);
			public static readonly CharColumn BAIRAWTXT = DatabaseColumn.Create<CharColumn>(rcmbai1688.ColumnNames.BAIRAWTXT, rcmbai1688._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				RCMBAI1688NUM,
				RCMBAI01NUM,
				RCMBAI16NUM,
				BAIRECORDCODE,
				BAITEXT,
				BAIRAWTXT
			);
		}

        public static class ColumnNames {
			public const string RCMBAI1688NUM = "rcmbai1688num";
			public const string RCMBAI01NUM = "rcmbai01num";
			public const string RCMBAI16NUM = "rcmbai16num";
			public const string BAIRECORDCODE = "bairecordcode";
			public const string BAITEXT = "baitext";
			public const string BAIRAWTXT = "bairawtxt";
		}

        public long rcmbai1688num {
			get {
				return _rcmbai1688num;
			}
			set {
                setFieldIfDifferent(ref _rcmbai1688num, value, "rcmbai1688num");
			}
		}

		public long rcmbai01num {
			get {
				return _rcmbai01num;
			}
			set {
                setFieldIfDifferent(ref _rcmbai01num, value, "rcmbai01num");
			}
		}

		public long rcmbai16num {
			get {
				return _rcmbai16num;
			}
			set {
                setFieldIfDifferent(ref _rcmbai16num, value, "rcmbai16num");
			}
		}

		public long bairecordcode {
			get {
				return _bairecordcode;
			}
			set {
                setFieldIfDifferent(ref _bairecordcode, value, "bairecordcode");
			}
		}

		/// <summary>
		/// Both text fields start at the shared default string and map to Char columns 255 wide.
		/// </summary>
		private string _baitext = Common.Default.ONBASE_DEFAULT_STRING;
		public string baitext {
			get {
				return _baitext;
			}
			set {
                setFieldIfDifferent(ref _baitext, value, "baitext");
			}
		}

        private string _bairawtxt = Common.Default.ONBASE_DEFAULT_STRING;
		public string bairawtxt {
			get {
				return _bairawtxt;
			}
			set {
                setFieldIfDifferent(ref _bairawtxt, value, "bairawtxt");
			}
		}

        public rcmbai1688() {
            // no initialization needed.
        }

        /// <summary>
        /// Caches typeof(rcmbai1688).Name, "rcmbai1688", on first read. That matches the literal
        /// passed to TableDefinition.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(rcmbai1688).Name;
                }
                
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the six backing fields by reference, not through their setters. Keep this list in
        /// step with initTableDef and Columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _rcmbai1688num, Columns.RCMBAI1688NUM);
				objectMapper.MapColumn(ref _rcmbai01num, Columns.RCMBAI01NUM);
				objectMapper.MapColumn(ref _rcmbai16num, Columns.RCMBAI16NUM);
				objectMapper.MapColumn(ref _bairecordcode, Columns.BAIRECORDCODE);
				objectMapper.MapColumn(ref _baitext, Columns.BAITEXT);
				objectMapper.MapColumn(ref _bairawtxt, Columns.BAIRAWTXT);
			});
        }


        /// <summary>
        /// The indexes pick columns by position: columns[0] is the primary key (unique), columns[1]
        /// is rcmbai01num and columns[2] is rcmbai16num. The two text columns have no index.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("rcmbai1688num", DataType.Integer) { Property = "_rcmbai1688num", IsPrimary = true, IsIdentity = false, MaxNumKey = 1073 },
				new ColumnDefinition("rcmbai01num", DataType.Integer) { Property = "_rcmbai01num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rcmbai16num", DataType.Integer) { Property = "_rcmbai16num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("bairecordcode", DataType.Integer) { Property = "_bairecordcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("baitext", DataType.Char, 255) { Property = "_baitext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("bairawtxt", DataType.Char, 255) { Property = "_bairawtxt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			
			IndexDefinition[] indices = new IndexDefinition[] {
				new IndexDefinition("rcmbai16881", new ColumnDefinition[] { columns[0] }, DbSpace.DEFAULT_DATA_SPACE) { IsUnique = true },
				new IndexDefinition("rcmbai16882", new ColumnDefinition[] { columns[1] }, DbSpace.DEFAULT_DATA_SPACE),
				new IndexDefinition("rcmbai16883", new ColumnDefinition[] { columns[2] }, DbSpace.DEFAULT_DATA_SPACE)
			};

            return new TableDefinition("rcmbai1688", columns, indices, DbSpace.DEFAULT_DATA_SPACE, typeof(rcmbai1688), "dranerel");
        }

		/// <summary>
		/// Uses the same zero check as rcmbai16 but draws from a separate legacy key,
		/// LegacyKeys.BankAdministrationInstitute1688Num. A key that is already nonzero is kept.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (rcmbai1688num == 0) {
				rcmbai1688num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankAdministrationInstitute1688Num);
            }
		}

		/// <summary>
		/// Always reports false to the base class for this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
    }
}
