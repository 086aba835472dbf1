using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Auto-generated table class for interface with table cvsusrgriddata.
    /// </summary>
    /// 
    [Serializable]
    public sealed class cvsusrgriddata : DataObject
    {
        
        #region TableDefinition
        
        /// <summary>
        /// Built once per type by the static initializer and left out of serialization; Columns
        /// depends on it being set first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        // this method is required in all DataObjects in order to get the correct TableDefinition
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        
        #region Column Getter Properties
        
        public static class Columns
        {
			// individual columns
			public static readonly IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef );
			/// <summary>
			/// seqnum orders the rows that share an obblobnum, so one stored value can span several
			/// rows.
			/// </summary>
			public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef );
			public static readonly VarcharColumn OBBLOBDATA = Meldanix.Data.DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef );
        
            // all columns may be accessed as an array
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }
        
        /// <summary>
        /// Static string class that can be used to query data via various Data Object methods without explicitly creating a DataObject.
        /// As an example, use this in conjunction with
        /// Factory<string>.Load<T>(new RequestLocalDataMethod(string.Format("WHERE {0} = {1}", cvsusrgriddata.ColumnNames.FIELD1, "somevalue")));
        /// </summary>
        public static class ColumnNames
        {
			public const string OBBLOBNUM = "obblobnum";
			public const string SEQNUM = "seqnum";
			public const string OBBLOBDATA = "obblobdata";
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
                    _tableName = typeof(cvsusrgriddata).Name;

                return _tableName;
            }
        }
        #endregion

        #endregion
		
		public long obblobnum
		{
			get { return _obblobnum; }
			set { setFieldIfDifferent<long>(ref _obblobnum, value, "obblobnum"); }
		}
		
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
		}
		
		public string obblobdata
		{
			get { return _obblobdata; }
			set { setFieldIfDifferent<string>(ref _obblobdata, value, "obblobdata"); }
		}


        #region Internal Variables
        
		private long _obblobnum;
		private long _seqnum;
		/// <summary>
		/// Starts from the shared default string rather than null.
		/// </summary>
		private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion
        
        #region Constructors
        
        // a default constructor is required for Data Objects for the CSL framework
        public cvsusrgriddata()
            : base()
        { }
        
        #endregion
        
		#region Column Mapping
        /// <summary>
        /// Maps this dataobject's Fields / Columns to the properties of this object instance.
        /// </summary>

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped by reference, so loaded values bypass setFieldIfDifferent.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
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
            ColumnDefinition columnDef1 = new ColumnDefinition( "obblobnum", DataType.Integer );
				columnDef1.Property = "_obblobnum";
				columnDef1.IsPrimary = false;
				columnDef1.IsIdentity = false;
				columnDef1.MaxNumKey = 0;
            
            ColumnDefinition columnDef2 = new ColumnDefinition( "seqnum", DataType.Integer );
				columnDef2.Property = "_seqnum";
				columnDef2.IsPrimary = false;
				columnDef2.IsIdentity = false;
				columnDef2.MaxNumKey = 0;
            
            // At most 64000 characters per row; longer data has to span rows with rising seqnum
            // values under the same obblobnum.
            ColumnDefinition columnDef3 = new ColumnDefinition( "obblobdata", DataType.Varchar, 64000 );
				columnDef3.Property = "_obblobdata";
				columnDef3.IsPrimary = false;
				columnDef3.IsIdentity = false;
				columnDef3.MaxNumKey = 0;
			
			// Not unique and on obblobnum only, since many seqnum rows share one obblobnum.
			IndexDefinition indexDef1 = new IndexDefinition( "cvsusrgriddata1", new ColumnDefinition[] { columnDef1}, DbSpace.GEN16K );
			
            // Column order must match Columns.All and the mapping order.
            return new TableDefinition( "cvsusrgriddata", new ColumnDefinition[] { columnDef1 , columnDef2 , columnDef3 }, new IndexDefinition[] { indexDef1 }, DbSpace.GEN16K, typeof(cvsusrgriddata), "dranerel" );
        }
        #endregion
        
    }
    
}
