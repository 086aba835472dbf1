/*
 * Maps one row of the eacuserrequest table to an object through the Meldanix.Data DataObject base.
 * The static initTableDef builds the table's 18 column definitions and 2 indexes once, and stores
 * them in _tableDef. The nested Columns class binds a typed column object to each name in that
 * definition. InitializeColumns gives the mapper a ref to each backing field, paired with its
 * column. Public properties read the backing fields directly and write through
 * setFieldIfDifferent, passing the column name. SetMaxnumKey fills the primary key from
 * KeyGenerator only while it is still 0, so a key assigned earlier is never replaced.
 */
using System;
using Meldanix.Data;

#pragma warning disable 1591

namespace FenteLor {
    ///<summary>
    /// This represents the entity "eacuserrequest".
    ///</summary>
    [Serializable]
    public sealed class eacuserrequest : DataObject {
        
        #region Schema Definition
        /// <summary>
        /// Each entry is created against _tableDef. The first read of any entry initializes this
        /// nested class, which reads the outer static _tableDef, so initTableDef has already run by
        /// the time these columns bind to it. Every name here matches a column built in
        /// initTableDef.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// IntegerColumn is used for each column the definition declares as DataType.Long,
            /// CharColumn for each DataType.Char column, and DateTimeColumn for the one
            /// DataType.DateTime column.
            /// </summary>
            public static readonly IntegerColumn EACUSERREQUESTNUM
                  = DatabaseColumn.Create<IntegerColumn>("eacuserrequestnum", _tableDef);
            public static readonly CharColumn EACUSERREQUESTID
                  = DatabaseColumn.Create<CharColumn>("eacuserrequestid", _tableDef);
            public static readonly CharColumn USERNAME
                  = DatabaseColumn.Create<CharColumn>("username", _tableDef);
            public static readonly CharColumn EACPASSWORD
                  = DatabaseColumn.Create<CharColumn>("eacpassword", _tableDef);
            public static readonly CharColumn EACFIRSTNAME
                  = DatabaseColumn.Create<CharColumn>("eacfirstname", _tableDef);
            public static readonly CharColumn EACLASTNAME
                  = DatabaseColumn.Create<CharColumn>("eaclastname", _tableDef);
            public static readonly CharColumn EMAILADDRESS
                  = DatabaseColumn.Create<CharColumn>("emailaddress", _tableDef);
            public static readonly CharColumn PHONENUMBER
                  = DatabaseColumn.Create<CharColumn>("phonenumber", _tableDef);
            public static readonly CharColumn CELLNUMBER
                  = DatabaseColumn.Create<CharColumn>("cellnumber", _tableDef);
            public static readonly IntegerColumn USERNUM
                  = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn ADMINUSERNUM
                  = DatabaseColumn.Create<IntegerColumn>("adminusernum", _tableDef);
            public static readonly IntegerColumn EXTERNALCLIENTNUM
                  = DatabaseColumn.Create<IntegerColumn>("externalclientnum", _tableDef);
            public static readonly IntegerColumn PSWDENCRYPTTYPE
                  = DatabaseColumn.Create<IntegerColumn>("pswdencrypttype", _tableDef);
            public static readonly IntegerColumn OBUNIQUEID
                  = DatabaseColumn.Create<IntegerColumn>("obuniqueid", _tableDef);
            public static readonly CharColumn RESETTOKEN
                  = DatabaseColumn.Create<CharColumn>("resettoken", _tableDef);
            public static readonly DateTimeColumn TOKENCREATIONTIMESTAMP
                  = DatabaseColumn.Create<DateTimeColumn>("tokencreationtimestamp", _tableDef);
            public static readonly IntegerColumn HASTOKENBEENUSED
                  = DatabaseColumn.Create<IntegerColumn>("hastokenbeenused", _tableDef);
            public static readonly IntegerColumn QUESTIONTOUSE
                  = DatabaseColumn.Create<IntegerColumn>("questiontouse", _tableDef);
            /// <summary>
            /// All lists the 18 columns in the same order as columnDef indexes 0 to 17. A new
            /// column therefore needs an entry here, in Columns, in ColumnNames, in the map action
            /// and in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                EACUSERREQUESTNUM, 
                EACUSERREQUESTID, 
                USERNAME, 
                EACPASSWORD, 
                EACFIRSTNAME, 
                EACLASTNAME, 
                EMAILADDRESS, 
                PHONENUMBER, 
                CELLNUMBER, 
                USERNUM, 
                ADMINUSERNUM, 
                EXTERNALCLIENTNUM, 
                PSWDENCRYPTTYPE, 
                OBUNIQUEID, 
                RESETTOKEN, 
                TOKENCREATIONTIMESTAMP, 
                HASTOKENBEENUSED, 
                QUESTIONTOUSE
            });
        }
        
        /// <summary>
        /// These are plain string constants equal to the names passed to DatabaseColumn.Create, the
        /// property setters and ColumnDefinition. Being const, they can be used where a
        /// compile-time value is required, such as attribute arguments or switch labels. They are
        /// also copied into calling code at compile time, so a rename here reaches callers only
        /// once those are rebuilt.
        /// </summary>
        public static class ColumnNames {
            public const string EACUSERREQUESTNUM = "eacuserrequestnum";
            public const string EACUSERREQUESTID = "eacuserrequestid";
            public const string USERNAME = "username";
            public const string EACPASSWORD = "eacpassword";
            public const string EACFIRSTNAME = "eacfirstname";
            public const string EACLASTNAME = "eaclastname";
            public const string EMAILADDRESS = "emailaddress";
            public const string PHONENUMBER = "phonenumber";
            public const string CELLNUMBER = "cellnumber";
            public const string USERNUM = "usernum";
            public const string ADMINUSERNUM = "adminusernum";
            public const string EXTERNALCLIENTNUM = "externalclientnum";
            public const string PSWDENCRYPTTYPE = "pswdencrypttype";
            public const string OBUNIQUEID = "obuniqueid";
            public const string RESETTOKEN = "resettoken";
            public const string TOKENCREATIONTIMESTAMP = "tokencreationtimestamp";
            public const string HASTOKENBEENUSED = "hastokenbeenused";
            public const string QUESTIONTOUSE = "questiontouse";
        }

        /// <summary>
        /// Returns the single shared definition built by initTableDef, the same instance the
        /// Columns entries were created against.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        #endregion

        #region Fields and Accessors

        /// <summary>
        /// Has no initializer, so it starts at 0, the value SetMaxnumKey reads as not yet assigned.
        /// </summary>
        private long _eacuserrequestnum;
        ///<summary>
        /// Primary key for EACUserRequest table.
        ///</summary>
        public long eacuserrequestnum {
            get { return _eacuserrequestnum; }
            // Each setter passes its own column name as a string to setFieldIfDifferent. That
            // string matches the ColumnNames constant, so renaming a column means updating it here
            // as well.
            set { setFieldIfDifferent(ref _eacuserrequestnum, value, "eacuserrequestnum"); }
        }

        /// <summary>
        /// String fields start from the shared default string rather than null, while the long
        /// fields start at 0.
        /// </summary>
        private string _eacuserrequestid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// Unique identifier used to identify a specific EACUserRequest.
        ///</summary>
        public string eacuserrequestid {
            get { return _eacuserrequestid; }
            // initTableDef declares this column as Char with length 36.
            set { setFieldIfDifferent(ref _eacuserrequestid, value, "eacuserrequestid"); }
        }

        private string _username = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// Username.
        ///</summary>
        public string username {
            get { return _username; }
            // initTableDef declares this column as Char with length 75.
            set { setFieldIfDifferent(ref _username, value, "username"); }
        }

        private string _eacpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// Password.
        ///</summary>
        public string eacpassword {
            get { return _eacpassword; }
            // Declared as Char with length 100. pswdencrypttype is stored beside it in a separate
            // Long column.
            set { setFieldIfDifferent(ref _eacpassword, value, "eacpassword"); }
        }

        private string _eacfirstname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// First name.
        ///</summary>
        public string eacfirstname {
            get { return _eacfirstname; }
            set { setFieldIfDifferent(ref _eacfirstname, value, "eacfirstname"); }
        }

        private string _eaclastname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// Last name.
        ///</summary>
        public string eaclastname {
            get { return _eaclastname; }
            // Declared with length 150, longer than the 100 given to eacfirstname.
            set { setFieldIfDifferent(ref _eaclastname, value, "eaclastname"); }
        }

        private string _emailaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// Email address.
        ///</summary>
        public string emailaddress {
            get { return _emailaddress; }
            // Declared with length 255, the widest Char column in this table.
            set { setFieldIfDifferent(ref _emailaddress, value, "emailaddress"); }
        }

        private string _phonenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// Phone number.
        ///</summary>
        public string phonenumber {
            get { return _phonenumber; }
            set { setFieldIfDifferent(ref _phonenumber, value, "phonenumber"); }
        }

        private string _cellnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// Cell number.
        ///</summary>
        public string cellnumber {
            get { return _cellnumber; }
            // Declared with length 15, shorter than the 32 allowed for phonenumber.
            set { setFieldIfDifferent(ref _cellnumber, value, "cellnumber"); }
        }

        /// <summary>
        /// Like adminusernum and externalclientnum, this long has no initializer and so starts at
        /// 0.
        /// </summary>
        private long _usernum;
        ///<summary>
        /// Stores the associated user number if there is one.
        ///</summary>
        public long usernum {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        private long _adminusernum;
        ///<summary>
        /// Stores the associated admin user number if there is one.
        ///</summary>
        public long adminusernum {
            get { return _adminusernum; }
            set { setFieldIfDifferent(ref _adminusernum, value, "adminusernum"); }
        }

        private long _externalclientnum;
        ///<summary>
        /// Stores the associated external client number if there is one.
        ///</summary>
        public long externalclientnum {
            get { return _externalclientnum; }
            // Shares its column name with the primary key column of externalclient. The only
            // indexes declared here are on eacuserrequestnum and resettoken.
            set { setFieldIfDifferent(ref _externalclientnum, value, "externalclientnum"); }
        }

        private long _pswdencrypttype;
        ///<summary>
        /// The type of password encryption that will be used from Utilities.cs.
        ///</summary>
        public long pswdencrypttype {
            get { return _pswdencrypttype; }
            set { setFieldIfDifferent(ref _pswdencrypttype, value, "pswdencrypttype"); }
        }

        private long _obuniqueid;
        ///<summary>
        /// The API number of the computer the user is logged into Meldanix Access from.
        ///</summary>
        public long obuniqueid {
            get { return _obuniqueid; }
            set { setFieldIfDifferent(ref _obuniqueid, value, "obuniqueid"); }
        }

        /// <summary>
        /// Declared as Char with length 100. It is the only non-key column with an index,
        /// eacuserrequest2, on which IsUnique is not set.
        /// </summary>
        private string _resettoken = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// The token used for resetting the users password after the message 'forgot password' is sent. This current implementation makes sure that the token is used only once.
        ///</summary>
        public string resettoken {
            get { return _resettoken; }
            set { setFieldIfDifferent(ref _resettoken, value, "resettoken"); }
        }

        /// <summary>
        /// Starts from the shared default DateTime value instead of the type's zero value.
        /// </summary>
        private DateTime _tokencreationtimestamp = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        ///<summary>
        /// Collects data for the time a token was created for a specific eacuserrequest instance.
        ///</summary>
        public DateTime tokencreationtimestamp {
            get { return _tokencreationtimestamp; }
            set { setFieldIfDifferent(ref _tokencreationtimestamp, value, "tokencreationtimestamp"); }
        }

        /// <summary>
        /// Kept as a long in a DataType.Long column, not a bool, so callers compare numbers rather
        /// than test a flag.
        /// </summary>
        private long _hastokenbeenused;
        ///<summary>
        /// Collects data to see if a token was created in a particular instance.
        ///</summary>
        public long hastokenbeenused {
            get { return _hastokenbeenused; }
            set { setFieldIfDifferent(ref _hastokenbeenused, value, "hastokenbeenused"); }
        }

        /// <summary>
        /// Has no summary. Like the other long fields, it maps to a DataType.Long column and starts
        /// at 0.
        /// </summary>
        private long _questiontouse;
        public long questiontouse {
            get { return _questiontouse; }
            set { setFieldIfDifferent(ref _questiontouse, value, "questiontouse"); }
        }

        #endregion

        #region Static Fields and Accessors

        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
        ///<summary>
        /// The name of the table that this object represents.
        ///</summary>
        public static string TableName {
            // Caches typeof(eacuserrequest).Name, which is "eacuserrequest", the same string
            // passed as the table name to TableDefinition. Renaming the class would change this
            // value but not that one.
            get {
                if (_tableName == null) {
                    _tableName = typeof (eacuserrequest).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Column Initializing

        /// <summary>
        /// The map action receives refs to the private backing fields, not the properties. Whatever
        /// the mapper writes therefore lands in the fields without passing through
        /// setFieldIfDifferent. Each field is paired with the Columns entry of the same name.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _eacuserrequestnum, Columns.EACUSERREQUESTNUM);
                objectMapper.MapColumn(ref _eacuserrequestid, Columns.EACUSERREQUESTID);
                objectMapper.MapColumn(ref _username, Columns.USERNAME);
                objectMapper.MapColumn(ref _eacpassword, Columns.EACPASSWORD);
                objectMapper.MapColumn(ref _eacfirstname, Columns.EACFIRSTNAME);
                objectMapper.MapColumn(ref _eaclastname, Columns.EACLASTNAME);
                objectMapper.MapColumn(ref _emailaddress, Columns.EMAILADDRESS);
                objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
                objectMapper.MapColumn(ref _cellnumber, Columns.CELLNUMBER);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _adminusernum, Columns.ADMINUSERNUM);
                objectMapper.MapColumn(ref _externalclientnum, Columns.EXTERNALCLIENTNUM);
                objectMapper.MapColumn(ref _pswdencrypttype, Columns.PSWDENCRYPTTYPE);
                objectMapper.MapColumn(ref _obuniqueid, Columns.OBUNIQUEID);
                objectMapper.MapColumn(ref _resettoken, Columns.RESETTOKEN);
                objectMapper.MapColumn(ref _tokencreationtimestamp, Columns.TOKENCREATIONTIMESTAMP);
                objectMapper.MapColumn(ref _hastokenbeenused, Columns.HASTOKENBEENUSED);
                objectMapper.MapColumn(ref _questiontouse, Columns.QUESTIONTOUSE);
            });
        }

        #endregion

        #region Table Definition

        /// <summary>
        /// Built by initTableDef when the class's static fields are initialized, so every instance
        /// and every Columns entry share one definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Assigns a key only when the current key is 0. A new object with eacuserrequestnum 0 gets
        /// KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EACUserRequestNum), while one
        /// already holding, say, 42 keeps 42. The assignment goes through the property, so it
        /// reaches setFieldIfDifferent.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        	if (_eacuserrequestnum == 0) {
        		eacuserrequestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EACUserRequestNum);
        	}
        }
        
        /// <summary>
        /// Returns false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Fills the column array in the fixed order 0 to 17 that Columns.All and the map action
        /// follow. The array length of 18 must equal the number of slots filled, since any slot
        /// left unassigned stays null.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columnDef = new ColumnDefinition[18]; 
            columnDef[0] = new ColumnDefinition("eacuserrequestnum", DataType.Long);
            // Property holds the name of the private backing field as a string, not the public
            // property name, so renaming a field means changing this string too.
            columnDef[0].Property = "_eacuserrequestnum";
            // Only this column is marked primary, and it carries the only nonzero MaxNumKey in the
            // table.
            columnDef[0].IsPrimary = true;
            columnDef[0].IsIdentity = false;
            columnDef[0].MaxNumKey = 798;
            // Char columns take a third argument giving their length, while Long and DateTime
            // columns take none.
            columnDef[1] = new ColumnDefinition("eacuserrequestid", DataType.Char, 36);
            columnDef[1].Property = "_eacuserrequestid";
            columnDef[1].IsPrimary = false;
            columnDef[1].IsIdentity = false;
            columnDef[1].MaxNumKey = 0;
            columnDef[2] = new ColumnDefinition("username", DataType.Char, 75);
            columnDef[2].Property = "_username";
            columnDef[2].IsPrimary = false;
            columnDef[2].IsIdentity = false;
            columnDef[2].MaxNumKey = 0;
            columnDef[3] = new ColumnDefinition("eacpassword", DataType.Char, 100);
            columnDef[3].Property = "_eacpassword";
            columnDef[3].IsPrimary = false;
            columnDef[3].IsIdentity = false;
            columnDef[3].MaxNumKey = 0;
            columnDef[4] = new ColumnDefinition("eacfirstname", DataType.Char, 100);
            columnDef[4].Property = "_eacfirstname";
            columnDef[4].IsPrimary = false;
            columnDef[4].IsIdentity = false;
            columnDef[4].MaxNumKey = 0;
            columnDef[5] = new ColumnDefinition("eaclastname", DataType.Char, 150);
            columnDef[5].Property = "_eaclastname";
            columnDef[5].IsPrimary = false;
            columnDef[5].IsIdentity = false;
            columnDef[5].MaxNumKey = 0;
            columnDef[6] = new ColumnDefinition("emailaddress", DataType.Char, 255);
            columnDef[6].Property = "_emailaddress";
            columnDef[6].IsPrimary = false;
            columnDef[6].IsIdentity = false;
            columnDef[6].MaxNumKey = 0;
            columnDef[7] = new ColumnDefinition("phonenumber", DataType.Char, 32);
            columnDef[7].Property = "_phonenumber";
            columnDef[7].IsPrimary = false;
            columnDef[7].IsIdentity = false;
            columnDef[7].MaxNumKey = 0;
            columnDef[8] = new ColumnDefinition("cellnumber", DataType.Char, 15);
            columnDef[8].Property = "_cellnumber";
            columnDef[8].IsPrimary = false;
            columnDef[8].IsIdentity = false;
            columnDef[8].MaxNumKey = 0;
            columnDef[9] = new ColumnDefinition("usernum", DataType.Long);
            columnDef[9].Property = "_usernum";
            columnDef[9].IsPrimary = false;
            columnDef[9].IsIdentity = false;
            columnDef[9].MaxNumKey = 0;
            columnDef[10] = new ColumnDefinition("adminusernum", DataType.Long);
            columnDef[10].Property = "_adminusernum";
            columnDef[10].IsPrimary = false;
            columnDef[10].IsIdentity = false;
            columnDef[10].MaxNumKey = 0;
            columnDef[11] = new ColumnDefinition("externalclientnum", DataType.Long);
            columnDef[11].Property = "_externalclientnum";
            columnDef[11].IsPrimary = false;
            columnDef[11].IsIdentity = false;
            columnDef[11].MaxNumKey = 0;
            columnDef[12] = new ColumnDefinition("pswdencrypttype", DataType.Long);
            columnDef[12].Property = "_pswdencrypttype";
            columnDef[12].IsPrimary = false;
            columnDef[12].IsIdentity = false;
            columnDef[12].MaxNumKey = 0;
            columnDef[13] = new ColumnDefinition("obuniqueid", DataType.Long);
            columnDef[13].Property = "_obuniqueid";
            columnDef[13].IsPrimary = false;
            columnDef[13].IsIdentity = false;
            columnDef[13].MaxNumKey = 0;
            columnDef[14] = new ColumnDefinition("resettoken", DataType.Char, 100);
            columnDef[14].Property = "_resettoken";
            columnDef[14].IsPrimary = false;
            columnDef[14].IsIdentity = false;
            columnDef[14].MaxNumKey = 0;
            columnDef[15] = new ColumnDefinition("tokencreationtimestamp", DataType.DateTime);
            columnDef[15].Property = "_tokencreationtimestamp";
            columnDef[15].IsPrimary = false;
            columnDef[15].IsIdentity = false;
            columnDef[15].MaxNumKey = 0;
            columnDef[16] = new ColumnDefinition("hastokenbeenused", DataType.Long);
            columnDef[16].Property = "_hastokenbeenused";
            columnDef[16].IsPrimary = false;
            columnDef[16].IsIdentity = false;
            columnDef[16].MaxNumKey = 0;
            columnDef[17] = new ColumnDefinition("questiontouse", DataType.Long);
            columnDef[17].Property = "_questiontouse";
            columnDef[17].IsPrimary = false;
            columnDef[17].IsIdentity = false;
            columnDef[17].MaxNumKey = 0;

            // There are two indexes. eacuserrequest1 is on the primary key and is marked unique.
            // eacuserrequest2 is on columnDef[14], resettoken, and has no IsUnique set.
            IndexDefinition[] indexDef = new IndexDefinition[2];
            indexDef[0] = new IndexDefinition("eacuserrequest1", new ColumnDefinition[] { columnDef[0]}, DbSpace.Index);
            indexDef[0].IsUnique = true;
            // The index refers to the column by array position, so reordering columnDef means
            // updating 14 here to keep the index on resettoken.
            indexDef[1] = new IndexDefinition("eacuserrequest2", new ColumnDefinition[] { columnDef[14]}, DbSpace.Index);
            // The "dranerel" argument and the type passed here tie this definition back to the
            // eacuserrequest class.
            return new TableDefinition("eacuserrequest", columnDef, indexDef, DbSpace.Table, typeof(eacuserrequest), "dranerel");
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its initializer value, so the key is 0 until SetMaxnumKey or a
        /// caller sets it.
        /// </summary>
        public eacuserrequest() {
        }

        #endregion
    }
}
#pragma warning restore 1591
