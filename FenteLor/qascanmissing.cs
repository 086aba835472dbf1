using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject class for objects in the qascanmissing table.
    /// </summary>
    [Serializable]
    public sealed class qascanmissing : DataObject
    {
        // --------------------------------------------------------------------
        #region Instance Fields

        private long _batchnum;
        /// <summary>
        /// The numeric fields start at 0. notetext starts at the shared default string instead of
        /// null.
        /// </summary>
        private long _itemnum;
        private long _itempagenum;
        private long _pagecount;
        private string _notetext = Common.Default.ONBASE_DEFAULT_STRING;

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
                // A concurrent first call just assigns the same value twice.
                if ( _tableName == null )
                {
                    // This must stay equal to the "qascanmissing" literal passed to
                    // TableDefinition.
                    _tableName = typeof ( qascanmissing ).Name;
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
            /// The simple database column name of the
            /// <see cref="itempagenum"/> property.
            /// </summary>
            public const string ITEMPAGENUM = "itempagenum";
            /// <summary>
            /// The simple database column name of the <see cref="pagecount"/>
            /// property.
            /// </summary>
            public const string PAGECOUNT = "pagecount";
            /// <summary>
            /// The simple database column name of the <see cref="notetext"/>
            /// property.
            /// </summary>
            public const string NOTETEXT = "notetext";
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
            /// <see cref="itempagenum"/> property.
            /// </summary>
            public static readonly IntegerColumn ITEMPAGENUM
                = DatabaseColumn.Create<IntegerColumn>( "itempagenum", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="pagecount"/> property.
            /// </summary>
            public static readonly IntegerColumn PAGECOUNT
                = DatabaseColumn.Create<IntegerColumn>( "pagecount", _tableDef );

            /// <summary>
            /// The database column representation of the
            /// <see cref="notetext"/> property.
            /// </summary>
            public static readonly CharColumn NOTETEXT
                = DatabaseColumn.Create<CharColumn>( "notetext", _tableDef );

            /// <summary>
            /// Contains all database columns in the
            /// <see cref="TableName"/> table.
            /// </summary>
            public static readonly AllColumns All
                = DatabaseColumn.Create( new DatabaseColumn []
                {
                    BATCHNUM,
                    ITEMNUM,
                    ITEMPAGENUM,
                    PAGECOUNT,
                    NOTETEXT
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
        /// Gets or sets the itempagenum.
        /// </summary>
        public long itempagenum
        {
            get
            {
                return _itempagenum;
            }

            set
            {
                // itempagenum is the third part of the primary key. Changing it on a loaded record
                // changes which row the record identifies.
                base.setFieldIfDifferent( ref _itempagenum, value, "itempagenum" );
            }
        }

        /// <summary>
        /// Gets or sets the pagecount.
        /// </summary>
        public long pagecount
        {
            get
            {
                return _pagecount;
            }

            set
            {
                base.setFieldIfDifferent( ref _pagecount, value, "pagecount" );
            }
        }

        /// <summary>
        /// Gets or sets the notetext.
        /// </summary>
        public string notetext
        {
            get
            {
                return _notetext;
            }

            set
            {
                // Text longer than 250 characters is not cut or rejected here.
                base.setFieldIfDifferent( ref _notetext, value, "notetext" );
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
            // Fields are filled by ref, so loading does not go through the setters. Keep each
            // field paired with the column of the same name.
            builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
            {
                objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM );
                objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref _itempagenum, Columns.ITEMPAGENUM );
                objectMapper.MapColumn( ref _pagecount, Columns.PAGECOUNT );
                objectMapper.MapColumn( ref _notetext, Columns.NOTETEXT );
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
        /// This runs during static initialization of _tableDef. Reading Columns from here would see
        /// a null _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition [] columns = new ColumnDefinition []
            {
                new ColumnDefinition ( "batchnum",
                                       DataType.INTEGER )
                {
                    // batchnum, itemnum and itempagenum are all IsPrimary, so together they form a
                    // three-part key. No key is generated (SetMaxnumKey is empty), so callers must
                    // set all three before saving.
                    Property = "_batchnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "itemnum",
                                       DataType.INTEGER )
                {
                    Property = "_itemnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "itempagenum",
                                       DataType.INTEGER )
                {
                    Property = "_itempagenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "pagecount",
                                       DataType.INTEGER )
                {
                    Property = "_pagecount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition ( "notetext",
                                       DataType.CHAR,
                                       250 )
                {
                    Property = "_notetext",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // The index covers only batchnum and itemnum, the first two key parts, found by array
            // position. Reordering the column array changes what it covers.
            IndexDefinition [] indexes = new IndexDefinition []
            {
                new IndexDefinition ( "qascanmissing1",
                                      new ColumnDefinition []
                                      {
                                          columns[0],
                                          columns[1]
                                      }, DbSpace.DICT )
            };
            // Both the table and its index are placed in DbSpace.DICT.
            return new TableDefinition ( "qascanmissing",
                                                             columns,
                                                             indexes,
                                                             DbSpace.DICT,
                                                             typeof ( qascanmissing ),
                                                             "dranerel" );
        }

        #endregion
    }
}
