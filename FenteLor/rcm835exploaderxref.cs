namespace FenteLor
{
	using System; 
	using Meldanix.Data;

	#region class rcm835exploaderxref
	/**************************************************************/ 
	/// <summary>
	/// Summary description for rcm835exploaderxref
	/// </summary>
	[Serializable]
	public sealed class rcm835exploaderxref : DataObject
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public rcm835exploaderxref() : base()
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
			/// definition first. The names must match the ColumnDefinition names in initTableDef.
			/// </summary>
			public static readonly IntegerColumn RCM835EXPLDRNUM = DatabaseColumn.Create<IntegerColumn>("rcm835expldrnum", _tableDef);
			public static readonly IntegerColumn RCMINSURANCECONUM = DatabaseColumn.Create<IntegerColumn>("rcminsuranceconum", _tableDef);

			/// <summary>
			/// Lists both columns in declaration order. A new column must be added here as well as
			/// in initTableDef and InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCM835EXPLDRNUM, RCMINSURANCECONUM);
		}

		/// <summary>
		/// String constants containing column names.  Make sure the names match what 
		/// is defined below in Initialize TableDefinition.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCM835EXPLDRNUM = "rcm835expldrnum";
			public const string RCMINSURANCECONUM = "rcminsuranceconum";
		}


		protected internal override TableDefinition GetTableDefinition() 
		{
			return _tableDef;
		}
		#endregion

		#region Properties

			/// <summary>
			/// Holds the rcm835expldrnum of the rcm835exploader row this link belongs to.
			/// </summary>
			public long rcm835expldrnum
			{
				get
				{
					return _rcm835expldrnum;
				}
				set
				{
					this.setFieldIfDifferent<long>(ref _rcm835expldrnum, value, "rcm835expldrnum");
				}
			}
		/// -------------------------------------------------------
		/// <summary>
		/// Links to a down-loaded insurance
		/// </summary>
		/// -------------------------------------------------------
			public long rcminsuranceconum
			{
				get
				{
					return _rcminsuranceconum;
				}
				set
				{
					this.setFieldIfDifferent<long>(ref _rcminsuranceconum, value, "rcminsuranceconum");
				}
			}
		#endregion

		public static String TableName
		{
			get 
			{
				if (_tableName == null)
				{
					_tableName =  typeof(rcm835exploaderxref).Name;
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
					objectMapper.MapColumn(ref _rcminsuranceconum, Columns.RCMINSURANCECONUM);
				});
		}

		/// <summary>
		/// This table defines no primary key column, so there is nothing here to fill with a
		/// generated key. Rows are identified only by their pair of values.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef() 
		{
			// Declares no indexes and no unique constraint, so the same loader and insurance
			// company pair can be stored more than once.
			return new TableDefinition(
				"rcm835exploaderxref",
				new ColumnDefinition[]
					{
					new ColumnDefinition("rcm835expldrnum", DataType.Integer)
						{
							// Property must name the private field exactly, since it is given as a
							// string.
							Property = "_rcm835expldrnum"
						},
					new ColumnDefinition("rcminsuranceconum", DataType.Integer)
						{
							Property = "_rcminsuranceconum"
						}
					},
				new IndexDefinition[]
					{
					},
                DbSpace.Primary,
				typeof(rcm835exploaderxref),
                "dranerel");
		}

		#endregion

		#region Private Variables

		/// <summary>
		/// Variable rcm835expldrnum. 
		/// </summary>
		long _rcm835expldrnum;
		/// <summary>
		/// Variable rcminsuranceconum. Links to a down-loaded insurance
		/// </summary>
		long _rcminsuranceconum;
		/// <summary>
		/// Cached table name.
		/// </summary>
		static string _tableName;
		#endregion Private Variables
	}
	#endregion
} // namespace FenteLor
