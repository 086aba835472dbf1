using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Class generated to represent the stmtrecipient table.
    /// </summary>
    [Serializable]
    public sealed class stmtrecipient : DataObject
    {
        /// <summary>
        /// Columns on the stmtrecipient table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A long column representing the recipientnum field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn RECIPIENTNUM = DatabaseColumn.Create<IntegerColumn>("recipientnum", _tableDef);
            /// <summary>
            /// A string column representing the recipientname field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn RECIPIENTNAME = DatabaseColumn.Create<CharColumn>("recipientname", _tableDef);
            /// <summary>
            /// A long column representing the statementnum field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
            /// <summary>
            /// A string column representing the address1 field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);
            /// <summary>
            /// A string column representing the address2 field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>("address2", _tableDef);
            /// <summary>
            /// A string column representing the address3 field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn ADDRESS3 = DatabaseColumn.Create<CharColumn>("address3", _tableDef);
            /// <summary>
            /// A string column representing the faxnum field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn FAXNUM = DatabaseColumn.Create<CharColumn>("faxnum", _tableDef);
            /// <summary>
            /// A string column representing the email field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn EMAIL = DatabaseColumn.Create<CharColumn>("email", _tableDef);
            /// <summary>
            /// A long column representing the distributionflags field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn DISTRIBUTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("distributionflags", _tableDef);
            /// <summary>
            /// A string column representing the idkeywords field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn IDKEYWORDS = DatabaseColumn.Create<CharColumn>("idkeywords", _tableDef);
            /// <summary>
            /// A long column representing the numbercopies field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn NUMBERCOPIES = DatabaseColumn.Create<IntegerColumn>("numbercopies", _tableDef);
            /// <summary>
            /// A long column representing the stmtdelivinfonum field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn STMTDELIVINFONUM = DatabaseColumn.Create<IntegerColumn>("stmtdelivinfonum", _tableDef);
            /// <summary>
            /// A string column representing the emailcc1 field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn EMAILCC1 = DatabaseColumn.Create<CharColumn>("emailcc1", _tableDef);
            /// <summary>
            /// A string column representing the emailcc2 field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn EMAILCC2 = DatabaseColumn.Create<CharColumn>("emailcc2", _tableDef);
            /// <summary>
            /// A string column representing the faxnumcc1 field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn FAXNUMCC1 = DatabaseColumn.Create<CharColumn>("faxnumcc1", _tableDef);
            /// <summary>
            /// A long column representing the deliverypriority field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn DELIVERYPRIORITY = DatabaseColumn.Create<IntegerColumn>("deliverypriority", _tableDef);
            /// <summary>
            /// A long column representing the deliverytimeframe field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn DELIVERYTIMEFRAME = DatabaseColumn.Create<IntegerColumn>("deliverytimeframe", _tableDef);
            /// <summary>
            /// A string column representing the pdfpassword field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn PDFPASSWORD = DatabaseColumn.Create<CharColumn>("pdfpassword", _tableDef);   
            /// <summary>
            /// A long column representing the institution field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            /// <summary>
            /// A string column representing the greetingname field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn GREETINGNAME = DatabaseColumn.Create<CharColumn>("greetingname", _tableDef);
            /// <summary>
            /// A DateTime column representing the lastupdate field from the stmtrecipient table.
            /// </summary>
            public static readonly DateTimeColumn LASTUPDATE = DatabaseColumn.Create<DateTimeColumn>("lastupdate", _tableDef);
            /// <summary>
            /// A DateTime column representing the lastdistdate field from the stmtrecipient table.
            /// </summary>
            public static readonly DateTimeColumn LASTDISTDATE = DatabaseColumn.Create<DateTimeColumn>("lastdistdate", _tableDef);
            /// <summary>
            /// A string column representing the initvectordata field from the stmtrecipient table.
            /// </summary>
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            /// <summary>
            /// A long column representing the cryptotype field from the stmtrecipient table.
            /// </summary>
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            /// <summary>
            /// Denotes all columns on this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RECIPIENTNUM, RECIPIENTNAME, STATEMENTNUM, ADDRESS1, ADDRESS2, ADDRESS3, FAXNUM, EMAIL, DISTRIBUTIONFLAGS, IDKEYWORDS, NUMBERCOPIES, STMTDELIVINFONUM, EMAILCC1, EMAILCC2, FAXNUMCC1, DELIVERYPRIORITY, DELIVERYTIMEFRAME, PDFPASSWORD, INSTITUTION, GREETINGNAME, LASTUPDATE, LASTDISTDATE, INITVECTORDATA, CRYPTOTYPE);
        }

        /// <summary>
        /// Column names for the stmtrecipient table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the recipientnum column
            /// </summary>
            public const string RECIPIENTNUM = "recipientnum";
            /// <summary>
            /// The name of the recipientname column
            /// </summary>
            public const string RECIPIENTNAME = "recipientname";
            /// <summary>
            /// The name of the statementnum column
            /// </summary>
            public const string STATEMENTNUM = "statementnum";
            /// <summary>
            /// The name of the address1 column
            /// </summary>
            public const string ADDRESS1 = "address1";
            /// <summary>
            /// The name of the address2 column
            /// </summary>
            public const string ADDRESS2 = "address2";
            /// <summary>
            /// The name of the address3 column
            /// </summary>
            public const string ADDRESS3 = "address3";
            /// <summary>
            /// The name of the faxnum column
            /// </summary>
            public const string FAXNUM = "faxnum";
            /// <summary>
            /// The name of the email column
            /// </summary>
            public const string EMAIL = "email";
            /// <summary>
            /// The name of the distributionflags column
            /// </summary>
            public const string DISTRIBUTIONFLAGS = "distributionflags";
            /// <summary>
            /// The name of the idkeywords column
            /// </summary>
            public const string IDKEYWORDS = "idkeywords";
            /// <summary>
            /// The name of the numbercopies column
            /// </summary>
            public const string NUMBERCOPIES = "numbercopies";
            /// <summary>
            /// The name of the stmtdelivinfonum column
            /// </summary>
            public const string STMTDELIVINFONUM = "stmtdelivinfonum";
            /// <summary>
            /// The name of the emailcc1 column
            /// </summary>
            public const string EMAILCC1 = "emailcc1";
            /// <summary>
            /// The name of the emailcc2 column
            /// </summary>
            public const string EMAILCC2 = "emailcc2";
            /// <summary>
            /// The name of the faxnumcc1 column
            /// </summary>
            public const string FAXNUMCC1 = "faxnumcc1";
            /// <summary>
            /// The name of the deliverypriority column
            /// </summary>
            public const string DELIVERYPRIORITY = "deliverypriority";
            /// <summary>
            /// The name of the deliverytimeframe column
            /// </summary>
            public const string DELIVERYTIMEFRAME = "deliverytimeframe";
            /// <summary>
            /// The name of the pdfpassword column
            /// </summary>
            public const string PDFPASSWORD = "pdfpassword";
            /// <summary>
            /// The name of the institution column
            /// </summary>
            public const string INSTITUTION = "institution";
            /// <summary>
            /// The name of the greetingname column
            /// </summary>
            public const string GREETINGNAME = "greetingname";
            /// <summary>
            /// The name of the lastupdate column
            /// </summary>
            public const string LASTUPDATE = "lastupdate";
            /// <summary>
            /// The name of the lastdistdate column
            /// </summary>
            public const string LASTDISTDATE = "lastdistdate";
            /// <summary>
            /// The name of the initvectordata column
            /// </summary>
            public const string INITVECTORDATA = "initvectordata";
            /// <summary>
            /// The name of the cryptotype column
            /// </summary>
            public const string CRYPTOTYPE = "cryptotype";
        }

        /// <summary>
        /// The nested Columns class reads this field during its own static initialization, so it
        /// must be assigned before Columns is first used. This works only because initTableDef does
        /// not refer back to Columns; a reference from there would make the two type initializers
        /// depend on each other.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the Table Definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        private long _recipientnum;
        /// <summary>
        /// The string fields start at the shared default string rather than null, so a new object
        /// that was never loaded or assigned still holds a value of the Default kind in every text
        /// column.
        /// </summary>
        private string _recipientname = Default.ONBASE_DEFAULT_STRING;
        private long _statementnum;
        private string _address1 = Default.ONBASE_DEFAULT_STRING;
        private string _address2 = Default.ONBASE_DEFAULT_STRING;
        private string _address3 = Default.ONBASE_DEFAULT_STRING;
        private string _faxnum = Default.ONBASE_DEFAULT_STRING;
        private string _email = Default.ONBASE_DEFAULT_STRING;
        private long _distributionflags;
        private string _idkeywords = Default.ONBASE_DEFAULT_STRING;
        private long _numbercopies;
        private long _stmtdelivinfonum;
        private string _emailcc1 = Default.ONBASE_DEFAULT_STRING;
        private string _emailcc2 = Default.ONBASE_DEFAULT_STRING;
        private string _faxnumcc1 = Default.ONBASE_DEFAULT_STRING;
        private long _deliverypriority;
        private long _deliverytimeframe;
        private string _pdfpassword = Default.ONBASE_DEFAULT_STRING;
        private long _institution;
        private string _greetingname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Both date fields start at the shared default date, so an object that was never loaded
        /// can be told apart from one carrying a real timestamp only by comparing against
        /// Default.ONBASE_DEFAULT_DATETIME.
        /// </summary>
        private DateTime _lastupdate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastdistdate = Default.ONBASE_DEFAULT_DATETIME;
        private string _initvectordata = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The long fields, including the key recipientnum, start at zero. SetMaxnumKey treats a
        /// zero recipientnum as "no key assigned yet".
        /// </summary>
        private long _cryptotype;


        /// <summary>
        /// Represents the recipientnum column from the stmtrecipient table.
        /// </summary>
        public long recipientnum
        {
            get { return _recipientnum; }
            // Every setter routes through setFieldIfDifferent, so assignments pass through the
            // base class helper instead of writing the field directly.
            set { setFieldIfDifferent(ref _recipientnum, value); }
        }


        /// <summary>
        /// Represents the recipientname column from the stmtrecipient table.
        /// </summary>
        public string recipientname
        {
            get { return _recipientname; }
            // The recipientname column is declared as Char of length 80 below, so longer values do
            // not fit the column.
            set { setFieldIfDifferent(ref _recipientname, value); }
        }


        /// <summary>
        /// Represents the statementnum column from the stmtrecipient table.
        /// </summary>
        public long statementnum
        {
            get { return _statementnum; }
            set { setFieldIfDifferent(ref _statementnum, value); }
        }


        /// <summary>
        /// Represents the address1 column from the stmtrecipient table.
        /// </summary>
        public string address1
        {
            get { return _address1; }
            set { setFieldIfDifferent(ref _address1, value); }
        }


        /// <summary>
        /// Represents the address2 column from the stmtrecipient table.
        /// </summary>
        public string address2
        {
            get { return _address2; }
            set { setFieldIfDifferent(ref _address2, value); }
        }


        /// <summary>
        /// Represents the address3 column from the stmtrecipient table.
        /// </summary>
        public string address3
        {
            get { return _address3; }
            set { setFieldIfDifferent(ref _address3, value); }
        }


        /// <summary>
        /// Represents the faxnum column from the stmtrecipient table.
        /// </summary>
        public string faxnum
        {
            get { return _faxnum; }
            // Both fax columns are declared with length 30, which is shorter than the 80 used for
            // names, addresses and e-mail fields.
            set { setFieldIfDifferent(ref _faxnum, value); }
        }


        /// <summary>
        /// Represents the email column from the stmtrecipient table.
        /// </summary>
        public string email
        {
            get { return _email; }
            set { setFieldIfDifferent(ref _email, value); }
        }


        /// <summary>
        /// Represents the distributionflags column from the stmtrecipient table.
        /// </summary>
        public long distributionflags
        {
            get { return _distributionflags; }
            set { setFieldIfDifferent(ref _distributionflags, value); }
        }


        /// <summary>
        /// Represents the idkeywords column from the stmtrecipient table.
        /// </summary>
        public string idkeywords
        {
            get { return _idkeywords; }
            // The idkeywords column is declared with length 250, the only column of that size in
            // this table.
            set { setFieldIfDifferent(ref _idkeywords, value); }
        }


        /// <summary>
        /// Represents the numbercopies column from the stmtrecipient table.
        /// </summary>
        public long numbercopies
        {
            get { return _numbercopies; }
            set { setFieldIfDifferent(ref _numbercopies, value); }
        }


        /// <summary>
        /// Represents the stmtdelivinfonum column from the stmtrecipient table.
        /// </summary>
        public long stmtdelivinfonum
        {
            get { return _stmtdelivinfonum; }
            set { setFieldIfDifferent(ref _stmtdelivinfonum, value); }
        }


        /// <summary>
        /// Represents the emailcc1 column from the stmtrecipient table.
        /// </summary>
        public string emailcc1
        {
            get { return _emailcc1; }
            set { setFieldIfDifferent(ref _emailcc1, value); }
        }


        /// <summary>
        /// Represents the emailcc2 column from the stmtrecipient table.
        /// </summary>
        public string emailcc2
        {
            get { return _emailcc2; }
            set { setFieldIfDifferent(ref _emailcc2, value); }
        }


        /// <summary>
        /// Represents the faxnumcc1 column from the stmtrecipient table.
        /// </summary>
        public string faxnumcc1
        {
            get { return _faxnumcc1; }
            set { setFieldIfDifferent(ref _faxnumcc1, value); }
        }


        /// <summary>
        /// Represents the deliverypriority column from the stmtrecipient table.
        /// </summary>
        public long deliverypriority
        {
            get { return _deliverypriority; }
            set { setFieldIfDifferent(ref _deliverypriority, value); }
        }


        /// <summary>
        /// Represents the deliverytimeframe column from the stmtrecipient table.
        /// </summary>
        public long deliverytimeframe
        {
            get { return _deliverytimeframe; }
            set { setFieldIfDifferent(ref _deliverytimeframe, value); }
        }


        /// <summary>
        /// Represents the pdfpassword column from the stmtrecipient table.
        /// </summary>
        public string pdfpassword
        {
            get { return _pdfpassword; }
            // The pdfpassword column and initvectordata are the two length 255 text columns. They
            // hold values that distribution uses together with cryptotype.
            set { setFieldIfDifferent(ref _pdfpassword, value); }
        }


        /// <summary>
        /// Represents the institution column from the stmtrecipient table.
        /// </summary>
        public long institution
        {
            get { return _institution; }
            set { setFieldIfDifferent(ref _institution, value); }
        }


        /// <summary>
        /// Represents the greetingname column from the stmtrecipient table.
        /// </summary>
        public string greetingname
        {
            get { return _greetingname; }
            // The greetingname column is limited to 30 characters, unlike recipientname at 80.
            set { setFieldIfDifferent(ref _greetingname, value); }
        }


        /// <summary>
        /// Represents the lastupdate column from the stmtrecipient table.
        /// </summary>
        public DateTime lastupdate
        {
            get { return _lastupdate; }
            set { setFieldIfDifferent(ref _lastupdate, value); }
        }


        /// <summary>
        /// Represents the lastdistdate column from the stmtrecipient table.
        /// </summary>
        public DateTime lastdistdate
        {
            get { return _lastdistdate; }
            set { setFieldIfDifferent(ref _lastdistdate, value); }
        }


        /// <summary>
        /// Represents the initvectordata column from the stmtrecipient table.
        /// </summary>
        public string initvectordata
        {
            get { return _initvectordata; }
            set { setFieldIfDifferent(ref _initvectordata, value); }
        }


        /// <summary>
        /// Represents the cryptotype column from the stmtrecipient table.
        /// </summary>
        public long cryptotype
        {
            get { return _cryptotype; }
            set { setFieldIfDifferent(ref _cryptotype, value); }
        }


        /// <summary>
        /// Gets the name of the table this class represents.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The lazy check is not locked. Concurrent first calls each store the same type
                // name, so a race gives the same result.
                if (_tableName == null) {
                    // The value comes from the class name, which equals the table name
                    // "stmtrecipient" only because the two are spelled the same.
                    _tableName = typeof(stmtrecipient).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;


        /// <summary>
        /// Initialize all column fields and associate them with actual columns.
        /// </summary>
        /// <param name="builder">The builder that builds out the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper fills private fields by reference and skips the property setters. The
            // list must pair every field with its own column, and its order mirrors Columns.All
            // and the table definition.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _recipientnum, Columns.RECIPIENTNUM);
                objectMapper.MapColumn(ref _recipientname, Columns.RECIPIENTNAME);
                objectMapper.MapColumn(ref _statementnum, Columns.STATEMENTNUM);
                objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);
                objectMapper.MapColumn(ref _address2, Columns.ADDRESS2);
                objectMapper.MapColumn(ref _address3, Columns.ADDRESS3);
                objectMapper.MapColumn(ref _faxnum, Columns.FAXNUM);
                objectMapper.MapColumn(ref _email, Columns.EMAIL);
                objectMapper.MapColumn(ref _distributionflags, Columns.DISTRIBUTIONFLAGS);
                objectMapper.MapColumn(ref _idkeywords, Columns.IDKEYWORDS);
                objectMapper.MapColumn(ref _numbercopies, Columns.NUMBERCOPIES);
                objectMapper.MapColumn(ref _stmtdelivinfonum, Columns.STMTDELIVINFONUM);
                objectMapper.MapColumn(ref _emailcc1, Columns.EMAILCC1);
                objectMapper.MapColumn(ref _emailcc2, Columns.EMAILCC2);
                objectMapper.MapColumn(ref _faxnumcc1, Columns.FAXNUMCC1);
                objectMapper.MapColumn(ref _deliverypriority, Columns.DELIVERYPRIORITY);
                objectMapper.MapColumn(ref _deliverytimeframe, Columns.DELIVERYTIMEFRAME);
                objectMapper.MapColumn(ref _pdfpassword, Columns.PDFPASSWORD);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _greetingname, Columns.GREETINGNAME);
                objectMapper.MapColumn(ref _lastupdate, Columns.LASTUPDATE);
                objectMapper.MapColumn(ref _lastdistdate, Columns.LASTDISTDATE);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
            });
        }

        /// <summary>
        /// Applies the key provided through the generator to this object
        /// </summary>
        /// <param name="dataSourceName">the name of the datasource containing the max num key table</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means the object has no key yet. A nonzero recipientnum is kept as it is, so
            // calling this twice, or calling it on a loaded row, does not replace an existing key.
            if (recipientnum == 0) 
            {                
                // The key is drawn from the legacy key source of the given data source for
                // StmtRecipient. The generated value replaces the zero placeholder through the
                // property setter.
                recipientnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StmtRecipient);
            }
        }

        /// <summary>
        /// Gets whether or not this object uses non standard key generation
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // This is the only column with a nonzero MaxNumKey, and it is the column that
            // SetMaxnumKey fills. It is also the primary key and the sole column of index
            // stmtrecipient1.
            ColumnDefinition recipientnum = new ColumnDefinition("recipientnum", DataType.Integer)
            {
                Property = "_recipientnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 88
            };
            ColumnDefinition recipientname = new ColumnDefinition("recipientname", DataType.Char, 80L)
            {
                Property = "_recipientname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // The statementnum column here is a plain column with no index, so finding recipients
            // by statement cannot use either index defined below.
            ColumnDefinition statementnum = new ColumnDefinition("statementnum", DataType.Integer)
            {
                Property = "_statementnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition address1 = new ColumnDefinition("address1", DataType.Char, 80L)
            {
                Property = "_address1",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition address2 = new ColumnDefinition("address2", DataType.Char, 80L)
            {
                Property = "_address2",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition address3 = new ColumnDefinition("address3", DataType.Char, 80L)
            {
                Property = "_address3",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition faxnum = new ColumnDefinition("faxnum", DataType.Char, 30L)
            {
                Property = "_faxnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition email = new ColumnDefinition("email", DataType.Char, 80L)
            {
                Property = "_email",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition distributionflags = new ColumnDefinition("distributionflags", DataType.Integer)
            {
                Property = "_distributionflags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // Length 250 sets the upper limit for the idkeywords text stored per recipient.
            ColumnDefinition idkeywords = new ColumnDefinition("idkeywords", DataType.Char, 250L)
            {
                Property = "_idkeywords",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition numbercopies = new ColumnDefinition("numbercopies", DataType.Integer)
            {
                Property = "_numbercopies",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition stmtdelivinfonum = new ColumnDefinition("stmtdelivinfonum", DataType.Integer)
            {
                Property = "_stmtdelivinfonum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition emailcc1 = new ColumnDefinition("emailcc1", DataType.Char, 80L)
            {
                Property = "_emailcc1",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition emailcc2 = new ColumnDefinition("emailcc2", DataType.Char, 80L)
            {
                Property = "_emailcc2",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition faxnumcc1 = new ColumnDefinition("faxnumcc1", DataType.Char, 30L)
            {
                Property = "_faxnumcc1",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition deliverypriority = new ColumnDefinition("deliverypriority", DataType.Integer)
            {
                Property = "_deliverypriority",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition deliverytimeframe = new ColumnDefinition("deliverytimeframe", DataType.Integer)
            {
                Property = "_deliverytimeframe",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // This password column is 255 characters wide and sits next to initvectordata and
            // cryptotype in the same row.
            ColumnDefinition pdfpassword = new ColumnDefinition("pdfpassword", DataType.Char, 255L)
            {
                Property = "_pdfpassword",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // The institution column is not part of the key, but it leads the stmtrecipient2
            // index.
            ColumnDefinition institution = new ColumnDefinition("institution", DataType.Integer)
            {
                Property = "_institution",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition greetingname = new ColumnDefinition("greetingname", DataType.Char, 30L)
            {
                Property = "_greetingname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition lastupdate = new ColumnDefinition("lastupdate", DataType.DateTime)
            {
                Property = "_lastupdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition lastdistdate = new ColumnDefinition("lastdistdate", DataType.DateTime)
            {
                Property = "_lastdistdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition initvectordata = new ColumnDefinition("initvectordata", DataType.Char, 255L)
            {
                Property = "_initvectordata",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition cryptotype = new ColumnDefinition("cryptotype", DataType.Integer)
            {
                Property = "_cryptotype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // The primary key index contains recipientnum alone, so each generated key identifies
            // exactly one recipient row.
            IndexDefinition stmtrecipient1 = new IndexDefinition("stmtrecipient1", new ColumnDefinition[] {recipientnum}, DbSpace.DRANEREL);

    
            // The index is ordered institution first, then recipientname. It serves lookups by
            // institution, or by institution and name, but not by name alone.
            IndexDefinition stmtrecipient2 = new IndexDefinition("stmtrecipient2", new ColumnDefinition[] {institution, recipientname}, DbSpace.DRANEREL);

    
            // The column array order matches Columns.All and the map action, so new columns must
            // be added in all three places. The trailing comma in the array is legal C# and adds
            // no element. This table sits in DbSpace.DRANEREL, whereas stmtrcptxkeyword uses
            // DbSpace.Keyword.
            return new TableDefinition("stmtrecipient", new ColumnDefinition[] {recipientnum, recipientname, statementnum, address1, address2, address3, faxnum, email, distributionflags, idkeywords, numbercopies, stmtdelivinfonum, emailcc1, emailcc2, faxnumcc1, deliverypriority, deliverytimeframe, pdfpassword, institution, greetingname, lastupdate, lastdistdate, initvectordata, cryptotype, }, new IndexDefinition[] {stmtrecipient1, stmtrecipient2}, DbSpace.DRANEREL, typeof(stmtrecipient), "dranerel");
        }
    }
}
