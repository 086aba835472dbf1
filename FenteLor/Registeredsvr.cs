namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    /// <summary>
    /// Represents a single row in the REGISTEREDSVR table.
    /// Dependencies: none
    /// </summary>
    [Serializable]
    public sealed class registeredsvr : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Returns the <see cref="TableDefinition"/> for this table.
        /// Used mostly internally, but can be used externally to generate a Create Table DDL statement for this table appropriate for the
        /// current database type.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
          // Returns the single definition built once by the static initializer, so every instance
          // of this class shares the same column and index metadata.
          return _tableDef;
        }

        /// <summary>
        /// regserver unique identification.
        /// </summary>
        public string regservername
        {
            get { return _regservername; }
            // Only a changed value reaches the stored field through setFieldIfDifferent, which
            // also receives the column name used for this property.
            set { setFieldIfDifferent( ref _regservername, value, "regservername" ); }
        }

        /// <summary>
        /// String fields start from the shared library default rather than null; the same default
        /// is used for every string column in this class.
        /// </summary>
        private string _regservername = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Type of server, mapped to a registered user.
        /// </summary>
        public long regservertype
        {
            get { return _regservertype; }
            set { setFieldIfDifferent( ref _regservertype, value, "regservertype" ); }
        }

        private long _regservertype;

        /// <summary>
        /// Workstation number from registeredusers this
        /// server is running under.
        /// </summary>
        public long wkstationnum
        {
            get { return _wkstationnum; }
            set { setFieldIfDifferent( ref _wkstationnum, value, "wkstationnum" ); }
        }

        private long _wkstationnum;

        /// <summary>
        /// Registering server's version number.
        /// </summary>
        public string version
        {
            get { return _version; }
            set { setFieldIfDifferent( ref _version, value, "version" ); }
        }

        private string _version = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Last heartbeat this service returned.
        /// </summary>
        public System.DateTime regserverheartbeat
        {
            get { return _regserverheartbeat; }
            set { setFieldIfDifferent( ref _regserverheartbeat, value, "regserverheartbeat" ); }
        }

        private System.DateTime _regserverheartbeat = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// base uri of the service
        /// </summary>
        public string baseuri
        {
            get { return _baseuri; }
            set { setFieldIfDifferent( ref _baseuri, value, "baseuri" ); }
        }

        private string _baseuri = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Generic status flag.
        /// </summary>
        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent( ref _status, value, "status" ); }
        }

        private long _status;

        /// <summary>
        /// Generic flags.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent( ref _flags, value, "flags" ); }
        }

        private long _flags;

        /// <summary>
        /// Returns the name of this table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is computed lazily from the class name, so renaming the class renames
                // the table this property reports; the check is not locked, so two threads may
                // both compute it, which only repeats the same assignment.
                if( null == _tableName )
                {
                    _tableName = typeof( registeredsvr ).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Maps the underlying object properties to hard-cast variables defined within the Columns definition at the bottom of this class.
        /// Mandatory override
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The mapper is given refs to the backing fields, not the properties, so values loaded
            // from the database bypass setFieldIfDifferent; each field must be paired with the
            // column of matching type declared in Columns.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn( ref _regservername, Columns.REGSERVERNAME );
                objectMapper.MapColumn( ref _regservertype, Columns.REGSERVERTYPE );
                objectMapper.MapColumn( ref _wkstationnum, Columns.WKSTATIONNUM );
                objectMapper.MapColumn( ref _version, Columns.VERSION );
                objectMapper.MapColumn( ref _regserverheartbeat, Columns.REGSERVERHEARTBEAT );
                objectMapper.MapColumn( ref _baseuri, Columns.BASEURI );
                objectMapper.MapColumn( ref _status, Columns.STATUS );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            });
        }

        /// <summary>
        /// No key is generated for this table.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey( string dataSourceName )
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region Variable declaration
        /// <summary>
        /// Casting variables to a specific name so we don't need to continually do the cast for type 1 functions; we &quot;alias&quot; the columns so to speak.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// These column objects are built from _tableDef, so _tableDef must already be
            /// initialized when this nested class is first touched; it is, because it is a static
            /// field of the enclosing class set by initTableDef.
            /// </summary>
            public static readonly CharColumn REGSERVERNAME = DatabaseColumn.Create<CharColumn>("regservername", _tableDef);
            public static readonly IntegerColumn REGSERVERTYPE = DatabaseColumn.Create<IntegerColumn>("regservertype", _tableDef);
            public static readonly IntegerColumn WKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>("wkstationnum", _tableDef);
            public static readonly CharColumn VERSION = DatabaseColumn.Create<CharColumn>("version", _tableDef);
            public static readonly DateTimeColumn REGSERVERHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("regserverheartbeat", _tableDef);
            public static readonly CharColumn BASEURI = DatabaseColumn.Create<CharColumn>("baseuri", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists every column in the same order as the table definition; a new column must
            /// be added here, in ColumnNames, in the map action and in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REGSERVERNAME, REGSERVERTYPE, WKSTATIONNUM, VERSION, REGSERVERHEARTBEAT, BASEURI, STATUS, FLAGS });
        }

        /// <summary>
        /// Column name constants.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These names must match the strings passed to ColumnDefinition and
            /// DatabaseColumn.Create exactly, as nothing ties them together at compile time.
            /// </summary>
            public const string REGSERVERNAME = "regservername";
            public const string REGSERVERTYPE = "regservertype";
            public const string WKSTATIONNUM = "wkstationnum";
            public const string VERSION = "version";
            public const string REGSERVERHEARTBEAT = "regserverheartbeat";
            public const string BASEURI = "baseuri";
            public const string STATUS = "status";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Returns the BaseTableDefinition for this table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The Char lengths here set the widths of the string columns; for example
            // regservername holds up to 250 characters, version 20 and baseuri 200.
            var regservername = new ColumnDefinition( "regservername", Meldanix.Data.DataType.Char, 250 ) { Property = "_regservername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var regservertype = new ColumnDefinition( "regservertype", Meldanix.Data.DataType.Integer ) { Property = "_regservertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var wkstationnum = new ColumnDefinition( "wkstationnum", Meldanix.Data.DataType.Integer ) { Property = "_wkstationnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var version = new ColumnDefinition( "version", Meldanix.Data.DataType.Char, 20 ) { Property = "_version", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var regserverheartbeat = new ColumnDefinition( "regserverheartbeat", Meldanix.Data.DataType.DateTime ) { Property = "_regserverheartbeat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var baseuri = new ColumnDefinition( "baseuri", Meldanix.Data.DataType.Char, 200 ) { Property = "_baseuri", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var status = new ColumnDefinition( "status", Meldanix.Data.DataType.Integer ) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var flags = new ColumnDefinition( "flags", Meldanix.Data.DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The single unique index covers type, name, workstation and version together, so the
            // same server name may be registered more than once as long as one of those four
            // differs.
            var indices = new IndexDefinition[]
            {
                new IndexDefinition( "registeredsvr1", new ColumnDefinition[] { regservertype, regservername, wkstationnum, version }, DbSpace.DRANEREL ) { IsUnique = true }
            };

            // Both the table and its index are placed in the DRANEREL storage space; the last argument
            // is passed through to the TableDefinition unchanged.
            return new TableDefinition( "registeredsvr", new ColumnDefinition[] { regservername, regservertype, wkstationnum, version, regserverheartbeat, baseuri, status, flags }, indices, DbSpace.DRANEREL, typeof( FenteLor.registeredsvr ), "dranerel" );
        }
        #endregion

        /// <summary>
        /// Ensure zero param constructor, in case other constructors defined in the future.
        /// </summary>
        public registeredsvr() : base() { }

        /// <summary>
        /// NonSerialized keeps the shared definition out of serialized rows, and being static it is
        /// created once per process the first time the class is used.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
    }
}
