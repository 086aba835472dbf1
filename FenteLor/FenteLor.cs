/*
 * Defines two row classes, entitytype and envelope, each a DataObject bound to one table
 * definition. Each class builds its TableDefinition once in a static initializer, and its nested
 * Columns class then creates typed column handles against that definition, so _tableDef must be
 * set before Columns is first read. Properties wrap private fields and pass every write, with the
 * column name, to setFieldIfDifferent. InitializeColumns registers a map action that binds those
 * same fields by reference to the column handles. Before an insert, SetMaxnumKey fills a zero
 * primary key from KeyGenerator, and UseNonStandardKeyGeneration returning false keeps key
 * creation on that path.
 */
#pragma warning disable 109 
#pragma warning restore 109
#pragma warning disable 169
#pragma warning restore 169
#pragma warning disable 67 
#pragma warning restore 67 
#pragma warning disable 219 
#pragma warning disable 414 
#pragma warning restore 219 
#pragma warning restore 414
using System;

namespace FenteLor
{
    /// <summary>
    /// Each instance holds one row of the entitytype table in 23 private fields, one per column.
    /// The table definition, the column handles and the name constants are static and shared by all
    /// instances. Serialization covers only the instance fields, because static state is never part
    /// of a serialized instance.
    /// </summary>
    [Serializable]
    public sealed class entitytype : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The primary key field has no initializer, so a new object holds 0 here, the value
        /// SetMaxnumKey treats as unassigned. It stays 0 until a caller, the mapper or SetMaxnumKey
        /// changes it.
        /// </summary>
        private long _entitytypenum;
        /// <summary>
        /// String fields start at the shared default rather than null, so a new object holds that
        /// default until it is set or mapped.
        /// </summary>
        private string _etname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// etdescription maps to a 255-wide Char column, the widest string size used in this class,
        /// so text longer than 255 characters will not fit the column as defined.
        /// </summary>
        private string _etdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// etexttable has the narrowest string column of this class, 23 characters, much less room
        /// than the 60 to 255 characters given to the other text columns.
        /// </summary>
        private string _etexttable = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _etschemaname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// flags is held in a long field, but initTableDef declares its column as DataType.Integer,
        /// as it does for every numeric column of this class.
        /// </summary>
        private long _flags;
        private string _clrassemblyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clrtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _etdisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// This field is per-row data stored in its own column. It is separate from the static
        /// TableName property and has no effect on which table this class maps to.
        /// </summary>
        private string _ettablename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _etgroupname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Numeric fields without an initializer start at 0. A new object therefore reports 0 for
        /// them, while the string fields report the shared default string.
        /// </summary>
        private long _etvisibility;
        private long _securitytypenum;
        private long _ettrackchanges;
        private long _eteventlogging;
        private long _etpublishedid;
        private string _uiclrassemblyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _uiclrtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _etmodulevisibility;
        private string _queryclrtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// etminschemaver and etmaxschemaver are stored as two independent fields. This class never
        /// compares them, so it does not keep one below the other.
        /// </summary>
        private long _etminschemaver;
        private long _etmaxschemaver;
        private long _etpatchverdelta;
        /// <summary>
        /// Stays null until TableName is first read, and from then on caches the class name. It is
        /// filled separately from _tableDef and never reads it.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// The constructor sets nothing itself. Each field takes its declared initializer, and the
        /// shared table definition already exists, because static initialization runs before the
        /// first instance is created.
        /// </summary>
        public entitytype()
        {
        }
        
        /// <summary>
        /// Every instance returns the one static definition; it is built once per type.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() 
        {
            // If initTableDef throws during type initialization, the runtime marks entitytype as
            // failed, and every later use of the type, this method included, throws a
            // TypeInitializationException.
            return _tableDef;
        }
        /// <summary>
        /// Because the field is static, the definition travels with no serialized instance. Each
        /// process builds its own copy through initTableDef when the type is initialized.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// entitytypenum 
        /// </summary>
        public long entitytypenum
        {
            // The getter returns the field as it stands, with no loading. A value that was never
            // set or mapped shows its initializer: 0 for numbers, the shared default for strings.
            get
            {
                return _entitytypenum;
            }
            set
            {
                // The column name passed here must match the ColumnDefinition name for change
                // tracking to point at the right column.
                this.setFieldIfDifferent<long>(ref _entitytypenum, value, "entitytypenum");
            }
        }
        
        /// <summary>
        /// etname 
        /// </summary>
        public string etname
        {
            get
            {
                return _etname;
            }
            set
            {
                // The column name is a string literal, not nameof. Renaming the property leaves it
                // unchanged, so it has to follow the ColumnDefinition name "etname" rather than
                // the property name.
                this.setFieldIfDifferent<string>(ref _etname, value, "etname");
            }
        }
        
        /// <summary>
        /// etdescription 
        /// </summary>
        public string etdescription
        {
            get
            {
                return _etdescription;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _etdescription, value, "etdescription");
            }
        }
        
        /// <summary>
        /// etexttable 
        /// </summary>
        public string etexttable
        {
            get
            {
                return _etexttable;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _etexttable, value, "etexttable");
            }
        }
        
        /// <summary>
        /// etschemaname 
        /// </summary>
        public string etschemaname
        {
            get
            {
                return _etschemaname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _etschemaname, value, "etschemaname");
            }
        }
        
        /// <summary>
        /// flags 
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        
        /// <summary>
        /// clrassemblyname 
        /// </summary>
        public string clrassemblyname
        {
            get
            {
                return _clrassemblyname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _clrassemblyname, value, "clrassemblyname");
            }
        }
        
        /// <summary>
        /// clrtypename 
        /// </summary>
        public string clrtypename
        {
            get
            {
                return _clrtypename;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _clrtypename, value, "clrtypename");
            }
        }
        
        /// <summary>
        /// etdisplayname 
        /// </summary>
        public string etdisplayname
        {
            get
            {
                return _etdisplayname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _etdisplayname, value, "etdisplayname");
            }
        }
        
        /// <summary>
        /// ettablename 
        /// </summary>
        public string ettablename
        {
            get
            {
                return _ettablename;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _ettablename, value, "ettablename");
            }
        }
        
        /// <summary>
        /// etgroupname 
        /// </summary>
        public string etgroupname
        {
            get
            {
                return _etgroupname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _etgroupname, value, "etgroupname");
            }
        }
        
        /// <summary>
        /// etvisibility 
        /// </summary>
        public long etvisibility
        {
            get
            {
                return _etvisibility;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _etvisibility, value, "etvisibility");
            }
        }
        
        /// <summary>
        /// securitytypenum 
        /// </summary>
        public long securitytypenum
        {
            get
            {
                return _securitytypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _securitytypenum, value, "securitytypenum");
            }
        }
        
        /// <summary>
        /// ettrackchanges 
        /// </summary>
        public long ettrackchanges
        {
            get
            {
                return _ettrackchanges;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _ettrackchanges, value, "ettrackchanges");
            }
        }
        
        /// <summary>
        /// eteventlogging 
        /// </summary>
        public long eteventlogging
        {
            get
            {
                return _eteventlogging;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _eteventlogging, value, "eteventlogging");
            }
        }
        
        /// <summary>
        /// etpublishedid 
        /// </summary>
        public long etpublishedid
        {
            get
            {
                return _etpublishedid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _etpublishedid, value, "etpublishedid");
            }
        }
        
        /// <summary>
        /// uiclrassemblyname 
        /// </summary>
        public string uiclrassemblyname
        {
            get
            {
                return _uiclrassemblyname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _uiclrassemblyname, value, "uiclrassemblyname");
            }
        }
        
        /// <summary>
        /// uiclrtypename 
        /// </summary>
        public string uiclrtypename
        {
            get
            {
                return _uiclrtypename;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _uiclrtypename, value, "uiclrtypename");
            }
        }
        
        /// <summary>
        /// etmodulevisibility 
        /// </summary>
        public long etmodulevisibility
        {
            get
            {
                return _etmodulevisibility;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _etmodulevisibility, value, "etmodulevisibility");
            }
        }
        
        /// <summary>
        /// queryclrtypename 
        /// </summary>
        public string queryclrtypename
        {
            get
            {
                return _queryclrtypename;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _queryclrtypename, value, "queryclrtypename");
            }
        }
        
        /// <summary>
        /// etminschemaver 
        /// </summary>
        public long etminschemaver
        {
            get
            {
                return _etminschemaver;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _etminschemaver, value, "etminschemaver");
            }
        }
        
        /// <summary>
        /// etmaxschemaver 
        /// </summary>
        public long etmaxschemaver
        {
            get
            {
                return _etmaxschemaver;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _etmaxschemaver, value, "etmaxschemaver");
            }
        }
        
        /// <summary>
        /// etpatchverdelta 
        /// </summary>
        public long etpatchverdelta
        {
            get
            {
                return _etpatchverdelta;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _etpatchverdelta, value, "etpatchverdelta");
            }
        }
        
        /// <summary>
        /// Columns holds one typed handle per column, IntegerColumn for the numeric fields and
        /// CharColumn for the strings. The map action in InitializeColumns refers to these same
        /// handle objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column is built against _tableDef. Reading it from this nested class runs the
            /// outer class's static initializer first, so _tableDef is already set here.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ENTITYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("entitytypenum", _tableDef);
            /// <summary>
            /// Each string passed to Create must equal a ColumnDefinition name in initTableDef and
            /// the matching ColumnNames constant. These lists are kept in step by hand, and the
            /// compiler does not compare them.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ETNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etname", _tableDef);
            public static readonly Meldanix.Data.CharColumn ETDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etdescription", _tableDef);
            public static readonly Meldanix.Data.CharColumn ETEXTTABLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etexttable", _tableDef);
            public static readonly Meldanix.Data.CharColumn ETSCHEMANAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etschemaname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.CharColumn CLRASSEMBLYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clrassemblyname", _tableDef);
            public static readonly Meldanix.Data.CharColumn CLRTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clrtypename", _tableDef);
            public static readonly Meldanix.Data.CharColumn ETDISPLAYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etdisplayname", _tableDef);
            public static readonly Meldanix.Data.CharColumn ETTABLENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ettablename", _tableDef);
            public static readonly Meldanix.Data.CharColumn ETGROUPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etgroupname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ETVISIBILITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etvisibility", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SECURITYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("securitytypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ETTRACKCHANGES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ettrackchanges", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ETEVENTLOGGING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eteventlogging", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ETPUBLISHEDID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etpublishedid", _tableDef);
            public static readonly Meldanix.Data.CharColumn UICLRASSEMBLYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("uiclrassemblyname", _tableDef);
            public static readonly Meldanix.Data.CharColumn UICLRTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("uiclrtypename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ETMODULEVISIBILITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etmodulevisibility", _tableDef);
            public static readonly Meldanix.Data.CharColumn QUERYCLRTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("queryclrtypename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ETMINSCHEMAVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etminschemaver", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ETMAXSCHEMAVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etmaxschemaver", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ETPATCHVERDELTA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etpatchverdelta", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the table definition; a column added to
            /// the table must be added here as well, or All leaves it out.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ENTITYTYPENUM, ETNAME, ETDESCRIPTION, ETEXTTABLE, ETSCHEMANAME, FLAGS, CLRASSEMBLYNAME, CLRTYPENAME, ETDISPLAYNAME, ETTABLENAME, ETGROUPNAME, ETVISIBILITY, SECURITYTYPENUM, ETTRACKCHANGES, ETEVENTLOGGING, ETPUBLISHEDID, UICLRASSEMBLYNAME, UICLRTYPENAME, ETMODULEVISIBILITY, QUERYCLRTYPENAME, ETMINSCHEMAVER, ETMAXSCHEMAVER, ETPATCHVERDELTA });
        }
        
        /// <summary>
        /// ColumnNames repeats each column name as a compile-time constant. This makes the names
        /// usable where a typed handle cannot be used, such as in attribute arguments or switch
        /// cases.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const, so their strings are copied into any calling assembly at compile
            /// time. Changing a value here takes effect in a caller only after that caller is
            /// rebuilt.
            /// </summary>
            public const string ENTITYTYPENUM = "entitytypenum";
            public const string ETNAME = "etname";
            public const string ETDESCRIPTION = "etdescription";
            public const string ETEXTTABLE = "etexttable";
            public const string ETSCHEMANAME = "etschemaname";
            public const string FLAGS = "flags";
            public const string CLRASSEMBLYNAME = "clrassemblyname";
            public const string CLRTYPENAME = "clrtypename";
            public const string ETDISPLAYNAME = "etdisplayname";
            public const string ETTABLENAME = "ettablename";
            public const string ETGROUPNAME = "etgroupname";
            public const string ETVISIBILITY = "etvisibility";
            public const string SECURITYTYPENUM = "securitytypenum";
            public const string ETTRACKCHANGES = "ettrackchanges";
            public const string ETEVENTLOGGING = "eteventlogging";
            public const string ETPUBLISHEDID = "etpublishedid";
            public const string UICLRASSEMBLYNAME = "uiclrassemblyname";
            public const string UICLRTYPENAME = "uiclrtypename";
            public const string ETMODULEVISIBILITY = "etmodulevisibility";
            public const string QUERYCLRTYPENAME = "queryclrtypename";
            public const string ETMINSCHEMAVER = "etminschemaver";
            public const string ETMAXSCHEMAVER = "etmaxschemaver";
            public const string ETPATCHVERDELTA = "etpatchverdelta";
        }
        
        /// <summary>
        /// TableName is static and needs no instance. The first read stores the name, and every
        /// later read returns that same string reference.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy and not locked: concurrent first reads may each compute the name, but they
                // all store the same string.
                if ((_tableName == null))
                {
                    // typeof(entitytype).Name gives the bare class name without the namespace,
                    // "entitytype" rather than "FenteLor.entitytype", and that string equals the
                    // name passed to TableDefinition.
                    _tableName = typeof(entitytype).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// SetMapAction stores the delegate, and the delegate captures this instance. Whenever it
        /// runs, the refs it passes therefore point at this object's own fields and not at those of
        /// another entitytype.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The map action binds each backing field by reference to its column. A column left
            // out here is neither read nor written by the mapper.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
                    {
                        // The pairs follow the column order of initTableDef. Pairing a field with
                        // another column's handle of a compatible kind would still compile, so
                        // each field has to be matched to its own handle by name.
                        objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
                        objectMapper.MapColumn(ref _etname, Columns.ETNAME);
                        objectMapper.MapColumn(ref _etdescription, Columns.ETDESCRIPTION);
                        objectMapper.MapColumn(ref _etexttable, Columns.ETEXTTABLE);
                        objectMapper.MapColumn(ref _etschemaname, Columns.ETSCHEMANAME);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                        objectMapper.MapColumn(ref _clrassemblyname, Columns.CLRASSEMBLYNAME);
                        objectMapper.MapColumn(ref _clrtypename, Columns.CLRTYPENAME);
                        objectMapper.MapColumn(ref _etdisplayname, Columns.ETDISPLAYNAME);
                        objectMapper.MapColumn(ref _ettablename, Columns.ETTABLENAME);
                        objectMapper.MapColumn(ref _etgroupname, Columns.ETGROUPNAME);
                        objectMapper.MapColumn(ref _etvisibility, Columns.ETVISIBILITY);
                        objectMapper.MapColumn(ref _securitytypenum, Columns.SECURITYTYPENUM);
                        objectMapper.MapColumn(ref _ettrackchanges, Columns.ETTRACKCHANGES);
                        objectMapper.MapColumn(ref _eteventlogging, Columns.ETEVENTLOGGING);
                        objectMapper.MapColumn(ref _etpublishedid, Columns.ETPUBLISHEDID);
                        objectMapper.MapColumn(ref _uiclrassemblyname, Columns.UICLRASSEMBLYNAME);
                        objectMapper.MapColumn(ref _uiclrtypename, Columns.UICLRTYPENAME);
                        objectMapper.MapColumn(ref _etmodulevisibility, Columns.ETMODULEVISIBILITY);
                        objectMapper.MapColumn(ref _queryclrtypename, Columns.QUERYCLRTYPENAME);
                        objectMapper.MapColumn(ref _etminschemaver, Columns.ETMINSCHEMAVER);
                        objectMapper.MapColumn(ref _etmaxschemaver, Columns.ETMAXSCHEMAVER);
                        objectMapper.MapColumn(ref _etpatchverdelta, Columns.ETPATCHVERDELTA);
                    });
        }
        
        /// <summary>
        /// Builds the 23 column definitions, one unique index on the key and the table definition.
        /// It reads no static field of this class, which is what allows it to run from the static
        /// initializer that sets _tableDef.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The Property strings must match the private field names exactly; the column lengths
            // given here are the declared Char sizes of the table.
            Meldanix.Data.ColumnDefinition[] ColumnDefinitions = new Meldanix.Data.ColumnDefinition[] { new Meldanix.Data.ColumnDefinition("entitytypenum", Meldanix.Data.DataType.Integer) {
                        // entitytypenum is the primary key but not an identity column, so the
                        // database does not fill it; SetMaxnumKey supplies its value from
                        // KeyGenerator. The 547 is passed to the definition as given.
                        Property = "_entitytypenum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 547},
                    new Meldanix.Data.ColumnDefinition("etname", Meldanix.Data.DataType.Char, 60) {
                        Property = "_etname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etdescription", Meldanix.Data.DataType.Char, 255) {
                        Property = "_etdescription",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etexttable", Meldanix.Data.DataType.Char, 23) {
                        Property = "_etexttable",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etschemaname", Meldanix.Data.DataType.Char, 60) {
                        Property = "_etschemaname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("clrassemblyname", Meldanix.Data.DataType.Char, 255) {
                        Property = "_clrassemblyname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("clrtypename", Meldanix.Data.DataType.Char, 255) {
                        Property = "_clrtypename",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etdisplayname", Meldanix.Data.DataType.Char, 100) {
                        Property = "_etdisplayname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("ettablename", Meldanix.Data.DataType.Char, 100) {
                        Property = "_ettablename",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etgroupname", Meldanix.Data.DataType.Char, 60) {
                        Property = "_etgroupname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etvisibility", Meldanix.Data.DataType.Integer) {
                        Property = "_etvisibility",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("securitytypenum", Meldanix.Data.DataType.Integer) {
                        Property = "_securitytypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("ettrackchanges", Meldanix.Data.DataType.Integer) {
                        Property = "_ettrackchanges",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("eteventlogging", Meldanix.Data.DataType.Integer) {
                        Property = "_eteventlogging",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etpublishedid", Meldanix.Data.DataType.Integer) {
                        Property = "_etpublishedid",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("uiclrassemblyname", Meldanix.Data.DataType.Char, 255) {
                        Property = "_uiclrassemblyname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("uiclrtypename", Meldanix.Data.DataType.Char, 255) {
                        Property = "_uiclrtypename",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etmodulevisibility", Meldanix.Data.DataType.Integer) {
                        Property = "_etmodulevisibility",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("queryclrtypename", Meldanix.Data.DataType.Char, 255) {
                        Property = "_queryclrtypename",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etminschemaver", Meldanix.Data.DataType.Integer) {
                        Property = "_etminschemaver",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etmaxschemaver", Meldanix.Data.DataType.Integer) {
                        Property = "_etmaxschemaver",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("etpatchverdelta", Meldanix.Data.DataType.Integer) {
                        Property = "_etpatchverdelta",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0}};
            // The index is tied to ColumnDefinitions[0] by array position, so reordering the
            // column list silently moves the unique index onto a different column.
            Meldanix.Data.IndexDefinition[] IndexDefinitions = new Meldanix.Data.IndexDefinition[] { new Meldanix.Data.IndexDefinition("entitytype1", new Meldanix.Data.ColumnDefinition[] { ColumnDefinitions[0]}, Meldanix.Data.DbSpace.Default) {
                        // IsUnique marks entitytype1 so that no two rows may share an
                        // entitytypenum. It is the only index of this table, so lookups by any
                        // other column have no index in this definition.
                        IsUnique = true}};
            // The table name passed here must stay equal to the string TableName returns, since
            // TableName is taken from the class name "entitytype" and not from this definition.
            return new Meldanix.Data.TableDefinition("entitytype", ColumnDefinitions, IndexDefinitions, Meldanix.Data.DbSpace.Default, typeof(FenteLor.entitytype), "dranerel");
        }
        
        /// <summary>
        /// Call this before a new row is inserted. It returns nothing, so a caller reads
        /// entitytypenum afterwards to learn the assigned key, and it is the only member here that
        /// draws from KeyGenerator.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is read as "no key yet", so a record that really carries key 0 is given a fresh
            // key; negative and other nonzero keys are kept as they are.
            if ((this.entitytypenum == 0))
            {
                // The key comes from the data source named here, so calling this with a different
                // dataSourceName can hand out numbers from a different sequence.
                this.entitytypenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.EntityTypeNum);
            }
        }
        
        /// <summary>
        /// Returning false keeps key creation on the standard path, which goes through
        /// SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // The value is a constant for the type, so every entitytype instance takes the same
            // key path whatever its field values are.
            get
            {
                return false;
            }
        }
    }
}
namespace FenteLor
{
    /// <summary>
    /// Each instance holds one envelope row in seven fields and follows the same pattern as
    /// entitytype. Here the table and its index are placed in DbSpace.Map rather than
    /// DbSpace.Default.
    /// </summary>
    [Serializable]
    public sealed class envelope : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The key field has no initializer. A newly built envelope therefore reaches SetMaxnumKey
        /// with 0 and is given a generated key there.
        /// </summary>
        private long _envelopenum;
        /// <summary>
        /// String fields start at the shared default rather than null.
        /// </summary>
        private string _envelopename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// bitmapnum, iconnum and usernum are plain numbers in this class. Nothing here checks that
        /// they refer to existing rows in any other table.
        /// </summary>
        private long _bitmapnum;
        private long _iconnum;
        /// <summary>
        /// usernum is the only column of this table with an index, so reads filtered by usernum can
        /// use envelope1, while reads by any other column, the key included, have no index in this
        /// definition.
        /// </summary>
        private long _usernum;
        private long _flags;
        /// <summary>
        /// labeltext maps to a 250-wide Char column, more than twice the 100 characters that
        /// initTableDef gives envelopename.
        /// </summary>
        private string _labeltext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// This cache belongs to envelope alone, because static fields belong to their declaring
        /// type. It is not shared with entitytype's _tableName.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Creating an envelope draws no key. envelopenum stays 0 until a caller sets it or
        /// SetMaxnumKey assigns one.
        /// </summary>
        public envelope()
        {
        }
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() 
        {
            // Every envelope returns the same static definition, which initTableDef builds once
            // when the type is initialized.
            return _tableDef;
        }
        /// <summary>
        /// The static initializer sets this before Columns reads it. initTableDef must therefore
        /// stay clear of Columns and of the other statics of this class.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// envelopenum 
        /// </summary>
        public long envelopenum
        {
            get
            {
                return _envelopenum;
            }
            set
            {
                // The column name passed here must match the ColumnDefinition name for change
                // tracking.
                this.setFieldIfDifferent<long>(ref _envelopenum, value, "envelopenum");
            }
        }
        
        /// <summary>
        /// envelopename 
        /// </summary>
        public string envelopename
        {
            get
            {
                return _envelopename;
            }
            set
            {
                // The literal must match "envelopename" in initTableDef. Renaming the property
                // alone leaves this string as it is.
                this.setFieldIfDifferent<string>(ref _envelopename, value, "envelopename");
            }
        }
        
        /// <summary>
        /// bitmapnum 
        /// </summary>
        public long bitmapnum
        {
            get
            {
                return _bitmapnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _bitmapnum, value, "bitmapnum");
            }
        }
        
        /// <summary>
        /// iconnum 
        /// </summary>
        public long iconnum
        {
            get
            {
                return _iconnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _iconnum, value, "iconnum");
            }
        }
        
        /// <summary>
        /// usernum 
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }
        
        /// <summary>
        /// flags 
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        
        /// <summary>
        /// labeltext 
        /// </summary>
        public string labeltext
        {
            get
            {
                return _labeltext;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _labeltext, value, "labeltext");
            }
        }
        
        /// <summary>
        /// As in entitytype, each handle here is built once against _tableDef when Columns is first
        /// used. IntegerColumn pairs with the long fields and CharColumn with the string fields.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each name below must equal a ColumnDefinition name and a ColumnNames constant.
            /// Nothing checks that match at compile time.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ENVELOPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("envelopenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn ENVELOPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("envelopename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BITMAPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bitmapnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ICONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iconnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.CharColumn LABELTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("labeltext", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the table definition; a new column must
            /// be added here as well.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ENVELOPENUM, ENVELOPENAME, BITMAPNUM, ICONNUM, USERNUM, FLAGS, LABELTEXT });
        }
        
        /// <summary>
        /// These constants repeat the names used in Columns and initTableDef, so renaming a column
        /// means changing it in all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const string ENVELOPENUM = "envelopenum";
            public const string ENVELOPENAME = "envelopename";
            public const string BITMAPNUM = "bitmapnum";
            public const string ICONNUM = "iconnum";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
            public const string LABELTEXT = "labeltext";
        }
        
        /// <summary>
        /// Reads "envelope" from typeof(envelope).Name, the same string that initTableDef passes to
        /// TableDefinition. The two agree only as long as the class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy and not locked; a race only recomputes the same class name.
                if ((_tableName == null))
                {
                    _tableName = typeof(envelope).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// The map action captures this instance and lists all seven columns of initTableDef,
        /// leaving none out.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each field is bound by reference; a column left out of this list is neither filled
            // from nor saved to the table.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
                    {
                        objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
                        objectMapper.MapColumn(ref _envelopename, Columns.ENVELOPENAME);
                        objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
                        objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                        objectMapper.MapColumn(ref _labeltext, Columns.LABELTEXT);
                    });
        }
        
        /// <summary>
        /// Builds seven column definitions, one non-unique index and the table definition. Both the
        /// table and its index are placed in DbSpace.Map.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The Property strings must match the private field names exactly; the primary key is
            // the first entry.
            Meldanix.Data.ColumnDefinition[] ColumnDefinitions = new Meldanix.Data.ColumnDefinition[] { new Meldanix.Data.ColumnDefinition("envelopenum", Meldanix.Data.DataType.Integer) {
                        // envelopenum is the primary key but not an identity column, and
                        // KeyGenerator supplies its values in SetMaxnumKey. Unlike entitytype, no
                        // unique index is declared on this key; only IsPrimary marks it. The 49 is
                        // passed through as given.
                        Property = "_envelopenum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 49},
                    new Meldanix.Data.ColumnDefinition("envelopename", Meldanix.Data.DataType.Char, 100) {
                        Property = "_envelopename",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("bitmapnum", Meldanix.Data.DataType.Integer) {
                        Property = "_bitmapnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("iconnum", Meldanix.Data.DataType.Integer) {
                        Property = "_iconnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer) {
                        Property = "_usernum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("labeltext", Meldanix.Data.DataType.Char, 250) {
                        Property = "_labeltext",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0}};
            // ColumnDefinitions[4] is usernum by array position; this index is not marked unique,
            // so many envelopes may share one usernum. Reordering the column list moves the index.
            Meldanix.Data.IndexDefinition[] IndexDefinitions = new Meldanix.Data.IndexDefinition[] { new Meldanix.Data.IndexDefinition("envelope1", new Meldanix.Data.ColumnDefinition[] { ColumnDefinitions[4]}, Meldanix.Data.DbSpace.Map)};
            // Reordering or renaming entries in ColumnDefinitions changes the returned definition
            // with no compile error. Columns, ColumnNames and the map action must therefore be
            // edited along with it.
            return new Meldanix.Data.TableDefinition("envelope", ColumnDefinitions, IndexDefinitions, Meldanix.Data.DbSpace.Map, typeof(FenteLor.envelope), "dranerel");
        }
        
        /// <summary>
        /// Draws from KeyGenerator under LegacyKeys.Envelope, a different key kind from
        /// entitytype's LegacyKeys.EntityTypeNum. For a new envelope with envelopenum 0, the first
        /// call assigns the generated number; a second call then finds a nonzero key and does
        /// nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is read as "no key yet"; any nonzero envelopenum, negative ones included, is
            // left untouched.
            if ((this.envelopenum == 0))
            {
                // A new key is drawn on every call while envelopenum is still zero, so the
                // assignment below must happen before any later call, or a second key is drawn.
                this.envelopenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.Envelope);
            }
        }
        
        /// <summary>
        /// Returning false keeps key creation on the standard path through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // This getter holds no state and cannot differ between instances, so every envelope
            // takes the standard key path.
            get
            {
                return false;
            }
        }
    }
}
#pragma warning restore 1591
