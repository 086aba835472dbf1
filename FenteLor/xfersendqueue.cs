/*
 * Maps one row of the xfersendqueue table onto a serializable DataObject with twelve columns,
 * keyed by xfersendnum. A single static TableDefinition built by initTableDef is shared by every
 * instance and handed to each typed column in Columns. InitializeColumns binds the backing fields
 * to those columns by reference, while each public setter routes its change through
 * setFieldIfDifferent together with its column name. SetMaxnumKey assigns the primary key from
 * KeyGenerator only when it is still 0, leaving any key already set untouched.
 */
using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// You can access the database values through the class's properties.
    /// </summary>
    [Serializable]
    public sealed class xfersendqueue : DataObject
    {
        /// <summary>
        /// Built once by the static initializer and returned to every instance through
        /// GetTableDefinition. The Columns initializers read this field, so initTableDef must not
        /// touch Columns: those columns would then be created while this field is still null during
        /// this type's static setup.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the shared definition instead of building one per object, so every instance sees
        /// the same column and index objects.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// Typed column handles for queries against this table, each created against the shared
        /// _tableDef. Their names match the ColumnDefinition names in initTableDef and the
        /// constants in ColumnNames one for one.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn XFERSENDNUM = DatabaseColumn.Create<IntegerColumn>("xfersendnum", _tableDef);
            public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>("xferpackagenum", _tableDef);
            public static readonly CharColumn SERVERPACKAGEID = DatabaseColumn.Create<CharColumn>("serverpackageid", _tableDef);
            public static readonly IntegerColumn XFERSITENUM = DatabaseColumn.Create<IntegerColumn>("xfersitenum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
            public static readonly DateTimeColumn LASTSTATUSUPDATE = DatabaseColumn.Create<DateTimeColumn>("laststatusupdate", _tableDef);
            public static readonly CharColumn XFERSENDNAME = DatabaseColumn.Create<CharColumn>("xfersendname", _tableDef);
            public static readonly IntegerColumn TOTALDOCS = DatabaseColumn.Create<IntegerColumn>("totaldocs", _tableDef);
            public static readonly IntegerColumn PAGECOUNT = DatabaseColumn.Create<IntegerColumn>("pagecount", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

            /// <summary>
            /// Gathers all twelve typed columns in table order, the same order as the columns array
            /// in initTableDef and the MapColumn calls in InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                XFERSENDNUM,
                XFERPACKAGENUM,
                SERVERPACKAGEID,
                XFERSITENUM,
                STATUS,
                DATECREATED,
                LASTSTATUSUPDATE,
                XFERSENDNAME,
                TOTALDOCS,
                PAGECOUNT,
                BATCHNUM,
                USERNUM});
        }

        /// <summary>
        /// Compile-time string constants for the same twelve names, for places such as switch
        /// labels or attribute arguments where the readonly fields in Columns cannot be used.
        /// </summary>
        public static class ColumnNames
        {
            public const string XFERSENDNUM = "xfersendnum";
            public const string XFERPACKAGENUM = "xferpackagenum";
            public const string SERVERPACKAGEID = "serverpackageid";
            public const string XFERSITENUM = "xfersitenum";
            public const string STATUS = "status";
            public const string DATECREATED = "datecreated";
            public const string LASTSTATUSUPDATE = "laststatusupdate";
            public const string XFERSENDNAME = "xfersendname";
            public const string TOTALDOCS = "totaldocs";
            public const string PAGECOUNT = "pagecount";
            public const string BATCHNUM = "batchnum";
            public const string USERNUM = "usernum";
        }

        /// <summary>
        /// Each backing field starts at a shared default from Common.Default rather than the CLR
        /// default, so a new object holds those defaults until a setter or the mapper overwrites
        /// them.
        /// </summary>
        private long _xfersendnum = Common.Default.ONBASE_DEFAULT_INT;
        /// <summary>
        /// Primary key of the row; SetMaxnumKey fills it in while it is 0.
        /// </summary>
        public long xfersendnum
        {
            get { return _xfersendnum; }
            // The setter does not assign the field directly: it passes the field by reference, the
            // new value and the column name to setFieldIfDifferent. Every property in this class
            // follows the same pattern, with a name string equal to its ColumnNames constant.
            set { this.setFieldIfDifferent(ref _xfersendnum, value, "xfersendnum"); }
        }

        private long _xferpackagenum = Common.Default.ONBASE_DEFAULT_INT;
        public long xferpackagenum
        {
            get { return _xferpackagenum; }
            set { this.setFieldIfDifferent(ref _xferpackagenum, value, "xferpackagenum"); }
        }

        private string _serverpackageid = Common.Default.ONBASE_DEFAULT_STRING;
        public string serverpackageid
        {
            get { return _serverpackageid; }
            set { this.setFieldIfDifferent(ref _serverpackageid, value, "serverpackageid"); }
        }

        private long _xfersitenum = Common.Default.ONBASE_DEFAULT_INT;
        public long xfersitenum
        {
            get { return _xfersitenum; }
            set { this.setFieldIfDifferent(ref _xfersitenum, value, "xfersitenum"); }
        }

        private long _status = Common.Default.ONBASE_DEFAULT_INT;
        public long status
        {
            get { return _status; }
            set { this.setFieldIfDifferent(ref _status, value, "status"); }
        }

        private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime datecreated
        {
            get { return _datecreated; }
            set { this.setFieldIfDifferent(ref _datecreated, value, "datecreated"); }
        }

        private DateTime _laststatusupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime laststatusupdate
        {
            get { return _laststatusupdate; }
            set { this.setFieldIfDifferent(ref _laststatusupdate, value, "laststatusupdate"); }
        }

        private string _xfersendname = Common.Default.ONBASE_DEFAULT_STRING;
        public string xfersendname
        {
            get { return _xfersendname; }
            set { this.setFieldIfDifferent(ref _xfersendname, value, "xfersendname"); }
        }

        private long _totaldocs = Common.Default.ONBASE_DEFAULT_INT;
        public long totaldocs
        {
            get { return _totaldocs; }
            set { this.setFieldIfDifferent(ref _totaldocs, value, "totaldocs"); }
        }

        private long _pagecount = Common.Default.ONBASE_DEFAULT_INT;
        public long pagecount
        {
            get { return _pagecount; }
            set { this.setFieldIfDifferent(ref _pagecount, value, "pagecount"); }
        }

        private long _batchnum = Common.Default.ONBASE_DEFAULT_INT;
        public long batchnum
        {
            get { return _batchnum; }
            set { this.setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
        }

        private long _usernum = Common.Default.ONBASE_DEFAULT_INT;
        public long usernum
        {
            get { return _usernum; }
            set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        /// <summary>
        /// Cache for TableName, empty until the first read.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Fills the cache from the class name, which gives "xfersendqueue", the same text
                // passed to the TableDefinition. There is no lock, but concurrent first reads each
                // compute an equal string, so whichever write lands last leaves the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(xfersendqueue).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action rather than mapping at once. The lambda captures this instance's
        /// fields by ref, so whenever the action runs, values move between each column and its
        /// backing field directly, not through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _xfersendnum, Columns.XFERSENDNUM);
                objectMapper.MapColumn(ref _xferpackagenum, Columns.XFERPACKAGENUM);
                objectMapper.MapColumn(ref _serverpackageid, Columns.SERVERPACKAGEID);
                objectMapper.MapColumn(ref _xfersitenum, Columns.XFERSITENUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _laststatusupdate, Columns.LASTSTATUSUPDATE);
                objectMapper.MapColumn(ref _xfersendname, Columns.XFERSENDNAME);
                objectMapper.MapColumn(ref _totaldocs, Columns.TOTALDOCS);
                objectMapper.MapColumn(ref _pagecount, Columns.PAGECOUNT);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            });
        }

        /// <summary>
        /// Assigns the primary key from KeyGenerator for the named data source, using the
        /// LegacyKeys.XferSendNum entry.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) 
        {
            // Only 0 counts as unset. A key that was loaded, set by hand or generated by an
            // earlier call is kept, so calling this twice leaves the first key in place.
            if (xfersendnum != default(long)) return;

            // Assigns through the property, so the new key reaches setFieldIfDifferent like any
            // other change.
            xfersendnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XferSendNum);
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Builds the schema once for the static field: one ColumnDefinition per column, then the
        /// indexes, then the table. Integer columns are declared as Int32 while the backing fields
        /// are long. Only the primary key column carries a nonzero MaxNumKey; every other column
        /// uses 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new[] {
                new ColumnDefinition("xfersendnum", DataType.Int32)
                {
                    // The Property text is kept identical to the backing field name declared
                    // above. xfersendnum is the sole primary column and is not an identity column,
                    // which fits SetMaxnumKey supplying its value in code.
                    Property = "_xfersendnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 488
                },
                new ColumnDefinition("xferpackagenum", DataType.Int32)
                {
                    Property = "_xferpackagenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("serverpackageid", DataType.StringFixedLength, 100)
                {
                    Property = "_serverpackageid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("xfersitenum", DataType.Int32)
                {
                    Property = "_xfersitenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("status", DataType.Int32)
                {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("datecreated", DataType.DateTime)
                {
                    Property = "_datecreated",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("laststatusupdate", DataType.DateTime)
                {
                    Property = "_laststatusupdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("xfersendname", DataType.StringFixedLength, 200)
                {
                    Property = "_xfersendname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("totaldocs", DataType.Int32)
                {
                    Property = "_totaldocs",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("pagecount", DataType.Int32)
                {
                    Property = "_pagecount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("batchnum", DataType.Int32)
                {
                    Property = "_batchnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("usernum", DataType.Int32)
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};

            // Indexes refer to columns by array position, so reordering the columns array silently
            // changes them. Here columns[0] is xfersendnum, columns[1] is xferpackagenum,
            // columns[4] is status and columns[5] is datecreated. That gives a unique index on the
            // key, one on package plus creation date, and one on status plus creation date.
            var indexes = new[] {
                new IndexDefinition("xfersendqueue1", new[] { columns[0] }, DbSpace.Index)
                {
                    // Only the key index is unique; the other two allow repeated values, for
                    // example many rows sharing one status and creation date.
                    IsUnique = true
                },
                new IndexDefinition("xfersendqueue2", new[] { columns[1], columns[5] }, DbSpace.Index),
                new IndexDefinition("xfersendqueue3", new[] { columns[4], columns[5] }, DbSpace.Index)
            };

            // The table is created in the index space and tagged with the "dranerel" owner name.
            return new TableDefinition("xfersendqueue", columns, indexes, DbSpace.Index, typeof(xfersendqueue), "dranerel");
        }
    }
}
