/*
 * Defines four row classes, subscriptserver, subserverlog, sysdoctype and systemactions, each
 * mapping one database table onto a DataObject subclass. Each class builds its TableDefinition
 * once in a static field initializer. It exposes typed column handles built from that definition
 * through a nested Columns class, and binds each private field to its column in InitializeColumns.
 * Property setters route every change through setFieldIfDifferent with the property's own name.
 * SetMaxnumKey fills a zero primary key from KeyGenerator, except in sysdoctype, whose table has
 * no primary key and whose SetMaxnumKey does nothing.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    /// <summary>
    /// Row of the subscriptserver table with five columns: an integer key, a fixed-length name of
    /// 100 characters, a user number, a fixed-length folder path of 255 characters and a flags
    /// value. The key is taken from KeyGenerator only while it is still zero.
    /// </summary>
    [Serializable]
    public sealed class subscriptserver : DataObject
    {
        /// <summary>
        /// Cache for TableName; it stays null until the first read of that property.
        /// </summary>
        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Primary key. Zero means no key has been assigned yet, which is the only case in which
        /// SetMaxnumKey replaces it.
        /// </summary>
        private long _ssnum;
        /// <summary>
        /// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
        /// row carries that value until it is set.
        /// </summary>
        private string _ssname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The only column of index subscriptserver1.
        /// </summary>
        private long _usernum;
        private string _ssfolderpath = Common.Default.ONBASE_DEFAULT_STRING;

        private long _ssflags;
        public subscriptserver()
        {
        }

        /// <summary>
        /// Returns the shared static definition, so every instance reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long ssnum
        {
            get
            {
                return _ssnum;
            }
            set
            {
                // Every setter in these classes passes the field by ref, the new value and nameof
                // the property. The name string therefore follows any rename of the property
                // without a separate edit.
                setFieldIfDifferent<long>(ref _ssnum, value, nameof(ssnum));
            }
        }

        public string ssname
        {
            get
            {
                return _ssname;
            }
            set
            {
                setFieldIfDifferent<string>(ref _ssname, value, nameof(ssname));
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _usernum, value, nameof(usernum));
            }
        }

        public string ssfolderpath
        {
            get
            {
                return _ssfolderpath;
            }
            set
            {
                setFieldIfDifferent<string>(ref _ssfolderpath, value, nameof(ssfolderpath));
            }
        }

        public long ssflags
        {
            get
            {
                return _ssflags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ssflags, value, nameof(ssflags));
            }
        }

        /// <summary>
        /// Lazily caches the class's type name, "subscriptserver", which matches the table name
        /// given to TableDefinition in initTableDef. Renaming the class would change this value but
        /// not the definition's name. Two first reads at once would both assign the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(subscriptserver).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers a delegate instead of mapping immediately. The delegate captures this instance
        /// and hands each private field to the mapper by ref, so the mapper works on the field
        /// itself rather than on a copy. The five calls follow the order of the column array in
        /// initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _ssnum, Columns.SSNUM);
                objectMapper.MapColumn(ref _ssname, Columns.SSNAME);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _ssfolderpath, Columns.SSFOLDERPATH);
                objectMapper.MapColumn(ref _ssflags, Columns.SSFLAGS);
            });
        }
        /// <summary>
        /// Assigns a key only when ssnum is still zero. A row that already holds a key, for example
        /// 42, keeps it, and a second call after a key was set does nothing. A new row with 0 gets
        /// the value KeyGenerator returns for the given data source under
        /// LegacyKeys.SubscriptionServer. The assignment goes through the ssnum setter like any
        /// other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.ssnum == 0)
            {
                this.ssnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SubscriptionServer);
            }
        }
        /// <summary>
        /// Fixed at false for every instance of this class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Describes the table: five columns in the same order as the fields, only ssnum primary,
        /// and none marked as identity, so the key is filled by SetMaxnumKey rather than by the
        /// column definition. It also defines one index on usernum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[5];
            columns[0] = new ColumnDefinition("ssnum", DataType.Int);
            // Property holds the backing field's name as a plain string, which the compiler does
            // not check. Renaming _ssnum means changing this string as well.
            columns[0].Property = "_ssnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // MaxNumKey is nonzero only on the primary key column; every other column in this file
            // sets it to 0.
            columns[0].MaxNumKey = 151;
            // Declared length 100 for ssname; ssfolderpath below is declared with 255.
            columns[1] = new ColumnDefinition("ssname", DataType.StringFixedLength, 100);
            columns[1].Property = "_ssname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("usernum", DataType.Int);
            columns[2].Property = "_usernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("ssfolderpath", DataType.StringFixedLength, 255);
            columns[3].Property = "_ssfolderpath";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("ssflags", DataType.Int);
            columns[4].Property = "_ssflags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // One index, covering only usernum and placed in DbSpace.Store. IsUnique is not set
            // here, unlike systemactions1 further down.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("subscriptserver1", new ColumnDefinition[] {
                    columns[2]}, DbSpace.Store);
            // Table name, columns, indexes, storage space and the row type are passed together.
            // The type argument ties the definition back to subscriptserver.
            return new TableDefinition("subscriptserver", columns, indexes, DbSpace.Store, typeof(subscriptserver), "dranerel");
        }

        /// <summary>
        /// Typed handles created from _tableDef by name. Each name must match a ColumnDefinition
        /// added in initTableDef. All lists the five handles in table order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SSNUM, _tableDef);
            public static readonly CharColumn SSNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SSNAME, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly CharColumn SSFOLDERPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.SSFOLDERPATH, _tableDef);
            public static readonly IntegerColumn SSFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SSFLAGS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SSNUM,SSNAME,USERNUM,SSFOLDERPATH,SSFLAGS });
        }

        /// <summary>
        /// Name constants that Columns uses for its lookups. They must stay equal to the strings
        /// given to ColumnDefinition in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SSNUM = "ssnum";
            public const string SSNAME = "ssname";
            public const string USERNUM = "usernum";
            public const string SSFOLDERPATH = "ssfolderpath";
            public const string SSFLAGS = "ssflags";
        }
    }

    /// <summary>
    /// Row of the subserverlog table with twelve columns: an integer key, user and register
    /// numbers, a log date, action and subaction numbers, a fixed-length 200-character message,
    /// severity, trace level, two extra integers and flags.
    /// </summary>
    [Serializable]
    public sealed class subserverlog : DataObject
    {
        /// <summary>
        /// Cache for TableName, filled on first read.
        /// </summary>
        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Primary key; zero means unassigned, which SetMaxnumKey checks.
        /// </summary>
        private long _subserverlognum;

        private long _usernum;

        private long _registernum;
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_DATETIME, not at DateTime's own default.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        private long _actionnum;

        private long _subactionnum;
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;

        private long _severityflag;

        private long _tracelvl;

        private long _extrainfo1;

        private long _extrainfo2;

        private long _flags;
        public subserverlog()
        {
        }

        /// <summary>
        /// Returns the one shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long subserverlognum
        {
            get
            {
                return _subserverlognum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _subserverlognum, value, nameof(subserverlognum));
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _usernum, value, nameof(usernum));
            }
        }

        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _registernum, value, nameof(registernum));
            }
        }

        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent<DateTime>(ref _logdate, value, nameof(logdate));
            }
        }

        public long actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _actionnum, value, nameof(actionnum));
            }
        }

        public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _subactionnum, value, nameof(subactionnum));
            }
        }

        public string messagetext
        {
            get
            {
                return _messagetext;
            }
            set
            {
                setFieldIfDifferent<string>(ref _messagetext, value, nameof(messagetext));
            }
        }

        public long severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                setFieldIfDifferent<long>(ref _severityflag, value, nameof(severityflag));
            }
        }

        public long tracelvl
        {
            get
            {
                return _tracelvl;
            }
            set
            {
                setFieldIfDifferent<long>(ref _tracelvl, value, nameof(tracelvl));
            }
        }

        public long extrainfo1
        {
            get
            {
                return _extrainfo1;
            }
            set
            {
                setFieldIfDifferent<long>(ref _extrainfo1, value, nameof(extrainfo1));
            }
        }

        public long extrainfo2
        {
            get
            {
                return _extrainfo2;
            }
            set
            {
                setFieldIfDifferent<long>(ref _extrainfo2, value, nameof(extrainfo2));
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
                setFieldIfDifferent<long>(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// Lazily caches the type name "subserverlog", matching the table name given in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(subserverlog).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Binds all twelve fields by ref in the same order as the column array. A column added to
        /// initTableDef needs a matching field, property, MapColumn call, handle and name constant.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _subserverlognum, Columns.SUBSERVERLOGNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Same rule as the other keyed classes: a nonzero subserverlognum is kept, while zero is
        /// replaced by the KeyGenerator value for LegacyKeys.SubServerLogNum in the named data
        /// source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.subserverlognum == 0)
            {
                this.subserverlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SubServerLogNum);
            }
        }
        /// <summary>
        /// Fixed at false for every instance of this class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Twelve columns, with only subserverlognum primary and none marked identity. Only the
        /// primary key carries a nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[12];
            columns[0] = new ColumnDefinition("subserverlognum", DataType.Int);
            columns[0].Property = "_subserverlognum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 875;
            columns[1] = new ColumnDefinition("usernum", DataType.Int);
            columns[1].Property = "_usernum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("registernum", DataType.Int);
            columns[2].Property = "_registernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The only DateTime column in this file; it maps to the DateTimeColumn handle LOGDATE.
            columns[3] = new ColumnDefinition("logdate", DataType.DateTime);
            columns[3].Property = "_logdate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("actionnum", DataType.Int);
            columns[4].Property = "_actionnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("subactionnum", DataType.Int);
            columns[5].Property = "_subactionnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            // Declared length 200 for messagetext.
            columns[6] = new ColumnDefinition("messagetext", DataType.StringFixedLength, 200);
            columns[6].Property = "_messagetext";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("severityflag", DataType.Int);
            columns[7].Property = "_severityflag";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("tracelvl", DataType.Int);
            columns[8].Property = "_tracelvl";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("extrainfo1", DataType.Int);
            columns[9].Property = "_extrainfo1";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("extrainfo2", DataType.Int);
            columns[10].Property = "_extrainfo2";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("flags", DataType.Int);
            columns[11].Property = "_flags";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            // An empty array rather than null, so the definition receives an empty index list.
            IndexDefinition[] indexes = new IndexDefinition[0];
            // Placed in DbSpace.OLTP, while the other three tables in this file use DbSpace.Store.
            return new TableDefinition("subserverlog", columns, indexes, DbSpace.OLTP, typeof(subserverlog), "dranerel");
        }

        /// <summary>
        /// Twelve typed handles looked up by name in _tableDef. LOGDATE is a DateTimeColumn and
        /// MESSAGETEXT a CharColumn; the rest are IntegerColumn. All keeps the table order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SUBSERVERLOGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBSERVERLOGNUM, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.MESSAGETEXT, _tableDef);
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEVERITYFLAG, _tableDef);
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRACELVL, _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
            public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO2, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SUBSERVERLOGNUM,USERNUM,REGISTERNUM,LOGDATE,ACTIONNUM,SUBACTIONNUM,MESSAGETEXT,SEVERITYFLAG,TRACELVL,EXTRAINFO1,EXTRAINFO2,FLAGS });
        }

        /// <summary>
        /// Name constants that must equal the ColumnDefinition names in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SUBSERVERLOGNUM = "subserverlognum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string MESSAGETEXT = "messagetext";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string FLAGS = "flags";
        }
    }

    /// <summary>
    /// Row of the sysdoctype table with three integer columns: an item type number, a field number
    /// and flags. No column is primary.
    /// </summary>
    [Serializable]
    public sealed class sysdoctype : DataObject
    {
        /// <summary>
        /// Cache for TableName, filled on first read.
        /// </summary>
        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _itemtypenum;

        private long _fieldnum;

        private long _flags;
        public sysdoctype()
        {
        }

        /// <summary>
        /// Returns the one shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itemtypenum, value, nameof(itemtypenum));
            }
        }

        public long fieldnum
        {
            get
            {
                return _fieldnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _fieldnum, value, nameof(fieldnum));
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
                setFieldIfDifferent<long>(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// Lazily caches the type name "sysdoctype", matching the table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(sysdoctype).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Binds the three fields by ref in column order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Left empty because the table has no primary key column, so there is no key to fill. Rows
        /// of this type keep whatever values the caller set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Fixed at false for every instance of this class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Three columns, none primary or identity, and every MaxNumKey 0. Two single-column
        /// indexes cover itemtypenum and fieldnum separately, both in DbSpace.Store.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("itemtypenum", DataType.Int);
            columns[0].Property = "_itemtypenum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("fieldnum", DataType.Int);
            columns[1].Property = "_fieldnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Int);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // Neither index sets IsUnique, so this code places no uniqueness rule on itemtypenum
            // or fieldnum.
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("sysdoctype1", new ColumnDefinition[] {
                    columns[0]}, DbSpace.Store);
            indexes[1] = new IndexDefinition("sysdoctype2", new ColumnDefinition[] {
                    columns[1]}, DbSpace.Store);
            return new TableDefinition("sysdoctype", columns, indexes, DbSpace.Store, typeof(sysdoctype), "dranerel");
        }

        /// <summary>
        /// Three IntegerColumn handles looked up by name in _tableDef, with All in table order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
            public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMTYPENUM,FIELDNUM,FLAGS });
        }

        /// <summary>
        /// Name constants that must equal the ColumnDefinition names in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FIELDNUM = "fieldnum";
            public const string FLAGS = "flags";
        }
    }

    /// <summary>
    /// Row of the systemactions table with eight columns: an integer key, a fixed-length
    /// 50-character name, bitmap, icon and lcnum numbers, a fixed-length 250-character help text, a
    /// sequence number and flags.
    /// </summary>
    [Serializable]
    public sealed class systemactions : DataObject
    {
        /// <summary>
        /// Cache for TableName, filled on first read.
        /// </summary>
        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Primary key; zero means unassigned, which SetMaxnumKey checks.
        /// </summary>
        private long _sysactionnum;
        /// <summary>
        /// Both string fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null.
        /// </summary>
        private string _sysactionname = Common.Default.ONBASE_DEFAULT_STRING;

        private long _bitmapnum;

        private long _iconnum;

        private long _lcnum;
        private string _helptext = Common.Default.ONBASE_DEFAULT_STRING;

        private long _seqnum;

        private long _flags;
        public systemactions()
        {
        }

        /// <summary>
        /// Returns the one shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long sysactionnum
        {
            get
            {
                return _sysactionnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sysactionnum, value, nameof(sysactionnum));
            }
        }

        public string sysactionname
        {
            get
            {
                return _sysactionname;
            }
            set
            {
                setFieldIfDifferent<string>(ref _sysactionname, value, nameof(sysactionname));
            }
        }

        public long bitmapnum
        {
            get
            {
                return _bitmapnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _bitmapnum, value, nameof(bitmapnum));
            }
        }

        public long iconnum
        {
            get
            {
                return _iconnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _iconnum, value, nameof(iconnum));
            }
        }

        public long lcnum
        {
            get
            {
                return _lcnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _lcnum, value, nameof(lcnum));
            }
        }

        public string helptext
        {
            get
            {
                return _helptext;
            }
            set
            {
                setFieldIfDifferent<string>(ref _helptext, value, nameof(helptext));
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _seqnum, value, nameof(seqnum));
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
                setFieldIfDifferent<long>(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// Lazily caches the type name "systemactions", matching the table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(systemactions).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Binds all eight fields by ref in the same order as the column array.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _sysactionnum, Columns.SYSACTIONNUM);
                objectMapper.MapColumn(ref _sysactionname, Columns.SYSACTIONNAME);
                objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
                objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _helptext, Columns.HELPTEXT);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Keeps a nonzero sysactionnum. Zero is replaced through the property setter by the
        /// KeyGenerator value for LegacyKeys.SysActionNum in the named data source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.sysactionnum == 0)
            {
                this.sysactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SysActionNum);
            }
        }
        /// <summary>
        /// Fixed at false for every instance of this class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Eight columns with only sysactionnum primary and none identity. The two string columns
        /// are declared with lengths 50 and 250.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[8];
            columns[0] = new ColumnDefinition("sysactionnum", DataType.Int);
            columns[0].Property = "_sysactionnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 468;
            columns[1] = new ColumnDefinition("sysactionname", DataType.StringFixedLength, 50);
            columns[1].Property = "_sysactionname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("bitmapnum", DataType.Int);
            columns[2].Property = "_bitmapnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("iconnum", DataType.Int);
            columns[3].Property = "_iconnum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("lcnum", DataType.Int);
            columns[4].Property = "_lcnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("helptext", DataType.StringFixedLength, 250);
            columns[5].Property = "_helptext";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("seqnum", DataType.Int);
            columns[6].Property = "_seqnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("flags", DataType.Int);
            columns[7].Property = "_flags";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index covers sysactionnum, the same column that is already the primary key.
            indexes[0] = new IndexDefinition("systemactions1", new ColumnDefinition[] {
                    columns[0]}, DbSpace.Store);
            // The only index in this file marked unique. Two rows with the same sysactionnum are
            // rejected at the index as well as by the key.
            indexes[0].IsUnique = true;
            return new TableDefinition("systemactions", columns, indexes, DbSpace.Store, typeof(systemactions), "dranerel");
        }

        /// <summary>
        /// Eight typed handles looked up by name in _tableDef. SYSACTIONNAME and HELPTEXT are
        /// CharColumn and the rest are IntegerColumn. All keeps table order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SYSACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SYSACTIONNUM, _tableDef);
            public static readonly CharColumn SYSACTIONNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SYSACTIONNAME, _tableDef);
            public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BITMAPNUM, _tableDef);
            public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ICONNUM, _tableDef);
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUM, _tableDef);
            public static readonly CharColumn HELPTEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.HELPTEXT, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SYSACTIONNUM,SYSACTIONNAME,BITMAPNUM,ICONNUM,LCNUM,HELPTEXT,SEQNUM,FLAGS });
        }

        /// <summary>
        /// Name constants that must equal the ColumnDefinition names in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SYSACTIONNUM = "sysactionnum";
            public const string SYSACTIONNAME = "sysactionname";
            public const string BITMAPNUM = "bitmapnum";
            public const string ICONNUM = "iconnum";
            public const string LCNUM = "lcnum";
            public const string HELPTEXT = "helptext";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }
    }
}
