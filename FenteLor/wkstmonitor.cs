/*
 * Describes one row of a process-monitoring table and binds it to the database through the
 * Meldanix.Data DataObject base. The static TableDefinition built by initTableDef lists 24 columns
 * with their types, widths, the single primary key and three indexes. The nested Columns class
 * creates typed column objects from that same definition, and InitializeColumns binds each backing
 * field to one of them by ref. Properties read fields directly and send every write through
 * setFieldIfDifferent. SetMaxnumKey fills the wkstentrynum key from KeyGenerator only while it is
 * still zero. The column name strings are repeated in initTableDef, Columns and ColumnNames, so
 * all three have to stay identical.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    /// <summary>
    /// Instance state is the 24 private fields below. The static table definition and table name
    /// describe the table shared by every instance, and as static fields they are not part of what
    /// is serialized.
    /// </summary>
    [Serializable]
    public sealed class wkstmonitor : DataObject
    {
        /// <summary>Static table definition for this object.</summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Plain integer column, not part of the key and not indexed; it stays 0 until set.
        /// </summary>
        private long _workstationnum;
        private long _wkstprocessid;
        /// <summary>
        /// String fields start at Common.Default.ONBASE_DEFAULT_STRING instead of the C# default,
        /// so an unset character column carries that shared default when the row is written.
        /// </summary>
        private string _wkstprocessrole = Common.Default.ONBASE_DEFAULT_STRING;
        private string _wkstprocessname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _wkstmachinename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than default(DateTime). This
        /// column is the one indexed by wkstmonitor3.
        /// </summary>
        private System.DateTime _lastheartbeat = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Indexed by wkstmonitor2 and stored in a 255-character column.
        /// </summary>
        private string _appdomainname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _appdomainid;
        private string _wkstosname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _wkstprocesstime;
        private long _wkstthreadcount;
        /// <summary>
        /// Per the column's own comment, this is the working set size in bytes, kept in a long.
        /// </summary>
        private long _wkstmemsize;
        /// <summary>
        /// Stored as a long in an Integer column rather than as a bool, so callers compare numbers
        /// here.
        /// </summary>
        private long _isx64proc;
        private long _isx64machine;
        private string _identityname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _friendlyname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Backed by the narrowest character column in the table, 32 characters wide.
        /// </summary>
        private string _datasourcename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _buildversion = Common.Default.ONBASE_DEFAULT_STRING;
        private long _firstchancecount;
        private long _unhandledcount;
        private long _wkstresetcache;
        /// <summary>
        /// The Columns comment describes this as bit flags; the class itself only stores and maps
        /// the number.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Primary key. A value of 0 means no key has been assigned yet, which is the case
        /// SetMaxnumKey checks for.
        /// </summary>
        private long _wkstentrynum;
        /// <summary>
        /// Plain integer with no index and no key role, even though it sits next to the key.
        /// </summary>
        private long _wkstparententrynum;
        /// <summary>Static field to hold the table name for the class</summary>
        private static string _tableName;

        /// <summary>
        /// Get the table definition for the <see cref="wkstmonitor"/>.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition built by the type initializer, so every instance
            // shares the same object.
            return _tableDef;
        }

        #region Properties

        /// <summary>
        /// Every property follows the same pattern. The getter returns the backing field, and the
        /// setter passes the field by ref, the new value and the property name to
        /// setFieldIfDifferent. Using nameof keeps that name in step if a property is renamed.
        /// </summary>
        public long workstationnum
        {
            get
            {
                return _workstationnum;
            }
            set
            {
                setFieldIfDifferent(ref _workstationnum, value, nameof(workstationnum));
            }
        }

        public long wkstprocessid
        {
            get
            {
                return _wkstprocessid;
            }
            set
            {
                setFieldIfDifferent(ref _wkstprocessid, value, nameof(wkstprocessid));
            }
        }

        public string wkstprocessrole
        {
            get
            {
                return _wkstprocessrole;
            }
            set
            {
                setFieldIfDifferent(ref _wkstprocessrole, value, nameof(wkstprocessrole));
            }
        }

        public string wkstprocessname
        {
            get
            {
                return _wkstprocessname;
            }
            set
            {
                setFieldIfDifferent(ref _wkstprocessname, value, nameof(wkstprocessname));
            }
        }

        public string wkstmachinename
        {
            get
            {
                return _wkstmachinename;
            }
            set
            {
                setFieldIfDifferent(ref _wkstmachinename, value, nameof(wkstmachinename));
            }
        }

        /// <summary>
        /// DateTime property built on the same pattern. Its default comes from the field
        /// initializer, not from this setter.
        /// </summary>
        public System.DateTime lastheartbeat
        {
            get
            {
                return _lastheartbeat;
            }
            set
            {
                setFieldIfDifferent(ref _lastheartbeat, value, nameof(lastheartbeat));
            }
        }

        public string appdomainname
        {
            get
            {
                return _appdomainname;
            }
            set
            {
                setFieldIfDifferent(ref _appdomainname, value, nameof(appdomainname));
            }
        }

        public long appdomainid
        {
            get
            {
                return _appdomainid;
            }
            set
            {
                setFieldIfDifferent(ref _appdomainid, value, nameof(appdomainid));
            }
        }

        public string wkstosname
        {
            get
            {
                return _wkstosname;
            }
            set
            {
                setFieldIfDifferent(ref _wkstosname, value, nameof(wkstosname));
            }
        }

        public long wkstprocesstime
        {
            get
            {
                return _wkstprocesstime;
            }
            set
            {
                setFieldIfDifferent(ref _wkstprocesstime, value, nameof(wkstprocesstime));
            }
        }

        public long wkstthreadcount
        {
            get
            {
                return _wkstthreadcount;
            }
            set
            {
                setFieldIfDifferent(ref _wkstthreadcount, value, nameof(wkstthreadcount));
            }
        }

        public long wkstmemsize
        {
            get
            {
                return _wkstmemsize;
            }
            set
            {
                setFieldIfDifferent(ref _wkstmemsize, value, nameof(wkstmemsize));
            }
        }

        /// <summary>
        /// Exposed as long, like the other flag-like values, to match the Integer column type.
        /// </summary>
        public long isx64proc
        {
            get
            {
                return _isx64proc;
            }
            set
            {
                setFieldIfDifferent(ref _isx64proc, value, nameof(isx64proc));
            }
        }

        public long isx64machine
        {
            get
            {
                return _isx64machine;
            }
            set
            {
                setFieldIfDifferent(ref _isx64machine, value, nameof(isx64machine));
            }
        }

        public string identityname
        {
            get
            {
                return _identityname;
            }
            set
            {
                setFieldIfDifferent(ref _identityname, value, nameof(identityname));
            }
        }

        public string friendlyname
        {
            get
            {
                return _friendlyname;
            }
            set
            {
                setFieldIfDifferent(ref _friendlyname, value, nameof(friendlyname));
            }
        }

        public string datasourcename
        {
            get
            {
                return _datasourcename;
            }
            set
            {
                setFieldIfDifferent(ref _datasourcename, value, nameof(datasourcename));
            }
        }

        public string buildversion
        {
            get
            {
                return _buildversion;
            }
            set
            {
                setFieldIfDifferent(ref _buildversion, value, nameof(buildversion));
            }
        }

        public long firstchancecount
        {
            get
            {
                return _firstchancecount;
            }
            set
            {
                setFieldIfDifferent(ref _firstchancecount, value, nameof(firstchancecount));
            }
        }

        public long unhandledcount
        {
            get
            {
                return _unhandledcount;
            }
            set
            {
                setFieldIfDifferent(ref _unhandledcount, value, nameof(unhandledcount));
            }
        }

        public long wkstresetcache
        {
            get
            {
                return _wkstresetcache;
            }
            set
            {
                setFieldIfDifferent(ref _wkstresetcache, value, nameof(wkstresetcache));
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// Primary key property. SetMaxnumKey writes the generated key through this setter, so key
        /// assignment goes through setFieldIfDifferent like any other write.
        /// </summary>
        public long wkstentrynum
        {
            get
            {
                return _wkstentrynum;
            }
            set
            {
                setFieldIfDifferent(ref _wkstentrynum, value, nameof(wkstentrynum));
            }
        }

        public long wkstparententrynum
        {
            get
            {
                return _wkstparententrynum;
            }
            set
            {
                setFieldIfDifferent(ref _wkstparententrynum, value, nameof(wkstparententrynum));
            }
        }
        #endregion

        #region Table and Column Names
        /// <summary>Gets the descriptive table name that can be used for display.</summary>
        public static string TableName
        {
            // Filled lazily on first read and then cached in _tableName.
            get
            {
                // initTableDef reads this property while _tableDef's static initializer is still
                // running. _tableName has no initializer of its own, so the value cached at that
                // point is not reset afterwards.
                if (_tableName == null)
                {
                    // typeof(wkstmonitor).Name yields the bare class name "wkstmonitor", which
                    // becomes the table name passed to TableDefinition.
                    _tableName = typeof(wkstmonitor).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the column constants for each column in the database table.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Bind the table columns with the database object class member variables
            builder.SetMapAction(objectMapper => {
                // Maps fields in the same order as the cols array in initTableDef. Each ref hands
                // the mapper the backing field itself, so values it writes land in the fields
                // without passing through the property setters. The lambda uses instance fields
                // and is therefore tied to this object.
                objectMapper.MapColumn(ref _workstationnum, Columns.WORKSTATIONNUM);
                objectMapper.MapColumn(ref _wkstprocessid, Columns.WKSTPROCESSID);
                objectMapper.MapColumn(ref _wkstprocessrole, Columns.WKSTPROCESSROLE);
                objectMapper.MapColumn(ref _wkstprocessname, Columns.WKSTPROCESSNAME);
                objectMapper.MapColumn(ref _wkstmachinename, Columns.WKSTMACHINENAME);
                // The DateTime field pairs with the DateTimeColumn LASTHEARTBEAT. Every other
                // non-string field is a long paired with an IntegerColumn.
                objectMapper.MapColumn(ref _lastheartbeat, Columns.LASTHEARTBEAT);
                objectMapper.MapColumn(ref _appdomainname, Columns.APPDOMAINNAME);
                objectMapper.MapColumn(ref _appdomainid, Columns.APPDOMAINID);
                objectMapper.MapColumn(ref _wkstosname, Columns.WKSTOSNAME);
                objectMapper.MapColumn(ref _wkstprocesstime, Columns.WKSTPROCESSTIME);
                objectMapper.MapColumn(ref _wkstthreadcount, Columns.WKSTTHREADCOUNT);
                objectMapper.MapColumn(ref _wkstmemsize, Columns.WKSTMEMSIZE);
                objectMapper.MapColumn(ref _isx64proc, Columns.ISX64PROC);
                objectMapper.MapColumn(ref _isx64machine, Columns.ISX64MACHINE);
                objectMapper.MapColumn(ref _identityname, Columns.IDENTITYNAME);
                objectMapper.MapColumn(ref _friendlyname, Columns.FRIENDLYNAME);
                objectMapper.MapColumn(ref _datasourcename, Columns.DATASOURCENAME);
                objectMapper.MapColumn(ref _buildversion, Columns.BUILDVERSION);
                objectMapper.MapColumn(ref _firstchancecount, Columns.FIRSTCHANCECOUNT);
                objectMapper.MapColumn(ref _unhandledcount, Columns.UNHANDLEDCOUNT);
                objectMapper.MapColumn(ref _wkstresetcache, Columns.WKSTRESETCACHE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                // The key column is mapped exactly like the data columns; nothing here marks it as
                // primary, because that comes from IsPrimary in initTableDef.
                objectMapper.MapColumn(ref _wkstentrynum, Columns.WKSTENTRYNUM);
                objectMapper.MapColumn(ref _wkstparententrynum, Columns.WKSTPARENTENTRYNUM);
            });
        }

        /// <summary>
        /// Sets the primary key for the table to its Max Num Key
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is generated only while wkstentrynum is still 0, so a row that already has a
            // key keeps it. For example, a new row at 0 gets a fresh number for the given data
            // source, while a row at 57 stays 57 and the generator is not called.
            if (wkstentrynum == 0)
            {
                // Draws the next value of the LegacyKeys.WkstEntryNum sequence for dataSourceName
                // and assigns it through the property.
                wkstentrynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WkstEntryNum);
            }
        }

        /// <summary>
        /// Indicates whether a valid primary key should be generated before or after
        /// creating a new instance of this DataObject. If true, the primary key will be generated 
        /// when the DataObject instance is created.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returning false means the key is not generated when the instance is created, per
                // the summary above; this class fills its key in SetMaxnumKey instead.
                return false;
            }
        }


        /// <summary>
        /// This method builds a table definition model for the table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Column order here matters. The index definitions below refer to columns by position,
            // and InitializeColumns and Columns.All list them in the same order. Property holds
            // the backing field name with its underscore, not the public property name. Only
            // wkstentrynum is primary, and only it carries a non-zero MaxNumKey. No column is an
            // identity. Character widths are 100, 255 or 32.
            ColumnDefinition[] cols = new ColumnDefinition[] {
                new ColumnDefinition("workstationnum", DataType.Integer) {Property = "_workstationnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstprocessid", DataType.Integer) {Property = "_wkstprocessid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstprocessrole", DataType.Char, 100L) {Property = "_wkstprocessrole", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstprocessname", DataType.Char, 100L) {Property = "_wkstprocessname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstmachinename", DataType.Char, 255L) {Property = "_wkstmachinename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("lastheartbeat", DataType.DateTime) {Property = "_lastheartbeat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("appdomainname", DataType.Char, 255L) {Property = "_appdomainname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("appdomainid", DataType.Integer) {Property = "_appdomainid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstosname", DataType.Char, 255L) {Property = "_wkstosname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstprocesstime", DataType.Integer) {Property = "_wkstprocesstime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstthreadcount", DataType.Integer) {Property = "_wkstthreadcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstmemsize", DataType.Integer) {Property = "_wkstmemsize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("isx64proc", DataType.Integer) {Property = "_isx64proc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("isx64machine", DataType.Integer) {Property = "_isx64machine", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("identityname", DataType.Char, 255L) {Property = "_identityname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("friendlyname", DataType.Char, 100L) {Property = "_friendlyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("datasourcename", DataType.Char, 32L) {Property = "_datasourcename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("buildversion", DataType.Char, 255L) {Property = "_buildversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("firstchancecount", DataType.Integer) {Property = "_firstchancecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("unhandledcount", DataType.Integer) {Property = "_unhandledcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstresetcache", DataType.Integer) {Property = "_wkstresetcache", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("wkstentrynum", DataType.Integer) {Property = "_wkstentrynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 742},
                new ColumnDefinition("wkstparententrynum", DataType.Integer) {Property = "_wkstparententrynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}            };
            // Indexes pick columns by array position: cols[22] is wkstentrynum, cols[6] is
            // appdomainname and cols[5] is lastheartbeat. Inserting or removing a column before
            // these positions would silently point an index at a different column.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("wkstmonitor1", new ColumnDefinition[] {cols[22]}, DbSpace.Common),
                new IndexDefinition("wkstmonitor2", new ColumnDefinition[] {cols[6]}, DbSpace.Common),
                new IndexDefinition("wkstmonitor3", new ColumnDefinition[] {cols[5]}, DbSpace.Common)};
            // The table name comes from TableName, the class name. The table and all three indexes
            // are placed in DbSpace.Common.
            return new TableDefinition(TableName, cols
                , indexes, DbSpace.Common, typeof(wkstmonitor), "dranerel");
        }

        /// <summary>
        /// Each field is created from a column name plus the outer _tableDef. Reading _tableDef
        /// from here runs wkstmonitor's type initializer first, so the definition exists before any
        /// column object is built.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// IntegerColumn for the ID of this workstation
            /// </summary>
            public static readonly IntegerColumn WORKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>("workstationnum", _tableDef);
            /// <summary>
            /// Every name passed to Create matches the first argument of a ColumnDefinition in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn WKSTPROCESSID = DatabaseColumn.Create<IntegerColumn>("wkstprocessid", _tableDef);
            /// <summary>
            /// CharColumn for the type of workstation process to which this record belongs
            /// </summary>
            public static readonly CharColumn WKSTPROCESSROLE = DatabaseColumn.Create<CharColumn>("wkstprocessrole", _tableDef);
            /// <summary>
            /// CharColumn for the name of the executable or service
            /// </summary>
            public static readonly CharColumn WKSTPROCESSNAME = DatabaseColumn.Create<CharColumn>("wkstprocessname", _tableDef);
            /// <summary>
            /// CharColumn for the name of the machine this process is running on
            /// </summary>
            public static readonly CharColumn WKSTMACHINENAME = DatabaseColumn.Create<CharColumn>("wkstmachinename", _tableDef);
            /// <summary>
            /// DateTimeColumn for time of last update for this process
            /// </summary>
            public static readonly DateTimeColumn LASTHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("lastheartbeat", _tableDef);
            /// <summary>
            /// CharColumn for the name of the appdomain this records belongs to
            /// </summary>
            public static readonly CharColumn APPDOMAINNAME = DatabaseColumn.Create<CharColumn>("appdomainname", _tableDef);
            /// <summary>
            /// Integer columns such as this one and ISX64PROC carry no comment of their own; their
            /// type follows the Integer entries in initTableDef.
            /// </summary>
            public static readonly IntegerColumn APPDOMAINID = DatabaseColumn.Create<IntegerColumn>("appdomainid", _tableDef);
            public static readonly CharColumn WKSTOSNAME = DatabaseColumn.Create<CharColumn>("wkstosname", _tableDef);
            /// <summary>
            /// IntegerColumn for total processor time used
            /// </summary>
            public static readonly IntegerColumn WKSTPROCESSTIME = DatabaseColumn.Create<IntegerColumn>("wkstprocesstime", _tableDef);
            /// <summary>
            /// IntegerColumn for total threads in this process
            /// </summary>
            public static readonly IntegerColumn WKSTTHREADCOUNT = DatabaseColumn.Create<IntegerColumn>("wkstthreadcount", _tableDef);
            /// <summary>
            /// IntegerColumn for working set (memory) size in bytes
            /// </summary>
            public static readonly IntegerColumn WKSTMEMSIZE = DatabaseColumn.Create<IntegerColumn>("wkstmemsize", _tableDef);
            public static readonly IntegerColumn ISX64PROC = DatabaseColumn.Create<IntegerColumn>("isx64proc", _tableDef);
            public static readonly IntegerColumn ISX64MACHINE = DatabaseColumn.Create<IntegerColumn>("isx64machine", _tableDef);
            public static readonly CharColumn IDENTITYNAME = DatabaseColumn.Create<CharColumn>("identityname", _tableDef);
            public static readonly CharColumn FRIENDLYNAME = DatabaseColumn.Create<CharColumn>("friendlyname", _tableDef);
            /// <summary>
            /// Character column defined as 32 wide in initTableDef, the narrowest in the table.
            /// </summary>
            public static readonly CharColumn DATASOURCENAME = DatabaseColumn.Create<CharColumn>("datasourcename", _tableDef);
            public static readonly CharColumn BUILDVERSION = DatabaseColumn.Create<CharColumn>("buildversion", _tableDef);
            public static readonly IntegerColumn FIRSTCHANCECOUNT = DatabaseColumn.Create<IntegerColumn>("firstchancecount", _tableDef);
            public static readonly IntegerColumn UNHANDLEDCOUNT = DatabaseColumn.Create<IntegerColumn>("unhandledcount", _tableDef);
            /// <summary>
            /// Like FLAGS just below it, this is an IntegerColumn mapped to a long field.
            /// </summary>
            public static readonly IntegerColumn WKSTRESETCACHE = DatabaseColumn.Create<IntegerColumn>("wkstresetcache", _tableDef);
            /// <summary>
            /// IntegerColumn for reserved for setting communication details of the process as bit flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// IntegerColumn for primary key
            /// </summary>
            public static readonly IntegerColumn WKSTENTRYNUM = DatabaseColumn.Create<IntegerColumn>("wkstentrynum", _tableDef);
            /// <summary>
            /// This is the last column field. All is declared after every column it lists, and
            /// static readonly fields initialize in textual order, so moving All above any of them
            /// would put a null into its array.
            /// </summary>
            public static readonly IntegerColumn WKSTPARENTENTRYNUM = DatabaseColumn.Create<IntegerColumn>("wkstparententrynum", _tableDef);
            /// <summary>
            /// AllColumns for this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {WORKSTATIONNUM, WKSTPROCESSID, WKSTPROCESSROLE, WKSTPROCESSNAME, WKSTMACHINENAME, LASTHEARTBEAT, APPDOMAINNAME, APPDOMAINID, WKSTOSNAME, WKSTPROCESSTIME, WKSTTHREADCOUNT, WKSTMEMSIZE, ISX64PROC, ISX64MACHINE, IDENTITYNAME, FRIENDLYNAME, DATASOURCENAME, BUILDVERSION, FIRSTCHANCECOUNT, UNHANDLEDCOUNT, WKSTRESETCACHE, FLAGS, WKSTENTRYNUM, WKSTPARENTENTRYNUM});
        }

        /// <summary>
        /// Defined column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the names used in initTableDef and Columns. Because they are
            /// const, callers get the values compiled in, so a change here reaches other assemblies
            /// only when those assemblies are rebuilt.
            /// </summary>
            public const string WORKSTATIONNUM = "workstationnum";
            public const string WKSTPROCESSID = "wkstprocessid";
            public const string WKSTPROCESSROLE = "wkstprocessrole";
            public const string WKSTPROCESSNAME = "wkstprocessname";
            public const string WKSTMACHINENAME = "wkstmachinename";
            public const string LASTHEARTBEAT = "lastheartbeat";
            public const string APPDOMAINNAME = "appdomainname";
            public const string APPDOMAINID = "appdomainid";
            public const string WKSTOSNAME = "wkstosname";
            public const string WKSTPROCESSTIME = "wkstprocesstime";
            public const string WKSTTHREADCOUNT = "wkstthreadcount";
            public const string WKSTMEMSIZE = "wkstmemsize";
            public const string ISX64PROC = "isx64proc";
            public const string ISX64MACHINE = "isx64machine";
            public const string IDENTITYNAME = "identityname";
            public const string FRIENDLYNAME = "friendlyname";
            public const string DATASOURCENAME = "datasourcename";
            public const string BUILDVERSION = "buildversion";
            public const string FIRSTCHANCECOUNT = "firstchancecount";
            public const string UNHANDLEDCOUNT = "unhandledcount";
            public const string WKSTRESETCACHE = "wkstresetcache";
            public const string FLAGS = "flags";
            /// <summary>
            /// Name of the primary key column, the one targeted by index wkstmonitor1.
            /// </summary>
            public const string WKSTENTRYNUM = "wkstentrynum";
            public const string WKSTPARENTENTRYNUM = "wkstparententrynum";
        }
        #endregion
    }

}
