/*
 * Maps rows of the systemlog table. Each row ties a usernum and registernum to a logdate, a
 * severityflag, a messagetext of up to 200 bytes, an actionnum and subactionnum, and extrainfo1
 * and tracelvl numbers. initTableDef builds the ten-column schema and three indexes once, and
 * Columns derives typed handles from it. InitializeColumns registers the by-ref mapping of all ten
 * backing fields. systemlognum is the primary key; SetMaxnumKey fills it from the legacy key
 * generator whenever it is 0, so an instance whose key is already set keeps it.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class systemlog:
        Meldanix.Data.DataObject 
    {
        #region static metadata
        /// <summary>
        /// Shared by every instance. initTableDef must not read Columns, since Columns reads this
        /// field and would see null while it is still being assigned.
        /// </summary>
        [NonSerialized] // metadata to make it much easier to interact with this table
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Handle types follow the DataType given in initTableDef: DateTimeColumn for logdate,
        /// CharColumn for messagetext, and IntegerColumn for the eight numeric columns.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn SYSTEMLOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("systemlognum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("severityflag", _tableDef);
            public static readonly Meldanix.Data.CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("messagetext", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("actionnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subactionnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extrainfo1", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TRACELVL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tracelvl", _tableDef);

            /// <summary>
            /// All holds the ten handles in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(SYSTEMLOGNUM, USERNUM, REGISTERNUM, LOGDATE, SEVERITYFLAG, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, EXTRAINFO1, TRACELVL);
        }

        /// <summary>
        /// Constants are copied into callers when they compile, so each must stay equal to its name
        /// in initTableDef, and renaming one means rebuilding those callers.
        /// </summary>
        public static class ColumnNames
        {
            public const string SYSTEMLOGNUM = "systemlognum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string SEVERITYFLAG = "severityflag";
            public const string MESSAGETEXT = "messagetext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string TRACELVL = "tracelvl";
        }
        #endregion static metadata

        #region instance metadata
        /// <summary>
        /// Returns the one definition built for the type, not a per-instance copy.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion instance metadata

        #region constructor
        public systemlog():base()
        {
        }
        #endregion constructor

        #region columns
        /// <summary>
        /// 0 here means no key yet; SetMaxnumKey tests for exactly that value.
        /// </summary>
        private long _systemlognum;
        private long _usernum;
        private long _registernum;
        private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
        private long _severityflag;
        private string _messagetext = Default.ONBASE_DEFAULT_STRING;
        private long _actionnum;
        private long _subactionnum;
        private long _extrainfo1;
        private long _tracelvl;

        public long systemlognum
        {
            get
            {
                return _systemlognum;
            }
            set
            {
                // The column name travels as plain text and must match ColumnNames.SYSTEMLOGNUM;
                // the compiler does not check it.
                setFieldIfDifferent(ref _systemlognum, value, "systemlognum");
            }
        }
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }
        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent(ref _registernum, value, "registernum");
            }
        }
        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent(ref _logdate, value, "logdate");
            }
        }
        public long severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                setFieldIfDifferent(ref _severityflag, value, "severityflag");
            }
        }
        public string messagetext
        {
            get
            {
                return _messagetext;
            }
            set
            {
                setFieldIfDifferent(ref _messagetext, value, "messagetext");
            }
        }
        public long actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent(ref _actionnum, value, "actionnum");
            }
        }
        public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
            }
        }
        public long extrainfo1
        {
            get
            {
                return _extrainfo1;
            }
            set
            {
                setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");
            }
        }
        public long tracelvl
        {
            get
            {
                return _tracelvl;
            }
            set
            {
                setFieldIfDifferent(ref _tracelvl, value, "tracelvl");
            }
        }
        #endregion columns

        #region static members
        private static string _tableName;
        public static string TableName
        {
            get {
                // Filled from the type name on first read and reused after. Two threads reading it
                // first may both compute it, but they store the same string.
                if (_tableName == null) {
                     _tableName = typeof(systemlog).Name; // assumes object name remains 
                }
                return _tableName;
            }
        }
        #endregion static members
        #region instance methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The builder keeps this lambda for later. It captures this instance and hands each of
            // the ten fields over by ref, so mapped values go straight into the fields without
            // passing through the setters.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=> {
            objectMapper.MapColumn(ref this._systemlognum, Columns.SYSTEMLOGNUM);
            objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
            objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
            objectMapper.MapColumn(ref this._severityflag, Columns.SEVERITYFLAG);
            objectMapper.MapColumn(ref this._messagetext, Columns.MESSAGETEXT);
            objectMapper.MapColumn(ref this._actionnum, Columns.ACTIONNUM);
            objectMapper.MapColumn(ref this._subactionnum, Columns.SUBACTIONNUM);
            objectMapper.MapColumn(ref this._extrainfo1, Columns.EXTRAINFO1);
            objectMapper.MapColumn(ref this._tracelvl, Columns.TRACELVL);
           });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only 0 is replaced. For example, 0 becomes a new LegacyKeys.SystemLogNum key for
            // dataSourceName, while 250 stays 250. The code runs regardless of the IsIdentity flag
            // set on this column in initTableDef, and the new value goes through the property
            // setter.
            if (this.systemlognum == 0)
            {
                this.systemlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SystemLogNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get {
                return false;
            }
        }
        #endregion instance methods

        #region table definition
        internal static TableDefinition initTableDef()
        {
           // The index definitions below pick columns by position: columns[1] is usernum,
           // columns[3] logdate and columns[6] actionnum. Inserting a column before any of these
           // would silently point the indexes at different columns.
           ColumnDefinition[] columns = new ColumnDefinition[10];
            columns[0] = new ColumnDefinition(/*columnName:*/"systemlognum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[0].Property = "_systemlognum";
            // The key column is both primary and identity and has a nonzero MaxNumKey; every other
            // column has all three off.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = true;
            columns[0].MaxNumKey = 175;
            columns[1] = new ColumnDefinition(/*columnName:*/"usernum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[1].Property = "_usernum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(/*columnName:*/"registernum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[2].Property = "_registernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // logdate is the one DateTime column, and all three indexes include it.
            columns[3] = new ColumnDefinition(/*columnName:*/"logdate", /*dataType:*/(Meldanix.Data.DataType)DataType.DateTime);
            columns[3].Property = "_logdate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(/*columnName:*/"severityflag", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[4].Property = "_severityflag";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // messagetext allows 200 bytes, so multi-byte text may fit fewer characters.
            columns[5] = new ColumnDefinition(/*columnName:*/"messagetext", /*dataType:*/(Meldanix.Data.DataType)DataType.VarChar,/*sizeInBytes:*/200);
            columns[5].Property = "_messagetext";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition(/*columnName:*/"actionnum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[6].Property = "_actionnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition(/*columnName:*/"subactionnum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[7].Property = "_subactionnum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition(/*columnName:*/"extrainfo1", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[8].Property = "_extrainfo1";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition(/*columnName:*/"tracelvl", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[9].Property = "_tracelvl";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            // Every index includes logdate: systemlog1 alone, systemlog2 after usernum and
            // systemlog3 after actionnum. So systemlog2, for example, orders one user's entries by
            // date. None of them includes systemlognum, and IsUnique is not set on any here.
            IndexDefinition[] indexes = new IndexDefinition[3];
            indexes[0] = new IndexDefinition(/*name:*/"systemlog1", /*indexColumns*/new ColumnDefinition[]{columns[3]},/*dbspace:*/(DbSpace)DbSpace.IndexPrimary);
            indexes[1] = new IndexDefinition(/*name:*/"systemlog2", /*indexColumns*/new ColumnDefinition[]{columns[1],columns[3]},/*dbspace:*/(DbSpace)DbSpace.IndexPrimary);
            indexes[2] = new IndexDefinition(/*name:*/"systemlog3", /*indexColumns*/new ColumnDefinition[]{columns[6],columns[3]},/*dbspace:*/(DbSpace)DbSpace.IndexPrimary);
            // The table and all three indexes are placed in DbSpace.IndexPrimary.
            return new TableDefinition(/*tableName*/"systemlog",/*columns*/ columns, /*indexes*/ indexes,/*dbspace*/(DbSpace)DbSpace.IndexPrimary, /*dataObjectType*/typeof(systemlog),/*owner*/"dranerel");
        }
        #endregion table definition
    }
}
