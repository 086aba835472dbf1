using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Auto-generated table class for interface with table cvsuseroptionsprops.
    /// </summary>
    /// 
    [Serializable]
    public sealed class cvsuseroptionsprops : DataObject
    {
        
        #region TableDefinition
        
        /// <summary>
        /// Built once when the type is first used, before the nested Columns class reads it; not
        /// carried in a serialized instance.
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
			/// optionname is only 20 characters, far shorter than the property name and value
			/// columns of 250.
			/// </summary>
			public static readonly CharColumn OPTIONNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("optionname", _tableDef );
			public static readonly CharColumn CVSPROPNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cvspropname", _tableDef );
			public static readonly CharColumn CVSPROPVALUE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("cvspropvalue", _tableDef );
        
            // all columns may be accessed as an array
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, OPTIONNAME, CVSPROPNAME, CVSPROPVALUE });
        }
        
        /// <summary>
        /// Static string class that can be used to query data via various Data Object methods without explicitly creating a DataObject.
        /// As an example, use this in conjunction with
        /// Factory<string>.Load<T>(new RequestLocalDataMethod(string.Format("WHERE {0} = {1}", cvsuseroptionsprops.ColumnNames.FIELD1, "somevalue")));
        /// </summary>
        public static class ColumnNames
        {
			public const string USERNUM = "usernum";
			public const string OPTIONNAME = "optionname";
			public const string CVSPROPNAME = "cvspropname";
			public const string CVSPROPVALUE = "cvspropvalue";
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
                    _tableName = typeof(cvsuseroptionsprops).Name;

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
		
		/// <summary>
		/// Values set here are stored in a Char column of 20, so longer option names do not fit.
		/// </summary>
		public string optionname
		{
			get { return _optionname; }
			set { setFieldIfDifferent<string>(ref _optionname, value, "optionname"); }
		}
		
		public string cvspropname
		{
			get { return _cvspropname; }
			set { setFieldIfDifferent<string>(ref _cvspropname, value, "cvspropname"); }
		}
		
		/// <summary>
		/// Property values are limited to 250 characters by the column size.
		/// </summary>
		public string cvspropvalue
		{
			get { return _cvspropvalue; }
			set { setFieldIfDifferent<string>(ref _cvspropvalue, value, "cvspropvalue"); }
		}


        #region Internal Variables
        
		private long _usernum;
		/// <summary>
		/// All three string fields start from the shared default string, so a new object has no
		/// null text columns.
		/// </summary>
		private string _optionname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _cvspropname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _cvspropvalue = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion
        
        #region Constructors
        
        // a default constructor is required for Data Objects for the CSL framework
        public cvsuseroptionsprops()
            : base()
        { }
        
        #endregion
        
		#region Column Mapping
        /// <summary>
        /// Maps this dataobject's Fields / Columns to the properties of this object instance.
        /// </summary>

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped by reference, so loading does not go through the setters and does
            // not mark fields as changed.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _optionname, Columns.OPTIONNAME);
				objectMapper.MapColumn(ref _cvspropname, Columns.CVSPROPNAME);
				objectMapper.MapColumn(ref _cvspropvalue, Columns.CVSPROPVALUE);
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
            
            // Char of 20 for the option name, 250 each for the property name and value.
            ColumnDefinition columnDef2 = new ColumnDefinition( "optionname", DataType.Char, 20 );
				columnDef2.Property = "_optionname";
				columnDef2.IsPrimary = false;
				columnDef2.IsIdentity = false;
				columnDef2.MaxNumKey = 0;
            
            ColumnDefinition columnDef3 = new ColumnDefinition( "cvspropname", DataType.Char, 250 );
				columnDef3.Property = "_cvspropname";
				columnDef3.IsPrimary = false;
				columnDef3.IsIdentity = false;
				columnDef3.MaxNumKey = 0;
            
            ColumnDefinition columnDef4 = new ColumnDefinition( "cvspropvalue", DataType.Char, 250 );
				columnDef4.Property = "_cvspropvalue";
				columnDef4.IsPrimary = false;
				columnDef4.IsIdentity = false;
				columnDef4.MaxNumKey = 0;
			
			// The index on usernum and optionname is not unique, so one user and option can hold
			// many property rows, one per property name.
			IndexDefinition indexDef1 = new IndexDefinition( "cvsuseroptionsprops1", new ColumnDefinition[] { columnDef1, columnDef2}, DbSpace.GEN16K );
			
            // Column order must match Columns.All and the mapping order.
            return new TableDefinition( "cvsuseroptionsprops", new ColumnDefinition[] { columnDef1 , columnDef2 , columnDef3 , columnDef4 }, new IndexDefinition[] { indexDef1 }, DbSpace.GEN16K, typeof(cvsuseroptionsprops), "dranerel" );
        }
        #endregion
        
    }
    
}
