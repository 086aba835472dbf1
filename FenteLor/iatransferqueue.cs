using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The iatransferqueue table class.
    /// </summary>
    [Serializable]
    public sealed class iatransferqueue : Meldanix.Data.DataObject
    {
        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>the TableDefinition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one shared definition built when the type is first loaded.
            return _tableDef;
        }

        /// <summary>
        /// Stores batch information.
        /// </summary>
        public long batchnum
        {
            get { return _batchnum; }
            // setFieldIfDifferent does nothing when the value is unchanged. The name string passed
            // must match the column name exactly.
            set { setFieldIfDifferent(ref this._batchnum, value, "batchnum"); }
        }

        /// <summary>
        /// Indicates the time in which the transfer started.
        /// </summary>
        public DateTime datestarted
        {
            get { return _datestarted; }
            set { setFieldIfDifferent(ref this._datestarted, value, "datestarted"); }
        }

        /// <summary>
        /// Indicates the time in which the transfer completed.
        /// </summary>
        public DateTime dateended
        {
            get { return _dateended; }
            set { setFieldIfDifferent(ref this._dateended, value, "dateended"); }
        }

        /// <summary>
        /// The number of documents included in the batch.
        /// </summary>
        public long numberdocs
        {
            get { return _numberdocs; }
            set { setFieldIfDifferent(ref this._numberdocs, value, "numberdocs"); }
        }

        /// <summary>
        /// Stores the batch requester's user information.
        /// </summary>
        public long requesterusernum
        {
            get { return _requesterusernum; }
            set { setFieldIfDifferent(ref this._requesterusernum, value, "requesterusernum"); }
        }

        /// <summary>
        /// Stores the type of transfer (import or export).
        /// </summary>
        public long transfertype
        {
            get { return _transfertype; }
            set { setFieldIfDifferent(ref this._transfertype, value, "transfertype"); }
        }

        /// <summary>
        /// The local workstation.
        /// </summary>
        public long workstationnum
        {
            get { return _workstationnum; }
            set { setFieldIfDifferent(ref this._workstationnum, value, "workstationnum"); }
        }

        /// <summary>
        /// The batch identification on the remote integration workstation.
        /// </summary>
        public long remotebatchnum
        {
            get { return _remotebatchnum; }
            set { setFieldIfDifferent(ref this._remotebatchnum, value, "remotebatchnum"); }
        }

        /// <summary>
        /// The remote workstation identification.
        /// </summary>
        public long remotehsinum
        {
            get { return _remotehsinum; }
            set { setFieldIfDifferent(ref this._remotehsinum, value, "remotehsinum"); }
        }

        /// <summary>
        /// The local integration agent identification.
        /// </summary>
        public string localiaid
        {
            get { return _localiaid; }
            // A value longer than the 36 characters declared for this column is passed through as
            // is.
            set { setFieldIfDifferent(ref this._localiaid, value, "localiaid"); }
        }

        /// <summary>
        /// Stores the status of the batch.
        /// </summary>
        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref this._status, value, "status"); }
        }

        /// <summary>
        /// The request start date.
        /// </summary>
        public DateTime reqstartdate
        {
            get { return _reqstartdate; }
            set { setFieldIfDifferent(ref this._reqstartdate, value, "reqstartdate"); }
        }

        /// <summary>
        /// The request end date.
        /// </summary>
        public DateTime reqenddate
        {
            get { return _reqenddate; }
            set { setFieldIfDifferent(ref this._reqenddate, value, "reqenddate"); }
        }

        /// <summary>
        /// The integration agent type.
        /// </summary>
        public long iatype
        {
            get { return _iatype; }
            set { setFieldIfDifferent(ref this._iatype, value, "iatype"); }
        }

        /// <summary>
        /// Determines connection options.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        /// <summary>
        /// The schema definition for the table.
        /// </summary>
        public static class Columns
        {
            /// <see cref="iatransferqueue.batchnum">Stores batch information.</see>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.datestarted">Indicates the time in which the transfer started.</see>
            public static readonly DateTimeColumn DATESTARTED = DatabaseColumn.Create<DateTimeColumn>("datestarted", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.dateended">Indicates the time in which the transfer completed.</see>
            public static readonly DateTimeColumn DATEENDED = DatabaseColumn.Create<DateTimeColumn>("dateended", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.numberdocs">The number of documents included in the batch.</see>
            public static readonly IntegerColumn NUMBERDOCS = DatabaseColumn.Create<IntegerColumn>("numberdocs", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.requesterusernum">Stores the batch requester's user information.</see>
            public static readonly IntegerColumn REQUESTERUSERNUM = DatabaseColumn.Create<IntegerColumn>("requesterusernum", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.transfertype">Stores the type of transfer (import or export).</see>
            public static readonly IntegerColumn TRANSFERTYPE = DatabaseColumn.Create<IntegerColumn>("transfertype", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.workstationnum">The local workstation.</see>
            public static readonly IntegerColumn WORKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>("workstationnum", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.remotebatchnum">The batch identification on the remote integration workstation.</see>
            public static readonly IntegerColumn REMOTEBATCHNUM = DatabaseColumn.Create<IntegerColumn>("remotebatchnum", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.remotehsinum">The remote workstation identification.</see>
            public static readonly IntegerColumn REMOTEHSINUM = DatabaseColumn.Create<IntegerColumn>("remotehsinum", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.localiaid">The local integration agent identification.</see>
            public static readonly CharColumn LOCALIAID = DatabaseColumn.Create<CharColumn>("localiaid", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.status">Stores the status of the batch.</see>
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.reqstartdate">The request start date.</see>
            public static readonly DateTimeColumn REQSTARTDATE = DatabaseColumn.Create<DateTimeColumn>("reqstartdate", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.reqenddate">The request end date.</see>
            public static readonly DateTimeColumn REQENDDATE = DatabaseColumn.Create<DateTimeColumn>("reqenddate", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.iatype">The integration agent type.</see>
            public static readonly IntegerColumn IATYPE = DatabaseColumn.Create<IntegerColumn>("iatype", iatransferqueue._tableDef);
            /// <see cref="iatransferqueue.flags">Determines connection options.</see>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", iatransferqueue._tableDef);
            /// <summary>All the table columns.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, DATESTARTED, DATEENDED, NUMBERDOCS, REQUESTERUSERNUM, TRANSFERTYPE, WORKSTATIONNUM, REMOTEBATCHNUM, REMOTEHSINUM, LOCALIAID, STATUS, REQSTARTDATE, REQENDDATE, IATYPE, FLAGS });
        }

        /// <summary>
        /// A class containing string constants for all the column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <see cref="iatransferqueue.batchnum">Stores batch information.</see>
            public const string BATCHNUM = "batchnum";
            /// <see cref="iatransferqueue.datestarted">Indicates the time in which the transfer started.</see>
            public const string DATESTARTED = "datestarted";
            /// <see cref="iatransferqueue.dateended">Indicates the time in which the transfer completed.</see>
            public const string DATEENDED = "dateended";
            /// <see cref="iatransferqueue.numberdocs">The number of documents included in the batch.</see>
            public const string NUMBERDOCS = "numberdocs";
            /// <see cref="iatransferqueue.requesterusernum">Stores the batch requester's user information.</see>
            public const string REQUESTERUSERNUM = "requesterusernum";
            /// <see cref="iatransferqueue.transfertype">Stores the type of transfer (import or export).</see>
            public const string TRANSFERTYPE = "transfertype";
            /// <see cref="iatransferqueue.workstationnum">The local workstation.</see>
            public const string WORKSTATIONNUM = "workstationnum";
            /// <see cref="iatransferqueue.remotebatchnum">The batch identification on the remote integration workstation.</see>
            public const string REMOTEBATCHNUM = "remotebatchnum";
            /// <see cref="iatransferqueue.remotehsinum">The remote workstation identification.</see>
            public const string REMOTEHSINUM = "remotehsinum";
            /// <see cref="iatransferqueue.localiaid">The local integration agent identification.</see>
            public const string LOCALIAID = "localiaid";
            /// <see cref="iatransferqueue.status">Stores the status of the batch.</see>
            public const string STATUS = "status";
            /// <see cref="iatransferqueue.reqstartdate">The request start date.</see>
            public const string REQSTARTDATE = "reqstartdate";
            /// <see cref="iatransferqueue.reqenddate">The request end date.</see>
            public const string REQENDDATE = "reqenddate";
            /// <see cref="iatransferqueue.iatype">The integration agent type.</see>
            public const string IATYPE = "iatype";
            /// <see cref="iatransferqueue.flags">Determines connection options.</see>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// The long fields start at 0. For batchnum, 0 is what makes SetMaxnumKey assign a new key.
        /// </summary>
        long _batchnum;
        /// <summary>
        /// Date and string fields start at the shared default values rather than the language
        /// defaults. A new, unsaved record therefore carries those defaults into the database, and
        /// string fields are not null.
        /// </summary>
        DateTime _datestarted = Common.Default.ONBASE_DEFAULT_DATETIME;
        DateTime _dateended = Common.Default.ONBASE_DEFAULT_DATETIME;
        long _numberdocs;
        long _requesterusernum;
        long _transfertype;
        long _workstationnum;
        long _remotebatchnum;
        long _remotehsinum;
        string _localiaid = Common.Default.ONBASE_DEFAULT_STRING;
        long _status;
        DateTime _reqstartdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        DateTime _reqenddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        long _iatype;
        long _flags;

        /// <summary>
        /// Returns the name of the table in the table definition.
        /// </summary>
        public static string TableName {
            get
            {
                // Caches the class name on first use. Two threads racing here both store the same
                // string, so the result is the same either way.
                if (_tableName == null)
                {
                    _tableName = typeof(iatransferqueue).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the properties for the table columns.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds every private field to its column by reference. Each column listed in
            // Columns.All has one call here, so a new column needs an entry in both lists and in
            // initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _datestarted, Columns.DATESTARTED);
                objectMapper.MapColumn(ref _dateended, Columns.DATEENDED);
                objectMapper.MapColumn(ref _numberdocs, Columns.NUMBERDOCS);
                objectMapper.MapColumn(ref _requesterusernum, Columns.REQUESTERUSERNUM);
                objectMapper.MapColumn(ref _transfertype, Columns.TRANSFERTYPE);
                objectMapper.MapColumn(ref _workstationnum, Columns.WORKSTATIONNUM);
                objectMapper.MapColumn(ref _remotebatchnum, Columns.REMOTEBATCHNUM);
                objectMapper.MapColumn(ref _remotehsinum, Columns.REMOTEHSINUM);
                objectMapper.MapColumn(ref _localiaid, Columns.LOCALIAID);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _reqstartdate, Columns.REQSTARTDATE);
                objectMapper.MapColumn(ref _reqenddate, Columns.REQENDDATE);
                objectMapper.MapColumn(ref _iatype, Columns.IATYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Draws a new batch number only while batchnum is still 0, so 0 means "not yet assigned".
        /// A caller that set batchnum itself keeps that value, and calling this again after a key
        /// was drawn does not use up a second key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (batchnum == 0)
            {
                // The key comes from the legacy counter for the data source passed in, so the same
                // batch saved to a different data source draws from that source's counter.
                batchnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BatchNum);
            }
        }

        /// <summary>
        /// Returns false, so this table uses the standard key path through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Builds the schema once per type, from the static initializer of _tableDef. The Columns
        /// class below reads _tableDef, so this must return a complete definition before any column
        /// constant is used.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns filled in below. Each Property
            // string must name the matching private field exactly.
            ColumnDefinition[] _cols = new ColumnDefinition[15];
            _cols[0] = new ColumnDefinition("batchnum", DataType.Integer);
            _cols[0].Property = @"_batchnum"; 
            _cols[0].IsPrimary = true;
            _cols[0].IsIdentity = false;
            // batchnum is the only column with a nonzero MaxNumKey, which marks it as the key
            // drawn by SetMaxnumKey. Keep this value in step with the LegacyKeys.BatchNum counter
            // used there.
            _cols[0].MaxNumKey = 29;
            _cols[1] = new ColumnDefinition("datestarted", DataType.DateTime);
            _cols[1].Property = @"_datestarted"; 
            _cols[1].IsPrimary = false;
            _cols[1].IsIdentity = false;
            _cols[1].MaxNumKey = 0;
            _cols[2] = new ColumnDefinition("dateended", DataType.DateTime);
            _cols[2].Property = @"_dateended"; 
            _cols[2].IsPrimary = false;
            _cols[2].IsIdentity = false;
            _cols[2].MaxNumKey = 0;
            _cols[3] = new ColumnDefinition("numberdocs", DataType.Integer);
            _cols[3].Property = @"_numberdocs"; 
            _cols[3].IsPrimary = false;
            _cols[3].IsIdentity = false;
            _cols[3].MaxNumKey = 0;
            _cols[4] = new ColumnDefinition("requesterusernum", DataType.Integer);
            _cols[4].Property = @"_requesterusernum"; 
            _cols[4].IsPrimary = false;
            _cols[4].IsIdentity = false;
            _cols[4].MaxNumKey = 0;
            _cols[5] = new ColumnDefinition("transfertype", DataType.Integer);
            _cols[5].Property = @"_transfertype"; 
            _cols[5].IsPrimary = false;
            _cols[5].IsIdentity = false;
            _cols[5].MaxNumKey = 0;
            _cols[6] = new ColumnDefinition("workstationnum", DataType.Integer);
            _cols[6].Property = @"_workstationnum"; 
            _cols[6].IsPrimary = false;
            _cols[6].IsIdentity = false;
            _cols[6].MaxNumKey = 0;
            _cols[7] = new ColumnDefinition("remotebatchnum", DataType.Integer);
            _cols[7].Property = @"_remotebatchnum"; 
            _cols[7].IsPrimary = false;
            _cols[7].IsIdentity = false;
            _cols[7].MaxNumKey = 0;
            _cols[8] = new ColumnDefinition("remotehsinum", DataType.Integer);
            _cols[8].Property = @"_remotehsinum"; 
            _cols[8].IsPrimary = false;
            _cols[8].IsIdentity = false;
            _cols[8].MaxNumKey = 0;
            // localiaid is limited to 36 characters. Longer values are not trimmed by this class.
            _cols[9] = new ColumnDefinition("localiaid", DataType.Char, 36);
            _cols[9].Property = @"_localiaid"; 
            _cols[9].IsPrimary = false;
            _cols[9].IsIdentity = false;
            _cols[9].MaxNumKey = 0;
            _cols[10] = new ColumnDefinition("status", DataType.Integer);
            _cols[10].Property = @"_status"; 
            _cols[10].IsPrimary = false;
            _cols[10].IsIdentity = false;
            _cols[10].MaxNumKey = 0;
            _cols[11] = new ColumnDefinition("reqstartdate", DataType.DateTime);
            _cols[11].Property = @"_reqstartdate"; 
            _cols[11].IsPrimary = false;
            _cols[11].IsIdentity = false;
            _cols[11].MaxNumKey = 0;
            _cols[12] = new ColumnDefinition("reqenddate", DataType.DateTime);
            _cols[12].Property = @"_reqenddate"; 
            _cols[12].IsPrimary = false;
            _cols[12].IsIdentity = false;
            _cols[12].MaxNumKey = 0;
            _cols[13] = new ColumnDefinition("iatype", DataType.Integer);
            _cols[13].Property = @"_iatype"; 
            _cols[13].IsPrimary = false;
            _cols[13].IsIdentity = false;
            _cols[13].MaxNumKey = 0;
            _cols[14] = new ColumnDefinition("flags", DataType.Integer);
            _cols[14].Property = @"_flags"; 
            _cols[14].IsPrimary = false;
            _cols[14].IsIdentity = false;
            _cols[14].MaxNumKey = 0;
            IndexDefinition[] _indxs = new IndexDefinition[3]; 
            // Leads with status and then batchnum, so a lookup by status alone can use this index
            // and get its rows in batch order.
            _indxs[0] = new IndexDefinition("iatransferqueue1", new ColumnDefinition[] { _cols[10], _cols[0] }, DbSpace.None); 
            // Indexes batchnum on its own, the same column that is marked as the primary key
            // above.
            _indxs[1] = new IndexDefinition("iatransferqueue2", new ColumnDefinition[] { _cols[0] }, DbSpace.None); 
            // Column order is status, iatype, batchnum, localiaid. A search must fix status first,
            // then iatype, to make full use of it.
            _indxs[2] = new IndexDefinition("iatransferqueue3", new ColumnDefinition[] { _cols[10], _cols[13], _cols[0], _cols[9] }, DbSpace.None); 
            // The table name given here is a literal, while TableName is taken from the class
            // name. Renaming the class changes only TableName, so the two no longer agree.
            return new TableDefinition("iatransferqueue", _cols, _indxs, DbSpace.None, typeof(iatransferqueue), "dranerel");
        }
    }
}
