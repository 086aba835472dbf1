/*
 * Maps rows of the lockkeys table onto a DataObject with seven columns. Four integer columns,
 * producttype, registernum, keynum and keykeytype, form the primary key; usernum, locktime and
 * sessionid are stored with them. initTableDef runs once from the static field initializer, and
 * the nested Columns class builds typed handles from that definition. InitializeColumns binds each
 * private field to its handle by reference, so the mapper reads and writes the fields directly. A
 * column's name must agree across its setter string, its ColumnDefinition, its Columns entry and
 * its ColumnNames constant.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    
    [Serializable()]
    public sealed class lockkeys : DataObject
    {
        
        #region Fields and Constructors

        /// <summary>
        /// Shared by all instances and read by Columns; reading it from Columns first runs this
        /// type's static initializer, so it is never null there.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private long _producttype;
        
        private long _registernum;
        
        private long _keynum;
        
        private long _keykeytype;
        
        private long _usernum;
        
        /// <summary>
        /// Starts at the shared default date rather than default(DateTime), so a new row that never
        /// sets locktime carries that value into the column.
        /// </summary>
        private DateTime _locktime = Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private long _sessionid;
        
        private static string _tableName;
        #endregion

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties
        /// <summary>
        /// Landlord: producttype.producttypenum
        /// Product type.      

        /// </summary>			
        public long producttype
        {
            get
            {
                return _producttype;
            }
            set
            {
                base.setFieldIfDifferent(ref _producttype, value, "producttype");
            }
        }
        
        /// <summary>
        /// Landlord: register.registernum
        /// Register number.      

        /// </summary>			
        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                base.setFieldIfDifferent(ref _registernum, value, "registernum");
            }
        }
        
        /// <summary>
        /// Landlord: number (registernum, numbertype=2)
        /// Key number     

        /// </summary>			
        public long keynum
        {
            get
            {
                return _keynum;
            }
            set
            {
                base.setFieldIfDifferent(ref _keynum, value, "keynum");
            }
        }
        
        /// <summary>
        /// Landlord: numbertype.numbertypenum
        /// Key type       

        /// </summary>			
        public long keykeytype
        {
            get
            {
                return _keykeytype;
            }
            set
            {
                base.setFieldIfDifferent(ref _keykeytype, value, "keykeytype");
            }
        }
        
        /// <summary>
        /// Landlord: name.namenum
        /// User number    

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
        /// lock time      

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
        /// Landlord: session.sessionid

        /// </summary>			
        public long sessionid
        {
            get
            {
                return _sessionid;
            }
            set
            {
                base.setFieldIfDifferent(ref _sessionid, value, "sessionid");
            }
        }
        #endregion
    
        #region Public Methods/Functions/Procedures
        /// <summary>
        /// Cached after the first read; the type name "lockkeys" equals the table name given in
        /// initTableDef, and renaming the class would make the two differ.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof (lockkeys) .Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private Methods/Functions/Procedures
        // This sets up the data mapping.

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so the mapper works on this instance's own storage. Each
            // field is paired with the Columns entry of the same name, and the DATETIME column
            // uses a DateTimeColumn handle.
            builder.SetMapAction( (IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _producttype, Columns.PRODUCTTYPE);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _keynum, Columns.KEYNUM);
                objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _locktime, Columns.LOCKTIME);
                objectMapper.MapColumn(ref _sessionid, Columns.SESSIONID);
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
            // The four columns marked IsPrimary form the key, in array order producttype,
            // registernum, keynum, keykeytype; the last three entries are ordinary columns.
            var columns = new ColumnDefinition[]{ new ColumnDefinition("producttype", DataType.INTEGER) { Property="_producttype", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("registernum", DataType.INTEGER) { Property="_registernum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("keynum", DataType.INTEGER) { Property="_keynum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("keykeytype", DataType.INTEGER) { Property="_keykeytype", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("usernum", DataType.INTEGER) { Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("locktime", DataType.DATETIME) { Property="_locktime", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("sessionid", DataType.INTEGER) { Property="_sessionid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }};
            				   
            // Indexes refer to columns by array position. lockkeys1 is keykeytype then keynum
            // (columns[3], columns[2]), unique and clustered; lockkeys2 is usernum, registernum,
            // producttype; lockkeys3 is sessionid, usernum. Because lockkeys1 is unique on only
            // two of the four key columns, rows keyed (1, 5, 7, 2) and (3, 9, 7, 2) collide on
            // keynum 7 and keykeytype 2, even though their primary keys differ.
            var indexes = new IndexDefinition[]{ new IndexDefinition("lockkeys1", new ColumnDefinition[]{columns[3], columns[2]} , DbSpace.HSIINDEXLARGE) { IsUnique=true, IsClustered=true }, 
                 new IndexDefinition("lockkeys2", new ColumnDefinition[]{columns[4], columns[1], columns[0]} , DbSpace.HSIINDEXLARGE), 
                 new IndexDefinition("lockkeys3", new ColumnDefinition[]{columns[6], columns[4]} , DbSpace.HSIINDEXLARGE)};
            // Table and indexes go in the large data and index spaces, unlike lockboxxitemtype,
            // which uses the standard ones.
            return new TableDefinition("lockkeys", columns, indexes, DbSpace.HSIDATALARGE, typeof(lockkeys), "dranerel");
        }

        public static class Columns
        {
            public readonly static IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>("producttype", _tableDef);
            public readonly static IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public readonly static IntegerColumn KEYNUM = DatabaseColumn.Create<IntegerColumn>("keynum", _tableDef);
            public readonly static IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
            public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public readonly static DateTimeColumn LOCKTIME = DatabaseColumn.Create<DateTimeColumn>("locktime", _tableDef);
            public readonly static IntegerColumn SESSIONID = DatabaseColumn.Create<IntegerColumn>("sessionid", _tableDef);
            /// <summary>
            /// All lists the handles in the same order as the column array, and it must stay below
            /// them because static initializers run top to bottom.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(PRODUCTTYPE, REGISTERNUM, KEYNUM, KEYKEYTYPE, USERNUM, LOCKTIME, SESSIONID);
        }
        
        public static class ColumnNames
        {
            public const string PRODUCTTYPE = "producttype";
            public const string REGISTERNUM = "registernum";
            public const string KEYNUM = "keynum";
            public const string KEYKEYTYPE = "keykeytype";
            public const string USERNUM = "usernum";
            public const string LOCKTIME = "locktime";
            public const string SESSIONID = "sessionid";
        }
    }
}
