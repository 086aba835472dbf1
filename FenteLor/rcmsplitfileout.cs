/*
 * Maps one row of the rcmsplitfileout table onto a DataObject with seven columns: its own key, a
 * splitfileinnum value, two batch numbers, a count, a paid amount and an output file name.
 * initTableDef builds the schema and indexes once into the static _tableDef. The Columns handles,
 * GetTableDefinition and the InitializeColumns map action all share that definition. Setters pass
 * through setFieldIfDifferent. SetMaxnumKey assigns a generated splitfileoutnum only when the key
 * is still zero.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class rcmsplitfileout : DataObject
	{
		/// <summary>
		/// Each handle is built from _tableDef. Touching this nested class first triggers the outer
		/// type's initializer, so the definition already exists.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SPLITFILEOUTNUM = DatabaseColumn.Create<IntegerColumn>("splitfileoutnum", _tableDef);
			public static readonly IntegerColumn SPLITFILEINNUM = DatabaseColumn.Create<IntegerColumn>("splitfileinnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn CLAIMCOUNT = DatabaseColumn.Create<IntegerColumn>("claimcount", _tableDef);
			public static readonly CurrencyColumn CLAIMPAIDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("claimpaidamount", _tableDef);
			public static readonly CharColumn OUTPUTFILE = DatabaseColumn.Create<CharColumn>("outputfile", _tableDef);
			public static readonly IntegerColumn RCMBATCHNUM = DatabaseColumn.Create<IntegerColumn>("rcmbatchnum", _tableDef);

			/// <summary>
			/// The order here matches the cols array: keys first, outputfile sixth and rcmbatchnum
			/// last.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				SPLITFILEOUTNUM,
				SPLITFILEINNUM,
				BATCHNUM,
				CLAIMCOUNT,
				CLAIMPAIDAMOUNT,
				OUTPUTFILE,
				RCMBATCHNUM
				});
		}

		/// <summary>
		/// Constant copies of the column names. A rename has to be repeated here, in Columns, in
		/// the setters and in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string SPLITFILEOUTNUM = "splitfileoutnum";
			public const string SPLITFILEINNUM = "splitfileinnum";
			public const string BATCHNUM = "batchnum";
			public const string CLAIMCOUNT = "claimcount";
			public const string CLAIMPAIDAMOUNT = "claimpaidamount";
			public const string OUTPUTFILE = "outputfile";
			public const string RCMBATCHNUM = "rcmbatchnum";
		}

		/// <summary>
		/// Zero means no key has been assigned yet; SetMaxnumKey checks for exactly that value.
		/// </summary>
		private long _splitfileoutnum;
		/// <summary>
		/// Has the same column name as the primary key of rcmsplitfilein and is indexed by
		/// rcmsplitfileout2.
		/// </summary>
		private long _splitfileinnum;
		private long _batchnum;
		private long _claimcount;
		private decimal _claimpaidamount;
		/// <summary>
		/// rcmbatchnum sits beside batchnum as a separate column, with its own index
		/// rcmsplitfileout4.
		/// </summary>
		private long _rcmbatchnum;
		private static string _tableName;

		/// <inheritdoc cref="DataObject.GetTableDefinition" />
		protected internal override TableDefinition GetTableDefinition()
		{ 
			// Every instance returns the same static definition built by initTableDef.
			return _tableDef;
		}

		public long splitfileoutnum { 
			get 
			{
				return _splitfileoutnum;
			} 
			set
			{
				setFieldIfDifferent(ref _splitfileoutnum, value, "splitfileoutnum");
			} 
		}

		public long splitfileinnum { 
			get 
			{
				return _splitfileinnum;
			} 
			set
			{
				setFieldIfDifferent(ref _splitfileinnum, value, "splitfileinnum");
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
		/// outputfile is the only field here with a non-zero starting value, taken from
		/// Common.Default. Every other field starts at zero.
		/// </summary>
		private string _outputfile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string outputfile
		{ 
			get 
			{
				return _outputfile;
			} 
			set
			{
				setFieldIfDifferent(ref _outputfile, value, "outputfile");
			} 
		}

		public long rcmbatchnum { 
			get 
			{
				return _rcmbatchnum;
			} 
			set
			{
				setFieldIfDifferent(ref _rcmbatchnum, value, "rcmbatchnum");
			} 
		}
		/// <summary>
		/// Lazily caches typeof(rcmsplitfileout).Name, giving "rcmsplitfileout", the table name
		/// initTableDef uses.
		/// </summary>
		public static string TableName 
		{ 
			get 
			{
				if (_tableName == null) 
				{ 
					_tableName = typeof(rcmsplitfileout).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Deserializes the DataObject.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is passed by reference with its typed handle. The mapper fills the
			// backing fields directly rather than calling the setters.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _splitfileoutnum, Columns.SPLITFILEOUTNUM);
				objectMapper.MapColumn(ref _splitfileinnum, Columns.SPLITFILEINNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _claimcount, Columns.CLAIMCOUNT);
				objectMapper.MapColumn(ref _claimpaidamount, Columns.CLAIMPAIDAMOUNT);
				objectMapper.MapColumn(ref _outputfile, Columns.OUTPUTFILE);
				objectMapper.MapColumn(ref _rcmbatchnum, Columns.RCMBATCHNUM);
			});
		}

		/// <summary>
		/// Called by Save to popuplate the max num generated key before saving to the database.
		/// </summary>
		/// <param name="dataSourceName">Data source name if the object is configured to use non-standard key generation using the DataOn SEQUENCE_TABLE.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A new record with splitfileoutnum 0 receives a generated key. A record already
			// holding a value, say 7, keeps 7, and repeated calls never request a second key.
			if (splitfileoutnum == 0)
			{
				this.splitfileoutnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationSplitFileOutNum);
			}
		}

		/// <summary>
		/// Gets a value indicating whether or not to use non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Constant false, so this type reports standard key generation.
				return false;
			}
		}

		/// <summary>
		/// Use reflections to setup column to property mapping
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The slot numbers matter: rcmsplitfileout4 below indexes cols[6], so moving
			// rcmbatchnum would retarget that index.
			ColumnDefinition[] cols = new ColumnDefinition[7];
			// Only this column is primary and carries a nonzero MaxNumKey; the Property string
			// names the backing field.
			cols[0] = new ColumnDefinition("splitfileoutnum", DataType.Int) { Property = "_splitfileoutnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1202};
			cols[1] = new ColumnDefinition("splitfileinnum", DataType.Int) { Property = "_splitfileinnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[2] = new ColumnDefinition("batchnum", DataType.Int) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[3] = new ColumnDefinition("claimcount", DataType.Int) { Property = "_claimcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[4] = new ColumnDefinition("claimpaidamount", DataType.Currency) { Property = "_claimpaidamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// outputfile is declared as Char with a width of 255.
			cols[5] = new ColumnDefinition("outputfile", DataType.Char, 255) { Property = "_outputfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[6] = new ColumnDefinition("rcmbatchnum", DataType.Int) { Property = "_rcmbatchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};

			// rcmsplitfileout1 is unique on the key. Indexes 2 to 4 are non-unique, on
			// splitfileinnum, batchnum and rcmbatchnum. claimcount, claimpaidamount and outputfile
			// have no index.
			IndexDefinition[] indexes = new IndexDefinition[4];
			indexes[0] = new IndexDefinition("rcmsplitfileout1", new ColumnDefinition[] { cols[0] }, DbSpace.Primary) { IsUnique = true };
			indexes[1] = new IndexDefinition("rcmsplitfileout2", new ColumnDefinition[] { cols[1] }, DbSpace.Primary);
			indexes[2] = new IndexDefinition("rcmsplitfileout3", new ColumnDefinition[] { cols[2] }, DbSpace.Primary);
			indexes[3] = new IndexDefinition("rcmsplitfileout4", new ColumnDefinition[] { cols[6] }, DbSpace.Primary);

			return new TableDefinition("rcmsplitfileout", cols, indexes, DbSpace.Primary, typeof(rcmsplitfileout), "dranerel"
);
		}
		/// <summary>
		/// Built once during type initialization and read by GetTableDefinition and every Columns
		/// handle.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Starting state comes entirely from the field initializers.
		/// </summary>
		public rcmsplitfileout() : base()
		{ 
		}
	}
}
