/*
 * Maps one row of the doctracdocs table onto thirteen long fields and one DateTime, and builds the
 * static table definition the Meldanix.Data layer uses for it. initTableDef runs as the static
 * _tableDef initializer, then the nested Columns fields are created against that definition.
 * InitializeColumns binds each Columns entry to its backing field. Unlike the other two tables,
 * doctracdocsnum is marked as the primary key with a nonzero MaxNumKey, and SetMaxnumKey fills it
 * from KeyGenerator when it is still 0. Setters pass each change to setFieldIfDifferent with the
 * matching ColumnNames constant.
 */
using System;
            
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>Class used to access values in the DOCTRACDOCS table</summary>
    [global::System.Serializable()]
    public sealed class doctracdocs : DataObject
    {

        
        #region Properties
        /// <summary>The table definition for this DataObject.</summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>Gets the definition of the table for this DataObject.</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the definition built once during static initialization; all instances share
            // it.
            return _tableDef;
        }

        #endregion
        #region Table Columns
        /// <summary>Class that contains all the use-able column names.</summary>
        public static class Columns
        {
            /// <summary>
            /// Column object for the primary key. Like every entry here it reads the outer
            /// _tableDef on first use, which is safe only because initTableDef refers to the const
            /// ColumnNames and never to Columns.
            /// </summary>
            public static readonly IntegerColumn DOCTRACDOCSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCTRACDOCSNUM, _tableDef);

            /// <summary>
            /// Key of the non-unique doctracdocs2 index declared in initTableDef.
            /// </summary>
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);

            /// <summary>
            /// Key of the non-unique doctracdocs3 index declared in initTableDef.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);

            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);

            public static readonly IntegerColumn DATEKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATEKEYTYPENUM, _tableDef);

            public static readonly IntegerColumn DOCREQUIRED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCREQUIRED, _tableDef);

            /// <summary>
            /// Each of the three period columns is an IntegerColumn, as are all columns of this
            /// table except EXPIREDATE.
            /// </summary>
            public static readonly IntegerColumn DUEPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DUEPERIOD, _tableDef);

            public static readonly IntegerColumn EXPIRATIONPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXPIRATIONPERIOD, _tableDef);

            public static readonly IntegerColumn WARNINGPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WARNINGPERIOD, _tableDef);

            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly IntegerColumn EXPIRATIONCYCLE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXPIRATIONCYCLE, _tableDef);

            /// <summary>
            /// The only DateTimeColumn in this table, matching the DataType.DateTime entry and the
            /// System.DateTime backing field.
            /// </summary>
            public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EXPIREDATE, _tableDef);

            public static readonly IntegerColumn EXPIRATIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXPIRATIONTYPE, _tableDef);

            /// <summary>All columns in the table.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                DOCTRACDOCSNUM, 
                FOLDERTYPENUM, 
                ITEMTYPENUM, 
                INSTITUTION, 
                DATEKEYTYPENUM, 
                DOCREQUIRED, 
                DUEPERIOD, 
                EXPIRATIONPERIOD, 
                WARNINGPERIOD, 
                SEQNUM, 
                FLAGS, 
                EXPIRATIONCYCLE, 
                EXPIREDATE, 
                EXPIRATIONTYPE
            );
        }

        /// <summary>Class that contains all the column names.</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Lowercase database column names. Each constant feeds Columns, the setters and
            /// initTableDef, so editing one renames that column everywhere in this class.
            /// </summary>
            public const string DOCTRACDOCSNUM = "doctracdocsnum";

            public const string FOLDERTYPENUM = "foldertypenum";

            public const string ITEMTYPENUM = "itemtypenum";

            public const string INSTITUTION = "institution";

            public const string DATEKEYTYPENUM = "datekeytypenum";

            public const string DOCREQUIRED = "docrequired";

            public const string DUEPERIOD = "dueperiod";

            public const string EXPIRATIONPERIOD = "expirationperiod";

            public const string WARNINGPERIOD = "warningperiod";

            public const string SEQNUM = "seqnum";

            public const string FLAGS = "flags";

            public const string EXPIRATIONCYCLE = "expirationcycle";

            public const string EXPIREDATE = "expiredate";

            public const string EXPIRATIONTYPE = "expirationtype";

        }
        
        /// <summary>
        /// Starts at 0 on a new object, which is exactly the value SetMaxnumKey treats as "no key
        /// yet".
        /// </summary>
        private long _doctracdocsnum;
        public long doctracdocsnum
        {
        
            get { return _doctracdocsnum; }
            set
            {
                // Writes from SetMaxnumKey also come through here, so a generated key goes through
                // setFieldIfDifferent like any other assignment.
                setFieldIfDifferent(ref _doctracdocsnum, value, ColumnNames.DOCTRACDOCSNUM);
            }
        }
        
        /// <summary>
        /// Defaults to 0; indexed by doctracdocs2.
        /// </summary>
        private long _foldertypenum;
        public long foldertypenum
        {
        
            get { return _foldertypenum; }
            set
            {
                setFieldIfDifferent(ref _foldertypenum, value, ColumnNames.FOLDERTYPENUM);
            }
        }
        
        /// <summary>
        /// Defaults to 0; indexed by doctracdocs3.
        /// </summary>
        private long _itemtypenum;
        public long itemtypenum
        {
        
            get { return _itemtypenum; }
            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
            }
        }
        
        private long _institution;
        public long institution
        {
        
            get { return _institution; }
            set
            {
                setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION);
            }
        }
        
        private long _datekeytypenum;
        public long datekeytypenum
        {
        
            get { return _datekeytypenum; }
            set
            {
                setFieldIfDifferent(ref _datekeytypenum, value, ColumnNames.DATEKEYTYPENUM);
            }
        }
        
        private long _docrequired;
        public long docrequired
        {
        
            get { return _docrequired; }
            set
            {
                setFieldIfDifferent(ref _docrequired, value, ColumnNames.DOCREQUIRED);
            }
        }
        
        /// <summary>
        /// The due, expiration and warning periods are plain longs with no range checks in this
        /// class; any value, including 0 or a negative number, is passed on unchanged.
        /// </summary>
        private long _dueperiod;
        public long dueperiod
        {
        
            get { return _dueperiod; }
            set
            {
                setFieldIfDifferent(ref _dueperiod, value, ColumnNames.DUEPERIOD);
            }
        }
        
        private long _expirationperiod;
        public long expirationperiod
        {
        
            get { return _expirationperiod; }
            set
            {
                setFieldIfDifferent(ref _expirationperiod, value, ColumnNames.EXPIRATIONPERIOD);
            }
        }
        
        private long _warningperiod;
        public long warningperiod
        {
        
            get { return _warningperiod; }
            set
            {
                setFieldIfDifferent(ref _warningperiod, value, ColumnNames.WARNINGPERIOD);
            }
        }
        
        private long _seqnum;
        public long seqnum
        {
        
            get { return _seqnum; }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
            }
        }
        
        /// <summary>
        /// Held as a whole long, so any bit or value meaning is applied by callers, not here.
        /// </summary>
        private long _flags;
        public long flags
        {
        
            get { return _flags; }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        
        private long _expirationcycle;
        public long expirationcycle
        {
        
            get { return _expirationcycle; }
            set
            {
                setFieldIfDifferent(ref _expirationcycle, value, ColumnNames.EXPIRATIONCYCLE);
            }
        }
        
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than DateTime's own default
        /// value.
        /// </summary>
        private System.DateTime _expiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime expiredate
        {
        
            get { return _expiredate; }
            set
            {
                // Passes the DateTime field and its column name to setFieldIfDifferent instead of
                // writing the field directly.
                setFieldIfDifferent(ref _expiredate, value, ColumnNames.EXPIREDATE);
            }
        }
        
        private long _expirationtype;
        public long expirationtype
        {
        
            get { return _expirationtype; }
            set
            {
                setFieldIfDifferent(ref _expirationtype, value, ColumnNames.EXPIRATIONTYPE);
            }
        }

        
        private static string _tableName;
        /// <summary>The table name for this DataObject.</summary>
        public static string TableName
        {
            get
            {
                // Evaluated only on the first read; later reads return the cached string.
                if (_tableName == null)
                {
                    // The CLR type name is spelled the same as the "doctracdocs" table name given
                    // to TableDefinition; renaming the class would break that match.
                    _tableName = typeof(doctracdocs).Name;
                }
                return _tableName;
            }
        }
        #endregion
        #region Methods
        
        /// <summary>Associate each column with a property.</summary>
        /// <param name="builder">The probe being used to configure the DataObject.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
           // The delegate passes backing fields by ref instead of the properties, so the mapper
           // can read or assign them without running the setters. The calls follow the order of
           // Columns.All.
           builder.SetMapAction(
               delegate(IDataObjectMapper objectMapper)
               {
                   // The primary key is mapped first, the same as its position in the columns
                   // array and Columns.All.
                   objectMapper.MapColumn(ref _doctracdocsnum, Columns.DOCTRACDOCSNUM);
                   objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                   objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                   objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                   objectMapper.MapColumn(ref _datekeytypenum, Columns.DATEKEYTYPENUM);
                   objectMapper.MapColumn(ref _docrequired, Columns.DOCREQUIRED);
                   objectMapper.MapColumn(ref _dueperiod, Columns.DUEPERIOD);
                   objectMapper.MapColumn(ref _expirationperiod, Columns.EXPIRATIONPERIOD);
                   objectMapper.MapColumn(ref _warningperiod, Columns.WARNINGPERIOD);
                   objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                   objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                   objectMapper.MapColumn(ref _expirationcycle, Columns.EXPIRATIONCYCLE);
                   objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE);
                   objectMapper.MapColumn(ref _expirationtype, Columns.EXPIRATIONTYPE);
               }
           );
        }



        /// <summary>Generates a legacy key for doctracdocsnum when none has been set yet.</summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
             // Only a value of 0 triggers generation. Example: a new object has doctracdocsnum 0,
             // so the key comes from KeyGenerator.GenerateLegacyKey with the given data source and
             // LegacyKeys.DocTracDocsNum, and is stored through the property setter. If the field
             // already holds 17, nothing changes. A second call after a nonzero key was stored
             // also does nothing, so an existing key is never replaced.
             if (doctracdocsnum == 0) { long l_key = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocTracDocsNum); doctracdocsnum = l_key; }
        }


        
        /// <summary>Static method to initialize the table definition for this DataObject.</summary>
        internal static TableDefinition initTableDef()
        {
            // Index definitions below refer to entries by position, so reordering or inserting
            // columns changes which columns they cover.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.DOCTRACDOCSNUM, DataType.Integer)
                {
                    // Text naming the private backing field. This is the only column in the three
                    // tables with IsPrimary true and a nonzero MaxNumKey; every other column has
                    // MaxNumKey 0.
                    Property = "_doctracdocsnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 541
                },
                new ColumnDefinition(ColumnNames.FOLDERTYPENUM, DataType.Integer)
                {
                    Property = "_foldertypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Integer)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer)
                {
                    Property = "_institution",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.DATEKEYTYPENUM, DataType.Integer)
                {
                    Property = "_datekeytypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.DOCREQUIRED, DataType.Integer)
                {
                    Property = "_docrequired",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.DUEPERIOD, DataType.Integer)
                {
                    Property = "_dueperiod",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EXPIRATIONPERIOD, DataType.Integer)
                {
                    Property = "_expirationperiod",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.WARNINGPERIOD, DataType.Integer)
                {
                    Property = "_warningperiod",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EXPIRATIONCYCLE, DataType.Integer)
                {
                    Property = "_expirationcycle",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EXPIREDATE, DataType.DateTime)
                {
                    Property = "_expiredate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EXPIRATIONTYPE, DataType.Integer)
                {
                    Property = "_expirationtype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            
            // Positions 0, 1 and 2 are doctracdocsnum, foldertypenum and itemtypenum. Only
            // doctracdocs1, on the primary key, sets IsUnique; the other two leave it unset.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("doctracdocs1", new ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.DefaultIndex) { IsUnique = true},
                new IndexDefinition("doctracdocs2", new ColumnDefinition[] {columns[1]}, Meldanix.Data.DbSpace.DefaultIndex),
                new IndexDefinition("doctracdocs3", new ColumnDefinition[] {columns[2]}, Meldanix.Data.DbSpace.DefaultIndex)
            };
            
            // The table and its indexes go in DbSpace.DefaultTable and DbSpace.DefaultIndex. The
            // "dranerel" argument is passed unchanged.
            return new TableDefinition("doctracdocs", columns, indexes, Meldanix.Data.DbSpace.DefaultTable, typeof(doctracdocs), "dranerel");
        }
        #endregion

        #region Constructor
        /// <summary>Basic empty constructor, usually used only internally.</summary>
        public doctracdocs() : base()
        {
        }
        #endregion

        #region Virtual Methods
        
        /// <summary>Indicates whether this DataObject will be using non-standard key generation.</summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Constant false, whatever the instance holds.
            get { return false; }
        }

        #endregion
    }
}
