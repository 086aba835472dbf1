namespace FenteLor
{
	using System; 
	using Meldanix.Data;

	#region class rcm835exploader
	/**************************************************************/ 
	/// <summary>
	/// Summary description for rcm835exploader
	/// </summary>
	[Serializable]
	public sealed class rcm835exploader : DataObject
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public rcm835exploader() : base()
		{
		}

		#endregion

		#region Data Table Interface Descriptors

		/// <summary>
		/// The static object holding the defintion of all the columns and indexes.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Static strongly typed helpers that refer to database columns.  Make sure 
		/// the names match what is defined below in Initialize TableDefinition.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These fields read _tableDef, so the outer static initializer must have built the
			/// definition first. Each column name has to match a ColumnDefinition name in
			/// initTableDef.
			/// </summary>
			public static readonly IntegerColumn RCM835EXPLDRNUM = DatabaseColumn.Create<IntegerColumn>("rcm835expldrnum", _tableDef);
			public static readonly IntegerColumn RCM835EXPORTNUM = DatabaseColumn.Create<IntegerColumn>("rcm835exportnum", _tableDef);
			public static readonly IntegerColumn RCMPAYORNUM = DatabaseColumn.Create<IntegerColumn>("rcmpayornum", _tableDef);
			public static readonly CharColumn LOADERNAME = DatabaseColumn.Create<CharColumn>("loadername", _tableDef);

			/// <summary>
			/// Lists every mapped column in declaration order. A new column must be added here as
			/// well as in initTableDef and InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCM835EXPLDRNUM, RCM835EXPORTNUM, RCMPAYORNUM, LOADERNAME);
		}

		/// <summary>
		/// String constants containing column names.  Make sure the names match what 
		/// is defined below in Initialize TableDefinition.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCM835EXPLDRNUM = "rcm835expldrnum";
			public const string RCM835EXPORTNUM = "rcm835exportnum";
			public const string RCMPAYORNUM = "rcmpayornum";
			public const string LOADERNAME = "loadername";
		}


		protected internal override TableDefinition GetTableDefinition() 
		{
			return _tableDef;
		}
		#endregion

		#region Properties

		/// -------------------------------------------------------
		/// <summary>
		///  Primary Key
		/// </summary>
		/// -------------------------------------------------------
			public long rcm835expldrnum
			{
				get
				{
					return _rcm835expldrnum;
				}
				set
				{
					// setFieldIfDifferent writes only when the value changes, so setting an equal
					// key leaves the field untouched.
					this.setFieldIfDifferent<long>(ref _rcm835expldrnum, value, "rcm835expldrnum");
				}
			}
			public long rcm835exportnum
			{
				get
				{
					return _rcm835exportnum;
				}
				set
				{
					this.setFieldIfDifferent<long>(ref _rcm835exportnum, value, "rcm835exportnum");
				}
			}
			public long rcmpayornum
			{
				get
				{
					return _rcmpayornum;
				}
				set
				{
					this.setFieldIfDifferent<long>(ref _rcmpayornum, value, "rcmpayornum");
				}
			}
		/// -------------------------------------------------------
		/// <summary>
		/// The name of the down-loader who created the export.
		/// </summary>
		/// -------------------------------------------------------
			public string loadername
			{
				get
				{
					return _loadername;
				}
				set
				{
					this.setFieldIfDifferent<string>(ref _loadername, value, "loadername");
				}
			}
		#endregion

		public static String TableName
		{
			get 
			{
				// Lazily caches the class name. The name matches the table name given in
				// initTableDef only as long as the two stay spelled the same.
				if (_tableName == null)
				{
					_tableName =  typeof(rcm835exploader).Name;
				}
				return _tableName;
			}
        }

		#region Initialization Code
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				delegate (IDataObjectMapper objectMapper)
				{
					// Each field is mapped to its column by reference, so the mapper reads and
					// writes the private fields directly rather than through the properties.
					objectMapper.MapColumn(ref _rcm835expldrnum, Columns.RCM835EXPLDRNUM);
					objectMapper.MapColumn(ref _rcm835exportnum, Columns.RCM835EXPORTNUM);
					objectMapper.MapColumn(ref _rcmpayornum, Columns.RCMPAYORNUM);
					objectMapper.MapColumn(ref _loadername, Columns.LOADERNAME);
				});
		}

		public override void SetMaxnumKey(String dataSourceName)
		{
			// A key is drawn only while the primary key is still 0, so a record that already has
			// one keeps it and calling this again issues no second key.
			if (rcm835expldrnum == 0L)
			{
				//always use legacy key generation
				// Assigned through the property so the change goes through setFieldIfDifferent
				// like any other edit.
				rcm835expldrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagement835ExportLoaderNum);
			}
		}
		
		//always use legacy key generation
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef() 
		{
			// The index definitions below refer to entries by position, columns[0] for the key and
			// columns[2] for rcmpayornum. Reordering this array changes which columns get indexed.
			ColumnDefinition[] columns = new ColumnDefinition[]
					{
					new ColumnDefinition("rcm835expldrnum", DataType.Integer)
						{
							// Property must name the private field exactly, since it is given as a
							// string.
							Property = "_rcm835expldrnum",
							IsPrimary = true,
							IsIdentity = false,
							MaxNumKey = 1195
						},
					new ColumnDefinition("rcm835exportnum", DataType.Integer)
						{
							Property = "_rcm835exportnum"
						},
					new ColumnDefinition("rcmpayornum", DataType.Integer)
						{
							Property = "_rcmpayornum"
						},
					new ColumnDefinition("loadername", DataType.Char, 50)
						{
							Property = "_loadername"
						}
					};
			return new TableDefinition(
				"rcm835exploader",
				columns,
				new IndexDefinition[]
					{
						new IndexDefinition("rcm835exploader1", new ColumnDefinition[]{columns[0]}, DbSpace.Primary)
							{
								// Only the key index is unique. Several loaders may share one
								// payor.
								IsUnique = true
							},
						new IndexDefinition("rcm835exploader2", new ColumnDefinition[]{columns[2]}, DbSpace.Primary)
					},
                DbSpace.Primary,
				typeof(rcm835exploader),
                "dranerel");
		}

		#endregion

		#region Private Variables

		/// <summary>
		/// Variable rcm835expldrnum. Primary Identifier
		/// </summary>
		long _rcm835expldrnum;
		/// <summary>
		/// Variable rcm835exportnum. 
		/// </summary>
		long _rcm835exportnum;
		/// <summary>
		/// Variable rcmpayornum. 
		/// </summary>
		long _rcmpayornum;
		/// <summary>
		/// Variable loadername. The name of the down-loader who created the export.
		/// </summary>
		string _loadername = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Cached table name.
		/// </summary>
		static string _tableName;
		#endregion Private Variables
	}
	#endregion
} // namespace FenteLor
