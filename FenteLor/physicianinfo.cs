namespace FenteLor {
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Implementation of database table physicianinfo
	/// </summary>
	[Serializable]
	public sealed class physicianinfo : DataObject {
		public physicianinfo() {
		}

		private string _fullphysname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _physnumber = Common.Default.ONBASE_DEFAULT_STRING;
		private string _upinn = Common.Default.ONBASE_DEFAULT_STRING;
		private string _statelicnumber = Common.Default.ONBASE_DEFAULT_STRING;
		private string _address1 = Common.Default.ONBASE_DEFAULT_STRING;
		private string _address2 = Common.Default.ONBASE_DEFAULT_STRING;
		private string _email = Common.Default.ONBASE_DEFAULT_STRING;
		private string _faxnum = Common.Default.ONBASE_DEFAULT_STRING;
		private string _signphysname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _physspecialty = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _lastpolltime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _mtprovmnemonic = Common.Default.ONBASE_DEFAULT_STRING;
		private string _lastname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _firstname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _middlename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _nameprefix = Common.Default.ONBASE_DEFAULT_STRING;
		private string _namesuffix = Common.Default.ONBASE_DEFAULT_STRING;
		private string _physdegree = Common.Default.ONBASE_DEFAULT_STRING;
		private string _city = Common.Default.ONBASE_DEFAULT_STRING;
		private string _state = Common.Default.ONBASE_DEFAULT_STRING;
		private string _zipcode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _phonenumber = Common.Default.ONBASE_DEFAULT_STRING;
		private string _pagernumber = Common.Default.ONBASE_DEFAULT_STRING;
		private string _organization = Common.Default.ONBASE_DEFAULT_STRING;
		private string _country = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Column Names for physicianinfo
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Column usernum
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", (_tableDef));

			/// <summary>
			/// Column fullphysname
			/// </summary>
			public static readonly CharColumn FULLPHYSNAME = DatabaseColumn.Create<CharColumn>("fullphysname", _tableDef);

			/// <summary>
			/// Column physnumber
			/// </summary>
			public static readonly CharColumn PHYSNUMBER = DatabaseColumn.Create<CharColumn>("physnumber", _tableDef);

			/// <summary>
			/// Column upinn
			/// </summary>
			public static readonly CharColumn UPINN = DatabaseColumn.Create<CharColumn>("upinn", _tableDef);

			/// <summary>
			/// Column statelicnumber
			/// </summary>
			public static readonly CharColumn STATELICNUMBER = DatabaseColumn.Create<CharColumn>("statelicnumber", _tableDef);

			/// <summary>
			/// Column address1
			/// </summary>
			public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);

			/// <summary>
			/// Column address2
			/// </summary>
			public static readonly CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>("address2", _tableDef);

			/// <summary>
			/// Column email
			/// </summary>
			public static readonly CharColumn EMAIL = DatabaseColumn.Create<CharColumn>("email", _tableDef);

			/// <summary>
			/// Column faxnum
			/// </summary>
			public static readonly CharColumn FAXNUM = DatabaseColumn.Create<CharColumn>("faxnum", _tableDef);

			/// <summary>
			/// Column signphysname
			/// </summary>
			public static readonly CharColumn SIGNPHYSNAME = DatabaseColumn.Create<CharColumn>("signphysname", _tableDef);

			/// <summary>
			/// Column flags
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", (_tableDef));

			/// <summary>
			/// Column defdisplaysec
			/// </summary>
			public static readonly IntegerColumn DEFDISPLAYSEC = DatabaseColumn.Create<IntegerColumn>("defdisplaysec", (_tableDef));

			/// <summary>
			/// Column physspecialty
			/// </summary>
			public static readonly CharColumn PHYSSPECIALTY = DatabaseColumn.Create<CharColumn>("physspecialty", _tableDef);

			/// <summary>
			/// Column onhold
			/// </summary>
			public static readonly IntegerColumn ONHOLD = DatabaseColumn.Create<IntegerColumn>("onhold", (_tableDef));

			/// <summary>
			/// Column lastpolltime
			/// </summary>
			public static readonly DateTimeColumn LASTPOLLTIME = DatabaseColumn.Create<DateTimeColumn>("lastpolltime", _tableDef);

			/// <summary>
			/// Column mtprovmnemonic
			/// </summary>
			public static readonly CharColumn MTPROVMNEMONIC = DatabaseColumn.Create<CharColumn>("mtprovmnemonic", _tableDef);

			/// <summary>
			/// Column provspecialtynum
			/// </summary>
			public static readonly IntegerColumn PROVSPECIALTYNUM = DatabaseColumn.Create<IntegerColumn>("provspecialtynum", (_tableDef));

			/// <summary>
			/// Column lastname
			/// </summary>
			public static readonly CharColumn LASTNAME = DatabaseColumn.Create<CharColumn>("lastname", _tableDef);

			/// <summary>
			/// Column firstname
			/// </summary>
			public static readonly CharColumn FIRSTNAME = DatabaseColumn.Create<CharColumn>("firstname", _tableDef);

			/// <summary>
			/// Column middlename
			/// </summary>
			public static readonly CharColumn MIDDLENAME = DatabaseColumn.Create<CharColumn>("middlename", _tableDef);

			/// <summary>
			/// Column nameprefix
			/// </summary>
			public static readonly CharColumn NAMEPREFIX = DatabaseColumn.Create<CharColumn>("nameprefix", _tableDef);

			/// <summary>
			/// Column namesuffix
			/// </summary>
			public static readonly CharColumn NAMESUFFIX = DatabaseColumn.Create<CharColumn>("namesuffix", _tableDef);

			/// <summary>
			/// Column physdegree
			/// </summary>
			public static readonly CharColumn PHYSDEGREE = DatabaseColumn.Create<CharColumn>("physdegree", _tableDef);

			/// <summary>
			/// Column city
			/// </summary>
			public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>("city", _tableDef);

			/// <summary>
			/// Column state
			/// </summary>
			public static readonly CharColumn STATE = DatabaseColumn.Create<CharColumn>("state", _tableDef);

			/// <summary>
			/// Column zipcode
			/// </summary>
			public static readonly CharColumn ZIPCODE = DatabaseColumn.Create<CharColumn>("zipcode", _tableDef);

			/// <summary>
			/// Column phonenumber
			/// </summary>
			public static readonly CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>("phonenumber", _tableDef);

			/// <summary>
			/// Column pagernumber
			/// </summary>
			public static readonly CharColumn PAGERNUMBER = DatabaseColumn.Create<CharColumn>("pagernumber", _tableDef);

			/// <summary>
			/// Column organization
			/// </summary>
			public static readonly CharColumn ORGANIZATION = DatabaseColumn.Create<CharColumn>("organization", _tableDef);

			/// <summary>
			/// Column country
			/// </summary>
			public static readonly CharColumn COUNTRY = DatabaseColumn.Create<CharColumn>("country", _tableDef);

			/// <summary>
			/// Holder for all of the physicianinfo columns
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				USERNUM,
				FULLPHYSNAME,
				PHYSNUMBER,
				UPINN,
				STATELICNUMBER,
				ADDRESS1,
				ADDRESS2,
				EMAIL,
				FAXNUM,
				SIGNPHYSNAME,
				FLAGS,
				DEFDISPLAYSEC,
				PHYSSPECIALTY,
				ONHOLD,
				LASTPOLLTIME,
				MTPROVMNEMONIC,
				PROVSPECIALTYNUM,
				LASTNAME,
				FIRSTNAME,
				MIDDLENAME,
				NAMEPREFIX,
				NAMESUFFIX,
				PHYSDEGREE,
				CITY,
				STATE,
				ZIPCODE,
				PHONENUMBER,
				PAGERNUMBER,
				ORGANIZATION,
				COUNTRY});
        }

        /// <summary>
        /// Column names for physicianinfo
        /// </summary>
        public static class ColumnNames {
			/// <summary>
			/// The usernum column
			/// </summary>
			public const string USERNUM = "usernum";
			/// <summary>
			/// The fullphysname column
			/// </summary>
			public const string FULLPHYSNAME = "fullphysname";
			/// <summary>
			/// The physnumber column
			/// </summary>
			public const string PHYSNUMBER = "physnumber";
			/// <summary>
			/// The upinn column
			/// </summary>
			public const string UPINN = "upinn";
			/// <summary>
			/// The statelicnumber column
			/// </summary>
			public const string STATELICNUMBER = "statelicnumber";
			/// <summary>
			/// The address1 column
			/// </summary>
			public const string ADDRESS1 = "address1";
			/// <summary>
			/// The address2 column
			/// </summary>
			public const string ADDRESS2 = "address2";
			/// <summary>
			/// The email column
			/// </summary>
			public const string EMAIL = "email";
			/// <summary>
			/// The faxnum column
			/// </summary>
			public const string FAXNUM = "faxnum";
			/// <summary>
			/// The signphysname column
			/// </summary>
			public const string SIGNPHYSNAME = "signphysname";
			/// <summary>
			/// The flags column
			/// </summary>
			public const string FLAGS = "flags";
			/// <summary>
			/// The defdisplaysec column
			/// </summary>
			public const string DEFDISPLAYSEC = "defdisplaysec";
			/// <summary>
			/// The physspecialty column
			/// </summary>
			public const string PHYSSPECIALTY = "physspecialty";
			/// <summary>
			/// The onhold column
			/// </summary>
			public const string ONHOLD = "onhold";
			/// <summary>
			/// The lastpolltime column
			/// </summary>
			public const string LASTPOLLTIME = "lastpolltime";
			/// <summary>
			/// The mtprovmnemonic column
			/// </summary>
			public const string MTPROVMNEMONIC = "mtprovmnemonic";
			/// <summary>
			/// The provspecialtynum column
			/// </summary>
			public const string PROVSPECIALTYNUM = "provspecialtynum";
			/// <summary>
			/// The lastname column
			/// </summary>
			public const string LASTNAME = "lastname";
			/// <summary>
			/// The firstname column
			/// </summary>
			public const string FIRSTNAME = "firstname";
			/// <summary>
			/// The middlename column
			/// </summary>
			public const string MIDDLENAME = "middlename";
			/// <summary>
			/// The nameprefix column
			/// </summary>
			public const string NAMEPREFIX = "nameprefix";
			/// <summary>
			/// The namesuffix column
			/// </summary>
			public const string NAMESUFFIX = "namesuffix";
			/// <summary>
			/// The physdegree column
			/// </summary>
			public const string PHYSDEGREE = "physdegree";
			/// <summary>
			/// The city column
			/// </summary>
			public const string CITY = "city";
			/// <summary>
			/// The state column
			/// </summary>
			public const string STATE = "state";
			/// <summary>
			/// The zipcode column
			/// </summary>
			public const string ZIPCODE = "zipcode";
			/// <summary>
			/// The phonenumber column
			/// </summary>
			public const string PHONENUMBER = "phonenumber";
			/// <summary>
			/// The pagernumber column
			/// </summary>
			public const string PAGERNUMBER = "pagernumber";
			/// <summary>
			/// The organization column
			/// </summary>
			public const string ORGANIZATION = "organization";
			/// <summary>
			/// The country column
			/// </summary>
			public const string COUNTRY = "country";
		}

		// Fields
		private long _usernum;
		private long _flags;
		private long _defdisplaysec;
		private long _onhold;
		private long _provspecialtynum;
		private static string _tableName;

		/// <summary>
		/// Static to save the table definition for this table
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#region Properties
		/// <summary>
		/// Get and set the table column usernum 
		/// </summary>
		public long usernum {
			get {
				return _usernum;
			}
			set {
				setFieldIfDifferent<long>(ref _usernum, value, "usernum");
			}
		}
		/// <summary>
		/// Get and set the table column fullphysname 
		/// </summary>
		public string fullphysname {
			get {
				return _fullphysname;
			}
			set {
				setFieldIfDifferent<string>(ref _fullphysname, value, "fullphysname");
			}
		}
		/// <summary>
		/// Get and set the table column physnumber 
		/// </summary>
		public string physnumber {
			get {
				return _physnumber;
			}
			set {
				setFieldIfDifferent<string>(ref _physnumber, value, "physnumber");
			}
		}
		/// <summary>
		/// Get and set the table column upinn 
		/// </summary>
		public string upinn {
			get {
				return _upinn;
			}
			set {
				setFieldIfDifferent<string>(ref _upinn, value, "upinn");
			}
		}
		/// <summary>
		/// Get and set the table column statelicnumber 
		/// </summary>
		public string statelicnumber {
			get {
				return _statelicnumber;
			}
			set {
				setFieldIfDifferent<string>(ref _statelicnumber, value, "statelicnumber");
			}
		}
		/// <summary>
		/// Get and set the table column address1 
		/// </summary>
		public string address1 {
			get {
				return _address1;
			}
			set {
				setFieldIfDifferent<string>(ref _address1, value, "address1");
			}
		}
		/// <summary>
		/// Get and set the table column address2 
		/// </summary>
		public string address2 {
			get {
				return _address2;
			}
			set {
				setFieldIfDifferent<string>(ref _address2, value, "address2");
			}
		}
		/// <summary>
		/// Get and set the table column email 
		/// </summary>
		public string email {
			get {
				return _email;
			}
			set {
				setFieldIfDifferent<string>(ref _email, value, "email");
			}
		}
		/// <summary>
		/// Get and set the table column faxnum 
		/// </summary>
		public string faxnum {
			get {
				return _faxnum;
			}
			set {
				setFieldIfDifferent<string>(ref _faxnum, value, "faxnum");
			}
		}
		/// <summary>
		/// Get and set the table column signphysname 
		/// </summary>
		public string signphysname {
			get {
				return _signphysname;
			}
			set {
				setFieldIfDifferent<string>(ref _signphysname, value, "signphysname");
			}
		}
		/// <summary>
		/// Get and set the table column flags 
		/// </summary>
		public long flags {
			get {
				return _flags;
			}
			set {
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// Get and set the table column defdisplaysec 
		/// </summary>
		public long defdisplaysec {
			get {
				return _defdisplaysec;
			}
			set {
				setFieldIfDifferent<long>(ref _defdisplaysec, value, "defdisplaysec");
			}
		}
		/// <summary>
		/// Get and set the table column physspecialty 
		/// </summary>
		public string physspecialty {
			get {
				return _physspecialty;
			}
			set {
				setFieldIfDifferent<string>(ref _physspecialty, value, "physspecialty");
			}
		}
		/// <summary>
		/// Get and set the table column onhold 
		/// </summary>
		public long onhold {
			get {
				return _onhold;
			}
			set {
				setFieldIfDifferent<long>(ref _onhold, value, "onhold");
			}
		}
		/// <summary>
		/// Get and set the table column lastpolltime 
		/// </summary>
		public DateTime lastpolltime {
			get {
				return _lastpolltime;
			}
			set {
				setFieldIfDifferent<DateTime>(ref _lastpolltime, value, "lastpolltime");
			}
		}
		/// <summary>
		/// Get and set the table column mtprovmnemonic 
		/// </summary>
		public string mtprovmnemonic {
			get {
				return _mtprovmnemonic;
			}
			set {
				setFieldIfDifferent<string>(ref _mtprovmnemonic, value, "mtprovmnemonic");
			}
		}
		/// <summary>
		/// Get and set the table column provspecialtynum 
		/// </summary>
		public long provspecialtynum {
			get {
				return _provspecialtynum;
			}
			set {
				setFieldIfDifferent<long>(ref _provspecialtynum, value, "provspecialtynum");
			}
		}
		/// <summary>
		/// Get and set the table column lastname 
		/// </summary>
		public string lastname {
			get {
				return _lastname;
			}
			set {
				setFieldIfDifferent<string>(ref _lastname, value, "lastname");
			}
		}
		/// <summary>
		/// Get and set the table column firstname 
		/// </summary>
		public string firstname {
			get {
				return _firstname;
			}
			set {
				setFieldIfDifferent<string>(ref _firstname, value, "firstname");
			}
		}
		/// <summary>
		/// Get and set the table column middlename 
		/// </summary>
		public string middlename {
			get {
				return _middlename;
			}
			set {
				setFieldIfDifferent<string>(ref _middlename, value, "middlename");
			}
		}
		/// <summary>
		/// Get and set the table column nameprefix 
		/// </summary>
		public string nameprefix {
			get {
				return _nameprefix;
			}
			set {
				setFieldIfDifferent<string>(ref _nameprefix, value, "nameprefix");
			}
		}
		/// <summary>
		/// Get and set the table column namesuffix 
		/// </summary>
		public string namesuffix {
			get {
				return _namesuffix;
			}
			set {
				setFieldIfDifferent<string>(ref _namesuffix, value, "namesuffix");
			}
		}
		/// <summary>
		/// Get and set the table column physdegree 
		/// </summary>
		public string physdegree {
			get {
				return _physdegree;
			}
			set {
				setFieldIfDifferent<string>(ref _physdegree, value, "physdegree");
			}
		}
		/// <summary>
		/// Get and set the table column city 
		/// </summary>
		public string city {
			get {
				return _city;
			}
			set {
				setFieldIfDifferent<string>(ref _city, value, "city");
			}
		}
		/// <summary>
		/// Get and set the table column state 
		/// </summary>
		public string state {
			get {
				return _state;
			}
			set {
				setFieldIfDifferent<string>(ref _state, value, "state");
			}
		}
		/// <summary>
		/// Get and set the table column zipcode 
		/// </summary>
		public string zipcode {
			get {
				return _zipcode;
			}
			set {
				setFieldIfDifferent<string>(ref _zipcode, value, "zipcode");
			}
		}
		/// <summary>
		/// Get and set the table column phonenumber 
		/// </summary>
		public string phonenumber {
			get {
				return _phonenumber;
			}
			set {
				setFieldIfDifferent<string>(ref _phonenumber, value, "phonenumber");
			}
		}
		/// <summary>
		/// Get and set the table column pagernumber 
		/// </summary>
		public string pagernumber {
			get {
				return _pagernumber;
			}
			set {
				setFieldIfDifferent<string>(ref _pagernumber, value, "pagernumber");
			}
		}
		/// <summary>
		/// Get and set the table column organization 
		/// </summary>
		public string organization {
			get {
				return _organization;
			}
			set {
				setFieldIfDifferent<string>(ref _organization, value, "organization");
			}
		}
		/// <summary>
		/// Get and set the table column country 
		/// </summary>
		public string country {
			get {
				return _country;
			}
			set {
				setFieldIfDifferent<string>(ref _country, value, "country");
			}
		}
		/// <summary>
		/// Gets the table name in the database for "physicianinfo"
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(physicianinfo).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Gets the table definition for this table
		/// </summary>
		/// <returns>The table definition</returns>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Used by the API to do some initial setup
		/// </summary>
		/// <param name="builder">The DatabaseColumnBuilder</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _fullphysname, Columns.FULLPHYSNAME);
				objectMapper.MapColumn(ref _physnumber, Columns.PHYSNUMBER);
				objectMapper.MapColumn(ref _upinn, Columns.UPINN);
				objectMapper.MapColumn(ref _statelicnumber, Columns.STATELICNUMBER);
				objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);
				objectMapper.MapColumn(ref _address2, Columns.ADDRESS2);
				objectMapper.MapColumn(ref _email, Columns.EMAIL);
				objectMapper.MapColumn(ref _faxnum, Columns.FAXNUM);
				objectMapper.MapColumn(ref _signphysname, Columns.SIGNPHYSNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _defdisplaysec, Columns.DEFDISPLAYSEC);
				objectMapper.MapColumn(ref _physspecialty, Columns.PHYSSPECIALTY);
				objectMapper.MapColumn(ref _onhold, Columns.ONHOLD);
				objectMapper.MapColumn(ref _lastpolltime, Columns.LASTPOLLTIME);
				objectMapper.MapColumn(ref _mtprovmnemonic, Columns.MTPROVMNEMONIC);
				objectMapper.MapColumn(ref _provspecialtynum, Columns.PROVSPECIALTYNUM);
				objectMapper.MapColumn(ref _lastname, Columns.LASTNAME);
				objectMapper.MapColumn(ref _firstname, Columns.FIRSTNAME);
				objectMapper.MapColumn(ref _middlename, Columns.MIDDLENAME);
				objectMapper.MapColumn(ref _nameprefix, Columns.NAMEPREFIX);
				objectMapper.MapColumn(ref _namesuffix, Columns.NAMESUFFIX);
				objectMapper.MapColumn(ref _physdegree, Columns.PHYSDEGREE);
				objectMapper.MapColumn(ref _city, Columns.CITY);
				objectMapper.MapColumn(ref _state, Columns.STATE);
				objectMapper.MapColumn(ref _zipcode, Columns.ZIPCODE);
				objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
				objectMapper.MapColumn(ref _pagernumber, Columns.PAGERNUMBER);
				objectMapper.MapColumn(ref _organization, Columns.ORGANIZATION);
				objectMapper.MapColumn(ref _country, Columns.COUNTRY);
			});
		}

		/// <summary>
		/// This method is required to use non-standard key generation
		/// </summary>
		/// <param name="dataSourceName">The data source name</param>
		public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Property used to determine what mechanism is used for key generation 
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
			get { return false; }
		}

		/// <summary>
		/// Init table definitions
		/// </summary>
		internal static TableDefinition initTableDef() {
			var columns = new ColumnDefinition[30];
			columns[ 0 ] = new ColumnDefinition("usernum", DataType.Integer);
			columns[ 0 ].Property = "_usernum";
			columns[ 0 ].IsPrimary = false;
			columns[ 0 ].IsIdentity = false;
			columns[ 0 ].MaxNumKey = 0;
			columns[ 1 ] = new ColumnDefinition("fullphysname", DataType.Char, 100);
			columns[ 1 ].Property = "_fullphysname";
			columns[ 1 ].IsPrimary = false;
			columns[ 1 ].IsIdentity = false;
			columns[ 1 ].MaxNumKey = 0;
			columns[ 2 ] = new ColumnDefinition("physnumber", DataType.Char, 20);
			columns[ 2 ].Property = "_physnumber";
			columns[ 2 ].IsPrimary = false;
			columns[ 2 ].IsIdentity = false;
			columns[ 2 ].MaxNumKey = 0;
			columns[ 3 ] = new ColumnDefinition("upinn", DataType.Char, 20);
			columns[ 3 ].Property = "_upinn";
			columns[ 3 ].IsPrimary = false;
			columns[ 3 ].IsIdentity = false;
			columns[ 3 ].MaxNumKey = 0;
			columns[ 4 ] = new ColumnDefinition("statelicnumber", DataType.Char, 20);
			columns[ 4 ].Property = "_statelicnumber";
			columns[ 4 ].IsPrimary = false;
			columns[ 4 ].IsIdentity = false;
			columns[ 4 ].MaxNumKey = 0;
			columns[ 5 ] = new ColumnDefinition("address1", DataType.Char, 80);
			columns[ 5 ].Property = "_address1";
			columns[ 5 ].IsPrimary = false;
			columns[ 5 ].IsIdentity = false;
			columns[ 5 ].MaxNumKey = 0;
			columns[ 6 ] = new ColumnDefinition("address2", DataType.Char, 80);
			columns[ 6 ].Property = "_address2";
			columns[ 6 ].IsPrimary = false;
			columns[ 6 ].IsIdentity = false;
			columns[ 6 ].MaxNumKey = 0;
			columns[ 7 ] = new ColumnDefinition("email", DataType.Char, 80);
			columns[ 7 ].Property = "_email";
			columns[ 7 ].IsPrimary = false;
			columns[ 7 ].IsIdentity = false;
			columns[ 7 ].MaxNumKey = 0;
			columns[ 8 ] = new ColumnDefinition("faxnum", DataType.Char, 30);
			columns[ 8 ].Property = "_faxnum";
			columns[ 8 ].IsPrimary = false;
			columns[ 8 ].IsIdentity = false;
			columns[ 8 ].MaxNumKey = 0;
			columns[ 9 ] = new ColumnDefinition("signphysname", DataType.Char, 100);
			columns[ 9 ].Property = "_signphysname";
			columns[ 9 ].IsPrimary = false;
			columns[ 9 ].IsIdentity = false;
			columns[ 9 ].MaxNumKey = 0;
			columns[ 10 ] = new ColumnDefinition("flags", DataType.Integer);
			columns[ 10 ].Property = "_flags";
			columns[ 10 ].IsPrimary = false;
			columns[ 10 ].IsIdentity = false;
			columns[ 10 ].MaxNumKey = 0;
			columns[ 11 ] = new ColumnDefinition("defdisplaysec", DataType.Integer);
			columns[ 11 ].Property = "_defdisplaysec";
			columns[ 11 ].IsPrimary = false;
			columns[ 11 ].IsIdentity = false;
			columns[ 11 ].MaxNumKey = 0;
			columns[ 12 ] = new ColumnDefinition("physspecialty", DataType.Char, 50);
			columns[ 12 ].Property = "_physspecialty";
			columns[ 12 ].IsPrimary = false;
			columns[ 12 ].IsIdentity = false;
			columns[ 12 ].MaxNumKey = 0;
			columns[ 13 ] = new ColumnDefinition("onhold", DataType.Integer);
			columns[ 13 ].Property = "_onhold";
			columns[ 13 ].IsPrimary = false;
			columns[ 13 ].IsIdentity = false;
			columns[ 13 ].MaxNumKey = 0;
			columns[ 14 ] = new ColumnDefinition("lastpolltime", DataType.DateTime);
			columns[ 14 ].Property = "_lastpolltime";
			columns[ 14 ].IsPrimary = false;
			columns[ 14 ].IsIdentity = false;
			columns[ 14 ].MaxNumKey = 0;
			columns[ 15 ] = new ColumnDefinition("mtprovmnemonic", DataType.Char, 15);
			columns[ 15 ].Property = "_mtprovmnemonic";
			columns[ 15 ].IsPrimary = false;
			columns[ 15 ].IsIdentity = false;
			columns[ 15 ].MaxNumKey = 0;
			columns[ 16 ] = new ColumnDefinition("provspecialtynum", DataType.Integer);
			columns[ 16 ].Property = "_provspecialtynum";
			columns[ 16 ].IsPrimary = false;
			columns[ 16 ].IsIdentity = false;
			columns[ 16 ].MaxNumKey = 0;
			columns[ 17 ] = new ColumnDefinition("lastname", DataType.Char, 50);
			columns[ 17 ].Property = "_lastname";
			columns[ 17 ].IsPrimary = false;
			columns[ 17 ].IsIdentity = false;
			columns[ 17 ].MaxNumKey = 0;
			columns[ 18 ] = new ColumnDefinition("firstname", DataType.Char, 50);
			columns[ 18 ].Property = "_firstname";
			columns[ 18 ].IsPrimary = false;
			columns[ 18 ].IsIdentity = false;
			columns[ 18 ].MaxNumKey = 0;
			columns[ 19 ] = new ColumnDefinition("middlename", DataType.Char, 50);
			columns[ 19 ].Property = "_middlename";
			columns[ 19 ].IsPrimary = false;
			columns[ 19 ].IsIdentity = false;
			columns[ 19 ].MaxNumKey = 0;
			columns[ 20 ] = new ColumnDefinition("nameprefix", DataType.Char, 10);
			columns[ 20 ].Property = "_nameprefix";
			columns[ 20 ].IsPrimary = false;
			columns[ 20 ].IsIdentity = false;
			columns[ 20 ].MaxNumKey = 0;
			columns[ 21 ] = new ColumnDefinition("namesuffix", DataType.Char, 50);
			columns[ 21 ].Property = "_namesuffix";
			columns[ 21 ].IsPrimary = false;
			columns[ 21 ].IsIdentity = false;
			columns[ 21 ].MaxNumKey = 0;
			columns[ 22 ] = new ColumnDefinition("physdegree", DataType.Char, 50);
			columns[ 22 ].Property = "_physdegree";
			columns[ 22 ].IsPrimary = false;
			columns[ 22 ].IsIdentity = false;
			columns[ 22 ].MaxNumKey = 0;
			columns[ 23 ] = new ColumnDefinition("city", DataType.Char, 200);
			columns[ 23 ].Property = "_city";
			columns[ 23 ].IsPrimary = false;
			columns[ 23 ].IsIdentity = false;
			columns[ 23 ].MaxNumKey = 0;
			columns[ 24 ] = new ColumnDefinition("state", DataType.Char, 100);
			columns[ 24 ].Property = "_state";
			columns[ 24 ].IsPrimary = false;
			columns[ 24 ].IsIdentity = false;
			columns[ 24 ].MaxNumKey = 0;
			columns[ 25 ] = new ColumnDefinition("zipcode", DataType.Char, 10);
			columns[ 25 ].Property = "_zipcode";
			columns[ 25 ].IsPrimary = false;
			columns[ 25 ].IsIdentity = false;
			columns[ 25 ].MaxNumKey = 0;
			columns[ 26 ] = new ColumnDefinition("phonenumber", DataType.Char, 32);
			columns[ 26 ].Property = "_phonenumber";
			columns[ 26 ].IsPrimary = false;
			columns[ 26 ].IsIdentity = false;
			columns[ 26 ].MaxNumKey = 0;
			columns[ 27 ] = new ColumnDefinition("pagernumber", DataType.Char, 32);
			columns[ 27 ].Property = "_pagernumber";
			columns[ 27 ].IsPrimary = false;
			columns[ 27 ].IsIdentity = false;
			columns[ 27 ].MaxNumKey = 0;
			columns[ 28 ] = new ColumnDefinition("organization", DataType.Char, 50);
			columns[ 28 ].Property = "_organization";
			columns[ 28 ].IsPrimary = false;
			columns[ 28 ].IsIdentity = false;
			columns[ 28 ].MaxNumKey = 0;
			columns[ 29 ] = new ColumnDefinition("country", DataType.Char, 200);
			columns[ 29 ].Property = "_country";
			columns[ 29 ].IsPrimary = false;
			columns[ 29 ].IsIdentity = false;
			columns[ 29 ].MaxNumKey = 0;
			var indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition("physicianinfo1", new ColumnDefinition[]{columns[0]}, DbSpace.Primary);
			indexes[1] = new IndexDefinition("physicianinfo2", new ColumnDefinition[]{columns[2]}, DbSpace.Primary);
			return new TableDefinition("physicianinfo", columns, indexes, DbSpace.Primary, typeof(physicianinfo), "dranerel");
		}
		#endregion
	}
}
