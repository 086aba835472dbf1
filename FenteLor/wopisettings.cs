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
    /// Object representing the WOPISettings table.
    /// </summary>
	[Serializable]
	public sealed class wopisettings :
		DataObject
	{
		#region Initialization
		
		///<summary>
		/// Initialize a new object of type wopisettings
		///</summary>
		public wopisettings()
			: base()
		{
		}

		#endregion

		#region Member Variables
		
		/// <summary>
		/// Both path fields start at the shared default string, not null. A freshly built object
		/// therefore has a value for every column before anything is assigned or loaded.
		/// </summary>
		private string _wopiowapath = Common.Default.ONBASE_DEFAULT_STRING;
		private string _wopiserverpath = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Integer fields start at zero. An unsaved object sends zero for these columns unless a
		/// caller sets them first.
		/// </summary>
		private Int64 _tempcachenum = 0;
		private Int64 _flags = 0;
		private string _systemid = Common.Default.ONBASE_DEFAULT_STRING;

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
			// Every instance returns the same static definition. Changing it affects all
			// wopisettings objects at once.
			return _tableDef;
			
		}

		///<summary>
		///Property wopiowapath holds up to 255 characters.
		///</summary>
		public string wopiowapath
		{
			get	{ return _wopiowapath; }
			// The name passed to setFieldIfDifferent must match the property name exactly.
			// Assigning an equal value leaves the field as it is.
			set	{ setFieldIfDifferent(ref _wopiowapath, value, "wopiowapath"); }
		}

		///<summary>
		///Property wopiserverpath holds up to 255 characters.
		///</summary>
		public string wopiserverpath
		{
			get	{ return _wopiserverpath; }
			set	{ setFieldIfDifferent(ref _wopiserverpath, value, "wopiserverpath"); }
		}

		///<summary>
		///Property tempcachenum sets a NotNull key in the database when set.
		///</summary>
		public Int64 tempcachenum
		{
			get	{ return _tempcachenum; }
			set	{ setFieldIfDifferent(ref _tempcachenum, value, "tempcachenum"); }
		}

		///<summary>
		///Property flags sets a NotNull key in the database when set.
		///</summary>
		public Int64 flags
		{
			get	{ return _flags; }
			set	{ setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		///<summary>
		///Property systemid is by default set to an empty string.
		///</summary>
		public string systemid
		{
			get	{ return _systemid; }
			// The systemid column is 250 characters wide, while both path columns are 255. Check
			// the wider limit in code before treating the three as interchangeable.
			set	{ setFieldIfDifferent(ref _systemid, value, "systemid"); }
		}


		private static string _tableName = null;

		/// <summary>
		/// Gets the table name associated with this class.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is filled in on first read from the class name. Concurrent first reads
				// at most assign the same string twice, so no lock is used.
				if (_tableName == null)
				{
					// This yields "wopisettings", the same text passed to TableDefinition in
					// initTableDef. Renaming the class changes this value but not that one.
					_tableName = typeof(wopisettings).Name;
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
			// The map action ties each backing field to its column by reference. Every field
			// declared above needs a line here, or it is never read or written by the mapper.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _wopiowapath, Columns.WOPIOWAPATH);
					objectMapper.MapColumn(ref _wopiserverpath, Columns.WOPISERVERPATH);
					objectMapper.MapColumn(ref _tempcachenum, Columns.TEMPCACHENUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _systemid, Columns.SYSTEMID);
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
				// Returning false keeps this type on the standard key path rather than
				// DE_KEYS/DE_MAXNUM generation.
				return 
					false
						;
			}
		}
		
		#endregion

		
		#region Method: initTableDef
        /// <summary>
        /// This runs from the static field initializer of _tableDef, before any Columns member
        /// exists. It must not read Columns or _tableDef itself, because both are still unset at
        /// that point.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
        	// No column is primary and the index list is empty, so nothing here makes rows unique.
        	// SetMaxnumKey is empty for the same reason: there is no key column to fill.
        	var tableDef = new TableDefinition(
        		"wopisettings", 
        		new[] { 
        			new ColumnDefinition("wopiowapath", DataType.StringFixedLength, 255)
		                { Property = "_wopiowapath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("wopiserverpath", DataType.StringFixedLength, 255)
		                { Property = "_wopiserverpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("tempcachenum", DataType.Integer)
		                { Property = "_tempcachenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("flags", DataType.Integer)
		                { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
					, new ColumnDefinition("systemid", DataType.StringFixedLength, 250)
		                { Property = "_systemid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
        		},
        		new IndexDefinition[] { },
        		DbSpace.Index,
        		typeof(wopisettings),
				"dranerel"
        	);
        	
        	// The Columns nested class reads _tableDef when it is first used. Outer static fields
        	// are initialized before that read, so the definition returned here is what the column
        	// objects bind to.
        	return tableDef;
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
			public static readonly CharColumn WOPIOWAPATH = DatabaseColumn.Create<CharColumn>("wopiowapath", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly CharColumn WOPISERVERPATH = DatabaseColumn.Create<CharColumn>("wopiserverpath", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn TEMPCACHENUM = DatabaseColumn.Create<IntegerColumn>("tempcachenum", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			///<summary>
			/// MaxNumKey: 0
			/// </summary>
			public static readonly CharColumn SYSTEMID = DatabaseColumn.Create<CharColumn>("systemid", _tableDef);
			/// <summary>
			/// Every column in the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WOPIOWAPATH, WOPISERVERPATH, TEMPCACHENUM, FLAGS, SYSTEMID });
		}
		#endregion

		#region Static Class: ColumnNames
		/// <summary>
		/// Column names for this table
		/// </summary>
		public static class ColumnNames
		{
			///<summary>
			/// Type: CharColumn
			/// MaxNumKey: 0
			/// Maximum Size: 255
			/// </summary>
			public const string WOPIOWAPATH = "wopiowapath";
			///<summary>
			/// Type: CharColumn
			/// MaxNumKey: 0
			/// Maximum Size: 255
			/// </summary>
			public const string WOPISERVERPATH = "wopiserverpath";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string TEMPCACHENUM = "tempcachenum";
			///<summary>
			/// Type: IntegerColumn
			/// MaxNumKey: 0
			/// </summary>
			public const string FLAGS = "flags";
			///<summary>
			/// Type: CharColumn
			/// MaxNumKey: 0
			/// Maximum Size: 250
			/// </summary>
			public const string SYSTEMID = "systemid";
		}
		#endregion
	}
	

	#endregion

}
