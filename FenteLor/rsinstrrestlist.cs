/*
 * Maps one row of rsinstrrestlist onto a serializable data object: an instrument number, an access
 * level, begin and end dates, a transaction date, an action code and a user number. No column is
 * marked primary and SetMaxnumKey does nothing, so callers must supply every value, including
 * instrumentnum, before a row is written. The shared static table definition is built once by
 * initTableDef, returned by GetTableDefinition and referenced by every field in Columns.
 * InitializeColumns binds each private field to its column in that same order.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class rsinstrrestlist : Meldanix.Data.DataObject
	{
		private long	_instrumentnum;
		private long	_restaccesslevel;
		/// <summary>
		/// The three DateTime fields start at ONBASE_DEFAULT_DATETIME rather than
		/// default(DateTime), so a row whose dates were never assigned carries that shared value.
		/// </summary>
		private System.DateTime	_restaccessbeg = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime	_restaccessend = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime	_transactiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long	_restlistaction;
		private long	_usernum;

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long instrumentnum
		{
			get { return _instrumentnum; }
			set { setFieldIfDifferent(ref _instrumentnum, value, ColumnNames.INSTRUMENTNUM); }
		}

		public long restaccesslevel
		{
			get { return _restaccesslevel; }
			set { setFieldIfDifferent(ref _restaccesslevel, value, ColumnNames.RESTACCESSLEVEL); }
		}

		public System.DateTime restaccessbeg
		{
			get { return _restaccessbeg; }
			set { setFieldIfDifferent(ref _restaccessbeg, value, ColumnNames.RESTACCESSBEG); }
		}

		public System.DateTime restaccessend
		{
			get { return _restaccessend; }
			set { setFieldIfDifferent(ref _restaccessend, value, ColumnNames.RESTACCESSEND); }
		}

		public System.DateTime transactiondate
		{
			get { return _transactiondate; }
			set { setFieldIfDifferent(ref _transactiondate, value, ColumnNames.TRANSACTIONDATE); }
		}

		public long restlistaction
		{
			get { return _restlistaction; }
			set { setFieldIfDifferent(ref _restlistaction, value, ColumnNames.RESTLISTACTION); }
		}

		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
		}

		private static string _tableName;
		public static string TableName
		{
			// The ?? assignment stores nameof(rsinstrrestlist) on first read, and later reads
			// return the cached string.
			get { return _tableName = _tableName ?? nameof(rsinstrrestlist); }
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The seven MapColumn calls follow the tabCols order in initTableDef. Each passes its
			// field by ref so the mapper reads and writes the field itself rather than a copy.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _instrumentnum, Columns.INSTRUMENTNUM);
				objectMapper.MapColumn(ref _restaccesslevel, Columns.RESTACCESSLEVEL);
				objectMapper.MapColumn(ref _restaccessbeg, Columns.RESTACCESSBEG);
				objectMapper.MapColumn(ref _restaccessend, Columns.RESTACCESSEND);
				objectMapper.MapColumn(ref _transactiondate, Columns.TRANSACTIONDATE);
				objectMapper.MapColumn(ref _restlistaction, Columns.RESTLISTACTION);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			});
		}

		/// <summary>
		/// No key is generated here: every column has MaxNumKey 0 and IsPrimary false, so whatever
		/// instrumentnum a caller sets is stored as given.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Built during static initialization. initTableDef uses only ColumnNames constants,
		/// because reading Columns there would create its column objects against a _tableDef that
		/// is still null.
		/// </summary>
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// The array has seven slots, filled in the same order as the fields. An assignment
			// past tabCols[6] would throw IndexOutOfRangeException, so this size must change with
			// any added column.
			Meldanix.Data.ColumnDefinition[] tabCols = new Meldanix.Data.ColumnDefinition[7];
			tabCols[0] = new Meldanix.Data.ColumnDefinition(ColumnNames.INSTRUMENTNUM, Meldanix.Data.DataType.INTEGER);
			tabCols[0].Property = "_instrumentnum";
			tabCols[0].IsPrimary = false;
			tabCols[0].IsIdentity = false;
			tabCols[0].MaxNumKey = 0;
			
			tabCols[1] = new Meldanix.Data.ColumnDefinition(ColumnNames.RESTACCESSLEVEL, Meldanix.Data.DataType.INTEGER);
			tabCols[1].Property = "_restaccesslevel";
			tabCols[1].IsPrimary = false;
			tabCols[1].IsIdentity = false;
			tabCols[1].MaxNumKey = 0;
			
			// The three date columns use DataType.DATETIME and appear as DateTimeColumn in
			// Columns. The other four use INTEGER and appear as IntegerColumn.
			tabCols[2] = new Meldanix.Data.ColumnDefinition(ColumnNames.RESTACCESSBEG, Meldanix.Data.DataType.DATETIME);
			tabCols[2].Property = "_restaccessbeg";
			tabCols[2].IsPrimary = false;
			tabCols[2].IsIdentity = false;
			tabCols[2].MaxNumKey = 0;
			
			tabCols[3] = new Meldanix.Data.ColumnDefinition(ColumnNames.RESTACCESSEND, Meldanix.Data.DataType.DATETIME);
			tabCols[3].Property = "_restaccessend";
			tabCols[3].IsPrimary = false;
			tabCols[3].IsIdentity = false;
			tabCols[3].MaxNumKey = 0;
			
			tabCols[4] = new Meldanix.Data.ColumnDefinition(ColumnNames.TRANSACTIONDATE, Meldanix.Data.DataType.DATETIME);
			tabCols[4].Property = "_transactiondate";
			tabCols[4].IsPrimary = false;
			tabCols[4].IsIdentity = false;
			tabCols[4].MaxNumKey = 0;
			
			tabCols[5] = new Meldanix.Data.ColumnDefinition(ColumnNames.RESTLISTACTION, Meldanix.Data.DataType.INTEGER);
			tabCols[5].Property = "_restlistaction";
			tabCols[5].IsPrimary = false;
			tabCols[5].IsIdentity = false;
			tabCols[5].MaxNumKey = 0;
			
			tabCols[6] = new Meldanix.Data.ColumnDefinition(ColumnNames.USERNUM, Meldanix.Data.DataType.INTEGER);
			tabCols[6].Property = "_usernum";
			tabCols[6].IsPrimary = false;
			tabCols[6].IsIdentity = false;
			tabCols[6].MaxNumKey = 0;
			

			// The only index covers instrumentnum alone and is not unique, which allows several
			// history rows per instrument; it sits in DRANEREL8, like the table.
			Meldanix.Data.IndexDefinition[] tabIndexes = new Meldanix.Data.IndexDefinition[1];
			tabIndexes[0] = new Meldanix.Data.IndexDefinition("rsinstrrestlist1", new [] { tabCols[0] }, Meldanix.Data.DbSpace.DRANEREL8);
			
			// Placed in the DRANEREL8 space, unlike the other two tables here, which use DRANEREL.
			return new Meldanix.Data.TableDefinition(nameof(rsinstrrestlist), tabCols, tabIndexes, Meldanix.Data.DbSpace.DRANEREL8, typeof(rsinstrrestlist), "dranerel");
		}

		public static class Columns
		{
			/// <summary>
			/// Each entry pairs a ColumnNames constant with the shared _tableDef. The typed column
			/// class follows the DataType given for that name in initTableDef; for example,
			/// RESTACCESSBEG is a DateTimeColumn.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn INSTRUMENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.INSTRUMENTNUM, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RESTACCESSLEVEL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.RESTACCESSLEVEL, _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn RESTACCESSBEG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.RESTACCESSBEG, _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn RESTACCESSEND = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.RESTACCESSEND, _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn TRANSACTIONDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.TRANSACTIONDATE, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RESTLISTACTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.RESTLISTACTION, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			/// <summary>
			/// All lists the seven columns in the same order as tabCols and the MapColumn calls, so
			/// an added column must go into all three in the same position.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
				INSTRUMENTNUM,
				RESTACCESSLEVEL,
				RESTACCESSBEG,
				RESTACCESSEND,
				TRANSACTIONDATE,
				RESTLISTACTION,
				USERNUM});
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These are the literal column names. initTableDef, Columns and the property setters
			/// all use them, so changing a value here changes the name in every one of those
			/// places.
			/// </summary>
			public const string INSTRUMENTNUM = "instrumentnum";
			public const string RESTACCESSLEVEL = "restaccesslevel";
			public const string RESTACCESSBEG = "restaccessbeg";
			public const string RESTACCESSEND = "restaccessend";
			public const string TRANSACTIONDATE = "transactiondate";
			public const string RESTLISTACTION = "restlistaction";
			public const string USERNUM = "usernum";
		}
	}
}
