namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Maps the tpcfsettings table of general processing settings. There is no key or index, so
	/// nothing in this definition limits it to one row.
	/// </summary>
	[Serializable()]
	public sealed class tpcfsettings : DataObject
	{
		private long _flags;
		private long _failurethreshold;
		private long _daysuntilreprocess;
		private long _queueresettime;
		private long _itemsperqueue;
		/// <summary>
		/// The definition is rebuilt per process, so it is not serialized.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static class Columns
		{
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.FLAGS, _tableDef);
			public static readonly IntegerColumn FAILURETHRESHOLD = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.FAILURETHRESHOLD, _tableDef);
			public static readonly IntegerColumn DAYSUNTILREPROCESS = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.DAYSUNTILREPROCESS, _tableDef);
			public static readonly IntegerColumn QUEUERESETTIME = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.QUEUERESETTIME, _tableDef);
			public static readonly IntegerColumn ITEMSPERQUEUE = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.ITEMSPERQUEUE, _tableDef);

			/// <summary>Represents all columns in the tpcfsettings table.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FLAGS, FAILURETHRESHOLD, DAYSUNTILREPROCESS, QUEUERESETTIME, ITEMSPERQUEUE);
		}

		public static class ColumnNames
		{
			public const string FLAGS = "flags";
			public const string FAILURETHRESHOLD = "failurethreshold";
			public const string DAYSUNTILREPROCESS = "daysuntilreprocess";
			public const string QUEUERESETTIME = "queueresettime";
			public const string ITEMSPERQUEUE = "itemsperqueue";
		}

		/// <summary>
		/// This method is part of the DataObject inheritance and should not be called.
		/// </summary>
		/// <returns>A TableDefinition containing the columns needed to persist this object to the database.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public tpcfsettings()
		{
		}
		/// <summary>
		/// An INTEGER value containing the value for processing flag options. This is not a bit field. Only
		/// one flag can be used at a time.
		/// Values include TPCFGENERALSETTINGS::CFSETTINGS_FLAG_ENABLED
		/// Values include TPCFGENERALSETTINGS::CFSETTINGS_FLAG_DISABLED
		/// Values include TPCFGENERALSETTINGS::CFSETTINGS_FLAG_PAUSED
		/// </summary>
		public Int64 flags 
		{
			get
			{
				return _flags; 
			}
			set
			{
				// The setter accepts any Int64. Whether the value is one of the documented single
				// flags is not checked here.
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// An INTEGER value containing the failure threshold setting. This setting defines the
		/// maximum number of failures that a queue item can accumulate before not being retried
		/// anymore.
		/// </summary>
		public Int64 failurethreshold 
		{
			get
			{
				return _failurethreshold; 
			}
			set
			{
				// Stored as given. No lower or upper bound is enforced on the threshold in this
				// class.
				setFieldIfDifferent(ref _failurethreshold, value, "failurethreshold");
			}
		}
		/// <summary>
		/// An INTEGER value containing the amount of days that must pass before
		/// a failed queue item can attempt to process again.
		/// </summary>
		public Int64 daysuntilreprocess 
		{
			get
			{
				return _daysuntilreprocess; 
			}
			set
			{
				// This is a count of days, and it is stored unchecked. A negative value is not
				// rejected here.
				setFieldIfDifferent(ref _daysuntilreprocess, value, "daysuntilreprocess");
			}
		}
		/// <summary>
		/// An INTEGER value containing the time (in hours) required before processing all the queue items again.
		/// </summary>
		public Int64 queueresettime 
		{
			get
			{
				return _queueresettime; 
			}
			set
			{
				// This is measured in hours and stored unchecked.
				setFieldIfDifferent(ref _queueresettime, value, "queueresettime");
			}
		}
		/// <summary>
		/// An INTEGER value containing the number of queue items pulled into memory at one time.
		/// If nothing is specified, (0) zero will result in the queue manager grabbing all the
		/// queue items it can find.
		/// </summary>
		public Int64 itemsperqueue 
		{
			get
			{
				return _itemsperqueue; 
			}
			set
			{
				// A value of 0 means no limit, per the comment above. A newly constructed object
				// already holds 0, so an unset value selects all items.
				setFieldIfDifferent(ref _itemsperqueue, value, "itemsperqueue");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(tpcfsettings).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// This method is called as part of the object's constructor and should not be called by users of this object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
				{
					// Each field is paired by ref with the column of its own name. A swapped pair
					// would silently exchange two settings.
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _failurethreshold, Columns.FAILURETHRESHOLD);
					objectMapper.MapColumn(ref _daysuntilreprocess, Columns.DAYSUNTILREPROCESS);
					objectMapper.MapColumn(ref _queueresettime, Columns.QUEUERESETTIME);
					objectMapper.MapColumn(ref _itemsperqueue, Columns.ITEMSPERQUEUE);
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
				new ColumnDefinition[]{new ColumnDefinition("flags", DataType.Int64)
											{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("failurethreshold", DataType.Int64)
											{ Property = "_failurethreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("daysuntilreprocess", DataType.Int64)
											{ Property = "_daysuntilreprocess", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("queueresettime", DataType.Int64)
											{ Property = "_queueresettime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("itemsperqueue", DataType.Int64)
											{ Property = "_itemsperqueue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			IndexDefinition[] indexDefinitions =
				new IndexDefinition[]{};
			// The table is placed in the Index space.
			return new TableDefinition("tpcfsettings", columnDefinitions, indexDefinitions /* Indexes */, DbSpace.Index /* Force to the Index Space, override for Index Space */, typeof(tpcfsettings), "dranerel" /* Schema */);
		}
	}
}
