using System;
using System.Linq;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor {
[System.Serializable()]
public sealed partial class rcmbillingdetail : DataObject {
	#region FIELD CONSTANTS
	/// <summary>
	/// These columns are created against _tableDef, so they depend on the outer type's static
	/// initializer having built the table definition first. Keep this list in step with ColumnNames
	/// and initTableDef when a column is added or renamed.
	/// </summary>
	public static class Columns {
		public static readonly IntegerColumn RCMBILLINGDETNUM = DatabaseColumn.Create<IntegerColumn>("rcmbillingdetnum", _tableDef);
		public static readonly IntegerColumn RCMBILLINGNUM = DatabaseColumn.Create<IntegerColumn>("rcmbillingnum", _tableDef);
		/// <summary>
		/// The line number is stored as text of up to 50 characters, not as an integer. Ordering by
		/// this column is therefore textual: "10" sorts before "9".
		/// </summary>
		public static readonly CharColumn RCMDETAILLINENO = DatabaseColumn.Create<CharColumn>("rcmdetaillineno", _tableDef);
		public static readonly CharColumn RCMCPTCODE = DatabaseColumn.Create<CharColumn>("rcmcptcode", _tableDef);
		public static readonly CharColumn RCMCPTMOD1 = DatabaseColumn.Create<CharColumn>("rcmcptmod1", _tableDef);
		public static readonly CharColumn RCMCPTMOD2 = DatabaseColumn.Create<CharColumn>("rcmcptmod2", _tableDef);
		public static readonly CharColumn RCMCPTMOD3 = DatabaseColumn.Create<CharColumn>("rcmcptmod3", _tableDef);
		public static readonly CharColumn RCMCPTMOD4 = DatabaseColumn.Create<CharColumn>("rcmcptmod4", _tableDef);
		public static readonly DateTimeColumn DATEOFSERVICEFROM = DatabaseColumn.Create<DateTimeColumn>("dateofservicefrom", _tableDef);
		public static readonly DateTimeColumn DATEOFSERVICETO = DatabaseColumn.Create<DateTimeColumn>("dateofserviceto", _tableDef);
		public static readonly CurrencyColumn BILLEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("billedamount", _tableDef);
		public static readonly CurrencyColumn CURRENTACCTBALANCE = DatabaseColumn.Create<CurrencyColumn>("currentacctbalance", _tableDef);
		public static readonly CurrencyColumn TOTALCHARGES = DatabaseColumn.Create<CurrencyColumn>("totalcharges", _tableDef);
		public static readonly CurrencyColumn EXPECTEDREIMBAMOUNT = DatabaseColumn.Create<CurrencyColumn>("expectedreimbamount", _tableDef);
		public static readonly IntegerColumn NULLAMOUNTS = DatabaseColumn.Create<IntegerColumn>("nullamounts", _tableDef);
		public static readonly IntegerColumn ORIGINALBATCHNUM = DatabaseColumn.Create<IntegerColumn>("originalbatchnum", _tableDef);
		public static readonly IntegerColumn LASTBATCHNUM = DatabaseColumn.Create<IntegerColumn>("lastbatchnum", _tableDef);
		/// <summary>
		/// Columns.All lists the columns in the same order as initTableDef. Leaving a column out
		/// here drops it from any query that selects all columns.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{RCMBILLINGDETNUM,RCMBILLINGNUM,RCMDETAILLINENO,RCMCPTCODE,RCMCPTMOD1,RCMCPTMOD2,RCMCPTMOD3,RCMCPTMOD4,DATEOFSERVICEFROM,DATEOFSERVICETO,BILLEDAMOUNT,CURRENTACCTBALANCE,TOTALCHARGES,EXPECTEDREIMBAMOUNT,NULLAMOUNTS,ORIGINALBATCHNUM,LASTBATCHNUM});
	}
	/// <summary>
	/// These are plain string copies of the column names, for use where a constant is needed. They
	/// must match the names passed to DatabaseColumn.Create above.
	/// </summary>
	public static class ColumnNames {
		public const string RCMBILLINGDETNUM = "rcmbillingdetnum";
		public const string RCMBILLINGNUM = "rcmbillingnum";
		public const string RCMDETAILLINENO = "rcmdetaillineno";
		public const string RCMCPTCODE = "rcmcptcode";
		public const string RCMCPTMOD1 = "rcmcptmod1";
		public const string RCMCPTMOD2 = "rcmcptmod2";
		public const string RCMCPTMOD3 = "rcmcptmod3";
		public const string RCMCPTMOD4 = "rcmcptmod4";
		public const string DATEOFSERVICEFROM = "dateofservicefrom";
		public const string DATEOFSERVICETO = "dateofserviceto";
		public const string BILLEDAMOUNT = "billedamount";
		public const string CURRENTACCTBALANCE = "currentacctbalance";
		public const string TOTALCHARGES = "totalcharges";
		public const string EXPECTEDREIMBAMOUNT = "expectedreimbamount";
		public const string NULLAMOUNTS = "nullamounts";
		public const string ORIGINALBATCHNUM = "originalbatchnum";
		public const string LASTBATCHNUM = "lastbatchnum";
	}
	#endregion FIELD CONSTANTS
	#region FIELDS
     [System.NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();
	private long _rcmbillingdetnum;
	private long _rcmbillingnum;
	/// <summary>
	/// Strings and dates start at the shared defaults rather than null, so an unsaved record
	/// carries those defaults into the row.
	/// </summary>
	private string _rcmdetaillineno = Common.Default.ONBASE_DEFAULT_STRING;
	private string _rcmcptcode = Common.Default.ONBASE_DEFAULT_STRING;
	private string _rcmcptmod1 = Common.Default.ONBASE_DEFAULT_STRING;
	private string _rcmcptmod2 = Common.Default.ONBASE_DEFAULT_STRING;
	private string _rcmcptmod3 = Common.Default.ONBASE_DEFAULT_STRING;
	private string _rcmcptmod4 = Common.Default.ONBASE_DEFAULT_STRING;
	private System.DateTime _dateofservicefrom = Common.Default.ONBASE_DEFAULT_DATETIME;
	private System.DateTime _dateofserviceto = Common.Default.ONBASE_DEFAULT_DATETIME;
	/// <summary>
	/// Amounts default to 0, so an unset amount cannot be told apart from a real zero by value
	/// alone. The nullamounts flag is the column meant to record that case.
	/// </summary>
	private decimal _billedamount;
	private decimal _currentacctbalance;
	private decimal _totalcharges;
	private decimal _expectedreimbamount;
	private long _nullamounts;
	private long _originalbatchnum;
	private long _lastbatchnum;
	#endregion FIELDS
	#region CONSTRUCTOR
	public rcmbillingdetail() {
	}
	#endregion CONSTRUCTOR
	#region PROPERTIES
	protected internal override TableDefinition GetTableDefinition(){
		return _tableDef;
	}
	
	/// <summary>
	/// RCM Billing Detail Number
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// Unique RCM Billing Details Number
    /// </remarks>
    							public long rcmbillingdetnum {
									get {
										return _rcmbillingdetnum;
									}
									set {
										base.setFieldIfDifferent(ref _rcmbillingdetnum, value, "rcmbillingdetnum");
									}
								}/// <summary>
	/// Billing Number
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// Billing Number this Detail Belongs To
    /// </remarks>
    							public long rcmbillingnum {
									get {
										return _rcmbillingnum;
									}
									set {
										base.setFieldIfDifferent(ref _rcmbillingnum, value, "rcmbillingnum");
									}
								}/// <summary>
	/// RCM Detail Line Number
	/// </summary>
	/// <value>A maximum length string with a maximum length of 50 characters.</value>
	/// <remarks>
    /// RCM Detail Line Number
    /// </remarks>
    							public string rcmdetaillineno {
									get {
										return _rcmdetaillineno;
									}
									set {
										base.setFieldIfDifferent(ref _rcmdetaillineno, value, "rcmdetaillineno");
									}
								}/// <summary>
	/// RCM CPT Code
	/// </summary>
	/// <value>A maximum length string with a maximum length of 48 characters.</value>
	/// <remarks>
    /// RCM CPT Code
    /// </remarks>
    							public string rcmcptcode {
									get {
										return _rcmcptcode;
									}
									set {
										base.setFieldIfDifferent(ref _rcmcptcode, value, "rcmcptcode");
									}
								}/// <summary>
	/// RCM Modifier 1
	/// </summary>
	/// <value>A maximum length string with a maximum length of 10 characters.</value>
	/// <remarks>
    /// RCM CPT Code Modifier 1
    /// </remarks>
    							public string rcmcptmod1 {
									get {
										return _rcmcptmod1;
									}
									set {
										base.setFieldIfDifferent(ref _rcmcptmod1, value, "rcmcptmod1");
									}
								}/// <summary>
	/// RCM Modifier 2
	/// </summary>
	/// <value>A maximum length string with a maximum length of 10 characters.</value>
	/// <remarks>
    /// RCM CPT Code Modifier 2
    /// </remarks>
    							public string rcmcptmod2 {
									get {
										return _rcmcptmod2;
									}
									set {
										base.setFieldIfDifferent(ref _rcmcptmod2, value, "rcmcptmod2");
									}
								}/// <summary>
	/// RCM Modifier 3
	/// </summary>
	/// <value>A maximum length string with a maximum length of 10 characters.</value>
	/// <remarks>
    /// RCM CPT Code Modifier 3
    /// </remarks>
    							public string rcmcptmod3 {
									get {
										return _rcmcptmod3;
									}
									set {
										base.setFieldIfDifferent(ref _rcmcptmod3, value, "rcmcptmod3");
									}
								}/// <summary>
	/// RCM Modifier 4
	/// </summary>
	/// <value>A maximum length string with a maximum length of 10 characters.</value>
	/// <remarks>
    /// RCM CPT Code Modifier 4
    /// </remarks>
    							public string rcmcptmod4 {
									get {
										return _rcmcptmod4;
									}
									set {
										base.setFieldIfDifferent(ref _rcmcptmod4, value, "rcmcptmod4");
									}
								}/// <summary>
	/// RCM Date of Service From
	/// </summary>
	/// <value>A <see cref="System.DateTime" />.</value>
	/// <remarks>
    /// RCM Date of Billing Service from
    /// </remarks>
    							public System.DateTime dateofservicefrom {
									get {
										return _dateofservicefrom;
									}
									set {
										base.setFieldIfDifferent(ref _dateofservicefrom, value, "dateofservicefrom");
									}
								}/// <summary>
	/// RCM Date of Service To
	/// </summary>
	/// <value>A <see cref="System.DateTime" />.</value>
	/// <remarks>
    /// RCM Date of Billing Service To
    /// </remarks>
    							public System.DateTime dateofserviceto {
									get {
										return _dateofserviceto;
									}
									set {
										base.setFieldIfDifferent(ref _dateofserviceto, value, "dateofserviceto");
									}
								}/// <summary>
	/// Billed Amount
	/// </summary>
	/// <value>A <see cref="System.Decimal" />.</value>
	/// <remarks>
    /// How much they billed
    /// </remarks>
    							public decimal billedamount {
									get {
										return _billedamount;
									}
									set {
										base.setFieldIfDifferent(ref _billedamount, value, "billedamount");
									}
								}/// <summary>
	/// Current Account Balance
	/// </summary>
	/// <value>A <see cref="System.Decimal" />.</value>
	/// <remarks>
    /// Account Balance for Source Record
    /// </remarks>
    							public decimal currentacctbalance {
									get {
										return _currentacctbalance;
									}
									set {
										base.setFieldIfDifferent(ref _currentacctbalance, value, "currentacctbalance");
									}
								}/// <summary>
	/// Total Charges
	/// </summary>
	/// <value>A <see cref="System.Decimal" />.</value>
	/// <remarks>
    /// Total Charges
    /// </remarks>
    							public decimal totalcharges {
									get {
										return _totalcharges;
									}
									set {
										base.setFieldIfDifferent(ref _totalcharges, value, "totalcharges");
									}
								}/// <summary>
	/// Expected Reimbursement Amount
	/// </summary>
	/// <value>A <see cref="System.Decimal" />.</value>
	/// <remarks>
    /// How much we expect to get paid
    /// </remarks>
    							public decimal expectedreimbamount {
									get {
										return _expectedreimbamount;
									}
									set {
										base.setFieldIfDifferent(ref _expectedreimbamount, value, "expectedreimbamount");
									}
								}/// <summary>
	/// NULL Predicted Amounts
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// If predicted amounts are NULL, this will be set to 1
    /// </remarks>
    							public long nullamounts {
									get {
										return _nullamounts;
									}
									set {
										base.setFieldIfDifferent(ref _nullamounts, value, "nullamounts");
									}
								}/// <summary>
	/// Original Control Section Batch Number
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// The first Control Section Batch Number for the Detail
    /// </remarks>
    							public long originalbatchnum {
									get {
										return _originalbatchnum;
									}
									set {
										base.setFieldIfDifferent(ref _originalbatchnum, value, "originalbatchnum");
									}
								}/// <summary>
	/// Last Control Section Batch Number
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// The Most Recent Control Section Batch Number for the Detail
    /// </remarks>
    							public long lastbatchnum {
									get {
										return _lastbatchnum;
									}
									set {
										base.setFieldIfDifferent(ref _lastbatchnum, value, "lastbatchnum");
									}
								}	/// <summary>
	/// Table Name for this object
	/// </summary>
	public static string TableName {
		// The name is computed once and cached. It equals the class name, which matches the table
		// name given to TableDefinition.
		get {
		  if (_tableName == null)
		  {
			_tableName = typeof (rcmbillingdetail).Name;
		  }
		  return _tableName;
		}
	}
	#endregion PROPERTIES

	#region COLUMNMAPPING
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// The mapper reads and writes the private fields by reference, not through the properties.
		// Loading a row therefore fills the fields directly, without going through
		// setFieldIfDifferent.
		builder.SetMapAction((IDataObjectMapper objectMapper) => {
			objectMapper.MapColumn(ref _rcmbillingdetnum, Columns.RCMBILLINGDETNUM);
			objectMapper.MapColumn(ref _rcmbillingnum, Columns.RCMBILLINGNUM);
			objectMapper.MapColumn(ref _rcmdetaillineno, Columns.RCMDETAILLINENO);
			objectMapper.MapColumn(ref _rcmcptcode, Columns.RCMCPTCODE);
			objectMapper.MapColumn(ref _rcmcptmod1, Columns.RCMCPTMOD1);
			objectMapper.MapColumn(ref _rcmcptmod2, Columns.RCMCPTMOD2);
			objectMapper.MapColumn(ref _rcmcptmod3, Columns.RCMCPTMOD3);
			objectMapper.MapColumn(ref _rcmcptmod4, Columns.RCMCPTMOD4);
			objectMapper.MapColumn(ref _dateofservicefrom, Columns.DATEOFSERVICEFROM);
			objectMapper.MapColumn(ref _dateofserviceto, Columns.DATEOFSERVICETO);
			objectMapper.MapColumn(ref _billedamount, Columns.BILLEDAMOUNT);
			objectMapper.MapColumn(ref _currentacctbalance, Columns.CURRENTACCTBALANCE);
			objectMapper.MapColumn(ref _totalcharges, Columns.TOTALCHARGES);
			objectMapper.MapColumn(ref _expectedreimbamount, Columns.EXPECTEDREIMBAMOUNT);
			objectMapper.MapColumn(ref _nullamounts, Columns.NULLAMOUNTS);
			objectMapper.MapColumn(ref _originalbatchnum, Columns.ORIGINALBATCHNUM);
			objectMapper.MapColumn(ref _lastbatchnum, Columns.LASTBATCHNUM);
		});
	}
	#endregion

    #region TABLEDEFINITION

    /// <summary>
    /// Builds the schema once, through the static field initializer. The Property strings must
    /// match the private field names exactly, and the column order here should stay in step with
    /// Columns.All and the map action. A column added in one place but not the others leaves it
    /// unmapped or out of the schema.
    /// </summary>
    internal static TableDefinition initTableDef(){
		// The primary key is not an identity column, so the database does not fill it in. It must
		// be set before insert, which is what SetMaxnumKey does. MaxNumKey names the legacy
		// counter slot that this column draws from.
		ColumnDefinition rcmbillingdetnumColumn = new ColumnDefinition("rcmbillingdetnum", DataType.Integer) {
			Property = "_rcmbillingdetnum",
			IsPrimary = true,
			IsIdentity = false,
			MaxNumKey = 1046
		};

		// No uniqueness or key generation applies here. Many detail rows may share one billing
		// number, and nothing in this definition checks that the parent row exists.
		ColumnDefinition rcmbillingnumColumn = new ColumnDefinition("rcmbillingnum", DataType.Integer) {
			Property = "_rcmbillingnum",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		// The VarChar lengths here are the only size limits declared for these strings: 50 for the
		// line number, 48 for the code and 10 for each modifier. The setters do not trim or check
		// length.
		ColumnDefinition rcmdetaillinenoColumn = new ColumnDefinition("rcmdetaillineno", DataType.VarChar,50L) {
			Property = "_rcmdetaillineno",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition rcmcptcodeColumn = new ColumnDefinition("rcmcptcode", DataType.VarChar,48L) {
			Property = "_rcmcptcode",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition rcmcptmod1Column = new ColumnDefinition("rcmcptmod1", DataType.VarChar,10L) {
			Property = "_rcmcptmod1",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition rcmcptmod2Column = new ColumnDefinition("rcmcptmod2", DataType.VarChar,10L) {
			Property = "_rcmcptmod2",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition rcmcptmod3Column = new ColumnDefinition("rcmcptmod3", DataType.VarChar,10L) {
			Property = "_rcmcptmod3",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition rcmcptmod4Column = new ColumnDefinition("rcmcptmod4", DataType.VarChar,10L) {
			Property = "_rcmcptmod4",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition dateofservicefromColumn = new ColumnDefinition("dateofservicefrom", DataType.DateTime) {
			Property = "_dateofservicefrom",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition dateofservicetoColumn = new ColumnDefinition("dateofserviceto", DataType.DateTime) {
			Property = "_dateofserviceto",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition billedamountColumn = new ColumnDefinition("billedamount", DataType.Currency) {
			Property = "_billedamount",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition currentacctbalanceColumn = new ColumnDefinition("currentacctbalance", DataType.Currency) {
			Property = "_currentacctbalance",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition totalchargesColumn = new ColumnDefinition("totalcharges", DataType.Currency) {
			Property = "_totalcharges",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition expectedreimbamountColumn = new ColumnDefinition("expectedreimbamount", DataType.Currency) {
			Property = "_expectedreimbamount",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition nullamountsColumn = new ColumnDefinition("nullamounts", DataType.Integer) {
			Property = "_nullamounts",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition originalbatchnumColumn = new ColumnDefinition("originalbatchnum", DataType.Integer) {
			Property = "_originalbatchnum",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition lastbatchnumColumn = new ColumnDefinition("lastbatchnum", DataType.Integer) {
			Property = "_lastbatchnum",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition[] cols = {
		rcmbillingdetnumColumn,
		rcmbillingnumColumn,
		rcmdetaillinenoColumn,
		rcmcptcodeColumn,
		rcmcptmod1Column,
		rcmcptmod2Column,
		rcmcptmod3Column,
		rcmcptmod4Column,
		dateofservicefromColumn,
		dateofservicetoColumn,
		billedamountColumn,
		currentacctbalanceColumn,
		totalchargesColumn,
		expectedreimbamountColumn,
		nullamountsColumn,
		originalbatchnumColumn,
		lastbatchnumColumn	};

		// The unique index on rcmbillingdetnum is the only uniqueness rule on this table. The
		// other two indexes are not unique and support lookups by parent billing number and by
		// first batch number.
		IndexDefinition[] indexes = {
		new IndexDefinition("rcmbillingdetail1", new[]{rcmbillingdetnumColumn}, DbSpace.Data) {IsUnique = true},
		new IndexDefinition("rcmbillingdetail2", new[]{rcmbillingnumColumn}, DbSpace.Data),
		new IndexDefinition("rcmbillingdetail3", new[]{originalbatchnumColumn}, DbSpace.Data)	};

		// Table name, column list, index list, storage space and the mapped type are fixed
		// together here. The lowercase name must equal typeof(rcmbillingdetail).Name, which
		// TableName returns.
		return new TableDefinition("rcmbillingdetail", cols, indexes, DbSpace.Data, typeof (rcmbillingdetail),"dranerel");
	}
	#endregion TABLEDEFINITION

	#region KEYMANAGEMENT
	public override void SetMaxnumKey(string dataSourceName) {
		// Zero marks the key as not yet assigned. Only then is a number drawn from the legacy
		// counter, so a key set by the caller, or one loaded from an existing row, is kept.
		// Because the check is for zero alone, a negative key is never replaced.
		if (rcmbillingdetnum == 0) {
            // use legacy MAXNUM key
            this.rcmbillingdetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBillingDetailNum);
		}
	}
	/// <summary>
	/// Returning false keeps this type on the standard key path, with SetMaxnumKey supplying the
	/// primary key.
	/// </summary>
	public override bool UseNonStandardKeyGeneration { get{ return false; } }
	#endregion KEYMANAGEMENT

	#region MEMBERS
    private static string _tableName;

    #endregion MEMBERS
}
}
