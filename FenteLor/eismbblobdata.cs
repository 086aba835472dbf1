namespace FenteLor {
using System;
    using Meldanix.Data;
    using FenteLor.Common;



    /// <summary>
    /// Schema object used in conjuction with DataObjects.
    /// </summary>
    [Serializable]
    public sealed class eismbblobdata : DataObject
    {
        #region Fields

        /// <summary>
        /// Large text is stored as numbered chunks. obblobnum and seqnum together form the primary
        /// key, so each (blob, chunk) pair may appear only once.
        /// </summary>
        private long _obblobnum;
        /// <summary>
        /// Chunk position inside one blob. Reading the blob back means joining the chunks in seqnum
        /// order, and a missing or repeated number corrupts the result.
        /// </summary>
        private long _seqnum;
        /// <summary>
        /// Each chunk is at most 64000 bytes, as a varchar. For example, a 150000-byte text needs
        /// three rows: 64000, 64000 and 22000 bytes.
        /// </summary>
        private string _obblobdata = Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion
        
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
        #region Constructors

        /// <summary>
        /// No key is generated, so the caller sets both obblobnum and seqnum before saving.
        /// </summary>
        public eismbblobdata()
            : base()
        {
        }

        #endregion

        #region Properties

        public long obblobnum
        {
            get { return _obblobnum; }
            set { base.setFieldIfDifferent<long>( ref _obblobnum, value, "obblobnum" ); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { base.setFieldIfDifferent<long>( ref _seqnum, value, "seqnum" ); }
        }

        public string obblobdata
        {
            get { return _obblobdata; }
            set { base.setFieldIfDifferent<string>( ref _obblobdata, value, "obblobdata" ); }
        }

        public static string TableName
        {
            get
            {
                if ( _tableName == null ) {
                    _tableName = typeof(eismbblobdata).Name;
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
                objectMapper.MapColumn( ref _obblobnum, Columns.OBBLOBNUM );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
                objectMapper.MapColumn( ref _obblobdata, Columns.OBBLOBDATA );
            } );
        }

        /// <summary>
        /// Empty: obblobnum has MaxNumKey 0, so the blob number has to come from the caller.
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
            ///Table: eismbblobdata
            ///Column #1 of 3 | Is Primary Key
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>( "obblobnum", _tableDef );
            
            /// <summary>
            ///Table: eismbblobdata
            ///Column #2 of 3 | Is Primary Key
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );
            
            /// <summary>
            ///Table: eismbblobdata
            ///Column #3 of 3
            ///Data type: varchar | Length(bytes): 64000 
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>( "obblobdata", _tableDef );

            /// <summary>
            /// A static instance of a DatabaseColumn object corresponding to all Columns for this DataObject.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA } );
        }
        
        /// <summary>
        /// A collection of column name constants using this DataObject.
        /// </summary>
		public static class ColumnNames
        {
			/// <summary>
            /// Corresponds to the 'OBBLOBNUM' column.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            /// <summary>
            /// Corresponds to the 'SEQNUM' column.
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// Corresponds to the 'OBBLOBDATA' column.
            /// </summary>
            public const string OBBLOBDATA = "obblobdata";
        }
        
        #endregion

        #region Structure initTableDef

        /// <summary>
        /// Both key columns are marked IsPrimary, which makes the key composite. The named index
        /// covers only obblobnum and is not unique, which allows several chunks per blob.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] configColumns = new ColumnDefinition[]
            {
                new ColumnDefinition("obblobnum", DataType.Integer)
                {
                    Property = "_obblobnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("seqnum", DataType.Integer)
                {
                    Property = "_seqnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("obblobdata", DataType.Varchar, 64000)
                {
                    Property = "_obblobdata",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The index definitions were sorted by index name.
            IndexDefinition[] configIndexes = new IndexDefinition[]
            {
                new IndexDefinition("eismbblobdata1", new ColumnDefinition[] { configColumns[0] }, DbSpace.DataSpace)
            };

            // Create the table definition
            // Built once during static initialisation. The Columns class reads it, so it must be
            // ready before that class is first touched.
            return new TableDefinition( "eismbblobdata", configColumns, configIndexes, DbSpace.DataSpace,
                typeof(FenteLor.eismbblobdata), "dranerel" );
        }
	    #endregion
    }
}
