/*
 * Represents one row of the mkplbid table as a serializable data object. Thirteen private fields
 * hold the row's values. Public properties read them and send every write through
 * setFieldIfDifferent together with the column name, and a map action binds each field by
 * reference to its column. initTableDef builds one static TableDefinition that lists the columns,
 * the primary key and two indexes, and both GetTableDefinition and the nested Columns class read
 * it. Before a new row is stored, SetMaxnumKey fills in the primary key if it is still zero.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class mkplbid : Meldanix.Data.DataObject
	{

		/// <summary>
		/// Returns the shared static definition instead of building a new one, so every instance
		/// reports the same object that initTableDef produced when the type was initialized.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		/// <summary>
		/// Primary key value; it stays 0 until a caller sets it or SetMaxnumKey generates one, and
		/// 0 is what SetMaxnumKey treats as "no key yet".
		/// </summary>
		private long _mkplbidnum;
		private long _mkplcasenum;
		private long _mkplprospectnum;
		private long _mkplcontactnum;
		private long _contactmethod;
		private decimal _requestedamount;
		private long _amounttype;
		/// <summary>
		/// The string and DateTime fields start at the library's default constants rather than at
		/// null or DateTime.MinValue, while the numeric fields start at 0.
		/// </summary>
		private string _isocurrencyname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _status;
		private DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
		private decimal _offercost;
		private long _offernum;
		#endregion

		#region Constructors

		public mkplbid( ) : base( )
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Each setter passes its field by reference along with the column name, so the base class
		/// gets both the storage and the column it belongs to. A new column needs the same pieces:
		/// a field, a property calling setFieldIfDifferent, a MapColumn line, a Columns entry, a
		/// ColumnNames constant and a ColumnDefinition.
		/// </summary>
		public long mkplbidnum
		{
			get
			{
				return this._mkplbidnum;
			}
			set
			{
				setFieldIfDifferent(ref _mkplbidnum, value, "mkplbidnum");
			}
		}
		public long mkplcasenum
		{
			get
			{
				return this._mkplcasenum;
			}
			set
			{
				setFieldIfDifferent(ref _mkplcasenum, value, "mkplcasenum");
			}
		}
		public long mkplprospectnum
		{
			get
			{
				return this._mkplprospectnum;
			}
			set
			{
				setFieldIfDifferent(ref _mkplprospectnum, value, "mkplprospectnum");
			}
		}
		public long mkplcontactnum
		{
			get
			{
				return this._mkplcontactnum;
			}
			set
			{
				setFieldIfDifferent(ref _mkplcontactnum, value, "mkplcontactnum");
			}
		}
		public long contactmethod
		{
			get
			{
				return this._contactmethod;
			}
			set
			{
				setFieldIfDifferent(ref _contactmethod, value, "contactmethod");
			}
		}
		/// <summary>
		/// Stored in a decimal field and mapped to a Currency column, like offercost.
		/// </summary>
		public decimal requestedamount
		{
			get
			{
				return this._requestedamount;
			}
			set
			{
				setFieldIfDifferent(ref _requestedamount, value, "requestedamount");
			}
		}
		public long amounttype
		{
			get
			{
				return this._amounttype;
			}
			set
			{
				setFieldIfDifferent(ref _amounttype, value, "amounttype");
			}
		}
		/// <summary>
		/// The matching column is declared as Char with a length of 3 in initTableDef.
		/// </summary>
		public string isocurrencyname
		{
			get
			{
				return this._isocurrencyname;
			}
			set
			{
				setFieldIfDifferent(ref _isocurrencyname, value, "isocurrencyname");
			}
		}
		public long status
		{
			get
			{
				return this._status;
			}
			set
			{
				setFieldIfDifferent(ref _status, value, "status");
			}
		}
		/// <summary>
		/// Nothing in this class sets createddate or datemodified automatically, so both keep the
		/// default constant until a caller assigns them.
		/// </summary>
		public DateTime createddate
		{
			get
			{
				return this._createddate;
			}
			set
			{
				setFieldIfDifferent(ref _createddate, value, "createddate");
			}
		}
		public DateTime datemodified
		{
			get
			{
				return this._datemodified;
			}
			set
			{
				setFieldIfDifferent(ref _datemodified, value, "datemodified");
			}
		}
		public decimal offercost
		{
			get
			{
				return this._offercost;
			}
			set
			{
				setFieldIfDifferent(ref _offercost, value, "offercost");
			}
		}
		public long offernum
		{
			get
			{
				return this._offernum;
			}
			set
			{
				setFieldIfDifferent(ref _offernum, value, "offernum");
			}
		}

		/// <summary>
		/// Caches the CLR type name on first read. It equals the "mkplbid" table name given to
		/// TableDefinition only while the class keeps that name. Concurrent first reads may both
		/// assign, but they store equal strings.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof( mkplbid ).Name;
				return _tableName;
			}
		}
		/// <summary>
		/// The delegate passes each instance field by ref, so the mapper gets direct access to the
		/// field rather than a copy of its value. The pairs line up by type: long to IntegerColumn,
		/// decimal to CurrencyColumn, string to CharColumn and DateTime to DateTimeColumn.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn(ref _mkplbidnum, Columns.MKPLBIDNUM);
				objectMapper.MapColumn(ref _mkplcasenum, Columns.MKPLCASENUM);
				objectMapper.MapColumn(ref _mkplprospectnum, Columns.MKPLPROSPECTNUM);
				objectMapper.MapColumn(ref _mkplcontactnum, Columns.MKPLCONTACTNUM);
				objectMapper.MapColumn(ref _contactmethod, Columns.CONTACTMETHOD);
				objectMapper.MapColumn(ref _requestedamount, Columns.REQUESTEDAMOUNT);
				objectMapper.MapColumn(ref _amounttype, Columns.AMOUNTTYPE);
				objectMapper.MapColumn(ref _isocurrencyname, Columns.ISOCURRENCYNAME);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
				objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
				objectMapper.MapColumn(ref _offercost, Columns.OFFERCOST);
				objectMapper.MapColumn(ref _offernum, Columns.OFFERNUM);
			} );
		}
		/// <summary>
		/// Generates a key only when mkplbidnum is 0, so an object that already carries a key keeps
		/// it. The value is assigned through the property and so passes through setFieldIfDifferent
		/// like any other change. Example: a new mkplbid with mkplbidnum 0 receives whatever
		/// GenerateLegacyKey returns for dataSourceName and LegacyKeys.MarketPlaceBidNum; one with
		/// mkplbidnum 42 is left untouched.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (mkplbidnum == 0)
			{
				mkplbidnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceBidNum);
			}
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion

		#region Columns
		/// <summary>
		/// The first use of this class reads _tableDef, which forces mkplbid's own static
		/// initializer, and with it initTableDef, to run before any column is created. All lists
		/// the thirteen columns in the same order as the field declarations and initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MKPLBIDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLBIDNUM, _tableDef);
			public static readonly IntegerColumn MKPLCASENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLCASENUM, _tableDef);
			public static readonly IntegerColumn MKPLPROSPECTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLPROSPECTNUM, _tableDef);
			public static readonly IntegerColumn MKPLCONTACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLCONTACTNUM, _tableDef);
			public static readonly IntegerColumn CONTACTMETHOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTACTMETHOD, _tableDef);
			public static readonly CurrencyColumn REQUESTEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.REQUESTEDAMOUNT, _tableDef);
			public static readonly IntegerColumn AMOUNTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMOUNTTYPE, _tableDef);
			public static readonly CharColumn ISOCURRENCYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ISOCURRENCYNAME, _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
			public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CREATEDDATE, _tableDef);
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEMODIFIED, _tableDef);
			public static readonly CurrencyColumn OFFERCOST = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.OFFERCOST, _tableDef);
			public static readonly IntegerColumn OFFERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OFFERNUM, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MKPLBIDNUM, MKPLCASENUM, MKPLPROSPECTNUM, MKPLCONTACTNUM, CONTACTMETHOD, REQUESTEDAMOUNT, AMOUNTTYPE, ISOCURRENCYNAME, STATUS, CREATEDDATE, DATEMODIFIED, OFFERCOST, OFFERNUM });
		}
		#endregion

		#region Column Names
		/// <summary>
		/// Columns passes these names with _tableDef to DatabaseColumn.Create, and initTableDef
		/// repeats the same strings as literals, so renaming a column means changing both places.
		/// </summary>
		public static class ColumnNames
		{
			public const string MKPLBIDNUM = "mkplbidnum";
			public const string MKPLCASENUM = "mkplcasenum";
			public const string MKPLPROSPECTNUM = "mkplprospectnum";
			public const string MKPLCONTACTNUM = "mkplcontactnum";
			public const string CONTACTMETHOD = "contactmethod";
			public const string REQUESTEDAMOUNT = "requestedamount";
			public const string AMOUNTTYPE = "amounttype";
			public const string ISOCURRENCYNAME = "isocurrencyname";
			public const string STATUS = "status";
			public const string CREATEDDATE = "createddate";
			public const string DATEMODIFIED = "datemodified";
			public const string OFFERCOST = "offercost";
			public const string OFFERNUM = "offernum";
		}
		#endregion

		#region TableDefinition
		/// <summary>
		/// Because the field is static, it is not part of a serialized instance. It is built once,
		/// when the type initializes.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef()
		{
			// Each column records its database name, data type and backing field name as a plain
			// string, which the compiler does not check, so renaming a field means updating its
			// Property here. This is the only primary column, and its MaxNumKey is the only
			// nonzero one.
			ColumnDefinition mkplbidnum = new ColumnDefinition("mkplbidnum", DataType.Integer);
				mkplbidnum.Property = "_mkplbidnum";
				mkplbidnum.IsPrimary = true;
				mkplbidnum.IsIdentity = false;
				mkplbidnum.MaxNumKey = 1172;

			ColumnDefinition mkplcasenum = new ColumnDefinition("mkplcasenum", DataType.Integer);
				mkplcasenum.Property = "_mkplcasenum";
				mkplcasenum.IsPrimary = false;
				mkplcasenum.IsIdentity = false;
				mkplcasenum.MaxNumKey = 0;

			ColumnDefinition mkplprospectnum = new ColumnDefinition("mkplprospectnum", DataType.Integer);
				mkplprospectnum.Property = "_mkplprospectnum";
				mkplprospectnum.IsPrimary = false;
				mkplprospectnum.IsIdentity = false;
				mkplprospectnum.MaxNumKey = 0;

			ColumnDefinition mkplcontactnum = new ColumnDefinition("mkplcontactnum", DataType.Integer);
				mkplcontactnum.Property = "_mkplcontactnum";
				mkplcontactnum.IsPrimary = false;
				mkplcontactnum.IsIdentity = false;
				mkplcontactnum.MaxNumKey = 0;

			ColumnDefinition contactmethod = new ColumnDefinition("contactmethod", DataType.Integer);
				contactmethod.Property = "_contactmethod";
				contactmethod.IsPrimary = false;
				contactmethod.IsIdentity = false;
				contactmethod.MaxNumKey = 0;

			ColumnDefinition requestedamount = new ColumnDefinition("requestedamount", DataType.Currency);
				requestedamount.Property = "_requestedamount";
				requestedamount.IsPrimary = false;
				requestedamount.IsIdentity = false;
				requestedamount.MaxNumKey = 0;

			ColumnDefinition amounttype = new ColumnDefinition("amounttype", DataType.Integer);
				amounttype.Property = "_amounttype";
				amounttype.IsPrimary = false;
				amounttype.IsIdentity = false;
				amounttype.MaxNumKey = 0;

			// This is the only column given an explicit length, three characters.
			ColumnDefinition isocurrencyname = new ColumnDefinition("isocurrencyname", DataType.Char, 3);
				isocurrencyname.Property = "_isocurrencyname";
				isocurrencyname.IsPrimary = false;
				isocurrencyname.IsIdentity = false;
				isocurrencyname.MaxNumKey = 0;

			ColumnDefinition status = new ColumnDefinition("status", DataType.Integer);
				status.Property = "_status";
				status.IsPrimary = false;
				status.IsIdentity = false;
				status.MaxNumKey = 0;

			ColumnDefinition createddate = new ColumnDefinition("createddate", DataType.DateTime);
				createddate.Property = "_createddate";
				createddate.IsPrimary = false;
				createddate.IsIdentity = false;
				createddate.MaxNumKey = 0;

			ColumnDefinition datemodified = new ColumnDefinition("datemodified", DataType.DateTime);
				datemodified.Property = "_datemodified";
				datemodified.IsPrimary = false;
				datemodified.IsIdentity = false;
				datemodified.MaxNumKey = 0;

			ColumnDefinition offercost = new ColumnDefinition("offercost", DataType.Currency);
				offercost.Property = "_offercost";
				offercost.IsPrimary = false;
				offercost.IsIdentity = false;
				offercost.MaxNumKey = 0;

			ColumnDefinition offernum = new ColumnDefinition("offernum", DataType.Integer);
				offernum.Property = "_offernum";
				offernum.IsPrimary = false;
				offernum.IsIdentity = false;
				offernum.MaxNumKey = 0;

			ColumnDefinition[] columns = new ColumnDefinition[] {
				mkplbidnum, mkplcasenum, mkplprospectnum, mkplcontactnum, contactmethod, requestedamount, amounttype, isocurrencyname, status, createddate, datemodified, offercost, offernum };


			// Unique index on the primary key column alone.
			IndexDefinition mkplbid1 = new IndexDefinition("mkplbid1", new ColumnDefinition[] { mkplbidnum }, DbSpace.GeneralData);
				mkplbid1.IsUnique = true;

			// Composite index that leads with mkplcasenum and then status. IsUnique is not set on
			// it, unlike mkplbid1.
			IndexDefinition mkplbid2 = new IndexDefinition("mkplbid2", new ColumnDefinition[] { mkplcasenum, status }, DbSpace.GeneralData);

			IndexDefinition[] indexes = new IndexDefinition[] { mkplbid1, mkplbid2 };


			// Bundles the columns and indexes into the definition, naming the table "mkplbid" and
			// tying it to this type.
			return new TableDefinition("mkplbid", columns, indexes, DbSpace.GeneralData, typeof(mkplbid), "dranerel" );
		}
		#endregion

		/// <summary>
		/// Backing cache for TableName; it stays null until the first read.
		/// </summary>
		private static string _tableName;
	}
}
