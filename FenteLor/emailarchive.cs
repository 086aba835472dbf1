/*
 * Maps rows of the emailarchive table onto a serializable object; each row describes an archive
 * database by logical name, server name, connection string, version, a start and end date, and two
 * integer settings. The static definition from initTableDef marks emailarchivenum as the only
 * primary key, with MaxNumKey 220. The Columns entries are built against that definition, and
 * InitializeColumns binds all nine fields to them. SetMaxnumKey fills in the key from KeyGenerator
 * for the given data source only while the key is still zero; a record that already has a nonzero
 * key keeps it.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///     Represents a record in the database table 'emailarchive'
    /// </summary>
    [Serializable]
    public sealed class emailarchive : DataObject
    {
        #region Columns

        /// <summary>
        /// Each entry pairs a ColumnNames constant with _tableDef. Reading any entry runs the outer
        /// static initializer first, so the definition exists by the time Create uses it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EMAILARCHIVENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILARCHIVENUM, _tableDef);
            public static readonly CharColumn DBLOGICALNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DBLOGICALNAME, _tableDef);
            public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.STARTDATE, _tableDef);
            public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ENDDATE, _tableDef);
            public static readonly CharColumn DBSERVERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DBSERVERNAME, _tableDef);
            public static readonly CharColumn CONNECTSTRING = DatabaseColumn.Create<CharColumn>(ColumnNames.CONNECTSTRING, _tableDef);
            public static readonly CharColumn DBVERSION = DatabaseColumn.Create<CharColumn>(ColumnNames.DBVERSION, _tableDef);
            public static readonly IntegerColumn DBONLINE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DBONLINE, _tableDef);
            public static readonly IntegerColumn STANDARDLOGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STANDARDLOGIN, _tableDef);
            
            /// <summary>
            /// Lists the nine columns in initTableDef order, with the key column first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                EMAILARCHIVENUM,
                DBLOGICALNAME,
                STARTDATE,
                ENDDATE,
                DBSERVERNAME,
                CONNECTSTRING,
                DBVERSION,
                DBONLINE,
                STANDARDLOGIN
            });
        }

        /// <summary>
        /// Each constant is spelled exactly like the matching column name in initTableDef and the
        /// name the property passes to setFieldIfDifferent.
        /// </summary>
        public static class ColumnNames
        {
            public const string EMAILARCHIVENUM = @"emailarchivenum";
            public const string DBLOGICALNAME = @"dblogicalname";
            public const string STARTDATE = @"startdate";
            public const string ENDDATE = @"enddate";
            public const string DBSERVERNAME = @"dbservername";
            public const string CONNECTSTRING = @"connectstring";
            public const string DBVERSION = @"dbversion";
            public const string DBONLINE = @"dbonline";
            public const string STANDARDLOGIN = @"standardlogin";
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Create an EmailArchive in empty state.
        /// </summary>
        public emailarchive() { }

        #endregion

        /// <summary>
        /// Gets the TableDefinition that will be used for the object. Will override
        /// whatever it might be in characteristics and can be overridden when calling
        /// Save()
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every emailarchive uses the same column and
            // key metadata.
            return _tableDef;
        }

        #region Private fields and defaults
        /// <summary>
        /// There is no initializer, so a new object's key is 0, the value SetMaxnumKey reads as not
        /// yet keyed.
        /// </summary>
        private long _emailarchivenum;
        private string _dblogicalname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Both dates start at the shared default date from Default. This class enforces no order
        /// between startdate and enddate.
        /// </summary>
        private DateTime _startdate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _enddate = Default.ONBASE_DEFAULT_DATETIME;
        private string _dbservername = Default.ONBASE_DEFAULT_STRING;
        private string _connectstring = Default.ONBASE_DEFAULT_STRING;
        private string _dbversion = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// dbonline and standardlogin start at 0 and are plain longs backing DataType.Integer
        /// columns; this class gives no meaning to their values.
        /// </summary>
        private long _dbonline;
        private long _standardlogin;

        /// <summary>
        /// Built once by the type initializer and shared by all instances and by the Columns
        /// entries.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Public Properties

        /// <summary>
        /// Represents the database column 'emailarchivenum'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// Primary key column.
        /// Max Key Digits : 220
        /// </remarks>
        public Int64 emailarchivenum
        {
            get { return _emailarchivenum; }
            // Assigning a nonzero value here, for example 42, makes SetMaxnumKey keep 42.
            // Assigning 0 makes the next SetMaxnumKey call draw a new key.
            set { setFieldIfDifferent(ref _emailarchivenum, value, "emailarchivenum"); }
        }

        /// <summary>
        /// Represents the database column 'dblogicalname'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 128. 
        /// </remarks>
        public String dblogicalname
        {
            get { return _dblogicalname; }
            // The 128-character limit comes from the column definition; no length check is made in
            // this class.
            set { setFieldIfDifferent(ref _dblogicalname, value, "dblogicalname"); }
        }

        /// <summary>
        /// Represents the database column 'startdate'.
        /// </summary>
        /// <remarks>
        /// DateTime type
        /// </remarks>
        public DateTime startdate
        {
            get { return _startdate; }
            set { setFieldIfDifferent(ref _startdate, value, "startdate"); }
        }

        /// <summary>
        /// Represents the database column 'enddate'.
        /// </summary>
        /// <remarks>
        /// DateTime type
        /// </remarks>
        public DateTime enddate
        {
            get { return _enddate; }
            set { setFieldIfDifferent(ref _enddate, value, "enddate"); }
        }

        /// <summary>
        /// Represents the database column 'dbservername'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 128. 
        /// </remarks>
        public String dbservername
        {
            get { return _dbservername; }
            set { setFieldIfDifferent(ref _dbservername, value, "dbservername"); }
        }

        /// <summary>
        /// Represents the database column 'connectstring'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 512. 
        /// </remarks>
        public String connectstring
        {
            get { return _connectstring; }
            // The column allows up to 512 characters, the widest in this table, but the setter
            // itself does not check the length.
            set { setFieldIfDifferent(ref _connectstring, value, "connectstring"); }
        }

        /// <summary>
        /// Represents the database column 'dbversion'.
        /// </summary>
        /// <remarks>
        /// Character type, maximum length
        /// 8. 
        /// </remarks>
        public String dbversion
        {
            get { return _dbversion; }
            // The column definition limits dbversion to 8 characters; this class does not check
            // what is assigned.
            set { setFieldIfDifferent(ref _dbversion, value, "dbversion"); }
        }

        /// <summary>
        /// Represents the database column 'dbonline'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// </remarks>
        public long dbonline
        {
            get { return _dbonline; }
            set { setFieldIfDifferent(ref _dbonline, value, "dbonline"); }
        }

        /// <summary>
        /// Represents the database column 'standardlogin'.
        /// </summary>
        /// <remarks>
        /// Integer type
        /// </remarks>
        public long standardlogin
        {
            get { return _standardlogin; }
            set { setFieldIfDifferent(ref _standardlogin, value, "standardlogin"); }
        }

        #endregion

        #region Public Accessors

        public static string TableName
        {
            get
            {
                // The name is computed once from typeof(emailarchive).Name, which equals the table
                // name in initTableDef. Racing threads would each store that same string.
                if (null == _tableName)
                {
                    _tableName = typeof(emailarchive).Name;
                }
                return _tableName;
            }
        }

        #region Private fields

        private static string _tableName;
        #endregion Private fields
        #endregion Public Accessors

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all nine fields by reference, in definition order, so loading writes them
            // directly without going through the setters.
            builder.SetMapAction(objectMapper =>
                       {
                           objectMapper.MapColumn(ref _emailarchivenum, emailarchive.Columns.EMAILARCHIVENUM);
                           objectMapper.MapColumn(ref _dblogicalname, emailarchive.Columns.DBLOGICALNAME);
                           objectMapper.MapColumn(ref _startdate, emailarchive.Columns.STARTDATE);
                           objectMapper.MapColumn(ref _enddate, emailarchive.Columns.ENDDATE);
                           objectMapper.MapColumn(ref _dbservername, emailarchive.Columns.DBSERVERNAME);
                           objectMapper.MapColumn(ref _connectstring, emailarchive.Columns.CONNECTSTRING);
                           objectMapper.MapColumn(ref _dbversion, emailarchive.Columns.DBVERSION);
                           objectMapper.MapColumn(ref _dbonline, emailarchive.Columns.DBONLINE);
                           objectMapper.MapColumn(ref _standardlogin, emailarchive.Columns.STANDARDLOGIN);
                       });
        }
        /// <summary>
        /// A new emailarchive has key 0, so the first call stores the key that KeyGenerator returns
        /// for dataSourceName and LegacyKeys.EmailArchiveNum. A second call, or a record loaded
        /// with key 17, skips the generator. Any nonzero value, negative ones included, counts as
        /// already keyed.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only replace a key if the object doesn't already have one
                if (this.emailarchivenum == 0)
                {
                    // The key is requested only when needed, so a record that already has a key
                    // never draws a fresh number from the generator.
                    // The key goes through the property rather than the field, so the change is
                    // recorded by setFieldIfDifferent.
                    this.emailarchivenum = KeyGenerator.GenerateLegacyKey(
                        dataSourceName,
                        LegacyKeys.EmailArchiveNum);
                }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false on every instance, so the only key handling this class adds is
            // SetMaxnumKey.
            get { return false; }
        }

        /// <summary>
        /// Definition of emailarchive
        /// </summary>
        #region TableDefn emailarchive
        internal static TableDefinition initTableDef()
        {
            // emailarchivenum is the only primary column and the only one with a nonzero
            // MaxNumKey, 220, which matches its property remarks. The char lengths 128, 512 and 8
            // match the remarks too. No indexes are defined, and the table goes to
            // DbSpace.Primary.
            TableDefinition defn =
                new TableDefinition(
                    "emailarchive",
                    new ColumnDefinition[] {
                        new ColumnDefinition(
                            "emailarchivenum",
                            DataType.Integer) { Property = "_emailarchivenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 220 },
                        
                        new ColumnDefinition(
                            "dblogicalname",
                            DataType.Char,
                            128) { Property = "_dblogicalname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "startdate",
                            DataType.DateTime) { Property = "_startdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "enddate",
                            DataType.DateTime) { Property = "_enddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "dbservername",
                            DataType.Char,
                            128) { Property = "_dbservername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "connectstring",
                            DataType.Char,
                            512) { Property = "_connectstring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "dbversion",
                            DataType.Char,
                            8) { Property = "_dbversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "dbonline",
                            DataType.Integer) { Property = "_dbonline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        
                        new ColumnDefinition(
                            "standardlogin",
                            DataType.Integer) { Property = "_standardlogin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }

                    },
                    new IndexDefinition[] {
                    },
                    DbSpace.Primary,
                    typeof(emailarchive),
                    "dranerel")
                ;
            return defn;
        }
        #endregion TableDefn
    }
}
