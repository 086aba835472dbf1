using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Auto-generated class for interface with table cvspolicyxusergroup.
    /// </summary>
    /// 
    [Serializable]
    public sealed class cvspolicyxusergroup : DataObject
    {
        
        #region TableDefinition
        
        /// <summary>
        /// The table definition is built once per type by the static initializer and marked
        /// non-serialized, so serialized instances carry only field values and not the schema.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        // this method is required in all DataObjects in order to get the correct TableDefinition
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
        #region Column Getter Properties
        
        /// <summary>
        /// Columns reads _tableDef in its own static initializers, so _tableDef must be set before
        /// this nested class is first touched; keep _tableDef a field initializer on the outer
        /// class.
        /// </summary>
        public static class Columns
        {
			// individual columns
			public static readonly IntegerColumn CVSPOLICYNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("cvspolicynum", _tableDef );
			public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef );
        
            // all columns may be accessed as an array
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { CVSPOLICYNUM, USERGROUPNUM });
        }
        
        /// <summary>
        /// Static string class that can be used to query data via various Data Object methods without explicitly creating a DataObject.
        /// As an example, use this in conjunction with
        /// Factory<string>.Load<T>(new RequestLocalDataMethod(string.Format("WHERE {0} = {1}", cvspolicyxusergroup.ColumnNames.FIELD1, "somevalue")));
        /// </summary>
        public static class ColumnNames
        {
			/// <summary>
			/// These strings must match the names passed to ColumnDefinition in initTableDef, or
			/// queries built from them will name columns the table does not have.
			/// </summary>
			public const string CVSPOLICYNUM = "cvspolicynum";
			public const string USERGROUPNUM = "usergroupnum";
        }

        /// <summary>
        /// The name of the table to use within a query
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// The name of the table to use within a query
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is taken from the class name, so renaming the class changes the table
                // name that queries use even though initTableDef still says "cvspolicyxusergroup".
                if (null == _tableName)
                    _tableName = typeof(cvspolicyxusergroup).Name;

                return _tableName;
            }
        }
        #endregion

        #endregion
		
		public long cvspolicynum
		{
			get { return _cvspolicynum; }
			// Setting a value equal to the current one leaves the object unchanged, so it is not
			// marked as modified for that field.
			set { setFieldIfDifferent<long>(ref _cvspolicynum, value, "cvspolicynum"); }
		}
		
		public long usergroupnum
		{
			get { return _usergroupnum; }
			set { setFieldIfDifferent<long>(ref _usergroupnum, value, "usergroupnum"); }
		}


        #region Internal Variables
        
		/// <summary>
		/// The columns are Integer in the table but held as long here, so any value read fits
		/// without overflow.
		/// </summary>
		private long _cvspolicynum;
		private long _usergroupnum;

        #endregion
        
        #region Constructors
        
        // a default constructor is required for Data Objects for the CSL framework
        public cvspolicyxusergroup()
            : base()
        { }
        
        #endregion
        
		#region Column Mapping
        /// <summary>
        /// Maps this dataobject's Fields / Columns to the properties of this object instance.
        /// </summary>

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets the fields by reference, so a load writes straight into them and a
            // save reads from them, without passing through the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
				objectMapper.MapColumn(ref _cvspolicynum, Columns.CVSPOLICYNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
            });
        }
        
        #endregion
        
        #region unused stuff bound to change 
        
        public override void SetMaxnumKey(string dataSourceName) { }
        
        /// <summary>
        /// Returning false leaves key generation to the standard path, and SetMaxnumKey above does
        /// nothing for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        
        #endregion
        
		#region initTableDef
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition columnDef1 = new ColumnDefinition( "cvspolicynum", DataType.Integer );
				columnDef1.Property = "_cvspolicynum";
				columnDef1.IsPrimary = false;
				columnDef1.IsIdentity = false;
				// No column is primary, identity or a key counter, so the table has no generated
				// key and rows are told apart only by their values.
				columnDef1.MaxNumKey = 0;
            
            ColumnDefinition columnDef2 = new ColumnDefinition( "usergroupnum", DataType.Integer );
				columnDef2.Property = "_usergroupnum";
				columnDef2.IsPrimary = false;
				columnDef2.IsIdentity = false;
				columnDef2.MaxNumKey = 0;
			
			// The index covers only cvspolicynum and is not unique, so one policy can be linked to
			// many user groups and the same pair can be stored twice.
			IndexDefinition indexDef1 = new IndexDefinition( "cvspolicyxusergroup1", new ColumnDefinition[] { columnDef1}, DbSpace.GEN16K );
			
            // The column array order must match the order of the Columns.All array and the mapping
            // calls above.
            return new TableDefinition( "cvspolicyxusergroup", new ColumnDefinition[] { columnDef1 , columnDef2 }, new IndexDefinition[] { indexDef1 }, DbSpace.GEN16K, typeof(cvspolicyxusergroup), "dranerel" );
        }
        #endregion
        
    }
    
}
