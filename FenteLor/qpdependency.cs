using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject class for objects in the qpdependency table.
    /// </summary>
    [Serializable]
    public sealed class qpdependency : DataObject
    {
        // --------------------------------------------------------------------
        #region Instance Fields

        private string _jointablename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// All four name fields start at the shared default string, so they are never null on a new
        /// record.
        /// </summary>
        private string _joincolumnname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _deptablename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _depcolumnname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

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
                // Two threads racing here both assign the same name.
                if ( _tableName == null )
                {
                    // This must stay equal to the "qpdependency" literal in initTableDef.
                    _tableName = typeof ( qpdependency ).Name;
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
            /// The simple database column name of the
            /// <see cref="jointablename"/> property.
            /// </summary>
            public const string JOINTABLENAME = "jointablename";
            /// <summary>
            /// The simple database column name of the
            /// <see cref="joincolumnname"/> property.
            /// </summary>
            public const string JOINCOLUMNNAME = "joincolumnname";
            /// <summary>
            /// The simple database column name of the
            /// <see cref="deptablename"/> property.
            /// </summary>
            public const string DEPTABLENAME = "deptablename";
            /// <summary>
            /// The simple database column name of the
            /// <see cref="depcolumnname"/> property.
            /// </summary>
            public const string DEPCOLUMNNAME = "depcolumnname";
            /// <summary>
            /// The simple database column name of the <see cref="flags"/>
            /// property.
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Contains the database column representations for all columns in
        /// the <see cref="TableName"/> table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The database column representation of the
            /// <see cref="jointablename"/> property.
            /// </summary>
            public static readonly CharColumn JOINTABLENAME
                = DatabaseColumn.Create<CharColumn>( "jointablename", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="joincolumnname"/> property.
            /// </summary>
            public static readonly CharColumn JOINCOLUMNNAME
                = DatabaseColumn.Create<CharColumn>( "joincolumnname", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="deptablename"/> property.
            /// </summary>
            public static readonly CharColumn DEPTABLENAME
                = DatabaseColumn.Create<CharColumn>( "deptablename", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="depcolumnname"/> property.
            /// </summary>
            public static readonly CharColumn DEPCOLUMNNAME
                = DatabaseColumn.Create<CharColumn>( "depcolumnname", _tableDef );

            /// <summary>
            /// The database column representation of the <see cref="flags"/>
            /// property.
            /// </summary>
            public static readonly IntegerColumn FLAGS
                = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );

            /// <summary>
            /// Contains all database columns in the
            /// <see cref="TableName"/> table.
            /// </summary>
            public static readonly AllColumns All
                = DatabaseColumn.Create( new DatabaseColumn []
                {
                    JOINTABLENAME,
                    JOINCOLUMNNAME,
                    DEPTABLENAME,
                    DEPCOLUMNNAME,
                    FLAGS
                } );
        }

        #endregion
        // --------------------------------------------------------------------
        #region Public Properties

        /// <summary>
        /// Gets or sets the jointablename.
        /// </summary>
        public string jointablename
        {
            get
            {
                return _jointablename;
            }

            set
            {
                // jointablename is half of the primary key, together with joincolumnname. Changing
                // it on a loaded record points the record at a different row.
                base.setFieldIfDifferent( ref _jointablename, value, "jointablename" );
            }
        }

        /// <summary>
        /// Gets or sets the joincolumnname.
        /// </summary>
        public string joincolumnname
        {
            get
            {
                return _joincolumnname;
            }

            set
            {
                // joincolumnname is the second primary key part. The name string must match
                // ColumnNames.JOINCOLUMNNAME.
                base.setFieldIfDifferent( ref _joincolumnname, value, "joincolumnname" );
            }
        }

        /// <summary>
        /// Gets or sets the deptablename.
        /// </summary>
        public string deptablename
        {
            get
            {
                return _deptablename;
            }

            set
            {
                base.setFieldIfDifferent( ref _deptablename, value, "deptablename" );
            }
        }

        /// <summary>
        /// Gets or sets the depcolumnname.
        /// </summary>
        public string depcolumnname
        {
            get
            {
                return _depcolumnname;
            }

            set
            {
                base.setFieldIfDifferent( ref _depcolumnname, value, "depcolumnname" );
            }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }

            set
            {
                // flags is stored as a plain long. This class gives no meaning to any of its bits.
                base.setFieldIfDifferent( ref _flags, value, "flags" );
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

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides mapping for all database columns.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Mapping writes straight to the fields by ref and skips change tracking. Keep the
            // pairs aligned by name.
            builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
            {
                objectMapper.MapColumn( ref _jointablename, Columns.JOINTABLENAME );
                objectMapper.MapColumn( ref _joincolumnname, Columns.JOINCOLUMNNAME );
                objectMapper.MapColumn( ref _deptablename, Columns.DEPTABLENAME );
                objectMapper.MapColumn( ref _depcolumnname, Columns.DEPCOLUMNNAME );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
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
        /// This is called from the _tableDef initializer, so it must not read Columns, whose fields
        /// need _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition [] columns = new ColumnDefinition []
            {
                new ColumnDefinition ( "jointablename",
                                       DataType.CHAR,
                                       45 )
                {
                    // All four name columns are CHAR(45). Longer names are not checked by the
                    // setters.
                    Property = "_jointablename",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "joincolumnname",
                                       DataType.CHAR,
                                       45 )
                {
                    Property = "_joincolumnname",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "deptablename",
                                       DataType.CHAR,
                                       45 )
                {
                    Property = "_deptablename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "depcolumnname",
                                       DataType.CHAR,
                                       45 )
                {
                    Property = "_depcolumnname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "flags",
                                       DataType.INTEGER )
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // This table has no secondary index. An empty array is passed rather than null.
            IndexDefinition [] indexes = new IndexDefinition []
            {
            };
            // The key is (jointablename, joincolumnname), so each join column can have only one
            // dependency row. This is the only one of these tables placed in DbSpace.DRANEREL_MISC.
            return new TableDefinition ( "qpdependency",
                                                             columns,
                                                             indexes,
                                                             DbSpace.DRANEREL_MISC,
                                                             typeof ( qpdependency ),
                                                             "dranerel" );
        }

        #endregion
    }
}
