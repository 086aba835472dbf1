/*
 * Maps one row of the eplanprojectgroup table onto a serializable data object with three backing
 * fields. It follows the same pattern as eplanproject: one static TableDefinition built by
 * initTableDef is shared by the Columns descriptors and GetTableDefinition. InitializeColumns
 * registers a delegate that binds each field by reference to its descriptor. SetMaxnumKey
 * generates the epprojectgroupnum primary key only while it is zero. The group key held here is
 * the value eplanproject stores in its own epprojectgroupnum column.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class eplanprojectgroup : DataObject
    {
        
        #region Static Declarations
        
        /// <summary>
        /// Built once during type initialization. Columns reads it, so the descriptors are always
        /// created against the finished definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    	
        /// <summary>
        /// Each name string must match a ColumnDefinition name in initTableDef. All keeps the
        /// declaration order of the three columns.
        /// </summary>
        public static class Columns
        {
    		public static readonly IntegerColumn EPPROJECTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("epprojectgroupnum", _tableDef);
            public static readonly CharColumn     EPPROJECTGROUPNAME    = DatabaseColumn.Create<CharColumn>("epprojectgroupname", _tableDef);
            public static readonly IntegerColumn ECGROUPNUM = DatabaseColumn.Create<IntegerColumn>("ecgroupnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                EPPROJECTGROUPNUM,
                EPPROJECTGROUPNAME,
                ECGROUPNUM
            );
        }

        /// <summary>
        /// Compile-time copies of the same names. Keep them in step with Columns, the setters and
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
    		public const string EPPROJECTGROUPNUM = "epprojectgroupnum";
            public const string EPPROJECTGROUPNAME = "epprojectgroupname";
            public const string ECGROUPNUM = "ecgroupnum";
        }

        #endregion Static Declarations

        #region Constructors

        public eplanprojectgroup()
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
		/// Primary key of the group. SetMaxnumKey writes it through this setter when it is still
		/// zero.
		/// </summary>
		public long epprojectgroupnum { 
        	get
            {
                return this._epprojectgroupnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._epprojectgroupnum, value, "epprojectgroupnum");
            }
        }

        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null. initTableDef declares
        /// the column with a fixed length of 100.
        /// </summary>
        public string epprojectgroupname { 
        	get
            {
                return this._epprojectgroupname;
            }

            set
            {
	                setFieldIfDifferent<string>(ref this._epprojectgroupname, value, "epprojectgroupname");
            }
        }

        public long ecgroupnum { 
        	get
            {
                return this._ecgroupnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._ecgroupnum, value, "ecgroupnum");
            }
        }

        /// <summary>
        /// Lazily caches the class's simple name, which equals the "eplanprojectgroup" table name
        /// only while the class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanprojectgroup).Name;
                }
                return _tableName;
            }
        }


        #endregion

        #region Private Variables

        private long              _epprojectgroupnum;
        private string          _epprojectgroupname    = Common.Default.ONBASE_DEFAULT_STRING;
        private long              _ecgroupnum;
        private static string     _tableName;
        #endregion

        #region Public Methods

        /// <summary>
        /// Registers a delegate, not an immediate mapping. Each MapColumn pairs a backing field, by
        /// reference, with its descriptor.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
    		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
        		objectMapper.MapColumn(ref this._epprojectgroupnum, Columns.EPPROJECTGROUPNUM);
                objectMapper.MapColumn(ref this._epprojectgroupname, Columns.EPPROJECTGROUPNAME);
                objectMapper.MapColumn(ref this._ecgroupnum, Columns.ECGROUPNUM);
            });
        }

        /// <summary>
        /// Example: a new group has epprojectgroupnum 0, so a key is drawn with
        /// LegacyKeys.EPProjectGroupNum. Once the key is nonzero, later calls leave it unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.epprojectgroupnum == 0)
            {
                this.epprojectgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPProjectGroupNum);
            }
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
    				new ColumnDefinition("epprojectgroupnum", DataType.INTEGER)
                    {
                        // Only the primary key column has IsPrimary set and a nonzero MaxNumKey.
                        // Property names the private field.
                        Property = "_epprojectgroupnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 813
                    },
                    new ColumnDefinition("epprojectgroupname", DataType.StringFixedLength, 100)
                    {
                        Property = "_epprojectgroupname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("ecgroupnum", DataType.INTEGER)
                    {
                        Property = "_ecgroupnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                };

            // Index positions: columns[0] is epprojectgroupnum, which gets the only unique index.
            // columns[2] is ecgroupnum, which gets a non-unique index. epprojectgroupname has
            // none.
            var definition = new TableDefinition("eplanprojectgroup",
                columns,
                new IndexDefinition[]
                {
                    new IndexDefinition("eplanprojectgroup1", 
                        new ColumnDefinition[]
                        { 
                            columns[0]
                        },
                        DbSpace.DRANEREL)
                    {
                        IsUnique = true
                    },
        			new IndexDefinition(
        				"eplanprojectgroup2",
    					new ColumnDefinition[]
    					{
    						columns[2]
    					},
                        DbSpace.DRANEREL
    				)
                },
                DbSpace.DRANEREL,
                typeof(eplanprojectgroup),
                "dranerel"
            );

            return definition;
        }
        
        #endregion
    }
}
