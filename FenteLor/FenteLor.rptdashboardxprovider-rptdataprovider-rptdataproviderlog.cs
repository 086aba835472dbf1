/*
 * Describes three database tables to the data layer, one sealed DataObject class per table, each
 * holding one row's values in private fields. Each class builds one static TableDefinition when
 * the type is first initialized, which lists its columns, primary key, indexes and storage space.
 * The nested Columns objects are built against that same definition, and the InitializeColumns map
 * action binds each private field to its column by reference. Property setters send changes
 * through the base class's setFieldIfDifferent with the column name. Two classes fill a zero
 * primary key from a legacy key sequence in SetMaxnumKey, while the first class has a two-column
 * key that it never generates.
 */
#pragma warning disable CS1591

namespace FenteLor
{
    /// <summary>
    /// One row pairing a dashboardnum with an rptprovidernum, plus a flags value; the two numbers
    /// together form the primary key.
    /// </summary>
    [global::System.Serializable]
    public sealed class rptdashboardxprovider : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// Each column object is created against _tableDef, so reading any member here first forces
        /// the outer class's static initializer to run initTableDef; for that reason initTableDef
        /// must never read Columns, or these fields would see a null _tableDef during the cycle.
        /// </summary>
        static public class Columns
        {
            static public readonly global::Meldanix.Data.IntegerColumn DASHBOARDNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"dashboardnum", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn RPTPROVIDERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"rptprovidernum", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"flags", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the column definitions in initTableDef
            /// and the MapColumn calls in InitializeColumns.
            /// </summary>
            static public readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(DASHBOARDNUM, RPTPROVIDERNUM, FLAGS);
        }

        /// <summary>
        /// Compile-time constants with the same text as the Columns entries and the names passed by
        /// the setters, usable where a constant expression is required.
        /// </summary>
        static public class ColumnNames
        {
            public const string DASHBOARDNUM = @"dashboardnum";
            public const string RPTPROVIDERNUM = @"rptprovidernum";
            public const string FLAGS = @"flags";
        }

        /// <summary>
        /// Key fields start at the long default of 0, and nothing in this class ever replaces that
        /// value, so whoever builds the row sets both key numbers through the properties.
        /// </summary>
        private long _dashboardnum;
        private long _rptprovidernum;
        private long _flags;

        /// <summary>
        /// One definition is shared by every instance and built once per type initialization; being
        /// static, it is not part of an instance's serialized state.
        /// </summary>
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Hands the data layer the shared static definition instead of building a new one for each
        /// object.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long dashboardnum
        {
            get { return _dashboardnum; }
            // Writes go through the base class with the column name rather than assigning
            // _dashboardnum directly, so the base class receives every change that comes through
            // the property.
            set { setFieldIfDifferent(ref _dashboardnum, value, "dashboardnum"); }
        }
        
        public long rptprovidernum
        {
            get { return _rptprovidernum; }
            set { setFieldIfDifferent(ref _rptprovidernum, value, "rptprovidernum"); }
        }
        
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        private static string _tableName;
        /// <summary>
        /// Lazily caches the CLR type name, which is the same text as the table name passed to the
        /// TableDefinition in initTableDef, so renaming the class would change this value but not
        /// the table.
        /// </summary>
        public static string TableName 
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptdashboardxprovider).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate rather than mapping right away, so the data layer decides when the
        /// fields are read from or written to the columns.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // Passing the field by ref lets the mapper reach the storage itself, so anything
                // the mapper writes here bypasses the property setter and setFieldIfDifferent.
                objectMapper.MapColumn(ref this._dashboardnum, Columns.DASHBOARDNUM);
                objectMapper.MapColumn(ref this._rptprovidernum, Columns.RPTPROVIDERNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
            );
        }

        /// <summary>
        /// Left empty because neither key column has a MaxNumKey sequence; the composite key comes
        /// only from the values assigned to dashboardnum and rptprovidernum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        /// <summary>
        /// Returns false here, as it does in the other two classes.
        /// </summary>
        public override bool UseNonStandardKeyGeneration 
        {
            get 
            { 
                return false;
            }
        }

        /// <summary>
        /// Builds the column list, then indexes that refer to columns by their position in that
        /// list, then the table definition that owns both.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            var cols = new global::Meldanix.Data.ColumnDefinition[]
            {
                new global::Meldanix.Data.ColumnDefinition(@"dashboardnum", global::Meldanix.Data.DataType.INTEGER) { Property = "_dashboardnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"rptprovidernum", global::Meldanix.Data.DataType.INTEGER) { Property = "_rptprovidernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"flags", global::Meldanix.Data.DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // The unique index covers cols[0] and cols[1], the same pair marked IsPrimary, so a
            // given dashboard and provider pair can be stored only once; reordering cols would
            // silently change which columns this index covers.
            var indexes = new global::Meldanix.Data.IndexDefinition[]
            {
                new global::Meldanix.Data.IndexDefinition(@"rptdashboardxprovider1", new global::Meldanix.Data.ColumnDefinition[] { cols[0], cols[1] }, global::Meldanix.Data.DbSpace.ConfigurationData) { IsUnique = true },
            };
            // The table and its index are both placed in the ConfigurationData space, and the
            // class type is passed so the definition can be tied back to rptdashboardxprovider.
            return new global::Meldanix.Data.TableDefinition(@"rptdashboardxprovider", cols, indexes, global::Meldanix.Data.DbSpace.ConfigurationData, typeof(rptdashboardxprovider), "dranerel");
        }

        /// <summary>
        /// All three long fields are already 0 by the time the base constructor runs.
        /// </summary>
        public rptdashboardxprovider()
            : base()
        {
        }

    }
}

namespace FenteLor
{
    /// <summary>
    /// One row describing a report data provider: a generated numeric key, name, query engine id,
    /// help text, owning user number, blob number, two timestamps, two integer settings, flags and
    /// a mode value.
    /// </summary>
    [global::System.Serializable]
    public sealed class rptdataprovider : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// Column objects are typed to match the definitions: IntegerColumn for INTEGER, CharColumn
        /// for CHAR and DateTimeColumn for DATETIME; changing a type in initTableDef means changing
        /// it here as well.
        /// </summary>
        static public class Columns
        {
            static public readonly global::Meldanix.Data.IntegerColumn RPTPROVIDERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"rptprovidernum", _tableDef);
            static public readonly global::Meldanix.Data.CharColumn RPTDATAPROVIDERNAME = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>(@"rptdataprovidername", _tableDef);
            static public readonly global::Meldanix.Data.CharColumn QUERYENGINEID = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>(@"queryengineid", _tableDef);
            static public readonly global::Meldanix.Data.CharColumn HELPTEXT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>(@"helptext", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn USERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"usernum", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn OBBLOBNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"obblobnum", _tableDef);
            static public readonly global::Meldanix.Data.DateTimeColumn CREATEDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>(@"createdate", _tableDef);
            static public readonly global::Meldanix.Data.DateTimeColumn LASTMODIFIED = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>(@"lastmodified", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn CACHETTL = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"cachettl", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn MAXRESULTLIMIT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"maxresultlimit", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"flags", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn DATAPROVIDERMODE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"dataprovidermode", _tableDef);
            /// <summary>
            /// The order here follows the column array in initTableDef, from rptprovidernum first
            /// to dataprovidermode last.
            /// </summary>
            static public readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(RPTPROVIDERNUM, RPTDATAPROVIDERNAME, QUERYENGINEID, HELPTEXT, USERNUM, OBBLOBNUM, CREATEDATE, LASTMODIFIED, CACHETTL, MAXRESULTLIMIT, FLAGS, DATAPROVIDERMODE);
        }

        static public class ColumnNames
        {
            public const string RPTPROVIDERNUM = @"rptprovidernum";
            public const string RPTDATAPROVIDERNAME = @"rptdataprovidername";
            public const string QUERYENGINEID = @"queryengineid";
            public const string HELPTEXT = @"helptext";
            public const string USERNUM = @"usernum";
            public const string OBBLOBNUM = @"obblobnum";
            public const string CREATEDATE = @"createdate";
            public const string LASTMODIFIED = @"lastmodified";
            public const string CACHETTL = @"cachettl";
            public const string MAXRESULTLIMIT = @"maxresultlimit";
            public const string FLAGS = @"flags";
            public const string DATAPROVIDERMODE = @"dataprovidermode";
        }

        /// <summary>
        /// A value of 0 means no key has been assigned yet; SetMaxnumKey tests for exactly that
        /// value.
        /// </summary>
        private long _rptprovidernum;
        /// <summary>
        /// String fields begin at the shared default string rather than null, so a new object
        /// already holds a value for each CHAR column before anything is set.
        /// </summary>
        private string _rptdataprovidername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _queryengineid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _helptext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _usernum;
        private long _obblobnum;
        /// <summary>
        /// Both timestamps start at the shared default DateTime rather than DateTime.MinValue;
        /// nothing in this class sets them, so they keep the default until a caller or the mapper
        /// writes them.
        /// </summary>
        private System.DateTime _createdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _lastmodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _cachettl;
        private long _maxresultlimit;
        private long _flags;
        private long _dataprovidermode;

        /// <summary>
        /// Static and built once, so every rptdataprovider instance reports the same columns and
        /// indexes.
        /// </summary>
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long rptprovidernum
        {
            get { return _rptprovidernum; }
            set { setFieldIfDifferent(ref _rptprovidernum, value, "rptprovidernum"); }
        }
        
        /// <summary>
        /// Stored in a CHAR column of length 60 and indexed by rptdataprovider2, which is not
        /// unique, so two providers can have the same name.
        /// </summary>
        public string rptdataprovidername
        {
            get { return _rptdataprovidername; }
            set { setFieldIfDifferent(ref _rptdataprovidername, value, "rptdataprovidername"); }
        }
        
        /// <summary>
        /// Backed by a CHAR column of length 32.
        /// </summary>
        public string queryengineid
        {
            get { return _queryengineid; }
            set { setFieldIfDifferent(ref _queryengineid, value, "queryengineid"); }
        }
        
        /// <summary>
        /// Backed by a CHAR column of length 250.
        /// </summary>
        public string helptext
        {
            get { return _helptext; }
            set { setFieldIfDifferent(ref _helptext, value, "helptext"); }
        }
        
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        
        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }
        
        public global::System.DateTime createdate
        {
            get { return _createdate; }
            set { setFieldIfDifferent(ref _createdate, value, "createdate"); }
        }
        
        public global::System.DateTime lastmodified
        {
            get { return _lastmodified; }
            set { setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
        }
        
        public long cachettl
        {
            get { return _cachettl; }
            set { setFieldIfDifferent(ref _cachettl, value, "cachettl"); }
        }
        
        public long maxresultlimit
        {
            get { return _maxresultlimit; }
            set { setFieldIfDifferent(ref _maxresultlimit, value, "maxresultlimit"); }
        }
        
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        public long dataprovidermode
        {
            get { return _dataprovidermode; }
            set { setFieldIfDifferent(ref _dataprovidermode, value, "dataprovidermode"); }
        }
        
        private static string _tableName;
        /// <summary>
        /// Caches typeof(rptdataprovider).Name on first read; later reads return the cached string.
        /// </summary>
        public static string TableName 
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptdataprovider).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Maps all twelve fields in column-definition order, each by ref, so reads and writes
            // by the mapper go straight to the private fields.
            builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._rptprovidernum, Columns.RPTPROVIDERNUM);
                objectMapper.MapColumn(ref this._rptdataprovidername, Columns.RPTDATAPROVIDERNAME);
                objectMapper.MapColumn(ref this._queryengineid, Columns.QUERYENGINEID);
                objectMapper.MapColumn(ref this._helptext, Columns.HELPTEXT);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref this._createdate, Columns.CREATEDATE);
                objectMapper.MapColumn(ref this._lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref this._cachettl, Columns.CACHETTL);
                objectMapper.MapColumn(ref this._maxresultlimit, Columns.MAXRESULTLIMIT);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._dataprovidermode, Columns.DATAPROVIDERMODE);
            }
            );
        }

        /// <summary>
        /// Assigns a primary key only to a row that does not yet have one, taking the next value
        /// for the given data source from the legacy key generator.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) 
        { 
            // The check makes repeat calls harmless: with rptprovidernum already 57, for example,
            // the method returns without drawing another key.
            if(rptprovidernum == 0)
            {
                // The new key is assigned through the property, so it goes through
                // setFieldIfDifferent like any other change.
                rptprovidernum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ReportDataProviderNum);
            }
        }
        /// <summary>
        /// Returns false, as in the other classes, even though this one generates its key in
        /// SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration 
        {
            get 
            { 
                return false;
            }
        }

        /// <summary>
        /// Only the key column is primary and the only one with a nonzero MaxNumKey; no column is
        /// an identity column, so the database does not produce the key itself.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            var cols = new global::Meldanix.Data.ColumnDefinition[]
            {
                new global::Meldanix.Data.ColumnDefinition(@"rptprovidernum", global::Meldanix.Data.DataType.INTEGER) { Property = "_rptprovidernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 891 },
                new global::Meldanix.Data.ColumnDefinition(@"rptdataprovidername", global::Meldanix.Data.DataType.CHAR, 60) { Property = "_rptdataprovidername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"queryengineid", global::Meldanix.Data.DataType.CHAR, 32) { Property = "_queryengineid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"helptext", global::Meldanix.Data.DataType.CHAR, 250) { Property = "_helptext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"usernum", global::Meldanix.Data.DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"obblobnum", global::Meldanix.Data.DataType.INTEGER) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"createdate", global::Meldanix.Data.DataType.DATETIME) { Property = "_createdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"lastmodified", global::Meldanix.Data.DataType.DATETIME) { Property = "_lastmodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"cachettl", global::Meldanix.Data.DataType.INTEGER) { Property = "_cachettl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"maxresultlimit", global::Meldanix.Data.DataType.INTEGER) { Property = "_maxresultlimit", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"flags", global::Meldanix.Data.DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"dataprovidermode", global::Meldanix.Data.DataType.INTEGER) { Property = "_dataprovidermode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // rptdataprovider1 is unique on the key; rptdataprovider2 on cols[1] (the name) and
            // rptdataprovider3 on cols[11] (dataprovidermode) are not unique, and all three pick
            // columns by array position.
            var indexes = new global::Meldanix.Data.IndexDefinition[]
            {
                new global::Meldanix.Data.IndexDefinition(@"rptdataprovider1", new global::Meldanix.Data.ColumnDefinition[] { cols[0] }, global::Meldanix.Data.DbSpace.ConfigurationData) { IsUnique = true },
                new global::Meldanix.Data.IndexDefinition(@"rptdataprovider2", new global::Meldanix.Data.ColumnDefinition[] { cols[1] }, global::Meldanix.Data.DbSpace.ConfigurationData),
                new global::Meldanix.Data.IndexDefinition(@"rptdataprovider3", new global::Meldanix.Data.ColumnDefinition[] { cols[11] }, global::Meldanix.Data.DbSpace.ConfigurationData),
            };
            // Table and indexes both go to the ConfigurationData space, alongside
            // rptdashboardxprovider.
            return new global::Meldanix.Data.TableDefinition(@"rptdataprovider", cols, indexes, global::Meldanix.Data.DbSpace.ConfigurationData, typeof(rptdataprovider), "dranerel");
        }

        /// <summary>
        /// Field initializers have already set the string and DateTime defaults before this base
        /// call runs.
        /// </summary>
        public rptdataprovider()
            : base()
        {
        }

    }
}

namespace FenteLor
{
    /// <summary>
    /// One log row keyed by rptdataprovlognum, carrying a user number, register number, date, long
    /// text, action and subaction numbers, severity and trace level, three spare integers and
    /// flags.
    /// </summary>
    [global::System.Serializable]
    public sealed class rptdataproviderlog : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The log text uses VarcharColumn to match its VARCHAR definition, unlike the CharColumn
        /// fields in rptdataprovider; every other column except logdate is an IntegerColumn.
        /// </summary>
        static public class Columns
        {
            static public readonly global::Meldanix.Data.IntegerColumn RPTDATAPROVLOGNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"rptdataprovlognum", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn USERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"usernum", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn REGISTERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"registernum", _tableDef);
            static public readonly global::Meldanix.Data.DateTimeColumn LOGDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>(@"logdate", _tableDef);
            static public readonly global::Meldanix.Data.VarcharColumn RPTDATAPROVLOGTEXT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.VarcharColumn>(@"rptdataprovlogtext", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn ACTIONNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"actionnum", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn SUBACTIONNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"subactionnum", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn SEVERITYFLAG = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"severityflag", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn TRACELVL = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"tracelvl", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn EXTRAINFO1 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"extrainfo1", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn EXTRAINFO2 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"extrainfo2", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn EXTRAINFO3 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"extrainfo3", _tableDef);
            static public readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(@"flags", _tableDef);
            static public readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(RPTDATAPROVLOGNUM, USERNUM, REGISTERNUM, LOGDATE, RPTDATAPROVLOGTEXT, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, TRACELVL, EXTRAINFO1, EXTRAINFO2, EXTRAINFO3, FLAGS);
        }

        static public class ColumnNames
        {
            public const string RPTDATAPROVLOGNUM = @"rptdataprovlognum";
            public const string USERNUM = @"usernum";
            public const string REGISTERNUM = @"registernum";
            public const string LOGDATE = @"logdate";
            public const string RPTDATAPROVLOGTEXT = @"rptdataprovlogtext";
            public const string ACTIONNUM = @"actionnum";
            public const string SUBACTIONNUM = @"subactionnum";
            public const string SEVERITYFLAG = @"severityflag";
            public const string TRACELVL = @"tracelvl";
            public const string EXTRAINFO1 = @"extrainfo1";
            public const string EXTRAINFO2 = @"extrainfo2";
            public const string EXTRAINFO3 = @"extrainfo3";
            public const string FLAGS = @"flags";
        }

        /// <summary>
        /// 0 means the entry has no key yet; SetMaxnumKey fills it only in that case.
        /// </summary>
        private long _rptdataprovlognum;
        private long _usernum;
        private long _registernum;
        /// <summary>
        /// Starts at the shared default DateTime; no code in this class stamps the current time, so
        /// a caller must set logdate for it to hold a real time.
        /// </summary>
        private System.DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _rptdataprovlogtext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _actionnum;
        private long _subactionnum;
        private long _severityflag;
        private long _tracelvl;
        private long _extrainfo1;
        private long _extrainfo2;
        private long _extrainfo3;
        private long _flags;

        /// <summary>
        /// Built once at type initialization and shared by all log rows.
        /// </summary>
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long rptdataprovlognum
        {
            get { return _rptdataprovlognum; }
            set { setFieldIfDifferent(ref _rptdataprovlognum, value, "rptdataprovlognum"); }
        }
        
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        
        public long registernum
        {
            get { return _registernum; }
            set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }
        
        public global::System.DateTime logdate
        {
            get { return _logdate; }
            set { setFieldIfDifferent(ref _logdate, value, "logdate"); }
        }
        
        /// <summary>
        /// The column is VARCHAR with a declared length of 64000, much larger than the CHAR columns
        /// of the other two tables.
        /// </summary>
        public string rptdataprovlogtext
        {
            get { return _rptdataprovlogtext; }
            set { setFieldIfDifferent(ref _rptdataprovlogtext, value, "rptdataprovlogtext"); }
        }
        
        public long actionnum
        {
            get { return _actionnum; }
            set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
        }
        
        public long subactionnum
        {
            get { return _subactionnum; }
            set { setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
        }
        
        public long severityflag
        {
            get { return _severityflag; }
            set { setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
        }
        
        public long tracelvl
        {
            get { return _tracelvl; }
            set { setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); }
        }
        
        /// <summary>
        /// extrainfo1 is the leading column of the rptdataproviderlog2 index, with logdate after
        /// it.
        /// </summary>
        public long extrainfo1
        {
            get { return _extrainfo1; }
            set { setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1"); }
        }
        
        public long extrainfo2
        {
            get { return _extrainfo2; }
            set { setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2"); }
        }
        
        public long extrainfo3
        {
            get { return _extrainfo3; }
            set { setFieldIfDifferent(ref _extrainfo3, value, "extrainfo3"); }
        }
        
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        private static string _tableName;
        public static string TableName 
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptdataproviderlog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds all thirteen fields by ref in the same order as Columns.All and the column array.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._rptdataprovlognum, Columns.RPTDATAPROVLOGNUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref this._rptdataprovlogtext, Columns.RPTDATAPROVLOGTEXT);
                objectMapper.MapColumn(ref this._actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref this._subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref this._severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref this._tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref this._extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref this._extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref this._extrainfo3, Columns.EXTRAINFO3);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
            );
        }

        /// <summary>
        /// Gives a new log row a key from its own legacy sequence, separate from the one
        /// rptdataprovider draws from.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) 
        { 
            // An entry that already has a nonzero key keeps it, so calling this again before or
            // after a save does not renumber the row.
            if(rptdataprovlognum == 0)
            {
                // Goes through the property setter, so the base class sees the key change.
                rptdataprovlognum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ReportDataProviderLogNum);
            }
        }
        public override bool UseNonStandardKeyGeneration 
        {
            get 
            { 
                return false;
            }
        }

        /// <summary>
        /// The key column is the only primary column and the only one with a nonzero MaxNumKey; the
        /// rest are plain data columns.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            var cols = new global::Meldanix.Data.ColumnDefinition[]
            {
                new global::Meldanix.Data.ColumnDefinition(@"rptdataprovlognum", global::Meldanix.Data.DataType.INTEGER) { Property = "_rptdataprovlognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 892 },
                new global::Meldanix.Data.ColumnDefinition(@"usernum", global::Meldanix.Data.DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"registernum", global::Meldanix.Data.DataType.INTEGER) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"logdate", global::Meldanix.Data.DataType.DATETIME) { Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"rptdataprovlogtext", global::Meldanix.Data.DataType.VARCHAR, 64000) { Property = "_rptdataprovlogtext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"actionnum", global::Meldanix.Data.DataType.INTEGER) { Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"subactionnum", global::Meldanix.Data.DataType.INTEGER) { Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"severityflag", global::Meldanix.Data.DataType.INTEGER) { Property = "_severityflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"tracelvl", global::Meldanix.Data.DataType.INTEGER) { Property = "_tracelvl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"extrainfo1", global::Meldanix.Data.DataType.INTEGER) { Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"extrainfo2", global::Meldanix.Data.DataType.INTEGER) { Property = "_extrainfo2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"extrainfo3", global::Meldanix.Data.DataType.INTEGER) { Property = "_extrainfo3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition(@"flags", global::Meldanix.Data.DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // rptdataproviderlog1 is unique on cols[0], the key; rptdataproviderlog2 covers
            // cols[9] then cols[3], that is extrainfo1 followed by logdate, so rows with the same
            // extrainfo1 are grouped and ordered by date, and reordering the column array would
            // change what these indexes cover.
            var indexes = new global::Meldanix.Data.IndexDefinition[]
            {
                new global::Meldanix.Data.IndexDefinition(@"rptdataproviderlog1", new global::Meldanix.Data.ColumnDefinition[] { cols[0] }, global::Meldanix.Data.DbSpace.Log) { IsUnique = true },
                new global::Meldanix.Data.IndexDefinition(@"rptdataproviderlog2", new global::Meldanix.Data.ColumnDefinition[] { cols[9], cols[3] }, global::Meldanix.Data.DbSpace.Log),
            };
            // Unlike the other two tables, the log table and both of its indexes are placed in the
            // Log space rather than ConfigurationData.
            return new global::Meldanix.Data.TableDefinition(@"rptdataproviderlog", cols, indexes, global::Meldanix.Data.DbSpace.Log, typeof(rptdataproviderlog), "dranerel");
        }

        /// <summary>
        /// Once this runs, the numeric fields are 0 and logdate and the text hold the shared
        /// defaults; the key stays 0 until SetMaxnumKey is called.
        /// </summary>
        public rptdataproviderlog()
            : base()
        {
        }

    }
}

#pragma warning restore CS1591
