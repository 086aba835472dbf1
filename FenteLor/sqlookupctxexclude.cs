/*
 * Maps one row of the sqlookupctxexclude table onto a DataObject with five long fields, in the
 * same pattern as the other lookup tables. Properties are set through setFieldIfDifferent,
 * initTableDef builds one static schema, Columns creates handles against that schema, and
 * InitializeColumns binds the fields by reference for the mapper. Unlike sqlookupconfig, no column
 * is flagged primary and SetMaxnumKey does nothing, so every value, sqlookupnum included, comes
 * from the caller or the mapper.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor {
    [Serializable]
    public sealed class sqlookupctxexclude : DataObject {
        /// <summary>
        /// All five fields are longs that start at 0; none receives a generated value in this
        /// class.
        /// </summary>
        private long _keysetnum1;
        private long _parentseqnum;
        private long _keykeytype;
        private long _contextid;
        private long _sqlookupnum;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long keysetnum1 {
            get {
                return _keysetnum1;
            }
            set {
				setFieldIfDifferent<long>(ref _keysetnum1, value, "keysetnum1");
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
        public long keykeytype {
            get {
                return _keykeytype;
            }
            set {
				setFieldIfDifferent<long>(ref _keykeytype, value, "keykeytype");
            }
        }
        public long contextid {
            get {
                return _contextid;
            }
            set {
				setFieldIfDifferent<long>(ref _contextid, value, "contextid");
            }
        }
        /// <summary>
        /// Same column name as the generated key in sqlookupconfig, but nothing in this class
        /// assigns it.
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
        /// Returns the class name, cached after the first read; it is the same text as the table
        /// name given to TableDefinition.
        /// </summary>
        public static string TableName {
            get {
                if (null == _tableName) {
                    _tableName = typeof(sqlookupctxexclude).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Fields are passed by ref, so mapped values are written straight into them without
            // going through the setters; the order matches col[0] to col[4].
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _keysetnum1, Columns.KEYSETNUM1);
                objectMapper.MapColumn(ref _parentseqnum, Columns.PARENTSEQNUM);
                objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
                objectMapper.MapColumn(ref _contextid, Columns.CONTEXTID);
                objectMapper.MapColumn(ref _sqlookupnum, Columns.SQLOOKUPNUM);
            });
        }

        /// <summary>
        /// Empty: this table gets no generated key, so sqlookupnum stays at whatever the caller
        /// set, or 0 if it was never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Touching Columns first runs this class's static initializers, so this field is set
        /// before any handle reads it; initTableDef must not reference Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns {
            public static readonly IntegerColumn KEYSETNUM1 = DatabaseColumn.Create<IntegerColumn>("keysetnum1", _tableDef);
            public static readonly IntegerColumn PARENTSEQNUM = DatabaseColumn.Create<IntegerColumn>("parentseqnum", _tableDef);
            public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
            public static readonly IntegerColumn CONTEXTID = DatabaseColumn.Create<IntegerColumn>("contextid", _tableDef);
            public static readonly IntegerColumn SQLOOKUPNUM = DatabaseColumn.Create<IntegerColumn>("sqlookupnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYSETNUM1, PARENTSEQNUM, KEYKEYTYPE, CONTEXTID, SQLOOKUPNUM });
        }

        public static class ColumnNames {
            public const string KEYSETNUM1 = "keysetnum1";
            public const string PARENTSEQNUM = "parentseqnum";
            public const string KEYKEYTYPE = "keykeytype";
            public const string CONTEXTID = "contextid";
            public const string SQLOOKUPNUM = "sqlookupnum";
        }

        internal static TableDefinition initTableDef () {
            // Five columns, all LONG with MaxNumKey 0 and IsPrimary false, so the definition names
            // no primary key.
            ColumnDefinition[] col = new ColumnDefinition[5];
            col[0] = new ColumnDefinition("keysetnum1", DataType.LONG);
            col[0].Property = "_keysetnum1";
            col[0].IsPrimary = false;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 0;
            col[1] = new ColumnDefinition("parentseqnum", DataType.LONG);
            col[1].Property = "_parentseqnum";
            col[1].IsPrimary = false;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;
            col[2] = new ColumnDefinition("keykeytype", DataType.LONG);
            col[2].Property = "_keykeytype";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;
            col[3] = new ColumnDefinition("contextid", DataType.LONG);
            col[3].Property = "_contextid";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;
            col[4] = new ColumnDefinition("sqlookupnum", DataType.LONG);
            col[4].Property = "_sqlookupnum";
            col[4].IsPrimary = false;
            col[4].IsIdentity = false;
            col[4].MaxNumKey = 0;
            // Two single-column indexes in the INDEX space: sqlookupctxexclude1 on keysetnum1 and
            // sqlookupctxexclude2 on sqlookupnum; no other column is indexed.
            IndexDefinition[] index = new IndexDefinition[2];
            index[0] = new IndexDefinition("sqlookupctxexclude1", new ColumnDefinition[] {
                        col[0]}, DbSpace.INDEX);
            index[1] = new IndexDefinition("sqlookupctxexclude2", new ColumnDefinition[] {
                        col[4]}, DbSpace.INDEX);
            // Uses the same DATA and INDEX spaces and the same "dranerel" owner as the other lookup
            // tables.
            return new TableDefinition("sqlookupctxexclude", col, index, DbSpace.DATA, typeof(sqlookupctxexclude), "dranerel");
        }
    }
}
