using Meldanix.Data;     
namespace FenteLor
{
    /// <summary>
    /// Instances can be serialized, but the static table definition is excluded, so a deserialized
    /// object still uses the definition already built in the receiving process.
    /// </summary>
    [ System.SerializableAttribute() ]
    // Class lbimsbatch maps to the lbimsbatch table in the database.
    // Object instances represent rows in the table and properties represent
    // values for the columns of the row.
    public sealed class lbimsbatch : DataObject
    {
        /// <summary>
        ///*BATCHNUM: The unique number assigned to a row in this table.
        /// </summary>
        private long _batchnum;
        /// <summary>
        ///*LOCKBOXNUM:  Foreign key
        /// </summary>
        private long _lockboxnum;
        /// <summary>
        ///*IMSDOCGROUPID: Document Type ID.
        /// </summary>
        private long _imsdocgroupid;
        /// <summary>
        ///*IMSWORKTYPE:  0 = Raw, 1 = Elements, 2 = Documents, etc.
        /// </summary>
        private long _imsworktype;
        /// <summary>
        ///*IMSBATCHID: ImageRUN's internal batch ID.
        /// </summary>
        private long _imsbatchid;
        /// <summary>
        ///*IMSBATCHNUM: ImageRUN's batch number.
        /// </summary>
        private long _imsbatchnum;
        /// <summary>
        ///*IMSBLOCKNUM: ImageRUN's Block number (1-10), allowing up to 10 batches of documents per lockbox.
        /// </summary>
        private long _imsblocknum;
        /// <summary>
        ///* 
        /// 
        ///Combination of LBOX, AGRP, DEPO and BGRP are used in conjunction with ImageRUN group header tags to create a unique batch structure.  Usually BGRP are matched to ImageRUN's BGRP, however the 
        ///remainder of the batch structure tags can differ from ImageRUN, depending on the processing workflow. Within a single batch, the tags can not be duplicated for images bearing the same look.
        ///Likewise, if a LBOX/AGRP/DEPO/BGRP combination is defined, ImageRUN must have the same combination.  However, defining a look for each 
        ///unique combination of the key tags is not required.  For example, LBOX/BGRP could be defined in one batch look, while the complete hierarchy, 
        ///LBOX/AGRP/DEPO/BGRP, will become a different look, although they share two common tags.
        ///
        /// </summary>
        private string _imsprocesstype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        ///*BATCHDATE
        /// </summary>
        private System.DateTime _batchdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        ///*SYSTEMDATE
        /// </summary>
        private System.DateTime _systemdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        ///*DEPOSITDATE
        /// </summary>
        private System.DateTime _depositdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        ///*PROCESSDATE
        /// </summary>
        private System.DateTime _processdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        ///*RECEIVEDDATE
        /// </summary>
        private System.DateTime _receiveddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        ///*CONSOLIDATIONDATE
        /// </summary>
        private System.DateTime _consolidationdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        ///*CONSOLIDATIONNUM
        /// </summary>
        private long _consolidationnum;
        /// <summary>
        ///*CONSOLIDATIONID
        /// </summary>
        private long _consolidationid;
        /// <summary>
        ///*CHECKCOUNT:  Number of checks in a batch.
        /// </summary>
        private long _checkcount;
        /// <summary>
        ///*CHECKTOTAL: Sum of all check amounts for checks in a batch.
        /// </summary>
        private decimal _checktotal;
        /// <summary>
        ///*STUBCOUNT: Number of infolines for a batch.
        /// </summary>
        private long _stubcount;
        /// <summary>
        ///*STUBTOTAL: Sum of all stub amounts for infolines in the batch.
        /// </summary>
        private decimal _stubtotal;
        /// <summary>
        ///*ITEMCOUNT: Item Count accounting.
        /// </summary>
        private long _itemcount;
        /// <summary>
        ///*P1OPERATORID: Operator for Pass-1.
        /// </summary>
        private string _p1operatorid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        ///*P1STATIONID: Station the Operator logged onto for Pass-1.
        /// </summary>
        private long _p1stationid;
        /// <summary>
        ///*P2OPERATORID: Operator for Pass-2.
        /// </summary>
        private string _p2operatorid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        ///*P2STATIONID: Station the Operator logged onto for Pass-2.
        /// </summary>
        private long _p2stationid;
        /// <summary>
        ///*HOSTFILEID: Unique reference to a record in lbhostfile. Allows any host to be attached to a batch.
        /// </summary>
        private long _hostfileid;
        /// <summary>
        ///*WORKFLOWID: CRTTIMESTAMP:
        /// </summary>
        private long _workflowid;
        // Allows declarative references to the table and property names
        /// <summary>
        /// Static class that holds the names of the columns in the table lbimsbatch
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// *BATCHNUM: The unique number assigned to a row in this table.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM =
                DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            /// <summary>
            /// *LOCKBOXNUM:  Foreign key
            /// </summary>
            public static readonly IntegerColumn LOCKBOXNUM =
                DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            /// <summary>
            /// *IMSDOCGROUPID: Document Type ID.
            /// </summary>
            public static readonly IntegerColumn IMSDOCGROUPID =
                DatabaseColumn.Create<IntegerColumn>("imsdocgroupid", _tableDef);
            /// <summary>
            /// *IMSWORKTYPE:  0 = Raw, 1 = Elements, 2 = Documents, etc.
            /// </summary>
            public static readonly IntegerColumn IMSWORKTYPE =
                DatabaseColumn.Create<IntegerColumn>("imsworktype", _tableDef);
            /// <summary>
            /// *IMSBATCHID: ImageRUN's internal batch ID.
            /// </summary>
            public static readonly IntegerColumn IMSBATCHID =
                DatabaseColumn.Create<IntegerColumn>("imsbatchid", _tableDef);
            /// <summary>
            /// *IMSBATCHNUM: ImageRUN's batch number.
            /// </summary>
            public static readonly IntegerColumn IMSBATCHNUM =
                DatabaseColumn.Create<IntegerColumn>("imsbatchnum", _tableDef);
            /// <summary>
            /// *IMSBLOCKNUM: ImageRUN's Block number (1-10), allowing up to 10 batches of documents per lockbox.
            /// </summary>
            public static readonly IntegerColumn IMSBLOCKNUM =
                DatabaseColumn.Create<IntegerColumn>("imsblocknum", _tableDef);
            /// <summary>
            /// *
            /// 
            ///Combination of LBOX, AGRP, DEPO and BGRP are used in conjunction with ImageRUN group header tags to create a unique batch structure.  Usually BGRP are matched to ImageRUN's BGRP, however the 
            ///remainder of the batch structure tags can differ from ImageRUN, depending on the processing workflow. Within a single batch, the tags can not be duplicated for images bearing the same look.
            ///Likewise, if a LBOX/AGRP/DEPO/BGRP combination is defined, ImageRUN must have the same combination.  However, defining a look for each 
            ///unique combination of the key tags is not required.  For example, LBOX/BGRP could be defined in one batch look, while the complete hierarchy, 
            ///LBOX/AGRP/DEPO/BGRP, will become a different look, although they share two common tags.
            ///
            /// </summary>
            public static readonly CharColumn IMSPROCESSTYPE =
                DatabaseColumn.Create<CharColumn>("imsprocesstype", _tableDef);
            /// <summary>
            /// *BATCHDATE
            /// </summary>
            public static readonly DateTimeColumn BATCHDATE =
                DatabaseColumn.Create<DateTimeColumn>("batchdate", _tableDef);
            /// <summary>
            /// *SYSTEMDATE
            /// </summary>
            public static readonly DateTimeColumn SYSTEMDATE =
                DatabaseColumn.Create<DateTimeColumn>("systemdate", _tableDef);
            /// <summary>
            /// *DEPOSITDATE
            /// </summary>
            public static readonly DateTimeColumn DEPOSITDATE =
                DatabaseColumn.Create<DateTimeColumn>("depositdate", _tableDef);
            /// <summary>
            /// *PROCESSDATE
            /// </summary>
            public static readonly DateTimeColumn PROCESSDATE =
                DatabaseColumn.Create<DateTimeColumn>("processdate", _tableDef);
            /// <summary>
            /// *RECEIVEDDATE
            /// </summary>
            public static readonly DateTimeColumn RECEIVEDDATE =
                DatabaseColumn.Create<DateTimeColumn>("receiveddate", _tableDef);
            /// <summary>
            /// *CONSOLIDATIONDATE
            /// </summary>
            public static readonly DateTimeColumn CONSOLIDATIONDATE =
                DatabaseColumn.Create<DateTimeColumn>("consolidationdate", _tableDef);
            /// <summary>
            /// *CONSOLIDATIONNUM
            /// </summary>
            public static readonly IntegerColumn CONSOLIDATIONNUM =
                DatabaseColumn.Create<IntegerColumn>("consolidationnum", _tableDef);
            /// <summary>
            /// *CONSOLIDATIONID
            /// </summary>
            public static readonly IntegerColumn CONSOLIDATIONID =
                DatabaseColumn.Create<IntegerColumn>("consolidationid", _tableDef);
            /// <summary>
            /// *CHECKCOUNT:  Number of checks in a batch.
            /// </summary>
            public static readonly IntegerColumn CHECKCOUNT =
                DatabaseColumn.Create<IntegerColumn>("checkcount", _tableDef);
            /// <summary>
            /// *CHECKTOTAL: Sum of all check amounts for checks in a batch.
            /// </summary>
            public static readonly CurrencyColumn CHECKTOTAL =
                DatabaseColumn.Create<CurrencyColumn>("checktotal", _tableDef);
            /// <summary>
            /// *STUBCOUNT: Number of infolines for a batch.
            /// </summary>
            public static readonly IntegerColumn STUBCOUNT =
                DatabaseColumn.Create<IntegerColumn>("stubcount", _tableDef);
            /// <summary>
            /// *STUBTOTAL: Sum of all stub amounts for infolines in the batch.
            /// </summary>
            public static readonly CurrencyColumn STUBTOTAL =
                DatabaseColumn.Create<CurrencyColumn>("stubtotal", _tableDef);
            /// <summary>
            /// *ITEMCOUNT: Item Count accounting.
            /// </summary>
            public static readonly IntegerColumn ITEMCOUNT =
                DatabaseColumn.Create<IntegerColumn>("itemcount", _tableDef);
            /// <summary>
            /// *P1OPERATORID: Operator for Pass-1.
            /// </summary>
            public static readonly CharColumn P1OPERATORID =
                DatabaseColumn.Create<CharColumn>("p1operatorid", _tableDef);
            /// <summary>
            /// *P1STATIONID: Station the Operator logged onto for Pass-1.
            /// </summary>
            public static readonly IntegerColumn P1STATIONID =
                DatabaseColumn.Create<IntegerColumn>("p1stationid", _tableDef);
            /// <summary>
            /// *P2OPERATORID: Operator for Pass-2.
            /// </summary>
            public static readonly CharColumn P2OPERATORID =
                DatabaseColumn.Create<CharColumn>("p2operatorid", _tableDef);
            /// <summary>
            /// *P2STATIONID: Station the Operator logged onto for Pass-2.
            /// </summary>
            public static readonly IntegerColumn P2STATIONID =
                DatabaseColumn.Create<IntegerColumn>("p2stationid", _tableDef);
            /// <summary>
            /// *HOSTFILEID: Unique reference to a record in lbhostfile. Allows any host to be attached to a batch.
            /// </summary>
            public static readonly IntegerColumn HOSTFILEID =
                DatabaseColumn.Create<IntegerColumn>("hostfileid", _tableDef);
            /// <summary>
            /// *WORKFLOWID: CRTTIMESTAMP:
            /// </summary>
            public static readonly IntegerColumn WORKFLOWID =
                DatabaseColumn.Create<IntegerColumn>("workflowid", _tableDef);
            // A convenience object to allow referencing all of the columns in the query.
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    BATCHNUM, 
                    LOCKBOXNUM, 
                    IMSDOCGROUPID, 
                    IMSWORKTYPE, 
                    IMSBATCHID, 
                    IMSBATCHNUM, 
                    IMSBLOCKNUM, 
                    IMSPROCESSTYPE, 
                    BATCHDATE, 
                    SYSTEMDATE, 
                    DEPOSITDATE, 
                    PROCESSDATE, 
                    RECEIVEDDATE, 
                    CONSOLIDATIONDATE, 
                    CONSOLIDATIONNUM, 
                    CONSOLIDATIONID, 
                    CHECKCOUNT, 
                    CHECKTOTAL, 
                    STUBCOUNT, 
                    STUBTOTAL, 
                    ITEMCOUNT, 
                    P1OPERATORID, 
                    P1STATIONID, 
                    P2OPERATORID, 
                    P2STATIONID, 
                    HOSTFILEID, 
                    WORKFLOWID
                }
            );
        }
        // Allows declarative references to the column names
        /// <summary>
        /// Static class that holds the names of the columns in the table lbimsbatch
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// *BATCHNUM: The unique number assigned to a row in this table.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            /// <summary>
            /// *LOCKBOXNUM:  Foreign key
            /// </summary>
            public const string LOCKBOXNUM = "lockboxnum";
            /// <summary>
            /// *IMSDOCGROUPID: Document Type ID.
            /// </summary>
            public const string IMSDOCGROUPID = "imsdocgroupid";
            /// <summary>
            /// *IMSWORKTYPE:  0 = Raw, 1 = Elements, 2 = Documents, etc.
            /// </summary>
            public const string IMSWORKTYPE = "imsworktype";
            /// <summary>
            /// *IMSBATCHID: ImageRUN's internal batch ID.
            /// </summary>
            public const string IMSBATCHID = "imsbatchid";
            /// <summary>
            /// *IMSBATCHNUM: ImageRUN's batch number.
            /// </summary>
            public const string IMSBATCHNUM = "imsbatchnum";
            /// <summary>
            /// *IMSBLOCKNUM: ImageRUN's Block number (1-10), allowing up to 10 batches of documents per lockbox.
            /// </summary>
            public const string IMSBLOCKNUM = "imsblocknum";
            /// <summary>
            /// *
            /// 
            ///Combination of LBOX, AGRP, DEPO and BGRP are used in conjunction with ImageRUN group header tags to create a unique batch structure.  Usually BGRP are matched to ImageRUN's BGRP, however the 
            ///remainder of the batch structure tags can differ from ImageRUN, depending on the processing workflow. Within a single batch, the tags can not be duplicated for images bearing the same look.
            ///Likewise, if a LBOX/AGRP/DEPO/BGRP combination is defined, ImageRUN must have the same combination.  However, defining a look for each 
            ///unique combination of the key tags is not required.  For example, LBOX/BGRP could be defined in one batch look, while the complete hierarchy, 
            ///LBOX/AGRP/DEPO/BGRP, will become a different look, although they share two common tags.
            ///
            /// </summary>
            public const string IMSPROCESSTYPE = "imsprocesstype";
            /// <summary>
            /// *BATCHDATE
            /// </summary>
            public const string BATCHDATE = "batchdate";
            /// <summary>
            /// *SYSTEMDATE
            /// </summary>
            public const string SYSTEMDATE = "systemdate";
            /// <summary>
            /// *DEPOSITDATE
            /// </summary>
            public const string DEPOSITDATE = "depositdate";
            /// <summary>
            /// *PROCESSDATE
            /// </summary>
            public const string PROCESSDATE = "processdate";
            /// <summary>
            /// *RECEIVEDDATE
            /// </summary>
            public const string RECEIVEDDATE = "receiveddate";
            /// <summary>
            /// *CONSOLIDATIONDATE
            /// </summary>
            public const string CONSOLIDATIONDATE = "consolidationdate";
            /// <summary>
            /// *CONSOLIDATIONNUM
            /// </summary>
            public const string CONSOLIDATIONNUM = "consolidationnum";
            /// <summary>
            /// *CONSOLIDATIONID
            /// </summary>
            public const string CONSOLIDATIONID = "consolidationid";
            /// <summary>
            /// *CHECKCOUNT:  Number of checks in a batch.
            /// </summary>
            public const string CHECKCOUNT = "checkcount";
            /// <summary>
            /// *CHECKTOTAL: Sum of all check amounts for checks in a batch.
            /// </summary>
            public const string CHECKTOTAL = "checktotal";
            /// <summary>
            /// *STUBCOUNT: Number of infolines for a batch.
            /// </summary>
            public const string STUBCOUNT = "stubcount";
            /// <summary>
            /// *STUBTOTAL: Sum of all stub amounts for infolines in the batch.
            /// </summary>
            public const string STUBTOTAL = "stubtotal";
            /// <summary>
            /// *ITEMCOUNT: Item Count accounting.
            /// </summary>
            public const string ITEMCOUNT = "itemcount";
            /// <summary>
            /// *P1OPERATORID: Operator for Pass-1.
            /// </summary>
            public const string P1OPERATORID = "p1operatorid";
            /// <summary>
            /// *P1STATIONID: Station the Operator logged onto for Pass-1.
            /// </summary>
            public const string P1STATIONID = "p1stationid";
            /// <summary>
            /// *P2OPERATORID: Operator for Pass-2.
            /// </summary>
            public const string P2OPERATORID = "p2operatorid";
            /// <summary>
            /// *P2STATIONID: Station the Operator logged onto for Pass-2.
            /// </summary>
            public const string P2STATIONID = "p2stationid";
            /// <summary>
            /// *HOSTFILEID: Unique reference to a record in lbhostfile. Allows any host to be attached to a batch.
            /// </summary>
            public const string HOSTFILEID = "hostfileid";
            /// <summary>
            /// *WORKFLOWID: CRTTIMESTAMP:
            /// </summary>
            public const string WORKFLOWID = "workflowid";
        }
        /// <summary>
        /// _tableDef must be declared after the Columns class is written but is read by every
        /// Columns field initializer; the nested class's static fields are initialized on first
        /// access to Columns, which happens after this outer static field has been assigned by
        /// initTableDef(). If Columns were touched during initTableDef itself, those column
        /// references would be created against a null table definition.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        // Static _tableDef variable holds the table definition as a TableDefinition object.
        // This object is used to generate database queries and also maintain this templates
        // referential integrity.
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The parameterless constructor is required so the data layer can create instances before
        /// mapping column values into them; fields keep their declared defaults until then.
        /// </summary>
        public lbimsbatch()
        {
        }
        /// <summary>
        /// Returns the single static definition rather than building one, so every instance
        /// describes the same table and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long batchnum
        {
            get
            {
                return this._batchnum;
            }
            set
            {
                // Writes go through setFieldIfDifferent so assigning the value a property already
                // holds does not mark the row dirty; the name string must equal the column name or
                // change tracking points at the wrong column.
                setFieldIfDifferent<long>(ref _batchnum, value, "batchnum");
            }
        }
        public long lockboxnum
        {
            get
            {
                return this._lockboxnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _lockboxnum, value, "lockboxnum");
            }
        }
        public long imsdocgroupid
        {
            get
            {
                return this._imsdocgroupid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _imsdocgroupid, value, "imsdocgroupid");
            }
        }
        public long imsworktype
        {
            get
            {
                return this._imsworktype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _imsworktype, value, "imsworktype");
            }
        }
        public long imsbatchid
        {
            get
            {
                return this._imsbatchid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _imsbatchid, value, "imsbatchid");
            }
        }
        public long imsbatchnum
        {
            get
            {
                return this._imsbatchnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _imsbatchnum, value, "imsbatchnum");
            }
        }
        public long imsblocknum
        {
            get
            {
                return this._imsblocknum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _imsblocknum, value, "imsblocknum");
            }
        }
        public string imsprocesstype
        {
            get
            {
                return this._imsprocesstype;
            }
            set
            {
                // String columns start from the shared default string rather than null, so a new
                // row that is never assigned still carries that default into an insert.
                setFieldIfDifferent<string>(ref _imsprocesstype, value, "imsprocesstype");
            }
        }
        public System.DateTime batchdate
        {
            get
            {
                return this._batchdate;
            }
            set
            {
                // Date fields start from the shared default date instead of DateTime.MinValue;
                // code that tests whether a date was set should compare against that default.
                setFieldIfDifferent<System.DateTime>(ref _batchdate, value, "batchdate");
            }
        }
        public System.DateTime systemdate
        {
            get
            {
                return this._systemdate;
            }
            set
            {
                setFieldIfDifferent<System.DateTime>(ref _systemdate, value, "systemdate");
            }
        }
        public System.DateTime depositdate
        {
            get
            {
                return this._depositdate;
            }
            set
            {
                setFieldIfDifferent<System.DateTime>(ref _depositdate, value, "depositdate");
            }
        }
        public System.DateTime processdate
        {
            get
            {
                return this._processdate;
            }
            set
            {
                setFieldIfDifferent<System.DateTime>(ref _processdate, value, "processdate");
            }
        }
        public System.DateTime receiveddate
        {
            get
            {
                return this._receiveddate;
            }
            set
            {
                setFieldIfDifferent<System.DateTime>(ref _receiveddate, value, "receiveddate");
            }
        }
        public System.DateTime consolidationdate
        {
            get
            {
                return this._consolidationdate;
            }
            set
            {
                setFieldIfDifferent<System.DateTime>(ref _consolidationdate, value, "consolidationdate");
            }
        }
        public long consolidationnum
        {
            get
            {
                return this._consolidationnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _consolidationnum, value, "consolidationnum");
            }
        }
        public long consolidationid
        {
            get
            {
                return this._consolidationid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _consolidationid, value, "consolidationid");
            }
        }
        public long checkcount
        {
            get
            {
                return this._checkcount;
            }
            set
            {
                setFieldIfDifferent<long>(ref _checkcount, value, "checkcount");
            }
        }
        public decimal checktotal
        {
            get
            {
                return this._checktotal;
            }
            set
            {
                // Decimal comparison treats 10.0m and 10.00m as equal, so a change only in scale
                // does not mark checktotal dirty.
                setFieldIfDifferent<decimal>(ref _checktotal, value, "checktotal");
            }
        }
        public long stubcount
        {
            get
            {
                return this._stubcount;
            }
            set
            {
                setFieldIfDifferent<long>(ref _stubcount, value, "stubcount");
            }
        }
        public decimal stubtotal
        {
            get
            {
                return this._stubtotal;
            }
            set
            {
                setFieldIfDifferent<decimal>(ref _stubtotal, value, "stubtotal");
            }
        }
        public long itemcount
        {
            get
            {
                return this._itemcount;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itemcount, value, "itemcount");
            }
        }
        public string p1operatorid
        {
            get
            {
                return this._p1operatorid;
            }
            set
            {
                setFieldIfDifferent<string>(ref _p1operatorid, value, "p1operatorid");
            }
        }
        public long p1stationid
        {
            get
            {
                return this._p1stationid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _p1stationid, value, "p1stationid");
            }
        }
        public string p2operatorid
        {
            get
            {
                return this._p2operatorid;
            }
            set
            {
                setFieldIfDifferent<string>(ref _p2operatorid, value, "p2operatorid");
            }
        }
        public long p2stationid
        {
            get
            {
                return this._p2stationid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _p2stationid, value, "p2stationid");
            }
        }
        public long hostfileid
        {
            get
            {
                return this._hostfileid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _hostfileid, value, "hostfileid");
            }
        }
        public long workflowid
        {
            get
            {
                return this._workflowid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _workflowid, value, "workflowid");
            }
        }
        /// <summary>
        /// The table name is cached after the first read and taken from the type name, so it is
        /// "lbimsbatch" and follows any rename of the class. Two threads racing on the first read
        /// both compute the same string, so the cache stays consistent.
        /// </summary>
        private static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(lbimsbatch).Name;
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each private field by reference to its typed column, so loading
            // a row writes the fields directly and bypasses setFieldIfDifferent; values read from
            // the database are therefore not marked as changed.
            builder.SetMapAction((objectMapper) =>
            {
                // Every field in the class must appear here exactly once; a field left out is
                // silently never read from or written to the database, and mapping two fields to
                // one column makes the later one win on load.
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref _imsdocgroupid, Columns.IMSDOCGROUPID);
                objectMapper.MapColumn(ref _imsworktype, Columns.IMSWORKTYPE);
                objectMapper.MapColumn(ref _imsbatchid, Columns.IMSBATCHID);
                objectMapper.MapColumn(ref _imsbatchnum, Columns.IMSBATCHNUM);
                objectMapper.MapColumn(ref _imsblocknum, Columns.IMSBLOCKNUM);
                objectMapper.MapColumn(ref _imsprocesstype, Columns.IMSPROCESSTYPE);
                objectMapper.MapColumn(ref _batchdate, Columns.BATCHDATE);
                objectMapper.MapColumn(ref _systemdate, Columns.SYSTEMDATE);
                objectMapper.MapColumn(ref _depositdate, Columns.DEPOSITDATE);
                objectMapper.MapColumn(ref _processdate, Columns.PROCESSDATE);
                objectMapper.MapColumn(ref _receiveddate, Columns.RECEIVEDDATE);
                objectMapper.MapColumn(ref _consolidationdate, Columns.CONSOLIDATIONDATE);
                objectMapper.MapColumn(ref _consolidationnum, Columns.CONSOLIDATIONNUM);
                objectMapper.MapColumn(ref _consolidationid, Columns.CONSOLIDATIONID);
                objectMapper.MapColumn(ref _checkcount, Columns.CHECKCOUNT);
                objectMapper.MapColumn(ref _checktotal, Columns.CHECKTOTAL);
                objectMapper.MapColumn(ref _stubcount, Columns.STUBCOUNT);
                objectMapper.MapColumn(ref _stubtotal, Columns.STUBTOTAL);
                objectMapper.MapColumn(ref _itemcount, Columns.ITEMCOUNT);
                objectMapper.MapColumn(ref _p1operatorid, Columns.P1OPERATORID);
                objectMapper.MapColumn(ref _p1stationid, Columns.P1STATIONID);
                objectMapper.MapColumn(ref _p2operatorid, Columns.P2OPERATORID);
                objectMapper.MapColumn(ref _p2stationid, Columns.P2STATIONID);
                objectMapper.MapColumn(ref _hostfileid, Columns.HOSTFILEID);
                objectMapper.MapColumn(ref _workflowid, Columns.WORKFLOWID);
            }
            );
        }
        /// <summary>
        /// Left empty because batchnum is not drawn from a max-number key; callers relying on this
        /// to assign a key get no value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returning false keeps key handling on the standard path of the base class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Builds the table layout once per process; it runs from the static field initializer, so
        /// any exception here surfaces as a TypeInitializationException and makes the whole type
        /// unusable. Column names given here must match the strings in Columns and ColumnNames
        /// exactly, because the typed columns are looked up by name against this definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // batchnum is the sole primary key and is not an identity column, so the database
            // never assigns it; the caller must set a unique value before inserting, since
            // SetMaxnumKey does nothing for this table.
            ColumnDefinition batchnum = new ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer);
            batchnum.Property = "_batchnum";
            batchnum.IsPrimary = true;
            batchnum.IsIdentity = false;
            // A MaxNumKey of zero on every column, together with UseNonStandardKeyGeneration
            // returning false, means no column here is tied to a max-number key counter.
            batchnum.MaxNumKey = 0;
            ColumnDefinition lockboxnum = new ColumnDefinition("lockboxnum", Meldanix.Data.DataType.Integer);
            lockboxnum.Property = "_lockboxnum";
            lockboxnum.IsPrimary = false;
            lockboxnum.IsIdentity = false;
            lockboxnum.MaxNumKey = 0;
            ColumnDefinition imsdocgroupid = new ColumnDefinition("imsdocgroupid", Meldanix.Data.DataType.Integer);
            imsdocgroupid.Property = "_imsdocgroupid";
            imsdocgroupid.IsPrimary = false;
            imsdocgroupid.IsIdentity = false;
            imsdocgroupid.MaxNumKey = 0;
            ColumnDefinition imsworktype = new ColumnDefinition("imsworktype", Meldanix.Data.DataType.Integer);
            imsworktype.Property = "_imsworktype";
            imsworktype.IsPrimary = false;
            imsworktype.IsIdentity = false;
            imsworktype.MaxNumKey = 0;
            ColumnDefinition imsbatchid = new ColumnDefinition("imsbatchid", Meldanix.Data.DataType.Integer);
            imsbatchid.Property = "_imsbatchid";
            imsbatchid.IsPrimary = false;
            imsbatchid.IsIdentity = false;
            imsbatchid.MaxNumKey = 0;
            ColumnDefinition imsbatchnum = new ColumnDefinition("imsbatchnum", Meldanix.Data.DataType.Integer);
            imsbatchnum.Property = "_imsbatchnum";
            imsbatchnum.IsPrimary = false;
            imsbatchnum.IsIdentity = false;
            imsbatchnum.MaxNumKey = 0;
            ColumnDefinition imsblocknum = new ColumnDefinition("imsblocknum", Meldanix.Data.DataType.Integer);
            imsblocknum.Property = "_imsblocknum";
            imsblocknum.IsPrimary = false;
            imsblocknum.IsIdentity = false;
            imsblocknum.MaxNumKey = 0;
            // The length 12 caps imsprocesstype; a longer value assigned through the property is
            // not trimmed by this class, so the limit is enforced only where the row is written.
            ColumnDefinition imsprocesstype = new ColumnDefinition("imsprocesstype", Meldanix.Data.DataType.Char, 12);
            imsprocesstype.Property = "_imsprocesstype";
            imsprocesstype.IsPrimary = false;
            imsprocesstype.IsIdentity = false;
            imsprocesstype.MaxNumKey = 0;
            ColumnDefinition batchdate = new ColumnDefinition("batchdate", Meldanix.Data.DataType.DateTime);
            batchdate.Property = "_batchdate";
            batchdate.IsPrimary = false;
            batchdate.IsIdentity = false;
            batchdate.MaxNumKey = 0;
            ColumnDefinition systemdate = new ColumnDefinition("systemdate", Meldanix.Data.DataType.DateTime);
            systemdate.Property = "_systemdate";
            systemdate.IsPrimary = false;
            systemdate.IsIdentity = false;
            systemdate.MaxNumKey = 0;
            ColumnDefinition depositdate = new ColumnDefinition("depositdate", Meldanix.Data.DataType.DateTime);
            depositdate.Property = "_depositdate";
            depositdate.IsPrimary = false;
            depositdate.IsIdentity = false;
            depositdate.MaxNumKey = 0;
            ColumnDefinition processdate = new ColumnDefinition("processdate", Meldanix.Data.DataType.DateTime);
            processdate.Property = "_processdate";
            processdate.IsPrimary = false;
            processdate.IsIdentity = false;
            processdate.MaxNumKey = 0;
            ColumnDefinition receiveddate = new ColumnDefinition("receiveddate", Meldanix.Data.DataType.DateTime);
            receiveddate.Property = "_receiveddate";
            receiveddate.IsPrimary = false;
            receiveddate.IsIdentity = false;
            receiveddate.MaxNumKey = 0;
            ColumnDefinition consolidationdate = new ColumnDefinition("consolidationdate", Meldanix.Data.DataType.DateTime);
            consolidationdate.Property = "_consolidationdate";
            consolidationdate.IsPrimary = false;
            consolidationdate.IsIdentity = false;
            consolidationdate.MaxNumKey = 0;
            ColumnDefinition consolidationnum = new ColumnDefinition("consolidationnum", Meldanix.Data.DataType.Integer);
            consolidationnum.Property = "_consolidationnum";
            consolidationnum.IsPrimary = false;
            consolidationnum.IsIdentity = false;
            consolidationnum.MaxNumKey = 0;
            ColumnDefinition consolidationid = new ColumnDefinition("consolidationid", Meldanix.Data.DataType.Integer);
            consolidationid.Property = "_consolidationid";
            consolidationid.IsPrimary = false;
            consolidationid.IsIdentity = false;
            consolidationid.MaxNumKey = 0;
            ColumnDefinition checkcount = new ColumnDefinition("checkcount", Meldanix.Data.DataType.Integer);
            checkcount.Property = "_checkcount";
            checkcount.IsPrimary = false;
            checkcount.IsIdentity = false;
            checkcount.MaxNumKey = 0;
            // Currency columns pair with the decimal fields, so check and stub totals keep exact
            // cents rather than binary floating-point rounding.
            ColumnDefinition checktotal = new ColumnDefinition("checktotal", Meldanix.Data.DataType.Currency);
            checktotal.Property = "_checktotal";
            checktotal.IsPrimary = false;
            checktotal.IsIdentity = false;
            checktotal.MaxNumKey = 0;
            ColumnDefinition stubcount = new ColumnDefinition("stubcount", Meldanix.Data.DataType.Integer);
            stubcount.Property = "_stubcount";
            stubcount.IsPrimary = false;
            stubcount.IsIdentity = false;
            stubcount.MaxNumKey = 0;
            ColumnDefinition stubtotal = new ColumnDefinition("stubtotal", Meldanix.Data.DataType.Currency);
            stubtotal.Property = "_stubtotal";
            stubtotal.IsPrimary = false;
            stubtotal.IsIdentity = false;
            stubtotal.MaxNumKey = 0;
            ColumnDefinition itemcount = new ColumnDefinition("itemcount", Meldanix.Data.DataType.Integer);
            itemcount.Property = "_itemcount";
            itemcount.IsPrimary = false;
            itemcount.IsIdentity = false;
            itemcount.MaxNumKey = 0;
            // Both operator id columns share the 12-character limit of imsprocesstype; keep the
            // pass-1 and pass-2 definitions in step if one changes.
            ColumnDefinition p1operatorid = new ColumnDefinition("p1operatorid", Meldanix.Data.DataType.Char, 12);
            p1operatorid.Property = "_p1operatorid";
            p1operatorid.IsPrimary = false;
            p1operatorid.IsIdentity = false;
            p1operatorid.MaxNumKey = 0;
            ColumnDefinition p1stationid = new ColumnDefinition("p1stationid", Meldanix.Data.DataType.Integer);
            p1stationid.Property = "_p1stationid";
            p1stationid.IsPrimary = false;
            p1stationid.IsIdentity = false;
            p1stationid.MaxNumKey = 0;
            ColumnDefinition p2operatorid = new ColumnDefinition("p2operatorid", Meldanix.Data.DataType.Char, 12);
            p2operatorid.Property = "_p2operatorid";
            p2operatorid.IsPrimary = false;
            p2operatorid.IsIdentity = false;
            p2operatorid.MaxNumKey = 0;
            ColumnDefinition p2stationid = new ColumnDefinition("p2stationid", Meldanix.Data.DataType.Integer);
            p2stationid.Property = "_p2stationid";
            p2stationid.IsPrimary = false;
            p2stationid.IsIdentity = false;
            p2stationid.MaxNumKey = 0;
            ColumnDefinition hostfileid = new ColumnDefinition("hostfileid", Meldanix.Data.DataType.Integer);
            hostfileid.Property = "_hostfileid";
            hostfileid.IsPrimary = false;
            hostfileid.IsIdentity = false;
            hostfileid.MaxNumKey = 0;
            ColumnDefinition workflowid = new ColumnDefinition("workflowid", Meldanix.Data.DataType.Integer);
            workflowid.Property = "_workflowid";
            workflowid.IsPrimary = false;
            workflowid.IsIdentity = false;
            workflowid.MaxNumKey = 0;
            // lbimsbatch1 indexes the primary key column alone and matches the IsPrimary flag on
            // batchnum.
            Meldanix.Data.IndexDefinition lbimsbatch1 = new Meldanix.Data.IndexDefinition("lbimsbatch1", new Meldanix.Data.ColumnDefinition[] {
                        batchnum}, Meldanix.Data.DbSpace.Primary);
            // lbimsbatch2 orders by imsbatchid first and batchdate second, so it serves lookups by
            // imsbatchid alone or by both columns, but not by batchdate alone. Reordering the
            // array changes which queries it can serve.
            Meldanix.Data.IndexDefinition lbimsbatch2 = new Meldanix.Data.IndexDefinition("lbimsbatch2", new Meldanix.Data.ColumnDefinition[] {
                        imsbatchid,
                        batchdate}, Meldanix.Data.DbSpace.Primary);
            // The column array order here should match the order in Columns.All and in
            // InitializeColumns; the last two arguments bind the definition to this type and to
            // the "dranerel" owner, so renaming the class changes that binding.
            TableDefinition tableDef = new TableDefinition("lbimsbatch", new ColumnDefinition[] {
                        batchnum,
                        lockboxnum,
                        imsdocgroupid,
                        imsworktype,
                        imsbatchid,
                        imsbatchnum,
                        imsblocknum,
                        imsprocesstype,
                        batchdate,
                        systemdate,
                        depositdate,
                        processdate,
                        receiveddate,
                        consolidationdate,
                        consolidationnum,
                        consolidationid,
                        checkcount,
                        checktotal,
                        stubcount,
                        stubtotal,
                        itemcount,
                        p1operatorid,
                        p1stationid,
                        p2operatorid,
                        p2stationid,
                        hostfileid,
                        workflowid}, new IndexDefinition[] {
                        lbimsbatch1,
                        lbimsbatch2}, Meldanix.Data.DbSpace.Primary, typeof(lbimsbatch), "dranerel");
            // The returned definition is shared by every instance through GetTableDefinition, so
            // it must not be modified per row.
            return tableDef;
        }
    }
}
