/*
 * Maps one row of the rcmsplitplb table onto a DataObject with nine columns. It holds its own key,
 * splitcheckoutnum, splitcheckinnum, a batch number, a reference identifier, a date, a reason, a
 * comment and an amount. initTableDef builds the column and index schema once into the static
 * _tableDef. The Columns handles, GetTableDefinition and the InitializeColumns map action all
 * reuse that definition. Setters route through setFieldIfDifferent. SetMaxnumKey fills splitplbnum
 * from KeyGenerator only while it is zero.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class rcmsplitplb : DataObject
	{
		/// <summary>
		/// Typed handles created against _tableDef. First use of this nested class runs the outer
		/// type's static initializers before Create is called, so the definition is never missing
		/// here.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SPLITPLBNUM = DatabaseColumn.Create<IntegerColumn>("splitplbnum", _tableDef);
			public static readonly IntegerColumn SPLITCHECKOUTNUM = DatabaseColumn.Create<IntegerColumn>("splitcheckoutnum", _tableDef);
			public static readonly IntegerColumn SPLITCHECKINNUM = DatabaseColumn.Create<IntegerColumn>("splitcheckinnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly CharColumn PLBREFIDENT = DatabaseColumn.Create<CharColumn>("plbrefident", _tableDef);
			public static readonly DateTimeColumn PLBDATE = DatabaseColumn.Create<DateTimeColumn>("plbdate", _tableDef);
			public static readonly CharColumn PLBREASON = DatabaseColumn.Create<CharColumn>("plbreason", _tableDef);
			public static readonly CharColumn PLBCOMMENT = DatabaseColumn.Create<CharColumn>("plbcomment", _tableDef);
			public static readonly CurrencyColumn PLBAMOUNT = DatabaseColumn.Create<CurrencyColumn>("plbamount", _tableDef);

			/// <summary>
			/// Nine handles, ordered exactly like the cols array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				SPLITPLBNUM,
				SPLITCHECKOUTNUM,
				SPLITCHECKINNUM,
				BATCHNUM,
				PLBREFIDENT,
				PLBDATE,
				PLBREASON,
				PLBCOMMENT,
				PLBAMOUNT
				});
		}

		/// <summary>
		/// Constant versions of the names, for places that need a compile-time string. A rename
		/// must also be made in Columns, the setters and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string SPLITPLBNUM = "splitplbnum";
			public const string SPLITCHECKOUTNUM = "splitcheckoutnum";
			public const string SPLITCHECKINNUM = "splitcheckinnum";
			public const string BATCHNUM = "batchnum";
			public const string PLBREFIDENT = "plbrefident";
			public const string PLBDATE = "plbdate";
			public const string PLBREASON = "plbreason";
			public const string PLBCOMMENT = "plbcomment";
			public const string PLBAMOUNT = "plbamount";
		}

		/// <summary>
		/// Long and decimal fields start at zero. SetMaxnumKey reads a zero splitplbnum as
		/// unassigned.
		/// </summary>
		private long _splitplbnum;
		private long _splitcheckoutnum;
		private long _splitcheckinnum;
		private long _batchnum;
		/// <summary>
		/// plbamount is held as decimal and declared as a Currency column in initTableDef.
		/// </summary>
		private decimal _plbamount;
		private static string _tableName;

		/// <inheritdoc cref="DataObject.GetTableDefinition" />
		protected internal override TableDefinition GetTableDefinition()
		{ 
			// Returns the shared static definition; no instance builds its own.
			return _tableDef;
		}

		public long splitplbnum { 
			get 
			{
				return _splitplbnum;
			} 
			set
			{
				setFieldIfDifferent(ref _splitplbnum, value, "splitplbnum");
			} 
		}

		public long splitcheckoutnum { 
			get 
			{
				return _splitcheckoutnum;
			} 
			set
			{
				setFieldIfDifferent(ref _splitcheckoutnum, value, "splitcheckoutnum");
			} 
		}

		public long splitcheckinnum { 
			get 
			{
				return _splitcheckinnum;
			} 
			set
			{
				setFieldIfDifferent(ref _splitcheckinnum, value, "splitcheckinnum");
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
		/// Three text fields and the date start from Common.Default values instead of null or
		/// DateTime.MinValue: plbrefident, plbreason, plbcomment and plbdate.
		/// </summary>
		private string _plbrefident = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string plbrefident
		{ 
			get 
			{
				return _plbrefident;
			} 
			set
			{
				setFieldIfDifferent(ref _plbrefident, value, "plbrefident");
			} 
		}
		private DateTime _plbdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime plbdate
		{ 
			get 
			{
				return _plbdate;
			} 
			set
			{
				setFieldIfDifferent(ref _plbdate, value, "plbdate");
			} 
		}
		/// <summary>
		/// plbreason is declared with a width of only 2 in initTableDef, compared with 50 for
		/// plbrefident and plbcomment.
		/// </summary>
		private string _plbreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string plbreason
		{ 
			get 
			{
				return _plbreason;
			} 
			set
			{
				setFieldIfDifferent(ref _plbreason, value, "plbreason");
			} 
		}
		private string _plbcomment = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string plbcomment
		{ 
			get 
			{
				return _plbcomment;
			} 
			set
			{
				setFieldIfDifferent(ref _plbcomment, value, "plbcomment");
			} 
		}

		public decimal plbamount { 
			get 
			{
				return _plbamount;
			} 
			set
			{
				setFieldIfDifferent(ref _plbamount, value, "plbamount");
			} 
		}
		/// <summary>
		/// On first read, caches typeof(rcmsplitplb).Name, which equals the "rcmsplitplb" table
		/// name given to TableDefinition.
		/// </summary>
		public static string TableName 
		{ 
			get 
			{
				if (_tableName == null) 
				{ 
					_tableName = typeof(rcmsplitplb).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Deserializes the DataObject.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds all nine backing fields by reference to their Columns handles. Mapped values
			// land in the fields without passing through setFieldIfDifferent.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _splitplbnum, Columns.SPLITPLBNUM);
				objectMapper.MapColumn(ref _splitcheckoutnum, Columns.SPLITCHECKOUTNUM);
				objectMapper.MapColumn(ref _splitcheckinnum, Columns.SPLITCHECKINNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _plbrefident, Columns.PLBREFIDENT);
				objectMapper.MapColumn(ref _plbdate, Columns.PLBDATE);
				objectMapper.MapColumn(ref _plbreason, Columns.PLBREASON);
				objectMapper.MapColumn(ref _plbcomment, Columns.PLBCOMMENT);
				objectMapper.MapColumn(ref _plbamount, Columns.PLBAMOUNT);
			});
		}

		/// <summary>
		/// Called by Save to popuplate the max num generated key before saving to the database.
		/// </summary>
		/// <param name="dataSourceName">Data source name if the object is configured to use non-standard key generation using the DataOn SEQUENCE_TABLE.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Replaces only a zero key. A new object gets a generated splitplbnum, while one
			// already set to, for example, 15 keeps 15. Repeated calls do not draw another key.
			if (splitplbnum == 0)
			{
				this.splitplbnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationSplitPlbNum);
			}
		}

		/// <summary>
		/// Gets a value indicating whether or not to use non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false for this type, so it reports standard key generation.
				return false;
			}
		}

		/// <summary>
		/// Use reflections to setup column to property mapping
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Index definitions below refer to cols[0] through cols[3] by position. Inserting a
			// column before them would change what those indexes cover.
			ColumnDefinition[] cols = new ColumnDefinition[9];
			// The primary key is the only column flagged IsPrimary with a nonzero MaxNumKey;
			// Property names the private field.
			cols[0] = new ColumnDefinition("splitplbnum", DataType.Int) { Property = "_splitplbnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1205};
			cols[1] = new ColumnDefinition("splitcheckoutnum", DataType.Int) { Property = "_splitcheckoutnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[2] = new ColumnDefinition("splitcheckinnum", DataType.Int) { Property = "_splitcheckinnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[3] = new ColumnDefinition("batchnum", DataType.Int) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// Text widths differ by column: 50 for plbrefident and plbcomment, 2 for plbreason.
			cols[4] = new ColumnDefinition("plbrefident", DataType.Char, 50) { Property = "_plbrefident", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[5] = new ColumnDefinition("plbdate", DataType.DateTime) { Property = "_plbdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[6] = new ColumnDefinition("plbreason", DataType.Char, 2) { Property = "_plbreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[7] = new ColumnDefinition("plbcomment", DataType.Char, 50) { Property = "_plbcomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			cols[8] = new ColumnDefinition("plbamount", DataType.Currency) { Property = "_plbamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};

			// rcmsplitplb1 is unique on the key. rcmsplitplb2 to rcmsplitplb4 are non-unique, on
			// splitcheckoutnum, splitcheckinnum and batchnum. The reference, date, reason, comment
			// and amount have no index.
			IndexDefinition[] indexes = new IndexDefinition[4];
			indexes[0] = new IndexDefinition("rcmsplitplb1", new ColumnDefinition[] { cols[0] }, DbSpace.Primary) { IsUnique = true };
			indexes[1] = new IndexDefinition("rcmsplitplb2", new ColumnDefinition[] { cols[1] }, DbSpace.Primary);
			indexes[2] = new IndexDefinition("rcmsplitplb3", new ColumnDefinition[] { cols[2] }, DbSpace.Primary);
			indexes[3] = new IndexDefinition("rcmsplitplb4", new ColumnDefinition[] { cols[3] }, DbSpace.Primary);

			return new TableDefinition("rcmsplitplb", cols, indexes, DbSpace.Primary, typeof(rcmsplitplb), "dranerel"
);
		}
		/// <summary>
		/// Created once when the type initializes and shared by GetTableDefinition and the Columns
		/// handles.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Field initializers give zeros for the numbers and Common.Default values for the text and
		/// date fields.
		/// </summary>
		public rcmsplitplb() : base()
		{ 
		}
	}
}
