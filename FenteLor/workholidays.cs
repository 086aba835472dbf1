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
    /// Object representing the WorkHolidays table.
    /// </summary>
	[Serializable]
	public sealed class workholidays :
		DataObject
	{
		#region Initialization
		
		///<summary>
		/// Initialize a new object of type workholidays
		///</summary>
		public workholidays()
			: base()
		{
		}

		#endregion

		#region Member Variables
		
		/// <summary>
		/// wcalnum here has no MaxNumKey and SetMaxnumKey is empty, so it is never generated. It
		/// stays zero unless a caller sets it, for example to an existing workcalendar key.
		/// </summary>
		private Int64 _wcalnum = 0;
		/// <summary>
		/// The holiday date starts at the shared default date rather than DateTime.MinValue, so an
		/// unset object still sends a fixed value.
		/// </summary>
		private DateTime _holidaydate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The start and end of the working day on the holiday are plain integers defaulting to
		/// zero. Nothing here checks their order.
		/// </summary>
		private Int64 _workdaystart = 0;
		private Int64 _workdayend = 0;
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
			// This is one static definition shared by all instances.
			return _tableDef;
			
		}

		///<summary>
		///Property wcalnum sets a NotNull key in the database when set.
		///</summary>
		public Int64 wcalnum
		{
			get	{ return _wcalnum; }
			// The name string must match the property name for change tracking.
			set	{ setFieldIfDifferent(ref _wcalnum, value, "wcalnum"); }
		}

		public DateTime holidaydate
		{
			get	{ return _holidaydate; }
			// The holidaydate setter follows the same pattern as the other setters.
			set	{ setFieldIfDifferent(ref _holidaydate, value, "holidaydate"); }
		}

		///<summary>
		///Property workdaystart sets a NotNull key in the database when set.
		///</summary>
		public Int64 workdaystart
		{
			get	{ return _workdaystart; }
			set	{ setFieldIfDifferent(ref _workdaystart, value, "workdaystart"); }
		}

		///<summary>
		///Property workdayend sets a NotNull key in the database when set.
		///</summary>
		public Int64 workdayend
		{
			get	{ return _workdayend; }
			set	{ setFieldIfDifferent(ref _workdayend, value, "workdayend"); }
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
				// The name is filled lazily from the class name, "workholidays". A race only
				// assigns the same text twice.
				if (_tableName == null)
				{
					_tableName = typeof(workholidays).Name;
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
			// The mapper order follows the column array. wcalnum and holidaydate lead, as the
			// index expects.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
					objectMapper.MapColumn(ref _holidaydate, Columns.HOLIDAYDATE);
					objectMapper.MapColumn(ref _workdaystart, Columns.WORKDAYSTART);
					objectMapper.MapColumn(ref _workdayend, Columns.WORKDAYEND);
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

		}
		

		/// <summary>
		/// Indicates whether this object is for DE_KEYS/DE_MAXNUM key generation or not.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// False means standard key handling. No key of this type is generated, since
				// SetMaxnumKey is empty.
				return 
					false
						;
			}
		}
		
		#endregion

		
		#region Method: initTableDef
        /// <summary>
        /// This runs from the static initializer of _tableDef, so it must not read Columns or
        /// _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
        	// No column is primary. Rows are distinguished only by the workholidays1 index below.
        	var columns = new[] { 
        			new ColumnDefinition("wcalnum", DataType.Integer)
		                { Property = "_wcalnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("holidaydate", DataType.DateTime)
		                { Property = "_holidaydate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("workdaystart", DataType.Integer)
		                { Property = "_workdaystart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("workdayend", DataType.Integer)
		                { Property = "_workdayend", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("flags", DataType.Integer)
		                { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
        		};
        	// Index workholidays1 covers columns[0] and columns[1], in that order, meaning wcalnum
        	// then holidaydate. Reordering the array changes which columns are indexed.
        	// Columns members bind to this definition by name on first use, so names must stay in
        	// step.
        	return new TableDefinition(
        		"workholidays", 
        		columns,
        		new IndexDefinition[] { 
          			new IndexDefinition("workholidays1", new ColumnDefinition[] { 
        				columns[0]
					, columns[1]
        				}, DbSpace.Index)
        		},
        		DbSpace.Index,
        		typeof(workholidays),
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
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>("wcalnum", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly DateTimeColumn HOLIDAYDATE = DatabaseColumn.Create<DateTimeColumn>("holidaydate", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn WORKDAYSTART = DatabaseColumn.Create<IntegerColumn>("workdaystart", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn WORKDAYEND = DatabaseColumn.Create<IntegerColumn>("workdayend", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Every column in the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WCALNUM, HOLIDAYDATE, WORKDAYSTART, WORKDAYEND, FLAGS });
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
			/// MaxNumKey: 0
			/// </summary>
			public const string WCALNUM = "wcalnum";
			///<summary>
			/// Type: DateTimeColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string HOLIDAYDATE = "holidaydate";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string WORKDAYSTART = "workdaystart";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string WORKDAYEND = "workdayend";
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
