using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Auto-generated table class for interface with table cvsuserlayoutsettings.
    /// </summary>
    /// 
    [Serializable]
    public sealed class cvsuserlayoutsettings : DataObject
    {
        
        #region TableDefinition
        
        /// <summary>
        /// The definition is made once per type and left out of serialization, so only field values
        /// travel with an instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        // this method is required in all DataObjects in order to get the correct TableDefinition
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
        #region Column Getter Properties
        
        public static class Columns
        {
			// individual columns
			public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef );
			/// <summary>
			/// contextname is a fixed Char column of 100, and together with usernum it forms the
			/// unique key of this table.
			/// </summary>
			public static readonly CharColumn CONTEXTNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("contextname", _tableDef );
			public static readonly IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef );
        
            // all columns may be accessed as an array
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, CONTEXTNAME, OBBLOBNUM });
        }
        
        /// <summary>
        /// Static string class that can be used to query data via various Data Object methods without explicitly creating a DataObject.
        /// As an example, use this in conjunction with
        /// Factory<string>.Load<T>(new RequestLocalDataMethod(string.Format("WHERE {0} = {1}", cvsuserlayoutsettings.ColumnNames.FIELD1, "somevalue")));
        /// </summary>
        public static class ColumnNames
        {
			public const string USERNUM = "usernum";
			public const string CONTEXTNAME = "contextname";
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
                if (null == _tableName)
                    _tableName = typeof(cvsuserlayoutsettings).Name;

                return _tableName;
            }
        }
        #endregion

        #endregion
		
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
		}
		
		public string contextname
		{
			get { return _contextname; }
			set { setFieldIfDifferent<string>(ref _contextname, value, "contextname"); }
		}
		
		/// <summary>
		/// obblobnum points to the stored data for this layout, kept in rows that share the same
		/// obblobnum.
		/// </summary>
		public long obblobnum
		{
			get { return _obblobnum; }
			set { setFieldIfDifferent<long>(ref _obblobnum, value, "obblobnum"); }
		}


        #region Internal Variables
        
		private long _usernum;
		/// <summary>
		/// Defaults to the shared default string, so a new object does not hold null for a column
		/// that is part of the unique index.
		/// </summary>
		private string _contextname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _obblobnum;

        #endregion
        
        #region Constructors
        
        // a default constructor is required for Data Objects for the CSL framework
        public cvsuserlayoutsettings()
            : base()
        { }
        
        #endregion
        
		#region Column Mapping
        /// <summary>
        /// Maps this dataobject's Fields / Columns to the properties of this object instance.
        /// </summary>

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped by reference, so loaded values bypass setFieldIfDifferent and do
            // not count as changes.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _contextname, Columns.CONTEXTNAME);
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
            });
        }
        
        #endregion
        
        #region unused stuff bound to change 
        
        public override void SetMaxnumKey(string dataSourceName) { }
        
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        
        #endregion
        
		#region initTableDef
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition columnDef1 = new ColumnDefinition( "usernum", DataType.Integer );
				columnDef1.Property = "_usernum";
				columnDef1.IsPrimary = false;
				columnDef1.IsIdentity = false;
				columnDef1.MaxNumKey = 0;
            
            // Values over 100 characters do not fit the column; callers must keep context names
            // within that size.
            ColumnDefinition columnDef2 = new ColumnDefinition( "contextname", DataType.Char, 100 );
				columnDef2.Property = "_contextname";
				columnDef2.IsPrimary = false;
				columnDef2.IsIdentity = false;
				columnDef2.MaxNumKey = 0;
            
            ColumnDefinition columnDef3 = new ColumnDefinition( "obblobnum", DataType.Integer );
				columnDef3.Property = "_obblobnum";
				columnDef3.IsPrimary = false;
				columnDef3.IsIdentity = false;
				columnDef3.MaxNumKey = 0;
			
			// The index on usernum and contextname is unique, so each user has at most one row per
			// context, and saving a second row with the same pair fails at the database.
			IndexDefinition indexDef1 = new IndexDefinition( "cvsuserlayoutsettings1", new ColumnDefinition[] { columnDef1, columnDef2}, DbSpace.GEN16K );
			indexDef1.IsUnique = true;
			
            // Column order must match Columns.All and the mapping order.
            return new TableDefinition( "cvsuserlayoutsettings", new ColumnDefinition[] { columnDef1 , columnDef2 , columnDef3 }, new IndexDefinition[] { indexDef1 }, DbSpace.GEN16K, typeof(cvsuserlayoutsettings), "dranerel" );
        }
        #endregion
        
    }
    
}
