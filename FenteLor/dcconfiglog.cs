/*
 * Maps one row of the dcconfiglog table onto a serializable data object with twelve fields: a
 * primary key, several numeric references, a date, a message text and numeric action, severity,
 * trace and flag values. initTableDef builds one static table definition at type initialization,
 * and the Columns handles, GetTableDefinition and the final TableDefinition all use that one
 * instance. Property setters pass each write to the base class's setFieldIfDifferent, while
 * InitializeColumns binds the backing fields themselves to their columns for the mapper. A new row
 * gets its primary key from SetMaxnumKey, which asks the legacy key generator only while the key
 * is still zero.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable]
    public sealed class dcconfiglog : DataObject {

        /// <summary>
        /// Typed column handles, each created against _tableDef. The first use of this nested class
        /// reads _tableDef, so the outer type's static initializer, and with it initTableDef, has
        /// already run by then.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// nameof yields the property name, here "dcconfiglognum", which is the same text as
            /// the ColumnDefinition name, so renaming a property changes the name each handle is
            /// created with.
            /// </summary>
            public static readonly IntegerColumn DCCONFIGLOGNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.dcconfiglognum), _tableDef);
            public static readonly IntegerColumn DCCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.dccategorynum), _tableDef);
            public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.dctemplatenum), _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.usernum), _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.registernum), _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(nameof(FenteLor.dcconfiglog.logdate), _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.actionnum), _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.subactionnum), _tableDef);
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>(nameof(FenteLor.dcconfiglog.messagetext), _tableDef);
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.severityflag), _tableDef);
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.tracelvl), _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglog.flags), _tableDef);
            /// <summary>
            /// Bundles the twelve handles in the same order as the ColumnDefinition array and the
            /// map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(DCCONFIGLOGNUM, DCCATEGORYNUM, DCTEMPLATENUM, USERNUM, REGISTERNUM, LOGDATE, ACTIONNUM, SUBACTIONNUM, MESSAGETEXT, SEVERITYFLAG, TRACELVL, FLAGS);
        }

        /// <summary>
        /// Plain string constants for the same columns; they must stay equal to the names given in
        /// initTableDef and to the property names used through nameof above.
        /// </summary>
        public static class ColumnNames {
            public const string DCCONFIGLOGNUM = @"dcconfiglognum";
            public const string DCCATEGORYNUM = @"dccategorynum";
            public const string DCTEMPLATENUM = @"dctemplatenum";
            public const string USERNUM = @"usernum";
            public const string REGISTERNUM = @"registernum";
            public const string LOGDATE = @"logdate";
            public const string ACTIONNUM = @"actionnum";
            public const string SUBACTIONNUM = @"subactionnum";
            public const string MESSAGETEXT = @"messagetext";
            public const string SEVERITYFLAG = @"severityflag";
            public const string TRACELVL = @"tracelvl";
            public const string FLAGS = @"flags";
        }


        /// <summary>
        /// Integer columns are held as long, and every numeric field starts at 0; for the key, 0 is
        /// what SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _dcconfiglognum;
        private long _dccategorynum;
        private long _dctemplatenum;
        private long _usernum;
        private long _registernum;
        /// <summary>
        /// Starts at the shared default from Common.Default instead of the DateTime type default,
        /// and messagetext below does the same with the shared default string.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _actionnum;
        private long _subactionnum;
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _severityflag;
        private long _tracelvl;
        private long _flags;
        private static string _tableName;

        /// <summary>
        /// Returns the one static definition, so every instance reports the same table and columns.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Every property follows this pattern: reads return the backing field, and writes hand
        /// that field by reference, with the property's own name, to setFieldIfDifferent.
        /// </summary>
        public long dcconfiglognum {
            get {
                return _dcconfiglognum;
            }
            set {
                setFieldIfDifferent(ref _dcconfiglognum, value, nameof(dcconfiglognum));
            }
        }

        public long dccategorynum {
            get {
                return _dccategorynum;
            }
            set {
                setFieldIfDifferent(ref _dccategorynum, value, nameof(dccategorynum));
            }
        }

        public long dctemplatenum {
            get {
                return _dctemplatenum;
            }
            set {
                setFieldIfDifferent(ref _dctemplatenum, value, nameof(dctemplatenum));
            }
        }

        public long usernum {
            get {
                return _usernum;
            }
            set {
                setFieldIfDifferent(ref _usernum, value, nameof(usernum));
            }
        }

        public long registernum {
            get {
                return _registernum;
            }
            set {
                setFieldIfDifferent(ref _registernum, value, nameof(registernum));
            }
        }

        public DateTime logdate {
            get {
                return _logdate;
            }
            set {
                setFieldIfDifferent(ref _logdate, value, nameof(logdate));
            }
        }

        public long actionnum {
            get {
                return _actionnum;
            }
            set {
                setFieldIfDifferent(ref _actionnum, value, nameof(actionnum));
            }
        }

        public long subactionnum {
            get {
                return _subactionnum;
            }
            set {
                setFieldIfDifferent(ref _subactionnum, value, nameof(subactionnum));
            }
        }

        /// <summary>
        /// The column is declared as Char with length 200 in initTableDef, and this setter itself
        /// does no length check.
        /// </summary>
        public string messagetext {
            get {
                return _messagetext;
            }
            set {
                setFieldIfDifferent(ref _messagetext, value, nameof(messagetext));
            }
        }

        public long severityflag {
            get {
                return _severityflag;
            }
            set {
                setFieldIfDifferent(ref _severityflag, value, nameof(severityflag));
            }
        }

        public long tracelvl {
            get {
                return _tracelvl;
            }
            set {
                setFieldIfDifferent(ref _tracelvl, value, nameof(tracelvl));
            }
        }

        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// Hides the base member with new and fills the cache on first read from the type name,
        /// giving "dcconfiglog", which matches the name passed to TableDefinition; two threads
        /// racing here would both store that same string.
        /// </summary>
        public static new string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(dcconfiglog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action rather than mapping now; the lambda captures this instance and
        /// passes the backing fields, not the properties, so values move between fields and columns
        /// without going through the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _dcconfiglognum, dcconfiglog.Columns.DCCONFIGLOGNUM);
                objectMapper.MapColumn(ref _dccategorynum, dcconfiglog.Columns.DCCATEGORYNUM);
                objectMapper.MapColumn(ref _dctemplatenum, dcconfiglog.Columns.DCTEMPLATENUM);
                objectMapper.MapColumn(ref _usernum, dcconfiglog.Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, dcconfiglog.Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, dcconfiglog.Columns.LOGDATE);
                objectMapper.MapColumn(ref _actionnum, dcconfiglog.Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, dcconfiglog.Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _messagetext, dcconfiglog.Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _severityflag, dcconfiglog.Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, dcconfiglog.Columns.TRACELVL);
                objectMapper.MapColumn(ref _flags, dcconfiglog.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Only an unassigned key is filled: a new object with key 0 gets a value from
        /// GenerateLegacyKey for that data source, while an object already holding, say, 42 keeps
        /// it, and a second call after assignment requests no further key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.dcconfiglognum == 0)) {
                dcconfiglognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocCompConfigLogNum);
            }
        }

        /// <summary>
        /// Returning false keeps this type on the standard key path, which SetMaxnumKey above
        /// serves.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        #region Table Initialization
        /// <summary>
        /// Built once when the type initializes and shared by every instance, by GetTableDefinition
        /// and by the Columns handles.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column order in this array matters, because the index definitions below pick their
        /// columns by array position rather than by name.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[] {
                    new ColumnDefinition("dcconfiglognum", DataType.Integer) {
                        // This is the single primary key column and is not an identity column, so
                        // its value comes from SetMaxnumKey; it is also the only column here whose
                        // MaxNumKey is nonzero.
                        Property = "_dcconfiglognum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 1351},
                    new ColumnDefinition("dccategorynum", DataType.Integer) {
                        Property = "_dccategorynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("dctemplatenum", DataType.Integer) {
                        Property = "_dctemplatenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("usernum", DataType.Integer) {
                        Property = "_usernum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("registernum", DataType.Integer) {
                        Property = "_registernum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("logdate", DataType.DateTime) {
                        Property = "_logdate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("actionnum", DataType.Integer) {
                        Property = "_actionnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("subactionnum", DataType.Integer) {
                        Property = "_subactionnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("messagetext", DataType.Char, 200) {
                        Property = "_messagetext",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("severityflag", DataType.Integer) {
                        Property = "_severityflag",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("tracelvl", DataType.Integer) {
                        Property = "_tracelvl",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("flags", DataType.Integer) {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0}
                    };
            // cols[0] is dcconfiglognum, cols[1] and cols[2] are dccategorynum and dctemplatenum,
            // and cols[5] is logdate; inserting or reordering a column above would silently move
            // these indexes onto other columns.
            IndexDefinition[] ndx = new IndexDefinition[] {
                    new IndexDefinition("dcconfiglog1", new ColumnDefinition[] {cols[0]}, DbSpace.Index) {
                            // Only the key index is unique; the category and template index and
                            // the date index allow duplicate values.
                            IsUnique = true}
                        ,
                    new IndexDefinition("dcconfiglog2", new ColumnDefinition[] {cols[1], cols[2]}, DbSpace.Index),
                    new IndexDefinition("dcconfiglog3", new ColumnDefinition[] {cols[5]}, DbSpace.Index)
                    };
            // Ties the table name, columns, indexes and index space to this CLR type; the final
            // string argument is passed through as given.
            return new TableDefinition("dcconfiglog", cols, ndx, DbSpace.Index, typeof(dcconfiglog), "dranerel");
        }
        #endregion
    }
}
