/*
 * Maps four related database tables onto DataObject records: tpsregistration, tpsregparameters,
 * tpsreguse and tpsrequest. Each type builds its TableDefinition once, in a static initializer
 * that runs initTableDef, and hands it to the base class through GetTableDefinition. Its nested
 * Columns class builds typed column handles from that same definition, and InitializeColumns binds
 * each private field by ref to its handle. Property setters route every write through
 * setFieldIfDifferent instead of assigning the field directly. tpsregistration and tpsrequest fill
 * in their own numeric key in SetMaxnumKey, while tpsregparameters and tpsreguse expect the caller
 * to supply tpsregnum.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// One row of the tpsregistration table, keyed by tpsregnum, whose value SetMaxnumKey generates
	/// when it is still zero.
	/// </summary>
	[Serializable]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	public sealed class tpsregistration : DataObject
	{
        /// <summary>
        /// String and date fields start at the shared defaults in Common.Default; the long fields
        /// start at 0, which SetMaxnumKey treats as "no key yet" for _tpsregnum.
        /// </summary>
        private string _tpsuniqueid = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _lastpingtime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _active;
        private long _resetcache;
        private long _configchanged;
        private long _regtype;
        private string _certidentifier = Common.Default.ONBASE_DEFAULT_STRING;
        private long _tpsregnum;
		/// <summary>
		/// Filled lazily by TableName. If two first calls race, each may assign, but both store the
		/// same type name.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Static field initializers run in textual order, so _tableDef is set before the nested
		/// Columns class first reads it. initTableDef must not touch Columns: while this
		/// initializer is still running, _tableDef is null, and any column created then would get a
		/// null definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// The base class gets the shared static definition from here, so every instance of this
		/// type describes the same table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long tpsregnum
		{
			get { return _tpsregnum ; }
            set { setFieldIfDifferent(ref _tpsregnum, value); }
		}

		public string tpsuniqueid
		{
			get { return _tpsuniqueid ; }
            set { setFieldIfDifferent(ref _tpsuniqueid, value); }
		}

		public DateTime lastpingtime
		{
			get { return _lastpingtime ; }
            set { setFieldIfDifferent(ref _lastpingtime, value); }
		}

		public long active
		{
			get { return _active ; }
            set { setFieldIfDifferent(ref _active, value); }
		}

		public long resetcache
		{
			get { return _resetcache ; }
            set { setFieldIfDifferent(ref _resetcache, value); }
		}

		public long configchanged
		{
			get { return _configchanged ; }
            set { setFieldIfDifferent(ref _configchanged, value); }
		}

		public long regtype
		{
			get { return _regtype ; }
            set { setFieldIfDifferent(ref _regtype, value); }
		}

		public string certidentifier
		{
			get { return _certidentifier ; }
            set { setFieldIfDifferent(ref _certidentifier, value); }
		}

		public static string TableName
		{
			// typeof(tpsregistration).Name yields "tpsregistration", the same text initTableDef
			// passes as the table name. Renaming the class changes this value but not the
			// definition.
			get { return _tableName ?? (_tableName = typeof( tpsregistration ).Name); }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The map action pairs each field, by reference, with its column handle, so the mapper
			// can read and write the fields directly. Each of the eight columns in initTableDef
			// appears once, in the same order; a column added to the definition needs a line here
			// too.
			builder.SetMapAction( objectMapper =>
            {
				objectMapper.MapColumn( ref _tpsregnum, Columns.TPSREGNUM );
				objectMapper.MapColumn( ref _tpsuniqueid, Columns.TPSUNIQUEID );
				objectMapper.MapColumn( ref _lastpingtime, Columns.LASTPINGTIME );
				objectMapper.MapColumn( ref _active, Columns.ACTIVE );
				objectMapper.MapColumn( ref _resetcache, Columns.RESETCACHE );
				objectMapper.MapColumn( ref _configchanged, Columns.CONFIGCHANGED );
				objectMapper.MapColumn( ref _regtype, Columns.REGTYPE );
				objectMapper.MapColumn( ref _certidentifier, Columns.CERTIDENTIFIER );
            });
		}
	
		#region SET MAXNUM KEYS
		/// <summary> Set the keys for columns with a MaxnumKey. </summary>
		/// <param name="dataSourceName"> The name of the current data source </param>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// A nonzero key is kept, so rows loaded from the database or given a key by the caller
			// are not renumbered. Calling this twice generates at most one key: a new object with
			// tpsregnum 0 gets a generated value on the first call, and the second call sees it as
			// nonzero and leaves it.
			if ( tpsregnum == default( long ) )
			{
				// The assignment goes through the property, so the change passes through
				// setFieldIfDifferent like any other write.
				tpsregnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ThirdPartyScriptingRegistrationNum );
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

		#endregion


		/// <summary>
		/// Runs once, from the _tableDef static initializer. Each Property string holds the private
		/// field's name as text, so renaming a field will not update it and the two must be kept in
		/// step by hand.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Array positions matter: the index definitions below pick their columns as cols[0],
			// cols[1] and so on, so inserting or reordering entries silently changes which columns
			// they cover. tpsregnum is the only primary column and the only one with a nonzero
			// MaxNumKey. The Char columns are sized 255 and 160.
			ColumnDefinition[] cols = new ColumnDefinition[8] {
				new ColumnDefinition( "tpsregnum", DataType.Integer ){ Property = "_tpsregnum" , IsPrimary = true , IsIdentity = false , MaxNumKey = 983 },
				new ColumnDefinition( "tpsuniqueid", DataType.Char, 255 ){ Property = "_tpsuniqueid" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "lastpingtime", DataType.DateTime ){ Property = "_lastpingtime" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "active", DataType.Integer ){ Property = "_active" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "resetcache", DataType.Integer ){ Property = "_resetcache" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "configchanged", DataType.Integer ){ Property = "_configchanged" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "regtype", DataType.Integer ){ Property = "_regtype" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "certidentifier", DataType.Char, 160 ){ Property = "_certidentifier" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }
        	};
			
			// tpsregistration1 makes the key column unique. tpsregistration2 covers tpsuniqueid
			// (cols[1]) together with regtype (cols[6]) and sets no IsUnique, so the same pair may
			// occur in several rows.
			IndexDefinition[] index = {
				new IndexDefinition("tpsregistration1", new[] { cols[0] }, DbSpace.Data ){ IsUnique = true },
				new IndexDefinition("tpsregistration2", new[] { cols[1], cols[6] }, DbSpace.Data )
			};
			
			// The table and both of its indexes are placed in DbSpace.Data.
			return new TableDefinition( "tpsregistration", cols, index, DbSpace.Data, typeof( tpsregistration ), "dranerel" );
		}
	
		/// <summary>
		/// Typed handles for building queries against this table, each bound to _tableDef. All
		/// lists every column in the same order as the definition.
		/// </summary>
		public static class Columns
		{
		    public static readonly IntegerColumn TPSREGNUM = DatabaseColumn.Create<IntegerColumn>( "tpsregnum", _tableDef );
		    public static readonly CharColumn TPSUNIQUEID = DatabaseColumn.Create<CharColumn>( "tpsuniqueid", _tableDef );
		    public static readonly DateTimeColumn LASTPINGTIME = DatabaseColumn.Create<DateTimeColumn>( "lastpingtime", _tableDef );
		    public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>( "active", _tableDef );
		    public static readonly IntegerColumn RESETCACHE = DatabaseColumn.Create<IntegerColumn>( "resetcache", _tableDef );
		    public static readonly IntegerColumn CONFIGCHANGED = DatabaseColumn.Create<IntegerColumn>( "configchanged", _tableDef );
		    public static readonly IntegerColumn REGTYPE = DatabaseColumn.Create<IntegerColumn>( "regtype", _tableDef );
		    public static readonly CharColumn CERTIDENTIFIER = DatabaseColumn.Create<CharColumn>( "certidentifier", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( TPSREGNUM, TPSUNIQUEID, LASTPINGTIME, ACTIVE, RESETCACHE, CONFIGCHANGED, REGTYPE, CERTIDENTIFIER );
		}

		/// <summary>
		/// Plain text names that must match those used in initTableDef and Columns; nothing here
		/// ties them together at compile time.
		/// </summary>
		public static class ColumnNames
		{
		    public const string TPSREGNUM = "tpsregnum";
		    public const string TPSUNIQUEID = "tpsuniqueid";
		    public const string LASTPINGTIME = "lastpingtime";
		    public const string ACTIVE = "active";
		    public const string RESETCACHE = "resetcache";
		    public const string CONFIGCHANGED = "configchanged";
		    public const string REGTYPE = "regtype";
		    public const string CERTIDENTIFIER = "certidentifier";
		}
	}

	/// <summary>
	/// One name/value pair belonging to a tpsregistration row. The primary key is made of two
	/// columns, tpsregnum and regparamname.
	/// </summary>
	[Serializable]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	public sealed class tpsregparameters : DataObject
	{
        private string _regparamname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _regparamvalue = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Never generated here: SetMaxnumKey is empty and the column's MaxNumKey is 0, so the
        /// caller must set it, for example by copying the key of a tpsregistration that has already
        /// been saved.
        /// </summary>
        private long _tpsregnum;
		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long tpsregnum
		{
			get { return _tpsregnum ; }
            set { setFieldIfDifferent(ref _tpsregnum, value); }
		}

		public string regparamname
		{
			get { return _regparamname ; }
            set { setFieldIfDifferent(ref _regparamname, value); }
		}

		public string regparamvalue
		{
			get { return _regparamvalue ; }
            set { setFieldIfDifferent(ref _regparamvalue, value); }
		}

		public static string TableName
		{
			get { return _tableName ?? (_tableName = typeof( tpsregparameters ).Name); }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Maps all three columns, including both parts of the primary key, in the order they
			// appear in initTableDef.
			builder.SetMapAction( objectMapper =>
            {
				objectMapper.MapColumn( ref _tpsregnum, Columns.TPSREGNUM );
				objectMapper.MapColumn( ref _regparamname, Columns.REGPARAMNAME );
				objectMapper.MapColumn( ref _regparamvalue, Columns.REGPARAMVALUE );
            });
		}
	
		#region SET MAXNUM KEYS
		/// <summary> Set the keys for columns with a MaxnumKey. </summary>
		/// <param name="dataSourceName"> The name of the current data source </param>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		#endregion


		internal static TableDefinition initTableDef()
		{
			// tpsregnum and regparamname are both primary, so a registration holds at most one
			// value per parameter name. regparamvalue is limited to 255 characters.
			ColumnDefinition[] cols = new ColumnDefinition[3] {
				new ColumnDefinition( "tpsregnum", DataType.Integer ){ Property = "_tpsregnum" , IsPrimary = true , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "regparamname", DataType.Char, 255 ){ Property = "_regparamname" , IsPrimary = true , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "regparamvalue", DataType.Char, 255 ){ Property = "_regparamvalue" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }
        	};
			
			// Covers both key columns, with tpsregnum first; it sets no IsUnique.
			IndexDefinition[] index = {
				new IndexDefinition("tpsregparameters1", new[] { cols[0], cols[1] }, DbSpace.Data )
			};
			
			return new TableDefinition( "tpsregparameters", cols, index, DbSpace.Data, typeof( tpsregparameters ), "dranerel" );
		}
	
		public static class Columns
		{
		    public static readonly IntegerColumn TPSREGNUM = DatabaseColumn.Create<IntegerColumn>( "tpsregnum", _tableDef );
		    public static readonly CharColumn REGPARAMNAME = DatabaseColumn.Create<CharColumn>( "regparamname", _tableDef );
		    public static readonly CharColumn REGPARAMVALUE = DatabaseColumn.Create<CharColumn>( "regparamvalue", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( TPSREGNUM, REGPARAMNAME, REGPARAMVALUE );
		}

		public static class ColumnNames
		{
		    public const string TPSREGNUM = "tpsregnum";
		    public const string REGPARAMNAME = "regparamname";
		    public const string REGPARAMVALUE = "regparamvalue";
		}
	}

	/// <summary>
	/// Links a tpsuse string to a registration number. No column is primary, so the only rule on
	/// rows is the unique index in initTableDef.
	/// </summary>
	[Serializable]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	public sealed class tpsreguse : DataObject
	{
        private string _tpsuse = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Like tpsregparameters, this table gets no generated key; the caller supplies tpsregnum.
        /// </summary>
        private long _tpsregnum;
		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long tpsregnum
		{
			get { return _tpsregnum ; }
            set { setFieldIfDifferent(ref _tpsregnum, value); }
		}

		public string tpsuse
		{
			get { return _tpsuse ; }
            set { setFieldIfDifferent(ref _tpsuse, value); }
		}

		public static string TableName
		{
			get { return _tableName ?? (_tableName = typeof( tpsreguse ).Name); }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
            {
				objectMapper.MapColumn( ref _tpsregnum, Columns.TPSREGNUM );
				objectMapper.MapColumn( ref _tpsuse, Columns.TPSUSE );
            });
		}
	
		#region SET MAXNUM KEYS
		/// <summary> Set the keys for columns with a MaxnumKey. </summary>
		/// <param name="dataSourceName"> The name of the current data source </param>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		#endregion


		internal static TableDefinition initTableDef()
		{
			// Both columns have IsPrimary false and MaxNumKey 0.
			ColumnDefinition[] cols = new ColumnDefinition[2] {
				new ColumnDefinition( "tpsregnum", DataType.Integer ){ Property = "_tpsregnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "tpsuse", DataType.Char, 255 ){ Property = "_tpsuse" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }
        	};
			
			// Column order here is tpsuse (cols[1]) first, then tpsregnum (cols[0]). The pair must
			// be unique, so the same use may be linked to several registrations, but any single
			// link can appear only once.
			IndexDefinition[] index = {
				new IndexDefinition("tpsreguse1", new[] { cols[1], cols[0] }, DbSpace.Data ){ IsUnique = true }
			};
			
			return new TableDefinition( "tpsreguse", cols, index, DbSpace.Data, typeof( tpsreguse ), "dranerel" );
		}
	
		public static class Columns
		{
		    public static readonly IntegerColumn TPSREGNUM = DatabaseColumn.Create<IntegerColumn>( "tpsregnum", _tableDef );
		    public static readonly CharColumn TPSUSE = DatabaseColumn.Create<CharColumn>( "tpsuse", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( TPSREGNUM, TPSUSE );
		}

		public static class ColumnNames
		{
		    public const string TPSREGNUM = "tpsregnum";
		    public const string TPSUSE = "tpsuse";
		}
	}

	/// <summary>
	/// One row of the tpsrequest table, keyed by tpsrequestnum, which SetMaxnumKey generates when
	/// it is still zero. Unlike the other three tables, it and its indexes are placed in
	/// DbSpace.Large.
	/// </summary>
	[Serializable]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	public sealed class tpsrequest : DataObject
	{
        private string _tpsuse = Common.Default.ONBASE_DEFAULT_STRING;
        private long _tpsscriptnum;
        private long _status;
        private long _processingtpsregnum;
        private long _lockstate;
        private string _lockvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _createduser;
        private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _lastmodifieduser;
        private long _donotpurge;
        private long _tpsdeleted;
        /// <summary>
        /// Stays 0 until SetMaxnumKey runs; every other long field also defaults to 0.
        /// </summary>
        private long _tpsrequestnum;
		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		public long tpsrequestnum
		{
			get { return _tpsrequestnum ; }
            set { setFieldIfDifferent(ref _tpsrequestnum, value); }
		}

		public string tpsuse
		{
			get { return _tpsuse ; }
            set { setFieldIfDifferent(ref _tpsuse, value); }
		}

		public long tpsscriptnum
		{
			get { return _tpsscriptnum ; }
            set { setFieldIfDifferent(ref _tpsscriptnum, value); }
		}

		public long status
		{
			get { return _status ; }
            set { setFieldIfDifferent(ref _status, value); }
		}

		public long processingtpsregnum
		{
			get { return _processingtpsregnum ; }
            set { setFieldIfDifferent(ref _processingtpsregnum, value); }
		}

		public long lockstate
		{
			get { return _lockstate ; }
            set { setFieldIfDifferent(ref _lockstate, value); }
		}

		public string lockvalue
		{
			get { return _lockvalue ; }
            set { setFieldIfDifferent(ref _lockvalue, value); }
		}

		public DateTime datecreated
		{
			get { return _datecreated ; }
            set { setFieldIfDifferent(ref _datecreated, value); }
		}

		public long createduser
		{
			get { return _createduser ; }
            set { setFieldIfDifferent(ref _createduser, value); }
		}

		public DateTime datemodified
		{
			get { return _datemodified ; }
            set { setFieldIfDifferent(ref _datemodified, value); }
		}

		public long lastmodifieduser
		{
			get { return _lastmodifieduser ; }
            set { setFieldIfDifferent(ref _lastmodifieduser, value); }
		}

		public long donotpurge
		{
			get { return _donotpurge ; }
            set { setFieldIfDifferent(ref _donotpurge, value); }
		}

		public long tpsdeleted
		{
			get { return _tpsdeleted ; }
            set { setFieldIfDifferent(ref _tpsdeleted, value); }
		}

		public static string TableName
		{
			get { return _tableName ?? (_tableName = typeof( tpsrequest ).Name); }
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Binds all thirteen fields in the same order as the column array in initTableDef. A
			// column that has no line here will not be read or written by the mapper.
			builder.SetMapAction( objectMapper =>
            {
				objectMapper.MapColumn( ref _tpsrequestnum, Columns.TPSREQUESTNUM );
				objectMapper.MapColumn( ref _tpsuse, Columns.TPSUSE );
				objectMapper.MapColumn( ref _tpsscriptnum, Columns.TPSSCRIPTNUM );
				objectMapper.MapColumn( ref _status, Columns.STATUS );
				objectMapper.MapColumn( ref _processingtpsregnum, Columns.PROCESSINGTPSREGNUM );
				objectMapper.MapColumn( ref _lockstate, Columns.LOCKSTATE );
				objectMapper.MapColumn( ref _lockvalue, Columns.LOCKVALUE );
				objectMapper.MapColumn( ref _datecreated, Columns.DATECREATED );
				objectMapper.MapColumn( ref _createduser, Columns.CREATEDUSER );
				objectMapper.MapColumn( ref _datemodified, Columns.DATEMODIFIED );
				objectMapper.MapColumn( ref _lastmodifieduser, Columns.LASTMODIFIEDUSER );
				objectMapper.MapColumn( ref _donotpurge, Columns.DONOTPURGE );
				objectMapper.MapColumn( ref _tpsdeleted, Columns.TPSDELETED );
            });
		}
	
		#region SET MAXNUM KEYS
		/// <summary> Set the keys for columns with a MaxnumKey. </summary>
		/// <param name="dataSourceName"> The name of the current data source </param>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Same rule as in tpsregistration: a zero key is replaced and a nonzero key is kept.
			// The key is drawn from a separate legacy counter, so request numbers and registration
			// numbers are generated independently.
			if ( tpsrequestnum == default( long ) )
			{
				tpsrequestnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ThirdPartyScriptingRequestNum );
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

		#endregion


		internal static TableDefinition initTableDef()
		{
			// tpsrequestnum is the only primary column and the only one with a nonzero MaxNumKey.
			// The flag-like and user columns are all stored as Integer and map onto long fields.
			ColumnDefinition[] cols = new ColumnDefinition[13] {
				new ColumnDefinition( "tpsrequestnum", DataType.Integer ){ Property = "_tpsrequestnum" , IsPrimary = true , IsIdentity = false , MaxNumKey = 984 },
				new ColumnDefinition( "tpsuse", DataType.Char, 255 ){ Property = "_tpsuse" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "tpsscriptnum", DataType.Integer ){ Property = "_tpsscriptnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "status", DataType.Integer ){ Property = "_status" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "processingtpsregnum", DataType.Integer ){ Property = "_processingtpsregnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "lockstate", DataType.Integer ){ Property = "_lockstate" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "lockvalue", DataType.Char, 255 ){ Property = "_lockvalue" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "datecreated", DataType.DateTime ){ Property = "_datecreated" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "createduser", DataType.Integer ){ Property = "_createduser" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "datemodified", DataType.DateTime ){ Property = "_datemodified" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "lastmodifieduser", DataType.Integer ){ Property = "_lastmodifieduser" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "donotpurge", DataType.Integer ){ Property = "_donotpurge" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 },
				new ColumnDefinition( "tpsdeleted", DataType.Integer ){ Property = "_tpsdeleted" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }
        	};
			
			// tpsrequest1 makes the key unique. tpsrequest2 orders tpsuse (cols[1]) before
			// tpsrequestnum (cols[0]) and sets no IsUnique. Both depend on the positions in cols,
			// so reordering that array changes what they cover.
			IndexDefinition[] index = {
				new IndexDefinition("tpsrequest1", new[] { cols[0] }, DbSpace.Large ){ IsUnique = true },
				new IndexDefinition("tpsrequest2", new[] { cols[1], cols[0] }, DbSpace.Large )
			};
			
			// The table and both indexes use DbSpace.Large, unlike the DbSpace.Data tables above.
			return new TableDefinition( "tpsrequest", cols, index, DbSpace.Large, typeof( tpsrequest ), "dranerel" );
		}
	
		public static class Columns
		{
		    public static readonly IntegerColumn TPSREQUESTNUM = DatabaseColumn.Create<IntegerColumn>( "tpsrequestnum", _tableDef );
		    public static readonly CharColumn TPSUSE = DatabaseColumn.Create<CharColumn>( "tpsuse", _tableDef );
		    public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>( "tpsscriptnum", _tableDef );
		    public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>( "status", _tableDef );
		    public static readonly IntegerColumn PROCESSINGTPSREGNUM = DatabaseColumn.Create<IntegerColumn>( "processingtpsregnum", _tableDef );
		    public static readonly IntegerColumn LOCKSTATE = DatabaseColumn.Create<IntegerColumn>( "lockstate", _tableDef );
		    public static readonly CharColumn LOCKVALUE = DatabaseColumn.Create<CharColumn>( "lockvalue", _tableDef );
		    public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>( "datecreated", _tableDef );
		    public static readonly IntegerColumn CREATEDUSER = DatabaseColumn.Create<IntegerColumn>( "createduser", _tableDef );
		    public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>( "datemodified", _tableDef );
		    public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>( "lastmodifieduser", _tableDef );
		    public static readonly IntegerColumn DONOTPURGE = DatabaseColumn.Create<IntegerColumn>( "donotpurge", _tableDef );
		    public static readonly IntegerColumn TPSDELETED = DatabaseColumn.Create<IntegerColumn>( "tpsdeleted", _tableDef );
			/// <summary>
			/// All lists every column in definition order and must be extended whenever a column is
			/// added to initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( TPSREQUESTNUM, TPSUSE, TPSSCRIPTNUM, STATUS, PROCESSINGTPSREGNUM, LOCKSTATE, LOCKVALUE, DATECREATED, CREATEDUSER, DATEMODIFIED, LASTMODIFIEDUSER, DONOTPURGE, TPSDELETED );
		}

		public static class ColumnNames
		{
		    public const string TPSREQUESTNUM = "tpsrequestnum";
		    public const string TPSUSE = "tpsuse";
		    public const string TPSSCRIPTNUM = "tpsscriptnum";
		    public const string STATUS = "status";
		    public const string PROCESSINGTPSREGNUM = "processingtpsregnum";
		    public const string LOCKSTATE = "lockstate";
		    public const string LOCKVALUE = "lockvalue";
		    public const string DATECREATED = "datecreated";
		    public const string CREATEDUSER = "createduser";
		    public const string DATEMODIFIED = "datemodified";
		    public const string LASTMODIFIEDUSER = "lastmodifieduser";
		    public const string DONOTPURGE = "donotpurge";
		    public const string TPSDELETED = "tpsdeleted";
		}
	}
}
