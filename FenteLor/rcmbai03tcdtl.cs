/*
 * Maps one row of the rcmbai03tcdtl table onto a serializable object with thirteen typed fields:
 * three integer numbers, two char codes, four currency amounts, an item count, a date, a time
 * integer and a distribution count. A static TableDefinition is built once by initTableDef and
 * shared by every instance and by the Columns handles. Property setters send every write through
 * the base class's setFieldIfDifferent, and InitializeColumns gives the base class a delegate that
 * binds each private field by reference to its column. SetMaxnumKey fills in the primary key only
 * while it is still zero.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	/// <summary>
	/// Serializable lets instances cross serialization boundaries; the shared static table
	/// definition stays out of instance data because statics are not serialized.
	/// </summary>
	[Serializable]
	public sealed class rcmbai03tcdtl : DataObject
	{
		/// <summary>
		/// Typed column handles, each created against the shared _tableDef, so reading any of them
		/// first forces rcmbai03tcdtl's static initialization and builds the definition.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each name string here must match the name given to the matching ColumnDefinition in
			/// initTableDef and the constant in ColumnNames; the three are kept in step by hand.
			/// </summary>
			public static readonly IntegerColumn RCMBAI03TCDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmbai03tcdtlnum", rcmbai03tcdtl._tableDef);
			public static readonly IntegerColumn RCMBAI03NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai03num", rcmbai03tcdtl._tableDef);
			public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai01num", rcmbai03tcdtl._tableDef);
			public static readonly CharColumn BAITYPECODE = DatabaseColumn.Create<CharColumn>("baitypecode", rcmbai03tcdtl._tableDef);
			public static readonly CurrencyColumn BAIAMT = DatabaseColumn.Create<CurrencyColumn>("baiamt", rcmbai03tcdtl._tableDef);
			public static readonly IntegerColumn BAIITEMCOUNT = DatabaseColumn.Create<IntegerColumn>("baiitemcount", rcmbai03tcdtl._tableDef);
			public static readonly CharColumn BAIFUNDSTYPE = DatabaseColumn.Create<CharColumn>("baifundstype", rcmbai03tcdtl._tableDef);
			public static readonly CurrencyColumn BAIIMMEDAVAILAMT = DatabaseColumn.Create<CurrencyColumn>("baiimmedavailamt", rcmbai03tcdtl._tableDef);
			public static readonly CurrencyColumn BAIONEDAYAVAILAMT = DatabaseColumn.Create<CurrencyColumn>("baionedayavailamt", rcmbai03tcdtl._tableDef);
			public static readonly CurrencyColumn BAIGTONEDAYAVAILAMT = DatabaseColumn.Create<CurrencyColumn>("baigtonedayavailamt", rcmbai03tcdtl._tableDef);
			public static readonly DateTimeColumn BAIVALUEDATE = DatabaseColumn.Create<DateTimeColumn>("baivaluedate", rcmbai03tcdtl._tableDef);
			public static readonly IntegerColumn BAIVALUETIME = DatabaseColumn.Create<IntegerColumn>("baivaluetime", rcmbai03tcdtl._tableDef);
			public static readonly IntegerColumn BAINUMAVAILDISTR = DatabaseColumn.Create<IntegerColumn>("bainumavaildistr", rcmbai03tcdtl._tableDef);
			/// <summary>
			/// All lists the thirteen handles in the same order as the field declarations, the map
			/// action and the TableDefinition column array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				rcmbai03tcdtl.Columns.RCMBAI03TCDTLNUM,
				rcmbai03tcdtl.Columns.RCMBAI03NUM,
				rcmbai03tcdtl.Columns.RCMBAI01NUM,
				rcmbai03tcdtl.Columns.BAITYPECODE,
				rcmbai03tcdtl.Columns.BAIAMT,
				rcmbai03tcdtl.Columns.BAIITEMCOUNT,
				rcmbai03tcdtl.Columns.BAIFUNDSTYPE,
				rcmbai03tcdtl.Columns.BAIIMMEDAVAILAMT,
				rcmbai03tcdtl.Columns.BAIONEDAYAVAILAMT,
				rcmbai03tcdtl.Columns.BAIGTONEDAYAVAILAMT,
				rcmbai03tcdtl.Columns.BAIVALUEDATE,
				rcmbai03tcdtl.Columns.BAIVALUETIME,
				rcmbai03tcdtl.Columns.BAINUMAVAILDISTR
			});
		}
		/// <summary>
		/// Compile-time copies of the column names, usable where a constant is required, such as
		/// attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMBAI03TCDTLNUM = "rcmbai03tcdtlnum";
			public const string RCMBAI03NUM = "rcmbai03num";
			public const string RCMBAI01NUM = "rcmbai01num";
			public const string BAITYPECODE = "baitypecode";
			public const string BAIAMT = "baiamt";
			public const string BAIITEMCOUNT = "baiitemcount";
			public const string BAIFUNDSTYPE = "baifundstype";
			public const string BAIIMMEDAVAILAMT = "baiimmedavailamt";
			public const string BAIONEDAYAVAILAMT = "baionedayavailamt";
			public const string BAIGTONEDAYAVAILAMT = "baigtonedayavailamt";
			public const string BAIVALUEDATE = "baivaluedate";
			public const string BAIVALUETIME = "baivaluetime";
			public const string BAINUMAVAILDISTR = "bainumavaildistr";
		}
		/// <summary>
		/// Backing fields that the map action fills by reference; the Property strings in
		/// initTableDef name these fields, so renaming one means updating that string too.
		/// </summary>
		private long _rcmbai03tcdtlnum;
		private long _rcmbai03num;
		private long _rcmbai01num;
		/// <summary>
		/// Char and date fields start at the shared defaults from FenteLor.Common.Default rather
		/// than the CLR defaults, so a fresh object holds those values until it is mapped or
		/// assigned.
		/// </summary>
		private string _baitypecode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _baiamt;
		private long _baiitemcount;
		private string _baifundstype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _baiimmedavailamt;
		private decimal _baionedayavailamt;
		private decimal _baigtonedayavailamt;
		private DateTime _baivaluedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _baivaluetime;
		private long _bainumavaildistr;
		/// <summary>
		/// Cache for TableName, filled lazily on first read.
		/// </summary>
		private static string _tableName;
		[NonSerialized]
		private static TableDefinition _tableDef = rcmbai03tcdtl.initTableDef();
		/// <summary>
		/// Hands the base class the single shared definition instead of building one per instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return rcmbai03tcdtl._tableDef;
		}
		public long rcmbai03tcdtlnum
		{
			get
			{
				return this._rcmbai03tcdtlnum;
			}
			set
			{
				// Every setter passes its field by reference with the column name, matching
				// ColumnNames, so the base class can compare the new value and record the change
				// under that name.
				base.setFieldIfDifferent<long>(ref this._rcmbai03tcdtlnum, value, "rcmbai03tcdtlnum");
			}
		}
		public long rcmbai03num
		{
			get
			{
				return this._rcmbai03num;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._rcmbai03num, value, "rcmbai03num");
			}
		}
		public long rcmbai01num
		{
			get
			{
				return this._rcmbai01num;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._rcmbai01num, value, "rcmbai01num");
			}
		}
		/// <summary>
		/// Stored in a Char column declared with length 10 in initTableDef.
		/// </summary>
		public string baitypecode
		{
			get
			{
				return this._baitypecode;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref this._baitypecode, value, "baitypecode");
			}
		}
		public decimal baiamt
		{
			get
			{
				return this._baiamt;
			}
			set
			{
				base.setFieldIfDifferent<decimal>(ref this._baiamt, value, "baiamt");
			}
		}
		public long baiitemcount
		{
			get
			{
				return this._baiitemcount;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._baiitemcount, value, "baiitemcount");
			}
		}
		/// <summary>
		/// Also a Char column of length 10.
		/// </summary>
		public string baifundstype
		{
			get
			{
				return this._baifundstype;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref this._baifundstype, value, "baifundstype");
			}
		}
		public decimal baiimmedavailamt
		{
			get
			{
				return this._baiimmedavailamt;
			}
			set
			{
				base.setFieldIfDifferent<decimal>(ref this._baiimmedavailamt, value, "baiimmedavailamt");
			}
		}
		public decimal baionedayavailamt
		{
			get
			{
				return this._baionedayavailamt;
			}
			set
			{
				base.setFieldIfDifferent<decimal>(ref this._baionedayavailamt, value, "baionedayavailamt");
			}
		}
		public decimal baigtonedayavailamt
		{
			get
			{
				return this._baigtonedayavailamt;
			}
			set
			{
				base.setFieldIfDifferent<decimal>(ref this._baigtonedayavailamt, value, "baigtonedayavailamt");
			}
		}
		/// <summary>
		/// Mapped to a DateTime column; baivaluetime is kept as a separate integer column rather
		/// than folded into this date.
		/// </summary>
		public DateTime baivaluedate
		{
			get
			{
				return this._baivaluedate;
			}
			set
			{
				base.setFieldIfDifferent<DateTime>(ref this._baivaluedate, value, "baivaluedate");
			}
		}
		public long baivaluetime
		{
			get
			{
				return this._baivaluetime;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._baivaluetime, value, "baivaluetime");
			}
		}
		public long bainumavaildistr
		{
			get
			{
				return this._bainumavaildistr;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._bainumavaildistr, value, "bainumavaildistr");
			}
		}
		public static string TableName
		{
			get
			{
				// The first read stores typeof(rcmbai03tcdtl).Name, "rcmbai03tcdtl", which is the
				// same string initTableDef passes as the table name; later reads return the cached
				// string.
				if (rcmbai03tcdtl._tableName == null)
				{
					rcmbai03tcdtl._tableName = typeof(rcmbai03tcdtl).Name;
				}
				return rcmbai03tcdtl._tableName;
			}
		}
		/// <summary>
		/// The builder receives a delegate rather than values, so the mapper can run it both when
		/// filling this object from a row and when reading the fields back out for a write.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call pairs a field reference with its typed column; the field's C#
			// type must agree with the column type (long with IntegerColumn, decimal with
			// CurrencyColumn, string with CharColumn, DateTime with DateTimeColumn).
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._rcmbai03tcdtlnum, rcmbai03tcdtl.Columns.RCMBAI03TCDTLNUM);
				objectMapper.MapColumn(ref this._rcmbai03num, rcmbai03tcdtl.Columns.RCMBAI03NUM);
				objectMapper.MapColumn(ref this._rcmbai01num, rcmbai03tcdtl.Columns.RCMBAI01NUM);
				objectMapper.MapColumn(ref this._baitypecode, rcmbai03tcdtl.Columns.BAITYPECODE);
				objectMapper.MapColumn(ref this._baiamt, rcmbai03tcdtl.Columns.BAIAMT);
				objectMapper.MapColumn(ref this._baiitemcount, rcmbai03tcdtl.Columns.BAIITEMCOUNT);
				objectMapper.MapColumn(ref this._baifundstype, rcmbai03tcdtl.Columns.BAIFUNDSTYPE);
				objectMapper.MapColumn(ref this._baiimmedavailamt, rcmbai03tcdtl.Columns.BAIIMMEDAVAILAMT);
				objectMapper.MapColumn(ref this._baionedayavailamt, rcmbai03tcdtl.Columns.BAIONEDAYAVAILAMT);
				objectMapper.MapColumn(ref this._baigtonedayavailamt, rcmbai03tcdtl.Columns.BAIGTONEDAYAVAILAMT);
				objectMapper.MapColumn(ref this._baivaluedate, rcmbai03tcdtl.Columns.BAIVALUEDATE);
				objectMapper.MapColumn(ref this._baivaluetime, rcmbai03tcdtl.Columns.BAIVALUETIME);
				objectMapper.MapColumn(ref this._bainumavaildistr, rcmbai03tcdtl.Columns.BAINUMAVAILDISTR);
			});
		}
		/// <summary>
		/// A key is generated only while rcmbai03tcdtlnum is 0. For example, a new object with key
		/// 0 gets a generated value from KeyGenerator for the given data source, while an object
		/// already holding 42 keeps 42, so a second call never replaces a key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.rcmbai03tcdtlnum == 0L)
			{
				// Assigning through the property rather than the field sends the new key through
				// setFieldIfDifferent like any other change.
				this.rcmbai03tcdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBankAdministrationInstitute3FundsNum);
			}
		}
		/// <summary>
		/// Returning false leaves key generation to the standard path, which here is SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Builds column definitions in the same order as Columns.All, then the indexes, then the
		/// table itself.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition columnDefinition = new ColumnDefinition("rcmbai03tcdtlnum", DataType.Integer);
			columnDefinition.Property = "_rcmbai03tcdtlnum";
			// rcmbai03tcdtlnum is the primary key and is not an identity column, so the database
			// does not assign it; SetMaxnumKey supplies it instead.
			columnDefinition.IsPrimary = true;
			columnDefinition.IsIdentity = false;
			// This key column is the only one given a nonzero MaxNumKey; every other column uses
			// 0.
			columnDefinition.MaxNumKey = 1069;
			ColumnDefinition columnDefinition2 = new ColumnDefinition("rcmbai03num", DataType.Integer);
			columnDefinition2.Property = "_rcmbai03num";
			columnDefinition2.IsPrimary = false;
			columnDefinition2.IsIdentity = false;
			columnDefinition2.MaxNumKey = 0;
			ColumnDefinition columnDefinition3 = new ColumnDefinition("rcmbai01num", DataType.Integer);
			columnDefinition3.Property = "_rcmbai01num";
			columnDefinition3.IsPrimary = false;
			columnDefinition3.IsIdentity = false;
			columnDefinition3.MaxNumKey = 0;
			// The third argument sets the char length to 10, the same length used for
			// baifundstype.
			ColumnDefinition columnDefinition4 = new ColumnDefinition("baitypecode", DataType.Char, 10L);
			columnDefinition4.Property = "_baitypecode";
			columnDefinition4.IsPrimary = false;
			columnDefinition4.IsIdentity = false;
			columnDefinition4.MaxNumKey = 0;
			ColumnDefinition columnDefinition5 = new ColumnDefinition("baiamt", DataType.Currency);
			columnDefinition5.Property = "_baiamt";
			columnDefinition5.IsPrimary = false;
			columnDefinition5.IsIdentity = false;
			columnDefinition5.MaxNumKey = 0;
			ColumnDefinition columnDefinition6 = new ColumnDefinition("baiitemcount", DataType.Integer);
			columnDefinition6.Property = "_baiitemcount";
			columnDefinition6.IsPrimary = false;
			columnDefinition6.IsIdentity = false;
			columnDefinition6.MaxNumKey = 0;
			ColumnDefinition columnDefinition7 = new ColumnDefinition("baifundstype", DataType.Char, 10L);
			columnDefinition7.Property = "_baifundstype";
			columnDefinition7.IsPrimary = false;
			columnDefinition7.IsIdentity = false;
			columnDefinition7.MaxNumKey = 0;
			ColumnDefinition columnDefinition8 = new ColumnDefinition("baiimmedavailamt", DataType.Currency);
			columnDefinition8.Property = "_baiimmedavailamt";
			columnDefinition8.IsPrimary = false;
			columnDefinition8.IsIdentity = false;
			columnDefinition8.MaxNumKey = 0;
			ColumnDefinition columnDefinition9 = new ColumnDefinition("baionedayavailamt", DataType.Currency);
			columnDefinition9.Property = "_baionedayavailamt";
			columnDefinition9.IsPrimary = false;
			columnDefinition9.IsIdentity = false;
			columnDefinition9.MaxNumKey = 0;
			ColumnDefinition columnDefinition10 = new ColumnDefinition("baigtonedayavailamt", DataType.Currency);
			columnDefinition10.Property = "_baigtonedayavailamt";
			columnDefinition10.IsPrimary = false;
			columnDefinition10.IsIdentity = false;
			columnDefinition10.MaxNumKey = 0;
			ColumnDefinition columnDefinition11 = new ColumnDefinition("baivaluedate", DataType.DateTime);
			columnDefinition11.Property = "_baivaluedate";
			columnDefinition11.IsPrimary = false;
			columnDefinition11.IsIdentity = false;
			columnDefinition11.MaxNumKey = 0;
			ColumnDefinition columnDefinition12 = new ColumnDefinition("baivaluetime", DataType.Integer);
			columnDefinition12.Property = "_baivaluetime";
			columnDefinition12.IsPrimary = false;
			columnDefinition12.IsIdentity = false;
			columnDefinition12.MaxNumKey = 0;
			ColumnDefinition columnDefinition13 = new ColumnDefinition("bainumavaildistr", DataType.Integer);
			columnDefinition13.Property = "_bainumavaildistr";
			columnDefinition13.IsPrimary = false;
			columnDefinition13.IsIdentity = false;
			columnDefinition13.MaxNumKey = 0;
			// Three indexes: one on the primary key column and one each on rcmbai03num and
			// rcmbai01num, which supports lookups by those numbers.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("rcmbai03tcdtl1", new ColumnDefinition[]
				{
					columnDefinition
				}, DbSpace.Default)
				{
					// Only the primary-key index is unique; the indexes on rcmbai03num and
					// rcmbai01num allow many rows to share a value.
					IsUnique = true
				},
				new IndexDefinition("rcmbai03tcdtl2", new ColumnDefinition[]
				{
					columnDefinition2
				}, DbSpace.Default),
				new IndexDefinition("rcmbai03tcdtl3", new ColumnDefinition[]
				{
					columnDefinition3
				}, DbSpace.Default)
			};
			// The table gets all thirteen columns, the three indexes, the default DbSpace, this
			// class as its row type and the string "dranerel", passed through as given.
			return new TableDefinition("rcmbai03tcdtl", new ColumnDefinition[]
			{
				columnDefinition,
				columnDefinition2,
				columnDefinition3,
				columnDefinition4,
				columnDefinition5,
				columnDefinition6,
				columnDefinition7,
				columnDefinition8,
				columnDefinition9,
				columnDefinition10,
				columnDefinition11,
				columnDefinition12,
				columnDefinition13
			}, indexes, DbSpace.Default, typeof(rcmbai03tcdtl), "dranerel");
		}
	}
}
