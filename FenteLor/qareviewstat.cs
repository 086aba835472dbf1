using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject class for objects in the qareviewstat table.
    /// </summary>
    [Serializable]
    public sealed class qareviewstat : DataObject
    {
        // --------------------------------------------------------------------
        #region Instance Fields

        private long _batchnum;
        /// <summary>
        /// All four columns are integers and start at 0 until set or mapped.
        /// </summary>
        private long _itemnum;
        private long _reviewmode;
        private long _reviewstatus;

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
                // A race here only assigns the same name twice.
                if ( _tableName == null )
                {
                    // This must stay equal to the "qareviewstat" literal given to TableDefinition
                    // below. Only the class name drives TableName.
                    _tableName = typeof ( qareviewstat ).Name;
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
            /// The simple database column name of the <see cref="batchnum"/>
            /// property.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            /// <summary>
            /// The simple database column name of the <see cref="itemnum"/>
            /// property.
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// The simple database column name of the <see cref="reviewmode"/>
            /// property.
            /// </summary>
            public const string REVIEWMODE = "reviewmode";
            /// <summary>
            /// The simple database column name of the <see cref="reviewstatus"/>
            /// property.
            /// </summary>
            public const string REVIEWSTATUS = "reviewstatus";
        }

        /// <summary>
        /// Contains the database column representations for all columns in
        /// the <see cref="TableName"/> table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The database column representation of the
            /// <see cref="batchnum"/> property.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM
                = DatabaseColumn.Create<IntegerColumn>( "batchnum", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="itemnum"/> property.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM
                = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="reviewmode"/> property.
            /// </summary>
            public static readonly IntegerColumn REVIEWMODE
                = DatabaseColumn.Create<IntegerColumn>( "reviewmode", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="reviewstatus"/> property.
            /// </summary>
            public static readonly IntegerColumn REVIEWSTATUS
                = DatabaseColumn.Create<IntegerColumn>( "reviewstatus", _tableDef );

            /// <summary>
            /// Contains all database columns in the
            /// <see cref="TableName"/> table.
            /// </summary>
            public static readonly AllColumns All
                = DatabaseColumn.Create( new DatabaseColumn []
                {
                    BATCHNUM,
                    ITEMNUM,
                    REVIEWMODE,
                    REVIEWSTATUS
                } );
        }

        #endregion
        // --------------------------------------------------------------------
        #region Public Properties

        /// <summary>
        /// Gets or sets the batchnum.
        /// </summary>
        public long batchnum
        {
            get
            {
                return _batchnum;
            }

            set
            {
                // The string must match ColumnNames.BATCHNUM for change tracking to name the right
                // column.
                base.setFieldIfDifferent( ref _batchnum, value, "batchnum" );
            }
        }

        /// <summary>
        /// Gets or sets the itemnum.
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }

            set
            {
                base.setFieldIfDifferent( ref _itemnum, value, "itemnum" );
            }
        }

        /// <summary>
        /// Gets or sets the reviewmode.
        /// </summary>
        public long reviewmode
        {
            get
            {
                return _reviewmode;
            }

            set
            {
                base.setFieldIfDifferent( ref _reviewmode, value, "reviewmode" );
            }
        }

        /// <summary>
        /// Gets or sets the reviewstatus.
        /// </summary>
        public long reviewstatus
        {
            get
            {
                return _reviewstatus;
            }

            set
            {
                base.setFieldIfDifferent( ref _reviewstatus, value, "reviewstatus" );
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
            // The order of the MapColumn calls follows the column order. Each ref must pair with
            // the Columns field of the same name.
            builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
            {
                objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM );
                objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref _reviewmode, Columns.REVIEWMODE );
                objectMapper.MapColumn( ref _reviewstatus, Columns.REVIEWSTATUS );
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
        /// This is called while _tableDef is being initialized. It must not read Columns, because
        /// those fields depend on _tableDef already being set.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition [] columns = new ColumnDefinition []
            {
                new ColumnDefinition ( "batchnum",
                                       DataType.INTEGER )
                {
                    // Keep Property equal to the field name. The string is not checked by the
                    // compiler.
                    Property = "_batchnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "itemnum",
                                       DataType.INTEGER )
                {
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "reviewmode",
                                       DataType.INTEGER )
                {
                    Property = "_reviewmode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "reviewstatus",
                                       DataType.INTEGER )
                {
                    Property = "_reviewstatus",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // There are two single-column indexes, one on batchnum (columns[0]) and one on itemnum
            // (columns[1]), rather than one combined index. Both rely on the array order above.
            IndexDefinition [] indexes = new IndexDefinition []
            {
                new IndexDefinition ( "qareviewstat1",
                                      new ColumnDefinition []
                                      {
                                          columns[0]
                                      }, DbSpace.DICT ),
                new IndexDefinition ( "qareviewstat2",
                                      new ColumnDefinition []
                                      {
                                          columns[1]
                                      }, DbSpace.DICT )
            };
            // No column is primary, so duplicate (batchnum, itemnum) rows are not ruled out by
            // this definition. Both the indexes and the table are placed in DbSpace.DICT.
            return new TableDefinition ( "qareviewstat",
                                                             columns,
                                                             indexes,
                                                             DbSpace.DICT,
                                                             typeof ( qareviewstat ),
                                                             "dranerel" );
        }

        #endregion
    }
}
