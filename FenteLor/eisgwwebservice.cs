/*
 * Maps one row of the eisgwwebservice table onto a DataObject. Twelve private fields hold the row,
 * and public properties expose them while sending every write through the base class's
 * setFieldIfDifferent. InitializeColumns registers a mapper callback that binds each field by
 * reference to its column. A single static TableDefinition, built by initTableDef when the type is
 * first initialized, is shared by every instance and by the nested Columns class, whose column
 * objects are created against it. Before a new row is stored, SetMaxnumKey fills the key column
 * from the legacy key generator while it is still zero.
 */
namespace FenteLor {
using System;
    using Meldanix.Data;
    using FenteLor.Common;
    using DateTime = System.DateTime;



    /// <summary>
    /// Schema object used in conjuction with DataObjects.
    /// </summary>
    [Serializable]
    public sealed class eisgwwebservice : DataObject
    {
        #region Fields

        /// <summary>
        /// Primary key of the row. Zero, the value a new instance starts with, is what SetMaxnumKey
        /// treats as not yet assigned, so a real key is always nonzero once that method has run.
        /// </summary>
        private long _eiswebservicenum;
        private long _webserviceprojnum;
        /// <summary>
        /// String fields start at the shared default string instead of null, so a freshly built
        /// object already has a value for every char column before anything is mapped or set.
        /// </summary>
        private string _webservicename = Default.ONBASE_DEFAULT_STRING;
        private string _virtualdirname = Default.ONBASE_DEFAULT_STRING;
        private string _wsdlservicename = Default.ONBASE_DEFAULT_STRING;
        private string _uncpath = Default.ONBASE_DEFAULT_STRING;
        private string _altconnectionstr = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Starts at the shared default date, and nothing in this class updates it when the row
        /// changes, so callers set it themselves when a change should be recorded.
        /// </summary>
        private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Held as long but mapped to an int column, so only values inside the int range can
        /// round-trip through the table. The same holds for the other long fields here.
        /// </summary>
        private long _flags;
        private string _certificateinfo = Default.ONBASE_DEFAULT_STRING;
        private string _installupgradecode = Default.ONBASE_DEFAULT_STRING;
        private long _eisgwversion;
        /// <summary>
        /// Cache for TableName. It stays null until that getter first runs.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Built by this static initializer when the type is first initialized. The Columns statics
        /// read this field, and that read forces this type's initializer to run first if it has not
        /// already.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion
        
        /// <summary>
        /// Every instance returns the same static definition, so the schema belongs to the type,
        /// not to each object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
        #region Constructors

        /// <summary>
        /// Leaves every field at its initializer value: the long fields at 0, and the strings and
        /// the date at their shared defaults.
        /// </summary>
        public eisgwwebservice()
            : base()
        {
        }

        #endregion

        #region Properties

        public long eiswebservicenum
        {
            get { return _eiswebservicenum; }
            // The setter never assigns the field directly. It passes the field by reference,
            // together with the column name, to the base class, which decides whether the value
            // changes. Each setter here passes the same lowercase name that its column uses in
            // Columns and ColumnNames.
            set { base.setFieldIfDifferent<long>( ref _eiswebservicenum, value, "eiswebservicenum" ); }
        }

        public long webserviceprojnum
        {
            get { return _webserviceprojnum; }
            // Stored as a plain number. Nothing in this class checks it against any other table.
            set { base.setFieldIfDifferent<long>( ref _webserviceprojnum, value, "webserviceprojnum" ); }
        }

        public string webservicename
        {
            get { return _webservicename; }
            set { base.setFieldIfDifferent<string>( ref _webservicename, value, "webservicename" ); }
        }

        public string virtualdirname
        {
            get { return _virtualdirname; }
            set { base.setFieldIfDifferent<string>( ref _virtualdirname, value, "virtualdirname" ); }
        }

        public string wsdlservicename
        {
            get { return _wsdlservicename; }
            set { base.setFieldIfDifferent<string>( ref _wsdlservicename, value, "wsdlservicename" ); }
        }

        public string uncpath
        {
            get { return _uncpath; }
            set { base.setFieldIfDifferent<string>( ref _uncpath, value, "uncpath" ); }
        }

        public string altconnectionstr
        {
            get { return _altconnectionstr; }
            set { base.setFieldIfDifferent<string>( ref _altconnectionstr, value, "altconnectionstr" ); }
        }

        public DateTime lastmodified
        {
            get { return _lastmodified; }
            set { base.setFieldIfDifferent<DateTime>( ref _lastmodified, value, "lastmodified" ); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent<long>( ref _flags, value, "flags" ); }
        }

        public string certificateinfo
        {
            get { return _certificateinfo; }
            set { base.setFieldIfDifferent<string>( ref _certificateinfo, value, "certificateinfo" ); }
        }

        public string installupgradecode
        {
            get { return _installupgradecode; }
            set { base.setFieldIfDifferent<string>( ref _installupgradecode, value, "installupgradecode" ); }
        }

        public long eisgwversion
        {
            get { return _eisgwversion; }
            // Like flags, this is a long here but an int in the table.
            set { base.setFieldIfDifferent<long>( ref _eisgwversion, value, "eisgwversion" ); }
        }

        /// <summary>
        /// Returns the class name, which is the same string that initTableDef passes to
        /// TableDefinition as the table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy fill without a lock. If two threads race, both compute and store the same
                // string, so the result is the same either way.
                if ( _tableName == null ) {
                    _tableName = typeof(eisgwwebservice).Name;
                }
                return _tableName;
            }
        }

        #endregion
        
        #region Method overrides

        /// <summary>
        /// The delegate registered here moves values between the mapper and the private fields. The
        /// properties are bypassed, so mapping does not go through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The lambda captures this instance, so each MapColumn call receives a reference to
            // the live field and can read or overwrite it. The calls run in the same order as the
            // column definitions in initTableDef.
            builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
            {
                // The key column comes first, matching configColumns[0] and
                // Columns.EISWEBSERVICENUM.
                objectMapper.MapColumn( ref _eiswebservicenum, Columns.EISWEBSERVICENUM );
                objectMapper.MapColumn( ref _webserviceprojnum, Columns.WEBSERVICEPROJNUM );
                objectMapper.MapColumn( ref _webservicename, Columns.WEBSERVICENAME );
                objectMapper.MapColumn( ref _virtualdirname, Columns.VIRTUALDIRNAME );
                objectMapper.MapColumn( ref _wsdlservicename, Columns.WSDLSERVICENAME );
                objectMapper.MapColumn( ref _uncpath, Columns.UNCPATH );
                objectMapper.MapColumn( ref _altconnectionstr, Columns.ALTCONNECTIONSTR );
                objectMapper.MapColumn( ref _lastmodified, Columns.LASTMODIFIED );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                objectMapper.MapColumn( ref _certificateinfo, Columns.CERTIFICATEINFO );
                objectMapper.MapColumn( ref _installupgradecode, Columns.INSTALLUPGRADECODE );
                // Each field of the class appears here exactly once. A new column needs a field, a
                // property, a Columns entry, a ColumnNames constant, a ColumnDefinition and a line
                // here, or its field will never be filled from the table.
                objectMapper.MapColumn( ref _eisgwversion, Columns.EISGWVERSION );
            } );
        }

        /// <summary>
        /// Assigns a key only when none is set yet, and leaves every other field untouched.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
			// Zero marks a missing key. A new object with key 0 gets a generated value, while one
			// whose key was set to, for example, 42 keeps 42. A second call after generation does
			// nothing, because the key is no longer 0.
			if ( this.eiswebservicenum == 0 ) {
				// Goes through the property setter, so the new key is recorded the same way as any
				// other field change made by a caller.
				this.eiswebservicenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.EISWebServiceNum );
			}
		   
        }

        /// <summary>
        /// Reports that this type does not use non-standard key generation. SetMaxnumKey above is
        /// where its key value comes from.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        
        #endregion

        #region Columns

        /// <summary>
        /// SQL columns to use in expressions.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #1 of 12 | Is Primary Key
            ///MaxNumKey: 883 | Key Columns: eiswebservicenum
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn EISWEBSERVICENUM = DatabaseColumn.Create<IntegerColumn>( "eiswebservicenum", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #2 of 12
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn WEBSERVICEPROJNUM = DatabaseColumn.Create<IntegerColumn>( "webserviceprojnum", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #3 of 12
            ///Data type: char | Length(bytes): 128 
            /// </summary>
            public static readonly CharColumn WEBSERVICENAME = DatabaseColumn.Create<CharColumn>( "webservicename", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #4 of 12
            ///Data type: char | Length(bytes): 80 
            /// </summary>
            public static readonly CharColumn VIRTUALDIRNAME = DatabaseColumn.Create<CharColumn>( "virtualdirname", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #5 of 12
            ///Data type: char | Length(bytes): 80 
            /// </summary>
            public static readonly CharColumn WSDLSERVICENAME = DatabaseColumn.Create<CharColumn>( "wsdlservicename", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #6 of 12
            ///Data type: char | Length(bytes): 255 
            /// </summary>
            public static readonly CharColumn UNCPATH = DatabaseColumn.Create<CharColumn>( "uncpath", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #7 of 12
            ///Data type: char | Length(bytes): 250 
            /// </summary>
            public static readonly CharColumn ALTCONNECTIONSTR = DatabaseColumn.Create<CharColumn>( "altconnectionstr", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #8 of 12
            ///Data Type: datetime
            /// </summary>
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>( "lastmodified", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #9 of 12
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #10 of 12
            ///Data type: char | Length(bytes): 255 
            /// </summary>
            public static readonly CharColumn CERTIFICATEINFO = DatabaseColumn.Create<CharColumn>( "certificateinfo", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #11 of 12
            ///Data type: char | Length(bytes): 60 
            /// </summary>
            public static readonly CharColumn INSTALLUPGRADECODE = DatabaseColumn.Create<CharColumn>( "installupgradecode", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebservice
            ///Column #12 of 12
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn EISGWVERSION = DatabaseColumn.Create<IntegerColumn>( "eisgwversion", _tableDef );

            /// <summary>
            /// A static instance of a DatabaseColumn object corresponding to all Columns for this DataObject.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { EISWEBSERVICENUM, WEBSERVICEPROJNUM, WEBSERVICENAME, VIRTUALDIRNAME, 
                WSDLSERVICENAME, UNCPATH, ALTCONNECTIONSTR, LASTMODIFIED, FLAGS, CERTIFICATEINFO, INSTALLUPGRADECODE, EISGWVERSION } );
        }
        
        /// <summary>
        /// A collection of column name constants using this DataObject.
        /// </summary>
		public static class ColumnNames
        {
			/// <summary>
            /// Corresponds to the 'EISWEBSERVICENUM' column.
            /// </summary>
            public const string EISWEBSERVICENUM = "eiswebservicenum";
            /// <summary>
            /// Corresponds to the 'WEBSERVICEPROJNUM' column.
            /// </summary>
            public const string WEBSERVICEPROJNUM = "webserviceprojnum";
            /// <summary>
            /// Corresponds to the 'WEBSERVICENAME' column.
            /// </summary>
            public const string WEBSERVICENAME = "webservicename";
            /// <summary>
            /// Corresponds to the 'VIRTUALDIRNAME' column.
            /// </summary>
            public const string VIRTUALDIRNAME = "virtualdirname";
            /// <summary>
            /// Corresponds to the 'WSDLSERVICENAME' column.
            /// </summary>
            public const string WSDLSERVICENAME = "wsdlservicename";
            /// <summary>
            /// Corresponds to the 'UNCPATH' column.
            /// </summary>
            public const string UNCPATH = "uncpath";
            /// <summary>
            /// Corresponds to the 'ALTCONNECTIONSTR' column.
            /// </summary>
            public const string ALTCONNECTIONSTR = "altconnectionstr";
            /// <summary>
            /// Corresponds to the 'LASTMODIFIED' column.
            /// </summary>
            public const string LASTMODIFIED = "lastmodified";
            /// <summary>
            /// Corresponds to the 'FLAGS' column.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Corresponds to the 'CERTIFICATEINFO' column.
            /// </summary>
            public const string CERTIFICATEINFO = "certificateinfo";
            /// <summary>
            /// Corresponds to the 'INSTALLUPGRADECODE' column.
            /// </summary>
            public const string INSTALLUPGRADECODE = "installupgradecode";
            /// <summary>
            /// Corresponds to the 'EISGWVERSION' column.
            /// </summary>
            public const string EISGWVERSION = "eisgwversion";
        }
        
        #endregion

        #region Structure initTableDef

        /// <summary>
        /// Builds the schema once: twelve column definitions in the same order as the fields and
        /// Columns, one unique index on the key, and the table definition that ties them to this
        /// type and its table name.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Positions in this array matter. The index below takes configColumns[0] by position,
            // so moving the key column would make the index cover a different column with no
            // error.
            ColumnDefinition[] configColumns = new ColumnDefinition[]
            {
                new ColumnDefinition("eiswebservicenum", DataType.Integer)
                {
                    // Names the private backing field, not the public property. It has to be
                    // updated together with the field if either one is renamed.
                    Property = "_eiswebservicenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 883
                },
                new ColumnDefinition("webserviceprojnum", DataType.Integer)
                {
                    Property = "_webserviceprojnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("webservicename", DataType.Char, 128)
                {
                    Property = "_webservicename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("virtualdirname", DataType.Char, 80)
                {
                    Property = "_virtualdirname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("wsdlservicename", DataType.Char, 80)
                {
                    Property = "_wsdlservicename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("uncpath", DataType.Char, 255)
                {
                    Property = "_uncpath",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("altconnectionstr", DataType.Char, 250)
                {
                    Property = "_altconnectionstr",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("lastmodified", DataType.DateTime)
                {
                    Property = "_lastmodified",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("certificateinfo", DataType.Char, 255)
                {
                    Property = "_certificateinfo",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("installupgradecode", DataType.Char, 60)
                {
                    Property = "_installupgradecode",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("eisgwversion", DataType.Integer)
                {
                    Property = "_eisgwversion",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The index definitions were sorted by index name.
            IndexDefinition[] configIndexes = new IndexDefinition[]
            {
                new IndexDefinition("eisgwwebservice1", new ColumnDefinition[] { configColumns[0] }, DbSpace.DataSpace)
                {
                    // Unique on the key column alone, so two rows cannot share an eiswebservicenum
                    // value.
                    IsUnique = true
                }
            };

            // Create the table definition
            // The owner name "dranerel" is the same for all the tables shown.
            return new TableDefinition( "eisgwwebservice", configColumns, configIndexes, DbSpace.DataSpace,
                typeof(FenteLor.eisgwwebservice), "dranerel" );
        }
	    #endregion
    }
}
