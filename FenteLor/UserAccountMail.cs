namespace FenteLor 
{
    /// <summary>
    /// Maps one row per user of the useraccountmail table, whose primary key is usernum alone. Each
    /// setter passes its column name, so that name must stay equal to the matching ColumnNames
    /// constant.
    /// </summary>
    [System.Serializable]
    public sealed class useraccountmail : Meldanix.Data.DataObject
    {

        /// <summary>
        /// Backing member for property usernum
        /// </summary>
        private long _usernum;

        /// <summary>
        /// Every instance returns the same static definition, built once when the type is first
        /// used.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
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
				// Being the sole primary key, changing this value makes the object refer to a
				// different row.
				base.setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}

        /// <summary>
        /// Backing member for property postoffice
        /// </summary>
        private string _postoffice = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Value of the 'postoffice' property.
		/// </summary>
		public string postoffice
		{
			get
			{
				return _postoffice;
			}
			set
			{
				base.setFieldIfDifferent(ref _postoffice, value, "postoffice");
			}
		}

        /// <summary>
        /// Backing member for property maillogin
        /// </summary>
        private string _maillogin = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Value of the 'maillogin' property.
		/// </summary>
		public string maillogin
		{
			get
			{
				return _maillogin;
			}
			set
			{
				base.setFieldIfDifferent(ref _maillogin, value, "maillogin");
			}
		}

        /// <summary>
        /// Backing member for property mailpassword
        /// </summary>
        private string _mailpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Value of the 'mailpassword' property.
		/// </summary>
		public string mailpassword
		{
			get
			{
				return _mailpassword;
			}
			set
			{
				// The column holds at most 255 characters, so the stored form of the password must
				// fit within that length.
				base.setFieldIfDifferent(ref _mailpassword, value, "mailpassword");
			}
		}

        /// <summary>
        /// Backing member for property mailaccount
        /// </summary>
        private string _mailaccount = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Value of the 'mailaccount' property.
		/// </summary>
		public string mailaccount
		{
			get
			{
				return _mailaccount;
			}
			set
			{
				base.setFieldIfDifferent(ref _mailaccount, value, "mailaccount");
			}
		}

        /// <summary>
        /// Backing member for property cryptotype
        /// </summary>
        private long _cryptotype;

		/// <summary>
		/// Value of the 'cryptotype' property.
		/// </summary>
		public long cryptotype
		{
			get
			{
				return _cryptotype;
			}
			set
			{
				// An integer column. Its value is read with initvectordata when the password is
				// handled.
				base.setFieldIfDifferent(ref _cryptotype, value, "cryptotype");
			}
		}

        /// <summary>
        /// Backing member for property initvectordata
        /// </summary>
        private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Value of the 'initvectordata' property.
		/// </summary>
		public string initvectordata
		{
			get
			{
				return _initvectordata;
			}
			set
			{
				// The column holds at most 255 characters, the same limit as mailpassword.
				base.setFieldIfDifferent(ref _initvectordata, value, "initvectordata");
			}
		}

        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        /// <summary>
        /// Lazily takes the class name, which equals the "useraccountmail" string passed to
        /// TableDefinition. Renaming the class would make the two disagree.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(useraccountmail).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Contains all the columns for the 'useraccountmail' table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each name must match both the ColumnDefinition name in initTableDef and the constant
            /// in ColumnNames. Create looks the column up in _tableDef by that string.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.CharColumn POSTOFFICE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("postoffice", _tableDef);
            public static readonly Meldanix.Data.CharColumn MAILLOGIN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("maillogin", _tableDef);
            public static readonly Meldanix.Data.CharColumn MAILPASSWORD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mailpassword", _tableDef);
            public static readonly Meldanix.Data.CharColumn MAILACCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mailaccount", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CRYPTOTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cryptotype", _tableDef);
            public static readonly Meldanix.Data.CharColumn INITVECTORDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("initvectordata", _tableDef);
            /// <summary>
            /// Lists all seven columns in definition order, for use when a query needs every
            /// column.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { USERNUM, POSTOFFICE, MAILLOGIN, MAILPASSWORD, MAILACCOUNT, CRYPTOTYPE, INITVECTORDATA });
        }

        /// <summary>
        /// Contains the string names for all the columns for the 'useraccountmail' table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time copies of the names used in Columns and initTableDef. Edit
            /// all three together.
            /// </summary>
            public const string USERNUM = "usernum";
            public const string POSTOFFICE = "postoffice";
            public const string MAILLOGIN = "maillogin";
            public const string MAILPASSWORD = "mailpassword";
            public const string MAILACCOUNT = "mailaccount";
            public const string CRYPTOTYPE = "cryptotype";
            public const string INITVECTORDATA = "initvectordata";
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The map action binds each backing field by reference, so the row is read into and
            // written from the fields directly rather than through the setters. This order follows
            // colDefs.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _postoffice, Columns.POSTOFFICE);
                objectMapper.MapColumn(ref _maillogin, Columns.MAILLOGIN);
                objectMapper.MapColumn(ref _mailpassword, Columns.MAILPASSWORD);
                objectMapper.MapColumn(ref _mailaccount, Columns.MAILACCOUNT);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
            });
        }

        /// <summary>
        /// No column here has a MaxNum key (every MaxNumKey is 0) and usernum is supplied by the
        /// caller, so there is nothing to generate.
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
        /// Creates the Table Definition for the 'useraccountmail' Table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Lengths are limits on VARCHAR columns. Each Property value must name the backing
            // field that MapColumn binds.
            Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[] {
            new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER){ Property="_usernum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("postoffice", Meldanix.Data.DataType.StringFixedLength, 100){ Property="_postoffice", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("maillogin", Meldanix.Data.DataType.StringFixedLength, 100){ Property="_maillogin", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("mailpassword", Meldanix.Data.DataType.StringFixedLength, 255){ Property="_mailpassword", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("mailaccount", Meldanix.Data.DataType.StringFixedLength, 250){ Property="_mailaccount", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("cryptotype", Meldanix.Data.DataType.INTEGER){ Property="_cryptotype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            new Meldanix.Data.ColumnDefinition("initvectordata", Meldanix.Data.DataType.StringFixedLength, 255){ Property="_initvectordata", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
            };
            // A single index on colDefs[0], which is usernum, the same column as the primary key.
            // Reordering colDefs silently moves the index to a different column.
            Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("useraccountmail1",
                        new Meldanix.Data.ColumnDefinition[] { colDefs[0] }, Meldanix.Data.DbSpace.DRANEREL)
            };

            // "dranerel" and DbSpace.DRANEREL place both the table and its index in the same space.
            return new Meldanix.Data.TableDefinition("useraccountmail", colDefs, indexDefs, Meldanix.Data.DbSpace.DRANEREL, typeof(useraccountmail), "dranerel");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.useraccountmail"/> class.
        /// </summary>
        public useraccountmail()
        {
        }
    }
}
