/*
 * Maps one row of the extractfilter table: an extract number and a column number that together
 * form the primary key, a key value of up to 250 characters, and a flags value. initTableDef
 * builds the table definition once, every instance shares it, and the Columns handles are created
 * from it. No key is generated, so a caller sets both extractnum and columnnum before saving.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    [Serializable()]
    public sealed class extractfilter : DataObject {
        /// <summary>
        /// Both key fields default to zero, and nothing in this class replaces a zero, because
        /// SetMaxnumKey is empty.
        /// </summary>
        private long _extractnum;
        private long _columnnum;
        /// <summary>
        /// Starts at the shared default string and is stored in a char column.
        /// </summary>
        private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn EXTRACTNUM = DatabaseColumn.Create<IntegerColumn>("extractnum", _tableDef);

            public static readonly IntegerColumn COLUMNNUM = DatabaseColumn.Create<IntegerColumn>("columnnum", _tableDef);

            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Kept in the same order as the column array and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTRACTNUM, COLUMNNUM, KEYVALUECHAR, FLAGS });
        }

        /// <summary>
        /// Const names are compiled into callers, so a change here requires rebuilding them.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTRACTNUM = "extractnum";

            public const string COLUMNNUM = "columnnum";

            public const string KEYVALUECHAR = "keyvaluechar";

            public const string FLAGS = "flags";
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

        /// <summary>
        /// This property makes no check against the 250-character limit of its column.
        /// </summary>
        public string keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }
            set
            {
                setFieldIfDifferent(ref _keyvaluechar, value, nameof(keyvaluechar));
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

        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(extractfilter).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the four fields by reference, in the order of Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                                     {
                                         objectMapper.MapColumn(ref _extractnum, Columns.EXTRACTNUM);
                                         objectMapper.MapColumn(ref _columnnum, Columns.COLUMNNUM);
                                         objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                                         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                     });
        }

        /// <summary>
        /// Empty because no key here is generated; both key parts must be set before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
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
            // Four definitions at indexes 0 to 3, matching Columns.All.
            ColumnDefinition[] columns = new ColumnDefinition[4];
            // extractnum and columnnum together form the primary key, so one filter row exists per
            // extract column pair; neither carries a MaxNumKey, so callers supply both values.
            columns[0] = new ColumnDefinition("extractnum", DataType.Integer) { Property = "_extractnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            columns[1] = new ColumnDefinition("columnnum", DataType.Integer) { Property = "_columnnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            // keyvaluechar holds up to 250 characters.
            columns[2] = new ColumnDefinition("keyvaluechar", DataType.CHAR, 250L) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            IndexDefinition[] indexMetadata = new IndexDefinition[1];
            // The index covers only extractnum, the leading key part, to find all filters of one
            // extract.
            indexMetadata[0] = new IndexDefinition("extractfilter1", new ColumnDefinition[] {
                        columns[0]}, DbSpace.CONFIG);
            // The table and its index both go in the CONFIG space.
            return new TableDefinition("extractfilter", columns, indexMetadata, DbSpace.CONFIG, typeof(extractfilter), "dranerel");
        }

        public extractfilter()
        {
        }
    }
}
