/*
 * Defines two persistence classes, one record type per log table, for the Meldanix data layer.
 * Each class keeps its row values in private fields and describes the table in one static
 * TableDefinition built by initTableDef. The nested Columns class turns that definition into typed
 * column objects, and InitializeColumns binds each field by reference to its column so the base
 * DataObject can move values between rows and fields. A new record has key 0 until SetMaxnumKey
 * draws a number from KeyGenerator. The static table definition must exist before any Columns
 * member is created, because every column is built from it.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using Meldanix.Types;

    /// <summary>
    /// A record of the rptdptransactionlog table with fourteen columns. The key is rptdptransacnum,
    /// extrainfostr1 is a fixed-width text column, and the table and its indexes are placed in
    /// DbSpace.Default. The shared column rules are explained once on this class; rptreportlog
    /// below follows the same pattern.
    /// </summary>
    [Serializable]
    
    public sealed class rptdptransactionlog : DataObject
    {
        /// <summary>
        /// Primary key value, 0 for a new record. SetMaxnumKey reads 0 as "not yet assigned", so a
        /// caller that sets a nonzero key first keeps that key.
        /// </summary>
        private long _rptdptransacnum;
        private long _usernum;
        private long _registernum;
        /// <summary>
        /// The date and string fields start from the shared FenteLor.Common.Default values rather
        /// than the language defaults, so a fresh record holds those values in every text and date
        /// column until it is filled.
        /// </summary>
        private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _rptdataprovlogtext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The long fields below have no initializer, so they start at 0 on a new record.
        /// </summary>
        private long _actionnum;
        private long _subactionnum;
        private long _severityflag;
        private long _tracelvl;
        /// <summary>
        /// extrainfo1 is the leading column of index rptdptransactionlog2 and the second column of
        /// rptdptransactionlog3, so lookups that filter on it can use either index.
        /// </summary>
        private long _extrainfo1;
        private long _extrainfo2;
        private long _extrainfo3;
        private long _flags;
        /// <summary>
        /// Maps to a Char column of width 255, unlike the Varchar log text field.
        /// </summary>
        private string _extrainfostr1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #region Constructors
        /// <summary>
        /// Leaves every field at its initializer value, including a key of 0, so SetMaxnumKey is
        /// what assigns the key before the record is stored.
        /// </summary>
        public rptdptransactionlog()
        {
        }
        #endregion
        /// <summary>
        /// Returns the single static definition that all instances share; the base class gets the
        /// table layout through this call.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
        return _tableDef;
        }
        #region Properties
		/// <summary>
		/// Each setter hands the backing field by reference to the base helper setFieldIfDifferent,
		/// together with a name string. That string is the same text as the ColumnNames constant
		/// and the initTableDef column name, so renaming one of them means renaming all three.
		/// </summary>
		public long rptdptransacnum
		{
			get { return _rptdptransacnum; }
			set { setFieldIfDifferent(ref _rptdptransacnum, value, "rptdptransacnum"); }
		}
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		public long registernum
		{
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
		}
		/// <summary>
		/// Holds the default date until it is set; logdate is the last column of both non-unique
		/// indexes.
		/// </summary>
		public DateTime logdate
		{
			get { return _logdate; }
			set { setFieldIfDifferent(ref _logdate, value, "logdate"); }
		}
		/// <summary>
		/// Stored in a Varchar column declared with length 64000 in initTableDef.
		/// </summary>
		public string rptdataprovlogtext
		{
			get { return _rptdataprovlogtext; }
			set { setFieldIfDifferent(ref _rptdataprovlogtext, value, "rptdataprovlogtext"); }
		}
		public long actionnum
		{
			get { return _actionnum; }
			set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
		}
		public long subactionnum
		{
			get { return _subactionnum; }
			set { setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
		}
		public long severityflag
		{
			get { return _severityflag; }
			set { setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
		}
		public long tracelvl
		{
			get { return _tracelvl; }
			set { setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); }
		}
		public long extrainfo1
		{
			get { return _extrainfo1; }
			set { setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1"); }
		}
		public long extrainfo2
		{
			get { return _extrainfo2; }
			set { setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2"); }
		}
		public long extrainfo3
		{
			get { return _extrainfo3; }
			set { setFieldIfDifferent(ref _extrainfo3, value, "extrainfo3"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		public string extrainfostr1
		{
			get { return _extrainfostr1; }
			set { setFieldIfDifferent(ref _extrainfostr1, value, "extrainfostr1"); }
		}
        #endregion

        /// <summary>
        /// Typed column objects for query building. Each one is created from the outer _tableDef.
        /// Reading that static field runs the outer type's static initializers first, so _tableDef
        /// is already built when these fields are created.
        /// </summary>
        public static class Columns
        {
		    /// <summary>
		    /// Create looks up the column by its name in _tableDef. The generic type
		    /// (IntegerColumn, DateTimeColumn, VarcharColumn, CharColumn) follows the DataType
		    /// given to that column in initTableDef.
		    /// </summary>
		    public static readonly IntegerColumn RPTDPTRANSACNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rptdptransacnum", _tableDef);
		    public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
		    public static readonly IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
		    public static readonly DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
		    public static readonly VarcharColumn RPTDATAPROVLOGTEXT = Meldanix.Data.DatabaseColumn.Create<VarcharColumn>("rptdataprovlogtext", _tableDef);
		    public static readonly IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
		    public static readonly IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
		    public static readonly IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
		    public static readonly IntegerColumn TRACELVL = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
		    public static readonly IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
		    public static readonly IntegerColumn EXTRAINFO2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
		    public static readonly IntegerColumn EXTRAINFO3 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("extrainfo3", _tableDef);
		    public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		    public static readonly CharColumn EXTRAINFOSTR1 = Meldanix.Data.DatabaseColumn.Create<CharColumn>("extrainfostr1", _tableDef);

            /// <summary>
            /// Groups all fourteen columns in field order, the same order as colDefs and the map
            /// action, for operations that work on the whole row.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RPTDPTRANSACNUM,
                USERNUM,
                REGISTERNUM,
                LOGDATE,
                RPTDATAPROVLOGTEXT,
                ACTIONNUM,
                SUBACTIONNUM,
                SEVERITYFLAG,
                TRACELVL,
                EXTRAINFO1,
                EXTRAINFO2,
                EXTRAINFO3,
                FLAGS,
                EXTRAINFOSTR1});
        }

        /// <summary>
        /// Plain string names, usable where a compile-time constant is required; each equals the
        /// name given in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string RPTDPTRANSACNUM = "rptdptransacnum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string RPTDATAPROVLOGTEXT = "rptdataprovlogtext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string EXTRAINFO3 = "extrainfo3";
            public const string FLAGS = "flags";
            public const string EXTRAINFOSTR1 = "extrainfostr1";
        }
        /// <summary>
        /// Built once per type by initTableDef when the class initializes. initTableDef must not
        /// touch Columns: Columns reads this field, and reading it while it is still being built
        /// would give Columns a null definition.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Cache for TableName, filled on first read.
        /// </summary>
        static string _tableName = null;
        /// <summary>
        /// Returns the class name, "rptdptransactionlog", which matches the table name passed to
        /// TableDefinition. Renaming the class would change this value but not the name stored in
        /// the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptdptransactionlog).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers one delegate that binds each private field by reference to its typed column.
        /// The base mapper can then read or write fields directly with no property setters
        /// involved. Every field must appear here with the column of matching type, or that column
        /// is not carried between row and object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _rptdptransacnum, Columns.RPTDPTRANSACNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                    objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                    objectMapper.MapColumn(ref _rptdataprovlogtext, Columns.RPTDATAPROVLOGTEXT);
                    objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                    objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                    objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                    objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                    objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                    objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                    objectMapper.MapColumn(ref _extrainfo3, Columns.EXTRAINFO3);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _extrainfostr1, Columns.EXTRAINFOSTR1);
                }
            );
        }

        
        /// <summary>
        /// Assigns a key only when the current key is 0. If a key is already set, that key is kept,
        /// and a second call after a successful first one does nothing. Example: a new record has
        /// rptdptransacnum 0, so the first call stores the generated number, and a later call sees
        /// a nonzero key and skips generation.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rptdptransacnum == 0)
            {
                // Goes through the property setter instead of the field, so the new key passes
                // through setFieldIfDifferent like any other change. The data source name and the
                // ReportDataProviderTransactionNum counter are passed to KeyGenerator.
                rptdptransacnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ReportDataProviderTransactionNum);
            }
        }

        /// <summary>
        /// Returns false so that the standard key path applies, with SetMaxnumKey supplying the
        /// key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Builds the column, index and table descriptions in one pass. The array positions matter:
        /// the index definitions below pick their columns by index into colDefs, so inserting or
        /// reordering a column changes what the indexes cover.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[14];
            colDefs[0] = new ColumnDefinition("rptdptransacnum", DataType.Integer );
            // Property holds the backing field's name as a string, so renaming a field without
            // changing this text breaks the link without any compiler error.
            colDefs[0].Property = "_rptdptransacnum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey; every other column sets it
            // to 0.
            colDefs[0].MaxNumKey = 901;

            colDefs[1] = new ColumnDefinition("usernum", DataType.Integer );
            colDefs[1].Property = "_usernum";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new ColumnDefinition("registernum", DataType.Integer );
            colDefs[2].Property = "_registernum";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            colDefs[3] = new ColumnDefinition("logdate", DataType.DateTime );
            colDefs[3].Property = "_logdate";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;

            // The log text column is declared Varchar with a length of 64000.
            colDefs[4] = new ColumnDefinition("rptdataprovlogtext", DataType.Varchar, 64000);
            colDefs[4].Property = "_rptdataprovlogtext";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;

            colDefs[5] = new ColumnDefinition("actionnum", DataType.Integer );
            colDefs[5].Property = "_actionnum";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;

            colDefs[6] = new ColumnDefinition("subactionnum", DataType.Integer );
            colDefs[6].Property = "_subactionnum";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = 0;

            colDefs[7] = new ColumnDefinition("severityflag", DataType.Integer );
            colDefs[7].Property = "_severityflag";
            colDefs[7].IsPrimary = false;
            colDefs[7].IsIdentity = false;
            colDefs[7].MaxNumKey = 0;

            colDefs[8] = new ColumnDefinition("tracelvl", DataType.Integer );
            colDefs[8].Property = "_tracelvl";
            colDefs[8].IsPrimary = false;
            colDefs[8].IsIdentity = false;
            colDefs[8].MaxNumKey = 0;

            colDefs[9] = new ColumnDefinition("extrainfo1", DataType.Integer );
            colDefs[9].Property = "_extrainfo1";
            colDefs[9].IsPrimary = false;
            colDefs[9].IsIdentity = false;
            colDefs[9].MaxNumKey = 0;

            colDefs[10] = new ColumnDefinition("extrainfo2", DataType.Integer );
            colDefs[10].Property = "_extrainfo2";
            colDefs[10].IsPrimary = false;
            colDefs[10].IsIdentity = false;
            colDefs[10].MaxNumKey = 0;

            colDefs[11] = new ColumnDefinition("extrainfo3", DataType.Integer );
            colDefs[11].Property = "_extrainfo3";
            colDefs[11].IsPrimary = false;
            colDefs[11].IsIdentity = false;
            colDefs[11].MaxNumKey = 0;

            colDefs[12] = new ColumnDefinition("flags", DataType.Integer );
            colDefs[12].Property = "_flags";
            colDefs[12].IsPrimary = false;
            colDefs[12].IsIdentity = false;
            colDefs[12].MaxNumKey = 0;

            // A fixed Char width of 255, the only Char column in this table.
            colDefs[13] = new ColumnDefinition("extrainfostr1", DataType.Char, 255);
            colDefs[13].Property = "_extrainfostr1";
            colDefs[13].IsPrimary = false;
            colDefs[13].IsIdentity = false;
            colDefs[13].MaxNumKey = 0;

            // Three indexes: a unique one on the key, and two non-unique ones that end in logdate.
            IndexDefinition[]  indDefs = new IndexDefinition[3];
            indDefs[0] = new IndexDefinition("rptdptransactionlog1", new ColumnDefinition[]{colDefs[0]}, DbSpace.Default);
            indDefs[0].IsUnique = true;
            // Composite index on colDefs[9] then colDefs[3], that is extrainfo1 then logdate.
            indDefs[1] = new IndexDefinition("rptdptransactionlog2", new ColumnDefinition[]{colDefs[9], colDefs[3]}, DbSpace.Default);
            // Composite index on extrainfo2, extrainfo1 and logdate, in that order. A search can
            // use it when it starts from extrainfo2.
            indDefs[2] = new IndexDefinition("rptdptransactionlog3", new ColumnDefinition[]{colDefs[10], colDefs[9], colDefs[3]}, DbSpace.Default);

            // Joins the table name, the columns, the indexes, the storage space, the CLR type and
            // a final string argument into the shared definition. The table name here is a
            // literal, separate from TableName.
            return new TableDefinition("rptdptransactionlog", colDefs, indDefs, DbSpace.Default, typeof(rptdptransactionlog), "dranerel");
        }
    }
}
namespace FenteLor 
{
    using System;
    using Meldanix.Data;
    using Meldanix.Types;

    /// <summary>
    /// A record of the rptreportlog table. It has the same column pattern as rptdptransactionlog,
    /// but with thirteen columns: the key is reportlognum, the text column is dblogmessagetext, and
    /// there is no extrainfostr1. Its table and indexes use DbSpace.LargeBlob instead of
    /// DbSpace.Default.
    /// </summary>
    [Serializable]
    public sealed class rptreportlog : DataObject
    {
        /// <summary>
        /// Primary key, 0 until SetMaxnumKey assigns it; a caller-set nonzero key is kept.
        /// </summary>
        private long _reportlognum;
        private long _usernum;
        private long _registernum;
        private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Starts from the shared default string; it maps to a Varchar column of length 64000.
        /// </summary>
        private string _dblogmessagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _actionnum;
        private long _subactionnum;
        private long _severityflag;
        private long _tracelvl;
        private long _extrainfo1;
        private long _extrainfo2;
        private long _extrainfo3;
        private long _flags;

        #region Constructors
        /// <summary>
        /// Leaves all fields at their initializers, so the key is 0 and the log text and date hold
        /// the shared defaults.
        /// </summary>
        public rptreportlog()
        {
        }
        #endregion
        /// <summary>
        /// Hands out the one static definition shared by every rptreportlog instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
        return _tableDef;
        }
        #region Properties
		/// <summary>
		/// The setters follow the same rule as in rptdptransactionlog: the name string passed to
		/// setFieldIfDifferent must stay equal to the ColumnNames constant and the initTableDef
		/// name.
		/// </summary>
		public long reportlognum
		{
			get { return _reportlognum; }
			set { setFieldIfDifferent(ref _reportlognum, value, "reportlognum"); }
		}
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		public long registernum
		{
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
		}
		public DateTime logdate
		{
			get { return _logdate; }
			set { setFieldIfDifferent(ref _logdate, value, "logdate"); }
		}
		public string dblogmessagetext
		{
			get { return _dblogmessagetext; }
			set { setFieldIfDifferent(ref _dblogmessagetext, value, "dblogmessagetext"); }
		}
		public long actionnum
		{
			get { return _actionnum; }
			set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
		}
		public long subactionnum
		{
			get { return _subactionnum; }
			set { setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
		}
		public long severityflag
		{
			get { return _severityflag; }
			set { setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
		}
		public long tracelvl
		{
			get { return _tracelvl; }
			set { setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); }
		}
		/// <summary>
		/// extrainfo1 leads index rptreportlog2. This table has no second composite index using
		/// extrainfo2.
		/// </summary>
		public long extrainfo1
		{
			get { return _extrainfo1; }
			set { setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1"); }
		}
		public long extrainfo2
		{
			get { return _extrainfo2; }
			set { setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2"); }
		}
		public long extrainfo3
		{
			get { return _extrainfo3; }
			set { setFieldIfDifferent(ref _extrainfo3, value, "extrainfo3"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
        #endregion

        /// <summary>
        /// Each column is created from this class's own _tableDef. Column objects from
        /// rptdptransactionlog.Columns therefore belong to the other table definition, even where
        /// the names match.
        /// </summary>
        public static class Columns
        {
		    public static readonly IntegerColumn REPORTLOGNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("reportlognum", _tableDef);
		    public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
		    public static readonly IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
		    public static readonly DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
		    public static readonly VarcharColumn DBLOGMESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<VarcharColumn>("dblogmessagetext", _tableDef);
		    public static readonly IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
		    public static readonly IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
		    public static readonly IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
		    public static readonly IntegerColumn TRACELVL = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
		    public static readonly IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
		    public static readonly IntegerColumn EXTRAINFO2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
		    public static readonly IntegerColumn EXTRAINFO3 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("extrainfo3", _tableDef);
		    public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists the thirteen columns in the same order as the fields, colDefs and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                REPORTLOGNUM,
                USERNUM,
                REGISTERNUM,
                LOGDATE,
                DBLOGMESSAGETEXT,
                ACTIONNUM,
                SUBACTIONNUM,
                SEVERITYFLAG,
                TRACELVL,
                EXTRAINFO1,
                EXTRAINFO2,
                EXTRAINFO3,
                FLAGS});
        }

        /// <summary>
        /// Column name constants; any rename here must be repeated in the property setters and in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string REPORTLOGNUM = "reportlognum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string DBLOGMESSAGETEXT = "dblogmessagetext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string EXTRAINFO3 = "extrainfo3";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Built once by initTableDef during type initialization, before Columns can read it.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        static string _tableName = null;
        /// <summary>
        /// Returns the class name, "rptreportlog", cached after the first read; it matches the
        /// literal table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptreportlog).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Binds all thirteen fields to their columns by reference. A new column needs a field, a
        /// Columns entry, an All entry, a colDefs slot and a line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _reportlognum, Columns.REPORTLOGNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                    objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                    objectMapper.MapColumn(ref _dblogmessagetext, Columns.DBLOGMESSAGETEXT);
                    objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                    objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                    objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                    objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                    objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                    objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                    objectMapper.MapColumn(ref _extrainfo3, Columns.EXTRAINFO3);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            );
        }

        
        /// <summary>
        /// Generates a key only while reportlognum is 0, using the RPTReportLogNum counter for the
        /// given data source. The new value is written through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (reportlognum == 0)
            {
                reportlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RPTReportLogNum);
            }
        }

        /// <summary>
        /// Returns false, so the standard key path with SetMaxnumKey applies.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Same construction as in rptdptransactionlog with one fewer column. The array size of 13
        /// must match the number of slots filled, or the last slot stays null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[13];
            colDefs[0] = new ColumnDefinition("reportlognum", DataType.Integer );
            colDefs[0].Property = "_reportlognum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // The only nonzero MaxNumKey in this table is on the primary key column.
            colDefs[0].MaxNumKey = 1320;

            colDefs[1] = new ColumnDefinition("usernum", DataType.Integer );
            colDefs[1].Property = "_usernum";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new ColumnDefinition("registernum", DataType.Integer );
            colDefs[2].Property = "_registernum";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            colDefs[3] = new ColumnDefinition("logdate", DataType.DateTime );
            colDefs[3].Property = "_logdate";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;

            colDefs[4] = new ColumnDefinition("dblogmessagetext", DataType.Varchar, 64000);
            colDefs[4].Property = "_dblogmessagetext";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;

            colDefs[5] = new ColumnDefinition("actionnum", DataType.Integer );
            colDefs[5].Property = "_actionnum";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;

            colDefs[6] = new ColumnDefinition("subactionnum", DataType.Integer );
            colDefs[6].Property = "_subactionnum";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = 0;

            colDefs[7] = new ColumnDefinition("severityflag", DataType.Integer );
            colDefs[7].Property = "_severityflag";
            colDefs[7].IsPrimary = false;
            colDefs[7].IsIdentity = false;
            colDefs[7].MaxNumKey = 0;

            colDefs[8] = new ColumnDefinition("tracelvl", DataType.Integer );
            colDefs[8].Property = "_tracelvl";
            colDefs[8].IsPrimary = false;
            colDefs[8].IsIdentity = false;
            colDefs[8].MaxNumKey = 0;

            colDefs[9] = new ColumnDefinition("extrainfo1", DataType.Integer );
            colDefs[9].Property = "_extrainfo1";
            colDefs[9].IsPrimary = false;
            colDefs[9].IsIdentity = false;
            colDefs[9].MaxNumKey = 0;

            colDefs[10] = new ColumnDefinition("extrainfo2", DataType.Integer );
            colDefs[10].Property = "_extrainfo2";
            colDefs[10].IsPrimary = false;
            colDefs[10].IsIdentity = false;
            colDefs[10].MaxNumKey = 0;

            colDefs[11] = new ColumnDefinition("extrainfo3", DataType.Integer );
            colDefs[11].Property = "_extrainfo3";
            colDefs[11].IsPrimary = false;
            colDefs[11].IsIdentity = false;
            colDefs[11].MaxNumKey = 0;

            colDefs[12] = new ColumnDefinition("flags", DataType.Integer );
            colDefs[12].Property = "_flags";
            colDefs[12].IsPrimary = false;
            colDefs[12].IsIdentity = false;
            colDefs[12].MaxNumKey = 0;

            // Two indexes: a unique one on the key, and one on extrainfo1 then logdate.
            IndexDefinition[]  indDefs = new IndexDefinition[2];
            // The unique key index, stored in DbSpace.LargeBlob like the table.
            indDefs[0] = new IndexDefinition("rptreportlog1", new ColumnDefinition[]{colDefs[0]}, DbSpace.LargeBlob);
            indDefs[0].IsUnique = true;
            // Composite index on colDefs[9] and colDefs[3], that is extrainfo1 and logdate, so it
            // depends on those array positions staying the same.
            indDefs[1] = new IndexDefinition("rptreportlog2", new ColumnDefinition[]{colDefs[9], colDefs[3]}, DbSpace.LargeBlob);

            // Creates the shared definition with DbSpace.LargeBlob as the table space. The other
            // arguments follow the same pattern as the rptdptransactionlog definition.
            return new TableDefinition("rptreportlog", colDefs, indDefs, DbSpace.LargeBlob, typeof(rptreportlog), "dranerel");
        }
    }
}
