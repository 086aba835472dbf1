/*
 * Maps three integer-only database tables onto typed row objects built on DataObject, one sealed
 * class per table. Each class keeps one backing field per column, and its property setters route
 * every change through setFieldIfDifferent with that column's name. A static TableDefinition built
 * once by initTableDef describes the columns, key, indexes and storage space, and
 * GetTableDefinition hands the same object to every instance. The nested Columns class builds its
 * column objects from that definition, and InitializeColumns binds each backing field to its
 * column by reference for the mapper. SetMaxnumKey fills a missing single-column key from
 * KeyGenerator, while the composite-key table leaves its keys as assigned.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Row object for the approvallevel1 table, with seven long columns keyed by approvallevelnum
    /// alone.
    /// </summary>
    [Serializable()]
    public sealed class approvallevel1 : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvallevel1 TABLE_NAME => new approvallevel1();

        /// <summary>
        /// Returns the static _tableDef, so every instance of this class shares one definition
        /// object and no per-row copy is made.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key field; initTableDef names it through Property = "_approvallevelnum", so
        /// renaming the field without updating that string breaks the pairing.
        /// </summary>
        private long _approvallevelnum;
        public long approvallevelnum
        {
            get { return _approvallevelnum; }
            // The column name string passed here is the same literal as
            // ColumnNames.APPROVALLEVELNUM and the ColumnDefinition name, and the other setters
            // follow the same pattern, so a renamed column must be changed in all three places.
            set { setFieldIfDifferent(ref _approvallevelnum, value, "approvallevelnum"); }
        }

        private long _approvalpathnum;
        public long approvalpathnum
        {
            get { return _approvalpathnum; }
            set { setFieldIfDifferent(ref _approvalpathnum, value, "approvalpathnum"); }
        }

        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        private long _approvalrulenum;
        public long approvalrulenum
        {
            get { return _approvalrulenum; }
            set { setFieldIfDifferent(ref _approvalrulenum, value, "approvalrulenum"); }
        }

        private long _approvaltype;
        public long approvaltype
        {
            get { return _approvaltype; }
            set { setFieldIfDifferent(ref _approvaltype, value, "approvaltype"); }
        }

        private long _minapprovals;
        public long minapprovals
        {
            get { return _minapprovals; }
            set { setFieldIfDifferent(ref _minapprovals, value, "minapprovals"); }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        static string _tableName = null;
        /// <summary>
        /// Caches typeof(approvallevel1).Name on first read, which gives "approvallevel1", the same
        /// string initTableDef passes as the table name; if the class were renamed, the two would
        /// no longer agree.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(approvallevel1).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Column names as compile-time constants; each value equals the name given to the matching
        /// ColumnDefinition in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string APPROVALLEVELNUM = "approvallevelnum";
            public const string APPROVALPATHNUM = "approvalpathnum";
            public const string SEQNUM = "seqnum";
            public const string APPROVALRULENUM = "approvalrulenum";
            public const string APPROVALTYPE = "approvaltype";
            public const string MINAPPROVALS = "minapprovals";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Each initializer here reads the outer class's static _tableDef, and reading that field
        /// runs approvallevel1's static initializer first, so the definition exists before any
        /// column object is created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn APPROVALLEVELNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALLEVELNUM, _tableDef);
            public static readonly IntegerColumn APPROVALPATHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALPATHNUM, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public static readonly IntegerColumn APPROVALRULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALRULENUM, _tableDef);
            public static readonly IntegerColumn APPROVALTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALTYPE, _tableDef);
            public static readonly IntegerColumn MINAPPROVALS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MINAPPROVALS, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Lists the columns in the same order as outCols in initTableDef, approvallevelnum
            /// first and flags last.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPROVALLEVELNUM, APPROVALPATHNUM, SEQNUM, APPROVALRULENUM, APPROVALTYPE, MINAPPROVALS, FLAGS });
        }

        /// <summary>
        /// Registers a map action instead of mapping at once; the builder keeps the lambda and the
        /// mapper runs it later against this instance's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Because each backing field is passed by ref, a value the mapper writes lands in the
            // field directly and does not go through the property setter or setFieldIfDifferent.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _approvallevelnum, Columns.APPROVALLEVELNUM);
                objectMapper.MapColumn(ref _approvalpathnum, Columns.APPROVALPATHNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _approvalrulenum, Columns.APPROVALRULENUM);
                objectMapper.MapColumn(ref _approvaltype, Columns.APPROVALTYPE);
                objectMapper.MapColumn(ref _minapprovals, Columns.MINAPPROVALS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            } );
        }

        /// <summary>
        /// Assigns a primary key only when none is set: with approvallevelnum 0 the key comes from
        /// KeyGenerator, while a row already holding 42 keeps 42 and nothing is generated.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.approvallevelnum == 0)
            {
                // The generator takes the data source name together with
                // LegacyKeys.ApprovalLevelNum, so keys for this column are drawn per data source.
                this.approvallevelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ApprovalLevelNum);
            }
        }
        /// <summary>
        /// Reports standard key generation, so the SetMaxnumKey path above applies to this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        #region Serialization

        /// <summary>
        /// Initialized once per type when the class's static fields are set up, and shared by all
        /// instances.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // outCols order sets the column positions that the index definitions below pick by
            // array index.
            ColumnDefinition[] outCols = {
                new ColumnDefinition("approvallevelnum", DataType.INTEGER) {
                    // approvallevelnum is the only primary column and the only one given a
                    // non-zero MaxNumKey (807); every other column has 0.
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 807,
                    Property = "_approvallevelnum",
                },
                new ColumnDefinition("approvalpathnum", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_approvalpathnum",
                },
                new ColumnDefinition("seqnum", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_seqnum",
                },
                new ColumnDefinition("approvalrulenum", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_approvalrulenum",
                },
                new ColumnDefinition("approvaltype", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_approvaltype",
                },
                new ColumnDefinition("minapprovals", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_minapprovals",
                },
                new ColumnDefinition("flags", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_flags",
                },
            };


            // Indexes refer to columns by position: outCols[0] is approvallevelnum and outCols[1]
            // is approvalpathnum, so reordering outCols silently moves these indexes to other
            // columns.
            IndexDefinition[] outIndexes = {
                new IndexDefinition("approvallevel13", new []{ outCols[0] }, DbSpace.DATA) {
                    IsUnique = true,
                },
                new IndexDefinition("approvallevel14", new []{ outCols[1] }, DbSpace.DATA),
            };
            // Both the table and its indexes are placed in DbSpace.DATA, and "dranerel" is passed as
            // the final argument for this table.
            return new TableDefinition("approvallevel1", outCols, outIndexes, DbSpace.DATA, typeof(approvallevel1), "dranerel");
        }
        /// <summary>
        /// Public parameterless constructor used by TABLE_NAME to build its empty instance.
        /// </summary>
        public approvallevel1() { }

        #endregion
    }

    /// <summary>
    /// Row object for the approvalnotification1 table, six long columns whose first four together
    /// form the primary key.
    /// </summary>
    [Serializable()]
    public sealed class approvalnotification1 : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvalnotification1 TABLE_NAME => new approvalnotification1();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _approvalprocnum;
        public long approvalprocnum
        {
            get { return _approvalprocnum; }
            set { setFieldIfDifferent(ref _approvalprocnum, value, "approvalprocnum"); }
        }

        private long _notificationid;
        public long notificationid
        {
            get { return _notificationid; }
            set { setFieldIfDifferent(ref _notificationid, value, "notificationid"); }
        }

        private long _notificationtype;
        public long notificationtype
        {
            get { return _notificationtype; }
            set { setFieldIfDifferent(ref _notificationtype, value, "notificationtype"); }
        }

        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        private long _interval;
        public long interval
        {
            get { return _interval; }
            set { setFieldIfDifferent(ref _interval, value, "interval"); }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Lazily caches the class name "approvalnotification1", which matches the table name in
        /// initTableDef.
        /// </summary>
        static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(approvalnotification1).Name;
                }
                return _tableName;
            }
        }
        public static class ColumnNames
        {
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string NOTIFICATIONID = "notificationid";
            public const string NOTIFICATIONTYPE = "notificationtype";
            public const string SEQNUM = "seqnum";
            public const string INTERVAL = "interval";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// As in the other tables, these initializers read _tableDef, which triggers this class's
        /// static setup before the columns are built.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn APPROVALPROCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALPROCNUM, _tableDef);
            public static readonly IntegerColumn NOTIFICATIONID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NOTIFICATIONID, _tableDef);
            public static readonly IntegerColumn NOTIFICATIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NOTIFICATIONTYPE, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public static readonly IntegerColumn INTERVAL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INTERVAL, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPROVALPROCNUM, NOTIFICATIONID, NOTIFICATIONTYPE, SEQNUM, INTERVAL, FLAGS });
        }

        /// <summary>
        /// Binds the six backing fields by ref in outCols order; mapped values bypass the property
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _approvalprocnum, Columns.APPROVALPROCNUM);
                objectMapper.MapColumn(ref _notificationid, Columns.NOTIFICATIONID);
                objectMapper.MapColumn(ref _notificationtype, Columns.NOTIFICATIONTYPE);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _interval, Columns.INTERVAL);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            } );
        }

        /// <summary>
        /// Left empty: the key here spans four columns, none with a MaxNumKey, so no key is
        /// generated and a new row keeps whatever approvalprocnum, notificationid, notificationtype
        /// and seqnum were assigned, zeros included.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        #region Serialization

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // Four columns are marked IsPrimary, giving a composite key; interval and flags are
            // the only non-key columns.
            ColumnDefinition[] outCols = {
                new ColumnDefinition("approvalprocnum", DataType.INTEGER) {
                    // No column has a non-zero MaxNumKey, which fits the empty SetMaxnumKey above.
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_approvalprocnum",
                },
                new ColumnDefinition("notificationid", DataType.INTEGER) {
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_notificationid",
                },
                new ColumnDefinition("notificationtype", DataType.INTEGER) {
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_notificationtype",
                },
                new ColumnDefinition("seqnum", DataType.INTEGER) {
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_seqnum",
                },
                new ColumnDefinition("interval", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_interval",
                },
                new ColumnDefinition("flags", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_flags",
                },
            };


            // One index over the first three key columns, without IsUnique; rows sharing
            // approvalprocnum, notificationid and notificationtype but with seqnum 1 and 2 land on
            // the same index entry and are told apart only by the full key.
            IndexDefinition[] outIndexes = {
                new IndexDefinition("approvalnotification12", new []{ outCols[0], outCols[1], outCols[2] }, DbSpace.DATA),
            };
            // Same storage space and final argument as the other two tables in this file.
            return new TableDefinition("approvalnotification1", outCols, outIndexes, DbSpace.DATA, typeof(approvalnotification1), "dranerel");
        }
        public approvalnotification1() { }

        #endregion
    }

    /// <summary>
    /// Row object for the approvalpath table, five long columns keyed by approvalpathnum, the same
    /// column name approvallevel1 carries as a non-key column.
    /// </summary>
    [Serializable()]
    public sealed class approvalpath : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvalpath TABLE_NAME => new approvalpath();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key field, filled by SetMaxnumKey when it is still 0.
        /// </summary>
        private long _approvalpathnum;
        public long approvalpathnum
        {
            get { return _approvalpathnum; }
            set { setFieldIfDifferent(ref _approvalpathnum, value, "approvalpathnum"); }
        }

        private long _approvalprocnum;
        public long approvalprocnum
        {
            get { return _approvalprocnum; }
            set { setFieldIfDifferent(ref _approvalprocnum, value, "approvalprocnum"); }
        }

        private long _approvalrulenum;
        public long approvalrulenum
        {
            get { return _approvalrulenum; }
            set { setFieldIfDifferent(ref _approvalrulenum, value, "approvalrulenum"); }
        }

        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Caches "approvalpath", the class name, which is also the table name given to
        /// TableDefinition.
        /// </summary>
        static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(approvalpath).Name;
                }
                return _tableName;
            }
        }
        public static class ColumnNames
        {
            public const string APPROVALPATHNUM = "approvalpathnum";
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string APPROVALRULENUM = "approvalrulenum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// The columns are created from _tableDef, so reading any of them first runs this class's
        /// static setup.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn APPROVALPATHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALPATHNUM, _tableDef);
            public static readonly IntegerColumn APPROVALPROCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALPROCNUM, _tableDef);
            public static readonly IntegerColumn APPROVALRULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALRULENUM, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPROVALPATHNUM, APPROVALPROCNUM, APPROVALRULENUM, SEQNUM, FLAGS });
        }

        /// <summary>
        /// Binds the five backing fields in outCols order for the mapper; values written through
        /// these refs skip setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _approvalpathnum, Columns.APPROVALPATHNUM);
                objectMapper.MapColumn(ref _approvalprocnum, Columns.APPROVALPROCNUM);
                objectMapper.MapColumn(ref _approvalrulenum, Columns.APPROVALRULENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            } );
        }

        /// <summary>
        /// Same rule as approvallevel1: a zero key is replaced from KeyGenerator using
        /// LegacyKeys.ApprovalPathNum, and a non-zero key is left untouched.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.approvalpathnum == 0)
            {
                this.approvalpathnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ApprovalPathNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        #region Serialization

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the definition once for the static _tableDef; the Columns class and
        /// GetTableDefinition both depend on it.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] outCols = {
                new ColumnDefinition("approvalpathnum", DataType.INTEGER) {
                    // approvalpathnum is the single primary column and the only one with a
                    // non-zero MaxNumKey (816).
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 816,
                    Property = "_approvalpathnum",
                },
                new ColumnDefinition("approvalprocnum", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_approvalprocnum",
                },
                new ColumnDefinition("approvalrulenum", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_approvalrulenum",
                },
                new ColumnDefinition("seqnum", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_seqnum",
                },
                new ColumnDefinition("flags", DataType.INTEGER) {
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                    Property = "_flags",
                },
            };


            // approvalpath3 is a unique index on outCols[0] (approvalpathnum) and approvalpath4 a
            // plain index on outCols[1] (approvalprocnum); both depend on the order of outCols.
            IndexDefinition[] outIndexes = {
                new IndexDefinition("approvalpath3", new []{ outCols[0] }, DbSpace.DATA) {
                    IsUnique = true,
                },
                new IndexDefinition("approvalpath4", new []{ outCols[1] }, DbSpace.DATA),
            };
            return new TableDefinition("approvalpath", outCols, outIndexes, DbSpace.DATA, typeof(approvalpath), "dranerel");
        }
        /// <summary>
        /// Parameterless constructor that TABLE_NAME calls on every read.
        /// </summary>
        public approvalpath() { }

        #endregion
    }

}
