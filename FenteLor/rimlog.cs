/*
 * Maps one row of the rimlog table to an object: private fields hold the column values, and public
 * properties read them and send every write through setFieldIfDifferent. A single static
 * TableDefinition is built by initTableDef and shared by GetTableDefinition and the nested Columns
 * class. InitializeColumns ties each backing field to its column object, so a load writes fields
 * directly. Before saving, SetMaxnumKey fills the primary key only while it is still zero. Column
 * names appear as string literals in the setters, Columns, ColumnNames, the map action and
 * initTableDef, and all five must stay identical.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable()]
    public sealed class rimlog : DataObject {
        /// <summary>
        /// Primary key value. Zero means no key has been assigned yet, which is the only case in
        /// which SetMaxnumKey replaces it.
        /// </summary>
        private long _rimlognum;
        private long _actionnum;
        private long _subactionnum;
        private long _foldernum;
        private long _usernum;
        /// <summary>
        /// Both date fields start from the Common.Default value instead of the language default for
        /// DateTime, so a new, unloaded object carries that value until a load or a setter replaces
        /// it.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _effectivedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private long _severityflag;
        private long _tracelvl;
        private long _extrainfo1;
        private long _extrainfo2;
        /// <summary>
        /// Starts from the Common.Default string rather than null; the column is declared in
        /// initTableDef as Char with length 200.
        /// </summary>
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the same shared definition for every instance, so changing it would affect all
        /// rimlog objects at once.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Every setter in this class follows one pattern: it passes the backing field by
        /// reference, the new value and the column name as text to setFieldIfDifferent. The text
        /// must match the column name in initTableDef. No setter checks ranges, so any long is
        /// accepted.
        /// </summary>
        public long rimlognum {
            get {
                return this._rimlognum;
            }
            set {
                setFieldIfDifferent(ref _rimlognum, value, "rimlognum");
            }
        }

        public long actionnum {
            get {
                return this._actionnum;
            }
            set {
                setFieldIfDifferent(ref _actionnum, value, "actionnum");
            }
        }

        public long subactionnum {
            get {
                return this._subactionnum;
            }
            set {
                setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
            }
        }

        /// <summary>
        /// Indexed by rimlog2 in initTableDef.
        /// </summary>
        public long foldernum {
            get {
                return this._foldernum;
            }
            set {
                setFieldIfDifferent(ref _foldernum, value, "foldernum");
            }
        }

        public long usernum {
            get {
                return this._usernum;
            }
            set {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// Indexed by rimlog1 in initTableDef.
        /// </summary>
        public DateTime logdate {
            get {
                return this._logdate;
            }
            set {
                setFieldIfDifferent(ref _logdate, value, "logdate");
            }
        }

        /// <summary>
        /// Stored and set independently of logdate; the code does not enforce any ordering between
        /// the two dates.
        /// </summary>
        public DateTime effectivedate {
            get {
                return this._effectivedate;
            }
            set {
                setFieldIfDifferent(ref _effectivedate, value, "effectivedate");
            }
        }

        public long flags {
            get {
                return this._flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public long severityflag {
            get {
                return this._severityflag;
            }
            set {
                setFieldIfDifferent(ref _severityflag, value, "severityflag");
            }
        }

        public long tracelvl {
            get {
                return this._tracelvl;
            }
            set {
                setFieldIfDifferent(ref _tracelvl, value, "tracelvl");
            }
        }

        public long extrainfo1 {
            get {
                return this._extrainfo1;
            }
            set {
                setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");
            }
        }

        public long extrainfo2 {
            get {
                return this._extrainfo2;
            }
            set {
                setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2");
            }
        }

        /// <summary>
        /// The setter does not trim the value or compare it with the 200-character length declared
        /// for the column.
        /// </summary>
        public string messagetext {
            get {
                return this._messagetext;
            }
            set {
                setFieldIfDifferent(ref _messagetext, value, "messagetext");
            }
        }


        /// <summary>
        /// Filled lazily on the first read of TableName and kept afterwards.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns nameof(rimlog), which is "rimlog". This matches the literal table name in
        /// initTableDef, but renaming the class would change only this value and not that literal.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = nameof(rimlog);
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Reading any field here first triggers rimlog's static initialization, so _tableDef is
        /// already built when these column objects bind to it. Each name must exist in
        /// initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RIMLOGNUM = DatabaseColumn.Create<IntegerColumn>("rimlognum", _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly DateTimeColumn EFFECTIVEDATE = DatabaseColumn.Create<DateTimeColumn>("effectivedate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);

            /// <summary> All columns </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
RIMLOGNUM,ACTIONNUM,SUBACTIONNUM,FOLDERNUM,USERNUM,LOGDATE,EFFECTIVEDATE,FLAGS,SEVERITYFLAG,TRACELVL,EXTRAINFO1,EXTRAINFO2,MESSAGETEXT
            });
        }

        /// <summary> Friendly names for the table's columns </summary>
        /// <remarks>  For scripts and to avoid strings that won't refactor.
        /// Can also be used by LoadByWhere to reduce prone-to-break string literals in code. </remarks>
        public static class ColumnNames {
            /// <summary>
            /// Same text as the names used in Columns and initTableDef. Changing one without the
            /// others breaks lookups that go by name.
            /// </summary>
            public const string RIMLOGNUM = "rimlognum";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string FOLDERNUM = "foldernum";
            public const string USERNUM = "usernum";
            public const string LOGDATE = "logdate";
            public const string EFFECTIVEDATE = "effectivedate";
            public const string FLAGS = "flags";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string MESSAGETEXT = "messagetext";
        }

        /// <summary>
        /// The map action passes backing fields by reference, so values copied between the object
        /// and a row skip the property setters and setFieldIfDifferent. Each field is paired with
        /// the column of the same name, in declaration order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _rimlognum, Columns.RIMLOGNUM);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _effectivedate, Columns.EFFECTIVEDATE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
            });
        }

        /// <summary>
        /// Assigns a key only when none is set. For example, rimlognum 0 receives a value from
        /// KeyGenerator for LegacyKeys.RIMLogNum, while rimlognum 42 is left as it is. The
        /// assignment goes through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.rimlognum == 0) {
                this.rimlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RIMLogNum);
            }
        }

        /// <summary>
        /// Returns false, so this type uses standard key generation together with SetMaxnumKey.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Builds the column list and index list once for the static _tableDef. Each Property
        /// string names the private field that holds the column, and every column has IsIdentity
        /// false, so the key comes from SetMaxnumKey and not from the column definition.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition colDef0_RIMLOGNUM = new ColumnDefinition("rimlognum", DataType.Integer);
            colDef0_RIMLOGNUM.Property = "_rimlognum";
            // rimlognum is the only column marked primary.
            colDef0_RIMLOGNUM.IsPrimary = true;
            colDef0_RIMLOGNUM.IsIdentity = false;
            // Only the primary column has a nonzero MaxNumKey; every other column sets it to 0.
            colDef0_RIMLOGNUM.MaxNumKey = 357;
            ColumnDefinition colDef1_ACTIONNUM = new ColumnDefinition("actionnum", DataType.Integer);
            colDef1_ACTIONNUM.Property = "_actionnum";
            colDef1_ACTIONNUM.IsPrimary = false;
            colDef1_ACTIONNUM.IsIdentity = false;
            colDef1_ACTIONNUM.MaxNumKey = 0;
            ColumnDefinition colDef2_SUBACTIONNUM = new ColumnDefinition("subactionnum", DataType.Integer);
            colDef2_SUBACTIONNUM.Property = "_subactionnum";
            colDef2_SUBACTIONNUM.IsPrimary = false;
            colDef2_SUBACTIONNUM.IsIdentity = false;
            colDef2_SUBACTIONNUM.MaxNumKey = 0;
            ColumnDefinition colDef3_FOLDERNUM = new ColumnDefinition("foldernum", DataType.Integer);
            colDef3_FOLDERNUM.Property = "_foldernum";
            colDef3_FOLDERNUM.IsPrimary = false;
            colDef3_FOLDERNUM.IsIdentity = false;
            colDef3_FOLDERNUM.MaxNumKey = 0;
            ColumnDefinition colDef4_USERNUM = new ColumnDefinition("usernum", DataType.Integer);
            colDef4_USERNUM.Property = "_usernum";
            colDef4_USERNUM.IsPrimary = false;
            colDef4_USERNUM.IsIdentity = false;
            colDef4_USERNUM.MaxNumKey = 0;
            ColumnDefinition colDef5_LOGDATE = new ColumnDefinition("logdate", DataType.DateTime);
            colDef5_LOGDATE.Property = "_logdate";
            colDef5_LOGDATE.IsPrimary = false;
            colDef5_LOGDATE.IsIdentity = false;
            colDef5_LOGDATE.MaxNumKey = 0;
            ColumnDefinition colDef6_EFFECTIVEDATE = new ColumnDefinition("effectivedate", DataType.DateTime);
            colDef6_EFFECTIVEDATE.Property = "_effectivedate";
            colDef6_EFFECTIVEDATE.IsPrimary = false;
            colDef6_EFFECTIVEDATE.IsIdentity = false;
            colDef6_EFFECTIVEDATE.MaxNumKey = 0;
            ColumnDefinition colDef7_FLAGS = new ColumnDefinition("flags", DataType.Integer);
            colDef7_FLAGS.Property = "_flags";
            colDef7_FLAGS.IsPrimary = false;
            colDef7_FLAGS.IsIdentity = false;
            colDef7_FLAGS.MaxNumKey = 0;
            ColumnDefinition colDef8_SEVERITYFLAG = new ColumnDefinition("severityflag", DataType.Integer);
            colDef8_SEVERITYFLAG.Property = "_severityflag";
            colDef8_SEVERITYFLAG.IsPrimary = false;
            colDef8_SEVERITYFLAG.IsIdentity = false;
            colDef8_SEVERITYFLAG.MaxNumKey = 0;
            ColumnDefinition colDef9_TRACELVL = new ColumnDefinition("tracelvl", DataType.Integer);
            colDef9_TRACELVL.Property = "_tracelvl";
            colDef9_TRACELVL.IsPrimary = false;
            colDef9_TRACELVL.IsIdentity = false;
            colDef9_TRACELVL.MaxNumKey = 0;
            ColumnDefinition colDef10_EXTRAINFO1 = new ColumnDefinition("extrainfo1", DataType.Integer);
            colDef10_EXTRAINFO1.Property = "_extrainfo1";
            colDef10_EXTRAINFO1.IsPrimary = false;
            colDef10_EXTRAINFO1.IsIdentity = false;
            colDef10_EXTRAINFO1.MaxNumKey = 0;
            ColumnDefinition colDef11_EXTRAINFO2 = new ColumnDefinition("extrainfo2", DataType.Integer);
            colDef11_EXTRAINFO2.Property = "_extrainfo2";
            colDef11_EXTRAINFO2.IsPrimary = false;
            colDef11_EXTRAINFO2.IsIdentity = false;
            colDef11_EXTRAINFO2.MaxNumKey = 0;
            // The only column with an explicit length, which is 200.
            ColumnDefinition colDef12_MESSAGETEXT = new ColumnDefinition("messagetext", DataType.Char, 200);
            colDef12_MESSAGETEXT.Property = "_messagetext";
            colDef12_MESSAGETEXT.IsPrimary = false;
            colDef12_MESSAGETEXT.IsIdentity = false;
            colDef12_MESSAGETEXT.MaxNumKey = 0;

            // The order here matches the field declarations and Columns.All.
            ColumnDefinition[] colDefList = new ColumnDefinition[] {colDef0_RIMLOGNUM,
colDef1_ACTIONNUM,
colDef2_SUBACTIONNUM,
colDef3_FOLDERNUM,
colDef4_USERNUM,
colDef5_LOGDATE,
colDef6_EFFECTIVEDATE,
colDef7_FLAGS,
colDef8_SEVERITYFLAG,
colDef9_TRACELVL,
colDef10_EXTRAINFO1,
colDef11_EXTRAINFO2,
colDef12_MESSAGETEXT};

            // Two single-column indexes, one on logdate and one on foldernum, both in
            // DbSpace.Data. Neither sets IsUnique, so more than one row may share a date or a
            // folder value.
            IndexDefinition[] indDefList = new IndexDefinition[] {
new IndexDefinition("rimlog1", new ColumnDefinition[] { colDef5_LOGDATE }, DbSpace.Data),
new IndexDefinition("rimlog2", new ColumnDefinition[] { colDef3_FOLDERNUM }, DbSpace.Data)
            };
            // The table name literal, the column and index lists, the storage space and the mapped
            // type are combined into the definition that every instance shares.
            return new TableDefinition("rimlog", colDefList, indDefList, DbSpace.Data, typeof(rimlog), "dranerel");
        }

        /// <summary>
        /// Creates an empty object with the field defaults and a rimlognum of zero, so a key is
        /// still required before saving.
        /// </summary>
        public rimlog() { }

    }
}
