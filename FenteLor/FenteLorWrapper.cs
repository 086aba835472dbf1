/*
 * Maps three database tables, lbimsnotify, lbimsnotifykey and lbimsnotifynmails, onto serializable
 * record classes that derive from DataObject. Each class builds its TableDefinition once, in a
 * static field initializer, from an array of ColumnDefinitions and an array of IndexDefinitions.
 * GetTableDefinition and the nested Columns objects all share that one definition. Property
 * setters pass each write through setFieldIfDifferent with the column's name, and
 * InitializeColumns registers a lambda that binds each private field by reference to its column.
 * Each class has an imsnotifynum column, but only lbimsnotify fills it in, in SetMaxnumKey, and
 * only while it is still zero.
 */
#pragma warning disable CS1591
#pragma warning disable CS3021
#pragma warning disable CA1034
#pragma warning disable CS0108
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS1573
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    
    /// <summary>
    /// The default database table: LBIMSNOTIFY
    /// </summary>
    [System.Serializable()]
    public sealed class lbimsnotify : DataObject
    {
        /// <summary>
        /// Primary-key field; a new object leaves it at 0, and SetMaxnumKey reads 0 as "no key
        /// assigned yet".
        /// </summary>
        private long _imsnotifynum;
        /// <summary>
        /// String fields start at the library's default string constant, so a fresh object does not
        /// carry null in them.
        /// </summary>
        private string _imsnotifyname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _lockboxnum;
        private long _itemtypenum;
        /// <summary>
        /// DateTime fields start at the library's default date constant rather than
        /// default(DateTime); the same applies to the other date fields below.
        /// </summary>
        private System.DateTime _begindate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _enddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _notifyperiod;
        private long _notifyhour;
        private long _notifyminute;
        private long _notifytimezone;
        /// <summary>
        /// Held as a plain integer; no bit in it is read or set anywhere in this class.
        /// </summary>
        private long _flags;
        private System.DateTime _lastintervaldate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _externalusernum;
        private string _emailaddresslist = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _hitfromdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _hittodate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Cache for TableName; it stays null until the TableName getter first runs.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Static initializers run in textual order, so _tableDef is built when the class is first
        /// used. That happens before any instance or any Columns field can read it. initTableDef
        /// must not touch Columns, because Columns reads _tableDef, which would still be null
        /// during that call.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Every instance returns the same static TableDefinition, so a change to the definition
        /// would be seen by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long imsnotifynum
        {
            get
            {
                return this._imsnotifynum;
            }
            set
            {
                // The write goes through setFieldIfDifferent with the field passed by ref, so the
                // base class does the assignment. The string "imsnotifynum" is the same spelling
                // used in initTableDef and ColumnNames.
                this.setFieldIfDifferent<long>(ref this._imsnotifynum, value, "imsnotifynum");
            }
        }
        public string imsnotifyname
        {
            get
            {
                return this._imsnotifyname;
            }
            set
            {
                // Same pattern for a string column; the value is handed over as given, and no
                // length check against the 60-character column happens here.
                this.setFieldIfDifferent<string>(ref this._imsnotifyname, value, "imsnotifyname");
            }
        }
        public long lockboxnum
        {
            get
            {
                return this._lockboxnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._lockboxnum, value, "lockboxnum");
            }
        }
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }
        public System.DateTime begindate
        {
            get
            {
                return this._begindate;
            }
            set
            {
                // DateTime columns use the same generic setter as the integer and string columns.
                this.setFieldIfDifferent<System.DateTime>(ref this._begindate, value, "begindate");
            }
        }
        public System.DateTime enddate
        {
            get
            {
                return this._enddate;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref this._enddate, value, "enddate");
            }
        }
        public long notifyperiod
        {
            get
            {
                return this._notifyperiod;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._notifyperiod, value, "notifyperiod");
            }
        }
        public long notifyhour
        {
            get
            {
                return this._notifyhour;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._notifyhour, value, "notifyhour");
            }
        }
        public long notifyminute
        {
            get
            {
                return this._notifyminute;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._notifyminute, value, "notifyminute");
            }
        }
        public long notifytimezone
        {
            get
            {
                return this._notifytimezone;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._notifytimezone, value, "notifytimezone");
            }
        }
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        public System.DateTime lastintervaldate
        {
            get
            {
                return this._lastintervaldate;
            }
            set
            {
                // Like every setter here, this passes the column name as a literal, so a rename
                // must be made in this string as well as in initTableDef, Columns and ColumnNames.
                this.setFieldIfDifferent<System.DateTime>(ref this._lastintervaldate, value, "lastintervaldate");
            }
        }
        public long externalusernum
        {
            get
            {
                return this._externalusernum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._externalusernum, value, "externalusernum");
            }
        }
        public string emailaddresslist
        {
            get
            {
                return this._emailaddresslist;
            }
            set
            {
                // The value is passed unchanged; the 1000-character Varchar limit from
                // initTableDef is not applied here.
                this.setFieldIfDifferent<string>(ref this._emailaddresslist, value, "emailaddresslist");
            }
        }
        public System.DateTime hitfromdate
        {
            get
            {
                return this._hitfromdate;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref this._hitfromdate, value, "hitfromdate");
            }
        }
        public System.DateTime hittodate
        {
            get
            {
                return this._hittodate;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref this._hittodate, value, "hittodate");
            }
        }
        /// <summary>
        /// Typed column objects, each created against the shared _tableDef. The type follows the
        /// DataType: Integer gives IntegerColumn, Char gives CharColumn, Varchar gives
        /// VarcharColumn and DateTime gives DateTimeColumn. Reading _tableDef here first triggers
        /// the outer class's static initializer, so the definition already exists.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The name given here must match a ColumnDefinition name in initTableDef, since it is
            /// resolved against that table definition.
            /// </summary>
            public static readonly IntegerColumn IMSNOTIFYNUM = DatabaseColumn.Create<IntegerColumn>("imsnotifynum", _tableDef);
            public static readonly CharColumn IMSNOTIFYNAME = DatabaseColumn.Create<CharColumn>("imsnotifyname", _tableDef);
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly DateTimeColumn BEGINDATE = DatabaseColumn.Create<DateTimeColumn>("begindate", _tableDef);
            public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
            public static readonly IntegerColumn NOTIFYPERIOD = DatabaseColumn.Create<IntegerColumn>("notifyperiod", _tableDef);
            public static readonly IntegerColumn NOTIFYHOUR = DatabaseColumn.Create<IntegerColumn>("notifyhour", _tableDef);
            public static readonly IntegerColumn NOTIFYMINUTE = DatabaseColumn.Create<IntegerColumn>("notifyminute", _tableDef);
            public static readonly IntegerColumn NOTIFYTIMEZONE = DatabaseColumn.Create<IntegerColumn>("notifytimezone", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly DateTimeColumn LASTINTERVALDATE = DatabaseColumn.Create<DateTimeColumn>("lastintervaldate", _tableDef);
            public static readonly IntegerColumn EXTERNALUSERNUM = DatabaseColumn.Create<IntegerColumn>("externalusernum", _tableDef);
            /// <summary>
            /// Varchar, unlike the Char type used for imsnotifyname, matching DataType.Varchar in
            /// initTableDef.
            /// </summary>
            public static readonly VarcharColumn EMAILADDRESSLIST = DatabaseColumn.Create<VarcharColumn>("emailaddresslist", _tableDef);
            public static readonly DateTimeColumn HITFROMDATE = DatabaseColumn.Create<DateTimeColumn>("hitfromdate", _tableDef);
            public static readonly DateTimeColumn HITTODATE = DatabaseColumn.Create<DateTimeColumn>("hittodate", _tableDef);
            /// <summary>
            /// All lists the sixteen columns in the same order as initTableDef. Static readonly
            /// fields initialize top to bottom, so All must stay after the fields it lists; if
            /// moved above them, it would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                        IMSNOTIFYNUM,
                        IMSNOTIFYNAME,
                        LOCKBOXNUM,
                        ITEMTYPENUM,
                        BEGINDATE,
                        ENDDATE,
                        NOTIFYPERIOD,
                        NOTIFYHOUR,
                        NOTIFYMINUTE,
                        NOTIFYTIMEZONE,
                        FLAGS,
                        LASTINTERVALDATE,
                        EXTERNALUSERNUM,
                        EMAILADDRESSLIST,
                        HITFROMDATE,
                        HITTODATE});
        }
        /// <summary>
        /// Compile-time constants with the same spellings used in the setters and in initTableDef.
        /// Because they are const, callers compile these values into their own code.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Gives the same string as Columns.IMSNOTIFYNUM, but without creating a column object
            /// or starting the class's static initializer.
            /// </summary>
            public const string IMSNOTIFYNUM = "imsnotifynum";
            public const string IMSNOTIFYNAME = "imsnotifyname";
            public const string LOCKBOXNUM = "lockboxnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string BEGINDATE = "begindate";
            public const string ENDDATE = "enddate";
            public const string NOTIFYPERIOD = "notifyperiod";
            public const string NOTIFYHOUR = "notifyhour";
            public const string NOTIFYMINUTE = "notifyminute";
            public const string NOTIFYTIMEZONE = "notifytimezone";
            public const string FLAGS = "flags";
            public const string LASTINTERVALDATE = "lastintervaldate";
            public const string EXTERNALUSERNUM = "externalusernum";
            public const string EMAILADDRESSLIST = "emailaddresslist";
            public const string HITFROMDATE = "hitfromdate";
            public const string HITTODATE = "hittodate";
        }


        /// <summary>
        /// Empty; each field keeps its initializer value, so keys are 0 and strings and dates hold
        /// the library defaults.
        /// </summary>
        public lbimsnotify()
        {
        }

        /// <summary>
        /// Collects all of the column definitions for table LBIMSNOTIFY
        /// </summary>
        internal static TableDefinition initTableDef()
        {
// Array positions matter: the indexes below pick columns by index into this array. imsnotifynum is
// the single primary column, not an identity column, with MaxNumKey 260. Each Property string
// names the private backing field, not the public property, so renaming a field is not caught by
// the compiler. Only imsnotifyname (60) and emailaddresslist (1000) have a columnLength.
ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition("imsnotifynum", DataType.Integer) { Property = "_imsnotifynum",IsPrimary = true, IsIdentity = false, MaxNumKey = 260 },
                new ColumnDefinition("imsnotifyname", DataType.Char, columnLength:60) { Property = "_imsnotifyname",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("lockboxnum", DataType.Integer) { Property = "_lockboxnum",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("begindate", DataType.DateTime) { Property = "_begindate",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("enddate", DataType.DateTime) { Property = "_enddate",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("notifyperiod", DataType.Integer) { Property = "_notifyperiod",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("notifyhour", DataType.Integer) { Property = "_notifyhour",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("notifyminute", DataType.Integer) { Property = "_notifyminute",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("notifytimezone", DataType.Integer) { Property = "_notifytimezone",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("lastintervaldate", DataType.DateTime) { Property = "_lastintervaldate",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("externalusernum", DataType.Integer) { Property = "_externalusernum",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("emailaddresslist", DataType.Varchar, columnLength:1000) { Property = "_emailaddresslist",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("hitfromdate", DataType.DateTime) { Property = "_hitfromdate",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("hittodate", DataType.DateTime) { Property = "_hittodate",IsPrimary = false, IsIdentity = false },
            };
// Positions resolve as follows: cols[12] is externalusernum, so lbimsnotify2 indexes
// externalusernum, and cols[2] is lockboxnum for lbimsnotify3. Inserting or reordering an entry in
// cols would silently move these indexes to other columns.
IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("lbimsnotify2", new[] {cols[12],}, DbSpace.INDEX),
                new IndexDefinition("lbimsnotify3", new[] {cols[2],}, DbSpace.INDEX),
            };
// The table is registered under the name "lbimsnotify" with owner "dranerel", and its data and indexes
// are placed in the INDEX space.
            return new TableDefinition("lbimsnotify", cols, indexes, DbSpace.INDEX, typeof(lbimsnotify), "dranerel");
        }

        /// <summary>
        /// Registers the field-to-column binding for this type. The lambda captures this instance,
        /// so the mapper works directly on this object's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref next to the Columns entry of the same name. That lets
            // the mapper read from or write to the field itself rather than a copy, and the same
            // sixteen fields appear in the same order as in initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _imsnotifynum, Columns.IMSNOTIFYNUM);
                objectMapper.MapColumn(ref _imsnotifyname, Columns.IMSNOTIFYNAME);
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _begindate, Columns.BEGINDATE);
                 // Same binding as the other lines; only the indentation differs.
                 objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
                objectMapper.MapColumn(ref _notifyperiod, Columns.NOTIFYPERIOD);
                objectMapper.MapColumn(ref _notifyhour, Columns.NOTIFYHOUR);
                objectMapper.MapColumn(ref _notifyminute, Columns.NOTIFYMINUTE);
                objectMapper.MapColumn(ref _notifytimezone, Columns.NOTIFYTIMEZONE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                 objectMapper.MapColumn(ref _lastintervaldate, Columns.LASTINTERVALDATE);
                objectMapper.MapColumn(ref _externalusernum, Columns.EXTERNALUSERNUM);
                objectMapper.MapColumn(ref _emailaddresslist, Columns.EMAILADDRESSLIST);
                 objectMapper.MapColumn(ref _hitfromdate, Columns.HITFROMDATE);
                 objectMapper.MapColumn(ref _hittodate, Columns.HITTODATE);
            });
        }

        /// <summary>
        /// Generates a primary key only when none is set. If imsnotifynum is 0, a new value comes
        /// from KeyGenerator for the given data source; for example, an object with imsnotifynum
        /// already set to 57 keeps 57.
        /// </summary>
        sealed public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the only value that counts as unassigned; a negative key is left as it is.
            if (imsnotifynum == 0)
            {
                // The result is assigned through the property rather than the field, so it also
                // passes through setFieldIfDifferent.
                imsnotifynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IMSNotifyLogNum);
            }
        }

        /// <summary>
        /// Always false for this type, so key generation is left to SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
           get { return false; }
        }

        /// <summary>
        /// Returns the CLR type name, "lbimsnotify", which is the same string passed to the
        /// TableDefinition constructor.
        /// </summary>
        public static string TableName 
                            {
            get
            {
                // The ??= pattern fills the cache on first read. Two threads racing here would
                // each compute and store the same string.
                return _tableName ?? (_tableName = typeof(lbimsnotify).Name);
            }
        }
    }
    
    
    /// <summary>
    /// The default database table: LBIMSNOTIFYKEY
    /// </summary>
    [System.Serializable()]
    public sealed class lbimsnotifykey : DataObject
    {
        /// <summary>
        /// First of three columns that together form this table's primary key; unlike in
        /// lbimsnotify, nothing generates a value for it.
        /// </summary>
        private long _imsnotifynum;
        private long _itemtypenum;
        private long _keytypenum;
        /// <summary>
        /// Starts at the library's default string, like the string fields of lbimsnotify.
        /// </summary>
        private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
        private long _keyoperator;
        /// <summary>
        /// Plain integer field; it is the third column of index lbimsnotifykey2.
        /// </summary>
        private long _seqnum;
        private long _connector;
        /// <summary>
        /// Lazily filled cache for TableName, as in lbimsnotify.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Built once, at first use of the class, in textual order after _tableName; initTableDef
        /// must not read Columns, which depends on this field.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Returns the one shared static definition for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Setter pattern as in lbimsnotify: the write is handed to setFieldIfDifferent with the
        /// literal column name.
        /// </summary>
        public long imsnotifynum
        {
            get
            {
                return this._imsnotifynum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._imsnotifynum, value, "imsnotifynum");
            }
        }
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }
        public long keytypenum
        {
            get
            {
                return this._keytypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._keytypenum, value, "keytypenum");
            }
        }
        public string keyvaluechar
        {
            get
            {
                return this._keyvaluechar;
            }
            set
            {
                // The string is passed unchanged; the 250-character Char limit from initTableDef
                // is not applied here.
                this.setFieldIfDifferent<string>(ref this._keyvaluechar, value, "keyvaluechar");
            }
        }
        public long keyoperator
        {
            get
            {
                return this._keyoperator;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._keyoperator, value, "keyoperator");
            }
        }
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
            }
        }
        public long connector
        {
            get
            {
                return this._connector;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._connector, value, "connector");
            }
        }
        /// <summary>
        /// Created against this class's own _tableDef, so an IMSNOTIFYNUM here is a separate object
        /// from lbimsnotify.Columns.IMSNOTIFYNUM.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn IMSNOTIFYNUM = DatabaseColumn.Create<IntegerColumn>("imsnotifynum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly IntegerColumn KEYOPERATOR = DatabaseColumn.Create<IntegerColumn>("keyoperator", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn CONNECTOR = DatabaseColumn.Create<IntegerColumn>("connector", _tableDef);
            /// <summary>
            /// Must stay after the seven fields it lists, because static readonly fields initialize
            /// in textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                        IMSNOTIFYNUM,
                        ITEMTYPENUM,
                        KEYTYPENUM,
                        KEYVALUECHAR,
                        KEYOPERATOR,
                        SEQNUM,
                        CONNECTOR});
        }
        /// <summary>
        /// Const names matching the ColumnDefinition names; callers compile them into their own
        /// code.
        /// </summary>
        public static class ColumnNames
        {
            public const string IMSNOTIFYNUM = "imsnotifynum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYOPERATOR = "keyoperator";
            public const string SEQNUM = "seqnum";
            public const string CONNECTOR = "connector";
        }


        /// <summary>
        /// Empty; all three key fields start at 0 and keyvaluechar starts at the library default.
        /// </summary>
        public lbimsnotifykey()
        {
        }

        /// <summary>
        /// Collects all of the column definitions for table LBIMSNOTIFYKEY
        /// </summary>
        internal static TableDefinition initTableDef()
        {
// imsnotifynum, itemtypenum and keytypenum are all primary columns with MaxNumKey 0, giving a
// three-column composite key. keyvaluechar is Char with length 250. Positions in this array are
// what the index below refers to.
ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition("imsnotifynum", DataType.Integer) { Property = "_imsnotifynum",IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum",IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum",IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keyvaluechar", DataType.Char, columnLength:250) { Property = "_keyvaluechar",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("keyoperator", DataType.Integer) { Property = "_keyoperator",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("connector", DataType.Integer) { Property = "_connector",IsPrimary = false, IsIdentity = false },
            };
// Positions resolve as follows: cols[0] is imsnotifynum, cols[1] is itemtypenum and cols[5] is
// seqnum, so lbimsnotifykey2 covers those three in that order. It differs from the primary key in
// having seqnum where the key has keytypenum.
IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("lbimsnotifykey2", new[] {cols[0],cols[1],cols[5],}, DbSpace.INDEX),
            };
            // Uses the same DbSpace.INDEX placement and owner string as lbimsnotify; the name
            // matches the class name that TableName returns.
            return new TableDefinition("lbimsnotifykey", cols, indexes, DbSpace.INDEX, typeof(lbimsnotifykey), "dranerel");
        }

        /// <summary>
        /// Binds all seven fields by ref to their Columns entries, in the same order as
        /// initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _imsnotifynum, Columns.IMSNOTIFYNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keyoperator, Columns.KEYOPERATOR);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _connector, Columns.CONNECTOR);
            });
        }

        /// <summary>
        /// The body is empty, so no key is generated; the three key columns keep whatever values
        /// the caller assigned, including 0.
        /// </summary>
        sealed public override void SetMaxnumKey(string dataSourceName)
        {
}

        /// <summary>
        /// Always false, as in the other two classes.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
           get { return false; }
        }

        public static string TableName 
                            {
            get
            {
                // Caches and returns "lbimsnotifykey", the CLR type name.
                return _tableName ?? (_tableName = typeof(lbimsnotifykey).Name);
            }
        }
    }
    
    
    /// <summary>
    /// The default database table: LBIMSNOTIFYNMAILS
    /// </summary>
    [System.Serializable()]
    public sealed class lbimsnotifynmails : DataObject
    {
        /// <summary>
        /// None of the three columns in this class is marked primary, so this field is not a key on
        /// its own.
        /// </summary>
        private long _imsnotifynum;
        private long _externalusernum;
        private long _usergroupnum;
        /// <summary>
        /// Lazily filled cache for TableName.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Built at first use of the class; Columns reads it, so initTableDef must not read
        /// Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Returns the shared static definition for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Writes go through setFieldIfDifferent with the literal column name, as in the other
        /// classes.
        /// </summary>
        public long imsnotifynum
        {
            get
            {
                return this._imsnotifynum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._imsnotifynum, value, "imsnotifynum");
            }
        }
        public long externalusernum
        {
            get
            {
                return this._externalusernum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._externalusernum, value, "externalusernum");
            }
        }
        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum");
            }
        }
        /// <summary>
        /// Typed columns bound to this class's own _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn IMSNOTIFYNUM = DatabaseColumn.Create<IntegerColumn>("imsnotifynum", _tableDef);
            public static readonly IntegerColumn EXTERNALUSERNUM = DatabaseColumn.Create<IntegerColumn>("externalusernum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            /// <summary>
            /// Must stay after the three fields it lists, because static readonly fields initialize
            /// top to bottom.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                        IMSNOTIFYNUM,
                        EXTERNALUSERNUM,
                        USERGROUPNUM});
        }
        /// <summary>
        /// Const names with the same spellings as in initTableDef and the setters.
        /// </summary>
        public static class ColumnNames
        {
            public const string IMSNOTIFYNUM = "imsnotifynum";
            public const string EXTERNALUSERNUM = "externalusernum";
            public const string USERGROUPNUM = "usergroupnum";
        }


        /// <summary>
        /// Empty; all three fields start at 0.
        /// </summary>
        public lbimsnotifynmails()
        {
        }

        /// <summary>
        /// Collects all of the column definitions for table LBIMSNOTIFYNMAILS
        /// </summary>
        internal static TableDefinition initTableDef()
        {
// All three columns have IsPrimary false, so the table definition carries no primary key. The
// indexes below refer to these entries by position.
ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition("imsnotifynum", DataType.Integer) { Property = "_imsnotifynum",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("externalusernum", DataType.Integer) { Property = "_externalusernum",IsPrimary = false, IsIdentity = false },
                new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum",IsPrimary = false, IsIdentity = false },
            };
// Both indexes lead with cols[0], which is imsnotifynum. The second column is cols[1],
// externalusernum, for lbimsnotifynmails1, and cols[2], usergroupnum, for lbimsnotifynmails2.
IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("lbimsnotifynmails1", new[] {cols[0],cols[1],}, DbSpace.INDEX),
                new IndexDefinition("lbimsnotifynmails2", new[] {cols[0],cols[2],}, DbSpace.INDEX),
            };
            // Registered in the INDEX space with the same owner string as the other two tables.
            return new TableDefinition("lbimsnotifynmails", cols, indexes, DbSpace.INDEX, typeof(lbimsnotifynmails), "dranerel");
        }

        /// <summary>
        /// Binds the three fields by ref to their Columns entries.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _imsnotifynum, Columns.IMSNOTIFYNUM);
                objectMapper.MapColumn(ref _externalusernum, Columns.EXTERNALUSERNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
            });
        }

        /// <summary>
        /// The body is empty, so no key is ever generated for this type, and imsnotifynum keeps
        /// whatever the caller set.
        /// </summary>
        sealed public override void SetMaxnumKey(string dataSourceName)
        {
}

        /// <summary>
        /// Always false, as in the other two classes.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
           get { return false; }
        }

        public static string TableName 
                            {
            get
            {
                // Caches and returns "lbimsnotifynmails", the CLR type name, which also matches
                // the name given to TableDefinition.
                return _tableName ?? (_tableName = typeof(lbimsnotifynmails).Name);
            }
        }
    }
}
#pragma warning restore CS1573
#pragma warning restore CS0219
#pragma warning restore CS0162
#pragma warning restore CS0108
#pragma warning restore CA1034
#pragma warning restore CS3021
#pragma warning restore CS1591
