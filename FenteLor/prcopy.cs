/*
 * Maps rows of the prcopy table in the dranerel schema onto a serializable object with one
 * change-tracked property per column. The static table definition is built during type
 * initialization, and both the nested Columns handles and the map in InitializeColumns bind to it,
 * so the field list, the definition array, Columns.All and the map have to agree column for
 * column. Loading writes straight into the backing fields through the mapper, while edits made
 * through the setters are recorded as changes. SetMaxnumKey fills copynum from a legacy key
 * counter when it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents the prcopy Table.
    /// </summary>
    [Serializable]
    public sealed class prcopy : DataObject
    {
        #region Variables

        /// <summary>
        /// Starts at 0 like every long field here, and SetMaxnumKey reads 0 as meaning no key has
        /// been assigned yet.
        /// </summary>
        private long _copynum;
        private long _itemnum;
        private long _requestingusernum;
        /// <summary>
        /// Dates and strings begin at the shared defaults instead of DateTime.MinValue or null, so
        /// an unloaded record already carries those values and a save of an untouched record sends
        /// them.
        /// </summary>
        private DateTime _requestdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _copyusernum;
        private DateTime _datecopied = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Backed by a Char column of width 255 in the definition, as is _delivinstructions, while
        /// _pruniqueid is width 30.
        /// </summary>
        private string _reasonforrequest = Common.Default.ONBASE_DEFAULT_STRING;
        private long _delivmethodnum;
        private string _delivinstructions = Common.Default.ONBASE_DEFAULT_STRING;
        private string _pruniqueid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Built once per type during type initialization. Columns reads this field, so it must be
        /// set first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Stays null until TableName is first read. Two threads reading at once may both assign
        /// it, but both store the same constant string.
        /// </summary>
        private static string _tableName = null;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the prcopy class.
        /// </summary>
        public prcopy()
        {
        }

        /// <summary>
        /// Every instance shares this single definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Hands back the static field itself, so all prcopy instances see one definition
            // object and a change to it reaches every one of them.
            return _tableDef;
        }

        #endregion Constructors


        #region Generated Public Properties

        /// <summary>
        /// Primary key of the table. SetMaxnumKey assigns a generated key through this property, so
        /// that key is recorded as a change like any other edit.
        /// </summary>
        public long copynum
        {
            get
            {
                return _copynum;
            }
            
            set
            {
                // Writes go through the change-tracking helper with the column's property name.
                // Setting _copynum directly would skip that record.
                setFieldIfDifferent(ref _copynum, value, nameof(copynum));
            }
        }
        
        /// <summary>
        /// Leads the prcopy1 index, ahead of copynum, so queries filtering on itemnum can use that
        /// index.
        /// </summary>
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
        
        /// <summary>
        /// A plain integer column with no index and no key generation. A new record leaves it at 0
        /// until a caller sets it.
        /// </summary>
        public long requestingusernum
        {
            get
            {
                return _requestingusernum;
            }
            
            set
            {
                setFieldIfDifferent(ref _requestingusernum, value, nameof(requestingusernum));
            }
        }
        
        /// <summary>
        /// Holds the shared default date until the record is loaded or a caller assigns a value.
        /// </summary>
        public DateTime requestdate
        {
            get
            {
                return _requestdate;
            }
            
            set
            {
                setFieldIfDifferent(ref _requestdate, value, nameof(requestdate));
            }
        }
        
        /// <summary>
        /// Together with datecopied, this starts at its default on a new record and is filled only
        /// by a caller or by loading.
        /// </summary>
        public long copyusernum
        {
            get
            {
                return _copyusernum;
            }
            
            set
            {
                setFieldIfDifferent(ref _copyusernum, value, nameof(copyusernum));
            }
        }
        
        /// <summary>
        /// A DateTime column, so the mapper writes it through the DateTimeColumn handle DATECOPIED.
        /// </summary>
        public DateTime datecopied
        {
            get
            {
                return _datecopied;
            }
            
            set
            {
                setFieldIfDifferent(ref _datecopied, value, nameof(datecopied));
            }
        }
        
        /// <summary>
        /// No length handling happens in this property. The 255 width is declared only in the
        /// column definition.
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
        /// Carries the same column name as the primary key of prdeliverymethod, but this definition
        /// declares no link between the two tables.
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
        
        /// <summary>
        /// Char(255) text column, mapped like reasonforrequest and with the same default.
        /// </summary>
        public string delivinstructions
        {
            get
            {
                return _delivinstructions;
            }
            
            set
            {
                setFieldIfDifferent(ref _delivinstructions, value, nameof(delivinstructions));
            }
        }
        
        /// <summary>
        /// Narrowest text column here, declared Char(30). Its name and width match the pruniqueid
        /// column of prcheckout.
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
        
        
        #endregion Public Properties

        #region Standard Public Properties


        /// <summary>
        /// Typed column handles bound to _tableDef. They are created when this nested class first
        /// initializes, by which time _tableDef is set.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle takes the same literal column name used in initTableDef and ColumnNames.
            /// The three copies of each name are kept in step by hand.
            /// </summary>
            public static readonly IntegerColumn COPYNUM = DatabaseColumn.Create<IntegerColumn>("copynum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn REQUESTINGUSERNUM = DatabaseColumn.Create<IntegerColumn>("requestingusernum", _tableDef);
            public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>("requestdate", _tableDef);
            public static readonly IntegerColumn COPYUSERNUM = DatabaseColumn.Create<IntegerColumn>("copyusernum", _tableDef);
            public static readonly DateTimeColumn DATECOPIED = DatabaseColumn.Create<DateTimeColumn>("datecopied", _tableDef);
            public static readonly CharColumn REASONFORREQUEST = DatabaseColumn.Create<CharColumn>("reasonforrequest", _tableDef);
            public static readonly IntegerColumn DELIVMETHODNUM = DatabaseColumn.Create<IntegerColumn>("delivmethodnum", _tableDef);
            public static readonly CharColumn DELIVINSTRUCTIONS = DatabaseColumn.Create<CharColumn>("delivinstructions", _tableDef);
            public static readonly CharColumn PRUNIQUEID = DatabaseColumn.Create<CharColumn>("pruniqueid", _tableDef);
            /// <summary>
            /// Same order as the definition array. Update both together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ COPYNUM, ITEMNUM, REQUESTINGUSERNUM, REQUESTDATE, COPYUSERNUM, DATECOPIED, REASONFORREQUEST, DELIVMETHODNUM, DELIVINSTRUCTIONS, PRUNIQUEID });
        }

        /// <summary>
        /// Constant names are compiled into callers, so a changed value needs those callers
        /// rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Values equal the column names in the definition, so they can stand in where a column
            /// is named by string rather than by handle.
            /// </summary>
            public const string COPYNUM = "copynum";
            public const string ITEMNUM = "itemnum";
            public const string REQUESTINGUSERNUM = "requestingusernum";
            public const string REQUESTDATE = "requestdate";
            public const string COPYUSERNUM = "copyusernum";
            public const string DATECOPIED = "datecopied";
            public const string REASONFORREQUEST = "reasonforrequest";
            public const string DELIVMETHODNUM = "delivmethodnum";
            public const string DELIVINSTRUCTIONS = "delivinstructions";
            public const string PRUNIQUEID = "pruniqueid";
         }

        /// <summary>
        /// Cached from the class name on first read. The stored table name is the separate "prcopy"
        /// literal in initTableDef.
        /// </summary>
        public static string TableName => 
            _tableName ?? ( _tableName = nameof(prcopy) );

        /// <summary>
        /// Loading writes by reference into the fields, bypassing the setters. Keep one entry per
        /// defined column.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The lambda captures this instance, which lets the mapper take ref arguments to the
            // instance fields. Loading therefore fills the fields directly and does not record any
            // change.
            builder.SetMapAction( objectMapper =>
            {
                // Entries follow the definition order. Each ref must point at the field whose name
                // the matching ColumnDefinition gives as Property.
                objectMapper.MapColumn( ref _copynum, Columns.COPYNUM );
                objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref _requestingusernum, Columns.REQUESTINGUSERNUM );
                objectMapper.MapColumn( ref _requestdate, Columns.REQUESTDATE );
                objectMapper.MapColumn( ref _copyusernum, Columns.COPYUSERNUM );
                objectMapper.MapColumn( ref _datecopied, Columns.DATECOPIED );
                objectMapper.MapColumn( ref _reasonforrequest, Columns.REASONFORREQUEST );
                objectMapper.MapColumn( ref _delivmethodnum, Columns.DELIVMETHODNUM );
                objectMapper.MapColumn( ref _delivinstructions, Columns.DELIVINSTRUCTIONS );
                objectMapper.MapColumn( ref _pruniqueid, Columns.PRUNIQUEID );
            } );
        }

        /// <summary>
        /// Draws a legacy key only while copynum is 0. A caller-supplied key is kept, and repeat
        /// calls add nothing once it is set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // The check reads the property. For example, a new record with copynum 0 gets a drawn
            // key, while one already set to 42 keeps 42 and draws nothing.
            if (copynum == 0)
            {
                // Uses the legacy counter for this table in the named data source. The key column
                // is not an identity column.
                copynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PRCopyNum);
            }
        }

        /// <summary>
        /// Reports false, the same answer the other table classes in this namespace give.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Indexes below address columns by position in _columns. Moving a column changes which one
        /// an index covers.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Positions matter: copynum sits at 0 and itemnum at 1, and the prcopy1 index below
            // picks them by those positions.
            var _columns = new ColumnDefinition[] {
                new ColumnDefinition("copynum", DataType.Integer)
                {
                    // Property must equal the backing field name. Only the primary key has a
                    // nonzero MaxNumKey.
                    Property = "_copynum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 157
                },
                new ColumnDefinition("itemnum", DataType.Integer)
                {
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("requestingusernum", DataType.Integer)
                {
                    Property = "_requestingusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("requestdate", DataType.DateTime)
                {
                    Property = "_requestdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("copyusernum", DataType.Integer)
                {
                    Property = "_copyusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("datecopied", DataType.DateTime)
                {
                    Property = "_datecopied",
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
                new ColumnDefinition("delivmethodnum", DataType.Integer)
                {
                    Property = "_delivmethodnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("delivinstructions", DataType.Char, 255)
                {
                    Property = "_delivinstructions",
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
                }
            };
            
            // prcopy1 covers (itemnum, copynum), in that order.
            var _indexes = new IndexDefinition[] {
                new IndexDefinition(
                    "prcopy1",
                    new ColumnDefinition[]{ _columns[1], _columns[0] },          
                    DbSpace.DataCfg )
            };
            
            // Same storage area and schema as prcheckout.
            return new TableDefinition(
                tableName: "prcopy",
                columns: _columns,
                indexes: _indexes,
                dbspace: DbSpace.DataCfg,
                dataObjectType: typeof(prcopy),
                schemaName: "dranerel");
        }
        #endregion Standard Public Properties

    }
}
