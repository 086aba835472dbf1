/*
 * Maps one row of the eplanprojectxperson table, which ties an epprojectnum and an eppersonnum to
 * an eprolenum, onto a serializable data object. A static TableDefinition built once by
 * initTableDef is shared by the Columns descriptors and GetTableDefinition. InitializeColumns
 * binds the three backing fields by reference to those descriptors. No column is marked primary
 * and SetMaxnumKey does nothing, so the caller must assign all three numbers before the row is
 * stored.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class eplanprojectxperson : DataObject
    {
        
        #region Static Declarations
        
        /// <summary>
        /// Built during type initialization. Columns reads it, so the descriptors are always
        /// created against the finished definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    	
        /// <summary>
        /// Name strings must match the ColumnDefinition names in initTableDef. All keeps their
        /// declaration order.
        /// </summary>
        public static class Columns
        {
    		public static readonly IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("epprojectnum", _tableDef);
            public static readonly IntegerColumn          EPPERSONNUM = DatabaseColumn.Create<IntegerColumn>("eppersonnum", _tableDef);
            public static readonly IntegerColumn          EPROLENUM = DatabaseColumn.Create<IntegerColumn>("eprolenum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                EPPROJECTNUM,
                EPPERSONNUM,
                EPROLENUM
            );
        }

        /// <summary>
        /// Compile-time copies of the names. Keep them equal to the literals in Columns, the
        /// setters and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
    		public const string EPPROJECTNUM = "epprojectnum";
            public const string EPPERSONNUM = "eppersonnum";
            public const string EPROLENUM = "eprolenum";
        }

        #endregion Static Declarations

        #region Constructors

        public eplanprojectxperson()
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
		/// The same number as an eplanproject key. It is the first column of this table's only
		/// index.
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

        public long eppersonnum { 
        	get
            {
                return this._eppersonnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._eppersonnum, value, "eppersonnum");
            }
        }

        /// <summary>
        /// Not part of the index, so a lookup by project and person can return several rows with
        /// different roles.
        /// </summary>
        public long eprolenum { 
        	get
            {
                return this._eprolenum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._eprolenum, value, "eprolenum");
            }
        }

        /// <summary>
        /// Caches the class's simple name on first read. It matches the table name only while the
        /// class keeps this name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanprojectxperson).Name;
                }
                return _tableName;
            }
        }


        #endregion

        #region Private Variables

        private long              _epprojectnum;
        private long              _eppersonnum;
        private long              _eprolenum;
        private static string     _tableName;
        #endregion

        #region Public Methods

        /// <summary>
        /// Registers a delegate that binds each field, by reference, to its column descriptor. A
        /// new column needs a matching line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
    		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
        		objectMapper.MapColumn(ref this._epprojectnum, Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref this._eppersonnum, Columns.EPPERSONNUM);
                objectMapper.MapColumn(ref this._eprolenum, Columns.EPROLENUM);
            });
        }

        /// <summary>
        /// Empty. No key is generated because no column is marked IsPrimary, so all three fields
        /// stay 0 unless they are assigned.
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
        /// Must not touch Columns, because it runs from the static initializer before Columns
        /// exists.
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
                    new ColumnDefinition("eppersonnum", DataType.INTEGER)
                    {
                        Property = "_eppersonnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("eprolenum", DataType.INTEGER)
                    {
                        Property = "_eprolenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                };

            // The single index spans columns[0] epprojectnum and columns[1] eppersonnum, and
            // leaves out eprolenum. It does not set IsUnique.
            var definition = new TableDefinition("eplanprojectxperson",
                columns,
                new IndexDefinition[]
                {
                    new IndexDefinition("eplanprojectxperson1", 
                        new ColumnDefinition[]
                        { 
                            columns[0], 
                            columns[1]
                        },
                        DbSpace.DRANEREL)
                },
                DbSpace.DRANEREL,
                typeof(eplanprojectxperson),
                "dranerel"
            );

            return definition;
        }
        
        #endregion
    }
}
