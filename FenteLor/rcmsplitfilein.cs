/*
 * Maps one row of the rcmsplitfilein table onto a DataObject with eight columns: a key, a split
 * number, a batch number, an input file name, two dates, a count and a paid amount. initTableDef
 * builds the schema once, during type initialization, into the static _tableDef. The Columns
 * handles, GetTableDefinition and the InitializeColumns map action all read that one shared
 * definition. Each public setter hands its value and column name to setFieldIfDifferent.
 * SetMaxnumKey fills the primary key from KeyGenerator only while the key is still zero.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class rcmsplitfilein : DataObject
	{
		/// <summary>
		/// Typed column handles, each created against the shared _tableDef. Reading any of them
		/// first forces the outer class's static initializers to run, so _tableDef is already built
		/// when DatabaseColumn.Create receives it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SPLITFILEINNUM = DatabaseColumn.Create<IntegerColumn>("splitfileinnum", _tableDef);
			public static readonly IntegerColumn RCMSPLITNUM = DatabaseColumn.Create<IntegerColumn>("rcmsplitnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly CharColumn INPUTFILE = DatabaseColumn.Create<CharColumn>("inputfile", _tableDef);
			public static readonly DateTimeColumn PROCESSDATE = DatabaseColumn.Create<DateTimeColumn>("processdate", _tableDef);
			public static readonly DateTimeColumn INTERCHANGEDATE = DatabaseColumn.Create<DateTimeColumn>("interchangedate", _tableDef);
			public static readonly IntegerColumn CLAIMCOUNT = DatabaseColumn.Create<IntegerColumn>("claimcount", _tableDef);
			public static readonly CurrencyColumn CLAIMPAIDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("claimpaidamount", _tableDef);

			/// <summary>
			/// All lists the eight handles in the same order as the cols array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				SPLITFILEINNUM,
				RCMSPLITNUM,
				BATCHNUM,
				INPUTFILE,
				PROCESSDATE,
				INTERCHANGEDATE,
				CLAIMCOUNT,
				CLAIMPAIDAMOUNT
				});
		}

		/// <summary>
		/// Compile-time constants, usable where a constant is required, such as attribute arguments
		/// or switch labels. They repeat the literals used in Columns, the setters and
		/// initTableDef, so renaming a column means changing every copy.
		/// </summary>
		public static class ColumnNames
		{
			public const string SPLITFILEINNUM = "splitfileinnum";
			public const string RCMSPLITNUM = "rcmsplitnum";
			public const string BATCHNUM = "batchnum";
			public const string INPUTFILE = "inputfile";
			public const string PROCESSDATE = "processdate";
			public const string INTERCHANGEDATE = "interchangedate";
			public const string CLAIMCOUNT = "claimcount";
			public const string CLAIMPAIDAMOUNT = "claimpaidamount";
		}

		/// <summary>
		/// Numeric fields start at zero. A zero _splitfileinnum is the state SetMaxnumKey treats as
		/// having no key yet.
		/// </summary>
		private long _splitfileinnum;
		private long _rcmsplitnum;
		private long _batchnum;
		private long _claimcount;
		private decimal _claimpaidamount;
		/// <summary>
		/// Null until TableName is first read, then holds the cached class name.
		/// </summary>
		private static string _tableName;

		/// <inheritdoc cref="DataObject.GetTableDefinition" />
		protected internal override TableDefinition GetTableDefinition()
		{ 
			// Returns the single static definition shared by every instance instead of building a
			// new one per object.
			return _tableDef;
		}

		public long splitfileinnum { 
			get 
			{
				return _splitfileinnum;
			} 
			set
			{
				// Every setter routes through setFieldIfDifferent with the lowercase column name,
				// the same text that ColumnNames holds.
				setFieldIfDifferent(ref _splitfileinnum, value, "splitfileinnum");
			} 
		}

		public long rcmsplitnum { 
			get 
			{
				return _rcmsplitnum;
			} 
			set
			{
				setFieldIfDifferent(ref _rcmsplitnum, value, "rcmsplitnum");
			} 
		}

		public long batchnum { 
			get 
			{
				return _batchnum;
			} 
			set
			{
				setFieldIfDifferent(ref _batchnum, value, "batchnum");
			} 
		}
		/// <summary>
		/// Text and date fields start from the shared values in FenteLor.Common.Default rather than
		/// from null or DateTime.MinValue.
		/// </summary>
		private string _inputfile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string inputfile
		{ 
			get 
			{
				return _inputfile;
			} 
			set
			{
				setFieldIfDifferent(ref _inputfile, value, "inputfile");
			} 
		}
		private DateTime _processdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime processdate
		{ 
			get 
			{
				return _processdate;
			} 
			set
			{
				setFieldIfDifferent(ref _processdate, value, "processdate");
			} 
		}
		private DateTime _interchangedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime interchangedate
		{ 
			get 
			{
				return _interchangedate;
			} 
			set
			{
				setFieldIfDifferent(ref _interchangedate, value, "interchangedate");
			} 
		}

		public long claimcount { 
			get 
			{
				return _claimcount;
			} 
			set
			{
				setFieldIfDifferent(ref _claimcount, value, "claimcount");
			} 
		}

		public decimal claimpaidamount { 
			get 
			{
				return _claimpaidamount;
			} 
			set
			{
				setFieldIfDifferent(ref _claimpaidamount, value, "claimpaidamount");
			} 
		}
		/// <summary>
		/// typeof(rcmsplitfilein).Name yields "rcmsplitfilein", the same text initTableDef passes
		/// as the table name.
		/// </summary>
		public static string TableName 
		{ 
			get 
			{
				if (_tableName == null) 
				{ 
					_tableName = typeof(rcmsplitfilein).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Deserializes the DataObject.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds each private field by reference to its Columns handle. Mapped
			// values therefore move to and from the backing fields directly, without passing
			// through the property setters.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _splitfileinnum, Columns.SPLITFILEINNUM);
				objectMapper.MapColumn(ref _rcmsplitnum, Columns.RCMSPLITNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _inputfile, Columns.INPUTFILE);
				objectMapper.MapColumn(ref _processdate, Columns.PROCESSDATE);
				objectMapper.MapColumn(ref _interchangedate, Columns.INTERCHANGEDATE);
				objectMapper.MapColumn(ref _claimcount, Columns.CLAIMCOUNT);
				objectMapper.MapColumn(ref _claimpaidamount, Columns.CLAIMPAIDAMOUNT);
			});
		}

		/// <summary>
		/// Called by Save to popuplate the max num generated key before saving to the database.
		/// </summary>
		/// <param name="dataSourceName">Data source name if the object is configured to use non-standard key generation using the DataOn SEQUENCE_TABLE.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. A new object with splitfileinnum 0 gets a generated
			// key, while one already holding 42 keeps 42. A second call therefore finds a nonzero
			// key and does not request another. The assignment goes through the property, so the
			// setter runs.
			if (splitfileinnum == 0)
			{
				this.splitfileinnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationSplitFileInNum);
			}
		}

		/// <summary>
		/// Gets a value indicating whether or not to use non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Fixed at false for every instance of this type.
				return false;
			}
		}

		/// <summary>
		/// Use reflections to setup column to property mapping
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Later code refers to these slots by position (cols[0], cols[1], cols[2]), so
			// reordering them changes which columns the indexes cover.
			ColumnDefinition[] cols = new ColumnDefinition[8];
			// Property holds the private field's name, not the public property's. Only this key
			// column is marked IsPrimary and carries a nonzero MaxNumKey.
			cols[0] = new ColumnDefinition("splitfileinnum", DataType.Int) { Property = "_splitfileinnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1201};
			cols[1] = new ColumnDefinition("rcmsplitnum", DataType.Int) { Property = "_rcmsplitnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[2] = new ColumnDefinition("batchnum", DataType.Int) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// inputfile is the only text column, declared with a width of 255.
			cols[3] = new ColumnDefinition("inputfile", DataType.Char, 255) { Property = "_inputfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[4] = new ColumnDefinition("processdate", DataType.DateTime) { Property = "_processdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[5] = new ColumnDefinition("interchangedate", DataType.DateTime) { Property = "_interchangedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[6] = new ColumnDefinition("claimcount", DataType.Int) { Property = "_claimcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[7] = new ColumnDefinition("claimpaidamount", DataType.Currency) { Property = "_claimpaidamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};

			// rcmsplitfilein1 is unique on the key; rcmsplitfilein2 and rcmsplitfilein3 are
			// non-unique lookups on rcmsplitnum and batchnum.
			IndexDefinition[] indexes = new IndexDefinition[3];
			indexes[0] = new IndexDefinition("rcmsplitfilein1", new ColumnDefinition[] { cols[0] }, DbSpace.Primary) { IsUnique = true };
			indexes[1] = new IndexDefinition("rcmsplitfilein2", new ColumnDefinition[] { cols[1] }, DbSpace.Primary);
			indexes[2] = new IndexDefinition("rcmsplitfilein3", new ColumnDefinition[] { cols[2] }, DbSpace.Primary);

			return new TableDefinition("rcmsplitfilein", cols, indexes, DbSpace.Primary, typeof(rcmsplitfilein), "dranerel"
);
		}
		/// <summary>
		/// Assigned once by initTableDef when the type initializes, and shared by
		/// GetTableDefinition and every Columns handle.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Field initializers supply the starting state: zeros for the numbers and the
		/// Common.Default values for text and dates.
		/// </summary>
		public rcmsplitfilein() : base()
		{ 
		}
	}
}
