/*
 * Binds one row of the cvsusrgridsettings table to an object with five fields: a user number, a
 * context name, a grid context key, a settings XML string and a blob number. initTableDef builds
 * the table's column and index definitions once, during static initialization. The Columns and
 * ColumnNames classes expose typed column objects and plain names for building queries. Each
 * property setter sends writes through the base class. InitializeColumns registers a delegate that
 * binds each private field by reference to its column, so the framework can fill or read the
 * object.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Auto-generated table class for interface with table cvsusrgridsettings.
    /// </summary>
    /// 
    [Serializable]
    public sealed class cvsusrgridsettings : DataObject
    {
        
        #region TableDefinition
        
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        // this method is required in all DataObjects in order to get the correct TableDefinition
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
        #region Column Getter Properties
        
        /// <summary>
        /// Columns reads _tableDef in its own static initializers. Reading it first runs the outer
        /// class's type initializer, so these column objects are always created against a
        /// definition that is already built.
        /// </summary>
        public static class Columns
        {
			// individual columns
			public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef );
			public static readonly CharColumn CONTEXTNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("contextname", _tableDef );
			public static readonly CharColumn GRIDCONTEXTKEY = Meldanix.Data.DatabaseColumn.Create<CharColumn>("gridcontextkey", _tableDef );
			/// <summary>
			/// GRIDSETTINGSXML is the only VarcharColumn here. It matches the Varchar column of
			/// length 64000 declared in initTableDef; the other two strings are Char columns.
			/// </summary>
			public static readonly VarcharColumn GRIDSETTINGSXML = Meldanix.Data.DatabaseColumn.Create<VarcharColumn>("gridsettingsxml", _tableDef );
			public static readonly IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef );
        
            // all columns may be accessed as an array
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, CONTEXTNAME, GRIDCONTEXTKEY, GRIDSETTINGSXML, OBBLOBNUM });
        }
        
        /// <summary>
        /// Static string class that can be used to query data via various Data Object methods without explicitly creating a DataObject.
        /// As an example, use this in conjunction with
        /// Factory<string>.Load<T>(new RequestLocalDataMethod(string.Format("WHERE {0} = {1}", cvsusrgridsettings.ColumnNames.FIELD1, "somevalue")));
        /// </summary>
        public static class ColumnNames
        {
			/// <summary>
			/// These strings repeat the names passed to ColumnDefinition in initTableDef. Renaming
			/// a column means changing both places.
			/// </summary>
			public const string USERNUM = "usernum";
			public const string CONTEXTNAME = "contextname";
			public const string GRIDCONTEXTKEY = "gridcontextkey";
			public const string GRIDSETTINGSXML = "gridsettingsxml";
			public const string OBBLOBNUM = "obblobnum";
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
                // The name comes from the class name, computed on first read and then cached. It
                // equals the table name given to TableDefinition only because the class and the
                // table share the name "cvsusrgridsettings".
                if (null == _tableName)
                    _tableName = typeof(cvsusrgridsettings).Name;

                return _tableName;
            }
        }
        #endregion

        #endregion
		
		public long usernum
		{
			get { return _usernum; }
			// Writes go through setFieldIfDifferent with the field by reference and the column
			// name, rather than assigning the field directly. This way the base class sees every
			// change together with its name.
			set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
		}
		
		public string contextname
		{
			get { return _contextname; }
			set { setFieldIfDifferent<string>(ref _contextname, value, "contextname"); }
		}
		
		public string gridcontextkey
		{
			get { return _gridcontextkey; }
			set { setFieldIfDifferent<string>(ref _gridcontextkey, value, "gridcontextkey"); }
		}
		
		public string gridsettingsxml
		{
			get { return _gridsettingsxml; }
			set { setFieldIfDifferent<string>(ref _gridsettingsxml, value, "gridsettingsxml"); }
		}
		
		public long obblobnum
		{
			get { return _obblobnum; }
			set { setFieldIfDifferent<long>(ref _obblobnum, value, "obblobnum"); }
		}


        #region Internal Variables
        
		private long _usernum;
		/// <summary>
		/// The string fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, and
		/// the numeric fields start at 0.
		/// </summary>
		private string _contextname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _gridcontextkey = Common.Default.ONBASE_DEFAULT_STRING;
		private string _gridsettingsxml = Common.Default.ONBASE_DEFAULT_STRING;
		private long _obblobnum;

        #endregion
        
        #region Constructors
        
        // a default constructor is required for Data Objects for the CSL framework
        public cvsusrgridsettings()
            : base()
        { }
        
        #endregion
        
		#region Column Mapping
        /// <summary>
        /// Maps this dataobject's Fields / Columns to the properties of this object instance.
        /// </summary>

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance's fields by reference. The order of the
            // MapColumn calls follows Columns.All. A new column needs a field, a property, a
            // Columns entry and a MapColumn line here.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _contextname, Columns.CONTEXTNAME);
				objectMapper.MapColumn(ref _gridcontextkey, Columns.GRIDCONTEXTKEY);
				objectMapper.MapColumn(ref _gridsettingsxml, Columns.GRIDSETTINGSXML);
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
            });
        }
        
        #endregion
        
        #region unused stuff bound to change 
        
        /// <summary>
        /// SetMaxnumKey does nothing and UseNonStandardKeyGeneration is always false. This matches
        /// initTableDef, where every column has MaxNumKey 0 and IsIdentity false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        
        #endregion
        
		#region initTableDef
        
        internal static TableDefinition initTableDef()
        {
            // Property must spell the private field name exactly, so renaming a field also means
            // changing this string.
            ColumnDefinition columnDef1 = new ColumnDefinition( "usernum", DataType.Integer );
				columnDef1.Property = "_usernum";
				columnDef1.IsPrimary = false;
				columnDef1.IsIdentity = false;
				columnDef1.MaxNumKey = 0;
            
            // Length 100 bounds contextname. gridcontextkey, declared next, is bounded to 20.
            ColumnDefinition columnDef2 = new ColumnDefinition( "contextname", DataType.Char, 100 );
				columnDef2.Property = "_contextname";
				columnDef2.IsPrimary = false;
				columnDef2.IsIdentity = false;
				columnDef2.MaxNumKey = 0;
            
            ColumnDefinition columnDef3 = new ColumnDefinition( "gridcontextkey", DataType.Char, 20 );
				columnDef3.Property = "_gridcontextkey";
				columnDef3.IsPrimary = false;
				columnDef3.IsIdentity = false;
				columnDef3.MaxNumKey = 0;
            
            ColumnDefinition columnDef4 = new ColumnDefinition( "gridsettingsxml", DataType.Varchar, 64000 );
				columnDef4.Property = "_gridsettingsxml";
				columnDef4.IsPrimary = false;
				columnDef4.IsIdentity = false;
				columnDef4.MaxNumKey = 0;
            
            ColumnDefinition columnDef5 = new ColumnDefinition( "obblobnum", DataType.Integer );
				columnDef5.Property = "_obblobnum";
				columnDef5.IsPrimary = false;
				columnDef5.IsIdentity = false;
				columnDef5.MaxNumKey = 0;
			
			// The single index covers usernum, contextname and gridcontextkey, in that order.
			// IsUnique is not set here.
			IndexDefinition indexDef1 = new IndexDefinition( "cvsusrgridsettings1", new ColumnDefinition[] { columnDef1, columnDef2, columnDef3}, DbSpace.GEN16K );
			
            // The column array lists all five definitions in field order, and the index array
            // holds the one index built above. Both use the same DbSpace value.
            return new TableDefinition( "cvsusrgridsettings", new ColumnDefinition[] { columnDef1 , columnDef2 , columnDef3 , columnDef4 , columnDef5 }, new IndexDefinition[] { indexDef1 }, DbSpace.GEN16K, typeof(cvsusrgridsettings), "dranerel" );
        }
        #endregion
        
    }
    
}
