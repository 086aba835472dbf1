/*
 * Defines a record stored through the data layer with seventeen columns: longs, short strings, one
 * decimal amount and one date. The schema that describes it is built alongside. As in
 * check21config, initTableDef runs once during static initialization, and its result is shared by
 * GetTableDefinition and the nested Columns class. The public properties and the map action in
 * InitializeColumns both work on the same backing fields. Unlike the configuration table, this one
 * is placed in DbSpace.Data and defines two indexes, one on itemnum and one on batchnum with
 * pocketnum.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable()]
	public sealed class check21data: DataObject
	{

		#region Constructor & Initialization
		/// <summary>
		/// New instances start with the shared default string in each text field, the shared
		/// default date in imagecreatordate, and zero in the long and decimal fields.
		/// </summary>
		public check21data() : base()
		{
		}

		/// <summary>
		/// Shared by every instance and read by Columns. It is created before any Columns field,
		/// because reading it starts this class's static initialization.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		#endregion Constructor & Initialization
		#region Properties
		/// <summary>
		/// Returns the shared definition, so every instance describes the same table and indexes.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// itemnum is the only column in the first index, check21data1. It is not marked primary,
		/// like every other column here.
		/// </summary>
		private long _itemnum;
		public long itemnum {
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		private string _auxiliaryonus = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string auxiliaryonus {
			get { return _auxiliaryonus; }
			set { setFieldIfDifferent(ref _auxiliaryonus, value, "auxiliaryonus"); }
		}
		private string _onus = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string onus {
			get { return _onus; }
			set { setFieldIfDifferent(ref _onus, value, "onus"); }
		}
		private string _returnreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string returnreason {
			get { return _returnreason; }
			set { setFieldIfDifferent(ref _returnreason, value, "returnreason"); }
		}
		private string _imagecreatoraba = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string imagecreatoraba {
			get { return _imagecreatoraba; }
			set { setFieldIfDifferent(ref _imagecreatoraba, value, "imagecreatoraba"); }
		}
		/// <summary>
		/// Starts at the shared default date value. It is the only field in this class that is not
		/// a string, long or decimal.
		/// </summary>
		private DateTime _imagecreatordate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime imagecreatordate {
			get { return _imagecreatordate; }
			set { setFieldIfDifferent(ref _imagecreatordate, value, "imagecreatordate"); }
		}
		/// <summary>
		/// batchnum and pocketnum together form the second index, check21data2, in that column
		/// order.
		/// </summary>
		private long _batchnum;
		public long batchnum {
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}
		private string _checkaba = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string checkaba {
			get { return _checkaba; }
			set { setFieldIfDifferent(ref _checkaba, value, "checkaba"); }
		}
		private long _pocketnum;
		public long pocketnum {
			get { return _pocketnum; }
			set { setFieldIfDifferent(ref _pocketnum, value, "pocketnum"); }
		}
		/// <summary>
		/// decimal pairs with DataType.Currency and a CurrencyColumn, the only money column in
		/// either table. Being base-10, it stores amounts such as 12.34 without binary
		/// floating-point rounding.
		/// </summary>
		private decimal _checkamount;
		public decimal checkamount {
			get { return _checkamount; }
			set { setFieldIfDifferent(ref _checkamount, value, "checkamount"); }
		}
		private long _errorflag;
		public long errorflag {
			get { return _errorflag; }
			set { setFieldIfDifferent(ref _errorflag, value, "errorflag"); }
		}
		/// <summary>
		/// pos44 and every text column after it are declared with length 2 in initTableDef, as is
		/// returnreason.
		/// </summary>
		private string _pos44 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string pos44 {
			get { return _pos44; }
			set { setFieldIfDifferent(ref _pos44, value, "pos44"); }
		}
		private string _timesreturned = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string timesreturned {
			get { return _timesreturned; }
			set { setFieldIfDifferent(ref _timesreturned, value, "timesreturned"); }
		}
		private string _tiffvariance = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string tiffvariance {
			get { return _tiffvariance; }
			set { setFieldIfDifferent(ref _tiffvariance, value, "tiffvariance"); }
		}
		private string _overrideindicator = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string overrideindicator {
			get { return _overrideindicator; }
			set { setFieldIfDifferent(ref _overrideindicator, value, "overrideindicator"); }
		}
		private string _tiffvariancerear = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string tiffvariancerear {
			get { return _tiffvariancerear; }
			set { setFieldIfDifferent(ref _tiffvariancerear, value, "tiffvariancerear"); }
		}
		/// <summary>
		/// This spelling is used as it stands in the field, the property, Columns, ColumnNames and
		/// initTableDef.
		/// </summary>
		private string _overrideincatorrear = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string overrideincatorrear {
			get { return _overrideincatorrear; }
			set { setFieldIfDifferent(ref _overrideincatorrear, value, "overrideincatorrear"); }
		}
		/// <summary>
		/// Computed on first use from the type name, which gives "check21data", matching the name
		/// passed to TableDefinition in initTableDef.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get { 
				if (_tableName == null){
					_tableName = typeof(check21data).Name; 
				}
				return _tableName;
			}
		}

		#endregion Properties

		/// <summary>
		/// The delegate maps all seventeen backing fields by reference, in the same order as def[0]
		/// through def[16]. It runs when the mapper invokes it, not when InitializeColumns itself
		/// is called.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._auxiliaryonus, Columns.AUXILIARYONUS);
				objectMapper.MapColumn(ref this._onus, Columns.ONUS);
				objectMapper.MapColumn(ref this._returnreason, Columns.RETURNREASON);
				objectMapper.MapColumn(ref this._imagecreatoraba, Columns.IMAGECREATORABA);
				objectMapper.MapColumn(ref this._imagecreatordate, Columns.IMAGECREATORDATE);
				objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref this._checkaba, Columns.CHECKABA);
				objectMapper.MapColumn(ref this._pocketnum, Columns.POCKETNUM);
				objectMapper.MapColumn(ref this._checkamount, Columns.CHECKAMOUNT);
				objectMapper.MapColumn(ref this._errorflag, Columns.ERRORFLAG);
				objectMapper.MapColumn(ref this._pos44, Columns.POS44);
				objectMapper.MapColumn(ref this._timesreturned, Columns.TIMESRETURNED);
				objectMapper.MapColumn(ref this._tiffvariance, Columns.TIFFVARIANCE);
				objectMapper.MapColumn(ref this._overrideindicator, Columns.OVERRIDEINDICATOR);
				objectMapper.MapColumn(ref this._tiffvariancerear, Columns.TIFFVARIANCEREAR);
				objectMapper.MapColumn(ref this._overrideincatorrear, Columns.OVERRIDEINCATORREAR);
			});
		}


		/// <summary>
		/// Empty, matching initTableDef, where no column is primary or identity and every MaxNumKey
		/// is zero.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName)
		{
		}

		/// <summary>
		/// Returns false unconditionally, so the base class's standard key handling applies.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}	
		}

		#region  Columns / Indexes
		/// <summary>
		/// Column objects are typed to match each DataType: IntegerColumn for Integer, CharColumn
		/// for Char, DateTimeColumn for DateTime and CurrencyColumn for Currency.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly CharColumn AUXILIARYONUS = DatabaseColumn.Create<CharColumn>("auxiliaryonus", _tableDef);
			public static readonly CharColumn ONUS = DatabaseColumn.Create<CharColumn>("onus", _tableDef);
			public static readonly CharColumn RETURNREASON = DatabaseColumn.Create<CharColumn>("returnreason", _tableDef);
			public static readonly CharColumn IMAGECREATORABA = DatabaseColumn.Create<CharColumn>("imagecreatoraba", _tableDef);
			public static readonly DateTimeColumn IMAGECREATORDATE = DatabaseColumn.Create<DateTimeColumn>("imagecreatordate", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly CharColumn CHECKABA = DatabaseColumn.Create<CharColumn>("checkaba", _tableDef);
			public static readonly IntegerColumn POCKETNUM = DatabaseColumn.Create<IntegerColumn>("pocketnum", _tableDef);
			public static readonly CurrencyColumn CHECKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("checkamount", _tableDef);
			public static readonly IntegerColumn ERRORFLAG = DatabaseColumn.Create<IntegerColumn>("errorflag", _tableDef);
			public static readonly CharColumn POS44 = DatabaseColumn.Create<CharColumn>("pos44", _tableDef);
			public static readonly CharColumn TIMESRETURNED = DatabaseColumn.Create<CharColumn>("timesreturned", _tableDef);
			public static readonly CharColumn TIFFVARIANCE = DatabaseColumn.Create<CharColumn>("tiffvariance", _tableDef);
			public static readonly CharColumn OVERRIDEINDICATOR = DatabaseColumn.Create<CharColumn>("overrideindicator", _tableDef);
			public static readonly CharColumn TIFFVARIANCEREAR = DatabaseColumn.Create<CharColumn>("tiffvariancerear", _tableDef);
			public static readonly CharColumn OVERRIDEINCATORREAR = DatabaseColumn.Create<CharColumn>("overrideincatorrear", _tableDef);
			/// <summary>
			/// All lists the seventeen columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ITEMNUM, AUXILIARYONUS, ONUS, RETURNREASON, IMAGECREATORABA, IMAGECREATORDATE, BATCHNUM, CHECKABA, POCKETNUM, CHECKAMOUNT, ERRORFLAG, POS44, TIMESRETURNED, TIFFVARIANCE, OVERRIDEINDICATOR, TIFFVARIANCEREAR, OVERRIDEINCATORREAR});
		}
		/// <summary>
		/// Text constants that repeat the column names. Changing one without its counterparts in
		/// Columns and initTableDef leaves them naming different columns.
		/// </summary>
		public static class ColumnNames {
			public const string ITEMNUM = "itemnum";
			public const string AUXILIARYONUS = "auxiliaryonus";
			public const string ONUS = "onus";
			public const string RETURNREASON = "returnreason";
			public const string IMAGECREATORABA = "imagecreatoraba";
			public const string IMAGECREATORDATE = "imagecreatordate";
			public const string BATCHNUM = "batchnum";
			public const string CHECKABA = "checkaba";
			public const string POCKETNUM = "pocketnum";
			public const string CHECKAMOUNT = "checkamount";
			public const string ERRORFLAG = "errorflag";
			public const string POS44 = "pos44";
			public const string TIMESRETURNED = "timesreturned";
			public const string TIFFVARIANCE = "tiffvariance";
			public const string OVERRIDEINDICATOR = "overrideindicator";
			public const string TIFFVARIANCEREAR = "tiffvariancerear";
			public const string OVERRIDEINCATORREAR = "overrideincatorrear";
		}

		/// <summary>
		/// Builds seventeen column definitions, then two indexes that refer to entries of that
		/// array by position. Reordering def therefore changes which columns the indexes cover.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var def = new ColumnDefinition[17];
			{
				def[0] = new ColumnDefinition("itemnum",DataType.Integer, null);
				def[0].Property = "_itemnum";
				def[0].IsPrimary = false;
				def[0].IsIdentity = false;
				def[0].MaxNumKey = 0;
			}
			{
				// Text lengths range from 25 for onus and 20 here down to 10 for the two ABA
				// columns and 2 for the short code columns. Columns that are not text pass null.
				def[1] = new ColumnDefinition("auxiliaryonus",DataType.Char, new long?(20L));
				def[1].Property = "_auxiliaryonus";
				def[1].IsPrimary = false;
				def[1].IsIdentity = false;
				def[1].MaxNumKey = 0;
			}
			{
				def[2] = new ColumnDefinition("onus",DataType.Char, new long?(25L));
				def[2].Property = "_onus";
				def[2].IsPrimary = false;
				def[2].IsIdentity = false;
				def[2].MaxNumKey = 0;
			}
			{
				def[3] = new ColumnDefinition("returnreason",DataType.Char, new long?(2L));
				def[3].Property = "_returnreason";
				def[3].IsPrimary = false;
				def[3].IsIdentity = false;
				def[3].MaxNumKey = 0;
			}
			{
				def[4] = new ColumnDefinition("imagecreatoraba",DataType.Char, new long?(10L));
				def[4].Property = "_imagecreatoraba";
				def[4].IsPrimary = false;
				def[4].IsIdentity = false;
				def[4].MaxNumKey = 0;
			}
			{
				// The only DateTime column; like the integer and currency columns, it carries no
				// length.
				def[5] = new ColumnDefinition("imagecreatordate",DataType.DateTime, null);
				def[5].Property = "_imagecreatordate";
				def[5].IsPrimary = false;
				def[5].IsIdentity = false;
				def[5].MaxNumKey = 0;
			}
			{
				def[6] = new ColumnDefinition("batchnum",DataType.Integer, null);
				def[6].Property = "_batchnum";
				def[6].IsPrimary = false;
				def[6].IsIdentity = false;
				def[6].MaxNumKey = 0;
			}
			{
				def[7] = new ColumnDefinition("checkaba",DataType.Char, new long?(10L));
				def[7].Property = "_checkaba";
				def[7].IsPrimary = false;
				def[7].IsIdentity = false;
				def[7].MaxNumKey = 0;
			}
			{
				def[8] = new ColumnDefinition("pocketnum",DataType.Integer, null);
				def[8].Property = "_pocketnum";
				def[8].IsPrimary = false;
				def[8].IsIdentity = false;
				def[8].MaxNumKey = 0;
			}
			{
				def[9] = new ColumnDefinition("checkamount",DataType.Currency, null);
				def[9].Property = "_checkamount";
				def[9].IsPrimary = false;
				def[9].IsIdentity = false;
				def[9].MaxNumKey = 0;
			}
			{
				def[10] = new ColumnDefinition("errorflag",DataType.Integer, null);
				def[10].Property = "_errorflag";
				def[10].IsPrimary = false;
				def[10].IsIdentity = false;
				def[10].MaxNumKey = 0;
			}
			{
				def[11] = new ColumnDefinition("pos44",DataType.Char, new long?(2L));
				def[11].Property = "_pos44";
				def[11].IsPrimary = false;
				def[11].IsIdentity = false;
				def[11].MaxNumKey = 0;
			}
			{
				def[12] = new ColumnDefinition("timesreturned",DataType.Char, new long?(2L));
				def[12].Property = "_timesreturned";
				def[12].IsPrimary = false;
				def[12].IsIdentity = false;
				def[12].MaxNumKey = 0;
			}
			{
				def[13] = new ColumnDefinition("tiffvariance",DataType.Char, new long?(2L));
				def[13].Property = "_tiffvariance";
				def[13].IsPrimary = false;
				def[13].IsIdentity = false;
				def[13].MaxNumKey = 0;
			}
			{
				def[14] = new ColumnDefinition("overrideindicator",DataType.Char, new long?(2L));
				def[14].Property = "_overrideindicator";
				def[14].IsPrimary = false;
				def[14].IsIdentity = false;
				def[14].MaxNumKey = 0;
			}
			{
				def[15] = new ColumnDefinition("tiffvariancerear",DataType.Char, new long?(2L));
				def[15].Property = "_tiffvariancerear";
				def[15].IsPrimary = false;
				def[15].IsIdentity = false;
				def[15].MaxNumKey = 0;
			}
			{
				def[16] = new ColumnDefinition("overrideincatorrear",DataType.Char, new long?(2L));
				def[16].Property = "_overrideincatorrear";
				def[16].IsPrimary = false;
				def[16].IsIdentity = false;
				def[16].MaxNumKey = 0;
			}
			// def[0] is itemnum, and def[6] and def[8] are batchnum and pocketnum. Inserting one
			// column at the front of def would silently shift these references, making def[6]
			// point at imagecreatordate and def[8] at checkaba.
			var defs = new IndexDefinition[2];
			defs[0] = new IndexDefinition("check21data1",new ColumnDefinition[]{def[0]},DbSpace.Data);
			defs[1] = new IndexDefinition("check21data2",new ColumnDefinition[]{def[6],def[8]},DbSpace.Data);
			// Placed in DbSpace.Data, the same space as both of its indexes.
			return new TableDefinition("check21data", def, defs, DbSpace.Data, typeof(check21data), "dranerel");
		}

		#endregion Columns / Indexes
	}
		
}
