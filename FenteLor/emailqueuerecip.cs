using System;
using Meldanix.Data;

namespace FenteLor	// Namespace of this class.
{
    /// <summary>
	/// DataObject class for management of records in the table EMAILQUEUERECIP.
	/// </summary>
	[Serializable]
	public sealed class emailqueuerecip : DataObject	// Class emailqueuerecip.
	{
		private long		_emailqueuerecnum;
		private long		_distrequestnum;
		private long		_sequenceid;
		private long		_recipienttype;
		/// <summary>
		/// String columns start at the shared default instead of null, so a new record that never
		/// sets them still has a value to write.
		/// </summary>
		private string		_emaildisplayname		= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_emailuserpart		= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_domain		= Common.Default.ONBASE_DEFAULT_STRING;
		private long		_flags;
		private long		_status;
		/// <summary>
		/// Filled lazily by TableName; it is not the name passed to TableDefinition, which is given
		/// as a literal in initTableDef.
		/// </summary>
		private static string	_tableName;			// Generated name for the table if one was not set otherwise.

		protected internal override TableDefinition GetTableDefinition()
        {
			return _tableDef;
		}


        // Constructor.
		public emailqueuerecip()
        {
		}

		/// <summary>
		/// Member DataObject property EMAILQUEUERECNUM ( maps to the EMAILQUEUERECNUM database table column )
		/// </summary>
		public long emailqueuerecnum
		{
			get { return _emailqueuerecnum; }
			set { base.setFieldIfDifferent<long>(ref _emailqueuerecnum	, value, "emailqueuerecnum" ); }
		}	

		/// <summary>
		/// Member DataObject property DISTREQUESTNUM ( maps to the DISTREQUESTNUM database table column )
		/// </summary>
		public long distrequestnum
		{
			get { return _distrequestnum; }
			set { base.setFieldIfDifferent<long>(ref _distrequestnum	, value, "distrequestnum" ); }
		}	

		/// <summary>
		/// Member DataObject property SEQUENCEID ( maps to the SEQUENCEID database table column )
		/// </summary>
		public long sequenceid
		{
			get { return _sequenceid; }
			set { base.setFieldIfDifferent<long>(ref _sequenceid	, value, "sequenceid" ); }
		}	

		/// <summary>
		/// Member DataObject property RECIPIENTTYPE ( maps to the RECIPIENTTYPE database table column )
		/// </summary>
		public long recipienttype
		{
			get { return _recipienttype; }
			set { base.setFieldIfDifferent<long>(ref _recipienttype	, value, "recipienttype" ); }
		}	

		/// <summary>
		/// Member DataObject property EMAILDISPLAYNAME ( maps to the EMAILDISPLAYNAME database table column )
		/// </summary>
		public string emaildisplayname
		{
			get { return _emaildisplayname; }
			set { base.setFieldIfDifferent<string>(ref _emaildisplayname	, value, "emaildisplayname" ); }
		}	

		/// <summary>
		/// Member DataObject property EMAILUSERPART ( maps to the EMAILUSERPART database table column )
		/// </summary>
		public string emailuserpart
		{
			get { return _emailuserpart; }
			set { base.setFieldIfDifferent<string>(ref _emailuserpart	, value, "emailuserpart" ); }
		}	

		/// <summary>
		/// Member DataObject property DOMAIN ( maps to the DOMAIN database table column )
		/// </summary>
		public string domain
		{
			get { return _domain; }
			set { base.setFieldIfDifferent<string>(ref _domain, value, "domain" ); }
		}	

		/// <summary>
		/// Member DataObject property FLAGS ( maps to the FLAGS database table column )
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags	, value, "flags" ); }
		}	

		/// <summary>
		/// Member DataObject property STATUS ( maps to the STATUS database table column )
		/// </summary>
		public long status
		{
			get { return _status; }
			set { base.setFieldIfDifferent<long>(ref _status, value, "status" ); }
		}	

		/// <summary>
        /// The name of the table. If the _tableName member string is not set already, the name
        /// of this class will be used to guess the table name.
        /// </summary>
		public static string TableName
        {
			get
            {
				// The null check runs without a lock; concurrent first calls may each assign, but
				// they always assign the same class name.
				if( _tableName == null )
                {
					_tableName	= typeof( emailqueuerecip).Name;
                }
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The fields are mapped by reference, so values read from the database bypass the
				// property setters and their change tracking.
				objectMapper.MapColumn(ref _emailqueuerecnum, Columns.EMAILQUEUERECNUM);
				objectMapper.MapColumn(ref _distrequestnum, Columns.DISTREQUESTNUM);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn(ref _recipienttype, Columns.RECIPIENTTYPE);
				objectMapper.MapColumn(ref _emaildisplayname, Columns.EMAILDISPLAYNAME);
				objectMapper.MapColumn(ref _emailuserpart, Columns.EMAILUSERPART);
				objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
			});
		}

		public override void SetMaxnumKey( string dataSourceName )
        {
			// EMAILQUEUERECNUM IS MEMBER OF PRIMARY KEY    SETTING MAX OBJECT KEY
			if (emailqueuerecnum == 0)
			{
				// Keys are generated only when the key is still zero, so a caller-assigned or
				// previously loaded key is kept and no generator value is spent on it.
				// Assigning through the property instead of the field lets setFieldIfDifferent
				// record the change, so the new key is treated like any other edit.
				this.emailqueuerecnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.EmailQueuerRecipientNum );
			}
		}

		/// <summary>
		/// Overrides access to UseNonStandardKeyGeneration property to always return false.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Always false, so the standard key path is used and SetMaxnumKey fills the key.
			get
			{
				return false;
			}
		}

		/// <summary>
        /// TableDefinition is the definition of the table, columns, indexes, how it is organized and mapped.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// ColumnAccessors can be referenced to get the column metadata.
        /// This allows you to easily compare the value of a column to values in the database or other places.
        /// </summary>
        public static class Columns
        {
			/// <summary>
			/// Each name passed here must match a column name in initTableDef, and the same text in
			/// ColumnNames, since the three lists are kept in step by hand.
			/// </summary>
			public static readonly IntegerColumn    EMAILQUEUERECNUM	        = DatabaseColumn.Create<IntegerColumn>("emailqueuerecnum", _tableDef );
			public static readonly IntegerColumn    DISTREQUESTNUM	        = DatabaseColumn.Create<IntegerColumn>("distrequestnum", _tableDef );
			public static readonly IntegerColumn    SEQUENCEID	        = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef );
			public static readonly IntegerColumn    RECIPIENTTYPE	        = DatabaseColumn.Create<IntegerColumn>("recipienttype", _tableDef );
			public static readonly CharColumn       EMAILDISPLAYNAME	        = DatabaseColumn.Create<CharColumn>("emaildisplayname", _tableDef );
			public static readonly CharColumn       EMAILUSERPART	        = DatabaseColumn.Create<CharColumn>("emailuserpart", _tableDef );
			public static readonly CharColumn       DOMAIN	        = DatabaseColumn.Create<CharColumn>("domain", _tableDef );
			public static readonly IntegerColumn    FLAGS	        = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef );
			public static readonly IntegerColumn    STATUS	        = DatabaseColumn.Create<IntegerColumn>("status", _tableDef );

			/// <summary>
			/// All lists the columns in table order; a new column must be added to the fields, the
			/// map action, Columns, All, ColumnNames and initTableDef together.
			/// </summary>
			public static readonly AllColumns               All                     = DatabaseColumn.Create(new DatabaseColumn[] {
				EMAILQUEUERECNUM,
				DISTREQUESTNUM,
				SEQUENCEID,
				RECIPIENTTYPE,
				EMAILDISPLAYNAME,
				EMAILUSERPART,
				DOMAIN,
				FLAGS,
				STATUS
			});
        }

        // These are the names of the columns only.
        public static class ColumnNames
        {
			public const string EMAILQUEUERECNUM	        = "emailqueuerecnum";
			public const string DISTREQUESTNUM	        = "distrequestnum";
			public const string SEQUENCEID	        = "sequenceid";
			public const string RECIPIENTTYPE	        = "recipienttype";
			public const string EMAILDISPLAYNAME	        = "emaildisplayname";
			public const string EMAILUSERPART	        = "emailuserpart";
			public const string DOMAIN	        = "domain";
			public const string FLAGS	        = "flags";
			public const string STATUS	        = "status";
		}	


		/// <summary>
        /// Initialize table definition.
        /// </summary>
        /// <returns>The created table definition</returns>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] _columnList = 
            {
				new ColumnDefinition( "emailqueuerecnum", DataType.Integer ) { Property = "_emailqueuerecnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 894 } ,
				new ColumnDefinition( "distrequestnum", DataType.Integer ) { Property = "_distrequestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "sequenceid", DataType.Integer ) { Property = "_sequenceid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "recipienttype", DataType.Integer ) { Property = "_recipienttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "emaildisplayname", DataType.Char, 255 ) { Property = "_emaildisplayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "emailuserpart", DataType.Char, 255 ) { Property = "_emailuserpart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "domain", DataType.Char, 255 ) { Property = "_domain", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } ,
				new ColumnDefinition( "status", DataType.Integer ) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } 
            };

            IndexDefinition[] _indexList =
            {
				new IndexDefinition( "emailqueuerecip1", new ColumnDefinition[] { _columnList[0] }, DbSpace.Config ){IsUnique = true} ,
				new IndexDefinition( "emailqueuerecip2", new ColumnDefinition[] { _columnList[1], _columnList[2] }, DbSpace.Config ) ,
				new IndexDefinition( "emailqueuerecip3", new ColumnDefinition[] { _columnList[8] }, DbSpace.Config ) 
			};

			// The table lives in DbSpace.Config, the same space all three indexes name; a change
			// to one space should be made to the indexes as well.
			return new TableDefinition( "emailqueuerecip", _columnList, _indexList, DbSpace.Config, typeof( emailqueuerecip ), "dranerel" );
		}

    }	
}
