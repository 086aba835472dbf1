using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the M2 portal sitemap node - user group link structure. 
    /// </summary>
    [Serializable]
    public sealed class m2wsitenodexusergroup : DataObject
    {
        #region Class overrides

        /// <summary>
        /// Returns the TableDefinition for the class. The value is built once and cached
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition(){ return _tableDef; }
        #endregion

        #region Columns

        /// <summary>
        /// A dictionary of available strongly-typed columns for use in database queries
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column usergroupnum
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(m2wsitenodexusergroup.ColumnNames.USERGROUPNUM, _tableDef);
            /// <summary>
            /// Column mwnodenum
            /// </summary>
            public static readonly IntegerColumn MWNODENUM = DatabaseColumn.Create<IntegerColumn>(m2wsitenodexusergroup.ColumnNames.MWNODENUM, _tableDef);

            /// <summary>
            /// A column list containing all columns defined in the class
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                USERGROUPNUM,
                MWNODENUM
            });
        }

        /// <summary>
        /// A complete dictionary of available column names (also accessible through Columns)
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name usergroupnum
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";
            /// <summary>
            /// Column name mwnodenum
            /// </summary>
            public const string MWNODENUM = "mwnodenum";

        }
        #endregion
        /// <summary>
        /// Strongly-typed property for accessing the usergroupnum column value
        /// </summary>
        public long usergroupnum 
        	{
        		get { return _usergroupnum; }
        		set { setFieldIfDifferent<long>(ref _usergroupnum, value,ColumnNames.USERGROUPNUM); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the mwnodenum column value
        /// </summary>
        public long mwnodenum 
        	{
        		// Both columns are plain integers, and neither is primary, so this table has no
        		// key of its own.
        		get { return _mwnodenum; }
        		set { setFieldIfDifferent<long>(ref _mwnodenum, value,ColumnNames.MWNODENUM); }
        	}




        #region Class methods

        /// <summary>
        /// The database name of the table represented by this class
        /// </summary>
        public static string TableName
        {
            get
            {
                // The table name is cached from the class name on first access.
                if (_tableName == null)
                    _tableName = typeof(m2wsitenodexusergroup).Name;

                return _tableName;
            }
        }

        /// <summary>
        /// Overrides InitializeColumns to handle binding of columns to properites
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound by ref to its column, so loading writes the fields directly and
            // bypasses the setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _mwnodenum, Columns.MWNODENUM);
            });
        }

        /// <summary>
        /// Sets Maxnum keys on "new" objects as per the rules of the TableDefinition
        /// </summary>
        /// <param name="dataSourceName">Data source where changes are saved</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Whether non-standard key generation is used on Save()
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the table definition for this class's table
        /// </summary>
        /// <returns></returns>
        static internal TableDefinition initTableDef()
        {
            // Neither column is primary and neither has MaxNumKey, which is why SetMaxnumKey in
            // this class does nothing.
            ColumnDefinition[] columnsForTable = new ColumnDefinition[] {
				new ColumnDefinition("usergroupnum", DataType.Integer) {Property = "_usergroupnum", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("mwnodenum", DataType.Integer) {Property = "_mwnodenum", IsPrimary= false, IsIdentity=false},
			};

            // Both indexes are non-unique, one per column, so these definitions do not stop the
            // same group and node pair from being stored twice. Each index picks its column by
            // array position.
            IndexDefinition[] indexesForTable = new IndexDefinition[] {
				new IndexDefinition("m2wsitenodexusergroup1",new ColumnDefinition[] {columnsForTable[0]},DbSpace.TwentyFourBlock)
				,new IndexDefinition("m2wsitenodexusergroup2",new ColumnDefinition[] {columnsForTable[1]},DbSpace.TwentyFourBlock)
				};

            // The definition is built once per type through the static _tableDef initializer.
            return new TableDefinition("m2wsitenodexusergroup", columnsForTable, indexesForTable, DbSpace.TwentyFourBlock, typeof(m2wsitenodexusergroup), "dranerel");
        }

        #region Member variables

        /// <summary>
        /// Both fields default to zero, and nothing here generates them, so callers must set both
        /// before saving.
        /// </summary>
        private long _usergroupnum;
        private long _mwnodenum;
        private static string _tableName;
        

		/// <summary>
		/// cached copy of the table definition.
		/// </summary>
        [NonSerialized()]
        static private TableDefinition _tableDef = initTableDef();

        #endregion
        #endregion

        #region Constructors
        
        
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public m2wsitenodexusergroup() : base() { }
        
        #endregion

    }
}
