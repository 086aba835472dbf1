/*
 * Maps one row of the spslog table onto a serializable DataObject with thirteen fields, including
 * a DateTime logdate and a 200-character message. A shared TableDefinition built by initTableDef
 * declares the columns, a composite index on spslognum and logdate, and the SemLog space. The base
 * class reads that definition through GetTableDefinition and binds every field through the
 * delegate set in InitializeColumns. SetMaxnumKey gives spslognum a new value when it is still 0.
 * The primary column is marked as an identity column and also carries a legacy key id, and the
 * other columns use Common.KeyInfo.NOT_MAXNUMKEY instead of 0.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable()]
    sealed public class spslog : DataObject
    {
        #region Columns
        /// <summary>
        /// Handles for the thirteen columns, each created against _tableDef. LOGDATE is a
        /// DateTimeColumn and MESSAGETEXT a CharColumn; the rest are IntegerColumns. All lists them
        /// in the same order as the column definitions.
        /// </summary>
        public static class Columns
        {	/// <summary>
            /// spslognum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSLOGNUM = DatabaseColumn.Create<IntegerColumn>("spslognum", _tableDef);
            /// <summary>
            /// usernum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// registernum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            /// <summary>
            /// logdate (date)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            /// <summary>
            /// actionnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            /// <summary>
            /// subactionnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
            /// <summary>
            /// messagetext (character)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
            /// <summary>
            /// severityflag (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
            /// <summary>
            /// tracelvl (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
            /// <summary>
            /// spsconfignum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("spsconfignum", _tableDef);
            /// <summary>
            /// spslistitemid (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSLISTITEMID = DatabaseColumn.Create<IntegerColumn>("spslistitemid", _tableDef);
            /// <summary>
            /// spsitemrev (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSITEMREV = DatabaseColumn.Create<IntegerColumn>("spsitemrev", _tableDef);
            /// <summary>
            /// itemnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// All
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly AllColumns All = DatabaseColumn.Create(SPSLOGNUM, USERNUM, REGISTERNUM, LOGDATE, ACTIONNUM, SUBACTIONNUM, MESSAGETEXT, SEVERITYFLAG, TRACELVL, SPSCONFIGNUM, SPSLISTITEMID, SPSITEMREV, ITEMNUM);
        }
        /// <summary>
        /// Constant column names used by initTableDef, so the definition can be built without
        /// touching the Columns handles, which themselves read _tableDef.
        /// </summary>
        public static class ColumnNames
        {	/// <summary>
            /// spslognum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSLOGNUM = "spslognum";
            /// <summary>
            /// usernum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string USERNUM = "usernum";
            /// <summary>
            /// registernum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string REGISTERNUM = "registernum";
            /// <summary>
            /// logdate (date)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string LOGDATE = "logdate";
            /// <summary>
            /// actionnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string ACTIONNUM = "actionnum";
            /// <summary>
            /// subactionnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SUBACTIONNUM = "subactionnum";
            /// <summary>
            /// messagetext (character)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string MESSAGETEXT = "messagetext";
            /// <summary>
            /// severityflag (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SEVERITYFLAG = "severityflag";
            /// <summary>
            /// tracelvl (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string TRACELVL = "tracelvl";
            /// <summary>
            /// spsconfignum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSCONFIGNUM = "spsconfignum";
            /// <summary>
            /// spslistitemid (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSLISTITEMID = "spslistitemid";
            /// <summary>
            /// spsitemrev (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSITEMREV = "spsitemrev";
            /// <summary>
            /// itemnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string ITEMNUM = "itemnum";
        }
        #endregion //Columns

        #region GetTableDefinition

        /// <summary>
        /// Every instance returns the same static definition, so all rows share one schema
        /// description.
        /// </summary>
        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Property Accessors

        /// <summary>
        /// Primary key, where 0 means unassigned. SetMaxnumKey fills it only in that case.
        /// </summary>
        public long spslognum
        {
          get { return _spslognum; }
          set { base.setFieldIfDifferent(ref _spslognum, value, "spslognum"); }
        }

        /// <summary>
        /// Like every setter here, passes the field by reference and its column name to
        /// setFieldIfDifferent, so changes go through the base class instead of a direct
        /// assignment.
        /// </summary>
        public long usernum
        {
          get { return _usernum; }
          set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long registernum
        {
          get { return _registernum; }
          set { base.setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }

        /// <summary>
        /// DateTime property that starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than the
        /// DateTime default. Its column is the second key of the spslog1 index.
        /// </summary>
        public DateTime logdate
        {
          get { return _logdate; }
          set { base.setFieldIfDifferent(ref _logdate, value, "logdate"); }
        }

        public long actionnum
        {
          get { return _actionnum; }
          set { base.setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
        }

        public long subactionnum
        {
          get { return _subactionnum; }
          set { base.setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
        }

        /// <summary>
        /// Declared with length 200 in initTableDef, and starts at the shared default string rather
        /// than null.
        /// </summary>
        public string messagetext
        {
          get { return _messagetext; }
          set { base.setFieldIfDifferent(ref _messagetext, value, "messagetext"); }
        }

        /// <summary>
        /// Plain integer column; initTableDef gives it no key id (NOT_MAXNUMKEY) and no index.
        /// </summary>
        public long severityflag
        {
          get { return _severityflag; }
          set { base.setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
        }

        public long tracelvl
        {
          get { return _tracelvl; }
          set { base.setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); }
        }

        /// <summary>
        /// spsconfignum, spslistitemid, spsitemrev and itemnum use the same column name strings as
        /// in spsdocument. Here they are plain integer columns with no key id and no index.
        /// </summary>
        public long spsconfignum
        {
          get { return _spsconfignum; }
          set { base.setFieldIfDifferent(ref _spsconfignum, value, "spsconfignum"); }
        }

        public long spslistitemid
        {
          get { return _spslistitemid; }
          set { base.setFieldIfDifferent(ref _spslistitemid, value, "spslistitemid"); }
        }

        public long spsitemrev
        {
          get { return _spsitemrev; }
          set { base.setFieldIfDifferent(ref _spsitemrev, value, "spsitemrev"); }
        }

        public long itemnum
        {
          get { return _itemnum; }
          set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        #endregion

        #region TableName

        private static string _tableName;
        /// <summary>
        /// Class name, computed on the first read and cached. It matches the "spslog" table name
        /// passed to TableDefinition in initTableDef.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Table Builder")]
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(spslog).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns
        protected sealed override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers one delegate that maps all thirteen fields by reference to their column
            // handles. A column added to the table must be paired here, in Columns, in ColumnNames
            // and in initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _spslognum, Columns.SPSLOGNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref _spsconfignum, Columns.SPSCONFIGNUM);
                objectMapper.MapColumn(ref _spslistitemid, Columns.SPSLISTITEMID);
                objectMapper.MapColumn(ref _spsitemrev, Columns.SPSITEMREV);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            });
        }
        #endregion

        /// <summary>
        /// Generates a key from the legacy generator for the given data source with
        /// LegacyKeys.SPSLogNum, the id also stored as MaxNumKey on the primary column. It runs
        /// only while spslognum is 0, so a key set earlier by the caller is kept.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (spslognum == 0)
            {
                this.spslognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPSLogNum);
            }
        }

        /// <summary>
        /// Reports false, so the base class is not told to use non-standard key generation for this
        /// type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #region Fields
        /// <summary>
        /// The eleven integer fields start at 0; for _spslognum that is the "unassigned" value
        /// SetMaxnumKey tests.
        /// </summary>
        private long _spslognum;
        private long _usernum;
        private long _registernum;
        private long _actionnum;
        private long _subactionnum;
        private long _severityflag;
        private long _tracelvl;
        private long _spsconfignum;
        private long _spslistitemid;
        private long _spsitemrev;
        private long _itemnum;
        /// <summary>
        /// The date and message fields start at the shared defaults from Common.Default instead of
        /// the type defaults.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
    
        #region ClassFactory
        public spslog() { }
        #endregion //ClassFactory

        #region Definitions

        /// <summary>
        /// Builds the thirteen column definitions in the same order as Columns.All. Each Property
        /// string names its private backing field exactly, so a renamed field must have its string
        /// changed with it.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[13];
            colDefs[0] = new ColumnDefinition(ColumnNames.SPSLOGNUM, DataType.Integer);
            colDefs[0].Property = "_spslognum";
            colDefs[0].IsPrimary = true;
            // Unlike the other columns, the key column is flagged as an identity column while
            // still carrying the legacy key id that SetMaxnumKey uses.
            colDefs[0].IsIdentity = true;
            colDefs[0].MaxNumKey = (int)LegacyKeys.SPSLogNum;
            colDefs[1] = new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer);
            colDefs[1].Property = "_usernum";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            // Every non-key column from here on takes Common.KeyInfo.NOT_MAXNUMKEY as its
            // MaxNumKey.
            colDefs[1].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[2] = new ColumnDefinition(ColumnNames.REGISTERNUM, DataType.Integer);
            colDefs[2].Property = "_registernum";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            // The only DateTime column, declared without a length argument.
            colDefs[3] = new ColumnDefinition(ColumnNames.LOGDATE, DataType.DateTime);
            colDefs[3].Property = "_logdate";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[4] = new ColumnDefinition(ColumnNames.ACTIONNUM, DataType.Integer);
            colDefs[4].Property = "_actionnum";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[5] = new ColumnDefinition(ColumnNames.SUBACTIONNUM, DataType.Integer);
            colDefs[5].Property = "_subactionnum";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            // The only character column, with length 200; longer messages exceed the declared
            // column size.
            colDefs[6] = new ColumnDefinition(ColumnNames.MESSAGETEXT, DataType.Char, (long) 200);
            colDefs[6].Property = "_messagetext";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[7] = new ColumnDefinition(ColumnNames.SEVERITYFLAG, DataType.Integer);
            colDefs[7].Property = "_severityflag";
            colDefs[7].IsPrimary = false;
            colDefs[7].IsIdentity = false;
            colDefs[7].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[8] = new ColumnDefinition(ColumnNames.TRACELVL, DataType.Integer);
            colDefs[8].Property = "_tracelvl";
            colDefs[8].IsPrimary = false;
            colDefs[8].IsIdentity = false;
            colDefs[8].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[9] = new ColumnDefinition(ColumnNames.SPSCONFIGNUM, DataType.Integer);
            colDefs[9].Property = "_spsconfignum";
            colDefs[9].IsPrimary = false;
            colDefs[9].IsIdentity = false;
            colDefs[9].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[10] = new ColumnDefinition(ColumnNames.SPSLISTITEMID, DataType.Integer);
            colDefs[10].Property = "_spslistitemid";
            colDefs[10].IsPrimary = false;
            colDefs[10].IsIdentity = false;
            colDefs[10].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[11] = new ColumnDefinition(ColumnNames.SPSITEMREV, DataType.Integer);
            colDefs[11].Property = "_spsitemrev";
            colDefs[11].IsPrimary = false;
            colDefs[11].IsIdentity = false;
            colDefs[11].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
            colDefs[12] = new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer);
            colDefs[12].Property = "_itemnum";
            colDefs[12].IsPrimary = false;
            colDefs[12].IsIdentity = false;
            colDefs[12].MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;

            IndexDefinition[] idxDefs = new IndexDefinition[1];
            // One composite index, spslog1, ordered spslognum then logdate and placed in SemLog.
            // IsUnique is not set on it.
            idxDefs[0] = new IndexDefinition("spslog1", new ColumnDefinition[] { colDefs[0], colDefs[3] }, DbSpace.SemLog);

            // The table, its index and the type all sit in the SemLog space, under the name that
            // TableName returns.
            return new TableDefinition("spslog", colDefs, idxDefs, DbSpace.SemLog, typeof(spslog), "dranerel");
        }
        #endregion //Definitions

        #region Static Fields
        /// <summary>
        /// Built once when the type is initialized, before any Columns handle reads it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion //Static Fields
    
    }
}    
