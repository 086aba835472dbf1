/*
 * Maps one row of the eplanprojectxlocation table, a pairing of an epprojectnum with an
 * eplocationnum, onto a serializable data object. A static TableDefinition built once by
 * initTableDef is shared by the Columns descriptors and GetTableDefinition. InitializeColumns
 * binds the two backing fields by reference to those descriptors. Neither column is marked
 * primary, and SetMaxnumKey is empty, so both numbers must be set by the caller before the row is
 * stored.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class eplanprojectxlocation : DataObject
    {
        
        #region Static Declarations
        
        /// <summary>
        /// Initialized with the type. Columns reads it, so the descriptors always see the built
        /// definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    	
        public static class Columns
        {
    		public static readonly IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("epprojectnum", _tableDef);
            public static readonly IntegerColumn          EPLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("eplocationnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                EPPROJECTNUM,
                EPLOCATIONNUM
            );
        }

        public static class ColumnNames
        {
    		public const string EPPROJECTNUM = "epprojectnum";
            public const string EPLOCATIONNUM = "eplocationnum";
        }

        #endregion Static Declarations

        #region Constructors

        public eplanprojectxlocation()
            : base()
        { }

        #endregion

        #region Protected Methods

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion


        #region Properties

		/// <summary>
		/// The same number as an eplanproject key. The setter passes the field by reference with
		/// the literal column name.
		/// </summary>
		public long epprojectnum { 
        	get
            {
                return this._epprojectnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._epprojectnum, value, "epprojectnum");
            }
        }

        public long eplocationnum { 
        	get
            {
                return this._eplocationnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._eplocationnum, value, "eplocationnum");
            }
        }

        /// <summary>
        /// Returns the cached class name, equal to the table name while the class is not renamed.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanprojectxlocation).Name;
                }
                return _tableName;
            }
        }


        #endregion

        #region Private Variables

        private long              _epprojectnum;
        private long              _eplocationnum;
        private static string     _tableName;
        #endregion

        #region Public Methods

        /// <summary>
        /// Registers a delegate that pairs each backing field, by reference, with its descriptor.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
    		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
        		objectMapper.MapColumn(ref this._epprojectnum, Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref this._eplocationnum, Columns.EPLOCATIONNUM);
            });
        }

        /// <summary>
        /// Empty. No column here has IsPrimary set, so no key is generated, and both fields keep
        /// whatever the caller or the mapper assigned, starting at 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        #endregion

        #region Private Methods
        
        /// <summary>
        /// Runs from the static initializer, so it must not reference Columns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
    			{
    				new ColumnDefinition("epprojectnum", DataType.INTEGER)
                    {
                        Property = "_epprojectnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("eplocationnum", DataType.INTEGER)
                    {
                        Property = "_eplocationnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                };

            // The single index covers both columns in the order project, then location. It does
            // not set IsUnique, so nothing here stops the same pair from appearing twice.
            var definition = new TableDefinition("eplanprojectxlocation",
                columns,
                new IndexDefinition[]
                {
                    new IndexDefinition("eplanprojectxlocation1", 
                        new ColumnDefinition[]
                        { 
                            columns[0], 
                            columns[1]
                        },
                        DbSpace.DRANEREL)
                },
                DbSpace.DRANEREL,
                typeof(eplanprojectxlocation),
                "dranerel"
            );

            return definition;
        }
        
        #endregion
    }
}
