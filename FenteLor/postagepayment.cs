/*
 * Maps one row of the postagepayment table onto an object, using the same arrangement of fields,
 * properties, mapper and a static TableDefinition as the other postage tables. Its key is
 * composite: popurchasenum and ponum are both marked primary. SetMaxnumKey does nothing, so
 * neither value is generated here and both come from the caller. The table is placed in
 * DbSpace.DYNTAB instead of MAIN.
 */
using System;
using Meldanix.Data;


namespace FenteLor {

	[Serializable()]
	public sealed class postagepayment : DataObject {
		/// <summary>
		/// defines all the columns that can be used in WHERE, ORDER BY, etc. clauses
		/// </summary>
		public static class Columns {
			/// <summary>
			/// popurchasenum has the same name and INTEGER type as the generated key of
			/// postagepurchase, but no index or constraint here ties the two tables together.
			/// </summary>
			public static readonly IntegerColumn POPURCHASENUM = DatabaseColumn.Create<IntegerColumn>("popurchasenum", _tableDef);
			public static readonly CharColumn PONUM = DatabaseColumn.Create<CharColumn>("ponum", _tableDef);
			public static readonly CharColumn PAYMETHOD = DatabaseColumn.Create<CharColumn>("paymethod", _tableDef);
			public static readonly DateTimeColumn PAYMENTDATE = DatabaseColumn.Create<DateTimeColumn>("paymentdate", _tableDef);
			public static readonly IntegerColumn PAYMENTAMOUNT = DatabaseColumn.Create<IntegerColumn>("paymentamount", _tableDef);
			/// <summary>
			/// All is assigned after the five columns above because static initializers run in
			/// textual order; moving it up would pass nulls to Create.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(POPURCHASENUM, PONUM, PAYMETHOD, PAYMENTDATE, PAYMENTAMOUNT);
		}
		/// <summary>
		/// declares a public constant string that represents a column name for each column
		/// </summary>
		public static class ColumnNames {
			public const string POPURCHASENUM = "popurchasenum";
			public const string PONUM = "ponum";
			public const string PAYMETHOD = "paymethod";
			public const string PAYMENTDATE = "paymentdate";
			public const string PAYMENTAMOUNT = "paymentamount";
		}
		private long _popurchasenum = Common.Default.ONBASE_DEFAULT_INT;
		private string _ponum = Common.Default.ONBASE_DEFAULT_STRING;
		private string _paymethod = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _paymentdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// paymentamount is a long backed by an INTEGER column, so only whole numbers can be
		/// stored.
		/// </summary>
		private long _paymentamount = Common.Default.ONBASE_DEFAULT_INT;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long popurchasenum {
			get {
				return _popurchasenum;
			}
			set {
				setFieldIfDifferent<long>( ref _popurchasenum, value, "popurchasenum" );
			}
		}
		public string ponum {
			get {
				return _ponum;
			}
			set {
				setFieldIfDifferent<string>( ref _ponum, value, "ponum" );
			}
		}
		public string paymethod {
			get {
				return _paymethod;
			}
			set {
				setFieldIfDifferent<string>( ref _paymethod, value, "paymethod" );
			}
		}
		public DateTime paymentdate {
			get {
				return _paymentdate;
			}
			set {
				setFieldIfDifferent<DateTime>( ref _paymentdate, value, "paymentdate" );
			}
		}
		public long paymentamount {
			get {
				return _paymentamount;
			}
			set {
				setFieldIfDifferent<long>( ref _paymentamount, value, "paymentamount" );
			}
		}
		/// <summary>
		/// Returns the table name of the postagepayment table
		/// </summary>
		static private string _tableName;
		static public string TableName {
			get {
				// Cached from the class name on first read, which matches the "postagepayment"
				// string given to the TableDefinition.
				return _tableName
				       ?? ( _tableName = typeof(postagepayment).Name );
			}
		}
		/// <summary>
		/// Initializes the columns of the postagepayment table
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Each call binds one field by reference to its Columns entry; a field paired with the
			// wrong entry would exchange values with the wrong column.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _popurchasenum,Columns.POPURCHASENUM);
				objectMapper.MapColumn(ref _ponum,Columns.PONUM);
				objectMapper.MapColumn(ref _paymethod,Columns.PAYMETHOD);
				objectMapper.MapColumn(ref _paymentdate,Columns.PAYMENTDATE);
				objectMapper.MapColumn(ref _paymentamount,Columns.PAYMENTAMOUNT);
			});
		}
		/// <summary>
		/// This object does NOT use a max key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		/// <summary>
		/// Indicates that this object does not use non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			// Returns false like the other postage tables; the key values still come only from the
			// caller, since SetMaxnumKey is empty.
			get {
				return false;
			}
		}
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the table definition of the postagepayment table.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// Both primary columns have MaxNumKey 0, ponum is limited to 12 characters and
			// paymethod to 50, and paymentdate is the only DATETIME column.
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("popurchasenum", DataType.INTEGER ){Property="_popurchasenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("ponum", DataType.CHAR, 12 ){Property="_ponum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("paymethod", DataType.CHAR, 50 ){Property="_paymethod", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("paymentdate", DataType.DATETIME ){Property="_paymentdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("paymentamount", DataType.INTEGER ){Property="_paymentamount", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			// DbSpace.DYNTAB is shared with postagepurchase, while postagecustomer and
			// postageusageinfo use MAIN; the empty index array declares no secondary indexes.
			return new TableDefinition( "postagepayment", columns, new IndexDefinition[]{ }, DbSpace.DYNTAB, typeof(postagepayment), "dranerel" );
		}
	}
}
