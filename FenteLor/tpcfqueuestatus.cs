namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Maps one row of the tpcfqueuestatus table in the dranerel schema. The table has no primary key,
	/// no index and no generated key.
	/// </summary>
	[Serializable()]
	public sealed class tpcfqueuestatus : DataObject
	{
		/// <summary>
		/// Starts at the shared default date rather than DateTime.MinValue, so an unset row holds
		/// the same value the data layer uses elsewhere.
		/// </summary>
		private System.DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _lastitemnum;
		private long _lastpriority;
		private long _queuestatus;
		/// <summary>
		/// The definition is rebuilt by the static initializer in each process, so it is kept out
		/// of serialized state.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static class Columns
		{
			public static readonly IntegerColumn LASTITEMNUM = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.LASTITEMNUM, _tableDef);
			public static readonly IntegerColumn LASTPRIORITY = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.LASTPRIORITY, _tableDef);
			public static readonly IntegerColumn QUEUESTATUS = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.QUEUESTATUS, _tableDef);
			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>
				(ColumnNames.DATEADDED, _tableDef);

			/// <summary>Represents all columns in the tpcfqueuestatus table.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(LASTITEMNUM, LASTPRIORITY, QUEUESTATUS, DATEADDED);
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These strings must equal the names passed to ColumnDefinition in initTableDef. A
			/// mismatch would bind a column to no definition.
			/// </summary>
			public const string LASTITEMNUM = "lastitemnum";
			public const string LASTPRIORITY = "lastpriority";
			public const string QUEUESTATUS = "queuestatus";
			public const string DATEADDED = "dateadded";
		}

		/// <summary>
		/// This method is part of the DataObject inheritance and should not be called.
		/// </summary>
		/// <returns>A TableDefinition containing the columns needed to persist this object to the database.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public tpcfqueuestatus()
		{
		}
		public Int64 lastitemnum 
		{
			get
			{
				return _lastitemnum; 
			}
			set
			{
				// The property name is passed so the base class can tell which field changed. An
				// equal value is not recorded as a change.
				setFieldIfDifferent(ref _lastitemnum, value, "lastitemnum");
			}
		}
		public Int64 lastpriority 
		{
			get
			{
				return _lastpriority; 
			}
			set
			{
				setFieldIfDifferent(ref _lastpriority, value, "lastpriority");
			}
		}
		public Int64 queuestatus 
		{
			get
			{
				return _queuestatus; 
			}
			set
			{
				setFieldIfDifferent(ref _queuestatus, value, "queuestatus");
			}
		}
		public System.DateTime dateadded 
		{
			get
			{
				return _dateadded; 
			}
			set
			{
				setFieldIfDifferent(ref _dateadded, value, "dateadded");
			}
		}

		public static string TableName
		{
			get
			{
				// Filled lazily from the class name, so renaming the class renames the table this
				// property reports.
				if (_tableName == null)
				{
					_tableName = typeof(tpcfqueuestatus).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// This method is called as part of the object's constructor and should not be called by users of this object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is passed by ref so the mapper can read and write it directly. Each field
			// must be paired with the column of its own name.
			builder.SetMapAction(objectMapper =>
				{
					objectMapper.MapColumn(ref _lastitemnum, Columns.LASTITEMNUM);
					objectMapper.MapColumn(ref _lastpriority, Columns.LASTPRIORITY);
					objectMapper.MapColumn(ref _queuestatus, Columns.QUEUESTATUS);
					objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
				});
		}

		/// <summary>
		/// Left empty because no column here carries a generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// This method exists as part of the DataObject contract but should not be called by consumers of the object.
		/// This method builds the TableDefinition object needed when persisting a DataObject.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Create a new TableDefinition and return the object.
			ColumnDefinition[] columnDefinitions = 
				new ColumnDefinition[]{new ColumnDefinition("lastitemnum", DataType.Int64)
											{ Property = "_lastitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("lastpriority", DataType.Int64)
											{ Property = "_lastpriority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("queuestatus", DataType.Int64)
											{ Property = "_queuestatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("dateadded", DataType.DateTime)
											{ Property = "_dateadded", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			IndexDefinition[] indexDefinitions =
				new IndexDefinition[]{};
			// The table and its data are placed in the Data space.
			return new TableDefinition("tpcfqueuestatus", columnDefinitions, indexDefinitions /* Indexes */, DbSpace.Data /* Force to the Data Space, override for Index Space */, typeof(tpcfqueuestatus), "dranerel" /* Schema */);
		}
	}
}
