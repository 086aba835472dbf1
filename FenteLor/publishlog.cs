using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject class for objects in the publishlog table.
    /// </summary>
    [Serializable]
    public sealed class publishlog : DataObject
    {
        // --------------------------------------------------------------------
        #region Instance Fields

        private DateTime _pubdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Fields without an initializer start at 0. The string and DateTime fields start from the
        /// shared defaults, so a new record never begins with null.
        /// </summary>
        private long _usernum;
        private long _numcdcopies;
        private string _exportdesc = Common.Default.ONBASE_DEFAULT_STRING;
        private long _totalcds;
        private long _schedordernum;
        private DateTime _fromdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _todate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _jobnum;

        #endregion
        // --------------------------------------------------------------------
        #region Public Static Fields

        private static string _tableName;

        /// <summary>
        /// Returns the simple database table name this object represents.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Two threads may both see null and both assign. Each writes the same string, so
                // the result does not change.
                if ( _tableName == null )
                {
                    // This takes the name from the class, not from the literal passed to
                    // TableDefinition below. Renaming the class changes TableName but not the
                    // table the definition points at.
                    _tableName = typeof ( publishlog ).Name;
                }
                return _tableName;
            }
        }

        #endregion
        // --------------------------------------------------------------------
        #region Public Static Columns

        /// <summary>
        /// Contains the simple database column names for all columns in
        /// the <see cref="TableName"/> table.
        /// </summary>
        /// <remarks>
        /// These names can be cross-referenced with the
        /// <see cref="Columns"/> class to aid in data extraction.
        /// </remarks>
        public static class ColumnNames
        {
            /// <summary>
            /// The simple database column name of the <see cref="pubdate"/>
            /// property.
            /// </summary>
            public const string PUBDATE = "pubdate";
            /// <summary>
            /// The simple database column name of the <see cref="usernum"/>
            /// property.
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// The simple database column name of the <see cref="numcdcopies"/>
            /// property.
            /// </summary>
            public const string NUMCDCOPIES = "numcdcopies";
            /// <summary>
            /// The simple database column name of the <see cref="exportdesc"/>
            /// property.
            /// </summary>
            public const string EXPORTDESC = "exportdesc";
            /// <summary>
            /// The simple database column name of the <see cref="totalcds"/>
            /// property.
            /// </summary>
            public const string TOTALCDS = "totalcds";
            /// <summary>
            /// The simple database column name of the <see cref="schedordernum"/>
            /// property.
            /// </summary>
            public const string SCHEDORDERNUM = "schedordernum";
            /// <summary>
            /// The simple database column name of the <see cref="fromdate"/>
            /// property.
            /// </summary>
            public const string FROMDATE = "fromdate";
            /// <summary>
            /// The simple database column name of the <see cref="todate"/>
            /// property.
            /// </summary>
            public const string TODATE = "todate";
            /// <summary>
            /// The simple database column name of the <see cref="jobnum"/>
            /// property.
            /// </summary>
            public const string JOBNUM = "jobnum";
        }

        /// <summary>
        /// Contains the database column representations for all columns in
        /// the <see cref="TableName"/> table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The database column representation of the
            /// <see cref="pubdate"/> property.
            /// </summary>
            public static readonly DateTimeColumn PUBDATE
                = DatabaseColumn.Create<DateTimeColumn>( "pubdate", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="usernum"/> property.
            /// </summary>
            public static readonly IntegerColumn USERNUM
                = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="numcdcopies"/> property.
            /// </summary>
            public static readonly IntegerColumn NUMCDCOPIES
                = DatabaseColumn.Create<IntegerColumn>( "numcdcopies", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="exportdesc"/> property.
            /// </summary>
            public static readonly CharColumn EXPORTDESC
                = DatabaseColumn.Create<CharColumn>( "exportdesc", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="totalcds"/> property.
            /// </summary>
            public static readonly IntegerColumn TOTALCDS
                = DatabaseColumn.Create<IntegerColumn>( "totalcds", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="schedordernum"/> property.
            /// </summary>
            public static readonly IntegerColumn SCHEDORDERNUM
                = DatabaseColumn.Create<IntegerColumn>( "schedordernum", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="fromdate"/> property.
            /// </summary>
            public static readonly DateTimeColumn FROMDATE
                = DatabaseColumn.Create<DateTimeColumn>( "fromdate", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="todate"/> property.
            /// </summary>
            public static readonly DateTimeColumn TODATE
                = DatabaseColumn.Create<DateTimeColumn>( "todate", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="jobnum"/> property.
            /// </summary>
            public static readonly IntegerColumn JOBNUM
                = DatabaseColumn.Create<IntegerColumn>( "jobnum", _tableDef );

            /// <summary>
            /// Contains all database columns in the
            /// <see cref="TableName"/> table.
            /// </summary>
            public static readonly AllColumns All
                = DatabaseColumn.Create( new DatabaseColumn []
                {
                    PUBDATE,
                    USERNUM,
                    NUMCDCOPIES,
                    EXPORTDESC,
                    TOTALCDS,
                    SCHEDORDERNUM,
                    FROMDATE,
                    TODATE,
                    JOBNUM
                } );
        }

        #endregion
        // --------------------------------------------------------------------
        #region Public Properties

        /// <summary>
        /// Gets or sets the pubdate.
        /// </summary>
        public DateTime pubdate
        {
            get
            {
                return _pubdate;
            }

            set
            {
                // The name passed here must match the column name in ColumnNames. Change tracking
                // records the change under this string, so a typo would track a column that does
                // not exist.
                base.setFieldIfDifferent( ref _pubdate, value, "pubdate" );
            }
        }

        /// <summary>
        /// Gets or sets the usernum.
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }

            set
            {
                // The name must stay equal to ColumnNames.USERNUM.
                base.setFieldIfDifferent( ref _usernum, value, "usernum" );
            }
        }

        /// <summary>
        /// Gets or sets the numcdcopies.
        /// </summary>
        public long numcdcopies
        {
            get
            {
                return _numcdcopies;
            }

            set
            {
                base.setFieldIfDifferent( ref _numcdcopies, value, "numcdcopies" );
            }
        }

        /// <summary>
        /// Gets or sets the exportdesc.
        /// </summary>
        public string exportdesc
        {
            get
            {
                return _exportdesc;
            }

            set
            {
                // The value is stored as given, so null and strings longer than the 250 characters
                // defined for exportdesc are not stopped here.
                base.setFieldIfDifferent( ref _exportdesc, value, "exportdesc" );
            }
        }

        /// <summary>
        /// Gets or sets the totalcds.
        /// </summary>
        public long totalcds
        {
            get
            {
                return _totalcds;
            }

            set
            {
                base.setFieldIfDifferent( ref _totalcds, value, "totalcds" );
            }
        }

        /// <summary>
        /// Gets or sets the schedordernum.
        /// </summary>
        public long schedordernum
        {
            get
            {
                return _schedordernum;
            }

            set
            {
                base.setFieldIfDifferent( ref _schedordernum, value, "schedordernum" );
            }
        }

        /// <summary>
        /// Gets or sets the fromdate.
        /// </summary>
        public DateTime fromdate
        {
            get
            {
                return _fromdate;
            }

            set
            {
                base.setFieldIfDifferent( ref _fromdate, value, "fromdate" );
            }
        }

        /// <summary>
        /// Gets or sets the todate.
        /// </summary>
        public DateTime todate
        {
            get
            {
                return _todate;
            }

            set
            {
                base.setFieldIfDifferent( ref _todate, value, "todate" );
            }
        }

        /// <summary>
        /// Gets or sets the jobnum.
        /// </summary>
        public long jobnum
        {
            get
            {
                return _jobnum;
            }

            set
            {
                base.setFieldIfDifferent( ref _jobnum, value, "jobnum" );
            }
        }
        #endregion
        // --------------------------------------------------------------------
        #region Initialization

        /// <summary>
        /// Provides the library generated definition for data access.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the one static definition built at type load. Nothing here builds
        /// a copy per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides mapping for all database columns.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The delegate maps fields by ref, so reads and writes go straight to the backing
            // fields and skip the setters and their change tracking. Each field must be paired
            // with the Columns entry of the same name.
            builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
            {
                objectMapper.MapColumn( ref _pubdate, Columns.PUBDATE );
                objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
                objectMapper.MapColumn( ref _numcdcopies, Columns.NUMCDCOPIES );
                objectMapper.MapColumn( ref _exportdesc, Columns.EXPORTDESC );
                objectMapper.MapColumn( ref _totalcds, Columns.TOTALCDS );
                objectMapper.MapColumn( ref _schedordernum, Columns.SCHEDORDERNUM );
                objectMapper.MapColumn( ref _fromdate, Columns.FROMDATE );
                objectMapper.MapColumn( ref _todate, Columns.TODATE );
                objectMapper.MapColumn( ref _jobnum, Columns.JOBNUM );
            } );
        }

        /// <summary>
        /// This table does not use a generated key.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
        }

        /// <summary>
        /// This table uses standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This runs from the static initializer of _tableDef. The Columns fields read _tableDef,
        /// so this method must not touch Columns, or it would see a null definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The order of this array matters: the index definitions below pick columns by
            // position.
            ColumnDefinition [] columns = new ColumnDefinition []
            {
                new ColumnDefinition ( "pubdate",
                                       DataType.DATETIME )
                {
                    // Property holds the backing field name as a string. Renaming a field without
                    // updating this string breaks the link between the two.
                    Property = "_pubdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "usernum",
                                       DataType.INTEGER )
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "numcdcopies",
                                       DataType.INTEGER )
                {
                    Property = "_numcdcopies",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "exportdesc",
                                       DataType.CHAR,
                                       250 )
                {
                    Property = "_exportdesc",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "totalcds",
                                       DataType.INTEGER )
                {
                    Property = "_totalcds",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "schedordernum",
                                       DataType.INTEGER )
                {
                    Property = "_schedordernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "fromdate",
                                       DataType.DATETIME )
                {
                    Property = "_fromdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "todate",
                                       DataType.DATETIME )
                {
                    Property = "_todate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "jobnum",
                                       DataType.INTEGER )
                {
                    Property = "_jobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // columns[5] is schedordernum and columns[0] is pubdate, so publishlog1 is keyed on
            // (schedordernum, pubdate) in that order. Inserting or moving a column above shifts
            // these positions without a compile error.
            IndexDefinition [] indexes = new IndexDefinition []
            {
                new IndexDefinition ( "publishlog1",
                                      new ColumnDefinition []
                                      {
                                          columns[5],
                                          columns[0]
                                      }, DbSpace.PRIMARY )
            };
            // No column is marked IsPrimary, so this table has no primary key in its definition.
            // Rows are told apart only by their values; publishlog1 is an index, not a key.
            return new TableDefinition ( "publishlog",
                                                             columns,
                                                             indexes,
                                                             DbSpace.PRIMARY,
                                                             typeof ( publishlog ),
                                                             "dranerel" );
        }

        #endregion
    }
}
