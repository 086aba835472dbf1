using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{

    ///<summary>
    ///The generated base implementation of the emailfolder DataObject.
    ///</summary>
    [Serializable]
    public sealed class emailfolder : DataObject 
    {
        #region Initialization
        /// <summary>
        /// Implementation of the abstract method from DataObject
        /// This allows it to return the TableDefinition instance of this type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        #endregion

        #region Public Properties
        private long _emailfoldernum;
        public long emailfoldernum
        {
            get 
            { 
                return _emailfoldernum;
            }
            set 
            {
                setFieldIfDifferent(ref _emailfoldernum, value, "emailfoldernum");
            }
        }

        private string _emailfoldername = Default.ONBASE_DEFAULT_STRING;
        public string emailfoldername
        {
            get 
            { 
                return _emailfoldername;
            }
            set 
            {
                setFieldIfDifferent(ref _emailfoldername, value, "emailfoldername");
            }
        }

        private DateTime _datecreated = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime datecreated
        {
            get 
            { 
                return _datecreated;
            }
            set 
            {
                setFieldIfDifferent(ref _datecreated, value, "datecreated");
            }
        }

        private long _creatorusernum;
        public long creatorusernum
        {
            get 
            { 
                return _creatorusernum;
            }
            set 
            {
                setFieldIfDifferent(ref _creatorusernum, value, "creatorusernum");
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
					_tableName = typeof(emailfolder).Name;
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
			public static readonly IntegerColumn EMAILFOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILFOLDERNUM, _tableDef);
			public static readonly CharColumn EMAILFOLDERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EMAILFOLDERNAME, _tableDef);
			public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATECREATED, _tableDef);
			public static readonly IntegerColumn CREATORUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CREATORUSERNUM, _tableDef);
			/// <summary>
			/// Keep All in step with the columns declared above.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMAILFOLDERNUM, EMAILFOLDERNAME, DATECREATED, CREATORUSERNUM });
		}
		
		
		/// <summary> 
		/// Provides constants to specify column names in order to avoid typing errors.</summary>
		public static class ColumnNames
        {
			public const string EMAILFOLDERNUM = "emailfoldernum";
			public const string EMAILFOLDERNAME = "emailfoldername";
			public const string DATECREATED = "datecreated";
			public const string CREATORUSERNUM = "creatorusernum";
		}


        /// <summary>
        /// Configures the Database Column properties to map to the Data Object properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			// Each private field must appear here to be read from or written to the table.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._emailfoldernum, Columns.EMAILFOLDERNUM);
				objectMapper.MapColumn(ref this._emailfoldername, Columns.EMAILFOLDERNAME);
				objectMapper.MapColumn(ref this._datecreated, Columns.DATECREATED);
				objectMapper.MapColumn(ref this._creatorusernum, Columns.CREATORUSERNUM);
			});
		}
        #endregion

        #region Key Management
        /// <summary>
        /// Sets any key fields which need to be populated with generated keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// Only a zero key is replaced, so an existing folder keeps its number.
			if (this.emailfoldernum == 0)
			{
				// LegacyKeys.EmailFolderNum must serve this table alone, or two folders could get
				// the same key.
				this.emailfoldernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EmailFolderNum);
			}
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
				new ColumnDefinition("emailfoldernum", DataType.Integer) 
				{
					Property = "_emailfoldernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 223
				},
				new ColumnDefinition("emailfoldername", DataType.Char, 50) 
				{
					Property = "_emailfoldername",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("datecreated", DataType.DateTime) 
				{
					Property = "_datecreated",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("creatorusernum", DataType.Integer) 
				{
					Property = "_creatorusernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// Index emailfolder1 covers columns[0], the folder number; reordering the column array
			// moves the index to another column.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("emailfolder1", new ColumnDefinition[] { columns[0] }, DbSpace.WorkDB)
			};
			// Both the table and its index sit in the WorkDB storage area.
			return new TableDefinition("emailfolder", columns, indexes, DbSpace.WorkDB, typeof(emailfolder), "dranerel");
		}
		#endregion

		#region Constructors
        /// <summary>
        /// Creates a new emailfolder instance.
        /// </summary>
        public emailfolder() : base()
        {
        }
        #endregion
    }
}
