/*
 * Maps one row of the countyrecorderlog table onto a serializable DataObject. Ten private fields
 * hold the column values, public properties read them and pass writes to setFieldIfDifferent, and
 * InitializeColumns binds each field by reference to its typed column handle for the data layer.
 * initTableDef builds the schema once into the static _tableDef, which GetTableDefinition returns
 * and the nested Columns class needs when it creates its handles. SetMaxnumKey fills
 * recorderlognum from KeyGenerator only while it is still zero, so it has to run before anything
 * relies on the key being set.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;
namespace FenteLor {
    [Serializable]
    public sealed class countyrecorderlog : DataObject {
        /// <summary>
        /// Returns the single static definition shared by every instance rather than building one
        /// per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; it starts at 0, and that zero is the value SetMaxnumKey checks to decide
        /// whether a key still has to be generated.
        /// </summary>
        private long _recorderlognum;
        private long _usernum;
        private long _registernum;
        /// <summary>
        /// The date and message fields start from the shared values in Default instead of the
        /// language's own defaults, while every long field below starts at 0.
        /// </summary>
        private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
        private string _messagetext = Default.ONBASE_DEFAULT_STRING;
        private long _actionnum;
        private long _subactionnum;
        private long _extrainfo1;
        private long _severityflag;
        private long _tracelvl;
        /// <summary>
        /// Every property in this class follows one pattern: the getter returns the backing field,
        /// and the setter passes the field by reference, the new value and the column's name to
        /// setFieldIfDifferent. That name is the same text used in ColumnNames and initTableDef, so
        /// renaming a column means changing all of them together.
        /// </summary>
        public long recorderlognum {
            get { 
                return _recorderlognum; 
            } 
            set { 
                setFieldIfDifferent(ref _recorderlognum, value, "recorderlognum"); 
            }
        }
        public long usernum {
            get { 
                return _usernum; 
            } 
            set { 
                setFieldIfDifferent(ref _usernum, value, "usernum"); 
            }
        }
        public long registernum {
            get { 
                return _registernum; 
            } 
            set { 
                setFieldIfDifferent(ref _registernum, value, "registernum"); 
            }
        }
        public DateTime logdate {
            get { 
                return _logdate; 
            } 
            set { 
                setFieldIfDifferent(ref _logdate, value, "logdate"); 
            }
        }
        public string messagetext {
            get { 
                return _messagetext; 
            } 
            set { 
                setFieldIfDifferent(ref _messagetext, value, "messagetext"); 
            }
        }
        public long actionnum {
            get { 
                return _actionnum; 
            } 
            set { 
                setFieldIfDifferent(ref _actionnum, value, "actionnum"); 
            }
        }
        public long subactionnum {
            get { 
                return _subactionnum; 
            } 
            set { 
                setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); 
            }
        }
        public long extrainfo1 {
            get { 
                return _extrainfo1; 
            } 
            set { 
                setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1"); 
            }
        }
        public long severityflag {
            get { 
                return _severityflag; 
            } 
            set { 
                setFieldIfDifferent(ref _severityflag, value, "severityflag"); 
            }
        }
        public long tracelvl {
            get { 
                return _tracelvl; 
            } 
            set { 
                setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); 
            }
        }
        /// <summary>
        /// Typed handles for each column, created against _tableDef. Reading any of them first
        /// makes the runtime finish initializing countyrecorderlog's static fields, so _tableDef is
        /// already built when DatabaseColumn.Create receives it.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RECORDERLOGNUM = DatabaseColumn.Create<IntegerColumn>("recorderlognum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
            /// <summary>
            /// All groups the ten handles in the same order as the mapping in InitializeColumns and
            /// the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RECORDERLOGNUM, USERNUM, REGISTERNUM, LOGDATE, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, EXTRAINFO1, SEVERITYFLAG, TRACELVL);
        }
        /// <summary>
        /// The same column names as string constants, usable where C# requires a compile-time
        /// constant, such as attribute arguments or switch case labels.
        /// </summary>
        public static class ColumnNames {
            public const string RECORDERLOGNUM = "recorderlognum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string MESSAGETEXT = "messagetext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
        }
        /// <summary>
        /// Filled on first read; typeof(countyrecorderlog).Name yields "countyrecorderlog", the
        /// same text passed as the table name in initTableDef. Concurrent first reads would each
        /// compute and store that same string.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(countyrecorderlog).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Static, so it is built once when the type initializes and is shared by all instances;
        /// Columns reads it, so it must be assigned before any column handle is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The map action pairs each private field, passed by reference, with its column handle, so
        /// the mapper reads and writes the fields directly rather than through the property
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _recorderlognum, Columns.RECORDERLOGNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
            });
        }
        /// <summary>
        /// Example: a new record whose recorderlognum is 0 gets a key from GenerateLegacyKey for
        /// dataSourceName and LegacyKeys.RecorderLogNum; a record already holding 5 keeps 5, and
        /// once a nonzero key is set, later calls leave it unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.recorderlognum == 0) {
                this.recorderlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RecorderLogNum);
            }
        }
        /// <summary>
        /// Returns false, so this type does not opt into non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        /// <summary>
        /// Builds the schema column by column: each ColumnDefinition gets a name and data type,
        /// Property holds the backing field's name, and none is marked as an identity column. Only
        /// the primary key has IsPrimary true and a nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition _recorderlognum_column = new ColumnDefinition("recorderlognum", DataType.Integer);
            // Property names the backing field as a string, so renaming _recorderlognum without
            // changing this text leaves them out of step; the same holds for every column below.
            _recorderlognum_column.Property = "_recorderlognum";
            _recorderlognum_column.IsPrimary = true;
            _recorderlognum_column.IsIdentity = false;
            _recorderlognum_column.MaxNumKey = 465;
            ColumnDefinition _usernum_column = new ColumnDefinition("usernum", DataType.Integer);
            _usernum_column.Property = "_usernum";
            _usernum_column.IsPrimary = false;
            _usernum_column.IsIdentity = false;
            _usernum_column.MaxNumKey = 0;
            ColumnDefinition _registernum_column = new ColumnDefinition("registernum", DataType.Integer);
            _registernum_column.Property = "_registernum";
            _registernum_column.IsPrimary = false;
            _registernum_column.IsIdentity = false;
            _registernum_column.MaxNumKey = 0;
            ColumnDefinition _logdate_column = new ColumnDefinition("logdate", DataType.DateTime);
            _logdate_column.Property = "_logdate";
            _logdate_column.IsPrimary = false;
            _logdate_column.IsIdentity = false;
            _logdate_column.MaxNumKey = 0;
            // The only column given a length: messagetext is a Char column of 200.
            ColumnDefinition _messagetext_column = new ColumnDefinition("messagetext", DataType.Char, 200);
            _messagetext_column.Property = "_messagetext";
            _messagetext_column.IsPrimary = false;
            _messagetext_column.IsIdentity = false;
            _messagetext_column.MaxNumKey = 0;
            ColumnDefinition _actionnum_column = new ColumnDefinition("actionnum", DataType.Integer);
            _actionnum_column.Property = "_actionnum";
            _actionnum_column.IsPrimary = false;
            _actionnum_column.IsIdentity = false;
            _actionnum_column.MaxNumKey = 0;
            ColumnDefinition _subactionnum_column = new ColumnDefinition("subactionnum", DataType.Integer);
            _subactionnum_column.Property = "_subactionnum";
            _subactionnum_column.IsPrimary = false;
            _subactionnum_column.IsIdentity = false;
            _subactionnum_column.MaxNumKey = 0;
            ColumnDefinition _extrainfo1_column = new ColumnDefinition("extrainfo1", DataType.Integer);
            _extrainfo1_column.Property = "_extrainfo1";
            _extrainfo1_column.IsPrimary = false;
            _extrainfo1_column.IsIdentity = false;
            _extrainfo1_column.MaxNumKey = 0;
            ColumnDefinition _severityflag_column = new ColumnDefinition("severityflag", DataType.Integer);
            _severityflag_column.Property = "_severityflag";
            _severityflag_column.IsPrimary = false;
            _severityflag_column.IsIdentity = false;
            _severityflag_column.MaxNumKey = 0;
            ColumnDefinition _tracelvl_column = new ColumnDefinition("tracelvl", DataType.Integer);
            _tracelvl_column.Property = "_tracelvl";
            _tracelvl_column.IsPrimary = false;
            _tracelvl_column.IsIdentity = false;
            _tracelvl_column.MaxNumKey = 0;
            // The array keeps the same order as the fields, the mapping and Columns.All.
            ColumnDefinition[] columns = new ColumnDefinition[] { _recorderlognum_column, _usernum_column, _registernum_column, _logdate_column, _messagetext_column, _actionnum_column, _subactionnum_column, _extrainfo1_column, _severityflag_column, _tracelvl_column };
            // One unique index on the primary key alone, placed in DbSpace.LongTerm like the table
            // itself.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("countyrecorderlog1", new ColumnDefinition[] { _recorderlognum_column }, DbSpace.LongTerm) { IsUnique = true } };
            // The table name literal matches TableName's value; the call also takes the columns,
            // the index, the storage space, the mapped type and a further string argument.
            return new TableDefinition("countyrecorderlog", columns, indexes, DbSpace.LongTerm, typeof(countyrecorderlog), "dranerel");
        }
    }
}
