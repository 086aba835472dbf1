/*
 * Maps one row of the x12n835ts3r table onto a serializable data object with twenty fields. Five
 * are long numbers (a batch number, two set or item numbers and two position counters), six are
 * text values with declared lengths and nine are currency amounts held as decimals. initTableDef
 * builds the static table definition, which GetTableDefinition returns and the typed Columns are
 * created against. InitializeColumns binds each private field by ref to its column. Every setter
 * passes the field, the new value and the column name to the base class. No column is marked
 * primary and SetMaxnumKey assigns nothing, so the number fields keep whatever values are set on
 * them.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    [System.Serializable()]
	public sealed class x12n835ts3r : Meldanix.Data.DataObject
	{
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Covered by the index x12n835ts3r3. Like every numeric field here, it starts at 0.
		/// </summary>
		private long _batchnum;

		public long batchnum
		{
			get { return _batchnum;}
			set { base.setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}

		/// <summary>
		/// Covered by the index x12n835ts3r1. None of the three indexes is marked unique, so
		/// repeated values are not excluded by these definitions.
		/// </summary>
		private long _st835num;

		public long st835num
		{
			get { return _st835num;}
			set { base.setFieldIfDifferent(ref _st835num, value, "st835num"); }
		}

		/// <summary>
		/// Covered by the index x12n835ts3r2.
		/// </summary>
		private long _lx835num;

		public long lx835num
		{
			get { return _lx835num;}
			set { base.setFieldIfDifferent(ref _lx835num, value, "lx835num"); }
		}

		/// <summary>
		/// Declared as a character column of length 5. Like the other text fields, it starts from
		/// the shared default string constant rather than null.
		/// </summary>
		private string _loopid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string loopid
		{
			get { return _loopid;}
			set { base.setFieldIfDifferent(ref _loopid, value, "loopid"); }
		}

		/// <summary>
		/// Both position counters are plain longs. Nothing in this class checks their range or
		/// their order relative to each other.
		/// </summary>
		private long _segposition;

		public long segposition
		{
			get { return _segposition;}
			set { base.setFieldIfDifferent(ref _segposition, value, "segposition"); }
		}

		private long _setposition;

		public long setposition
		{
			get { return _setposition;}
			set { base.setFieldIfDifferent(ref _setposition, value, "setposition"); }
		}

		/// <summary>
		/// Declared with length 30, which is the longest text column in this table.
		/// </summary>
		private string _ts301refid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string ts301refid
		{
			get { return _ts301refid;}
			set { base.setFieldIfDifferent(ref _ts301refid, value, "ts301refid"); }
		}

		/// <summary>
		/// Declared with length 2.
		/// </summary>
		private string _ts302facilitycode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string ts302facilitycode
		{
			get { return _ts302facilitycode;}
			set { base.setFieldIfDifferent(ref _ts302facilitycode, value, "ts302facilitycode"); }
		}

		/// <summary>
		/// Stored as text of length 8 rather than as a date type. Nothing here parses or validates
		/// its contents.
		/// </summary>
		private string _ts303date = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string ts303date
		{
			get { return _ts303date;}
			set { base.setFieldIfDifferent(ref _ts303date, value, "ts303date"); }
		}

		/// <summary>
		/// A text column of length 15, so this value is stored and compared as a string, not as a
		/// number.
		/// </summary>
		private string _ts304claimcountr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string ts304claimcountr
		{
			get { return _ts304claimcountr;}
			set { base.setFieldIfDifferent(ref _ts304claimcountr, value, "ts304claimcountr"); }
		}

		/// <summary>
		/// Currency columns map to decimal fields that start at 0m. An amount that was never set
		/// therefore reads the same as a real zero.
		/// </summary>
		private decimal _ts305claimamt;

		public decimal ts305claimamt
		{
			get { return _ts305claimamt;}
			set { base.setFieldIfDifferent(ref _ts305claimamt, value, "ts305claimamt"); }
		}

		private decimal _ts313amount;

		public decimal ts313amount
		{
			get { return _ts313amount;}
			set { base.setFieldIfDifferent(ref _ts313amount, value, "ts313amount"); }
		}

		private decimal _ts315amount;

		public decimal ts315amount
		{
			get { return _ts315amount;}
			set { base.setFieldIfDifferent(ref _ts315amount, value, "ts315amount"); }
		}

		private decimal _ts317amount;

		public decimal ts317amount
		{
			get { return _ts317amount;}
			set { base.setFieldIfDifferent(ref _ts317amount, value, "ts317amount"); }
		}

		private decimal _ts318amount;

		public decimal ts318amount
		{
			get { return _ts318amount;}
			set { base.setFieldIfDifferent(ref _ts318amount, value, "ts318amount"); }
		}

		private decimal _ts320amount;

		public decimal ts320amount
		{
			get { return _ts320amount;}
			set { base.setFieldIfDifferent(ref _ts320amount, value, "ts320amount"); }
		}

		private decimal _ts321amount;

		public decimal ts321amount
		{
			get { return _ts321amount;}
			set { base.setFieldIfDifferent(ref _ts321amount, value, "ts321amount"); }
		}

		private decimal _ts322amount;

		public decimal ts322amount
		{
			get { return _ts322amount;}
			set { base.setFieldIfDifferent(ref _ts322amount, value, "ts322amount"); }
		}

		/// <summary>
		/// A text column of length 15, declared the same way as ts304claimcountr.
		/// </summary>
		private string _ts323pipclaimcountr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string ts323pipclaimcountr
		{
			get { return _ts323pipclaimcountr;}
			set { base.setFieldIfDifferent(ref _ts323pipclaimcountr, value, "ts323pipclaimcountr"); }
		}

		private decimal _ts324pipclaimamt;

		public decimal ts324pipclaimamt
		{
			get { return _ts324pipclaimamt;}
			set { base.setFieldIfDifferent(ref _ts324pipclaimamt, value, "ts324pipclaimamt"); }
		}

		private static string _tableName;

		public static string TableName
		{
			get
			{
				// Lazily caches the class name, "x12n835ts3r", which matches the table name passed
				// in initTableDef only because the two strings are the same. Threads racing on the
				// first read each compute that same string.
				if (_tableName == null)
				{
					_tableName = typeof(x12n835ts3r).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a delegate that binds the twenty private fields to their columns. The calls
		/// follow the same order as the column definitions.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(new Action<Meldanix.Data.IDataObjectMapper>( objectMapper =>
            {
	            // Passing by ref lets the mapper load values straight into the backing fields, so
	            // loaded values do not go through the setters.
	            objectMapper.MapColumn(ref _batchnum, x12n835ts3r.Columns.BATCHNUM);
	            objectMapper.MapColumn(ref _st835num, x12n835ts3r.Columns.ST835NUM);
	            objectMapper.MapColumn(ref _lx835num, x12n835ts3r.Columns.LX835NUM);
	            objectMapper.MapColumn(ref _loopid, x12n835ts3r.Columns.LOOPID);
	            objectMapper.MapColumn(ref _segposition, x12n835ts3r.Columns.SEGPOSITION);
	            objectMapper.MapColumn(ref _setposition, x12n835ts3r.Columns.SETPOSITION);
	            objectMapper.MapColumn(ref _ts301refid, x12n835ts3r.Columns.TS301REFID);
	            objectMapper.MapColumn(ref _ts302facilitycode, x12n835ts3r.Columns.TS302FACILITYCODE);
	            objectMapper.MapColumn(ref _ts303date, x12n835ts3r.Columns.TS303DATE);
	            objectMapper.MapColumn(ref _ts304claimcountr, x12n835ts3r.Columns.TS304CLAIMCOUNTR);
	            objectMapper.MapColumn(ref _ts305claimamt, x12n835ts3r.Columns.TS305CLAIMAMT);
	            objectMapper.MapColumn(ref _ts313amount, x12n835ts3r.Columns.TS313AMOUNT);
	            objectMapper.MapColumn(ref _ts315amount, x12n835ts3r.Columns.TS315AMOUNT);
	            objectMapper.MapColumn(ref _ts317amount, x12n835ts3r.Columns.TS317AMOUNT);
	            objectMapper.MapColumn(ref _ts318amount, x12n835ts3r.Columns.TS318AMOUNT);
	            objectMapper.MapColumn(ref _ts320amount, x12n835ts3r.Columns.TS320AMOUNT);
	            objectMapper.MapColumn(ref _ts321amount, x12n835ts3r.Columns.TS321AMOUNT);
	            objectMapper.MapColumn(ref _ts322amount, x12n835ts3r.Columns.TS322AMOUNT);
	            objectMapper.MapColumn(ref _ts323pipclaimcountr, x12n835ts3r.Columns.TS323PIPCLAIMCOUNTR);
	            objectMapper.MapColumn(ref _ts324pipclaimamt, x12n835ts3r.Columns.TS324PIPCLAIMAMT);
            }));
		}


		/// <summary>
		/// Assigns nothing. Since no column here is primary or has a MaxNumKey, the batch, set and
		/// item numbers stay as they were set on the object.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		    
		}
		public override bool UseNonStandardKeyGeneration => false;
		
		#region Column Definitions
		
		/// <summary>
		/// Typed column handles created against the shared table definition. Each name string must
		/// match a ColumnDefinition name in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
			public static readonly IntegerColumn LX835NUM = DatabaseColumn.Create<IntegerColumn>("lx835num", _tableDef);
			public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
			public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
			public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
			public static readonly CharColumn TS301REFID = DatabaseColumn.Create<CharColumn>("ts301refid", _tableDef);
			public static readonly CharColumn TS302FACILITYCODE = DatabaseColumn.Create<CharColumn>("ts302facilitycode", _tableDef);
			public static readonly CharColumn TS303DATE = DatabaseColumn.Create<CharColumn>("ts303date", _tableDef);
			public static readonly CharColumn TS304CLAIMCOUNTR = DatabaseColumn.Create<CharColumn>("ts304claimcountr", _tableDef);
			public static readonly CurrencyColumn TS305CLAIMAMT = DatabaseColumn.Create<CurrencyColumn>("ts305claimamt", _tableDef);
			public static readonly CurrencyColumn TS313AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts313amount", _tableDef);
			public static readonly CurrencyColumn TS315AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts315amount", _tableDef);
			public static readonly CurrencyColumn TS317AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts317amount", _tableDef);
			public static readonly CurrencyColumn TS318AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts318amount", _tableDef);
			public static readonly CurrencyColumn TS320AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts320amount", _tableDef);
			public static readonly CurrencyColumn TS321AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts321amount", _tableDef);
			public static readonly CurrencyColumn TS322AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts322amount", _tableDef);
			public static readonly CharColumn TS323PIPCLAIMCOUNTR = DatabaseColumn.Create<CharColumn>("ts323pipclaimcountr", _tableDef);
			public static readonly CurrencyColumn TS324PIPCLAIMAMT = DatabaseColumn.Create<CurrencyColumn>("ts324pipclaimamt", _tableDef);
            /// <summary>
            /// Lists all twenty columns in definition order. A column added to the table must be
            /// added here as well as to the map action and to ColumnNames.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(BATCHNUM, ST835NUM, LX835NUM, LOOPID, SEGPOSITION, SETPOSITION, TS301REFID, TS302FACILITYCODE, TS303DATE, TS304CLAIMCOUNTR, TS305CLAIMAMT, TS313AMOUNT, TS315AMOUNT, TS317AMOUNT, TS318AMOUNT, TS320AMOUNT, TS321AMOUNT, TS322AMOUNT, TS323PIPCLAIMCOUNTR, TS324PIPCLAIMAMT);
		}

		/// <summary>
		/// Plain string constants that repeat the column names. They are not tied to the table
		/// definition, so renaming a column means updating the name here too.
		/// </summary>
		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string ST835NUM = "st835num";
			public const string LX835NUM = "lx835num";
			public const string LOOPID = "loopid";
			public const string SEGPOSITION = "segposition";
			public const string SETPOSITION = "setposition";
			public const string TS301REFID = "ts301refid";
			public const string TS302FACILITYCODE = "ts302facilitycode";
			public const string TS303DATE = "ts303date";
			public const string TS304CLAIMCOUNTR = "ts304claimcountr";
			public const string TS305CLAIMAMT = "ts305claimamt";
			public const string TS313AMOUNT = "ts313amount";
			public const string TS315AMOUNT = "ts315amount";
			public const string TS317AMOUNT = "ts317amount";
			public const string TS318AMOUNT = "ts318amount";
			public const string TS320AMOUNT = "ts320amount";
			public const string TS321AMOUNT = "ts321amount";
			public const string TS322AMOUNT = "ts322amount";
			public const string TS323PIPCLAIMCOUNTR = "ts323pipclaimcountr";
			public const string TS324PIPCLAIMAMT = "ts324pipclaimamt";
		}
		
		
		#endregion
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// The text columns declare lengths of 5, 30, 2, 8, 15 and 15, and the amounts use the
			// Currency type. Each Property string must equal the private field it maps.
			var colDefs = new [] {
				new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer){Property = "_batchnum"},
				new Meldanix.Data.ColumnDefinition("st835num", Meldanix.Data.DataType.Integer){Property = "_st835num"},
				new Meldanix.Data.ColumnDefinition("lx835num", Meldanix.Data.DataType.Integer){Property = "_lx835num"},
				new Meldanix.Data.ColumnDefinition("loopid", Meldanix.Data.DataType.Char, 5L){Property = "_loopid"},
				new Meldanix.Data.ColumnDefinition("segposition", Meldanix.Data.DataType.Integer){Property = "_segposition"},
				new Meldanix.Data.ColumnDefinition("setposition", Meldanix.Data.DataType.Integer){Property = "_setposition"},
				new Meldanix.Data.ColumnDefinition("ts301refid", Meldanix.Data.DataType.Char, 30L){Property = "_ts301refid"},
				new Meldanix.Data.ColumnDefinition("ts302facilitycode", Meldanix.Data.DataType.Char, 2L){Property = "_ts302facilitycode"},
				new Meldanix.Data.ColumnDefinition("ts303date", Meldanix.Data.DataType.Char, 8L){Property = "_ts303date"},
				new Meldanix.Data.ColumnDefinition("ts304claimcountr", Meldanix.Data.DataType.Char, 15L){Property = "_ts304claimcountr"},
				new Meldanix.Data.ColumnDefinition("ts305claimamt", Meldanix.Data.DataType.Currency){Property = "_ts305claimamt"},
				new Meldanix.Data.ColumnDefinition("ts313amount", Meldanix.Data.DataType.Currency){Property = "_ts313amount"},
				new Meldanix.Data.ColumnDefinition("ts315amount", Meldanix.Data.DataType.Currency){Property = "_ts315amount"},
				new Meldanix.Data.ColumnDefinition("ts317amount", Meldanix.Data.DataType.Currency){Property = "_ts317amount"},
				new Meldanix.Data.ColumnDefinition("ts318amount", Meldanix.Data.DataType.Currency){Property = "_ts318amount"},
				new Meldanix.Data.ColumnDefinition("ts320amount", Meldanix.Data.DataType.Currency){Property = "_ts320amount"},
				new Meldanix.Data.ColumnDefinition("ts321amount", Meldanix.Data.DataType.Currency){Property = "_ts321amount"},
				new Meldanix.Data.ColumnDefinition("ts322amount", Meldanix.Data.DataType.Currency){Property = "_ts322amount"},
				new Meldanix.Data.ColumnDefinition("ts323pipclaimcountr", Meldanix.Data.DataType.Char, 15L){Property = "_ts323pipclaimcountr"},
				new Meldanix.Data.ColumnDefinition("ts324pipclaimamt", Meldanix.Data.DataType.Currency){Property = "_ts324pipclaimamt"}
			};

			// Indexes pick their columns by position in colDefs. Here x12n835ts3r1 covers st835num
			// (index 1), x12n835ts3r2 covers lx835num (index 2) and x12n835ts3r3 covers batchnum
			// (index 0). Reordering colDefs would silently move these indexes to other columns.
			var indDefs = new [] {
				new Meldanix.Data.IndexDefinition("x12n835ts3r1", new Meldanix.Data.ColumnDefinition[]{colDefs[1]}, Meldanix.Data.DbSpace.Default),
				new Meldanix.Data.IndexDefinition("x12n835ts3r2", new Meldanix.Data.ColumnDefinition[]{colDefs[2]}, Meldanix.Data.DbSpace.Default),
				new Meldanix.Data.IndexDefinition("x12n835ts3r3", new Meldanix.Data.ColumnDefinition[]{colDefs[0]}, Meldanix.Data.DbSpace.Default)
			};

			// The table sits in the default storage area under the "dranerel" schema.
			return new Meldanix.Data.TableDefinition("x12n835ts3r", colDefs, indDefs, Meldanix.Data.DbSpace.Default, typeof(x12n835ts3r), "dranerel");
		}
		

	}
}
