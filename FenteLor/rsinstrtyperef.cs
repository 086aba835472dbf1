/*
 * Maps one row of rsinstrtyperef onto a serializable data object, keyed by instrumenttypenum, with
 * two short codes, a name, a flags value and a price model number. Unlike the other two tables, it
 * has a primary key column with a nonzero MaxNumKey and a unique index on that key. SetMaxnumKey
 * fills the key from a legacy counter when it is still zero. The static definition built by
 * initTableDef is shared through GetTableDefinition and the nested Columns fields, and
 * InitializeColumns binds the six fields in definition order.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class rsinstrtyperef : Meldanix.Data.DataObject
	{
		private long	_instrumenttypenum;
		/// <summary>
		/// All three string fields take their starting value from ONBASE_DEFAULT_STRING, so every
		/// new object begins with the same shared value in each of them.
		/// </summary>
		private string	_instrtypecode1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string	_instrtypecode2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string	_instrtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_instrtypeflags;
		private long	_pricemodeltypenum;

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long instrumenttypenum
		{
			get { return _instrumenttypenum; }
			// A nonzero key set here before saving is kept by SetMaxnumKey, which treats only zero
			// as unassigned.
			set { setFieldIfDifferent(ref _instrumenttypenum, value, ColumnNames.INSTRUMENTTYPENUM); }
		}

		public string instrtypecode1
		{
			get { return _instrtypecode1; }
			set { setFieldIfDifferent(ref _instrtypecode1, value, ColumnNames.INSTRTYPECODE1); }
		}

		public string instrtypecode2
		{
			get { return _instrtypecode2; }
			set { setFieldIfDifferent(ref _instrtypecode2, value, ColumnNames.INSTRTYPECODE2); }
		}

		public string instrtypename
		{
			get { return _instrtypename; }
			set { setFieldIfDifferent(ref _instrtypename, value, ColumnNames.INSTRTYPENAME); }
		}

		public long instrtypeflags
		{
			get { return _instrtypeflags; }
			set { setFieldIfDifferent(ref _instrtypeflags, value, ColumnNames.INSTRTYPEFLAGS); }
		}

		public long pricemodeltypenum
		{
			get { return _pricemodeltypenum; }
			set { setFieldIfDifferent(ref _pricemodeltypenum, value, ColumnNames.PRICEMODELTYPENUM); }
		}

		private static string _tableName;
		public static string TableName
		{
			get { return _tableName = _tableName ?? nameof(rsinstrtyperef); }
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _instrumenttypenum, Columns.INSTRUMENTTYPENUM);
				objectMapper.MapColumn(ref _instrtypecode1, Columns.INSTRTYPECODE1);
				objectMapper.MapColumn(ref _instrtypecode2, Columns.INSTRTYPECODE2);
				objectMapper.MapColumn(ref _instrtypename, Columns.INSTRTYPENAME);
				objectMapper.MapColumn(ref _instrtypeflags, Columns.INSTRTYPEFLAGS);
				objectMapper.MapColumn(ref _pricemodeltypenum, Columns.PRICEMODELTYPENUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
        {
			// For example, a new object with instrumenttypenum 0 receives the next counter value,
			// while one whose key was set to 57 keeps 57. A second call on the same object finds
			// the key nonzero and draws nothing.
			if(instrumenttypenum == 0)
            {
                // Draws the next value of the InstrumentTypeNum legacy counter for the given data
                // source; each call may consume a number even if the insert later fails.
                // Assigning through the property marks the key column as changed, so the new
                // number is written with the row.
                instrumenttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.InstrumentTypeNum);
            }
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Initialized along with the class's other statics. Columns depends on this field, so
		/// initTableDef must not read Columns.
		/// </summary>
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] tabCols = new Meldanix.Data.ColumnDefinition[6];
			tabCols[0] = new Meldanix.Data.ColumnDefinition(ColumnNames.INSTRUMENTTYPENUM, Meldanix.Data.DataType.INTEGER);
			tabCols[0].Property = "_instrumenttypenum";
			// This is the only column marked primary in the three definitions, and its MaxNumKey
			// is nonzero while every other column in them has 0.
			tabCols[0].IsPrimary = true;
			tabCols[0].IsIdentity = false;
			tabCols[0].MaxNumKey = 433;
			
			// CHARACTER columns take a length as the third argument: 10 for each type code and 100
			// for the name. The matching entries in Columns use CharColumn.
			tabCols[1] = new Meldanix.Data.ColumnDefinition(ColumnNames.INSTRTYPECODE1, Meldanix.Data.DataType.CHARACTER, 10);
			tabCols[1].Property = "_instrtypecode1";
			tabCols[1].IsPrimary = false;
			tabCols[1].IsIdentity = false;
			tabCols[1].MaxNumKey = 0;
			
			tabCols[2] = new Meldanix.Data.ColumnDefinition(ColumnNames.INSTRTYPECODE2, Meldanix.Data.DataType.CHARACTER, 10);
			tabCols[2].Property = "_instrtypecode2";
			tabCols[2].IsPrimary = false;
			tabCols[2].IsIdentity = false;
			tabCols[2].MaxNumKey = 0;
			
			tabCols[3] = new Meldanix.Data.ColumnDefinition(ColumnNames.INSTRTYPENAME, Meldanix.Data.DataType.CHARACTER, 100);
			tabCols[3].Property = "_instrtypename";
			tabCols[3].IsPrimary = false;
			tabCols[3].IsIdentity = false;
			tabCols[3].MaxNumKey = 0;
			
			tabCols[4] = new Meldanix.Data.ColumnDefinition(ColumnNames.INSTRTYPEFLAGS, Meldanix.Data.DataType.INTEGER);
			tabCols[4].Property = "_instrtypeflags";
			tabCols[4].IsPrimary = false;
			tabCols[4].IsIdentity = false;
			tabCols[4].MaxNumKey = 0;
			
			tabCols[5] = new Meldanix.Data.ColumnDefinition(ColumnNames.PRICEMODELTYPENUM, Meldanix.Data.DataType.INTEGER);
			tabCols[5].Property = "_pricemodeltypenum";
			tabCols[5].IsPrimary = false;
			tabCols[5].IsIdentity = false;
			tabCols[5].MaxNumKey = 0;
			

			Meldanix.Data.IndexDefinition[] tabIndexes = new Meldanix.Data.IndexDefinition[1];
			// The unique index covers the key alone, so a second row with the same
			// instrumenttypenum is refused at the index, including when a caller sets the key by
			// hand.
			tabIndexes[0] = new Meldanix.Data.IndexDefinition("rsinstrtyperef1", new [] { tabCols[0] }, Meldanix.Data.DbSpace.DRANEREL) { IsUnique = true };
			
			return new Meldanix.Data.TableDefinition(nameof(rsinstrtyperef), tabCols, tabIndexes, Meldanix.Data.DbSpace.DRANEREL, typeof(rsinstrtyperef), "dranerel");
		}

		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn INSTRUMENTTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.INSTRUMENTTYPENUM, _tableDef);
			public static readonly Meldanix.Data.CharColumn INSTRTYPECODE1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.INSTRTYPECODE1, _tableDef);
			public static readonly Meldanix.Data.CharColumn INSTRTYPECODE2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.INSTRTYPECODE2, _tableDef);
			public static readonly Meldanix.Data.CharColumn INSTRTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.INSTRTYPENAME, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn INSTRTYPEFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.INSTRTYPEFLAGS, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PRICEMODELTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PRICEMODELTYPENUM, _tableDef);
			/// <summary>
			/// All lists the key first and then the remaining five columns, matching the order of
			/// tabCols and the MapColumn calls.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
				INSTRUMENTTYPENUM,
				INSTRTYPECODE1,
				INSTRTYPECODE2,
				INSTRTYPENAME,
				INSTRTYPEFLAGS,
				PRICEMODELTYPENUM});
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These are the literal column names used by initTableDef, Columns and the property
			/// setters, so a change here changes the name in all of them.
			/// </summary>
			public const string INSTRUMENTTYPENUM = "instrumenttypenum";
			public const string INSTRTYPECODE1 = "instrtypecode1";
			public const string INSTRTYPECODE2 = "instrtypecode2";
			public const string INSTRTYPENAME = "instrtypename";
			public const string INSTRTYPEFLAGS = "instrtypeflags";
			public const string PRICEMODELTYPENUM = "pricemodeltypenum";
		}
	}
}
