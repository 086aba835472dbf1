/*
 * Maps one row of the prcheckout table onto a DataObject. Twelve private fields hold the column
 * values, and public properties expose them, sending every assignment through setFieldIfDifferent
 * along with the property's name. A static TableDefinition, built once by initTableDef, describes
 * the columns, primary key, indexes, dbspace and schema, and GetTableDefinition hands that single
 * definition to callers. The nested Columns class builds typed column objects against that
 * definition, and InitializeColumns binds each backing field by reference to its column, so the
 * definition, the Columns entries and the map action must all name the same twelve columns.
 * SetMaxnumKey fills the primary key only while it is still 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents the prcheckout Table.
    /// </summary>
    [Serializable]
    public sealed class prcheckout : DataObject
    {
        #region Variables

        /// <summary>
        /// Primary key column; the constructor leaves it at 0, which is the value SetMaxnumKey
        /// reads as no key assigned yet.
        /// </summary>
        private long _checkoutnum;
        private long _itemnum;
        private long _checkedout;
        private long _checkoutusernum;
        /// <summary>
        /// DateTime and string fields start at shared defaults from Common.Default rather than the
        /// language defaults of DateTime.MinValue and null; the long fields start at 0.
        /// </summary>
        private DateTime _datecheckedout = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _posessionusernum;
        private DateTime _expectreturndate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _checkinusernum;
        private DateTime _datecheckedin = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _reasonforrequest = Common.Default.ONBASE_DEFAULT_STRING;
        private string _pruniqueid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _delivmethodnum;

        /// <summary>
        /// Built once by the static initializer and shared by every instance; the nested Columns
        /// class passes this field to DatabaseColumn.Create, so all column objects refer to this
        /// one definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Stays null until TableName is first read, which then stores and reuses the name.
        /// </summary>
        private static string _tableName = null;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the prcheckout class.
        /// </summary>
        public prcheckout()
        {
        }

        /// <summary>
        /// Every instance returns the one definition built by initTableDef, so per-instance changes
        /// to column layout are not possible through this method.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion Constructors


        #region Generated Public Properties

        public long checkoutnum
        {
            get
            {
                return _checkoutnum;
            }
            
            set
            {
                // Each setter hands the backing field by reference, the new value and the property
                // name to setFieldIfDifferent instead of assigning the field directly; every
                // property below follows the same pattern.
                setFieldIfDifferent(ref _checkoutnum, value, nameof(checkoutnum));
            }
        }
        
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            
            set
            {
                setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
            }
        }
        
        public long checkedout
        {
            get
            {
                return _checkedout;
            }
            
            set
            {
                setFieldIfDifferent(ref _checkedout, value, nameof(checkedout));
            }
        }
        
        public long checkoutusernum
        {
            get
            {
                return _checkoutusernum;
            }
            
            set
            {
                setFieldIfDifferent(ref _checkoutusernum, value, nameof(checkoutusernum));
            }
        }
        
        public DateTime datecheckedout
        {
            get
            {
                return _datecheckedout;
            }
            
            set
            {
                setFieldIfDifferent(ref _datecheckedout, value, nameof(datecheckedout));
            }
        }
        
        public long posessionusernum
        {
            get
            {
                return _posessionusernum;
            }
            
            set
            {
                setFieldIfDifferent(ref _posessionusernum, value, nameof(posessionusernum));
            }
        }
        
        public DateTime expectreturndate
        {
            get
            {
                return _expectreturndate;
            }
            
            set
            {
                setFieldIfDifferent(ref _expectreturndate, value, nameof(expectreturndate));
            }
        }
        
        public long checkinusernum
        {
            get
            {
                return _checkinusernum;
            }
            
            set
            {
                setFieldIfDifferent(ref _checkinusernum, value, nameof(checkinusernum));
            }
        }
        
        public DateTime datecheckedin
        {
            get
            {
                return _datecheckedin;
            }
            
            set
            {
                setFieldIfDifferent(ref _datecheckedin, value, nameof(datecheckedin));
            }
        }
        
        /// <summary>
        /// Declared as Char with length 255 in initTableDef; this setter performs no length check
        /// of its own.
        /// </summary>
        public string reasonforrequest
        {
            get
            {
                return _reasonforrequest;
            }
            
            set
            {
                setFieldIfDifferent(ref _reasonforrequest, value, nameof(reasonforrequest));
            }
        }
        
        /// <summary>
        /// Declared as Char with length 30 in initTableDef; this setter performs no length check of
        /// its own.
        /// </summary>
        public string pruniqueid
        {
            get
            {
                return _pruniqueid;
            }
            
            set
            {
                setFieldIfDifferent(ref _pruniqueid, value, nameof(pruniqueid));
            }
        }
        
        /// <summary>
        /// Shares its name and integer type with the primary key of prdeliverymethod, but neither
        /// table definition declares a link between them, and no index here includes this column.
        /// </summary>
        public long delivmethodnum
        {
            get
            {
                return _delivmethodnum;
            }
            
            set
            {
                setFieldIfDifferent(ref _delivmethodnum, value, nameof(delivmethodnum));
            }
        }
        
        
        #endregion Public Properties

        #region Standard Public Properties


        /// <summary>
        /// Typed column objects created by name against _tableDef; each string passed to Create
        /// must match a column name in initTableDef. All lists the twelve columns in the same order
        /// as the definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn CHECKOUTNUM = DatabaseColumn.Create<IntegerColumn>("checkoutnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn CHECKEDOUT = DatabaseColumn.Create<IntegerColumn>("checkedout", _tableDef);
            public static readonly IntegerColumn CHECKOUTUSERNUM = DatabaseColumn.Create<IntegerColumn>("checkoutusernum", _tableDef);
            public static readonly DateTimeColumn DATECHECKEDOUT = DatabaseColumn.Create<DateTimeColumn>("datecheckedout", _tableDef);
            public static readonly IntegerColumn POSESSIONUSERNUM = DatabaseColumn.Create<IntegerColumn>("posessionusernum", _tableDef);
            public static readonly DateTimeColumn EXPECTRETURNDATE = DatabaseColumn.Create<DateTimeColumn>("expectreturndate", _tableDef);
            public static readonly IntegerColumn CHECKINUSERNUM = DatabaseColumn.Create<IntegerColumn>("checkinusernum", _tableDef);
            public static readonly DateTimeColumn DATECHECKEDIN = DatabaseColumn.Create<DateTimeColumn>("datecheckedin", _tableDef);
            public static readonly CharColumn REASONFORREQUEST = DatabaseColumn.Create<CharColumn>("reasonforrequest", _tableDef);
            public static readonly CharColumn PRUNIQUEID = DatabaseColumn.Create<CharColumn>("pruniqueid", _tableDef);
            public static readonly IntegerColumn DELIVMETHODNUM = DatabaseColumn.Create<IntegerColumn>("delivmethodnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ CHECKOUTNUM, ITEMNUM, CHECKEDOUT, CHECKOUTUSERNUM, DATECHECKEDOUT, POSESSIONUSERNUM, EXPECTRETURNDATE, CHECKINUSERNUM, DATECHECKEDIN, REASONFORREQUEST, PRUNIQUEID, DELIVMETHODNUM });
        }

        /// <summary>
        /// Compile-time string copies of the same column names. They are separate literals, so
        /// renaming a column means editing Columns, ColumnNames, initTableDef and the map action
        /// together.
        /// </summary>
        public static class ColumnNames
        {
            public const string CHECKOUTNUM = "checkoutnum";
            public const string ITEMNUM = "itemnum";
            public const string CHECKEDOUT = "checkedout";
            public const string CHECKOUTUSERNUM = "checkoutusernum";
            public const string DATECHECKEDOUT = "datecheckedout";
            public const string POSESSIONUSERNUM = "posessionusernum";
            public const string EXPECTRETURNDATE = "expectreturndate";
            public const string CHECKINUSERNUM = "checkinusernum";
            public const string DATECHECKEDIN = "datecheckedin";
            public const string REASONFORREQUEST = "reasonforrequest";
            public const string PRUNIQUEID = "pruniqueid";
            public const string DELIVMETHODNUM = "delivmethodnum";
         }

        /// <summary>
        /// nameof yields "prcheckout", which matches the tableName literal in initTableDef only
        /// while the class keeps that name; after the first read the cached string is returned.
        /// </summary>
        public static string TableName => 
            _tableName ?? ( _tableName = nameof(prcheckout) );

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The action passes each backing field by reference, so the mapper can read and assign
            // the fields directly; the property setters, and with them setFieldIfDifferent, are
            // not called by this code.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _checkoutnum, Columns.CHECKOUTNUM );
                objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref _checkedout, Columns.CHECKEDOUT );
                objectMapper.MapColumn( ref _checkoutusernum, Columns.CHECKOUTUSERNUM );
                objectMapper.MapColumn( ref _datecheckedout, Columns.DATECHECKEDOUT );
                objectMapper.MapColumn( ref _posessionusernum, Columns.POSESSIONUSERNUM );
                objectMapper.MapColumn( ref _expectreturndate, Columns.EXPECTRETURNDATE );
                objectMapper.MapColumn( ref _checkinusernum, Columns.CHECKINUSERNUM );
                objectMapper.MapColumn( ref _datecheckedin, Columns.DATECHECKEDIN );
                objectMapper.MapColumn( ref _reasonforrequest, Columns.REASONFORREQUEST );
                objectMapper.MapColumn( ref _pruniqueid, Columns.PRUNIQUEID );
                objectMapper.MapColumn( ref _delivmethodnum, Columns.DELIVMETHODNUM );
            } );
        }

        /// <summary>
        /// Assigns a key only when checkoutnum is 0, so an already-set key survives: 42 stays 42,
        /// while 0 is replaced by whatever GenerateLegacyKey returns for the given data source
        /// under LegacyKeys.PRCheckOutNum. The assignment goes through the property setter. A
        /// second call keeps the key from the first call unless that call returned 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (checkoutnum == 0)
            {
                checkoutnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PRCheckOutNum);
            }
        }

        /// <summary>
        /// Always reports false for this table; the key comes from SetMaxnumKey, and no column here
        /// is marked IsIdentity.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // Order in this array matters, because the index definitions below pick columns by
            // array position rather than by name.
            var _columns = new ColumnDefinition[] {
                new ColumnDefinition("checkoutnum", DataType.Integer)
                {
                    // Property holds the name of the private backing field as a plain string, so
                    // it must be updated by hand if the field is renamed. checkoutnum is the only
                    // primary-key column, and its MaxNumKey is the only nonzero one in this table.
                    Property = "_checkoutnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 156
                },
                new ColumnDefinition("itemnum", DataType.Integer)
                {
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("checkedout", DataType.Integer)
                {
                    Property = "_checkedout",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("checkoutusernum", DataType.Integer)
                {
                    Property = "_checkoutusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("datecheckedout", DataType.DateTime)
                {
                    Property = "_datecheckedout",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("posessionusernum", DataType.Integer)
                {
                    Property = "_posessionusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("expectreturndate", DataType.DateTime)
                {
                    Property = "_expectreturndate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("checkinusernum", DataType.Integer)
                {
                    Property = "_checkinusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("datecheckedin", DataType.DateTime)
                {
                    Property = "_datecheckedin",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("reasonforrequest", DataType.Char, 255)
                {
                    Property = "_reasonforrequest",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("pruniqueid", DataType.Char, 30)
                {
                    Property = "_pruniqueid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("delivmethodnum", DataType.Integer)
                {
                    Property = "_delivmethodnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            
            // The positions resolve as follows: prcheckout1 covers itemnum then checkoutnum;
            // prcheckout2 covers posessionusernum, checkedout and checkoutnum; prcheckout3 covers
            // checkedout alone. Inserting or reordering entries in _columns would silently change
            // which columns these indexes cover.
            var _indexes = new IndexDefinition[] {
                new IndexDefinition(
                    "prcheckout1",
                    new ColumnDefinition[]{ _columns[1], _columns[0] },          
                    DbSpace.DataCfg ),
                new IndexDefinition(
                    "prcheckout2",
                    new ColumnDefinition[]{ _columns[5], _columns[2], _columns[0] },          
                    DbSpace.DataCfg ),
                new IndexDefinition(
                    "prcheckout3",
                    new ColumnDefinition[]{ _columns[2] },          
                    DbSpace.DataCfg )
            };
            
            // The table and all three indexes are placed in DbSpace.DataCfg under the "dranerel"
            // schema.
            return new TableDefinition(
                tableName: "prcheckout",
                columns: _columns,
                indexes: _indexes,
                dbspace: DbSpace.DataCfg,
                dataObjectType: typeof(prcheckout),
                schemaName: "dranerel");
        }
        #endregion Standard Public Properties

    }
}
