/*
 * Maps one row of the registeredusers table onto an object with sixteen backing fields, each
 * exposed through a property. When the type initializes, initTableDef builds the table's schema
 * once into _tableDef. The typed handles in Columns are bound to that shared definition.
 * InitializeColumns gives the builder a mapper action that pairs each backing field with its
 * Columns handle. SetMaxnumKey fills the registernum primary key from the legacy key generator
 * only while it is still zero. Every property setter routes its value through setFieldIfDifferent
 * with the column's name.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    /// <summary>
    /// Represents a single row in the REGISTEREDUSERS table.
    /// Dependencies: none
    /// </summary>
    [Serializable]
    public sealed class registeredusers : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Returns the <see cref="TableDefinition"/> for this table.
        /// Used mostly internally, but can be used externally to generate a Create Table DDL statement for this table appropriate for the
        /// current database type.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
          // Returns the one shared definition that initTableDef built at type initialization, so
          // every instance hands back the same object.
          return _tableDef;
        }

        /// <summary>
        /// registernum of record in registeredusers
        /// </summary>
        public long registernum
        {
            get { return _registernum; }
            // Every setter in this class passes its backing field by reference along with a name
            // string. That string must stay equal to the matching ColumnNames constant and to the
            // ColumnDefinition name in initTableDef.
            set { setFieldIfDifferent( ref _registernum, value, "registernum" ); }
        }

        /// <summary>
        /// No initializer, so a new object starts at the long default of 0. SetMaxnumKey reads 0 as
        /// meaning no key has been assigned yet.
        /// </summary>
        private long _registernum;

        /// <summary>
        /// registeredusers' username
        /// </summary>
        public string registername
        {
            get { return _registername; }
            set { setFieldIfDifferent( ref _registername, value, "registername" ); }
        }

        /// <summary>
        /// String fields start from Default.ONBASE_DEFAULT_STRING and date fields from
        /// Default.ONBASE_DEFAULT_DATETIME. The long fields have no initializer and start at 0.
        /// </summary>
        private string _registername = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// date the user or computer was registered in the site
        /// </summary>
        public System.DateTime dateregistered
        {
            get { return _dateregistered; }
            set { setFieldIfDifferent( ref _dateregistered, value, "dateregistered" ); }
        }

        private System.DateTime _dateregistered = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Network Id for this user
        /// </summary>
        public string networkid
        {
            get { return _networkid; }
            set { setFieldIfDifferent( ref _networkid, value, "networkid" ); }
        }

        private string _networkid = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// PC Serial number
        /// </summary>
        public long pcserialnum
        {
            get { return _pcserialnum; }
            set { setFieldIfDifferent( ref _pcserialnum, value, "pcserialnum" ); }
        }

        private long _pcserialnum;

        /// <summary>
        /// usernum of user from table users
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent( ref _usernum, value, "usernum" ); }
        }

        private long _usernum;

        /// <summary>
        /// description of user or PC
        /// </summary>
        public string stationdesc
        {
            get { return _stationdesc; }
            set { setFieldIfDifferent( ref _stationdesc, value, "stationdesc" ); }
        }

        private string _stationdesc = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Workstation group num for this user
        /// </summary>
        public long wkstationgrpnum
        {
            get { return _wkstationgrpnum; }
            set { setFieldIfDifferent( ref _wkstationgrpnum, value, "wkstationgrpnum" ); }
        }

        private long _wkstationgrpnum;

        /// <summary>
        /// cacheid (GU) for this user
        /// </summary>
        public long cachenum
        {
            get { return _cachenum; }
            set { setFieldIfDifferent( ref _cachenum, value, "cachenum" ); }
        }

        private long _cachenum;

        /// <summary>
        /// Mac Address of the machine
        /// </summary>
        public string macaddress
        {
            get { return _macaddress; }
            set { setFieldIfDifferent( ref _macaddress, value, "macaddress" ); }
        }

        private string _macaddress = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Last logon date
        /// </summary>
        public System.DateTime lastlogon
        {
            get { return _lastlogon; }
            set { setFieldIfDifferent( ref _lastlogon, value, "lastlogon" ); }
        }

        private System.DateTime _lastlogon = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Bad Logon count
        /// </summary>
        public long badlogincount
        {
            get { return _badlogincount; }
            set { setFieldIfDifferent( ref _badlogincount, value, "badlogincount" ); }
        }

        private long _badlogincount;

        /// <summary>
        /// OS-assigned machine ID
        /// </summary>
        public string machineid
        {
            get { return _machineid; }
            set { setFieldIfDifferent( ref _machineid, value, "machineid" ); }
        }

        private string _machineid = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Platform type of user (i.e. Mobile, Terminal Services, Web Access)
        /// </summary>
        public long platformtype
        {
            get { return _platformtype; }
            set { setFieldIfDifferent( ref _platformtype, value, "platformtype" ); }
        }

        private long _platformtype;

        /// <summary>
        /// identifies the type of machineid for this user
        /// </summary>
        public long machineidtype
        {
            get { return _machineidtype; }
            set { setFieldIfDifferent( ref _machineidtype, value, "machineidtype" ); }
        }

        private long _machineidtype;

        /// <summary>
        /// Generic flags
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
                // Computes the name on first read and caches it. typeof(registeredusers).Name
                // gives "registeredusers", the same text as the literal passed to TableDefinition.
                // Renaming the class would change this value but leave that literal as it is. If
                // two threads both see null, each stores the same string, so the result does not
                // change.
                if( null == _tableName )
                {
                    // Uses the type name, not a lookup in _tableDef, so this property does not
                    // touch the table definition.
                    _tableName = typeof( registeredusers ).Name;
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
            // The lambda closes over this instance, so each ref below refers to this object's own
            // backing field.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // All sixteen fields are paired with the Columns handle of the same name, in the
                // same order as the ColumnDefinition array. Adding a column takes a field, a
                // property, a Columns handle, a ColumnNames constant, a ColumnDefinition and a
                // line in this list.
                objectMapper.MapColumn( ref _registernum, Columns.REGISTERNUM );
                objectMapper.MapColumn( ref _registername, Columns.REGISTERNAME );
                objectMapper.MapColumn( ref _dateregistered, Columns.DATEREGISTERED );
                objectMapper.MapColumn( ref _networkid, Columns.NETWORKID );
                objectMapper.MapColumn( ref _pcserialnum, Columns.PCSERIALNUM );
                objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
                objectMapper.MapColumn( ref _stationdesc, Columns.STATIONDESC );
                objectMapper.MapColumn( ref _wkstationgrpnum, Columns.WKSTATIONGRPNUM );
                objectMapper.MapColumn( ref _cachenum, Columns.CACHENUM );
                objectMapper.MapColumn( ref _macaddress, Columns.MACADDRESS );
                objectMapper.MapColumn( ref _lastlogon, Columns.LASTLOGON );
                objectMapper.MapColumn( ref _badlogincount, Columns.BADLOGINCOUNT );
                objectMapper.MapColumn( ref _machineid, Columns.MACHINEID );
                objectMapper.MapColumn( ref _platformtype, Columns.PLATFORMTYPE );
                objectMapper.MapColumn( ref _machineidtype, Columns.MACHINEIDTYPE );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            });
        }

        /// <summary>
        /// Creates an identity/primary key and sets this object's property to that value.
        /// This is used during serialization (Add()). Do not do this yourself, just call Save instead.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey( string dataSourceName )
        {
            // Zero is the value a new object starts with, so only rows without a key get one. A
            // registernum set earlier by a caller, including a negative value, is left untouched.
            if (registernum == 0)
            {
                // Assigns through the property, so the generated key goes through
                // setFieldIfDifferent like any other change. dataSourceName is forwarded to the
                // key generator unchanged.
                registernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RegisterNum);
            }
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
            /// Each handle is built from its column name and _tableDef. Reading Columns also reads
            /// registeredusers._tableDef, which runs the outer type's initialization first, so the
            /// definition is already built. For that reason initTableDef must never reference
            /// Columns: during that initialization these handles would see a null _tableDef.
            /// </summary>
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public static readonly CharColumn REGISTERNAME = DatabaseColumn.Create<CharColumn>("registername", _tableDef);
            public static readonly DateTimeColumn DATEREGISTERED = DatabaseColumn.Create<DateTimeColumn>("dateregistered", _tableDef);
            public static readonly CharColumn NETWORKID = DatabaseColumn.Create<CharColumn>("networkid", _tableDef);
            public static readonly IntegerColumn PCSERIALNUM = DatabaseColumn.Create<IntegerColumn>("pcserialnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly CharColumn STATIONDESC = DatabaseColumn.Create<CharColumn>("stationdesc", _tableDef);
            public static readonly IntegerColumn WKSTATIONGRPNUM = DatabaseColumn.Create<IntegerColumn>("wkstationgrpnum", _tableDef);
            public static readonly IntegerColumn CACHENUM = DatabaseColumn.Create<IntegerColumn>("cachenum", _tableDef);
            public static readonly CharColumn MACADDRESS = DatabaseColumn.Create<CharColumn>("macaddress", _tableDef);
            public static readonly DateTimeColumn LASTLOGON = DatabaseColumn.Create<DateTimeColumn>("lastlogon", _tableDef);
            public static readonly IntegerColumn BADLOGINCOUNT = DatabaseColumn.Create<IntegerColumn>("badlogincount", _tableDef);
            public static readonly CharColumn MACHINEID = DatabaseColumn.Create<CharColumn>("machineid", _tableDef);
            public static readonly IntegerColumn PLATFORMTYPE = DatabaseColumn.Create<IntegerColumn>("platformtype", _tableDef);
            public static readonly IntegerColumn MACHINEIDTYPE = DatabaseColumn.Create<IntegerColumn>("machineidtype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists all sixteen handles in the same order as the ColumnDefinition array and the
            /// mapper lines. A new column must also be added here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REGISTERNUM, REGISTERNAME, DATEREGISTERED, NETWORKID, PCSERIALNUM, USERNUM, STATIONDESC, WKSTATIONGRPNUM, CACHENUM, MACADDRESS, LASTLOGON, BADLOGINCOUNT, MACHINEID, PLATFORMTYPE, MACHINEIDTYPE, FLAGS });
        }

        /// <summary>
        /// Column name constants.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const, so the compiler copies their text into every calling assembly.
            /// Changing a value requires rebuilding those callers as well as this one.
            /// </summary>
            public const string REGISTERNUM = "registernum";
            public const string REGISTERNAME = "registername";
            public const string DATEREGISTERED = "dateregistered";
            public const string NETWORKID = "networkid";
            public const string PCSERIALNUM = "pcserialnum";
            public const string USERNUM = "usernum";
            public const string STATIONDESC = "stationdesc";
            public const string WKSTATIONGRPNUM = "wkstationgrpnum";
            public const string CACHENUM = "cachenum";
            public const string MACADDRESS = "macaddress";
            public const string LASTLOGON = "lastlogon";
            public const string BADLOGINCOUNT = "badlogincount";
            public const string MACHINEID = "machineid";
            public const string PLATFORMTYPE = "platformtype";
            public const string MACHINEIDTYPE = "machineidtype";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Returns the BaseTableDefinition for this table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // registernum is the only primary-key column and the only one with a nonzero
            // MaxNumKey. It is not an identity column, so SetMaxnumKey supplies its value.
            var registernum = new ColumnDefinition( "registernum", Meldanix.Data.DataType.Integer ) { Property = "_registernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 55 };
            // registername holds at most 80 characters. It is also indexed by registeredusers4.
            var registername = new ColumnDefinition( "registername", Meldanix.Data.DataType.Char, 80 ) { Property = "_registername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var dateregistered = new ColumnDefinition( "dateregistered", Meldanix.Data.DataType.DateTime ) { Property = "_dateregistered", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // networkid is limited to 13 characters, the narrowest text column after macaddress.
            var networkid = new ColumnDefinition( "networkid", Meldanix.Data.DataType.Char, 13 ) { Property = "_networkid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcserialnum = new ColumnDefinition( "pcserialnum", Meldanix.Data.DataType.Integer ) { Property = "_pcserialnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usernum = new ColumnDefinition( "usernum", Meldanix.Data.DataType.Integer ) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // stationdesc allows up to 100 characters.
            var stationdesc = new ColumnDefinition( "stationdesc", Meldanix.Data.DataType.Char, 100 ) { Property = "_stationdesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var wkstationgrpnum = new ColumnDefinition( "wkstationgrpnum", Meldanix.Data.DataType.Integer ) { Property = "_wkstationgrpnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var cachenum = new ColumnDefinition( "cachenum", Meldanix.Data.DataType.Integer ) { Property = "_cachenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // macaddress holds at most 12 characters. For example, "001A2B3C4D5E" fits, while the
            // dashed form "00-1A-2B-3C-4D-5E" has 17 characters and does not.
            var macaddress = new ColumnDefinition( "macaddress", Meldanix.Data.DataType.Char, 12 ) { Property = "_macaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var lastlogon = new ColumnDefinition( "lastlogon", Meldanix.Data.DataType.DateTime ) { Property = "_lastlogon", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var badlogincount = new ColumnDefinition( "badlogincount", Meldanix.Data.DataType.Integer ) { Property = "_badlogincount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // machineid allows 50 characters and is indexed by registeredusers3.
            var machineid = new ColumnDefinition( "machineid", Meldanix.Data.DataType.Char, 50 ) { Property = "_machineid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var platformtype = new ColumnDefinition( "platformtype", Meldanix.Data.DataType.Integer ) { Property = "_platformtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var machineidtype = new ColumnDefinition( "machineidtype", Meldanix.Data.DataType.Integer ) { Property = "_machineidtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // flags, like the other Integer columns, gives no length, whereas every Char column
            // states one.
            var flags = new ColumnDefinition( "flags", Meldanix.Data.DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // Four single-column indexes cover the key, machineid, registername and macaddress.
            // Unlike registeredsvr1 in registeredsvr, none of them sets IsUnique.
            var indices = new IndexDefinition[]
            {
                new IndexDefinition( "registeredusers1", new ColumnDefinition[] { registernum }, Meldanix.Data.DbSpace.Security ),
                new IndexDefinition( "registeredusers3", new ColumnDefinition[] { machineid }, Meldanix.Data.DbSpace.Security ),
                new IndexDefinition( "registeredusers4", new ColumnDefinition[] { registername }, Meldanix.Data.DbSpace.Security ),
                new IndexDefinition( "registeredusers5", new ColumnDefinition[] { macaddress }, Meldanix.Data.DbSpace.Security )
            };

            // The table and all its indexes sit in the Security storage space, unlike
            // registeredsvr, which uses DRANEREL.
            return new TableDefinition( "registeredusers", new ColumnDefinition[] { registernum, registername, dateregistered, networkid, pcserialnum, usernum, stationdesc, wkstationgrpnum, cachenum, macaddress, lastlogon, badlogincount, machineid, platformtype, machineidtype, flags }, indices, Meldanix.Data.DbSpace.Security, typeof( FenteLor.registeredusers ), "dranerel" );
        }
        #endregion

        /// <summary>
        /// Ensure zero param constructor, in case other constructors defined in the future.
        /// </summary>
        public registeredusers() : base() { }

        /// <summary>
        /// Initialized once when the type is first used. GetTableDefinition, the Columns handles
        /// and the mapper all rely on this single instance.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Null until TableName is first read; after that it holds the cached type name.
        /// </summary>
        private static string _tableName;
    }
}
