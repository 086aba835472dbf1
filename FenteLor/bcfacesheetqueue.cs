using System;




using Meldanix.Data;






namespace FenteLor
{
	/// <summary>
	/// GENERATED CODE... DO NOT MODIFY
	/// </summary>
	[Serializable]
	public sealed class bcfacesheetqueue
		: DataObject
	{
		/// <summary>
		/// Properties that can be used in queries
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column for itemnum
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(bcfacesheetqueue.ColumnNames.ITEMNUM, _tableDef);

			/// <summary>
			/// Column for pqueuenum
			/// </summary>
			public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>(bcfacesheetqueue.ColumnNames.PQUEUENUM, _tableDef);

			/// <summary>
			/// Column for status
			/// </summary>
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(bcfacesheetqueue.ColumnNames.STATUS, _tableDef);

			/// <summary>
			/// Column for entrydate
			/// </summary>
			public static readonly DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>(bcfacesheetqueue.ColumnNames.ENTRYDATE, _tableDef);

			/// <summary>
			/// Column for printeddate
			/// </summary>
			public static readonly DateTimeColumn PRINTEDDATE = DatabaseColumn.Create<DateTimeColumn>(bcfacesheetqueue.ColumnNames.PRINTEDDATE, _tableDef);

			/// <summary>
			/// Column for flags
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(bcfacesheetqueue.ColumnNames.FLAGS, _tableDef);

			/// <summary>
			/// Column for stmtformatnum
			/// </summary>
			public static readonly IntegerColumn STMTFORMATNUM = DatabaseColumn.Create<IntegerColumn>(bcfacesheetqueue.ColumnNames.STMTFORMATNUM, _tableDef);

			/// <summary>
			/// AllColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
				{
					ITEMNUM
					, PQUEUENUM
					, STATUS
					, ENTRYDATE
					, PRINTEDDATE
					, FLAGS
					, STMTFORMATNUM
				});
		}
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// itemnum
			/// </summary>
			public const string ITEMNUM = "itemnum";

			/// <summary>
			/// pqueuenum
			/// </summary>
			public const string PQUEUENUM = "pqueuenum";

			/// <summary>
			/// status
			/// </summary>
			public const string STATUS = "status";

			/// <summary>
			/// entrydate
			/// </summary>
			public const string ENTRYDATE = "entrydate";

			/// <summary>
			/// printeddate
			/// </summary>
			public const string PRINTEDDATE = "printeddate";

			/// <summary>
			/// flags
			/// </summary>
			public const string FLAGS = "flags";

			/// <summary>
			/// stmtformatnum
			/// </summary>
			public const string STMTFORMATNUM = "stmtformatnum";
		}

		#region Construction
		/// <summary>
		/// Public parameterless constructor; both dates start at the shared default, not
		/// default(DateTime).
		/// </summary>
		public bcfacesheetqueue()
		{
		}
		#endregion

		#region Properties.
		/// <summary>
		/// Field names must match the Property strings in initTableDef, which name the field for
		/// each column.
		/// </summary>
		private long _itemnum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long itemnum
		{
			get { return _itemnum; }
			// Goes through setFieldIfDifferent, so assigning the current value again records no
			// change.
			set { base.setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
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

		private long _status;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long status
		{
			get { return _status; }
			set { base.setFieldIfDifferent(ref _status, value, ColumnNames.STATUS); }
		}

		/// <summary>
		/// Starts at Common.Default.ONBASE_DEFAULT_DATETIME. An entry whose date was never set
		/// keeps that value, so checks for a missing date should compare against it.
		/// </summary>
		private DateTime _entrydate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public DateTime entrydate
		{
			get { return _entrydate; }
			set { base.setFieldIfDifferent(ref _entrydate, value, ColumnNames.ENTRYDATE); }
		}

		/// <summary>
		/// Same default as entrydate. Code that tests whether an entry was printed must compare
		/// against that default, not null, since DateTime cannot be null.
		/// </summary>
		private DateTime _printeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public DateTime printeddate
		{
			get { return _printeddate; }
			set { base.setFieldIfDifferent(ref _printeddate, value, ColumnNames.PRINTEDDATE); }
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

		private long _stmtformatnum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long stmtformatnum
		{
			get { return _stmtformatnum; }
			set { base.setFieldIfDifferent(ref _stmtformatnum, value, ColumnNames.STMTFORMATNUM); }
		}
		#endregion

		#region Standard Methods.
		/// <summary>
		/// Table name constant.  Links DataObject name to real database table name.
		/// </summary>
		/// <example>
		/// <code>bcfacesheetqueue.TableName // "bcfacesheetqueue"</code>
		/// </example>
		public static string TableName
		{
			get
			{
				// The name is built lazily from the type name and must stay equal to the fixed
				// "bcfacesheetqueue" passed in initTableDef.
				if (_tableName == null)
				{
					// Pulled from the object so easy to rename
					_tableName = typeof(bcfacesheetqueue).Name;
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
			// Binds all seven columns by ref; a column left out of this delegate would not be read
			// into or written from its field.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _entrydate, Columns.ENTRYDATE);
				objectMapper.MapColumn(ref _printeddate, Columns.PRINTEDDATE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _stmtformatnum, Columns.STMTFORMATNUM);

			});
		}
		/// <summary>
		/// Empty: no column declares a MaxNumKey, so no key is generated for queue rows.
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
		/// Built by a static initializer that Columns depends on; Columns reads _tableDef, so this
		/// must run before any column exists.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columns;
			IndexDefinition[] indexes;
			// Index definitions below refer to these entries by position, so reordering this array
			// silently re-points the indexes.
			columns = new ColumnDefinition[7]
				{
				new ColumnDefinition("itemnum", DataType.Integer)
					{
						Property = "_itemnum"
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
				,new ColumnDefinition("status", DataType.Integer)
					{
						Property = "_status"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("entrydate", DataType.DateTime)
					{
						Property = "_entrydate"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("printeddate", DataType.DateTime)
					{
						Property = "_printeddate"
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
				,new ColumnDefinition("stmtformatnum", DataType.Integer)
					{
						Property = "_stmtformatnum"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				};
			// bcfacesheetqueue1 is on columns[0] (itemnum). bcfacesheetqueue2 is on columns[2]
			// then columns[3] (status, entrydate), so it serves filters on status alone or on
			// status plus date.
			indexes = new IndexDefinition[2]
				{new IndexDefinition(
					"bcfacesheetqueue1",
					new ColumnDefinition[] {
		columns[0] // itemnum
					},
					DbSpace.User
					),
				new IndexDefinition(
					"bcfacesheetqueue2",
					new ColumnDefinition[] {
		columns[2] // status
		, columns[3] // entrydate
					},
					DbSpace.User
					)};
			// The table and its indexes are placed in DbSpace.User, unlike the config table, which
			// uses DbSpace.Default.
			tableDef = new TableDefinition(
				"bcfacesheetqueue",
				columns,
				indexes,
				DbSpace.User,
				typeof(bcfacesheetqueue),
				"dranerel"
				);
			return tableDef;
		}
		#endregion
	}
}
