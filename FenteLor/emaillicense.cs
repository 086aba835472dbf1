using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{

    ///<summary>
    ///The generated base implementation of the emaillicense DataObject.
    ///</summary>
    [Serializable]
    public sealed class emaillicense : DataObject 
    {
        #region Initialization
        /// <summary>
        /// Implementation of the abstract method from DataObject
        /// This allows it to return the TableDefinition instance of this type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        #endregion

        #region Public Properties
        private string _exchangeserver = Default.ONBASE_DEFAULT_STRING;
        public string exchangeserver
        {
            get 
            { 
                return _exchangeserver;
            }
            set 
            {
                setFieldIfDifferent(ref _exchangeserver, value, "exchangeserver");
            }
        }

        /// <summary>
        /// The count is kept as a long but stored in an Integer column.
        /// </summary>
        private long _mailboxcount;
        public long mailboxcount
        {
            get 
            { 
                return _mailboxcount;
            }
            set 
            {
                setFieldIfDifferent(ref _mailboxcount, value, "mailboxcount");
            }
        }
        #endregion

        /// <summary> 
		/// Gets the name of the database table that maps to this DataObject.
		/// </summary>
		public static string TableName 
		{
			get 
			{ 
				if (_tableName == null)
				{
					_tableName = typeof(emaillicense).Name;
				}
				return _tableName; 
			}
		}

		private static string _tableName;
        
        #region DatabaseColumn Mapping
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary> 
		/// Provides static column objects which can be used to specify filters for queries,
		/// or which can be used to create new DataObjects within queries.</summary>
		public static class Columns
        {
			public static readonly CharColumn EXCHANGESERVER = DatabaseColumn.Create<CharColumn>(ColumnNames.EXCHANGESERVER, _tableDef);
			public static readonly IntegerColumn MAILBOXCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAILBOXCOUNT, _tableDef);
			/// <summary>
			/// All lists both columns; a new column must be added here too.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXCHANGESERVER, MAILBOXCOUNT });
		}
		
		
		/// <summary> 
		/// Provides constants to specify column names in order to avoid typing errors.</summary>
		public static class ColumnNames
        {
			public const string EXCHANGESERVER = "exchangeserver";
			public const string MAILBOXCOUNT = "mailboxcount";
		}


        /// <summary>
        /// Configures the Database Column properties to map to the Data Object properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			// Both fields must be mapped here to be loaded and saved.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._exchangeserver, Columns.EXCHANGESERVER);
				objectMapper.MapColumn(ref this._mailboxcount, Columns.MAILBOXCOUNT);
			});
		}
        #endregion

        #region Key Management
        /// <summary>
        /// Sets any key fields which need to be populated with generated keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
		}
        #endregion

		#region DataObject Member Variables
        /// <summary>
        /// Defines whether to use the GBLKEY & KeyGenerator class for standard key generation,
        /// or whether to implement key generation specific to this type
        /// </summary>
        public override bool UseNonStandardKeyGeneration {get { return false; }}
        #endregion

		#region Descriptive Metadata
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("exchangeserver", DataType.Char, 200) 
				{
					Property = "_exchangeserver",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mailboxcount", DataType.Integer) 
				{
					Property = "_mailboxcount",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// No index is declared, so nothing in this mapping stops two rows naming the same
			// server.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
			};
			// This table is stored in WorkDB, not in dsp_metadata.
			TableDefinition table = new TableDefinition("emaillicense", columns, indexes, DbSpace.WorkDB, typeof(emaillicense), "dranerel");
			return table;
		}
		#endregion

		#region Constructors
        /// <summary>
        /// Creates a new emaillicense instance.
        /// </summary>
        public emaillicense() : base()
        {
        }
        #endregion
    }
}
