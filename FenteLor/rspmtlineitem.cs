/*
 * Maps one row of the rspmtlineitem table onto a DataObject whose fields hold a line's quantity,
 * amount, date, text and number links. initTableDef runs once, from a static field initializer,
 * and builds the column and index layout. Every instance returns that same layout from
 * GetTableDefinition, and the nested Columns class builds its typed column handles from it.
 * InitializeColumns binds each private field by reference to one of those handles. Property
 * setters pass changes through setFieldIfDifferent. SetMaxnumKey fills in the key from
 * KeyGenerator only while it is still zero.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// rspmtlineitem object for mapped table 'rspmtlineitem'.
	/// </summary>
	[Serializable]
	public sealed class rspmtlineitem : DataObject
	{
		#region Member Variables

		/// <summary>
		/// The table layout is built once per process, when the static initializer calls
		/// initTableDef. Columns reads this field to create its handles. That works only because
		/// initTableDef never touches Columns: if it did, Columns would read this field before it
		/// was assigned and get null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Primary key. A value of 0 marks a key that has not been assigned yet, and SetMaxnumKey
		/// tests for exactly that value.
		/// </summary>
		private long _lineitemnum;
		private long _linequantity;
		private decimal _lineamount;
		/// <summary>
		/// The date and text fields start from the shared Common.Default values instead of the
		/// type's own zero value, so a new unsaved object carries those defaults in its non-key
		/// columns.
		/// </summary>
		private DateTime _transactiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _instrumentnum;
		private long _feetypenum;
		private long _feetyperevnum;
		private long _rsreceiptnum;
		/// <summary>
		/// Declared as a Char column of size 250 in initTableDef. Neither this field nor its setter
		/// trims the text or checks its length.
		/// </summary>
		private string _lineitemtext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Filled on the first read of TableName and cached after that.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Constructors

		public rspmtlineitem()
		{
		}

		#endregion

		#region Public Methods

		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the one shared static definition, not a copy for this instance, so callers
			// must not change it.
			return _tableDef;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Object property for lineitemnum. <br/>
		/// Datatype: number<br/>
		/// </summary>
		public long lineitemnum
		{
			get { return _lineitemnum; }
			set
			{
				// Like every setter in this class, it does not assign the field directly. It hands
				// the field by reference, the new value and the column name to
				// setFieldIfDifferent, and the name matches ColumnNames.LINEITEMNUM. Setting the
				// key to a non-zero value before SetMaxnumKey runs stops a key from being
				// generated.
				setFieldIfDifferent(ref _lineitemnum, value, "lineitemnum");
			}
		}
		/// <summary>
		/// Object property for linequantity. <br/>
		/// Datatype: number<br/>
		/// The number of items of one line<br/>
		/// </summary>
		public long linequantity
		{
			get { return _linequantity; }
			set
			{
				setFieldIfDifferent(ref _linequantity, value, "linequantity");
			}
		}
		/// <summary>
		/// Object property for lineamount. <br/>
		/// Datatype: decimal<br/>
		/// Total cost of one line based on line's quantity and a single line's item amount.<br/>
		/// </summary>
		public decimal lineamount
		{
			get { return _lineamount; }
			set
			{
				// Stored in a Currency column. Nothing in this class works this value out from
				// linequantity, so callers must set it themselves and keep it consistent with the
				// quantity.
				setFieldIfDifferent(ref _lineamount, value, "lineamount");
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
		/// Object property for instrumentnum. <br/>
		/// Datatype: number<br/>
		/// </summary>
		public long instrumentnum
		{
			get { return _instrumentnum; }
			set
			{
				setFieldIfDifferent(ref _instrumentnum, value, "instrumentnum");
			}
		}
		/// <summary>
		/// Object property for feetypenum. <br/>
		/// Datatype: number<br/>
		/// </summary>
		public long feetypenum
		{
			get { return _feetypenum; }
			set
			{
				setFieldIfDifferent(ref _feetypenum, value, "feetypenum");
			}
		}
		/// <summary>
		/// Object property for feetyperevnum. <br/>
		/// Datatype: number<br/>
		/// The current revision of specific fee types (use changing fee types per receipt)<br/>
		/// </summary>
		public long feetyperevnum
		{
			get { return _feetyperevnum; }
			set
			{
				setFieldIfDifferent(ref _feetyperevnum, value, "feetyperevnum");
			}
		}
		/// <summary>
		/// Object property for rsreceiptnum. <br/>
		/// Datatype: number<br/>
		/// identifying receipt used to look up lineitem<br/>
		/// </summary>
		public long rsreceiptnum
		{
			get { return _rsreceiptnum; }
			set
			{
				setFieldIfDifferent(ref _rsreceiptnum, value, "rsreceiptnum");
			}
		}
		/// <summary>
		/// Object property for lineitemtext. <br/>
		/// Datatype: char<br/>
		/// Size: 250<br/>
		/// </summary>
		public string lineitemtext
		{
			get { return _lineitemtext; }
			set
			{
				setFieldIfDifferent(ref _lineitemtext, value, "lineitemtext");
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
				// The result is the class name, "rspmtlineitem", which today equals the table name
				// passed to TableDefinition. Renaming the class would change this property but not
				// the mapped table.
				if(_tableName == null)
				{
					_tableName = typeof(rspmtlineitem).Name;
				}
				return _tableName;
			}
		}

		#endregion // DataObject Properties

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is bound by reference to its typed column handle, one call per column, in
			// the same order as the columns array. A field left out of this lambda is not bound to
			// its column.
			builder.SetMapAction(objectMapper =>
				{
					{
						objectMapper.MapColumn(ref _lineitemnum, Columns.LINEITEMNUM);
						objectMapper.MapColumn(ref _linequantity, Columns.LINEQUANTITY);
						objectMapper.MapColumn(ref _lineamount, Columns.LINEAMOUNT);
						objectMapper.MapColumn(ref _transactiondate, Columns.TRANSACTIONDATE);
						objectMapper.MapColumn(ref _instrumentnum, Columns.INSTRUMENTNUM);
						objectMapper.MapColumn(ref _feetypenum, Columns.FEETYPENUM);
						objectMapper.MapColumn(ref _feetyperevnum, Columns.FEETYPEREVNUM);
						objectMapper.MapColumn(ref _rsreceiptnum, Columns.RSRECEIPTNUM);
						objectMapper.MapColumn(ref _lineitemtext, Columns.LINEITEMTEXT);
					}
				});
		}

		#region Methods - Max Key

		public override void SetMaxnumKey(string dataSourceName)
		{
            // A key is generated only while the key is still 0. For example, a new object with
            // lineitemnum 0 gets a key from KeyGenerator. An object whose lineitemnum was already
            // set to 57 keeps 57, and so does any other non-zero value, including a negative one.
            // Calling this a second time does not replace a key that is already assigned.
            if(this.lineitemnum == (long)0)
			{
				lineitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LineItemNum);
			}
		}

		/// <summary>
		/// Returns false for every instance of this class.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Table Definition Creation

		internal static TableDefinition initTableDef()
		{
			// The order of this array matters: the indexes below pick columns by position, and the
			// same order is repeated in InitializeColumns and in Columns.All.
			ColumnDefinition[] columns =
                {
                    new ColumnDefinition("lineitemnum", DataType.Integer)
		            {
		                // Property names the private field by its exact spelling, so renaming
		                // _lineitemnum means updating this string as well. This key column is the
		                // only one here with a non-zero MaxNumKey.
		                Property = "_lineitemnum",
		                IsPrimary = true,
		                IsIdentity = false,
		                MaxNumKey = 422
		            },
                    new ColumnDefinition("linequantity", DataType.Integer)
                {
                    Property = "_linequantity",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("lineamount", DataType.Currency)
                {
                    Property = "_lineamount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("transactiondate", DataType.DateTime)
                {
                    Property = "_transactiondate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("instrumentnum", DataType.Integer)
                {
                    Property = "_instrumentnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("feetypenum", DataType.Integer)
                {
                    Property = "_feetypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("feetyperevnum", DataType.Integer)
                {
                    Property = "_feetyperevnum",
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
                    new ColumnDefinition("lineitemtext", DataType.Char, 250)
                {
                    Property = "_lineitemtext",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                };

			// The indexes use array positions: 0 is lineitemnum, 3 is transactiondate, 5 is
			// feetypenum, 6 is feetyperevnum and 7 is rsreceiptnum. So rspmtlineitem2 leads with
			// the date, and rspmtlineitem3 leads with feetypenum and feetyperevnum and puts the
			// date third. Inserting a column before position 8 would quietly move these indexes
			// onto different columns.
			IndexDefinition[] indexes =
                {
                    new IndexDefinition("rspmtlineitem1", new[] { columns[0] }, DbSpace.Table) {IsUnique = true},
					new IndexDefinition("rspmtlineitem2", new[] { columns[3], columns[5], columns[6], columns[7] }, DbSpace.Table),
					new IndexDefinition("rspmtlineitem3", new[] { columns[5], columns[6], columns[3], columns[7] }, DbSpace.Table),
                };

			// Pairs the table name with this class's type and places both the table and its
			// indexes in DbSpace.Table.
			return new TableDefinition("rspmtlineitem", columns, indexes, DbSpace.Table, typeof(rspmtlineitem), "dranerel");
		}

		#endregion // Table Definition

        /// <summary>
        /// Holds typed column handles. Each one is created from its ColumnNames constant together
        /// with _tableDef, so the first use of this class depends on _tableDef already being built.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn LINEITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LINEITEMNUM, _tableDef);
            public static readonly IntegerColumn LINEQUANTITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LINEQUANTITY, _tableDef);
            public static readonly CurrencyColumn LINEAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.LINEAMOUNT, _tableDef);
            public static readonly DateTimeColumn TRANSACTIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.TRANSACTIONDATE, _tableDef);
            public static readonly IntegerColumn INSTRUMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTRUMENTNUM, _tableDef);
            public static readonly IntegerColumn FEETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FEETYPENUM, _tableDef);
            public static readonly IntegerColumn FEETYPEREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FEETYPEREVNUM, _tableDef);
            public static readonly IntegerColumn RSRECEIPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RSRECEIPTNUM, _tableDef);
            public static readonly CharColumn LINEITEMTEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.LINEITEMTEXT, _tableDef);
            /// <summary>
            /// Lists every handle in the same order as the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    LINEITEMNUM,
                    LINEQUANTITY,
                    LINEAMOUNT,
                    TRANSACTIONDATE,
                    INSTRUMENTNUM,
                    FEETYPENUM,
                    FEETYPEREVNUM,
                    RSRECEIPTNUM,
                    LINEITEMTEXT
                });
        }

        /// <summary>
        /// These strings repeat the column names given in initTableDef and the names passed to
        /// setFieldIfDifferent. All three copies must stay identical.
        /// </summary>
        public static class ColumnNames
        {
            public const string LINEITEMNUM = "lineitemnum";
            public const string LINEQUANTITY = "linequantity";
            public const string LINEAMOUNT = "lineamount";
            public const string TRANSACTIONDATE = "transactiondate";
            public const string INSTRUMENTNUM = "instrumentnum";
            public const string FEETYPENUM = "feetypenum";
            public const string FEETYPEREVNUM = "feetyperevnum";
            public const string RSRECEIPTNUM = "rsreceiptnum";
            public const string LINEITEMTEXT = "lineitemtext";
        }

		}
}
