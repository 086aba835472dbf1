/*
 * Maps rows of the statusstepblob table onto an object holding a long key, a long sequence number
 * and a long string payload. initTableDef builds the schema and its single index once into a
 * static field. The nested Columns class creates typed column objects against that schema, and
 * InitializeColumns binds them to the private fields. The property setters route changes through
 * setFieldIfDifferent using the ColumnNames constants.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable()]
    public sealed class statusstepblob : DataObject
    {
        private long _obblobnum;
        private long _seqnum;
        /// <summary>
        /// The payload starts from the shared ONBASE_DEFAULT_STRING rather than from null.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Assigned during type initialization. Columns reads it, and that read triggers this
        /// class's initializer first, so the field is always set by then.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// OBBLOBDATA is a VarcharColumn, which matches its DataType.String definition. The
            /// other two columns are IntegerColumns over DataType.Long.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
            /// <summary>
            /// All keeps the schema's column order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                OBBLOBNUM,
                SEQNUM,
                OBBLOBDATA
            });
        }

        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long obblobnum {
            get {
                return _obblobnum;
            }
            set {
                // The field is passed by ref with its column name, so the helper can assign it and
                // knows which column changed.
                setFieldIfDifferent(ref _obblobnum, value, ColumnNames.OBBLOBNUM);
            }
        }
        
        public long seqnum {
            get {
                return _seqnum;
            }
            set {
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
            }
        }
        
        public string obblobdata {
            get {
                return _obblobdata;
            }
            set {
                setFieldIfDifferent(ref _obblobdata, value, ColumnNames.OBBLOBDATA);
            }
        }

        private static string _tableName;

        public static string TableName {
            get {
                // The first call caches the class name "statusstepblob", which equals the table
                // name passed to TableDefinition.
                if ((_tableName == null)) {
                    _tableName = typeof(statusstepblob).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is passed by ref, so the mapper writes loaded values straight
            // into the fields without going through the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                    objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
                });
        }

        /// <summary>
        /// The body is empty and UseNonStandardKeyGeneration returns false. Every column declares
        /// MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get
            {
                return false;
            }
        }
        internal static TableDefinition initTableDef()
        {
            // The columns are kept in a local array so the index below can reuse the same
            // ColumnDefinition instance instead of a copy.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("obblobnum", DataType.Long) {
                    // obblobnum is the only primary key and is not an identity column. seqnum is
                    // an ordinary long, and obblobdata holds strings of up to 64000 characters.
                    Property = "_obblobnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.Long) {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("obblobdata", DataType.String, 64000) {
                    Property = "_obblobdata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0}};
            // The single index statusstepblob1 covers columns[0], which is obblobnum. Reordering
            // the array would therefore index a different column. Both the index and the table are
            // placed in DbSpace.ONBASE, unlike statetable, which uses DbSpace.STATIC.
            return new TableDefinition("statusstepblob", columns,
            new IndexDefinition[] {new IndexDefinition("statusstepblob1", new ColumnDefinition[] {
                            columns[0]}, DbSpace.ONBASE)},
            DbSpace.ONBASE,
            typeof(statusstepblob),
            "dranerel");
        }
    }
}
