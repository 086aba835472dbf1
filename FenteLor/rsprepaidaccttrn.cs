/*
 * Maps one row of the rsprepaidaccttrn table, a single transaction with a date, a description,
 * debit, credit and balance amounts, and account and receipt numbers, onto a DataObject. The
 * static initializer calls initTableDef once, and that shared layout feeds GetTableDefinition and
 * the typed handles in Columns. InitializeColumns binds each private field by reference to its
 * handle, and property setters route changes through setFieldIfDifferent. SetMaxnumKey gives
 * ppaccttransnum a generated key only while it is still zero.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// rsprepaidaccttrn object for mapped table 'rsprepaidaccttrn'.
	/// </summary>
	[Serializable]
	public sealed class rsprepaidaccttrn : DataObject
	{
		#region Member Variables

		/// <summary>
		/// The layout is built once, when the static initializer runs. Columns reads this field
		/// while creating its handles, and that works because initTableDef itself never refers to
		/// Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Primary key. The value 0 means no key has been assigned yet, and SetMaxnumKey relies on
		/// that.
		/// </summary>
		private long _ppaccttransnum;
		/// <summary>
		/// The date and description start from the Common.Default values instead of the type's own
		/// zero value.
		/// </summary>
		private DateTime _transactiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _transactiondesc = Common.Default.ONBASE_DEFAULT_STRING;
		private decimal _debitamount;
		private decimal _creditamount;
		/// <summary>
		/// This class never derives the balance from debitamount or creditamount. All three amounts
		/// are stored exactly as callers set them.
		/// </summary>
		private decimal _balanceamount;
		private long _rsaccountnum;
		private long _rsreceiptnum;
		/// <summary>
		/// Filled lazily by TableName.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Constructors

		public rsprepaidaccttrn()
		{
		}

		#endregion

		#region Public Methods

		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns this same static definition.
			return _tableDef;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Object property for ppaccttransnum. <br/>
		/// Datatype: number<br/>
		/// </summary>
		public long ppaccttransnum
		{
			get { return _ppaccttransnum; }
			set
			{
				// The setter goes through setFieldIfDifferent with the column name, not a direct
				// assignment. Any non-zero value set here before SetMaxnumKey runs is kept as the
				// key.
				setFieldIfDifferent(ref _ppaccttransnum, value, "ppaccttransnum");
			}
		}
		/// <summary>
		/// Object property for transactiondate. <br/>
		/// Datatype: datetime<br/>
		/// </summary>
		public DateTime transactiondate
		{
			get { return _transactiondate; }
			set
			{
				setFieldIfDifferent(ref _transactiondate, value, "transactiondate");
			}
		}
		/// <summary>
		/// Object property for transactiondesc. <br/>
		/// Datatype: char<br/>
		/// Size: 250<br/>
		/// </summary>
		public string transactiondesc
		{
			get { return _transactiondesc; }
			set
			{
				// Declared as Char 250 in initTableDef. The setter does not check or shorten
				// longer text.
				setFieldIfDifferent(ref _transactiondesc, value, "transactiondesc");
			}
		}
		/// <summary>
		/// Object property for debitamount. <br/>
		/// Datatype: decimal<br/>
		/// </summary>
		public decimal debitamount
		{
			get { return _debitamount; }
			set
			{
				setFieldIfDifferent(ref _debitamount, value, "debitamount");
			}
		}
		/// <summary>
		/// Object property for creditamount. <br/>
		/// Datatype: decimal<br/>
		/// </summary>
		public decimal creditamount
		{
			get { return _creditamount; }
			set
			{
				setFieldIfDifferent(ref _creditamount, value, "creditamount");
			}
		}
		/// <summary>
		/// Object property for balanceamount. <br/>
		/// Datatype: decimal<br/>
		/// </summary>
		public decimal balanceamount
		{
			get { return _balanceamount; }
			set
			{
				// This is a stored column, not a computed one. Keeping it consistent with earlier
				// transactions for the same rsaccountnum is up to the caller.
				setFieldIfDifferent(ref _balanceamount, value, "balanceamount");
			}
		}
		/// <summary>
		/// Object property for rsaccountnum. <br/>
		/// Datatype: number<br/>
		/// Id of the client's account number<br/>
		/// </summary>
		public long rsaccountnum
		{
			get { return _rsaccountnum; }
			set
			{
				setFieldIfDifferent(ref _rsaccountnum, value, "rsaccountnum");
			}
		}
		/// <summary>
		/// Object property for rsreceiptnum. <br/>
		/// Datatype: number<br/>
		/// Id of the receipt for the transaction<br/>
		/// </summary>
		public long rsreceiptnum
		{
			get { return _rsreceiptnum; }
			set
			{
				setFieldIfDifferent(ref _rsreceiptnum, value, "rsreceiptnum");
			}
		}

		#endregion // Public Properties

		#region DataObject Properties

		/// <summary>
		/// Returns the table name the object maps to.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(rsprepaidaccttrn).Name;
				}
				// Returns the class name, "rsprepaidaccttrn", which matches the table name passed
				// in initTableDef.
				return _tableName;
			}
		}

		#endregion // DataObject Properties

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds the eight fields by reference to their column handles, in the same order as
			// the columns array. A new column must be added both here and in initTableDef.
			builder.SetMapAction(objectMapper =>
				{
					{
						objectMapper.MapColumn(ref _ppaccttransnum, Columns.PPACCTTRANSNUM);
						objectMapper.MapColumn(ref _transactiondate, Columns.TRANSACTIONDATE);
						objectMapper.MapColumn(ref _transactiondesc, Columns.TRANSACTIONDESC);
						objectMapper.MapColumn(ref _debitamount, Columns.DEBITAMOUNT);
						objectMapper.MapColumn(ref _creditamount, Columns.CREDITAMOUNT);
						objectMapper.MapColumn(ref _balanceamount, Columns.BALANCEAMOUNT);
						objectMapper.MapColumn(ref _rsaccountnum, Columns.RSACCOUNTNUM);
						objectMapper.MapColumn(ref _rsreceiptnum, Columns.RSRECEIPTNUM);
					}
				});
		}

		#region Methods - Max Key

		public override void SetMaxnumKey(string dataSourceName)
		{
            // A key is requested from KeyGenerator only when ppaccttransnum is 0. For example, an
            // object still at 0 gets a generated key, while one already set to 1200 keeps 1200.
            // Calling this again after a key has been assigned changes nothing.
            if(this.ppaccttransnum == (long)0)
			{
				ppaccttransnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PPAcctTransNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			// Returns false for every instance of this class.
			get { return false; }
		}

		#endregion

		#region Table Definition Creation

		internal static TableDefinition initTableDef()
		{
			// The position of each column in this array matters, because the index below picks
			// columns[0] by index, and InitializeColumns and Columns.All use the same order.
			ColumnDefinition[] columns =
                {
                    new ColumnDefinition("ppaccttransnum", DataType.Integer)
		            {
		                // Property holds the private field's exact name. The key is the only
		                // column here with a non-zero MaxNumKey.
		                Property = "_ppaccttransnum",
		                IsPrimary = true,
		                IsIdentity = false,
		                MaxNumKey = 424
		            },
                    new ColumnDefinition("transactiondate", DataType.DateTime)
                {
                    Property = "_transactiondate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("transactiondesc", DataType.Char, 250)
                {
                    Property = "_transactiondesc",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("debitamount", DataType.Currency)
                {
                    Property = "_debitamount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("creditamount", DataType.Currency)
                {
                    Property = "_creditamount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("balanceamount", DataType.Currency)
                {
                    Property = "_balanceamount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("rsaccountnum", DataType.Integer)
                {
                    Property = "_rsaccountnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("rsreceiptnum", DataType.Integer)
                {
                    Property = "_rsreceiptnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                };

			// Only the key, at position 0, is indexed, and that index is unique. Neither
			// rsaccountnum nor rsreceiptnum has an index defined in this table layout.
			IndexDefinition[] indexes =
                {
                    new IndexDefinition("rsprepaidaccttrn1", new[] { columns[0] }, DbSpace.Table) {IsUnique = true},
                };

			// Places both the table and its index in DbSpace.Table and ties the layout to this
			// class's type.
			return new TableDefinition("rsprepaidaccttrn", columns, indexes, DbSpace.Table, typeof(rsprepaidaccttrn), "dranerel");
		}

		#endregion // Table Definition

        /// <summary>
        /// Typed column handles, each created from a ColumnNames constant and _tableDef. They are
        /// what InitializeColumns binds the fields to.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PPACCTTRANSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PPACCTTRANSNUM, _tableDef);
            public static readonly DateTimeColumn TRANSACTIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.TRANSACTIONDATE, _tableDef);
            public static readonly CharColumn TRANSACTIONDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.TRANSACTIONDESC, _tableDef);
            public static readonly CurrencyColumn DEBITAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.DEBITAMOUNT, _tableDef);
            public static readonly CurrencyColumn CREDITAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.CREDITAMOUNT, _tableDef);
            public static readonly CurrencyColumn BALANCEAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.BALANCEAMOUNT, _tableDef);
            public static readonly IntegerColumn RSACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RSACCOUNTNUM, _tableDef);
            public static readonly IntegerColumn RSRECEIPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RSRECEIPTNUM, _tableDef);
            /// <summary>
            /// Lists all eight handles in the same order as the columns array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    PPACCTTRANSNUM,
                    TRANSACTIONDATE,
                    TRANSACTIONDESC,
                    DEBITAMOUNT,
                    CREDITAMOUNT,
                    BALANCEAMOUNT,
                    RSACCOUNTNUM,
                    RSRECEIPTNUM
                });
        }

        /// <summary>
        /// These strings must match the names given to the column definitions in initTableDef and
        /// to setFieldIfDifferent.
        /// </summary>
        public static class ColumnNames
        {
            public const string PPACCTTRANSNUM = "ppaccttransnum";
            public const string TRANSACTIONDATE = "transactiondate";
            public const string TRANSACTIONDESC = "transactiondesc";
            public const string DEBITAMOUNT = "debitamount";
            public const string CREDITAMOUNT = "creditamount";
            public const string BALANCEAMOUNT = "balanceamount";
            public const string RSACCOUNTNUM = "rsaccountnum";
            public const string RSRECEIPTNUM = "rsreceiptnum";
        }

		}
}
