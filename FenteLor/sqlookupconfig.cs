/*
 * Maps one row of the sqlookupconfig table onto a DataObject: fifteen private fields hold the
 * column values, and each is exposed through a property whose setter calls setFieldIfDifferent
 * instead of assigning directly. The static initTableDef builds the schema once, when the class's
 * statics are first touched. The nested Columns handles are created against that same definition,
 * so both describe one table. InitializeColumns binds each field by reference to its column handle
 * for the mapper, and SetMaxnumKey fills the sqlookupnum key from KeyGenerator while it is still
 * zero. ColumnNames repeats the column names as constants for code that needs plain strings.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor {
    /// <summary>
    /// Marked serializable; only the instance fields travel with a serialized object, while the
    /// static schema and the cached table name stay per process.
    /// </summary>
    [Serializable]
    public sealed class sqlookupconfig : DataObject {
        /// <summary>
        /// Backing fields map one-to-one to table columns; the long fields start at 0, and
        /// SetMaxnumKey treats 0 in _sqlookupnum as no key yet.
        /// </summary>
        private long _queuenum;
        private long _keysetnum1;
        /// <summary>
        /// String fields start at the shared default constant rather than null, so a newly
        /// constructed object already holds that value in every text column until it is set.
        /// </summary>
        private string _label1 = Default.ONBASE_DEFAULT_STRING;
        private string _title1 = Default.ONBASE_DEFAULT_STRING;
        private long _flags1;
        private long _extrainfo1;
        private long _keysetnum2;
        private string _label2 = Default.ONBASE_DEFAULT_STRING;
        private string _title2 = Default.ONBASE_DEFAULT_STRING;
        private long _flags2;
        private long _extrainfo2;
        private long _seqnum;
        private string _label3 = Default.ONBASE_DEFAULT_STRING;
        private long _dispcontext;
        private long _sqlookupnum;
        /// <summary>
        /// Cached result of TableName, filled on first read and never reset.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the single static definition built by initTableDef, so every instance shares one
        /// schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes the field by reference, the new value and the column's name to
        /// setFieldIfDifferent; the name string is the same text as the matching ColumnNames
        /// constant.
        /// </summary>
        public long queuenum {
            get {
                return _queuenum;
            }
            set {
				setFieldIfDifferent<long>(ref _queuenum, value, "queuenum");
            }
        }
        public long keysetnum1 {
            get {
                return _keysetnum1;
            }
            set {
				setFieldIfDifferent<long>(ref _keysetnum1, value, "keysetnum1");
            }
        }
        public string label1 {
            get {
                return _label1;
            }
            set {
				setFieldIfDifferent<string>(ref _label1, value, "label1");
            }
        }
        public string title1 {
            get {
                return _title1;
            }
            set {
				setFieldIfDifferent<string>(ref _title1, value, "title1");
            }
        }
        public long flags1 {
            get {
                return _flags1;
            }
            set {
				setFieldIfDifferent<long>(ref _flags1, value, "flags1");
            }
        }
        public long extrainfo1 {
            get {
                return _extrainfo1;
            }
            set {
				setFieldIfDifferent<long>(ref _extrainfo1, value, "extrainfo1");
            }
        }
        public long keysetnum2 {
            get {
                return _keysetnum2;
            }
            set {
				setFieldIfDifferent<long>(ref _keysetnum2, value, "keysetnum2");
            }
        }
        public string label2 {
            get {
                return _label2;
            }
            set {
				setFieldIfDifferent<string>(ref _label2, value, "label2");
            }
        }
        public string title2 {
            get {
                return _title2;
            }
            set {
				setFieldIfDifferent<string>(ref _title2, value, "title2");
            }
        }
        public long flags2 {
            get {
                return _flags2;
            }
            set {
				setFieldIfDifferent<long>(ref _flags2, value, "flags2");
            }
        }
        public long extrainfo2 {
            get {
                return _extrainfo2;
            }
            set {
				setFieldIfDifferent<long>(ref _extrainfo2, value, "extrainfo2");
            }
        }
        public long seqnum {
            get {
                return _seqnum;
            }
            set {
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }
        }
        public string label3 {
            get {
                return _label3;
            }
            set {
				setFieldIfDifferent<string>(ref _label3, value, "label3");
            }
        }
        public long dispcontext {
            get {
                return _dispcontext;
            }
            set {
				setFieldIfDifferent<long>(ref _dispcontext, value, "dispcontext");
            }
        }
        /// <summary>
        /// Key column: SetMaxnumKey assigns it through this setter while it is still 0, and
        /// initTableDef flags it IsPrimary.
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
        /// Computed from typeof(sqlookupconfig).Name, so it always yields the class name, which is
        /// the same text initTableDef passes as the table name; renaming the class would change
        /// this value but not that one. Two threads racing on the first read would both store the
        /// same string.
        /// </summary>
        public static string TableName {
            get {
                if (null == _tableName) {
                    _tableName = typeof(sqlookupconfig).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a mapping action rather than mapping at once; the lambda captures this
        /// instance, so each later run works on this object's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Fields are passed by ref, so whatever the mapper stores lands in the backing field
            // directly and bypasses the property setters; the order follows Columns and the col
            // array in initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref _keysetnum1, Columns.KEYSETNUM1);
                objectMapper.MapColumn(ref _label1, Columns.LABEL1);
                objectMapper.MapColumn(ref _title1, Columns.TITLE1);
                objectMapper.MapColumn(ref _flags1, Columns.FLAGS1);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _keysetnum2, Columns.KEYSETNUM2);
                objectMapper.MapColumn(ref _label2, Columns.LABEL2);
                objectMapper.MapColumn(ref _title2, Columns.TITLE2);
                objectMapper.MapColumn(ref _flags2, Columns.FLAGS2);
                objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _label3, Columns.LABEL3);
                objectMapper.MapColumn(ref _dispcontext, Columns.DISPCONTEXT);
                objectMapper.MapColumn(ref _sqlookupnum, Columns.SQLOOKUPNUM);
            });
        }

        /// <summary>
        /// Assigns a generated key only while sqlookupnum is 0: an object whose key was set
        /// beforehand, say to 42, keeps 42, and a second call after generation leaves the first key
        /// in place.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((0 == sqlookupnum)) {
                // The key is requested for the given data source under LegacyKeys.SQLookupNum and
                // stored through the property setter, like any other field change.
                sqlookupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SQLookupNum);
            }
        }

        /// <summary>
        /// Returns false, so this type reports standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Static initializers run in textual order when the class's statics are first used, so
        /// _tableDef is set before Columns, a separate nested class, reads it. initTableDef must
        /// not touch Columns, because that would start Columns' initializer while _tableDef is
        /// still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed handles for building queries, each created against _tableDef; LONG columns get
        /// IntegerColumn and CHAR columns get CharColumn.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            public static readonly IntegerColumn KEYSETNUM1 = DatabaseColumn.Create<IntegerColumn>("keysetnum1", _tableDef);
            public static readonly CharColumn LABEL1 = DatabaseColumn.Create<CharColumn>("label1", _tableDef);
            public static readonly CharColumn TITLE1 = DatabaseColumn.Create<CharColumn>("title1", _tableDef);
            public static readonly IntegerColumn FLAGS1 = DatabaseColumn.Create<IntegerColumn>("flags1", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            public static readonly IntegerColumn KEYSETNUM2 = DatabaseColumn.Create<IntegerColumn>("keysetnum2", _tableDef);
            public static readonly CharColumn LABEL2 = DatabaseColumn.Create<CharColumn>("label2", _tableDef);
            public static readonly CharColumn TITLE2 = DatabaseColumn.Create<CharColumn>("title2", _tableDef);
            public static readonly IntegerColumn FLAGS2 = DatabaseColumn.Create<IntegerColumn>("flags2", _tableDef);
            public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly CharColumn LABEL3 = DatabaseColumn.Create<CharColumn>("label3", _tableDef);
            public static readonly IntegerColumn DISPCONTEXT = DatabaseColumn.Create<IntegerColumn>("dispcontext", _tableDef);
            public static readonly IntegerColumn SQLOOKUPNUM = DatabaseColumn.Create<IntegerColumn>("sqlookupnum", _tableDef);

            /// <summary>
            /// All lists the fifteen handles in the same order as the col array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { QUEUENUM, KEYSETNUM1, LABEL1, TITLE1, FLAGS1, EXTRAINFO1, KEYSETNUM2, LABEL2, TITLE2, FLAGS2, EXTRAINFO2, SEQNUM, LABEL3, DISPCONTEXT, SQLOOKUPNUM });
        }

        /// <summary>
        /// Compile-time copies of the column names, usable where a constant is required, such as
        /// attribute arguments or switch cases; they repeat the literals in Columns and
        /// initTableDef, so a rename must touch all three.
        /// </summary>
        public static class ColumnNames {
            public const string QUEUENUM = "queuenum";
            public const string KEYSETNUM1 = "keysetnum1";
            public const string LABEL1 = "label1";
            public const string TITLE1 = "title1";
            public const string FLAGS1 = "flags1";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string KEYSETNUM2 = "keysetnum2";
            public const string LABEL2 = "label2";
            public const string TITLE2 = "title2";
            public const string FLAGS2 = "flags2";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string SEQNUM = "seqnum";
            public const string LABEL3 = "label3";
            public const string DISPCONTEXT = "dispcontext";
            public const string SQLOOKUPNUM = "sqlookupnum";
        }

        /// <summary>
        /// Builds a new schema on each call; the _tableDef initializer keeps one result for the
        /// life of the type.
        /// </summary>
        internal static TableDefinition initTableDef () {
            // The array size must equal the number of columns filled below; slots 0 to 14 follow
            // the field order.
            ColumnDefinition[] col = new ColumnDefinition[15];
            col[0] = new ColumnDefinition("queuenum", DataType.LONG);
            // Property holds the backing field's name as plain text, so a field rename has to be
            // repeated here by hand, since the compiler does not check this string.
            col[0].Property = "_queuenum";
            // queuenum here and sqlookupnum at col[14] are the two columns flagged IsPrimary.
            col[0].IsPrimary = true;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 0;
            col[1] = new ColumnDefinition("keysetnum1", DataType.LONG);
            col[1].Property = "_keysetnum1";
            col[1].IsPrimary = false;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;
            // CHAR lengths differ by column: label1 and title1 take 100, label2 and label3 take
            // 30, and title2 takes 255.
            col[2] = new ColumnDefinition("label1", DataType.CHAR, ((long)(100)));
            col[2].Property = "_label1";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;
            col[3] = new ColumnDefinition("title1", DataType.CHAR, ((long)(100)));
            col[3].Property = "_title1";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;
            col[4] = new ColumnDefinition("flags1", DataType.LONG);
            col[4].Property = "_flags1";
            col[4].IsPrimary = false;
            col[4].IsIdentity = false;
            col[4].MaxNumKey = 0;
            col[5] = new ColumnDefinition("extrainfo1", DataType.LONG);
            col[5].Property = "_extrainfo1";
            col[5].IsPrimary = false;
            col[5].IsIdentity = false;
            col[5].MaxNumKey = 0;
            col[6] = new ColumnDefinition("keysetnum2", DataType.LONG);
            col[6].Property = "_keysetnum2";
            col[6].IsPrimary = false;
            col[6].IsIdentity = false;
            col[6].MaxNumKey = 0;
            col[7] = new ColumnDefinition("label2", DataType.CHAR, ((long)(30)));
            col[7].Property = "_label2";
            col[7].IsPrimary = false;
            col[7].IsIdentity = false;
            col[7].MaxNumKey = 0;
            col[8] = new ColumnDefinition("title2", DataType.CHAR, ((long)(255)));
            col[8].Property = "_title2";
            col[8].IsPrimary = false;
            col[8].IsIdentity = false;
            col[8].MaxNumKey = 0;
            col[9] = new ColumnDefinition("flags2", DataType.LONG);
            col[9].Property = "_flags2";
            col[9].IsPrimary = false;
            col[9].IsIdentity = false;
            col[9].MaxNumKey = 0;
            col[10] = new ColumnDefinition("extrainfo2", DataType.LONG);
            col[10].Property = "_extrainfo2";
            col[10].IsPrimary = false;
            col[10].IsIdentity = false;
            col[10].MaxNumKey = 0;
            col[11] = new ColumnDefinition("seqnum", DataType.LONG);
            col[11].Property = "_seqnum";
            col[11].IsPrimary = false;
            col[11].IsIdentity = false;
            col[11].MaxNumKey = 0;
            col[12] = new ColumnDefinition("label3", DataType.CHAR, ((long)(30)));
            col[12].Property = "_label3";
            col[12].IsPrimary = false;
            col[12].IsIdentity = false;
            col[12].MaxNumKey = 0;
            col[13] = new ColumnDefinition("dispcontext", DataType.LONG);
            col[13].Property = "_dispcontext";
            col[13].IsPrimary = false;
            col[13].IsIdentity = false;
            col[13].MaxNumKey = 0;
            // The only column with a nonzero MaxNumKey; it is also the column SetMaxnumKey fills
            // when it is 0.
            col[14] = new ColumnDefinition("sqlookupnum", DataType.LONG);
            col[14].Property = "_sqlookupnum";
            col[14].IsPrimary = true;
            col[14].IsIdentity = false;
            col[14].MaxNumKey = 1368;
            // Two indexes, both in the INDEX space: sqlookupconfig2 covers queuenum then seqnum,
            // and sqlookupconfig3 covers sqlookupnum alone.
            IndexDefinition[] index = new IndexDefinition[2];
            // queuenum leads the composite index, so lookups on queuenum alone can use it, while
            // lookups on seqnum alone generally cannot.
            index[0] = new IndexDefinition("sqlookupconfig2", new ColumnDefinition[] {
                        col[0],
                        col[11]}, DbSpace.INDEX);
            index[1] = new IndexDefinition("sqlookupconfig3", new ColumnDefinition[] {
                        col[14]}, DbSpace.INDEX);
            // The table is placed in the DATA space and its indexes in the INDEX space, under the
            // owner name "dranerel".
            return new TableDefinition("sqlookupconfig", col, index, DbSpace.DATA, typeof(sqlookupconfig), "dranerel");
        }
    }
}
