namespace FenteLor 
{
    /// <summary>
    /// One row per security keyword assignment. The primary key is composite: keytypenum, usernum,
    /// keyvaluechar and seckeywordflag.
    /// </summary>
    [System.Serializable]
    public sealed class useraccountseckeys : Meldanix.Data.DataObject
    {

        /// <summary>
        /// Backing member for property keytypenum
        /// </summary>
        private long _keytypenum;

        /// <summary>
        /// Backing member for property usernum
        /// </summary>
        private long _usernum;

        /// <summary>
        /// Returns the shared static definition, like every other instance of this type.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		/// <summary>
		/// Value of the 'keytypenum' property.
		/// </summary>
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				base.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			}
		}

		/// <summary>
		/// Value of the 'usernum' property.
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				// This is part of the key, so changing it re-targets the object to another row.
				base.setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}

        /// <summary>
        /// Backing member for property keysetnum
        /// </summary>
        private long _keysetnum;

		/// <summary>
		/// Value of the 'keysetnum' property.
		/// </summary>
		public long keysetnum
		{
			get
			{
				return _keysetnum;
			}
			set
			{
				// Not part of the key. Two rows that differ only in keysetnum or keywordnum would
				// share the same key and collide.
				base.setFieldIfDifferent(ref _keysetnum, value, "keysetnum");
			}
		}

        /// <summary>
        /// Backing member for property keyvaluechar
        /// </summary>
        private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Value of the 'keyvaluechar' property.
		/// </summary>
		public string keyvaluechar
		{
			get
			{
				return _keyvaluechar;
			}
			set
			{
				// A key column limited to 250 characters. Values longer than that cannot be
				// stored.
				base.setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
			}
		}

        /// <summary>
        /// Backing member for property keywordnum
        /// </summary>
        private long _keywordnum;

		/// <summary>
		/// Value of the 'keywordnum' property.
		/// </summary>
		public long keywordnum
		{
			get
			{
				return _keywordnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _keywordnum, value, "keywordnum");
			}
		}

        /// <summary>
        /// Backing member for property seckeywordflag
        /// </summary>
        private long _seckeywordflag;

		/// <summary>
		/// Value of the 'seckeywordflag' property.
		/// </summary>
		public long seckeywordflag
		{
			get
			{
				return _seckeywordflag;
			}
			set
			{
				// Also a key column, so the same keyword value may appear once per flag value for
				// a given user and key type.
				base.setFieldIfDifferent(ref _seckeywordflag, value, "seckeywordflag");
			}
		}

        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        /// <summary>
        /// Lazily takes the class name, which must stay equal to the "useraccountseckeys" table
        /// name used in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(useraccountseckeys).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Contains all the columns for the 'useraccountseckeys' table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The name strings must match initTableDef and ColumnNames exactly, because Create
            /// resolves them against _tableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYWORDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keywordnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SECKEYWORDFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seckeywordflag", _tableDef);
            /// <summary>
            /// Lists all six columns in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { KEYTYPENUM, USERNUM, KEYSETNUM, KEYVALUECHAR, KEYWORDNUM, SECKEYWORDFLAG });
        }

        /// <summary>
        /// Contains the string names for all the columns for the 'useraccountseckeys' table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These duplicate the names in Columns and initTableDef and must change together with
            /// them.
            /// </summary>
            public const string KEYTYPENUM = "keytypenum";
            public const string USERNUM = "usernum";
            public const string KEYSETNUM = "keysetnum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYWORDNUM = "keywordnum";
            public const string SECKEYWORDFLAG = "seckeywordflag";
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Binds fields by reference in the same order as colDefs. Adding a column needs a line
            // here as well as a ColumnDefinition.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref _seckeywordflag, Columns.SECKEYWORDFLAG);
            });
        }

        /// <summary>
        /// Every MaxNumKey is 0, and all key parts are supplied by the caller, so no key value is
        /// generated.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Value indicates whether MaxNum key generation should be handled manually.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the Table Definition for the 'useraccountseckeys' Table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // IsPrimary is true on four columns, and together they form the key. The key's order
            // follows this array.
            Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[] {
            new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.INTEGER){ Property="_keytypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER){ Property="_usernum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.INTEGER){ Property="_keysetnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("keyvaluechar", Meldanix.Data.DataType.StringFixedLength, 250){ Property="_keyvaluechar", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("keywordnum", Meldanix.Data.DataType.INTEGER){ Property="_keywordnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("seckeywordflag", Meldanix.Data.DataType.INTEGER){ Property="_seckeywordflag", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }
            };
            // Indexes colDefs[1], which is usernum, so lookups of all assignments for one user
            // avoid scanning the full composite key. The index depends on usernum staying at
            // position 1.
            Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("useraccountseckeys1",
                        new Meldanix.Data.ColumnDefinition[] { colDefs[1] }, Meldanix.Data.DbSpace.DRANEREL)
            };

            // Table and index both go to the DRANEREL space with owner "dranerel", the same as
            // useraccountmail.
            return new Meldanix.Data.TableDefinition("useraccountseckeys", colDefs, indexDefs, Meldanix.Data.DbSpace.DRANEREL, typeof(useraccountseckeys), "dranerel");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.useraccountseckeys"/> class.
        /// </summary>
        public useraccountseckeys()
        {
        }
    }
}
