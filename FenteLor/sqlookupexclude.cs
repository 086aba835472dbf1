/*
 * Maps one row of the sqlookupexclude table onto a DataObject holding six long fields, built the
 * same way as sqlookupconfig. Setters go through setFieldIfDifferent, initTableDef builds one
 * static schema, Columns creates typed handles from it, and InitializeColumns hands the mapper
 * each field by reference. No column is flagged primary and SetMaxnumKey is empty, so sqlookupnum
 * is never generated here and must be supplied by the caller or loaded by the mapper.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor {
    [Serializable]
    public sealed class sqlookupexclude : DataObject {
        /// <summary>
        /// Fields start at 0; queuenum and keysetnum together make up the first index, and flags is
        /// a plain long with no bit meaning defined in this class.
        /// </summary>
        private long _queuenum;
        private long _keysetnum;
        private long _keytypenum;
        private long _flags;
        private long _parentseqnum;
        private long _sqlookupnum;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long queuenum {
            get {
                return _queuenum;
            }
            set {
				setFieldIfDifferent<long>(ref _queuenum, value, "queuenum");
            }
        }
        public long keysetnum {
            get {
                return _keysetnum;
            }
            set {
				setFieldIfDifferent<long>(ref _keysetnum, value, "keysetnum");
            }
        }
        public long keytypenum {
            get {
                return _keytypenum;
            }
            set {
				setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
            }
        }
        public long flags {
            get {
                return _flags;
            }
            set {
				setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        public long parentseqnum {
            get {
                return _parentseqnum;
            }
            set {
				setFieldIfDifferent<long>(ref _parentseqnum, value, "parentseqnum");
            }
        }
        /// <summary>
        /// Shares its column name with the generated key of sqlookupconfig, but this class leaves
        /// the value to the caller.
        /// </summary>
        public long sqlookupnum {
            get {
                return _sqlookupnum;
            }
            set {
				setFieldIfDifferent<long>(ref _sqlookupnum, value, "sqlookupnum");
            }
        }

        /// <summary>
        /// Caches typeof(sqlookupexclude).Name on first read; the result equals the table name
        /// passed in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if (null == _tableName) {
                    _tableName = typeof(sqlookupexclude).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda captures this instance and passes each field by ref, so mapped values
            // skip the setters; the order follows col[0] to col[5].
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _parentseqnum, Columns.PARENTSEQNUM);
                objectMapper.MapColumn(ref _sqlookupnum, Columns.SQLOOKUPNUM);
            });
        }

        /// <summary>
        /// Does nothing, so sqlookupnum stays unchanged, or 0 if it was never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Reports standard key generation, though this class generates no key itself.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Set when the class's statics first run, which accessing Columns triggers before its
        /// handles read _tableDef.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns {
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn PARENTSEQNUM = DatabaseColumn.Create<IntegerColumn>("parentseqnum", _tableDef);
            public static readonly IntegerColumn SQLOOKUPNUM = DatabaseColumn.Create<IntegerColumn>("sqlookupnum", _tableDef);

            /// <summary>
            /// All keeps the six handles in col array order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { QUEUENUM, KEYSETNUM, KEYTYPENUM, FLAGS, PARENTSEQNUM, SQLOOKUPNUM });
        }

        public static class ColumnNames {
            public const string QUEUENUM = "queuenum";
            public const string KEYSETNUM = "keysetnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string FLAGS = "flags";
            public const string PARENTSEQNUM = "parentseqnum";
            public const string SQLOOKUPNUM = "sqlookupnum";
        }

        internal static TableDefinition initTableDef () {
            // Six LONG columns, each with IsPrimary false and MaxNumKey 0.
            ColumnDefinition[] col = new ColumnDefinition[6];
            col[0] = new ColumnDefinition("queuenum", DataType.LONG);
            // Property strings name the private fields; a field rename must be repeated here,
            // because the compiler does not check them.
            col[0].Property = "_queuenum";
            col[0].IsPrimary = false;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 0;
            col[1] = new ColumnDefinition("keysetnum", DataType.LONG);
            col[1].Property = "_keysetnum";
            col[1].IsPrimary = false;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;
            col[2] = new ColumnDefinition("keytypenum", DataType.LONG);
            col[2].Property = "_keytypenum";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;
            col[3] = new ColumnDefinition("flags", DataType.LONG);
            col[3].Property = "_flags";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;
            col[4] = new ColumnDefinition("parentseqnum", DataType.LONG);
            col[4].Property = "_parentseqnum";
            col[4].IsPrimary = false;
            col[4].IsIdentity = false;
            col[4].MaxNumKey = 0;
            col[5] = new ColumnDefinition("sqlookupnum", DataType.LONG);
            col[5].Property = "_sqlookupnum";
            col[5].IsPrimary = false;
            col[5].IsIdentity = false;
            col[5].MaxNumKey = 0;
            // sqlookupexclude1 indexes queuenum then keysetnum, so it serves lookups that fix
            // queuenum, and sqlookupexclude2 indexes sqlookupnum alone; both live in the INDEX
            // space.
            IndexDefinition[] index = new IndexDefinition[2];
            index[0] = new IndexDefinition("sqlookupexclude1", new ColumnDefinition[] {
                        col[0],
                        col[1]}, DbSpace.INDEX);
            index[1] = new IndexDefinition("sqlookupexclude2", new ColumnDefinition[] {
                        col[5]}, DbSpace.INDEX);
            // Uses the same DATA and INDEX spaces and the same "dranerel" owner as the config table.
            return new TableDefinition("sqlookupexclude", col, index, DbSpace.DATA, typeof(sqlookupexclude), "dranerel");
        }
    }
}
