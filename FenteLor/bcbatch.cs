/*
 * Maps one row of the bcbatch table to a serializable DataObject with twenty-three columns of
 * counts, amounts, dates and short strings. Each column appears in five places: a private field, a
 * public property whose setter hands the change to setFieldIfDifferent with the column's name, a
 * typed entry in Columns, a name constant in ColumnNames, and a ColumnDefinition in initTableDef.
 * InitializeColumns ties the fields to the Columns entries. The static table definition is built
 * once when the type initializes, and GetTableDefinition returns it for every instance. Adding or
 * renaming a column means changing all five places together.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Sealed, so the overrides below decide table definition, column mapping and key handling for
	/// this row type with no subclass able to change them.
	/// </summary>
	[Serializable]
	public sealed class bcbatch : DataObject
	{		
		/// <summary>
		/// The constructor does nothing itself, so every field starts from its initializer: longs
		/// and decimals are zero, and the date and string fields hold the Default constants.
		/// </summary>
		public bcbatch()
		{			    
		}

        /// <summary>
        /// Returns the static definition built by initTableDef, which all instances share; no
        /// per-object copy is made here.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
		
		#region Accessors

		/// <summary>
		/// The setter does not assign directly. It passes the backing field by reference, the new
		/// value and the matching ColumnNames constant to setFieldIfDifferent, and every property
		/// below follows the same pattern. A setter given the wrong constant would tie the change
		/// to that other column.
		/// </summary>
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent<long>(ref _batchnum, value, ColumnNames.BATCHNUM); }
		}

		public long batchid
		{
			get { return _batchid; }
			set { setFieldIfDifferent<long>(ref _batchid, value, ColumnNames.BATCHID); }
		}

		public long branchid
		{
			get { return _branchid; }
			set { setFieldIfDifferent<long>(ref _branchid, value, ColumnNames.BRANCHID); }
		}

		public long tellerid
		{
			get { return _tellerid; }
			set { setFieldIfDifferent<long>(ref _tellerid, value, ColumnNames.TELLERID); }
		}

		public long itemcount
		{
			get { return _itemcount; }
			set { setFieldIfDifferent<long>(ref _itemcount, value, ColumnNames.ITEMCOUNT); }
		}

		public long telleritemcount
		{
			get { return _telleritemcount; }
			set { setFieldIfDifferent<long>(ref _telleritemcount, value, ColumnNames.TELLERITEMCOUNT); }
		}

		public long onusitemcount
		{
			get { return _onusitemcount; }
			set { setFieldIfDifferent<long>(ref _onusitemcount, value, ColumnNames.ONUSITEMCOUNT); }
		}

		public long transitcount
		{
			get { return _transitcount; }
			set { setFieldIfDifferent<long>(ref _transitcount, value, ColumnNames.TRANSITCOUNT); }
		}

		/// <summary>
		/// Amount columns are held as decimal and declared as Currency in both Columns and
		/// initTableDef, so values such as 0.10 carry no binary floating-point rounding.
		/// </summary>
		public decimal onusamount
		{
			get { return _onusamount; }
			set { setFieldIfDifferent<decimal>(ref _onusamount, value, ColumnNames.ONUSAMOUNT); }
		}

		public decimal transitamount
		{
			get { return _transitamount; }
			set { setFieldIfDifferent<decimal>(ref _transitamount, value, ColumnNames.TRANSITAMOUNT); }
		}

		public decimal amountbalance
		{
			get { return _amountbalance; }
			set { setFieldIfDifferent<decimal>(ref _amountbalance, value, ColumnNames.AMOUNTBALANCE); }
		}

		public long encodingstate
		{
			get { return _encodingstate; }
			set { setFieldIfDifferent<long>(ref _encodingstate, value, ColumnNames.ENCODINGSTATE); }
		}

		/// <summary>
		/// Date properties begin at Default.ONBASE_DEFAULT_DATETIME, not DateTime.MinValue, because
		/// their fields are initialized to that constant below.
		/// </summary>
		public DateTime capturedate
		{
			get { return _capturedate; }
			set { setFieldIfDifferent<DateTime>(ref _capturedate, value, ColumnNames.CAPTUREDATE); }
		}

		public DateTime transmitdate
		{
			get { return _transmitdate; }
			set { setFieldIfDifferent<DateTime>(ref _transmitdate, value, ColumnNames.TRANSMITDATE); }
		}

		public long scanoptions
		{
			get { return _scanoptions; }
			set { setFieldIfDifferent<long>(ref _scanoptions, value, ColumnNames.SCANOPTIONS); }
		}

		/// <summary>
		/// initTableDef declares this as a Character column of length 100; the property itself
		/// doesn't trim the value or check its length.
		/// </summary>
		public string parsefilename
		{
			get { return _parsefilename; }
			set { setFieldIfDifferent<string>(ref _parsefilename, value, ColumnNames.PARSEFILENAME); }
		}

		/// <summary>
		/// initTableDef declares this column with length 255, while branchidalphanum and
		/// telleridalphanum below are declared with length 10.
		/// </summary>
		public string tellerreportpath
		{
			get { return _tellerreportpath; }
			set { setFieldIfDifferent<string>(ref _tellerreportpath, value, ColumnNames.TELLERREPORTPATH); }
		}

		public long balancedusernum
		{
			get { return _balancedusernum; }
			set { setFieldIfDifferent<long>(ref _balancedusernum, value, ColumnNames.BALANCEDUSERNUM); }
		}

		public DateTime balanceddate
		{
			get { return _balanceddate; }
			set { setFieldIfDifferent<DateTime>(ref _balanceddate, value, ColumnNames.BALANCEDDATE); }
		}

		public long processflags
		{
			get { return _processflags; }
			set { setFieldIfDifferent<long>(ref _processflags, value, ColumnNames.PROCESSFLAGS); }
		}

		public decimal telleramount
		{
			get { return _telleramount; }
			set { setFieldIfDifferent<decimal>(ref _telleramount, value, ColumnNames.TELLERAMOUNT); }
		}

		public string branchidalphanum
		{
			get { return _branchidalphanum; }
			set { setFieldIfDifferent<string>(ref _branchidalphanum, value, ColumnNames.BRANCHIDALPHANUM); }
		}

		public string telleridalphanum
		{
			get { return _telleridalphanum; }
			set { setFieldIfDifferent<string>(ref _telleridalphanum, value, ColumnNames.TELLERIDALPHANUM); }
		}

		/// <summary>
		/// The numeric fields take the language default of zero, while the date and string fields
		/// after them are seeded from Default instead of DateTime.MinValue and null.
		/// </summary>
		private long _batchnum;
		private long _batchid;
		private long _branchid;
		private long _tellerid;
		private long _itemcount;
		private long _telleritemcount;
		private long _onusitemcount;
		private long _transitcount;
		private decimal _onusamount;
		private decimal _transitamount;
		private decimal _amountbalance;
		private long _encodingstate;
		private long _scanoptions;
		private long _balancedusernum;
		private long _processflags;
		private decimal _telleramount;
		private DateTime _capturedate = Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _transmitdate = Default.ONBASE_DEFAULT_DATETIME;
		private string _parsefilename = Default.ONBASE_DEFAULT_STRING;
		private string _tellerreportpath = Default.ONBASE_DEFAULT_STRING;
		private DateTime _balanceddate = Default.ONBASE_DEFAULT_DATETIME;
		private string _branchidalphanum = Default.ONBASE_DEFAULT_STRING;
		private string _telleridalphanum = Default.ONBASE_DEFAULT_STRING;
		#endregion

		/// <summary>
		/// Assigned by initTableDef during type initialization. The nested Columns class reads this
		/// field, and reading it from there runs bcbatch's static initializer first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Lazily caches typeof(bcbatch).Name, which is "bcbatch", the same name initTableDef
		/// passes to TableDefinition; renaming the class would change this value but not the one in
		/// the definition. Concurrent first calls may each compute it, which only stores the same
		/// string twice.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(bcbatch).Name;
				}
				return _tableName;
			}
		}
		private static string _tableName;

		/// <summary>
		/// Typed column objects bound to _tableDef and used by InitializeColumns. Their names
		/// repeat the ColumnNames literals instead of referencing them, so the two must be edited
		/// together.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// DatabaseColumn.Create receives the column name and the shared definition; the
			/// generic argument picks the typed column class matching the field, IntegerColumn for
			/// the long fields.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn BATCHID = DatabaseColumn.Create<IntegerColumn>("batchid", _tableDef);
			public static readonly IntegerColumn BRANCHID = DatabaseColumn.Create<IntegerColumn>("branchid", _tableDef);
			public static readonly IntegerColumn TELLERID = DatabaseColumn.Create<IntegerColumn>("tellerid", _tableDef);
			public static readonly IntegerColumn ITEMCOUNT = DatabaseColumn.Create<IntegerColumn>("itemcount", _tableDef);
			public static readonly IntegerColumn TELLERITEMCOUNT = DatabaseColumn.Create<IntegerColumn>("telleritemcount", _tableDef);
			public static readonly IntegerColumn ONUSITEMCOUNT = DatabaseColumn.Create<IntegerColumn>("onusitemcount", _tableDef);
			public static readonly IntegerColumn TRANSITCOUNT = DatabaseColumn.Create<IntegerColumn>("transitcount", _tableDef);
			public static readonly CurrencyColumn ONUSAMOUNT = DatabaseColumn.Create<CurrencyColumn>("onusamount", _tableDef);
			public static readonly CurrencyColumn TRANSITAMOUNT = DatabaseColumn.Create<CurrencyColumn>("transitamount", _tableDef);
			public static readonly CurrencyColumn AMOUNTBALANCE = DatabaseColumn.Create<CurrencyColumn>("amountbalance", _tableDef);
			public static readonly IntegerColumn ENCODINGSTATE = DatabaseColumn.Create<IntegerColumn>("encodingstate", _tableDef);
			public static readonly DateTimeColumn CAPTUREDATE = DatabaseColumn.Create<DateTimeColumn>("capturedate", _tableDef);
			public static readonly DateTimeColumn TRANSMITDATE = DatabaseColumn.Create<DateTimeColumn>("transmitdate", _tableDef);
			public static readonly IntegerColumn SCANOPTIONS = DatabaseColumn.Create<IntegerColumn>("scanoptions", _tableDef);
			public static readonly CharColumn PARSEFILENAME = DatabaseColumn.Create<CharColumn>("parsefilename", _tableDef);
			public static readonly CharColumn TELLERREPORTPATH = DatabaseColumn.Create<CharColumn>("tellerreportpath", _tableDef);
			public static readonly IntegerColumn BALANCEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("balancedusernum", _tableDef);
			public static readonly DateTimeColumn BALANCEDDATE = DatabaseColumn.Create<DateTimeColumn>("balanceddate", _tableDef);
			public static readonly IntegerColumn PROCESSFLAGS = DatabaseColumn.Create<IntegerColumn>("processflags", _tableDef);
			public static readonly CurrencyColumn TELLERAMOUNT = DatabaseColumn.Create<CurrencyColumn>("telleramount", _tableDef);
			public static readonly CharColumn BRANCHIDALPHANUM = DatabaseColumn.Create<CharColumn>("branchidalphanum", _tableDef);
			public static readonly CharColumn TELLERIDALPHANUM = DatabaseColumn.Create<CharColumn>("telleridalphanum", _tableDef);
			/// <summary>
			/// All groups the twenty-three columns in declaration order. It comes after them
			/// because static readonly fields initialize in textual order, so moving it above them
			/// would fill the array with nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				BATCHNUM,
				BATCHID,
				BRANCHID,
				TELLERID,
				ITEMCOUNT,
				TELLERITEMCOUNT,
				ONUSITEMCOUNT,
				TRANSITCOUNT,
				ONUSAMOUNT,
				TRANSITAMOUNT,
				AMOUNTBALANCE,
				ENCODINGSTATE,
				CAPTUREDATE,
				TRANSMITDATE,
				SCANOPTIONS,
				PARSEFILENAME,
				TELLERREPORTPATH,
				BALANCEDUSERNUM,
				BALANCEDDATE,
				PROCESSFLAGS,
				TELLERAMOUNT,
				BRANCHIDALPHANUM,
				TELLERIDALPHANUM
			});
		}

		/// <summary>
		/// Compile-time constants that the property setters pass along; each must equal the name
		/// used in Columns and in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string BATCHID = "batchid";
			public const string BRANCHID = "branchid";
			public const string TELLERID = "tellerid";
			public const string ITEMCOUNT = "itemcount";
			public const string TELLERITEMCOUNT = "telleritemcount";
			public const string ONUSITEMCOUNT = "onusitemcount";
			public const string TRANSITCOUNT = "transitcount";
			public const string ONUSAMOUNT = "onusamount";
			public const string TRANSITAMOUNT = "transitamount";
			public const string AMOUNTBALANCE = "amountbalance";
			public const string ENCODINGSTATE = "encodingstate";
			public const string CAPTUREDATE = "capturedate";
			public const string TRANSMITDATE = "transmitdate";
			public const string SCANOPTIONS = "scanoptions";
			public const string PARSEFILENAME = "parsefilename";
			public const string TELLERREPORTPATH = "tellerreportpath";
			public const string BALANCEDUSERNUM = "balancedusernum";
			public const string BALANCEDDATE = "balanceddate";
			public const string PROCESSFLAGS = "processflags";
			public const string TELLERAMOUNT = "telleramount";
			public const string BRANCHIDALPHANUM = "branchidalphanum";
			public const string TELLERIDALPHANUM = "telleridalphanum";
		}

        /// <summary>
        /// Registers a map action that passes each private field by reference, not its property, so
        /// whatever MapColumn does with a field bypasses the setters. Each field is paired with the
        /// Columns entry of the same name.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _batchnum, bcbatch.Columns.BATCHNUM);
                    objectMapper.MapColumn(ref _batchid, bcbatch.Columns.BATCHID);
                    objectMapper.MapColumn(ref _branchid, bcbatch.Columns.BRANCHID);
                    objectMapper.MapColumn(ref _tellerid, bcbatch.Columns.TELLERID);
                    objectMapper.MapColumn(ref _itemcount, bcbatch.Columns.ITEMCOUNT);
                    objectMapper.MapColumn(ref _telleritemcount, bcbatch.Columns.TELLERITEMCOUNT);
                    objectMapper.MapColumn(ref _onusitemcount, bcbatch.Columns.ONUSITEMCOUNT);
                    objectMapper.MapColumn(ref _transitcount, bcbatch.Columns.TRANSITCOUNT);
                    objectMapper.MapColumn(ref _onusamount, bcbatch.Columns.ONUSAMOUNT);
                    objectMapper.MapColumn(ref _transitamount, bcbatch.Columns.TRANSITAMOUNT);
                    objectMapper.MapColumn(ref _amountbalance, bcbatch.Columns.AMOUNTBALANCE);
                    objectMapper.MapColumn(ref _encodingstate, bcbatch.Columns.ENCODINGSTATE);
                    objectMapper.MapColumn(ref _capturedate, bcbatch.Columns.CAPTUREDATE);
                    objectMapper.MapColumn(ref _transmitdate, bcbatch.Columns.TRANSMITDATE);
                    objectMapper.MapColumn(ref _scanoptions, bcbatch.Columns.SCANOPTIONS);
                    objectMapper.MapColumn(ref _parsefilename, bcbatch.Columns.PARSEFILENAME);
                    objectMapper.MapColumn(ref _tellerreportpath, bcbatch.Columns.TELLERREPORTPATH);
                    objectMapper.MapColumn(ref _balancedusernum, bcbatch.Columns.BALANCEDUSERNUM);
                    objectMapper.MapColumn(ref _balanceddate, bcbatch.Columns.BALANCEDDATE);
                    objectMapper.MapColumn(ref _processflags, bcbatch.Columns.PROCESSFLAGS);
                    objectMapper.MapColumn(ref _telleramount, bcbatch.Columns.TELLERAMOUNT);
                    objectMapper.MapColumn(ref _branchidalphanum, bcbatch.Columns.BRANCHIDALPHANUM);
                    objectMapper.MapColumn(ref _telleridalphanum, bcbatch.Columns.TELLERIDALPHANUM);
                }
            );
        }
		
		/// <summary>
		/// Left empty, and UseNonStandardKeyGeneration returns false. No column in initTableDef is
		/// primary or identity, and none has a MaxNumKey other than 0.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{			
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the table name, the twenty-three column definitions with their data types and
		/// character lengths, an empty index array, DbSpace.Index, the mapped type and a final
		/// string argument. In the shown code it is called only from the _tableDef initializer.
		/// </summary>
		internal static TableDefinition initTableDef()
		{			
			TableDefinition tableDef = new TableDefinition(
				"bcbatch",
				new ColumnDefinition[] {
					new ColumnDefinition("batchnum", DataType.Integer) {
						// Property holds the private field's name as text, which the compiler
						// doesn't check against the field, so it must be kept equal by hand. Every
						// column here is non-primary and non-identity with MaxNumKey 0, so the
						// table declares no key.
						Property = "_batchnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("batchid", DataType.Integer) {
						Property = "_batchid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("branchid", DataType.Integer) {
						Property = "_branchid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("tellerid", DataType.Integer) {
						Property = "_tellerid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("itemcount", DataType.Integer) {
						Property = "_itemcount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("telleritemcount", DataType.Integer) {
						Property = "_telleritemcount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("onusitemcount", DataType.Integer) {
						Property = "_onusitemcount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("transitcount", DataType.Integer) {
						Property = "_transitcount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("onusamount", DataType.Currency) {
						Property = "_onusamount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("transitamount", DataType.Currency) {
						Property = "_transitamount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("amountbalance", DataType.Currency) {
						Property = "_amountbalance",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("encodingstate", DataType.Integer) {
						Property = "_encodingstate",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("capturedate", DataType.DateTime) {
						Property = "_capturedate",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("transmitdate", DataType.DateTime) {
						Property = "_transmitdate",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("scanoptions", DataType.Integer) {
						Property = "_scanoptions",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("parsefilename", DataType.Character, 100) {
						Property = "_parsefilename",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("tellerreportpath", DataType.Character, 255) {
						Property = "_tellerreportpath",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("balancedusernum", DataType.Integer) {
						Property = "_balancedusernum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("balanceddate", DataType.DateTime) {
						Property = "_balanceddate",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("processflags", DataType.Integer) {
						Property = "_processflags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("telleramount", DataType.Currency) {
						Property = "_telleramount",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("branchidalphanum", DataType.Character, 10) {
						Property = "_branchidalphanum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("telleridalphanum", DataType.Character, 10) {
						Property = "_telleridalphanum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
				},
				new IndexDefinition[0],
				DbSpace.Index,
				typeof(bcbatch),
				  "dranerel"
			);

			return tableDef;
		}
	}
}
