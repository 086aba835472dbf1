using System;




using Meldanix.Data;






namespace FenteLor
{
	/// <summary>
	/// GENERATED CODE... DO NOT MODIFY
	/// </summary>
	[Serializable]
	public sealed class bcfacesheetconfig
		: DataObject
	{
		/// <summary>
		/// Properties that can be used in queries
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column for keysettablenum
			/// </summary>
			public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>(bcfacesheetconfig.ColumnNames.KEYSETTABLENUM, _tableDef);

			/// <summary>
			/// Column for pqueuenum
			/// </summary>
			public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>(bcfacesheetconfig.ColumnNames.PQUEUENUM, _tableDef);

			/// <summary>
			/// Column for stmtformatnum
			/// </summary>
			public static readonly IntegerColumn STMTFORMATNUM = DatabaseColumn.Create<IntegerColumn>(bcfacesheetconfig.ColumnNames.STMTFORMATNUM, _tableDef);

			/// <summary>
			/// Column for printflags
			/// </summary>
			public static readonly IntegerColumn PRINTFLAGS = DatabaseColumn.Create<IntegerColumn>(bcfacesheetconfig.ColumnNames.PRINTFLAGS, _tableDef);

			/// <summary>
			/// Column for itemtypenum
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(bcfacesheetconfig.ColumnNames.ITEMTYPENUM, _tableDef);

			/// <summary>
			/// Column for flags
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(bcfacesheetconfig.ColumnNames.FLAGS, _tableDef);

			/// <summary>
			/// AllColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
				{
					KEYSETTABLENUM
					, PQUEUENUM
					, STMTFORMATNUM
					, PRINTFLAGS
					, ITEMTYPENUM
					, FLAGS
				});
		}
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// keysettablenum
			/// </summary>
			public const string KEYSETTABLENUM = "keysettablenum";

			/// <summary>
			/// pqueuenum
			/// </summary>
			public const string PQUEUENUM = "pqueuenum";

			/// <summary>
			/// stmtformatnum
			/// </summary>
			public const string STMTFORMATNUM = "stmtformatnum";

			/// <summary>
			/// printflags
			/// </summary>
			public const string PRINTFLAGS = "printflags";

			/// <summary>
			/// itemtypenum
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";

			/// <summary>
			/// flags
			/// </summary>
			public const string FLAGS = "flags";
		}

		#region Construction
		/// <summary>
		/// Public parameterless constructor; every field starts at its declared initializer until
		/// the mapper fills it.
		/// </summary>
		public bcfacesheetconfig()
		{
		}
		#endregion

		#region Properties.
		/// <summary>
		/// Each backing field's name must match the Property string in initTableDef
		/// ("_keysettablenum" and so on), because that string is how the column definition names
		/// its field.
		/// </summary>
		private long _keysettablenum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long keysettablenum
		{
			get { return _keysettablenum; }
			// Writes go through setFieldIfDifferent with the column name, so only a changed value
			// is recorded as a change on this column.
			set { base.setFieldIfDifferent(ref _keysettablenum, value, ColumnNames.KEYSETTABLENUM); }
		}

		private long _pqueuenum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long pqueuenum
		{
			get { return _pqueuenum; }
			set { base.setFieldIfDifferent(ref _pqueuenum, value, ColumnNames.PQUEUENUM); }
		}

		private long _stmtformatnum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long stmtformatnum
		{
			get { return _stmtformatnum; }
			set { base.setFieldIfDifferent(ref _stmtformatnum, value, ColumnNames.STMTFORMATNUM); }
		}

		private long _printflags;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long printflags
		{
			get { return _printflags; }
			set { base.setFieldIfDifferent(ref _printflags, value, ColumnNames.PRINTFLAGS); }
		}

		private long _itemtypenum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { base.setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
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
		/// <code>bcfacesheetconfig.TableName // "bcfacesheetconfig"</code>
		/// </example>
		public static string TableName
		{
			get
			{
				// The name is computed on first read and cached; renaming the class changes this
				// value, while initTableDef passes a fixed table name, so the two must stay equal.
				if (_tableName == null)
				{
					// Pulled from the object so easy to rename
					_tableName = typeof(bcfacesheetconfig).Name;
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
			// Each column is bound to its field by ref, so the mapper reads and writes the private
			// fields directly and skips the tracking setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
				objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
				objectMapper.MapColumn(ref _stmtformatnum, Columns.STMTFORMATNUM);
				objectMapper.MapColumn(ref _printflags, Columns.PRINTFLAGS);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);

			});
		}
		/// <summary>
		/// Left empty because no column here has a MaxNumKey, so this table never gets a generated
		/// key.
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
		/// Columns reads _tableDef when its own fields are created; touching this static field runs
		/// the initializer first, so the definition exists before any column is built.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columns;
			IndexDefinition[] indexes;
			// The array size must equal the number of entries, and the positions are the order the
			// columns are defined in.
			columns = new ColumnDefinition[6]
				{
				new ColumnDefinition("keysettablenum", DataType.Integer)
					{
						// IsPrimary is false for every column and no identity is set, so this
						// table has no key at this level.
						Property = "_keysettablenum"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("pqueuenum", DataType.Integer)
					{
						Property = "_pqueuenum"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("stmtformatnum", DataType.Integer)
					{
						Property = "_stmtformatnum"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("printflags", DataType.Integer)
					{
						Property = "_printflags"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("itemtypenum", DataType.Integer)
					{
						Property = "_itemtypenum"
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
			// Zero indexes: lookups on any of these columns are not backed by an index declared
			// here.
			indexes = new IndexDefinition[0];
			tableDef = new TableDefinition(
				"bcfacesheetconfig",
				columns,
				indexes,
				DbSpace.Default,
				typeof(bcfacesheetconfig),
				"dranerel"
				);
			return tableDef;
		}
		#endregion
	}
}
