/*
 * Maps one row of the extractcolumn table: an extract number, a column number, sequence and sort
 * positions, a horizontal range given as x and dx, a flags value, and a name and a header. As in
 * the other extract types, initTableDef builds _tableDef once, and the Columns handles are created
 * from that definition. Unlike the other two extract types, this one has a generated key:
 * columnnum is the primary key, and SetMaxnumKey fills it from a legacy key generator. A caller
 * can therefore leave columnnum at zero and let SetMaxnumKey assign it.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    [Serializable()]
    public sealed class extractcolumn : DataObject {
        /// <summary>
        /// _extractnum is not part of the primary key; columnnum alone is.
        /// </summary>
        private long _extractnum;
        /// <summary>
        /// Starts at zero, the value SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _columnnum;
        /// <summary>
        /// _seqnum and _sortseqnum are stored independently; this class neither derives one from
        /// the other nor checks either for duplicates.
        /// </summary>
        private long _seqnum;
        /// <summary>
        /// Only the x and dx parts of a range exist here, unlike the four range fields of
        /// extractcolinstance.
        /// </summary>
        private long _rangex;
        private long _rangedx;
        private long _sortseqnum;
        private long _flags;
        /// <summary>
        /// Both string fields start at the shared default string instead of null.
        /// </summary>
        private string _columnname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _columnheader = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn EXTRACTNUM = DatabaseColumn.Create<IntegerColumn>("extractnum", _tableDef);

            public static readonly IntegerColumn COLUMNNUM = DatabaseColumn.Create<IntegerColumn>("columnnum", _tableDef);

            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            public static readonly IntegerColumn RANGEX = DatabaseColumn.Create<IntegerColumn>("rangex", _tableDef);

            public static readonly IntegerColumn RANGEDX = DatabaseColumn.Create<IntegerColumn>("rangedx", _tableDef);

            public static readonly IntegerColumn SORTSEQNUM = DatabaseColumn.Create<IntegerColumn>("sortseqnum", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly CharColumn COLUMNNAME = DatabaseColumn.Create<CharColumn>("columnname", _tableDef);

            public static readonly CharColumn COLUMNHEADER = DatabaseColumn.Create<CharColumn>("columnheader", _tableDef);

            /// <summary>
            /// The order here follows the column array in initTableDef and the map action; keep all
            /// three in step when changing columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTRACTNUM, COLUMNNUM, SEQNUM, RANGEX, RANGEDX, SORTSEQNUM, FLAGS, COLUMNNAME, COLUMNHEADER });
        }

        /// <summary>
        /// These are const, so callers compile the literals into their own code and must be rebuilt
        /// when a name changes.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTRACTNUM = "extractnum";

            public const string COLUMNNUM = "columnnum";

            public const string SEQNUM = "seqnum";

            public const string RANGEX = "rangex";

            public const string RANGEDX = "rangedx";

            public const string SORTSEQNUM = "sortseqnum";

            public const string FLAGS = "flags";

            public const string COLUMNNAME = "columnname";

            public const string COLUMNHEADER = "columnheader";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long extractnum
        {
            get
            {
                return _extractnum;
            }
            set
            {
                setFieldIfDifferent(ref _extractnum, value, nameof(extractnum));
            }
        }

        /// <summary>
        /// Both callers and SetMaxnumKey write columnnum, and both paths go through
        /// setFieldIfDifferent.
        /// </summary>
        public long columnnum
        {
            get
            {
                return _columnnum;
            }
            set
            {
                setFieldIfDifferent(ref _columnnum, value, nameof(columnnum));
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
                setFieldIfDifferent(ref _seqnum, value, nameof(seqnum));
            }
        }

        public long rangex
        {
            get
            {
                return _rangex;
            }
            set
            {
                setFieldIfDifferent(ref _rangex, value, nameof(rangex));
            }
        }

        public long rangedx
        {
            get
            {
                return _rangedx;
            }
            set
            {
                setFieldIfDifferent(ref _rangedx, value, nameof(rangedx));
            }
        }

        public long sortseqnum
        {
            get
            {
                return _sortseqnum;
            }
            set
            {
                setFieldIfDifferent(ref _sortseqnum, value, nameof(sortseqnum));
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

        public string columnname
        {
            get
            {
                return _columnname;
            }
            set
            {
                setFieldIfDifferent(ref _columnname, value, nameof(columnname));
            }
        }

        public string columnheader
        {
            get
            {
                return _columnheader;
            }
            set
            {
                setFieldIfDifferent(ref _columnheader, value, nameof(columnheader));
            }
        }

        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // Cached on first read from the type name, which matches the table name only
                    // while the class keeps the table's name.
                    _tableName = typeof(extractcolumn).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds all nine fields by reference to their column handles, in the same order as
        /// Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                                     {
                                         objectMapper.MapColumn(ref _extractnum, Columns.EXTRACTNUM);
                                         objectMapper.MapColumn(ref _columnnum, Columns.COLUMNNUM);
                                         objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                                         objectMapper.MapColumn(ref _rangex, Columns.RANGEX);
                                         objectMapper.MapColumn(ref _rangedx, Columns.RANGEDX);
                                         objectMapper.MapColumn(ref _sortseqnum, Columns.SORTSEQNUM);
                                         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                         objectMapper.MapColumn(ref _columnname, Columns.COLUMNNAME);
                                         objectMapper.MapColumn(ref _columnheader, Columns.COLUMNHEADER);
                                     });
        }

        /// <summary>
        /// Assigns a key only when columnnum is still zero, so a record that already has a
        /// columnnum keeps it; zero therefore can never be kept as a real key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: on a new record columnnum is 0, so a key is drawn from the generator. If a
            // caller first sets columnnum to 42, the call leaves 42 in place and draws nothing.
            if ((columnnum == 0))
            {
                // The key comes from the legacy generator for ColumnNum on the given data source,
                // matching the MaxNumKey set on the columnnum definition.
                columnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ColumnNum);
            }
        }

        /// <summary>
        /// Fixed at false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Nine definitions, filled at indexes 0 to 8 in the order of Columns.All and the map
            // action.
            ColumnDefinition[] columns = new ColumnDefinition[9];
            columns[0] = new ColumnDefinition("extractnum", DataType.Integer) { Property = "_extractnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // columnnum is the sole primary key and the only column with a MaxNumKey, which ties
            // it to the legacy key generated in SetMaxnumKey.
            columns[1] = new ColumnDefinition("columnnum", DataType.Integer) { Property = "_columnnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 486 };
            columns[2] = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition("rangex", DataType.Integer) { Property = "_rangex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[4] = new ColumnDefinition("rangedx", DataType.Integer) { Property = "_rangedx", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[5] = new ColumnDefinition("sortseqnum", DataType.Integer) { Property = "_sortseqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[6] = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // columnname and columnheader each hold up to 61 characters.
            columns[7] = new ColumnDefinition("columnname", DataType.CHAR, 61L) { Property = "_columnname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[8] = new ColumnDefinition("columnheader", DataType.CHAR, 61L) { Property = "_columnheader", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Two single-column indexes: one on extractnum for finding the columns of an extract,
            // one on the columnnum key.
            IndexDefinition[] indexMetadata = new IndexDefinition[2];
            indexMetadata[0] = new IndexDefinition("extractcolumn1", new ColumnDefinition[] {
                        columns[0]}, DbSpace.CONFIG);
            indexMetadata[1] = new IndexDefinition("extractcolumn2", new ColumnDefinition[] {
                        columns[1]}, DbSpace.CONFIG);
            // The table and both of its indexes are placed in the CONFIG space.
            return new TableDefinition("extractcolumn", columns, indexMetadata, DbSpace.CONFIG, typeof(extractcolumn), "dranerel");
        }

        /// <summary>
        /// Fields start from their initializers: numbers at zero, including columnnum, and both
        /// strings at the shared default.
        /// </summary>
        public extractcolumn()
        {
        }
    }
}
