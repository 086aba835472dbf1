/*
 * Maps one row of the lockboxbatch table onto a serializable object with twenty-two instance
 * fields, one per column, each exposed through a property whose setter passes the field by
 * reference and its column name to setFieldIfDifferent. The table definition is built once by
 * initTableDef when the type is first used, and GetTableDefinition hands that same instance to the
 * base class. InitializeColumns registers a delegate that binds each field by reference to its
 * entry in the nested Columns class, whose column objects are created against that same
 * definition. Each column name is written out in the setters, initTableDef, Columns and
 * ColumnNames, so a rename has to touch all of them.
 */
using System;
using Meldanix.Data;
namespace FenteLor{
	/// <summary>
	/// [Serializable] covers the instance fields only; the static table definition and the cached
	/// table name are type-level state and are not part of a serialized instance.
	/// </summary>
	[Serializable]
	public sealed class lockboxbatch : DataObject
	{
		#region Table Definition
		/// <summary>
		/// One definition is built when the type is first touched and shared by every instance; the
		/// nested Columns class also reads this field, and referencing it forces this outer
		/// initializer to run first, so Columns never sees it null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// The base class asks for the definition through this override, and every instance gets
		/// the same object back rather than a fresh copy.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared static built by initTableDef, so nothing is rebuilt per call or
			// per instance.
			return _tableDef;
		}
		#endregion

		#region FIELDS
				/// <summary>
				/// These backing fields are read and written both by the properties below and, by
				/// reference, by the mapper delegate in InitializeColumns, so they cannot be turned
				/// into auto-properties without breaking that mapping.
				/// </summary>
				private Int64 _lockboxnum;
		private Int64 _isbatchnum;
		/// <summary>
		/// batchnum is the only column that initTableDef marks with IsPrimary=true.
		/// </summary>
		private Int64 _batchnum;
		/// <summary>
		/// Date and string fields start at the shared values from Common.Default instead of the
		/// language defaults, while the Int64 and Decimal fields start at zero.
		/// </summary>
		private DateTime _processingdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _postdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private Int64 _paymentcount;
		private Int64 _transactioncount;
		/// <summary>
		/// Decimal fields are declared with DataType.CURRENCY in initTableDef and bound to
		/// CurrencyColumn objects in Columns.
		/// </summary>
		private Decimal _totalamount;
		private Int64 _batchstatus;
		private DateTime _laststatusupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Six separate currency columns, depositavail0 through depositavail5, each with its own
		/// field, property, mapping and column definition rather than an array.
		/// </summary>
		private Decimal _depositavail0;
		private Decimal _depositavail1;
		private Decimal _depositavail2;
		private Decimal _depositavail3;
		private Decimal _depositavail4;
		private Decimal _depositavail5;
		private Int64 _remitcount;
		private Int64 _othercount;
		private Int64 _printitemnum;
		/// <summary>
		/// initTableDef declares this column as STRING with length 20.
		/// </summary>
		private String _alphaisbatchnum = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// initTableDef declares this column as STRING with length 30.
		/// </summary>
		private String _lockextuserid = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _datelocked = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Filled lazily by the TableName getter on first read; it is not assigned anywhere else in
		/// this class.
		/// </summary>
		private static string _tableName;

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Every property follows this pattern: the getter returns the field directly, and the
		/// setter hands the field by reference plus the column name to setFieldIfDifferent, so the
		/// name string has to match the column name in initTableDef.
		/// </summary>
		public Int64 lockboxnum
		{
			get{return _lockboxnum;}
			set{setFieldIfDifferent<Int64>(ref _lockboxnum, value, "lockboxnum");}
		}
		public Int64 isbatchnum
		{
			get{return _isbatchnum;}
			set{setFieldIfDifferent<Int64>(ref _isbatchnum, value, "isbatchnum");}
		}
		/// <summary>
		/// batchnum is the primary key column, yet its setter is the same as every other
		/// property's, with no extra checks applied here.
		/// </summary>
		public Int64 batchnum
		{
			get{return _batchnum;}
			set{setFieldIfDifferent<Int64>(ref _batchnum, value, "batchnum");}
		}
		public DateTime processingdate
		{
			get{return _processingdate;}
			set{setFieldIfDifferent<DateTime>(ref _processingdate, value, "processingdate");}
		}
		public DateTime postdate
		{
			get{return _postdate;}
			set{setFieldIfDifferent<DateTime>(ref _postdate, value, "postdate");}
		}
		/// <summary>
		/// The counts are stored independently; nothing in this class reconciles paymentcount or
		/// transactioncount with remitcount and othercount.
		/// </summary>
		public Int64 paymentcount
		{
			get{return _paymentcount;}
			set{setFieldIfDifferent<Int64>(ref _paymentcount, value, "paymentcount");}
		}
		public Int64 transactioncount
		{
			get{return _transactioncount;}
			set{setFieldIfDifferent<Int64>(ref _transactioncount, value, "transactioncount");}
		}
		/// <summary>
		/// totalamount is stored exactly as set and is not summed from depositavail0 through
		/// depositavail5 anywhere in this class.
		/// </summary>
		public Decimal totalamount
		{
			get{return _totalamount;}
			set{setFieldIfDifferent<Decimal>(ref _totalamount, value, "totalamount");}
		}
		/// <summary>
		/// Setting batchstatus does not update laststatusupdate; a caller that needs both changed
		/// must set each one.
		/// </summary>
		public Int64 batchstatus
		{
			get{return _batchstatus;}
			set{setFieldIfDifferent<Int64>(ref _batchstatus, value, "batchstatus");}
		}
		/// <summary>
		/// Holds whatever value the caller assigns; no property setter in this class writes it as a
		/// side effect.
		/// </summary>
		public DateTime laststatusupdate
		{
			get{return _laststatusupdate;}
			set{setFieldIfDifferent<DateTime>(ref _laststatusupdate, value, "laststatusupdate");}
		}
		/// <summary>
		/// The six depositavail properties are independent values with no ordering or total
		/// enforced between them.
		/// </summary>
		public Decimal depositavail0
		{
			get{return _depositavail0;}
			set{setFieldIfDifferent<Decimal>(ref _depositavail0, value, "depositavail0");}
		}
		public Decimal depositavail1
		{
			get{return _depositavail1;}
			set{setFieldIfDifferent<Decimal>(ref _depositavail1, value, "depositavail1");}
		}
		public Decimal depositavail2
		{
			get{return _depositavail2;}
			set{setFieldIfDifferent<Decimal>(ref _depositavail2, value, "depositavail2");}
		}
		public Decimal depositavail3
		{
			get{return _depositavail3;}
			set{setFieldIfDifferent<Decimal>(ref _depositavail3, value, "depositavail3");}
		}
		public Decimal depositavail4
		{
			get{return _depositavail4;}
			set{setFieldIfDifferent<Decimal>(ref _depositavail4, value, "depositavail4");}
		}
		public Decimal depositavail5
		{
			get{return _depositavail5;}
			set{setFieldIfDifferent<Decimal>(ref _depositavail5, value, "depositavail5");}
		}
		public Int64 remitcount
		{
			get{return _remitcount;}
			set{setFieldIfDifferent<Int64>(ref _remitcount, value, "remitcount");}
		}
		public Int64 othercount
		{
			get{return _othercount;}
			set{setFieldIfDifferent<Int64>(ref _othercount, value, "othercount");}
		}
		public Int64 printitemnum
		{
			get{return _printitemnum;}
			set{setFieldIfDifferent<Int64>(ref _printitemnum, value, "printitemnum");}
		}
		/// <summary>
		/// The property does not trim or check length; only the column definition carries the
		/// 20-character size.
		/// </summary>
		public String alphaisbatchnum
		{
			get{return _alphaisbatchnum;}
			set{setFieldIfDifferent<String>(ref _alphaisbatchnum, value, "alphaisbatchnum");}
		}
		/// <summary>
		/// Setting lockextuserid does not touch datelocked, and neither setter checks the other's
		/// value.
		/// </summary>
		public String lockextuserid
		{
			get{return _lockextuserid;}
			set{setFieldIfDifferent<String>(ref _lockextuserid, value, "lockextuserid");}
		}
		/// <summary>
		/// Like the other dates, datelocked reads as the Common.Default date until it is set or
		/// loaded.
		/// </summary>
		public DateTime datelocked
		{
			get{return _datelocked;}
			set{setFieldIfDifferent<DateTime>(ref _datelocked, value, "datelocked");}
		}


		/// <summary>
		/// The name comes from the CLR type name, not from the "lockboxbatch" literal passed to
		/// TableDefinition, so renaming the class changes this value but not the definition's table
		/// name.
		/// </summary>
		public static string TableName
        {
            get
            {
                // The check has no lock, so two threads reading it for the first time may both
                // compute it, but both produce the same string.
                if (_tableName == null)
                {
                    // typeof(lockboxbatch).Name yields the bare class name without the namespace,
                    // here "lockboxbatch".
                    _tableName = typeof(lockboxbatch).Name;
                }
                // Each later read returns the cached string without calling typeof again.
                return _tableName;
            }
		 }

		#endregion

		/// <summary>
		/// Instead of mapping right away, this registers a delegate with the builder, so the field
		/// bindings run whenever the builder invokes the map action.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The anonymous method captures this, which lets it pass this instance's fields by
			// reference to the mapper each time the action runs.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Each call pairs a backing field with the column object of the same name from
				// Columns; the first reference to Columns triggers that class's static
				// initialization.
				objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
				objectMapper.MapColumn(ref _isbatchnum, Columns.ISBATCHNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _processingdate, Columns.PROCESSINGDATE);
				objectMapper.MapColumn(ref _postdate, Columns.POSTDATE);
				objectMapper.MapColumn(ref _paymentcount, Columns.PAYMENTCOUNT);
				objectMapper.MapColumn(ref _transactioncount, Columns.TRANSACTIONCOUNT);
				// Decimal fields are bound to CurrencyColumn entries, matching their CURRENCY
				// definitions.
				objectMapper.MapColumn(ref _totalamount, Columns.TOTALAMOUNT);
				objectMapper.MapColumn(ref _batchstatus, Columns.BATCHSTATUS);
				objectMapper.MapColumn(ref _laststatusupdate, Columns.LASTSTATUSUPDATE);
				// The six depositavail fields map one to one onto DEPOSITAVAIL0 through
				// DEPOSITAVAIL5; pairing a field with the wrong index would silently swap those
				// amounts.
				objectMapper.MapColumn(ref _depositavail0, Columns.DEPOSITAVAIL0);
				objectMapper.MapColumn(ref _depositavail1, Columns.DEPOSITAVAIL1);
				objectMapper.MapColumn(ref _depositavail2, Columns.DEPOSITAVAIL2);
				objectMapper.MapColumn(ref _depositavail3, Columns.DEPOSITAVAIL3);
				objectMapper.MapColumn(ref _depositavail4, Columns.DEPOSITAVAIL4);
				objectMapper.MapColumn(ref _depositavail5, Columns.DEPOSITAVAIL5);
				objectMapper.MapColumn(ref _remitcount, Columns.REMITCOUNT);
				objectMapper.MapColumn(ref _othercount, Columns.OTHERCOUNT);
				objectMapper.MapColumn(ref _printitemnum, Columns.PRINTITEMNUM);
				// The two string fields map onto CharColumn entries.
				objectMapper.MapColumn(ref _alphaisbatchnum, Columns.ALPHAISBATCHNUM);
				objectMapper.MapColumn(ref _lockextuserid, Columns.LOCKEXTUSERID);
				// The mapping covers the same twenty-two fields, in the same order, as
				// initTableDef and Columns.All.
				objectMapper.MapColumn(ref _datelocked, Columns.DATELOCKED);

			});
		}

		/// <inheritdoc/>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <inheritdoc/>
		public override bool UseNonStandardKeyGeneration
		{
			// Always false, so this table stays on the standard key path; every column definition
			// in initTableDef also sets MaxNumKey to 0.
			get { return false; }
		}

		/// <summary>
		/// Each call builds a new definition; inside this class it is called once, from the static
		/// _tableDef initializer.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Array order matters because the index below refers to entries by position:
			// columns[0] is lockboxnum and columns[4] is postdate (0 lockboxnum, 1 isbatchnum, 2
			// batchnum, 3 processingdate, 4 postdate), so inserting or reordering entries would
			// quietly change which columns lockboxbatch1 covers. Each Property value names the
			// matching backing field, and only batchnum sets IsPrimary=true.
			var columns = new [] {
						new ColumnDefinition("lockboxnum", Meldanix.Data.DataType.LONG){ Property="_lockboxnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("isbatchnum", Meldanix.Data.DataType.LONG){ Property="_isbatchnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("batchnum", Meldanix.Data.DataType.LONG){ Property="_batchnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("processingdate", Meldanix.Data.DataType.DATETIME){ Property="_processingdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("postdate", Meldanix.Data.DataType.DATETIME){ Property="_postdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("paymentcount", Meldanix.Data.DataType.LONG){ Property="_paymentcount", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("transactioncount", Meldanix.Data.DataType.LONG){ Property="_transactioncount", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("totalamount", Meldanix.Data.DataType.CURRENCY){ Property="_totalamount", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("batchstatus", Meldanix.Data.DataType.LONG){ Property="_batchstatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("laststatusupdate", Meldanix.Data.DataType.DATETIME){ Property="_laststatusupdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("depositavail0", Meldanix.Data.DataType.CURRENCY){ Property="_depositavail0", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("depositavail1", Meldanix.Data.DataType.CURRENCY){ Property="_depositavail1", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("depositavail2", Meldanix.Data.DataType.CURRENCY){ Property="_depositavail2", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("depositavail3", Meldanix.Data.DataType.CURRENCY){ Property="_depositavail3", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("depositavail4", Meldanix.Data.DataType.CURRENCY){ Property="_depositavail4", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("depositavail5", Meldanix.Data.DataType.CURRENCY){ Property="_depositavail5", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("remitcount", Meldanix.Data.DataType.LONG){ Property="_remitcount", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("othercount", Meldanix.Data.DataType.LONG){ Property="_othercount", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("printitemnum", Meldanix.Data.DataType.LONG){ Property="_printitemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("alphaisbatchnum", Meldanix.Data.DataType.STRING, 20){ Property="_alphaisbatchnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("lockextuserid", Meldanix.Data.DataType.STRING, 30){ Property="_lockextuserid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
						new ColumnDefinition("datelocked", Meldanix.Data.DataType.DATETIME){ Property="_datelocked", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
					};

			// The definition ties together the table name, the columns, one index, the storage
			// area for table and index, the mapped CLR type, and the "dranerel" value passed as the
			// last argument.
			var tableDef = new TableDefinition
				(
					"lockboxbatch",
					columns,
					new [] {
						new IndexDefinition("lockboxbatch1", new ColumnDefinition[]
                        {
							columns[0],
							columns[4],
						}, Meldanix.Data.DbSpace.BULK_STORAGE)
					},
					Meldanix.Data.DbSpace.BULK_STORAGE,
					typeof(lockboxbatch),
					"dranerel"
				);

			// The result is assigned to the static _tableDef, which both GetTableDefinition and
			// the Columns entries use.
			return tableDef;
		}

		/// <summary>
		/// Field initializers, including the Common.Default dates and strings, run before this base
		/// constructor call, so a new instance starts with zero numbers and those defaults.
		/// </summary>
		public lockboxbatch():base()
		{
		}

		/// <summary>
        /// This class defines table columns objects for each column in table
		/// </summary>
		public static class Columns
		{
			///<summary>IntegerColumn represents lockboxnum</summary>
			public static readonly Meldanix.Data.IntegerColumn LOCKBOXNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lockboxnum", _tableDef);			///<summary>IntegerColumn represents isbatchnum</summary>
			/// <summary>
			/// Each entry is created from a column name plus the shared _tableDef, so the name
			/// string must match a column name in initTableDef exactly.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ISBATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("isbatchnum", _tableDef);			///<summary>IntegerColumn represents batchnum</summary>
			public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);			///<summary>DateTimeColumn represents processingdate</summary>
			public static readonly Meldanix.Data.DateTimeColumn PROCESSINGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("processingdate", _tableDef);			///<summary>DateTimeColumn represents postdate</summary>
			public static readonly Meldanix.Data.DateTimeColumn POSTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("postdate", _tableDef);			///<summary>IntegerColumn represents paymentcount</summary>
			public static readonly Meldanix.Data.IntegerColumn PAYMENTCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("paymentcount", _tableDef);			///<summary>IntegerColumn represents transactioncount</summary>
			public static readonly Meldanix.Data.IntegerColumn TRANSACTIONCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("transactioncount", _tableDef);			///<summary>CurrencyColumn represents totalamount</summary>
			/// <summary>
			/// TOTALAMOUNT and the DEPOSITAVAIL entries use CurrencyColumn to match their CURRENCY
			/// definitions, while the long columns use IntegerColumn.
			/// </summary>
			public static readonly Meldanix.Data.CurrencyColumn TOTALAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("totalamount", _tableDef);			///<summary>IntegerColumn represents batchstatus</summary>
			public static readonly Meldanix.Data.IntegerColumn BATCHSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchstatus", _tableDef);			///<summary>DateTimeColumn represents laststatusupdate</summary>
			public static readonly Meldanix.Data.DateTimeColumn LASTSTATUSUPDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("laststatusupdate", _tableDef);			///<summary>CurrencyColumn represents depositavail0</summary>
			/// <summary>
			/// The six deposit columns are separate static objects, created in order from
			/// depositavail0 to depositavail5.
			/// </summary>
			public static readonly Meldanix.Data.CurrencyColumn DEPOSITAVAIL0 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("depositavail0", _tableDef);			///<summary>CurrencyColumn represents depositavail1</summary>
			public static readonly Meldanix.Data.CurrencyColumn DEPOSITAVAIL1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("depositavail1", _tableDef);			///<summary>CurrencyColumn represents depositavail2</summary>
			public static readonly Meldanix.Data.CurrencyColumn DEPOSITAVAIL2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("depositavail2", _tableDef);			///<summary>CurrencyColumn represents depositavail3</summary>
			public static readonly Meldanix.Data.CurrencyColumn DEPOSITAVAIL3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("depositavail3", _tableDef);			///<summary>CurrencyColumn represents depositavail4</summary>
			public static readonly Meldanix.Data.CurrencyColumn DEPOSITAVAIL4 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("depositavail4", _tableDef);			///<summary>CurrencyColumn represents depositavail5</summary>
			public static readonly Meldanix.Data.CurrencyColumn DEPOSITAVAIL5 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("depositavail5", _tableDef);			///<summary>IntegerColumn represents remitcount</summary>
			public static readonly Meldanix.Data.IntegerColumn REMITCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("remitcount", _tableDef);			///<summary>IntegerColumn represents othercount</summary>
			public static readonly Meldanix.Data.IntegerColumn OTHERCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("othercount", _tableDef);			///<summary>IntegerColumn represents printitemnum</summary>
			public static readonly Meldanix.Data.IntegerColumn PRINTITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("printitemnum", _tableDef);			///<summary>CharColumn represents alphaisbatchnum</summary>
			/// <summary>
			/// The two string columns are created as CharColumn objects.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn ALPHAISBATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("alphaisbatchnum", _tableDef);			///<summary>CharColumn represents lockextuserid</summary>
			public static readonly Meldanix.Data.CharColumn LOCKEXTUSERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("lockextuserid", _tableDef);			///<summary>DateTimeColumn represents datelocked</summary>
			/// <summary>
			/// Static fields initialize in textual order, so All, which lists every column object,
			/// has to stay after this last one; moving it higher would give it null entries.
			/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn DATELOCKED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datelocked", _tableDef);
			///<summary>AllColumns represents all columns in the lockboxbatch table</summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {LOCKBOXNUM,ISBATCHNUM,BATCHNUM,PROCESSINGDATE,POSTDATE,PAYMENTCOUNT,TRANSACTIONCOUNT,TOTALAMOUNT,BATCHSTATUS,LASTSTATUSUPDATE,DEPOSITAVAIL0,DEPOSITAVAIL1,DEPOSITAVAIL2,DEPOSITAVAIL3,DEPOSITAVAIL4,DEPOSITAVAIL5,REMITCOUNT,OTHERCOUNT,PRINTITEMNUM,ALPHAISBATCHNUM,LOCKEXTUSERID,DATELOCKED});
		}

		/// <summary>
		/// This class defines the Database Column Names associated with the table
		/// </summary>
		public static class ColumnNames
		{
			///<summary>The column name for LOCKBOXNUM</summary>
			public const string LOCKBOXNUM = "lockboxnum";
			///<summary>The column name for ISBATCHNUM</summary>
			public const string ISBATCHNUM = "isbatchnum";
			///<summary>The column name for BATCHNUM</summary>
			public const string BATCHNUM = "batchnum";
			///<summary>The column name for PROCESSINGDATE</summary>
			public const string PROCESSINGDATE = "processingdate";
			///<summary>The column name for POSTDATE</summary>
			public const string POSTDATE = "postdate";
			///<summary>The column name for PAYMENTCOUNT</summary>
			public const string PAYMENTCOUNT = "paymentcount";
			///<summary>The column name for TRANSACTIONCOUNT</summary>
			public const string TRANSACTIONCOUNT = "transactioncount";
			///<summary>The column name for TOTALAMOUNT</summary>
			public const string TOTALAMOUNT = "totalamount";
			///<summary>The column name for BATCHSTATUS</summary>
			public const string BATCHSTATUS = "batchstatus";
			///<summary>The column name for LASTSTATUSUPDATE</summary>
			public const string LASTSTATUSUPDATE = "laststatusupdate";
			///<summary>The column name for DEPOSITAVAIL0</summary>
			public const string DEPOSITAVAIL0 = "depositavail0";
			///<summary>The column name for DEPOSITAVAIL1</summary>
			public const string DEPOSITAVAIL1 = "depositavail1";
			///<summary>The column name for DEPOSITAVAIL2</summary>
			public const string DEPOSITAVAIL2 = "depositavail2";
			///<summary>The column name for DEPOSITAVAIL3</summary>
			public const string DEPOSITAVAIL3 = "depositavail3";
			///<summary>The column name for DEPOSITAVAIL4</summary>
			public const string DEPOSITAVAIL4 = "depositavail4";
			///<summary>The column name for DEPOSITAVAIL5</summary>
			public const string DEPOSITAVAIL5 = "depositavail5";
			///<summary>The column name for REMITCOUNT</summary>
			public const string REMITCOUNT = "remitcount";
			///<summary>The column name for OTHERCOUNT</summary>
			public const string OTHERCOUNT = "othercount";
			///<summary>The column name for PRINTITEMNUM</summary>
			public const string PRINTITEMNUM = "printitemnum";
			///<summary>The column name for ALPHAISBATCHNUM</summary>
			public const string ALPHAISBATCHNUM = "alphaisbatchnum";
			///<summary>The column name for LOCKEXTUSERID</summary>
			public const string LOCKEXTUSERID = "lockextuserid";
			///<summary>The column name for DATELOCKED</summary>
			public const string DATELOCKED = "datelocked";
		}
	}
}
