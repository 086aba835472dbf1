/*
 * Maps one row of the rsinstrnumref table onto a serializable data object; the table holds three
 * integer counters and has no primary key and no index. The static table definition built by
 * initTableDef is shared by every instance and returned from GetTableDefinition, and the nested
 * Columns fields bind each column name to that same definition. InitializeColumns ties each
 * backing field to its column for the mapper, and property setters route changes through
 * setFieldIfDifferent with the matching ColumnNames constant.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class rsinstrnumref : Meldanix.Data.DataObject
	{
		private long	_curinstnumui;
		private long	_currecptnumui;
		private long	_curpostinstrnumui;

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long curinstnumui
		{
			get { return _curinstnumui; }
			set { setFieldIfDifferent(ref _curinstnumui, value, ColumnNames.CURINSTNUMUI); }
		}

		public long currecptnumui
		{
			get { return _currecptnumui; }
			set { setFieldIfDifferent(ref _currecptnumui, value, ColumnNames.CURRECPTNUMUI); }
		}

		public long curpostinstrnumui
		{
			get { return _curpostinstrnumui; }
			set { setFieldIfDifferent(ref _curpostinstrnumui, value, ColumnNames.CURPOSTINSTRNUMUI); }
		}

		private static string _tableName;
		public static string TableName
		{
			// The ?? assignment caches the class name on first read. That string is also the one
			// passed as the table name to TableDefinition in initTableDef.
			get { return _tableName = _tableName ?? nameof(rsinstrnumref); }
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _curinstnumui, Columns.CURINSTNUMUI);
				objectMapper.MapColumn(ref _currecptnumui, Columns.CURRECPTNUMUI);
				objectMapper.MapColumn(ref _curpostinstrnumui, Columns.CURPOSTINSTRNUMUI);
			});
		}

		/// <summary>
		/// No key number is drawn before insert, because no column here is marked primary or has a
		/// nonzero MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Static initializers run in textual order, and initTableDef reads only ColumnNames
		/// constants. If it touched Columns, the Columns initializers would run while _tableDef is
		/// still null.
		/// </summary>
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] tabCols = new Meldanix.Data.ColumnDefinition[3];
			tabCols[0] = new Meldanix.Data.ColumnDefinition(ColumnNames.CURINSTNUMUI, Meldanix.Data.DataType.INTEGER);
			// The compiler does not check this string, so when a backing field is renamed it must
			// be updated by hand to match.
			tabCols[0].Property = "_curinstnumui";
			tabCols[0].IsPrimary = false;
			tabCols[0].IsIdentity = false;
			tabCols[0].MaxNumKey = 0;
			
			tabCols[1] = new Meldanix.Data.ColumnDefinition(ColumnNames.CURRECPTNUMUI, Meldanix.Data.DataType.INTEGER);
			tabCols[1].Property = "_currecptnumui";
			tabCols[1].IsPrimary = false;
			tabCols[1].IsIdentity = false;
			tabCols[1].MaxNumKey = 0;
			
			tabCols[2] = new Meldanix.Data.ColumnDefinition(ColumnNames.CURPOSTINSTRNUMUI, Meldanix.Data.DataType.INTEGER);
			tabCols[2].Property = "_curpostinstrnumui";
			tabCols[2].IsPrimary = false;
			tabCols[2].IsIdentity = false;
			tabCols[2].MaxNumKey = 0;
			
			Meldanix.Data.IndexDefinition[] tabIndexes = new Meldanix.Data.IndexDefinition[0];
			
			// Stored in the DRANEREL space with no index, so lookups on any counter column scan the
			// table.
			return new Meldanix.Data.TableDefinition(nameof(rsinstrnumref), tabCols, tabIndexes, Meldanix.Data.DbSpace.DRANEREL, typeof(rsinstrnumref), "dranerel");
		}

		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn CURINSTNUMUI = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CURINSTNUMUI, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CURRECPTNUMUI = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CURRECPTNUMUI, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CURPOSTINSTRNUMUI = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CURPOSTINSTRNUMUI, _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
				CURINSTNUMUI,
				CURRECPTNUMUI,
				CURPOSTINSTRNUMUI});
		}

		public static class ColumnNames
		{
			public const string CURINSTNUMUI = "curinstnumui";
			public const string CURRECPTNUMUI = "currecptnumui";
			public const string CURPOSTINSTRNUMUI = "curpostinstrnumui";
		}
	}
}
