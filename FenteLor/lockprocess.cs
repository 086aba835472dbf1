/*
 * Maps rows of the lockprocess table onto a DataObject, keyed only by batchnum, with usernum,
 * locktime, status and locktype stored alongside. Because batchnum is the sole primary key column,
 * a second row for the same batchnum would conflict with the key. initTableDef builds the
 * definition once from the static initializer, and Columns derives typed handles from it.
 * InitializeColumns binds each field by reference to its handle, so the mapper fills and reads the
 * fields in place.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    
    [Serializable()]
    public sealed class lockprocess : DataObject
    {
        
        #region Fields and Constructors
        
        /// <summary>
        /// Shared by every instance; Columns reads it, and that read runs this type's static
        /// initializer first, so the handles are always built against a set definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private long _batchnum;
        
        private long _usernum;
        
        /// <summary>
        /// Initialized from the shared default date, so a batch lock that is created without a time
        /// stores that value instead of default(DateTime).
        /// </summary>
        private DateTime _locktime = Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private long _status;
        
        private long _locktype;
        
        private static string _tableName;
        #endregion

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties
        /// <summary>
        /// Landlord: batch.batchnum
        /// Primary key. The batch record that is locked. i

        /// </summary>			
        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _batchnum, value, "batchnum");
            }
        }
        
        /// <summary>
        /// Landlord: name.namenum
        /// Id of the user who has the batch locked. i

        /// </summary>			
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                base.setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }
        
        /// <summary>
        /// Date and time batch was locked.
        /// For internal use.

        /// </summary>			
        public DateTime locktime
        {
            get
            {
                return _locktime;
            }
            set
            {
                base.setFieldIfDifferent(ref _locktime, value, "locktime");
            }
        }
        
        /// <summary>
        /// Batch status at time of locking.
        /// For internal use.

        /// </summary>			
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                base.setFieldIfDifferent(ref _status, value, "status");
            }
        }
        
        /// <summary>
        /// Batch sub-status when  lock was generated.
        /// For internal use.

        /// </summary>			
        public long locktype
        {
            get
            {
                return _locktype;
            }
            set
            {
                base.setFieldIfDifferent(ref _locktype, value, "locktype");
            }
        }
        #endregion
    
        #region Public Methods/Functions/Procedures
        /// <summary>
        /// Cached after the first read; typeof(lockprocess).Name gives "lockprocess", matching the
        /// table name passed in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof (lockprocess) .Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private Methods/Functions/Procedures
        // This sets up the data mapping.

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref together with the Columns handle of the same name, and
            // locktime uses the DateTimeColumn handle to match its DATETIME column.
            builder.SetMapAction( (IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _locktime, Columns.LOCKTIME);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _locktype, Columns.LOCKTYPE);
            });
        }

        /// <summary>
        /// Left empty: every column in initTableDef has MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        	
        internal static TableDefinition initTableDef()
        {
            // Only batchnum is marked IsPrimary. The setters store status and locktype without
            // checking them, so any long value is accepted.
            var columns = new ColumnDefinition[]{ new ColumnDefinition("batchnum", DataType.INTEGER) { Property="_batchnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("usernum", DataType.INTEGER) { Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("locktime", DataType.DATETIME) { Property="_locktime", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("status", DataType.INTEGER) { Property="_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("locktype", DataType.INTEGER) { Property="_locktype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }};
            				   
            // lockprocess1 covers columns[0], which is batchnum, and is not marked unique; one row
            // per batch rests on the primary key flag above.
            var indexes = new IndexDefinition[]{ new IndexDefinition("lockprocess1", new ColumnDefinition[]{columns[0]} , DbSpace.HSIINDEXLARGE)};
            return new TableDefinition("lockprocess", columns, indexes, DbSpace.HSIDATALARGE, typeof(lockprocess), "dranerel");
        }

        public static class Columns
        {
            public readonly static IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public readonly static DateTimeColumn LOCKTIME = DatabaseColumn.Create<DateTimeColumn>("locktime", _tableDef);
            public readonly static IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public readonly static IntegerColumn LOCKTYPE = DatabaseColumn.Create<IntegerColumn>("locktype", _tableDef);
            /// <summary>
            /// All must follow the five handles it combines, since static fields initialize in
            /// textual order and earlier ones would still be null.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(BATCHNUM, USERNUM, LOCKTIME, STATUS, LOCKTYPE);
        }
        
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string USERNUM = "usernum";
            public const string LOCKTIME = "locktime";
            public const string STATUS = "status";
            public const string LOCKTYPE = "locktype";
        }
    }
}
