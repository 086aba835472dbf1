/*
 * Maps one row of the migrationeventlog table onto a serializable data object with twelve typed
 * fields. The table definition is built once by initTableDef and returned by GetTableDefinition.
 * The typed column objects in Columns are bound to that same definition, and InitializeColumns
 * pairs each backing field with one of them so the base class can move values between object and
 * row. Every property setter sends its change through setFieldIfDifferent along with the column
 * name. SetMaxnumKey fills the primary key from a legacy counter, but only while lognum is still
 * zero.
 */
using System;

namespace FenteLor {
    [Serializable]
    public sealed class migrationeventlog
    : Meldanix.Data.DataObject {
        /// <summary>
        /// Returns the one static definition, so every instance reports the same columns, primary
        /// key and indexes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Primary key. A value of zero means no key has been assigned yet, which is the state
        /// SetMaxnumKey checks for.
        /// </summary>
        private long _lognum;
        public long lognum {
            get { return _lognum; }
            // Each setter passes its backing field by reference, together with a name string that
            // must match the ColumnNames constant for that column. A misspelled string here would
            // still compile.
            set { setFieldIfDifferent(ref _lognum, value, "lognum");; }
        }

        private long _usernum;
        public long usernum {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum");; }
        }

        private long _registernum;
        public long registernum {
            get { return _registernum; }
            set { setFieldIfDifferent(ref _registernum, value, "registernum");; }
        }

        /// <summary>
        /// Starts at the shared default date from Common.Default rather than the DateTime zero
        /// value, so a row that never set logdate carries that shared default.
        /// </summary>
        private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime logdate {
            get { return _logdate; }
            set { setFieldIfDifferent(ref _logdate, value, "logdate");; }
        }

        private long _actionnum;
        public long actionnum {
            get { return _actionnum; }
            set { setFieldIfDifferent(ref _actionnum, value, "actionnum");; }
        }

        private long _subactionnum;
        public long subactionnum {
            get { return _subactionnum; }
            set { setFieldIfDifferent(ref _subactionnum, value, "subactionnum");; }
        }

        /// <summary>
        /// initTableDef declares this column as Char with length 200. The setter does not check the
        /// length and stores whatever string it is given.
        /// </summary>
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        public string messagetext {
            get { return _messagetext; }
            set { setFieldIfDifferent(ref _messagetext, value, "messagetext");; }
        }

        private long _severityflag;
        public long severityflag {
            get { return _severityflag; }
            set { setFieldIfDifferent(ref _severityflag, value, "severityflag");; }
        }

        private long _tracelvl;
        public long tracelvl {
            get { return _tracelvl; }
            set { setFieldIfDifferent(ref _tracelvl, value, "tracelvl");; }
        }

        /// <summary>
        /// Backs the column that the second, non-unique index in initTableDef is built on.
        /// </summary>
        private long _extrainfo1;
        public long extrainfo1 {
            get { return _extrainfo1; }
            set { setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");; }
        }

        private long _extrainfo2;
        public long extrainfo2 {
            get { return _extrainfo2; }
            set { setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2");; }
        }

        private long _flags;
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags");; }
        }

        private static string _tableName;
        /// <summary>
        /// Caches the class name on first read. For this class it yields "migrationeventlog", the
        /// same text passed as the table name to TableDefinition in initTableDef, so renaming the
        /// class would change this value but not the definition.
        /// </summary>
        public static string TableName {
            get {
                if(_tableName == null) {
                    _tableName = typeof(migrationeventlog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds each private field by reference to its typed column, in the same order as
        /// Columns.All and the initTableDef array. A field added to the class also needs an entry
        /// here, in Columns, in ColumnNames and in initTableDef, or this map action will not carry
        /// it.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                    objectMapper.MapColumn(ref _lognum, Columns.LOGNUM);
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
        /// The zero check keeps any key that is already set, and the generator is not called in
        /// that case. For example, an object with lognum 57 is left unchanged, while a fresh object
        /// with lognum 0 gets a value from KeyGenerator.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (lognum == 0) {
                // The key comes from the LogNum legacy counter of the given data source, not from
                // an identity column. IsIdentity is false for lognum.
                // Goes through the property setter, so the new key is tracked as a change like any
                // other field.
                lognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LogNum);
            }
        }

        /// <summary>
        /// Reported to the base class as a fixed false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Built by the type initializer the first time the class is used. Columns reads this field
        /// while it creates its column objects, so initTableDef must not refer to Columns, or each
        /// type initializer would wait on the other.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed column handles that InitializeColumns uses. Touching this nested class first runs
        /// the outer type initializer through its read of _tableDef, so the definition always
        /// exists before any column is created.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn LOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lognum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("actionnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subactionnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("messagetext", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("severityflag", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TRACELVL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tracelvl", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extrainfo1", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extrainfo2", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Groups all twelve columns in the same order as the field declarations and the
            /// initTableDef array.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {LOGNUM, USERNUM, REGISTERNUM, LOGDATE, ACTIONNUM, SUBACTIONNUM, MESSAGETEXT, SEVERITYFLAG, TRACELVL, EXTRAINFO1, EXTRAINFO2, FLAGS});
        }

        /// <summary>
        /// Compile-time string constants for the same twelve names, usable where a constant
        /// expression is required. They must stay identical to the names used in Columns, in
        /// initTableDef and in the property setters.
        /// </summary>
        public static class ColumnNames {
            public const string LOGNUM = "lognum";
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

        /// <summary>
        /// Describes the table with twelve columns in array order. Only lognum is marked primary
        /// and has a nonzero MaxNumKey, and no column is an identity column, which is why
        /// SetMaxnumKey supplies the key itself. Each Property string names the private field the
        /// column maps to, so renaming a field means changing its string here too.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            var columns = new Meldanix.Data.ColumnDefinition[12];
            columns[0] = (new Meldanix.Data.ColumnDefinition("lognum", Meldanix.Data.DataType.Integer));
            columns[0].Property = "_lognum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 1295;
            columns[1] = (new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer));
            columns[1].Property = "_usernum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = (new Meldanix.Data.ColumnDefinition("registernum", Meldanix.Data.DataType.Integer));
            columns[2].Property = "_registernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // Date columns are declared with DataType.AbsTime and map to the DateTime field
            // _logdate.
            columns[3] = (new Meldanix.Data.ColumnDefinition("logdate", Meldanix.Data.DataType.AbsTime));
            columns[3].Property = "_logdate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = (new Meldanix.Data.ColumnDefinition("actionnum", Meldanix.Data.DataType.Integer));
            columns[4].Property = "_actionnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = (new Meldanix.Data.ColumnDefinition("subactionnum", Meldanix.Data.DataType.Integer));
            columns[5].Property = "_subactionnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = (new Meldanix.Data.ColumnDefinition("messagetext", Meldanix.Data.DataType.Char, 200));
            columns[6].Property = "_messagetext";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = (new Meldanix.Data.ColumnDefinition("severityflag", Meldanix.Data.DataType.Integer));
            columns[7].Property = "_severityflag";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = (new Meldanix.Data.ColumnDefinition("tracelvl", Meldanix.Data.DataType.Integer));
            columns[8].Property = "_tracelvl";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = (new Meldanix.Data.ColumnDefinition("extrainfo1", Meldanix.Data.DataType.Integer));
            columns[9].Property = "_extrainfo1";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = (new Meldanix.Data.ColumnDefinition("extrainfo2", Meldanix.Data.DataType.Integer));
            columns[10].Property = "_extrainfo2";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = (new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer));
            columns[11].Property = "_flags";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            // Indexes refer to columns by array position. The first index is unique on lognum
            // (columns[0]), and the second is non-unique on extrainfo1 (columns[9]). Reordering
            // the column array without updating these positions would move the indexes onto other
            // columns.
            var indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = (new Meldanix.Data.IndexDefinition("migrationeventlog1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Data));
            indexes[0].IsUnique = true;
            indexes[1] = (new Meldanix.Data.IndexDefinition("migrationeventlog2", new Meldanix.Data.ColumnDefinition[] { columns[9] }, Meldanix.Data.DbSpace.Data));
            // The table name, the column array, the index array and the data space are passed
            // together with the mapped type. The last string argument is identical in both tables
            // here.
            return new Meldanix.Data.TableDefinition("migrationeventlog", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(migrationeventlog), "dranerel");
        }
    }
}
