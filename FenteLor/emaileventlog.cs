using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{

    ///<summary>
    ///The generated base implementation of the emaileventlog DataObject.
    ///</summary>
    [Serializable]
    public sealed class emaileventlog : DataObject 
    {
        #region Initialization
        /// <summary>
        /// Implementation of the abstract method from DataObject
        /// This allows it to return the TableDefinition instance of this type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        #endregion

        #region Public Properties
        private long _emaileventnum;
        public long emaileventnum
        {
            get 
            { 
                return _emaileventnum;
            }
            set 
            {
                setFieldIfDifferent(ref _emaileventnum, value, "emaileventnum");
            }
        }

        private string _emailaction = Default.ONBASE_DEFAULT_STRING;
        public string emailaction
        {
            get 
            { 
                return _emailaction;
            }
            set 
            {
                setFieldIfDifferent(ref _emailaction, value, "emailaction");
            }
        }

        private DateTime _eventdate = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime eventdate
        {
            get 
            { 
                return _eventdate;
            }
            set 
            {
                setFieldIfDifferent(ref _eventdate, value, "eventdate");
            }
        }

        private string _eventmessage = Default.ONBASE_DEFAULT_STRING;
        public string eventmessage
        {
            get 
            { 
                return _eventmessage;
            }
            set 
            {
                setFieldIfDifferent(ref _eventmessage, value, "eventmessage");
            }
        }

        private long _emailcount;
        public long emailcount
        {
            get 
            { 
                return _emailcount;
            }
            set 
            {
                setFieldIfDifferent(ref _emailcount, value, "emailcount");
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
					_tableName = typeof(emaileventlog).Name;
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
			public static readonly IntegerColumn EMAILEVENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILEVENTNUM, _tableDef);
			public static readonly CharColumn EMAILACTION = DatabaseColumn.Create<CharColumn>(ColumnNames.EMAILACTION, _tableDef);
			public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EVENTDATE, _tableDef);
			public static readonly CharColumn EVENTMESSAGE = DatabaseColumn.Create<CharColumn>(ColumnNames.EVENTMESSAGE, _tableDef);
			public static readonly IntegerColumn EMAILCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILCOUNT, _tableDef);
			/// <summary>
			/// All must name each column, or whole-row queries drop the missing one.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMAILEVENTNUM, EMAILACTION, EVENTDATE, EVENTMESSAGE, EMAILCOUNT });
		}
		
		
		/// <summary> 
		/// Provides constants to specify column names in order to avoid typing errors.</summary>
		public static class ColumnNames
        {
			public const string EMAILEVENTNUM = "emaileventnum";
			public const string EMAILACTION = "emailaction";
			public const string EVENTDATE = "eventdate";
			public const string EVENTMESSAGE = "eventmessage";
			public const string EMAILCOUNT = "emailcount";
		}


        /// <summary>
        /// Configures the Database Column properties to map to the Data Object properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			// A field left out of this map action is neither loaded nor saved.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._emaileventnum, Columns.EMAILEVENTNUM);
				objectMapper.MapColumn(ref this._emailaction, Columns.EMAILACTION);
				objectMapper.MapColumn(ref this._eventdate, Columns.EVENTDATE);
				objectMapper.MapColumn(ref this._eventmessage, Columns.EVENTMESSAGE);
				objectMapper.MapColumn(ref this._emailcount, Columns.EMAILCOUNT);
			});
		}
        #endregion

        #region Key Management
        /// <summary>
        /// Sets any key fields which need to be populated with generated keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// Only a zero key is replaced, so a row loaded with its key keeps it and a second call
			// does not draw a new one.
			if (this.emaileventnum == 0)
			{
				// LegacyKeys.EmailEventNum must be used by this table alone; a shared counter
				// would give duplicate keys.
				this.emaileventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EmailEventNum);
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
				new ColumnDefinition("emaileventnum", DataType.Integer) 
				{
					// The Property string has to match the field name for the mapping to find it.
					Property = "_emaileventnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 225
				},
				new ColumnDefinition("emailaction", DataType.Char, 20) 
				{
					Property = "_emailaction",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("eventdate", DataType.DateTime) 
				{
					Property = "_eventdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("eventmessage", DataType.Char, 150) 
				{
					Property = "_eventmessage",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("emailcount", DataType.Integer) 
				{
					Property = "_emailcount",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			IndexDefinition[] indexes = new IndexDefinition[]
			{
			};
			// Stored in the dsp_metadata area, matching emailauditlog.
			return new TableDefinition("emaileventlog", columns, indexes, DbSpace.dsp_metadata, typeof(emaileventlog), "dranerel");
		}
		#endregion

		#region Constructors
        /// <summary>
        /// Creates a new emaileventlog instance.
        /// </summary>
        public emaileventlog() : base()
        {
        }
        #endregion
    }
}
