namespace FenteLor {
using System;
    using Meldanix.Data;
    using FenteLor.Common;



    /// <summary>
    /// Schema object used in conjuction with DataObjects.
    /// </summary>
    [Serializable]
    public sealed class eisgwwebsvcxoperation : DataObject
    {
        #region Fields

        /// <summary>
        /// This table links a web service to its operations. None of its columns is marked primary
        /// and SetMaxnumKey does nothing, so every value must be set by the caller before saving.
        /// </summary>
        private long _eiswebservicenum;
        private long _eisgwoperationnum;
        /// <summary>
        /// The position of an operation within its service. The index is on the service number and
        /// seqnum together, but it is not unique, so nothing in this table stops a duplicate pair.
        /// </summary>
        private long _seqnum;
        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion
        
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
        #region Constructors

        /// <summary>
        /// A new link has all numbers at 0, and since no key is generated they stay 0 unless
        /// assigned.
        /// </summary>
        public eisgwwebsvcxoperation()
            : base()
        {
        }

        #endregion

        #region Properties

        public long eiswebservicenum
        {
            get { return _eiswebservicenum; }
            set { base.setFieldIfDifferent<long>( ref _eiswebservicenum, value, "eiswebservicenum" ); }
        }

        public long eisgwoperationnum
        {
            get { return _eisgwoperationnum; }
            set { base.setFieldIfDifferent<long>( ref _eisgwoperationnum, value, "eisgwoperationnum" ); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            // A value of 0 is saved like any other value. Nothing here checks the range or gaps in
            // the numbering.
            set { base.setFieldIfDifferent<long>( ref _seqnum, value, "seqnum" ); }
        }

        public static string TableName
        {
            get
            {
                if ( _tableName == null ) {
                    _tableName = typeof(eisgwwebsvcxoperation).Name;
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
                objectMapper.MapColumn( ref _eiswebservicenum, Columns.EISWEBSERVICENUM );
                objectMapper.MapColumn( ref _eisgwoperationnum, Columns.EISGWOPERATIONNUM );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
            } );
        }

        /// <summary>
        /// Left empty on purpose: none of these columns has a key counter, so there is nothing to
        /// generate.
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
            ///Table: eisgwwebsvcxoperation
            ///Column #1 of 3
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn EISWEBSERVICENUM = DatabaseColumn.Create<IntegerColumn>( "eiswebservicenum", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebsvcxoperation
            ///Column #2 of 3
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn EISGWOPERATIONNUM = DatabaseColumn.Create<IntegerColumn>( "eisgwoperationnum", _tableDef );
            
            /// <summary>
            ///Table: eisgwwebsvcxoperation
            ///Column #3 of 3
            ///Data type: int 
            ///Range: -2147483648 to 2147483647
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );

            /// <summary>
            /// A static instance of a DatabaseColumn object corresponding to all Columns for this DataObject.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { EISWEBSERVICENUM, EISGWOPERATIONNUM, SEQNUM } );
        }
        
        /// <summary>
        /// A collection of column name constants using this DataObject.
        /// </summary>
		public static class ColumnNames
        {
			/// <summary>
            /// Corresponds to the 'EISWEBSERVICENUM' column.
            /// </summary>
            public const string EISWEBSERVICENUM = "eiswebservicenum";
            /// <summary>
            /// Corresponds to the 'EISGWOPERATIONNUM' column.
            /// </summary>
            public const string EISGWOPERATIONNUM = "eisgwoperationnum";
            /// <summary>
            /// Corresponds to the 'SEQNUM' column.
            /// </summary>
            public const string SEQNUM = "seqnum";
        }
        
        #endregion

        #region Structure initTableDef

        /// <summary>
        /// The index uses columns 0 and 2 (service number and seqnum), which lets rows for one
        /// service be read in seqnum order.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] configColumns = new ColumnDefinition[]
            {
                new ColumnDefinition("eiswebservicenum", DataType.Integer)
                {
                    Property = "_eiswebservicenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("eisgwoperationnum", DataType.Integer)
                {
                    Property = "_eisgwoperationnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("seqnum", DataType.Integer)
                {
                    Property = "_seqnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The index definitions were sorted by index name.
            IndexDefinition[] configIndexes = new IndexDefinition[]
            {
                new IndexDefinition("eisgwwebsvcxoperation1", new ColumnDefinition[] { configColumns[0], configColumns[2] }, DbSpace.DataSpace)
            };

            // Create the table definition
            // No column has IsPrimary set, so the table definition has no declared key.
            return new TableDefinition( "eisgwwebsvcxoperation", configColumns, configIndexes, DbSpace.DataSpace,
                typeof(FenteLor.eisgwwebsvcxoperation), "dranerel" );
        }
	    #endregion
    }
}
