namespace FenteLor {
using System;
    using Meldanix.Data;
    using FenteLor.Common;



    /// <summary>
    /// Schema object used in conjuction with DataObjects.
    /// </summary>
    [Serializable]
    public sealed class eiskeysetxasminfo : DataObject
    {
        #region Fields

        /// <summary>
        /// This table links a keyset table to an assembly. None of its columns is marked primary
        /// and no key is generated, so the caller supplies both numbers.
        /// </summary>
        private long _keysettablenum;
        private long _eisassemblynum;
        /// <summary>
        /// Stored as a database int, so values outside the int range do not fit, even though the
        /// field is a long.
        /// </summary>
        private long _flags;
        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion
        
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
        #region Constructors

        /// <summary>
        /// New rows start with all numbers at 0, and SetMaxnumKey leaves them as they are.
        /// </summary>
        public eiskeysetxasminfo()
            : base()
        {
        }

        #endregion

        #region Properties

        public long keysettablenum
        {
            get { return _keysettablenum; }
            set { base.setFieldIfDifferent<long>( ref _keysettablenum, value, "keysettablenum" ); }
        }

        public long eisassemblynum
        {
            get { return _eisassemblynum; }
            set { base.setFieldIfDifferent<long>( ref _eisassemblynum, value, "eisassemblynum" ); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent<long>( ref _flags, value, "flags" ); }
        }

        public static string TableName
        {
            get
            {
                if ( _tableName == null ) {
                    _tableName = typeof(eiskeysetxasminfo).Name;
                }
                return _tableName;
            }
        }

        #endregion
        
        #region Method overrides

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
            {
                objectMapper.MapColumn( ref _keysettablenum, Columns.KEYSETTABLENUM );
                objectMapper.MapColumn( ref _eisassemblynum, Columns.EISASSEMBLYNUM );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        /// <summary>
        /// Empty because no column here has a key counter.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
        
        #endregion

        #region Columns

        /// <summary>
        /// SQL columns to use in expressions.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            ///Table: eiskeysetxasminfo
            ///Column #1 of 3
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>( "keysettablenum", _tableDef );
            
            /// <summary>
            ///Table: eiskeysetxasminfo
            ///Column #2 of 3
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn EISASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>( "eisassemblynum", _tableDef );
            
            /// <summary>
            ///Table: eiskeysetxasminfo
            ///Column #3 of 3
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );

            /// <summary>
            /// A static instance of a DatabaseColumn object corresponding to all Columns for this DataObject.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { KEYSETTABLENUM, EISASSEMBLYNUM, FLAGS } );
        }
        
        /// <summary>
        /// A collection of column name constants using this DataObject.
        /// </summary>
		public static class ColumnNames
        {
			/// <summary>
            /// Corresponds to the 'KEYSETTABLENUM' column.
            /// </summary>
            public const string KEYSETTABLENUM = "keysettablenum";
            /// <summary>
            /// Corresponds to the 'EISASSEMBLYNUM' column.
            /// </summary>
            public const string EISASSEMBLYNUM = "eisassemblynum";
            /// <summary>
            /// Corresponds to the 'FLAGS' column.
            /// </summary>
            public const string FLAGS = "flags";
        }
        
        #endregion

        #region Structure initTableDef

        /// <summary>
        /// The index is only on keysettablenum and is not unique, so one keyset table can be linked
        /// to several assemblies.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] configColumns = new ColumnDefinition[]
            {
                new ColumnDefinition("keysettablenum", DataType.Integer)
                {
                    Property = "_keysettablenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("eisassemblynum", DataType.Integer)
                {
                    Property = "_eisassemblynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The index definitions were sorted by index name.
            IndexDefinition[] configIndexes = new IndexDefinition[]
            {
                new IndexDefinition("eiskeysetxasminfo1", new ColumnDefinition[] { configColumns[0] }, DbSpace.DataSpace)
            };

            // Create the table definition
            // No column has IsPrimary set, so the table definition has no declared key.
            return new TableDefinition( "eiskeysetxasminfo", configColumns, configIndexes, DbSpace.DataSpace,
                typeof(FenteLor.eiskeysetxasminfo), "dranerel" );
        }
	    #endregion
    }
}
