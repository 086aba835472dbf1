/*
 * Maps one row of bpmnprocessauditlog to an object with one backing field per column: an event
 * number, event type, event date, user, process, version, approval status, approver vote and
 * flags. As with bpmnprocess, one static TableDefinition is built at type initialization, and the
 * Columns handles are bound to it. Setters go through setFieldIfDifferent, and InitializeColumns
 * pairs each field by reference with its handle. SetMaxnumKey assigns bpmneventnum from
 * KeyGenerator while it is zero; every other column, processnum and versionnum included, must be
 * set by the caller. The table and its four indexes, one of them unique, live in the transaction
 * space.
 */
namespace FenteLor
{
    using System;
    using System.IO;
    using Meldanix.Data;
    
    /// <summary>
    /// bpmnprocessauditlog data object.
    /// </summary>
    [Serializable()]
    public sealed class bpmnprocessauditlog : DataObject
    {
        //***************************************************************
        // Class members
        //***************************************************************
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Handles bound by name to _tableDef. EVENTDATE is a DateTimeColumn because its definition
        /// uses DataType.DATETIME; every other handle is an IntegerColumn over an INTEGER column.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BPMNEVENTNUM = DatabaseColumn.Create<IntegerColumn>("bpmneventnum", _tableDef);
            public static readonly IntegerColumn EVENTTYPE = DatabaseColumn.Create<IntegerColumn>("eventtype", _tableDef);
            public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eventdate", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("processnum", _tableDef);
            public static readonly IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>("versionnum", _tableDef);
            public static readonly IntegerColumn APPROVALSTATUS = DatabaseColumn.Create<IntegerColumn>("approvalstatus", _tableDef);
            public static readonly IntegerColumn APPROVERVOTE = DatabaseColumn.Create<IntegerColumn>("approvervote", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All keeps the nine handles in the same order as the cols array in initTableDef, so a
            /// new column needs an entry in both lists.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        BPMNEVENTNUM, EVENTTYPE, EVENTDATE, USERNUM,
                        PROCESSNUM, VERSIONNUM, APPROVALSTATUS, APPROVERVOTE,
                        FLAGS});
        }

        /// <summary>
        /// Compile-time copies of the column names; unlike Columns they do not reference _tableDef,
        /// so they must be kept in step by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string BPMNEVENTNUM  = "bpmneventnum";
            public const string EVENTTYPE  = "eventtype";
            public const string EVENTDATE  = "eventdate";
            public const string USERNUM  = "usernum";
            public const string PROCESSNUM  = "processnum";
            public const string VERSIONNUM  = "versionnum";
            public const string APPROVALSTATUS  = "approvalstatus";
            public const string APPROVERVOTE  = "approvervote";
            public const string FLAGS  = "flags";
        }
        
        //***************************************************************
        // Class constructor
        //***************************************************************
        
        public bpmnprocessauditlog() : base()
        {

        }

        /// <summary>
        /// Returns the shared static definition; no instance keeps its own copy.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        //***************************************************************
        // Class properties
        //***************************************************************

        public long bpmneventnum
        {
            // bpmneventnum is the primary key, and its default of 0 is what SetMaxnumKey reads as
            // unassigned.
            set
            {
                setFieldIfDifferent(ref this._bpmneventnum, value,
                "bpmneventnum");
            }
            get
            {
                return this._bpmneventnum;
            }
        }
        
        public long eventtype
        {
            set
            {
                setFieldIfDifferent(ref this._eventtype, value,
                "eventtype");
            }
            get
            {
                return this._eventtype;
            }
        }
        
        public System.DateTime eventdate
        {
            // The backing field starts at the shared default date constant rather than
            // default(DateTime), so an unset event date is that constant.
            set
            {
                setFieldIfDifferent(ref this._eventdate, value, "eventdate");
            }
            get
            {
                return this._eventdate;
            }
        }
        
        public long usernum
        {
            set
            {
                setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
            get
            {
                return this._usernum;
            }
        }
        
        public long processnum
        {
            // processnum here is an ordinary column with MaxNumKey 0, so SetMaxnumKey never fills
            // it. The non-unique index bpmnprocessauditlog2 covers this column on its own.
            set
            {
                setFieldIfDifferent(ref this._processnum, value, "processnum");
            }
            get
            {
                return this._processnum;
            }
        }
        
        public long versionnum
        {
            // versionnum has its own single-column index, bpmnprocessauditlog3; no index covers it
            // together with processnum.
            set
            {
                setFieldIfDifferent(ref this._versionnum, value,
                "versionnum");
            }
            get
            {
                return this._versionnum;
            }
        }
        
        public long approvalstatus
        {
            // approvalstatus and approvervote are plain INTEGER columns; the setters pass values
            // through without any range check.
            set
            {
                setFieldIfDifferent(ref this._approvalstatus, value,
                "approvalstatus");
            }
            get
            {
                return this._approvalstatus;
            }
        }
        
        public long approvervote
        {
            set
            {
                setFieldIfDifferent(ref this._approvervote, value,
                "approvervote");
            }
            get
            {
                return this._approvervote;
            }
        }
        
        public long flags
        {
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
            get
            {
                return this._flags;
            }
        }

        public static String TableName
        {
            get
            {
                // The first read caches typeof(bpmnprocessauditlog).Name, which equals the table
                // name given in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(bpmnprocessauditlog).Name;
                }
                return _tableName;
            }
        }

        //***************************************************************
        // Column initialization
        //***************************************************************

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is paired by reference with its handle, in Columns.All order. The
            // declaration order of the fields further down differs, which has no effect on these
            // pairings.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _bpmneventnum, Columns.BPMNEVENTNUM);
                objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
                objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
                objectMapper.MapColumn(ref _versionnum, Columns.VERSIONNUM);
                objectMapper.MapColumn(ref _approvalstatus, Columns.APPROVALSTATUS);
                objectMapper.MapColumn(ref _approvervote, Columns.APPROVERVOTE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        //***************************************************************
        // MaxNumKey assignment
        //***************************************************************

        public override void SetMaxnumKey(String dataSourceName)
        {
            // Only a zero key is replaced, using LegacyKeys.BPMNEventNum rather than the
            // ProcessNum key that bpmnprocess uses. For example, a new event holding 0 receives a
            // generated value for dataSourceName, while one already holding 1500 keeps 1500.
            if (bpmneventnum == 0)
            {
                this.bpmneventnum = KeyGenerator.GenerateLegacyKey(dataSourceName,
                                LegacyKeys.BPMNEventNum);
            }
        }

        //***************************************************************
        // Key Generator Information
        //***************************************************************

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        //***************************************************************
        // Attribute Fields
        //***************************************************************
        private long _bpmneventnum;

        private long _eventtype;

        private long _usernum;

        private long _processnum;

        private long _versionnum;

        private long _approvalstatus;

        private long _approvervote;

        private long _flags;

        /// <summary>
        /// Cache for TableName; it stays null until the first read.
        /// </summary>
        private static String _tableName;

        /// <summary>
        /// Unlike the long fields, which start at 0, eventdate starts at the shared default date
        /// constant.
        /// </summary>
        private DateTime _eventdate = FenteLor.Common.Default
                .ONBASE_DEFAULT_DATETIME;
        
        //***************************************************************
        // Code to define the table
        //***************************************************************

        /// <summary>
        /// Initialize and return the table definition of the table
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // bpmneventnum alone has a nonzero MaxNumKey. processnum here has 0, unlike the
            // primary processnum column of bpmnprocess.
            ColumnDefinition[] cols = new ColumnDefinition[] {
                new ColumnDefinition("bpmneventnum", DataType.INTEGER){
                    Property = "_bpmneventnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 536},
                new ColumnDefinition("eventtype", DataType.INTEGER){
                    Property = "_eventtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("eventdate", DataType.DATETIME){
                    Property = "_eventdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("usernum", DataType.INTEGER){
                    Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("processnum", DataType.INTEGER){
                    Property = "_processnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("versionnum", DataType.INTEGER){
                    Property = "_versionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("approvalstatus", DataType.INTEGER){
                    Property = "_approvalstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("approvervote", DataType.INTEGER){
                    Property = "_approvervote", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.INTEGER){
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, };
            // Index columns are chosen by array position. cols[0] is bpmneventnum (unique), while
            // cols[4] processnum, cols[5] versionnum and cols[2] eventdate each get a non-unique
            // single-column index. Inserting or reordering entries in cols would point these
            // indexes at the wrong columns.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("bpmnprocessauditlog1", new ColumnDefinition[] { cols[0] }, DbSpace.Transaction)
                        { IsUnique = true },
                    new IndexDefinition("bpmnprocessauditlog2", new ColumnDefinition[] { cols[4] }, DbSpace.Transaction),
                    new IndexDefinition("bpmnprocessauditlog3", new ColumnDefinition[] { cols[5] }, DbSpace.Transaction),
                    new IndexDefinition("bpmnprocessauditlog4", new ColumnDefinition[] { cols[2] }, DbSpace.Transaction), };
            // The transaction space is used for the table and every index, whereas bpmnprocess and
            // bpmnprocessconncond use the configuration space.
            return new TableDefinition("bpmnprocessauditlog", cols, indexes, DbSpace.Transaction, typeof(bpmnprocessauditlog), "dranerel");
        }
    }
}
