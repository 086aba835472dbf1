using System;




using Meldanix.Data;






namespace FenteLor
{
	/// <summary>
	/// GENERATED CODE... DO NOT MODIFY
	/// </summary>
	[Serializable]
	public sealed class bcpocketxrt
		: DataObject
	{
		/// <summary>
		/// Properties that can be used in queries
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column for pocketnum
			/// </summary>
			public static readonly IntegerColumn POCKETNUM = DatabaseColumn.Create<IntegerColumn>(bcpocketxrt.ColumnNames.POCKETNUM, _tableDef);

			/// <summary>
			/// Column for routingnum
			/// </summary>
			public static readonly CharColumn ROUTINGNUM = DatabaseColumn.Create<CharColumn>(bcpocketxrt.ColumnNames.ROUTINGNUM, _tableDef);

			/// <summary>
			/// Column for flags
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(bcpocketxrt.ColumnNames.FLAGS, _tableDef);

			/// <summary>
			/// AllColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
				{
					POCKETNUM
					, ROUTINGNUM
					, FLAGS
				});
		}
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// pocketnum
			/// </summary>
			public const string POCKETNUM = "pocketnum";

			/// <summary>
			/// routingnum
			/// </summary>
			public const string ROUTINGNUM = "routingnum";

			/// <summary>
			/// flags
			/// </summary>
			public const string FLAGS = "flags";
		}

		#region Construction
		/// <summary>
		/// Public parameterless constructor; routingnum starts at the shared default string rather
		/// than null.
		/// </summary>
		public bcpocketxrt()
		{
		}
		#endregion

		#region Properties.
		private long _pocketnum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long pocketnum
		{
			get { return _pocketnum; }
			set { base.setFieldIfDifferent(ref _pocketnum, value, ColumnNames.POCKETNUM); }
		}

		/// <summary>
		/// The shared default keeps an unset routing value non-null. The column is Char(20), so
		/// longer values do not fit the defined width.
		/// </summary>
		private string _routingnum = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public string routingnum
		{
			get { return _routingnum; }
			// Change tracking applies only when the new string differs from the stored one.
			set { base.setFieldIfDifferent(ref _routingnum, value, ColumnNames.ROUTINGNUM); }
		}

		private long _flags;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}
		#endregion

		#region Standard Methods.
		/// <summary>
		/// Table name constant.  Links DataObject name to real database table name.
		/// </summary>
		/// <example>
		/// <code>bcpocketxrt.TableName // "bcpocketxrt"</code>
		/// </example>
		public static string TableName
		{
			get
			{
				// The cached name comes from the type and must match the fixed "bcpocketxrt"
				// passed in initTableDef.
				if (_tableName == null)
				{
					// Pulled from the object so easy to rename
					_tableName = typeof(bcpocketxrt).Name;
				}
				return _tableName;
			}
		}
		// Needed for the Table Name
		private static string _tableName = null;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is bound by ref to its column, so the mapper fills the fields without
			// going through the setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _pocketnum, Columns.POCKETNUM);
				objectMapper.MapColumn(ref _routingnum, Columns.ROUTINGNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);

			});
		}
		/// <summary>
		/// Empty because no column has a MaxNumKey; pocket rows are keyed by no generated value.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Table Definition
		/// <summary>
		/// Columns reads this field, so it is initialized statically before any column is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columns;
			IndexDefinition[] indexes;
			// No column is primary or indexed, so duplicate pocketnum/routingnum pairs are not
			// rejected by this definition.
			columns = new ColumnDefinition[3]
				{
				new ColumnDefinition("pocketnum", DataType.Integer)
					{
						Property = "_pocketnum"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("routingnum", DataType.Char, 20)
					{
						Property = "_routingnum"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("flags", DataType.Integer)
					{
						Property = "_flags"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				};
			indexes = new IndexDefinition[0];
			tableDef = new TableDefinition(
				"bcpocketxrt",
				columns,
				indexes,
				DbSpace.User,
				typeof(bcpocketxrt),
				"dranerel"
				);
			return tableDef;
		}
		#endregion
	}
}
