namespace FenteLor
{
	# region Using Directives
	
	using System;
	using System.ComponentModel;
	using Meldanix.Data;
	using Meldanix.Data.SqlServer;
	using Meldanix.Data.Oracle;
	using FenteLor;
	
	#endregion
	
	#region Class: Data Object
	
	
    /// <summary>
    /// Object representing the WorkCalendar table.
    /// </summary>
	[Serializable]
	public sealed class workcalendar :
		DataObject
	{
		#region Initialization
		
		///<summary>
		/// Initialize a new object of type workcalendar
		///</summary>
		public workcalendar()
			: base()
		{
		}

		#endregion

		#region Member Variables
		
		/// <summary>
		/// wcalnum starting at zero is the signal SetMaxnumKey uses to generate a key on save. Any
		/// non-zero value is kept as given.
		/// </summary>
		private Int64 _wcalnum = 0;
		private Int64 _institution = 0;
		/// <summary>
		/// The calendar name column allows 60 characters. Longer text is not trimmed here.
		/// </summary>
		private string _wcalname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Each weekday has a start and an end value, both stored as 64-bit integers with zero as
		/// the default. Nothing in this class checks that the end is after the start, or what unit
		/// the numbers use.
		/// </summary>
		private Int64 _monstarttime = 0;
		private Int64 _monendtime = 0;
		private Int64 _tuestarttime = 0;
		private Int64 _tueendtime = 0;
		private Int64 _wedstarttime = 0;
		private Int64 _wedendtime = 0;
		private Int64 _thustarttime = 0;
		private Int64 _thuendtime = 0;
		private Int64 _fristarttime = 0;
		private Int64 _friendtime = 0;
		private Int64 _satstarttime = 0;
		private Int64 _satendtime = 0;
		private Int64 _sunstarttime = 0;
		private Int64 _sunendtime = 0;
		private Int64 _flags = 0;

		# endregion

		#region Properties
		
        /// <summary>
        /// This object's table definition
        /// </summary>
        [NonSerialized] // not serialized
        private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Gets this object's TableDefinition object, representing the table associated
		/// with this data object in the data source.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// This is a single static definition shared by every workcalendar instance.
			return _tableDef;
			
		}

		///<summary>
		///Property wcalnum uses the legacy key system MaxNum Value 242.  The system will automatically create a unique key for this property if it is set to zero when saved.
		///</summary>
		public Int64 wcalnum
		{
			get	{ return _wcalnum; }
			// Setting wcalnum to a non-zero value before saving stops SetMaxnumKey from replacing
			// it. Setting it back to zero makes the next save generate a new key.
			set	{ setFieldIfDifferent(ref _wcalnum, value, "wcalnum"); }
		}

		///<summary>
		///Property institution sets a NotNull key in the database when set.
		///</summary>
		public Int64 institution
		{
			get	{ return _institution; }
			// The property name string passed to setFieldIfDifferent must match this property's
			// name. An equal value does not count as a change.
			set	{ setFieldIfDifferent(ref _institution, value, "institution"); }
		}

		///<summary>
		///Property wcalname is by default set to an empty string.
		///</summary>
		public string wcalname
		{
			get	{ return _wcalname; }
			set	{ setFieldIfDifferent(ref _wcalname, value, "wcalname"); }
		}

		///<summary>
		///Property monstarttime sets a NotNull key in the database when set.
		///</summary>
		public Int64 monstarttime
		{
			get	{ return _monstarttime; }
			// The weekday setters all follow the same pattern. Each string names its own property,
			// so copying a pair without editing the string would report the wrong field.
			set	{ setFieldIfDifferent(ref _monstarttime, value, "monstarttime"); }
		}

		///<summary>
		///Property monendtime sets a NotNull key in the database when set.
		///</summary>
		public Int64 monendtime
		{
			get	{ return _monendtime; }
			set	{ setFieldIfDifferent(ref _monendtime, value, "monendtime"); }
		}

		///<summary>
		///Property tuestarttime sets a NotNull key in the database when set.
		///</summary>
		public Int64 tuestarttime
		{
			get	{ return _tuestarttime; }
			set	{ setFieldIfDifferent(ref _tuestarttime, value, "tuestarttime"); }
		}

		///<summary>
		///Property tueendtime sets a NotNull key in the database when set.
		///</summary>
		public Int64 tueendtime
		{
			get	{ return _tueendtime; }
			set	{ setFieldIfDifferent(ref _tueendtime, value, "tueendtime"); }
		}

		///<summary>
		///Property wedstarttime sets a NotNull key in the database when set.
		///</summary>
		public Int64 wedstarttime
		{
			get	{ return _wedstarttime; }
			set	{ setFieldIfDifferent(ref _wedstarttime, value, "wedstarttime"); }
		}

		///<summary>
		///Property wedendtime sets a NotNull key in the database when set.
		///</summary>
		public Int64 wedendtime
		{
			get	{ return _wedendtime; }
			set	{ setFieldIfDifferent(ref _wedendtime, value, "wedendtime"); }
		}

		///<summary>
		///Property thustarttime sets a NotNull key in the database when set.
		///</summary>
		public Int64 thustarttime
		{
			get	{ return _thustarttime; }
			set	{ setFieldIfDifferent(ref _thustarttime, value, "thustarttime"); }
		}

		///<summary>
		///Property thuendtime sets a NotNull key in the database when set.
		///</summary>
		public Int64 thuendtime
		{
			get	{ return _thuendtime; }
			set	{ setFieldIfDifferent(ref _thuendtime, value, "thuendtime"); }
		}

		///<summary>
		///Property fristarttime sets a NotNull key in the database when set.
		///</summary>
		public Int64 fristarttime
		{
			get	{ return _fristarttime; }
			set	{ setFieldIfDifferent(ref _fristarttime, value, "fristarttime"); }
		}

		///<summary>
		///Property friendtime sets a NotNull key in the database when set.
		///</summary>
		public Int64 friendtime
		{
			get	{ return _friendtime; }
			set	{ setFieldIfDifferent(ref _friendtime, value, "friendtime"); }
		}

		///<summary>
		///Property satstarttime sets a NotNull key in the database when set.
		///</summary>
		public Int64 satstarttime
		{
			get	{ return _satstarttime; }
			set	{ setFieldIfDifferent(ref _satstarttime, value, "satstarttime"); }
		}

		///<summary>
		///Property satendtime sets a NotNull key in the database when set.
		///</summary>
		public Int64 satendtime
		{
			get	{ return _satendtime; }
			set	{ setFieldIfDifferent(ref _satendtime, value, "satendtime"); }
		}

		///<summary>
		///Property sunstarttime sets a NotNull key in the database when set.
		///</summary>
		public Int64 sunstarttime
		{
			get	{ return _sunstarttime; }
			set	{ setFieldIfDifferent(ref _sunstarttime, value, "sunstarttime"); }
		}

		///<summary>
		///Property sunendtime sets a NotNull key in the database when set.
		///</summary>
		public Int64 sunendtime
		{
			get	{ return _sunendtime; }
			set	{ setFieldIfDifferent(ref _sunendtime, value, "sunendtime"); }
		}

		///<summary>
		///Property flags sets a NotNull key in the database when set.
		///</summary>
		public Int64 flags
		{
			get	{ return _flags; }
			set	{ setFieldIfDifferent(ref _flags, value, "flags"); }
		}


		private static string _tableName = null;

		/// <summary>
		/// Gets the table name associated with this class.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is set lazily from the class name. Racing first reads only assign the
				// same value.
				if (_tableName == null)
				{
					// This gives "workcalendar", matching the table name text used in
					// initTableDef.
					_tableName = typeof(workcalendar).Name;
				}
				return _tableName;
			}
		}
		
		# endregion

		#region Method: InitializeColumns
		/// <summary>
		/// Map table columns to properties in this class.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets all eighteen fields in the same order as the column array. A field
			// added to the class but left out here is never loaded or saved.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
				{
					// wcalnum comes first to match columns[0], which the workcalendar1 index
					// refers to by position.
					objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
					objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
					objectMapper.MapColumn(ref _wcalname, Columns.WCALNAME);
					objectMapper.MapColumn(ref _monstarttime, Columns.MONSTARTTIME);
					objectMapper.MapColumn(ref _monendtime, Columns.MONENDTIME);
					objectMapper.MapColumn(ref _tuestarttime, Columns.TUESTARTTIME);
					objectMapper.MapColumn(ref _tueendtime, Columns.TUEENDTIME);
					objectMapper.MapColumn(ref _wedstarttime, Columns.WEDSTARTTIME);
					objectMapper.MapColumn(ref _wedendtime, Columns.WEDENDTIME);
					objectMapper.MapColumn(ref _thustarttime, Columns.THUSTARTTIME);
					objectMapper.MapColumn(ref _thuendtime, Columns.THUENDTIME);
					objectMapper.MapColumn(ref _fristarttime, Columns.FRISTARTTIME);
					objectMapper.MapColumn(ref _friendtime, Columns.FRIENDTIME);
					objectMapper.MapColumn(ref _satstarttime, Columns.SATSTARTTIME);
					objectMapper.MapColumn(ref _satendtime, Columns.SATENDTIME);
					objectMapper.MapColumn(ref _sunstarttime, Columns.SUNSTARTTIME);
					objectMapper.MapColumn(ref _sunendtime, Columns.SUNENDTIME);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
		}
		#endregion

		
		#region Method: SetMaxnumKey
		/// <summary>
		/// Provides the interface for the legacy key system
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. This lets callers save a row with a key they chose, and
			// stops a loaded row from being given a second key.
			if (wcalnum == 0)
			{
				// The new key comes from the legacy generator for this data source under
				// LegacyKeys.WCalNum. That matches MaxNumKey 242 on the wcalnum column.
				this.wcalnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WCalNum);
			}
		}
		

		/// <summary>
		/// Indicates whether this object is for DE_KEYS/DE_MAXNUM key generation or not.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// False keeps the standard path. The legacy wcalnum key is still assigned through
				// SetMaxnumKey above.
				return 
					false
						;
			}
		}
		
		#endregion

		
		#region Method: initTableDef
        /// <summary>
        /// This is called from the _tableDef field initializer. It must not touch Columns, whose
        /// members read _tableDef and would see it still unset.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
        	// wcalnum is the only primary column and the only one with a MaxNumKey. The weekday
        	// columns are plain integers with no bounds.
        	var columns = new[] { 
        			new ColumnDefinition("wcalnum", DataType.Integer)
		                { Property = "_wcalnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 242}
					, new ColumnDefinition("institution", DataType.Integer)
		                { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("wcalname", DataType.StringFixedLength, 60)
		                { Property = "_wcalname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("monstarttime", DataType.Integer)
		                { Property = "_monstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("monendtime", DataType.Integer)
		                { Property = "_monendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("tuestarttime", DataType.Integer)
		                { Property = "_tuestarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("tueendtime", DataType.Integer)
		                { Property = "_tueendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("wedstarttime", DataType.Integer)
		                { Property = "_wedstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("wedendtime", DataType.Integer)
		                { Property = "_wedendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("thustarttime", DataType.Integer)
		                { Property = "_thustarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("thuendtime", DataType.Integer)
		                { Property = "_thuendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("fristarttime", DataType.Integer)
		                { Property = "_fristarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("friendtime", DataType.Integer)
		                { Property = "_friendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("satstarttime", DataType.Integer)
		                { Property = "_satstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("satendtime", DataType.Integer)
		                { Property = "_satendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("sunstarttime", DataType.Integer)
		                { Property = "_sunstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("sunendtime", DataType.Integer)
		                { Property = "_sunendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("flags", DataType.Integer)
		                { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
        		};
        	// Index workcalendar1 is built from columns[0] by position. Reordering the array would
        	// move the index onto a different column without any error.
        	// The Columns class binds to this definition on first use. The column names there must
        	// match the names given here.
        	return new TableDefinition(
        		"workcalendar", 
        		columns,
        		new IndexDefinition[] { 
          			new IndexDefinition("workcalendar1", new ColumnDefinition[] { 
        				columns[0]
        				}, DbSpace.Index)
        		},
        		DbSpace.Index,
        		typeof(workcalendar),
				"dranerel"
        	);
        }
		#endregion

		
		#region Static Class: Columns
		/// <summary>
		/// Columns for this table
		/// </summary>
		public static class Columns
		{
			///<summary>
			/// MaxNumKey: 242
			/// </summary>
			public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>("wcalnum", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly CharColumn WCALNAME = DatabaseColumn.Create<CharColumn>("wcalname", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn MONSTARTTIME = DatabaseColumn.Create<IntegerColumn>("monstarttime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn MONENDTIME = DatabaseColumn.Create<IntegerColumn>("monendtime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn TUESTARTTIME = DatabaseColumn.Create<IntegerColumn>("tuestarttime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn TUEENDTIME = DatabaseColumn.Create<IntegerColumn>("tueendtime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn WEDSTARTTIME = DatabaseColumn.Create<IntegerColumn>("wedstarttime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn WEDENDTIME = DatabaseColumn.Create<IntegerColumn>("wedendtime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn THUSTARTTIME = DatabaseColumn.Create<IntegerColumn>("thustarttime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn THUENDTIME = DatabaseColumn.Create<IntegerColumn>("thuendtime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn FRISTARTTIME = DatabaseColumn.Create<IntegerColumn>("fristarttime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn FRIENDTIME = DatabaseColumn.Create<IntegerColumn>("friendtime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn SATSTARTTIME = DatabaseColumn.Create<IntegerColumn>("satstarttime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn SATENDTIME = DatabaseColumn.Create<IntegerColumn>("satendtime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn SUNSTARTTIME = DatabaseColumn.Create<IntegerColumn>("sunstarttime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn SUNENDTIME = DatabaseColumn.Create<IntegerColumn>("sunendtime", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Every column in the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WCALNUM, INSTITUTION, WCALNAME, MONSTARTTIME, MONENDTIME, TUESTARTTIME, TUEENDTIME, WEDSTARTTIME, WEDENDTIME, THUSTARTTIME, THUENDTIME, FRISTARTTIME, FRIENDTIME, SATSTARTTIME, SATENDTIME, SUNSTARTTIME, SUNENDTIME, FLAGS });
		}
		#endregion

		#region Static Class: ColumnNames
		/// <summary>
		/// Column names for this table
		/// </summary>
		public static class ColumnNames
		{
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 242
			/// </summary>
			public const string WCALNUM = "wcalnum";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string INSTITUTION = "institution";
			///<summary>
			/// Type: CharColumn
			/// MaxNumKey: 0
			/// Maximum Size: 60
			/// </summary>
			public const string WCALNAME = "wcalname";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string MONSTARTTIME = "monstarttime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string MONENDTIME = "monendtime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string TUESTARTTIME = "tuestarttime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string TUEENDTIME = "tueendtime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string WEDSTARTTIME = "wedstarttime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string WEDENDTIME = "wedendtime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string THUSTARTTIME = "thustarttime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string THUENDTIME = "thuendtime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string FRISTARTTIME = "fristarttime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string FRIENDTIME = "friendtime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string SATSTARTTIME = "satstarttime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string SATENDTIME = "satendtime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string SUNSTARTTIME = "sunstarttime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string SUNENDTIME = "sunendtime";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string FLAGS = "flags";
		}
		#endregion
	}
	

	#endregion

}
