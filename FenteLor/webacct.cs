using System;
using Meldanix.Data;

namespace FenteLor {
#region webacct data object

/// <summary>
/// Maps one row of the webacct table, which holds a website account's login and contact details.
/// Every field here has a matching entry in InitializeColumns, Columns, ColumnNames and
/// initTableDef, so a new column has to be added in all four places.
/// </summary>
[Serializable]
    public sealed class webacct : DataObject
    {
        #region  Lifecycle Methods

        public webacct()
            : base()
        {
        }

        #endregion

        #region declared columns

        private long _webacctnum;
        /// <summary>
        /// String fields start at the shared default string value instead of null, so a new record
        /// has a defined value in every text column before anything is assigned.
        /// </summary>
        private string _webuserid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _webpassword = Common.Default.ONBASE_DEFAULT_STRING;
        private long _acctstatus;
        private string _salutation = Common.Default.ONBASE_DEFAULT_STRING;
        private string _firstname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _lastname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _companyname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _title = Common.Default.ONBASE_DEFAULT_STRING;
        private string _address1 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _address2 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _city = Common.Default.ONBASE_DEFAULT_STRING;
        private string _stateabbr = Common.Default.ONBASE_DEFAULT_STRING;
        private string _zip = Common.Default.ONBASE_DEFAULT_STRING;
        private string _country = Common.Default.ONBASE_DEFAULT_STRING;
        private string _defaultphone = Common.Default.ONBASE_DEFAULT_STRING;
        private string _faxnum = Common.Default.ONBASE_DEFAULT_STRING;
        private string _email = Common.Default.ONBASE_DEFAULT_STRING;
        private string _website = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region public properties

        public long webacctnum
        {
            get { return _webacctnum; }
            // setFieldIfDifferent receives the column name along with the value, and that name
            // must match ColumnNames exactly. The same pattern applies to every property below.
            set { this.setFieldIfDifferent(ref _webacctnum, value, "webacctnum"); }
        }
        public string webuserid
        {
            get { return _webuserid; }
            set { this.setFieldIfDifferent(ref _webuserid, value, "webuserid"); }
        }
        public string webpassword
        {
            get { return _webpassword; }
            set { this.setFieldIfDifferent(ref _webpassword, value, "webpassword"); }
        }
        public long acctstatus
        {
            get { return _acctstatus; }
            set { this.setFieldIfDifferent(ref _acctstatus, value, "acctstatus"); }
        }
        public string salutation
        {
            get { return _salutation; }
            set { this.setFieldIfDifferent(ref _salutation, value, "salutation"); }
        }
        public string firstname
        {
            get { return _firstname; }
            set { this.setFieldIfDifferent(ref _firstname, value, "firstname"); }
        }
        public string lastname
        {
            get { return _lastname; }
            set { this.setFieldIfDifferent(ref _lastname, value, "lastname"); }
        }
        public string companyname
        {
            get { return _companyname; }
            set { this.setFieldIfDifferent(ref _companyname, value, "companyname"); }
        }
        public string title
        {
            get { return _title; }
            set { this.setFieldIfDifferent(ref _title, value, "title"); }
        }
        public string address1
        {
            get { return _address1; }
            set { this.setFieldIfDifferent(ref _address1, value, "address1"); }
        }
        public string address2
        {
            get { return _address2; }
            set { this.setFieldIfDifferent(ref _address2, value, "address2"); }
        }
        public string city
        {
            get { return _city; }
            set { this.setFieldIfDifferent(ref _city, value, "city"); }
        }
        public string stateabbr
        {
            get { return _stateabbr; }
            set { this.setFieldIfDifferent(ref _stateabbr, value, "stateabbr"); }
        }
        public string zip
        {
            get { return _zip; }
            set { this.setFieldIfDifferent(ref _zip, value, "zip"); }
        }
        public string country
        {
            get { return _country; }
            set { this.setFieldIfDifferent(ref _country, value, "country"); }
        }
        public string defaultphone
        {
            get { return _defaultphone; }
            set { this.setFieldIfDifferent(ref _defaultphone, value, "defaultphone"); }
        }
        public string faxnum
        {
            get { return _faxnum; }
            set { this.setFieldIfDifferent(ref _faxnum, value, "faxnum"); }
        }
        public string email
        {
            get { return _email; }
            set { this.setFieldIfDifferent(ref _email, value, "email"); }
        }
        public string website
        {
            get { return _website; }
            set { this.setFieldIfDifferent(ref _website, value, "website"); }
        }

        #endregion

        #region custom code

        /// <summary>
		/// Returns the table name that corresponds to this data object.  The table name 
		/// is the same as this data object's class name unless you override the 
		/// automatically generated code. 
		/// </summary>
		/// <returns>The table name, if defined in the database, in which this data object's
		/// values are stored. </returns>
        public static string TableName 
        {
			get
			{
				// The name is worked out from the type on first use and cached after that, so it
				// always equals the class name "webacct" unless the cached field is changed.
				if (_tableName == null)
					_tableName = typeof(webacct).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Instantiate the DatabaseColumn objects that represent the columns in
		/// this data object's table and provide mappings to the columns. These
		/// mappings are necessary to read and write this data to the database. 
		/// <para>For example, suppose your datasource has a table that contains a 
		/// column called "Country"
		/// to which you have bound the data object property "Country".  This method
		/// tells the builder object to create the objects that will associate the 
		/// <i>Country</i> property to the column that exposes the column name.  Since
		/// you may have named the column differently in the database, the builder 
		/// needs to know that the column called "Country" is actually the column called
		/// "CntryName" in Oracle, for example.</para></summary>
		/// <param name="builder">The DatabaseColumnBuilder object that exposes methods to 
		/// create the mapping (from the property to the table's column).  Use these
		/// methods to create the mapping that was not defined in the Builder at design
		/// time (via the .NET Schema Management Tool).</param>
		/// <remarks>This method is called in the base.ResetLoadFlag() method, which is
		/// called in base.Load() method.
		/// ResetLoadFlag() must be called in order to read from or write to the 
		/// database.<para>
		/// </para></remarks>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {

            // The mapper links each field by reference to its column object, so the fields
            // themselves are read and written on load and save. A field left out here would not be
            // stored.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _webacctnum, Columns.WEBACCTNUM);
                objectMapper.MapColumn(ref _webuserid, Columns.WEBUSERID);
                objectMapper.MapColumn(ref _webpassword, Columns.WEBPASSWORD);
                objectMapper.MapColumn(ref _acctstatus, Columns.ACCTSTATUS);
                objectMapper.MapColumn(ref _salutation, Columns.SALUTATION);
                objectMapper.MapColumn(ref _firstname, Columns.FIRSTNAME);
                objectMapper.MapColumn(ref _lastname, Columns.LASTNAME);
                objectMapper.MapColumn(ref _companyname, Columns.COMPANYNAME);
                objectMapper.MapColumn(ref _title, Columns.TITLE);
                objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);
                objectMapper.MapColumn(ref _address2, Columns.ADDRESS2);
                objectMapper.MapColumn(ref _city, Columns.CITY);
                objectMapper.MapColumn(ref _stateabbr, Columns.STATEABBR);
                objectMapper.MapColumn(ref _zip, Columns.ZIP);
                objectMapper.MapColumn(ref _country, Columns.COUNTRY);
                objectMapper.MapColumn(ref _defaultphone, Columns.DEFAULTPHONE);
                objectMapper.MapColumn(ref _faxnum, Columns.FAXNUM);
                objectMapper.MapColumn(ref _email, Columns.EMAIL);
                objectMapper.MapColumn(ref _website, Columns.WEBSITE);
            });
        }


        /// <summary>
        /// A zero webacctnum marks a record that has not been given an account number yet. Only
        /// then is a new number drawn from the key generator for the given data source. A record
        /// that already holds a nonzero number keeps it, so calling this more than once never
        /// consumes a second key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (webacctnum == 0)
            {
                // The generated value is assigned through the property rather than the field, so
                // setFieldIfDifferent can see the change and mark the column as modified before
                // the record is written.
                webacctnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WebAcctNum);
            }
        }

        /// <summary>
        /// Returning false leaves key generation on the standard path, which relies on SetMaxnumKey
        /// rather than a custom scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

       #endregion

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region keys

        #region public Columns class

        /// <summary>
        /// Contains the DatabaseColumn objects that define the table column
        /// that this data object is bound to.  The property and table column are
		/// defined in the ONBASE_DOTNET_SCHEMA table.  
        /// </summary>
        public static class Columns
        {
			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly IntegerColumn WEBACCTNUM = DatabaseColumn.Create<IntegerColumn>("webacctnum", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn WEBUSERID = DatabaseColumn.Create<CharColumn>("webuserid", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn WEBPASSWORD = DatabaseColumn.Create<CharColumn>("webpassword", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly IntegerColumn ACCTSTATUS = DatabaseColumn.Create<IntegerColumn>("acctstatus", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn SALUTATION = DatabaseColumn.Create<CharColumn>("salutation", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn FIRSTNAME = DatabaseColumn.Create<CharColumn>("firstname", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn LASTNAME = DatabaseColumn.Create<CharColumn>("lastname", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn COMPANYNAME = DatabaseColumn.Create<CharColumn>("companyname", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn TITLE = DatabaseColumn.Create<CharColumn>("title", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>("address2", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>("city", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn STATEABBR = DatabaseColumn.Create<CharColumn>("stateabbr", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn ZIP = DatabaseColumn.Create<CharColumn>("zip", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn COUNTRY = DatabaseColumn.Create<CharColumn>("country", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn DEFAULTPHONE = DatabaseColumn.Create<CharColumn>("defaultphone", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn FAXNUM = DatabaseColumn.Create<CharColumn>("faxnum", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn EMAIL = DatabaseColumn.Create<CharColumn>("email", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly CharColumn WEBSITE = DatabaseColumn.Create<CharColumn>("website", _tableDef);

            /// <summary>
			/// A DatabaseColumn object that represents 
			/// all the columns in the table bound with this data object as defined
			/// in the Database.
            /// </summary>
            public static readonly AllColumns All =
            DatabaseColumn.Create(WEBACCTNUM,
            WEBUSERID,
            WEBPASSWORD,
            ACCTSTATUS,
            SALUTATION,
            FIRSTNAME,
            LASTNAME,
            COMPANYNAME,
            TITLE,
            ADDRESS1,
            ADDRESS2,
            CITY,
            STATEABBR,
            ZIP,
            COUNTRY,
            DEFAULTPHONE,
            FAXNUM,
            EMAIL,
            WEBSITE);
        }

		/// <summary>
		/// Contains string values that enumerate all the names of the columns that
		/// this data object is bound to, as defined in the Database.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string WEBACCTNUM = "webacctnum";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string WEBUSERID = "webuserid";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string WEBPASSWORD = "webpassword";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string ACCTSTATUS = "acctstatus";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string SALUTATION = "salutation";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string FIRSTNAME = "firstname";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string LASTNAME = "lastname";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string COMPANYNAME = "companyname";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string TITLE = "title";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string ADDRESS1 = "address1";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string ADDRESS2 = "address2";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string CITY = "city";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string STATEABBR = "stateabbr";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string ZIP = "zip";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string COUNTRY = "country";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string DEFAULTPHONE = "defaultphone";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string FAXNUM = "faxnum";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string EMAIL = "email";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string WEBSITE = "website";
		}
		#endregion

		#endregion

		#region private

		/// <summary>
		/// Builds the table layout: column names, types and character widths, field bindings, the
		/// primary key and two indexes. It runs once, from the static field initializer below. Text
		/// longer than a column's width, for example more than 2 characters in stateabbr or 20 in
		/// webpassword, cannot fit the defined column.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// define this table's columns. of the form:
			// new ColumnDefinition( "[column name]", DataType.[datatype], [size] ),
			ColumnDefinition[] columns = {
				new ColumnDefinition( "webacctnum", DataType.Int ),
				new ColumnDefinition( "webuserid", DataType.Char, 50 ),
				new ColumnDefinition( "webpassword", DataType.Char, 20 ),
				new ColumnDefinition( "acctstatus", DataType.Int ),
				new ColumnDefinition( "salutation", DataType.Char, 10 ),
				new ColumnDefinition( "firstname", DataType.Char, 50 ),
				new ColumnDefinition( "lastname", DataType.Char, 50 ),
				new ColumnDefinition( "companyname", DataType.Char, 200 ),
				new ColumnDefinition( "title", DataType.Char, 20 ),
				new ColumnDefinition( "address1", DataType.Char, 80 ),
				new ColumnDefinition( "address2", DataType.Char, 80 ),
				new ColumnDefinition( "city", DataType.Char, 200 ),
				new ColumnDefinition( "stateabbr", DataType.Char, 2 ),
				new ColumnDefinition( "zip", DataType.Char, 50 ),
				new ColumnDefinition( "country", DataType.Char, 200 ),
				new ColumnDefinition( "defaultphone", DataType.Char, 30 ),
				new ColumnDefinition( "faxnum", DataType.Char, 30 ),
				new ColumnDefinition( "email", DataType.Char, 80 ),
				new ColumnDefinition( "website", DataType.Char, 50 ),
			};

			// Every column starts as non-primary, non-identity and without a key counter, so only
			// the settings made explicitly below take effect. This reset must run before the
			// primary key and MaxNumKey are assigned, or it would clear them.
			foreach (ColumnDefinition colDef in columns)
			{
				colDef.IsPrimary = false;
				colDef.IsIdentity = false;
				colDef.MaxNumKey = 0;
			}

			// bind each column to the field that holds its value
			columns[0].Property = "_webacctnum";
			// Each Property string must match the name of a private field in this class exactly.
			// Columns are bound by array position, so reordering the definitions above without
			// updating these indexes would tie a column to the wrong field.
			columns[1].Property = "_webuserid";
			columns[2].Property = "_webpassword";
			columns[3].Property = "_acctstatus";
			columns[4].Property = "_salutation";
			columns[5].Property = "_firstname";
			columns[6].Property = "_lastname";
			columns[7].Property = "_companyname";
			columns[8].Property = "_title";
			columns[9].Property = "_address1";
			columns[10].Property = "_address2";
			columns[11].Property = "_city";
			columns[12].Property = "_stateabbr";
			columns[13].Property = "_zip";
			columns[14].Property = "_country";
			columns[15].Property = "_defaultphone";
			columns[16].Property = "_faxnum";
			columns[17].Property = "_email";
			columns[18].Property = "_website";

			// assign the primary key, of the form:
			// columns[n].IsPrimary = true; where n
			// is the column's position in the array
			columns[0].IsPrimary = true;
			// MaxNumKey ties the primary key to a legacy key counter; SetMaxnumKey draws new
			// account numbers from that same counter through LegacyKeys.WebAcctNum, so the two
			// must stay in step or new numbers can collide with existing rows.
			columns[0].MaxNumKey = 92;

			// define the indexes.  Here we provide the example of
			// one index with one entry, though more are allowed:
			// 		new IndexDefinition( "[Index Name]", new ColumnDefinition[]{ columns[0], columns[1] }, DbSpace.[space] );
			IndexDefinition[] indexes = new IndexDefinition[]{
				new IndexDefinition("webacct1", new ColumnDefinition[] {columns[0] }, DbSpace.LargeBlock),
				new IndexDefinition("webacct2", new ColumnDefinition[] {columns[1] }, DbSpace.LargeBlock)
			};

			// construct the table
			// now return the complete table
			return new TableDefinition("webacct", columns, indexes, DbSpace.LargeBlock, typeof(webacct), "dranerel");
		}

		/// <summary>
		/// _tableDef has to be set before the static Columns class builds its column objects,
		/// because each of those objects is created from this definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;

		#endregion
	}
#endregion


}
