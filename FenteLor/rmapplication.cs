using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// This class is used for interacting with the onbase table rmapplication 
    /// </summary>
    [Serializable()]
    public sealed class rmapplication : DataObject
    {
        /// <summary>
        /// The integer fields have no initializer, so they start at zero. The string fields start
        /// at ONBASE_DEFAULT_STRING instead of null. The trailing number on each string field is
        /// its column length in initTableDef.
        /// </summary>
        Int64 _rmapplicationid;
        /// <summary>
        /// Starting from the shared default string instead of null keeps every string column
        /// holding a value before the first load or set.
        /// </summary>
        string _appgroupname = Common.Default.ONBASE_DEFAULT_STRING; // 51
        Int64 _appsessionscriptid;
        /// <summary>
        /// btrackchanges and btrackmemochanges are stored as 64-bit integers, not booleans. Any
        /// integer value passes through unchanged.
        /// </summary>
        Int64 _btrackchanges;
        Int64 _btrackmemochanges;
        Int64 _calendarid;
        Int64 _commonscriptid;
        Int64 _defaultcatalogid;
        Int64 _defaultfilterid;
        Int64 _filterbarposition;
        Int64 _filterbarwidth;
        Int64 _logversion;
        Int64 _maxfavorites;
        Int64 _maxhistory;
        /// <summary>
        /// The length note here must stay equal to the Char length given for rmapplicationname in
        /// initTableDef.
        /// </summary>
        string _rmapplicationname = Common.Default.ONBASE_DEFAULT_STRING; // 100
        string _useridentity = Common.Default.ONBASE_DEFAULT_STRING; // 100
        string _globalid = Common.Default.ONBASE_DEFAULT_STRING; // 40
        /// <summary>
        /// flags is one integer column. This class sets no bit meanings on it.
        /// </summary>
        Int64 _flags;
        /// <summary>
        /// Starts at the shared default string like the other text columns.
        /// </summary>
        string _encryptedpassword = Common.Default.ONBASE_DEFAULT_STRING; // 255
        Int64 _encryptiontype;
        Int64 _obuniqueid;
        Int64 _rmdescriptionid;

        /// <summary>
        /// Returns the table definition associated with this instance.
        /// </summary>
        /// <returns>Returns the table definition associated with this instance.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value for the rmapplicationid column in the rmapplication table.
        /// </summary>
        public Int64 rmapplicationid
        {
            get { return _rmapplicationid; }
            set
            {
                // Each setter passes the column name as a literal. It must equal the matching
                // ColumnNames constant, or the change is recorded against a name no column has.
                setFieldIfDifferent(ref _rmapplicationid, value, @"rmapplicationid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the appgroupname column in the rmapplication table.
        /// </summary>
        public string appgroupname
        {
            get { return _appgroupname; }
            set
            {
                // setFieldIfDifferent is given the field by reference, so the field is written
                // through that call and never assigned directly in the setter.
                setFieldIfDifferent(ref _appgroupname, value, @"appgroupname");
            }
        }

        /// <summary>
        /// Gets or sets the value for the appsessionscriptid column in the rmapplication table.
        /// </summary>
        public Int64 appsessionscriptid
        {
            get { return _appsessionscriptid; }
            set
            {
                setFieldIfDifferent(ref _appsessionscriptid, value, @"appsessionscriptid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the btrackchanges column in the rmapplication table.
        /// </summary>
        public Int64 btrackchanges
        {
            get { return _btrackchanges; }
            set
            {
                setFieldIfDifferent(ref _btrackchanges, value, @"btrackchanges");
            }
        }

        /// <summary>
        /// Gets or sets the value for the btrackmemochanges column in the rmapplication table.
        /// </summary>
        public Int64 btrackmemochanges
        {
            get { return _btrackmemochanges; }
            set
            {
                setFieldIfDifferent(ref _btrackmemochanges, value, @"btrackmemochanges");
            }
        }

        /// <summary>
        /// Gets or sets the value for the calendarid column in the rmapplication table.
        /// </summary>
        public Int64 calendarid
        {
            get { return _calendarid; }
            set
            {
                setFieldIfDifferent(ref _calendarid, value, @"calendarid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the commonscriptid column in the rmapplication table.
        /// </summary>
        public Int64 commonscriptid
        {
            get { return _commonscriptid; }
            set
            {
                setFieldIfDifferent(ref _commonscriptid, value, @"commonscriptid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the defaultcatalogid column in the rmapplication table.
        /// </summary>
        public Int64 defaultcatalogid
        {
            get { return _defaultcatalogid; }
            set
            {
                setFieldIfDifferent(ref _defaultcatalogid, value, @"defaultcatalogid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the defaultfilterid column in the rmapplication table.
        /// </summary>
        public Int64 defaultfilterid
        {
            get { return _defaultfilterid; }
            set
            {
                setFieldIfDifferent(ref _defaultfilterid, value, @"defaultfilterid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the filterbarposition column in the rmapplication table.
        /// </summary>
        public Int64 filterbarposition
        {
            get { return _filterbarposition; }
            set
            {
                setFieldIfDifferent(ref _filterbarposition, value, @"filterbarposition");
            }
        }

        /// <summary>
        /// Gets or sets the value for the filterbarwidth column in the rmapplication table.
        /// </summary>
        public Int64 filterbarwidth
        {
            get { return _filterbarwidth; }
            set
            {
                setFieldIfDifferent(ref _filterbarwidth, value, @"filterbarwidth");
            }
        }

        /// <summary>
        /// Gets or sets the value for the logversion column in the rmapplication table.
        /// </summary>
        public Int64 logversion
        {
            get { return _logversion; }
            set
            {
                setFieldIfDifferent(ref _logversion, value, @"logversion");
            }
        }

        /// <summary>
        /// Gets or sets the value for the maxfavorites column in the rmapplication table.
        /// </summary>
        public Int64 maxfavorites
        {
            get { return _maxfavorites; }
            set
            {
                setFieldIfDifferent(ref _maxfavorites, value, @"maxfavorites");
            }
        }

        /// <summary>
        /// Gets or sets the value for the maxhistory column in the rmapplication table.
        /// </summary>
        public Int64 maxhistory
        {
            get { return _maxhistory; }
            set
            {
                setFieldIfDifferent(ref _maxhistory, value, @"maxhistory");
            }
        }

        /// <summary>
        /// Gets or sets the value for the rmapplicationname column in the rmapplication table.
        /// </summary>
        public string rmapplicationname
        {
            get { return _rmapplicationname; }
            set
            {
                setFieldIfDifferent(ref _rmapplicationname, value, @"rmapplicationname");
            }
        }

        /// <summary>
        /// Gets or sets the value for the useridentity column in the rmapplication table.
        /// </summary>
        public string useridentity
        {
            get { return _useridentity; }
            set
            {
                setFieldIfDifferent(ref _useridentity, value, @"useridentity");
            }
        }

        /// <summary>
        /// Gets or sets the value for the globalid column in the rmapplication table.
        /// </summary>
        public string globalid
        {
            get { return _globalid; }
            set
            {
                setFieldIfDifferent(ref _globalid, value, @"globalid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the flags column in the rmapplication table.
        /// </summary>
        public Int64 flags
        {
            get { return _flags; }
            set
            {
                setFieldIfDifferent(ref _flags, value, @"flags");
            }
        }

        /// <summary>
        /// Gets or sets the value for the encryptedpassword column in the rmapplication table.
        /// </summary>
        public string encryptedpassword
        {
            get { return _encryptedpassword; }
            set
            {
                // The value is kept exactly as set. The setter does no length check against the
                // 255 limit.
                setFieldIfDifferent(ref _encryptedpassword, value, @"encryptedpassword");
            }
        }

        /// <summary>
        /// Gets or sets the value for the encryptiontype column in the rmapplication table.
        /// </summary>
        public Int64 encryptiontype
        {
            get { return _encryptiontype; }
            set
            {
                setFieldIfDifferent(ref _encryptiontype, value, @"encryptiontype");
            }
        }

        /// <summary>
        /// Gets or sets the value for the obuniqueid column in the rmapplication table.
        /// </summary>
        public Int64 obuniqueid
        {
            get { return _obuniqueid; }
            set
            {
                setFieldIfDifferent(ref _obuniqueid, value, @"obuniqueid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the rmdescriptionid column in the rmapplication table.
        /// </summary>
        public Int64 rmdescriptionid
        {
            get { return _rmdescriptionid; }
            set
            {
                setFieldIfDifferent(ref _rmdescriptionid, value, @"rmdescriptionid");
            }
        }

        /// <summary>
        /// Stays null until TableName is first read, and is then reused.
        /// </summary>
        static string _tableName = default(string);

        /// <summary>
        /// Gets the name of the underlying table this object represents.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy fill without a lock. A race only means two threads compute the same type
                // name, so the stored value is the same either way.
                if (_tableName == null)
                {
                    // The table name is taken from the class name, so renaming the class would
                    // change the table it points at.
                    _tableName = typeof(rmapplication).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the set of columns defining this object.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder to be configured with this object's columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each field to its column by reference, in the same order as
            // initTableDef. Loaded values go straight into the fields, and the setters' change
            // tracking is not involved.
            builder.SetMapAction(objectMapper =>
            {
                // rmapplicationid is mapped first, matching its place as p[0] and as the primary
                // column.
                objectMapper.MapColumn(ref _rmapplicationid, Columns.RMAPPLICATIONID);
                objectMapper.MapColumn(ref _appgroupname, Columns.APPGROUPNAME);
                objectMapper.MapColumn(ref _appsessionscriptid, Columns.APPSESSIONSCRIPTID);
                objectMapper.MapColumn(ref _btrackchanges, Columns.BTRACKCHANGES);
                objectMapper.MapColumn(ref _btrackmemochanges, Columns.BTRACKMEMOCHANGES);
                objectMapper.MapColumn(ref _calendarid, Columns.CALENDARID);
                objectMapper.MapColumn(ref _commonscriptid, Columns.COMMONSCRIPTID);
                objectMapper.MapColumn(ref _defaultcatalogid, Columns.DEFAULTCATALOGID);
                objectMapper.MapColumn(ref _defaultfilterid, Columns.DEFAULTFILTERID);
                objectMapper.MapColumn(ref _filterbarposition, Columns.FILTERBARPOSITION);
                objectMapper.MapColumn(ref _filterbarwidth, Columns.FILTERBARWIDTH);
                objectMapper.MapColumn(ref _logversion, Columns.LOGVERSION);
                objectMapper.MapColumn(ref _maxfavorites, Columns.MAXFAVORITES);
                objectMapper.MapColumn(ref _maxhistory, Columns.MAXHISTORY);
                objectMapper.MapColumn(ref _rmapplicationname, Columns.RMAPPLICATIONNAME);
                objectMapper.MapColumn(ref _useridentity, Columns.USERIDENTITY);
                objectMapper.MapColumn(ref _globalid, Columns.GLOBALID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                // The stored password text is mapped like any other Char column. Nothing is done
                // to the value on the way in or out.
                objectMapper.MapColumn(ref _encryptedpassword, Columns.ENCRYPTEDPASSWORD);
                objectMapper.MapColumn(ref _encryptiontype, Columns.ENCRYPTIONTYPE);
                objectMapper.MapColumn(ref _obuniqueid, Columns.OBUNIQUEID);
                objectMapper.MapColumn(ref _rmdescriptionid, Columns.RMDESCRIPTIONID);
            });
        }

        /// <summary>
        /// Retrieves and sets any MAXNUM key fields for this specific table on the specific data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to retrieve keys.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns whether standard key will be used for this table. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// The table definition is shared by the whole type and built once, when the type is first
        /// initialized. The nested Columns class reads it on first use, which is after this field
        /// is set, so its columns never see a null definition.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Provides definitions for columns present in the rmapplication table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the rmapplicationid column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn RMAPPLICATIONID = DatabaseColumn.Create<IntegerColumn>("rmapplicationid", _tableDef);
            /// <summary>
            /// Represents the appgroupname column in the rmapplication table.
            /// </summary>
            public static readonly CharColumn APPGROUPNAME = DatabaseColumn.Create<CharColumn>("appgroupname", _tableDef);
            /// <summary>
            /// Represents the appsessionscriptid column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn APPSESSIONSCRIPTID = DatabaseColumn.Create<IntegerColumn>("appsessionscriptid", _tableDef);
            /// <summary>
            /// Represents the btrackchanges column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn BTRACKCHANGES = DatabaseColumn.Create<IntegerColumn>("btrackchanges", _tableDef);
            /// <summary>
            /// Represents the btrackmemochanges column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn BTRACKMEMOCHANGES = DatabaseColumn.Create<IntegerColumn>("btrackmemochanges", _tableDef);
            /// <summary>
            /// Represents the calendarid column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn CALENDARID = DatabaseColumn.Create<IntegerColumn>("calendarid", _tableDef);
            /// <summary>
            /// Represents the commonscriptid column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn COMMONSCRIPTID = DatabaseColumn.Create<IntegerColumn>("commonscriptid", _tableDef);
            /// <summary>
            /// Represents the defaultcatalogid column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn DEFAULTCATALOGID = DatabaseColumn.Create<IntegerColumn>("defaultcatalogid", _tableDef);
            /// <summary>
            /// Represents the defaultfilterid column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn DEFAULTFILTERID = DatabaseColumn.Create<IntegerColumn>("defaultfilterid", _tableDef);
            /// <summary>
            /// Represents the filterbarposition column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn FILTERBARPOSITION = DatabaseColumn.Create<IntegerColumn>("filterbarposition", _tableDef);
            /// <summary>
            /// Represents the filterbarwidth column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn FILTERBARWIDTH = DatabaseColumn.Create<IntegerColumn>("filterbarwidth", _tableDef);
            /// <summary>
            /// Represents the logversion column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn LOGVERSION = DatabaseColumn.Create<IntegerColumn>("logversion", _tableDef);
            /// <summary>
            /// Represents the maxfavorites column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn MAXFAVORITES = DatabaseColumn.Create<IntegerColumn>("maxfavorites", _tableDef);
            /// <summary>
            /// Represents the maxhistory column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn MAXHISTORY = DatabaseColumn.Create<IntegerColumn>("maxhistory", _tableDef);
            /// <summary>
            /// Represents the rmapplicationname column in the rmapplication table.
            /// </summary>
            public static readonly CharColumn RMAPPLICATIONNAME = DatabaseColumn.Create<CharColumn>("rmapplicationname", _tableDef);
            /// <summary>
            /// Represents the useridentity column in the rmapplication table.
            /// </summary>
            public static readonly CharColumn USERIDENTITY = DatabaseColumn.Create<CharColumn>("useridentity", _tableDef);
            /// <summary>
            /// Represents the globalid column in the rmapplication table.
            /// </summary>
            public static readonly CharColumn GLOBALID = DatabaseColumn.Create<CharColumn>("globalid", _tableDef);
            /// <summary>
            /// Represents the flags column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Represents the encryptedpassword column in the rmapplication table.
            /// </summary>
            public static readonly CharColumn ENCRYPTEDPASSWORD = DatabaseColumn.Create<CharColumn>("encryptedpassword", _tableDef);
            /// <summary>
            /// Represents the encryptiontype column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("encryptiontype", _tableDef);
            /// <summary>
            /// Represents the obuniqueid column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn OBUNIQUEID = DatabaseColumn.Create<IntegerColumn>("obuniqueid", _tableDef);
            /// <summary>
            /// Represents the rmdescriptionid column in the rmapplication table.
            /// </summary>
            public static readonly IntegerColumn RMDESCRIPTIONID = DatabaseColumn.Create<IntegerColumn>("rmdescriptionid", _tableDef);
            /// <summary>
            /// Represents all columns within the rmapplication table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RMAPPLICATIONID, APPGROUPNAME, APPSESSIONSCRIPTID, BTRACKCHANGES, BTRACKMEMOCHANGES, CALENDARID, COMMONSCRIPTID, DEFAULTCATALOGID, DEFAULTFILTERID, FILTERBARPOSITION, FILTERBARWIDTH, LOGVERSION, MAXFAVORITES, MAXHISTORY, RMAPPLICATIONNAME, USERIDENTITY, GLOBALID, FLAGS, ENCRYPTEDPASSWORD, ENCRYPTIONTYPE, OBUNIQUEID, RMDESCRIPTIONID);
        }

        /// <summary>
        /// Provides the property names of columns present in the rmapplication table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the rmapplicationid column in the rmapplication table.
            /// </summary>
            public const string RMAPPLICATIONID = @"rmapplicationid";
            /// <summary>
            /// The name of the appgroupname column in the rmapplication table.
            /// </summary>
            public const string APPGROUPNAME = @"appgroupname";
            /// <summary>
            /// The name of the appsessionscriptid column in the rmapplication table.
            /// </summary>
            public const string APPSESSIONSCRIPTID = @"appsessionscriptid";
            /// <summary>
            /// The name of the btrackchanges column in the rmapplication table.
            /// </summary>
            public const string BTRACKCHANGES = @"btrackchanges";
            /// <summary>
            /// The name of the btrackmemochanges column in the rmapplication table.
            /// </summary>
            public const string BTRACKMEMOCHANGES = @"btrackmemochanges";
            /// <summary>
            /// The name of the calendarid column in the rmapplication table.
            /// </summary>
            public const string CALENDARID = @"calendarid";
            /// <summary>
            /// The name of the commonscriptid column in the rmapplication table.
            /// </summary>
            public const string COMMONSCRIPTID = @"commonscriptid";
            /// <summary>
            /// The name of the defaultcatalogid column in the rmapplication table.
            /// </summary>
            public const string DEFAULTCATALOGID = @"defaultcatalogid";
            /// <summary>
            /// The name of the defaultfilterid column in the rmapplication table.
            /// </summary>
            public const string DEFAULTFILTERID = @"defaultfilterid";
            /// <summary>
            /// The name of the filterbarposition column in the rmapplication table.
            /// </summary>
            public const string FILTERBARPOSITION = @"filterbarposition";
            /// <summary>
            /// The name of the filterbarwidth column in the rmapplication table.
            /// </summary>
            public const string FILTERBARWIDTH = @"filterbarwidth";
            /// <summary>
            /// The name of the logversion column in the rmapplication table.
            /// </summary>
            public const string LOGVERSION = @"logversion";
            /// <summary>
            /// The name of the maxfavorites column in the rmapplication table.
            /// </summary>
            public const string MAXFAVORITES = @"maxfavorites";
            /// <summary>
            /// The name of the maxhistory column in the rmapplication table.
            /// </summary>
            public const string MAXHISTORY = @"maxhistory";
            /// <summary>
            /// The name of the rmapplicationname column in the rmapplication table.
            /// </summary>
            public const string RMAPPLICATIONNAME = @"rmapplicationname";
            /// <summary>
            /// The name of the useridentity column in the rmapplication table.
            /// </summary>
            public const string USERIDENTITY = @"useridentity";
            /// <summary>
            /// The name of the globalid column in the rmapplication table.
            /// </summary>
            public const string GLOBALID = @"globalid";
            /// <summary>
            /// The name of the flags column in the rmapplication table.
            /// </summary>
            public const string FLAGS = @"flags";
            /// <summary>
            /// The name of the encryptedpassword column in the rmapplication table.
            /// </summary>
            public const string ENCRYPTEDPASSWORD = @"encryptedpassword";
            /// <summary>
            /// The name of the encryptiontype column in the rmapplication table.
            /// </summary>
            public const string ENCRYPTIONTYPE = @"encryptiontype";
            /// <summary>
            /// The name of the obuniqueid column in the rmapplication table.
            /// </summary>
            public const string OBUNIQUEID = @"obuniqueid";
            /// <summary>
            /// The name of the rmdescriptionid column in the rmapplication table.
            /// </summary>
            public const string RMDESCRIPTIONID = @"rmdescriptionid";
        }
        /// <summary>
        /// Builds the schema for rmapplication: 22 columns, with rmapplicationid as the only
        /// primary column. No column is an identity and none has a MaxNumKey, so new ids are not
        /// produced by this definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns defined below. Index order must also
            // match the field list, the InitializeColumns mapping and Columns.All.
            ColumnDefinition[] p = new ColumnDefinition[22];
            // rmapplicationid is the primary column. The unique index built further down covers it
            // alone.
            p[0] = new ColumnDefinition(@"rmapplicationid", DataType.Int);
            p[0].Property = @"_rmapplicationid";
            p[0].IsPrimary = true;
            p[0].IsIdentity = false;
            p[0].MaxNumKey = 0;
            // The Char lengths below are 51, 100, 100, 40 and 255. They match the length notes on
            // the string fields at the top of the class, so change both places together.
            p[1] = new ColumnDefinition(@"appgroupname", DataType.Char, 51);
            p[1].Property = @"_appgroupname";
            p[1].IsPrimary = false;
            p[1].IsIdentity = false;
            p[1].MaxNumKey = 0;
            p[2] = new ColumnDefinition(@"appsessionscriptid", DataType.Int);
            p[2].Property = @"_appsessionscriptid";
            p[2].IsPrimary = false;
            p[2].IsIdentity = false;
            p[2].MaxNumKey = 0;
            p[3] = new ColumnDefinition(@"btrackchanges", DataType.Int);
            p[3].Property = @"_btrackchanges";
            p[3].IsPrimary = false;
            p[3].IsIdentity = false;
            p[3].MaxNumKey = 0;
            p[4] = new ColumnDefinition(@"btrackmemochanges", DataType.Int);
            p[4].Property = @"_btrackmemochanges";
            p[4].IsPrimary = false;
            p[4].IsIdentity = false;
            p[4].MaxNumKey = 0;
            p[5] = new ColumnDefinition(@"calendarid", DataType.Int);
            p[5].Property = @"_calendarid";
            p[5].IsPrimary = false;
            p[5].IsIdentity = false;
            p[5].MaxNumKey = 0;
            p[6] = new ColumnDefinition(@"commonscriptid", DataType.Int);
            p[6].Property = @"_commonscriptid";
            p[6].IsPrimary = false;
            p[6].IsIdentity = false;
            p[6].MaxNumKey = 0;
            p[7] = new ColumnDefinition(@"defaultcatalogid", DataType.Int);
            p[7].Property = @"_defaultcatalogid";
            p[7].IsPrimary = false;
            p[7].IsIdentity = false;
            p[7].MaxNumKey = 0;
            p[8] = new ColumnDefinition(@"defaultfilterid", DataType.Int);
            p[8].Property = @"_defaultfilterid";
            p[8].IsPrimary = false;
            p[8].IsIdentity = false;
            p[8].MaxNumKey = 0;
            p[9] = new ColumnDefinition(@"filterbarposition", DataType.Int);
            p[9].Property = @"_filterbarposition";
            p[9].IsPrimary = false;
            p[9].IsIdentity = false;
            p[9].MaxNumKey = 0;
            p[10] = new ColumnDefinition(@"filterbarwidth", DataType.Int);
            p[10].Property = @"_filterbarwidth";
            p[10].IsPrimary = false;
            p[10].IsIdentity = false;
            p[10].MaxNumKey = 0;
            p[11] = new ColumnDefinition(@"logversion", DataType.Int);
            p[11].Property = @"_logversion";
            p[11].IsPrimary = false;
            p[11].IsIdentity = false;
            p[11].MaxNumKey = 0;
            p[12] = new ColumnDefinition(@"maxfavorites", DataType.Int);
            p[12].Property = @"_maxfavorites";
            p[12].IsPrimary = false;
            p[12].IsIdentity = false;
            p[12].MaxNumKey = 0;
            p[13] = new ColumnDefinition(@"maxhistory", DataType.Int);
            p[13].Property = @"_maxhistory";
            p[13].IsPrimary = false;
            p[13].IsIdentity = false;
            p[13].MaxNumKey = 0;
            p[14] = new ColumnDefinition(@"rmapplicationname", DataType.Char, 100);
            p[14].Property = @"_rmapplicationname";
            p[14].IsPrimary = false;
            p[14].IsIdentity = false;
            p[14].MaxNumKey = 0;
            p[15] = new ColumnDefinition(@"useridentity", DataType.Char, 100);
            p[15].Property = @"_useridentity";
            p[15].IsPrimary = false;
            p[15].IsIdentity = false;
            p[15].MaxNumKey = 0;
            p[16] = new ColumnDefinition(@"globalid", DataType.Char, 40);
            p[16].Property = @"_globalid";
            p[16].IsPrimary = false;
            p[16].IsIdentity = false;
            p[16].MaxNumKey = 0;
            p[17] = new ColumnDefinition(@"flags", DataType.Int);
            p[17].Property = @"_flags";
            p[17].IsPrimary = false;
            p[17].IsIdentity = false;
            p[17].MaxNumKey = 0;
            // encryptedpassword holds up to 255 characters. Values are stored and returned exactly
            // as given, and nothing in this class encrypts or decrypts them.
            p[18] = new ColumnDefinition(@"encryptedpassword", DataType.Char, 255);
            p[18].Property = @"_encryptedpassword";
            p[18].IsPrimary = false;
            p[18].IsIdentity = false;
            p[18].MaxNumKey = 0;
            // encryptiontype is a separate integer column beside the stored password. This class
            // keeps it as a bare number and attaches no meaning to its values.
            p[19] = new ColumnDefinition(@"encryptiontype", DataType.Int);
            p[19].Property = @"_encryptiontype";
            p[19].IsPrimary = false;
            p[19].IsIdentity = false;
            p[19].MaxNumKey = 0;
            p[20] = new ColumnDefinition(@"obuniqueid", DataType.Int);
            p[20].Property = @"_obuniqueid";
            p[20].IsPrimary = false;
            p[20].IsIdentity = false;
            p[20].MaxNumKey = 0;
            p[21] = new ColumnDefinition(@"rmdescriptionid", DataType.Int);
            p[21].Property = @"_rmdescriptionid";
            p[21].IsPrimary = false;
            p[21].IsIdentity = false;
            p[21].MaxNumKey = 0;
            IndexDefinition[] s = new IndexDefinition[1];
            // A unique index on rmapplicationid alone, so two rows can never share an application
            // id.
            s[0] = new IndexDefinition(@"rmapplication1", new ColumnDefinition[] {p[0]}, DbSpace.DataSpace8);
            s[0].IsUnique = true;
 
            // The table lives in DataSpace8 with its index, with the owner dranerel.
            return new TableDefinition(@"rmapplication", p, s, DbSpace.DataSpace8, typeof(rmapplication), @"dranerel");
        }
    }
}
