/*
 * Maps the rcmbatch database table onto a serializable data object for the Meldanix.Data layer. A
 * static table definition, built once by initTableDef, describes 17 columns and 10 indexes. The
 * nested ColumnNames and Columns classes expose those columns as name strings and as typed column
 * objects bound to that same definition. Each instance holds one row in private fields: the
 * properties read them directly and write them through the base class's setFieldIfDifferent, and
 * InitializeColumns binds them by reference to the typed columns. Column name strings recur in
 * several places, so renaming or adding a column means changing all of them together.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Marked serializable so an instance's private row fields travel with it; the static
    /// definition and the nested column classes are built by each process's type initializers
    /// instead.
    /// </summary>
    [Serializable()]
    public sealed class rcmbatch : DataObject
    {
        #region Table Definition Init
        /// <summary>
        /// Is serialized false.  autogen does not support serialization of tableDefs.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the table definition
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Hands back the single shared definition, the same instance the nested Columns class
            // binds to, so every rcmbatch object and every column expression refer to one schema
            // object.
            return _tableDef;
        }

        /// <summary>
        /// Runs once, when the static initializer assigns _tableDef. Column definitions are created
        /// first because each IndexDefinition takes the ColumnDefinition objects themselves rather
        /// than names. Both arrays then go to the TableDefinition together with the mapped CLR
        /// type.
        /// </summary>
        internal static TableDefinition initTableDef()
            {
                // Integer columns are held in long fields below, and Property repeats the name of
                // the private backing field; keep that string identical to the field if either is
                // renamed. batchnum is not flagged primary, but the unique index rcmbatch1 covers
                // it.
                ColumnDefinition _batchnumCol = new ColumnDefinition
                    ("batchnum"
                    ,DataType.Integer)
                    {
                        Property = "_batchnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                // DateTime columns (batchdate, depositdate) map to DateTime fields that start at
                // the shared default date from FenteLor.Common.Default rather than the language
                // default.
                ColumnDefinition _batchdateCol = new ColumnDefinition
                    ("batchdate"
                    ,DataType.DateTime)
                    {
                        Property = "_batchdate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _statusCol = new ColumnDefinition
                    ("status"
                    ,DataType.Integer)
                    {
                        Property = "_status",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _itemnumCol = new ColumnDefinition
                    ("itemnum"
                    ,DataType.Integer)
                    {
                        Property = "_itemnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _rcmqueueCol = new ColumnDefinition
                    ("rcmqueue"
                    ,DataType.Integer)
                    {
                        Property = "_rcmqueue",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                // StringFixedLength columns carry a declared length as a long: 20 here, 20 for
                // lockboxcode, 10 for rcmuserinitials and 255 for rcmcomments. Their backing
                // fields are plain strings that start at the shared default string.
                ColumnDefinition _arbatchnoCol = new ColumnDefinition
                    ("arbatchno"
                    ,DataType.StringFixedLength,20L)
                    {
                        Property = "_arbatchno",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _depositdateCol = new ColumnDefinition
                    ("depositdate"
                    ,DataType.DateTime)
                    {
                        Property = "_depositdate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _rcmfacilitynumCol = new ColumnDefinition
                    ("rcmfacilitynum"
                    ,DataType.Integer)
                    {
                        Property = "_rcmfacilitynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                // Currency columns map to decimal fields, which start at 0m because no initializer
                // is given for them.
                ColumnDefinition _batchamountCol = new ColumnDefinition
                    ("batchamount"
                    ,DataType.Currency)
                    {
                        Property = "_batchamount",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _lockboxcodeCol = new ColumnDefinition
                    ("lockboxcode"
                    ,DataType.StringFixedLength,20L)
                    {
                        Property = "_lockboxcode",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _rcmuserinitialsCol = new ColumnDefinition
                    ("rcmuserinitials"
                    ,DataType.StringFixedLength,10L)
                    {
                        Property = "_rcmuserinitials",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _nullamountsCol = new ColumnDefinition
                    ("nullamounts"
                    ,DataType.Integer)
                    {
                        Property = "_nullamounts",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _checkamountCol = new ColumnDefinition
                    ("checkamount"
                    ,DataType.Currency)
                    {
                        Property = "_checkamount",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _eobcountCol = new ColumnDefinition
                    ("eobcount"
                    ,DataType.Integer)
                    {
                        Property = "_eobcount",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _checkcountCol = new ColumnDefinition
                    ("checkcount"
                    ,DataType.Integer)
                    {
                        Property = "_checkcount",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                // editusernum is the only column in this definition with IsPrimary set to true;
                // every other column, batchnum included, sets it to false. Changing which column
                // carries the flag changes the key that this definition reports.
                ColumnDefinition _editusernumCol = new ColumnDefinition
                    ("editusernum"
                    ,DataType.Integer)
                    {
                        Property = "_editusernum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };

                ColumnDefinition _rcmcommentsCol = new ColumnDefinition
                    ("rcmcomments"
                    ,DataType.StringFixedLength,255L)
                    {
                        Property = "_rcmcomments",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };


                // rcmbatch1 is the only index that sets IsUnique, and it covers batchnum alone, so
                // no two rows may share a batchnum once the index exists; the other nine indexes
                // do not set the flag.
                IndexDefinition _rcmbatch1_Index = new IndexDefinition(
                    "rcmbatch1",
                    new ColumnDefinition[]
                        {_batchnumCol},
                    DbSpace.Data ) { IsUnique = true };

                IndexDefinition _rcmbatch3_Index = new IndexDefinition(
                    "rcmbatch3",
                    new ColumnDefinition[]
                        {_itemnumCol},
                    DbSpace.Data );

                IndexDefinition _rcmbatch7_Index = new IndexDefinition(
                    "rcmbatch7",
                    new ColumnDefinition[]
                        {_lockboxcodeCol},
                    DbSpace.Data );

                IndexDefinition _rcmbatch8_Index = new IndexDefinition(
                    "rcmbatch8",
                    new ColumnDefinition[]
                        {_depositdateCol},
                    DbSpace.Data );

                IndexDefinition _rcmbatch9_Index = new IndexDefinition(
                    "rcmbatch9",
                    new ColumnDefinition[]
                        {_rcmuserinitialsCol},
                    DbSpace.Data );

                // Multi-column indexes list their columns in array order, and several reuse the
                // same columns in different orders. For example, rcmbatch12 starts with
                // rcmfacilitynum then rcmqueue, while rcmbatch13 starts with rcmqueue,
                // rcmfacilitynum, batchnum. Reordering an array defines a different index key, not
                // a cosmetic change.
                IndexDefinition _rcmbatch10_Index = new IndexDefinition(
                    "rcmbatch10",
                    new ColumnDefinition[]
                        {_batchdateCol,_batchnumCol,_rcmfacilitynumCol},
                    DbSpace.Data );

                IndexDefinition _rcmbatch11_Index = new IndexDefinition(
                    "rcmbatch11",
                    new ColumnDefinition[]
                        {_arbatchnoCol,_batchnumCol},
                    DbSpace.Data );

                IndexDefinition _rcmbatch12_Index = new IndexDefinition(
                    "rcmbatch12",
                    new ColumnDefinition[]
                        {_rcmfacilitynumCol,_rcmqueueCol},
                    DbSpace.Data );

                IndexDefinition _rcmbatch13_Index = new IndexDefinition(
                    "rcmbatch13",
                    new ColumnDefinition[]
                        {_rcmqueueCol,_rcmfacilitynumCol,_batchnumCol},
                    DbSpace.Data );

                IndexDefinition _rcmbatch14_Index = new IndexDefinition(
                    "rcmbatch14",
                    new ColumnDefinition[]
                        {_batchnumCol,_rcmqueueCol,_statusCol,_rcmfacilitynumCol},
                    DbSpace.Data );


                // The column array order here matches ColumnNames, Columns.All, the field list and
                // the MapColumn calls, with seventeen entries in each. The index array holds all
                // ten indexes built above, and typeof(rcmbatch) ties the definition to this class.
                TableDefinition tableDef = new TableDefinition(
                    "rcmbatch",
                    new[]{
                         _batchnumCol,      
                         _batchdateCol,      
                         _statusCol,      
                         _itemnumCol,      
                         _rcmqueueCol,      
                         _arbatchnoCol,      
                         _depositdateCol,      
                         _rcmfacilitynumCol,      
                         _batchamountCol,      
                         _lockboxcodeCol,      
                         _rcmuserinitialsCol,      
                         _nullamountsCol,      
                         _checkamountCol,      
                         _eobcountCol,      
                         _checkcountCol,      
                         _editusernumCol,      
                         _rcmcommentsCol 
                    },
                    new[]{
                        _rcmbatch1_Index,
                        _rcmbatch3_Index,
                        _rcmbatch7_Index,
                        _rcmbatch8_Index,
                        _rcmbatch9_Index,
                        _rcmbatch10_Index,
                        _rcmbatch11_Index,
                        _rcmbatch12_Index,
                        _rcmbatch13_Index,
                        _rcmbatch14_Index 
                    },
                    DbSpace.Data,
                    typeof(rcmbatch),
                    "dranerel" );

                // The returned object is stored in _tableDef once. Any further call to
                // initTableDef, which is internal, would build a separate definition that the
                // Columns class never sees.
                return tableDef;
            }
        #endregion

        #region Column Name Constants
        /// <summary>
        /// Column name constants for the table this object represents.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant must equal the name given to the matching ColumnDefinition, because
            /// Columns passes these strings together with _tableDef to DatabaseColumn.Create, and
            /// the property setters pass the same literals to setFieldIfDifferent.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string BATCHDATE = "batchdate";
            public const string STATUS = "status";
            public const string ITEMNUM = "itemnum";
            public const string RCMQUEUE = "rcmqueue";
            public const string ARBATCHNO = "arbatchno";
            public const string DEPOSITDATE = "depositdate";
            public const string RCMFACILITYNUM = "rcmfacilitynum";
            public const string BATCHAMOUNT = "batchamount";
            public const string LOCKBOXCODE = "lockboxcode";
            public const string RCMUSERINITIALS = "rcmuserinitials";
            public const string NULLAMOUNTS = "nullamounts";
            public const string CHECKAMOUNT = "checkamount";
            public const string EOBCOUNT = "eobcount";
            public const string CHECKCOUNT = "checkcount";
            public const string EDITUSERNUM = "editusernum";
            public const string RCMCOMMENTS = "rcmcomments";

        }
        #endregion

        #region Column Definitions
        /// <summary>
        /// Column definition constants for use in building database expressions.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here runs rcmbatch's static initialization first, so the
            /// definition is already built when these typed columns are created. The generic
            /// argument follows the column's DataType: Integer to IntegerColumn, DateTime to
            /// DateTimeColumn, StringFixedLength to CharColumn, Currency to CurrencyColumn.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly DateTimeColumn BATCHDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.BATCHDATE, _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly IntegerColumn RCMQUEUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMQUEUE, _tableDef);
            public static readonly CharColumn ARBATCHNO = DatabaseColumn.Create<CharColumn>(ColumnNames.ARBATCHNO, _tableDef);
            public static readonly DateTimeColumn DEPOSITDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DEPOSITDATE, _tableDef);
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMFACILITYNUM, _tableDef);
            public static readonly CurrencyColumn BATCHAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.BATCHAMOUNT, _tableDef);
            public static readonly CharColumn LOCKBOXCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.LOCKBOXCODE, _tableDef);
            public static readonly CharColumn RCMUSERINITIALS = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMUSERINITIALS, _tableDef);
            public static readonly IntegerColumn NULLAMOUNTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NULLAMOUNTS, _tableDef);
            public static readonly CurrencyColumn CHECKAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.CHECKAMOUNT, _tableDef);
            public static readonly IntegerColumn EOBCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EOBCOUNT, _tableDef);
            public static readonly IntegerColumn CHECKCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHECKCOUNT, _tableDef);
            public static readonly IntegerColumn EDITUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EDITUSERNUM, _tableDef);
            public static readonly CharColumn RCMCOMMENTS = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMCOMMENTS, _tableDef);

            /// <summary>
            /// Static initializers run in textual order, so All is created only after the seventeen
            /// single columns above are assigned. Moving this line above them would put null
            /// entries into its array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {BATCHNUM,BATCHDATE,STATUS,ITEMNUM,RCMQUEUE,ARBATCHNO,DEPOSITDATE,RCMFACILITYNUM,BATCHAMOUNT,LOCKBOXCODE,RCMUSERINITIALS,NULLAMOUNTS,CHECKAMOUNT,EOBCOUNT,CHECKCOUNT,EDITUSERNUM,RCMCOMMENTS});
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the rcmbatch class.
        /// </summary>
        public rcmbatch()
            : base()
        {
        }


        /// <summary>
        /// These backing fields hold one row. Numeric fields start at zero by language default,
        /// while the DateTime and string fields start at shared defaults from
        /// FenteLor.Common.Default.
        /// </summary>
        private long _batchnum;
        private DateTime _batchdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _status;
        private long _itemnum;
        private long _rcmqueue;
        private string _arbatchno = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _depositdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _rcmfacilitynum;
        private decimal _batchamount;
        private string _lockboxcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmuserinitials = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _nullamounts;
        private decimal _checkamount;
        private long _eobcount;
        private long _checkcount;
        private long _editusernum;
        private string _rcmcomments = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public long batchnum
        {
            get { return _batchnum; }
            // Every setter hands the field by reference, the new value and the column name to the
            // base class's setFieldIfDifferent instead of assigning directly. The name is a
            // literal that must match the ColumnNames constant, and the compiler will not catch a
            // typo in it.
            set { setFieldIfDifferent( ref _batchnum, value, "batchnum"); }
        }

        public DateTime batchdate
        {
            get { return _batchdate; }
            set { setFieldIfDifferent( ref _batchdate, value, "batchdate"); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent( ref _status, value, "status"); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent( ref _itemnum, value, "itemnum"); }
        }

        public long rcmqueue
        {
            get { return _rcmqueue; }
            set { setFieldIfDifferent( ref _rcmqueue, value, "rcmqueue"); }
        }

        public string arbatchno
        {
            get { return _arbatchno; }
            // No length or null check is made in this class; the value goes to setFieldIfDifferent
            // as given, even though the column is declared 20 characters long.
            set { setFieldIfDifferent( ref _arbatchno, value, "arbatchno"); }
        }

        public DateTime depositdate
        {
            get { return _depositdate; }
            set { setFieldIfDifferent( ref _depositdate, value, "depositdate"); }
        }

        public long rcmfacilitynum
        {
            get { return _rcmfacilitynum; }
            set { setFieldIfDifferent( ref _rcmfacilitynum, value, "rcmfacilitynum"); }
        }

        public decimal batchamount
        {
            get { return _batchamount; }
            // batchamount and checkamount are decimal to match the Currency columns, so sums keep
            // exact decimal digits: 0.10m + 0.20m is exactly 0.30m, with no binary rounding.
            set { setFieldIfDifferent( ref _batchamount, value, "batchamount"); }
        }

        public string lockboxcode
        {
            get { return _lockboxcode; }
            set { setFieldIfDifferent( ref _lockboxcode, value, "lockboxcode"); }
        }

        public string rcmuserinitials
        {
            get { return _rcmuserinitials; }
            set { setFieldIfDifferent( ref _rcmuserinitials, value, "rcmuserinitials"); }
        }

        public long nullamounts
        {
            get { return _nullamounts; }
            set { setFieldIfDifferent( ref _nullamounts, value, "nullamounts"); }
        }

        public decimal checkamount
        {
            get { return _checkamount; }
            set { setFieldIfDifferent( ref _checkamount, value, "checkamount"); }
        }

        public long eobcount
        {
            get { return _eobcount; }
            set { setFieldIfDifferent( ref _eobcount, value, "eobcount"); }
        }

        public long checkcount
        {
            get { return _checkcount; }
            set { setFieldIfDifferent( ref _checkcount, value, "checkcount"); }
        }

        public long editusernum
        {
            get { return _editusernum; }
            // editusernum is the column flagged primary in the table definition, yet its setter
            // goes through the same path as every other field.
            set { setFieldIfDifferent( ref _editusernum, value, "editusernum"); }
        }

        public string rcmcomments
        {
            get { return _rcmcomments; }
            set { setFieldIfDifferent( ref _rcmcomments, value, "rcmcomments"); }
        }


        /// <summary>
        /// Filled on the first read of TableName and never reset afterwards.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns table name of this object<br />
        /// This is a convenience property, as is the same as accessing
        /// the TableName within the table definition
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy fill: two threads reading at once may both assign, but each assigns the
                // same string. typeof(rcmbatch).Name yields "rcmbatch", which equals the name
                // given to TableDefinition; renaming the class would change this value but not the
                // definition's.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmbatch).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action with the builder rather than running it. The lambda captures this
        /// instance, so each MapColumn call binds one of its private fields by reference to the
        /// typed column of the same name. The mapper therefore works on the fields themselves, not
        /// on the properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {          
                // Order follows the table definition. Adding a column means adding a field, a
                // property, a ColumnNames constant, a Columns entry, an entry in All and a line
                // here.
                objectMapper.MapColumn(ref _batchnum, rcmbatch.Columns.BATCHNUM);
                objectMapper.MapColumn(ref _batchdate, rcmbatch.Columns.BATCHDATE);
                objectMapper.MapColumn(ref _status, rcmbatch.Columns.STATUS);
                objectMapper.MapColumn(ref _itemnum, rcmbatch.Columns.ITEMNUM);
                objectMapper.MapColumn(ref _rcmqueue, rcmbatch.Columns.RCMQUEUE);
                objectMapper.MapColumn(ref _arbatchno, rcmbatch.Columns.ARBATCHNO);
                objectMapper.MapColumn(ref _depositdate, rcmbatch.Columns.DEPOSITDATE);
                objectMapper.MapColumn(ref _rcmfacilitynum, rcmbatch.Columns.RCMFACILITYNUM);
                objectMapper.MapColumn(ref _batchamount, rcmbatch.Columns.BATCHAMOUNT);
                objectMapper.MapColumn(ref _lockboxcode, rcmbatch.Columns.LOCKBOXCODE);
                objectMapper.MapColumn(ref _rcmuserinitials, rcmbatch.Columns.RCMUSERINITIALS);
                objectMapper.MapColumn(ref _nullamounts, rcmbatch.Columns.NULLAMOUNTS);
                objectMapper.MapColumn(ref _checkamount, rcmbatch.Columns.CHECKAMOUNT);
                objectMapper.MapColumn(ref _eobcount, rcmbatch.Columns.EOBCOUNT);
                objectMapper.MapColumn(ref _checkcount, rcmbatch.Columns.CHECKCOUNT);
                objectMapper.MapColumn(ref _editusernum, rcmbatch.Columns.EDITUSERNUM);
                objectMapper.MapColumn(ref _rcmcomments, rcmbatch.Columns.RCMCOMMENTS);
            });
        }

        /// <summary>
        /// Does nothing for this table and ignores dataSourceName; every ColumnDefinition above
        /// sets MaxNumKey to 0 and IsIdentity to false.
        /// </summary>
        public override void SetMaxnumKey( String dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Always false, so this type reports to the base layer that it uses standard key
            // generation.
            get { return false; }
        }

    }
}
