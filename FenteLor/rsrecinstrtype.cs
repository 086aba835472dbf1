namespace FenteLor
{
	#region Using Statements
	using Meldanix.Data;
	#endregion

	/// <summary>
	/// Data object representing the &lt;b&gt;rsRecinstrtype&lt;/b&gt; table.
	/// </summary>
	[System.Serializable]
	public sealed class rsrecinstrtype : DataObject
	{
				#region Public Static Columns

		/// <summary>
		/// The name of the primary key column on the &lt;b&gt;rsRecinstrtype&lt;/b&gt; table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// &lt;b&gt;instrumenttypenum&lt;/b&gt;
			/// &lt;para&gt;InstrumentTypeNum - (numeric)&lt;/para&gt;
			/// .
			/// </summary>
			/// <remarks>
			/// This column is the primary key of the &lt;b&gt;rsRecinstrtype&lt;/b&gt; table.
			/// </remarks>
			public static readonly IntegerColumn INSTRUMENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("instrumenttypenum", _tableDef);

			/// <summary>
			/// &lt;b&gt;instrumentnum&lt;/b&gt;
			/// &lt;para&gt;InstrumentNum - (numeric)&lt;/para&gt;
			/// .
			/// </summary>
			/// <remarks>
			/// This column is the primary key of the &lt;b&gt;rsRecinstrtype&lt;/b&gt; table.
			/// </remarks>
			public static readonly IntegerColumn INSTRUMENTNUM = DatabaseColumn.Create<IntegerColumn>("instrumentnum", _tableDef);

			/// <summary>
			/// &lt;b&gt;seqnum&lt;/b&gt;
			/// &lt;para&gt;Seqnum - (numeric)&lt;/para&gt;
			/// .
			/// </summary>
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			/// <summary>
			/// All follows the column definition order: type, instrument, sequence.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { INSTRUMENTTYPENUM, INSTRUMENTNUM, SEQNUM });
		}
		#endregion
		#region Public Static Column Names
		/// <summary>
		/// The name of the primary key column on the &lt;b&gt;rsRecinstrtype&lt;/b&gt; table.
		/// </summary>
		public static class ColumnNames
		{
			public const string INSTRUMENTTYPENUM = "instrumenttypenum";

			public const string INSTRUMENTNUM = "instrumentnum";

			public const string SEQNUM = "seqnum";
		}
			#endregion

		#region Private Fields
		/// <summary>
		/// The two key parts start at zero and are never generated here, so the caller must set
		/// both before saving.
		/// </summary>
		private long _instrumenttypenum;
		private long _instrumentnum;
		/// <summary>
		/// seqnum is not part of the key. It orders the types within one instrument, and nothing
		/// here stops two rows from sharing a value.
		/// </summary>
		private long _seqnum;
		private static string _tableName;
		#endregion

		/// <summary>
		/// Gets the definition of the table represented by rsRecinstrtype
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
			{
				return _tableDef;
			}

		#region Public Properties
		/// <summary>
		/// &lt;para&gt;InstrumentTypeNum&lt;/para&gt;
		/// &lt;para&gt;instrumenttypenum (numeric)&lt;/para&gt;
		/// </summary>
		public long instrumenttypenum
		{
			get
			{
				return _instrumenttypenum;
			}
			set {
				setFieldIfDifferent(ref _instrumenttypenum, value, "instrumenttypenum");
			}
		}


		/// <summary>
		/// &lt;para&gt;InstrumentNum&lt;/para&gt;
		/// &lt;para&gt;instrumentnum (numeric)&lt;/para&gt;
		/// </summary>
		public long instrumentnum
		{
			get
			{
				return _instrumentnum;
			}
			set {
				setFieldIfDifferent(ref _instrumentnum, value, "instrumentnum");
			}
		}


		/// <summary>
		/// &lt;para&gt;Seqnum&lt;/para&gt;
		/// &lt;para&gt;seqnum (numeric)&lt;/para&gt;
		/// </summary>
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set {
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}


		/// <summary>
		/// Gets the name of the table associated with this DataObject
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The table name comes from the class name and is cached after the first read.
					_tableName = typeof(rsrecinstrtype).Name;
				}
				return _tableName;
			}
		}

		#endregion

		/// <summary>
		/// Indicates whether this class provides a SetMaxnumKey method.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;


		#region Public Instance Methods

		/// <summary>
		/// Initialize column metadata for this DataObject
		/// </summary>
		/// <param name="builder"></param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The map action must cover every column, in step with the field names given as
				// Property in initTableDef.
				objectMapper.MapColumn(ref _instrumenttypenum, Columns.INSTRUMENTTYPENUM);
				objectMapper.MapColumn(ref _instrumentnum, Columns.INSTRUMENTNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}

		/// <summary>
		/// Both key columns are assigned by the caller, so this override leaves the record as it is
		/// and draws no counter value.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// No identity columns to set.
		}
		#endregion

		#region Static Schema Initialization
		/// <summary>
		/// Initializes all column definitions for the &lt;b&gt;rsRecinstrtype&lt;/b&gt; table
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
				ColumnDefinition[] columns =  new ColumnDefinition[] {
					new ColumnDefinition("instrumenttypenum", DataType.Integer)
					{
						// The primary key is made up of instrumenttypenum and instrumentnum
						// together, so a given type can be linked to a given instrument only once.
						Property = nameof(_instrumenttypenum),
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("instrumentnum", DataType.Integer)
					{
						Property = nameof(_instrumentnum),
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("seqnum", DataType.Integer)
					{
						Property = nameof(_seqnum),
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					}
				};
				// The index lists instrumentnum before instrumenttypenum, so lookups on an
				// instrument alone can use it. It is not marked unique, so the key is the only
				// thing that keeps the pairs distinct.
				IndexDefinition[] indexes = new IndexDefinition[]{
					new IndexDefinition("rsrecinstrtype1", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.Standard)
				};

				// The table name passed here must match ColumnNames and TableName.
			return new TableDefinition("rsrecinstrtype", columns, indexes, DbSpace.Standard, typeof(rsrecinstrtype), "dranerel");
		}

		#endregion Static Schema Initialization
	}
}
