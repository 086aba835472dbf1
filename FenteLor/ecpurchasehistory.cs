/*
 * Maps one row of the ecpurchasehistory table onto a serializable DataObject with eighteen
 * columns. A static TableDefinition is built once by initTableDef and shared by every instance.
 * The nested Columns descriptors are bound to that definition, and the map action in
 * InitializeColumns pairs each descriptor with a private backing field by reference. Every
 * property setter passes its change, with the property name, to the base class's
 * setFieldIfDifferent. SetMaxnumKey fills the ecpurchasenum primary column from
 * KeyGenerator.GenerateLegacyKey, but only while that column still holds zero, so a number the
 * caller assigned is kept.
 */
namespace FenteLor;

using Meldanix.Data;

[global::System.SerializableAttribute()]
public sealed class ecpurchasehistory : DataObject {
	/// <summary>
	/// String and DateTime backing fields start from the shared defaults in
	/// FenteLor.Common.Default. The long and decimal fields declared further down have no
	/// initializer and start at zero. A new instance holds these starting values until a setter or
	/// the map action writes them.
	/// </summary>
	private string _ectransactionid = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private global::System.DateTime _ecpurchasedate = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
	private string _last4digits = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private string _expireson = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private string _ecconfirmationid = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private string _ecreceiptid = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

	[System.NonSerializedAttribute()]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Returns the shared static definition instead of building a new one, so the base class gets
	/// identical column and index metadata for every instance.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition() {
		return _tableDef;
	}

	/// <summary>
	/// Typed column descriptors, for use where the data layer expects a column object rather than a
	/// name. Each initializer reads ecpurchasehistory._tableDef, and reading a static field of the
	/// outer class runs its static initialization first. So _tableDef is already built by
	/// initTableDef when these descriptors are created.
	/// </summary>
	public static class Columns {
		/// <summary>
		/// Each name string here must match the name given to a ColumnDefinition in initTableDef
		/// and the constant in ColumnNames, since the same literal appears in all three places.
		/// </summary>
		public static readonly IntegerColumn ECSTORENUM = DatabaseColumn.Create<IntegerColumn>("ecstorenum", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn ECPURCHASENUM = DatabaseColumn.Create<IntegerColumn>("ecpurchasenum", ecpurchasehistory._tableDef);
		public static readonly CharColumn ECTRANSACTIONID = DatabaseColumn.Create<CharColumn>("ectransactionid", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn ECUSERNUM = DatabaseColumn.Create<IntegerColumn>("ecusernum", ecpurchasehistory._tableDef);
		public static readonly DateTimeColumn ECPURCHASEDATE = DatabaseColumn.Create<DateTimeColumn>("ecpurchasedate", ecpurchasehistory._tableDef);
		public static readonly CurrencyColumn ECPURCHASEAMOUNT = DatabaseColumn.Create<CurrencyColumn>("ecpurchaseamount", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn ECPAYMENTTYPE = DatabaseColumn.Create<IntegerColumn>("ecpaymenttype", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn CARDTYPE = DatabaseColumn.Create<IntegerColumn>("cardtype", ecpurchasehistory._tableDef);
		public static readonly CharColumn LAST4DIGITS = DatabaseColumn.Create<CharColumn>("last4digits", ecpurchasehistory._tableDef);
		public static readonly CharColumn EXPIRESON = DatabaseColumn.Create<CharColumn>("expireson", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn ECACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ecaccountnum", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn POSTEDTOEXTSYS = DatabaseColumn.Create<IntegerColumn>("postedtoextsys", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn BILLINGCYCLE = DatabaseColumn.Create<IntegerColumn>("billingcycle", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn ISVOIDED = DatabaseColumn.Create<IntegerColumn>("isvoided", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn ISEXPIRED = DatabaseColumn.Create<IntegerColumn>("isexpired", ecpurchasehistory._tableDef);
		public static readonly IntegerColumn ISPROCESSING = DatabaseColumn.Create<IntegerColumn>("isprocessing", ecpurchasehistory._tableDef);
		public static readonly CharColumn ECCONFIRMATIONID = DatabaseColumn.Create<CharColumn>("ecconfirmationid", ecpurchasehistory._tableDef);
		public static readonly CharColumn ECRECEIPTID = DatabaseColumn.Create<CharColumn>("ecreceiptid", ecpurchasehistory._tableDef);
		/// <summary>
		/// Lists the eighteen descriptors in the same order as the columns passed to the
		/// TableDefinition in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			ECSTORENUM,
			ECPURCHASENUM,
			ECTRANSACTIONID,
			ECUSERNUM,
			ECPURCHASEDATE,
			ECPURCHASEAMOUNT,
			ECPAYMENTTYPE,
			CARDTYPE,
			LAST4DIGITS,
			EXPIRESON,
			ECACCOUNTNUM,
			POSTEDTOEXTSYS,
			BILLINGCYCLE,
			ISVOIDED,
			ISEXPIRED,
			ISPROCESSING,
			ECCONFIRMATIONID,
			ECRECEIPTID
		});
	}

	/// <summary>
	/// The same eighteen column names as compile-time string constants, usable in attributes,
	/// switch labels or other places where a constant is required.
	/// </summary>
	public static class ColumnNames {
		public const string ECSTORENUM = "ecstorenum";
		public const string ECPURCHASENUM = "ecpurchasenum";
		public const string ECTRANSACTIONID = "ectransactionid";
		public const string ECUSERNUM = "ecusernum";
		public const string ECPURCHASEDATE = "ecpurchasedate";
		public const string ECPURCHASEAMOUNT = "ecpurchaseamount";
		public const string ECPAYMENTTYPE = "ecpaymenttype";
		public const string CARDTYPE = "cardtype";
		public const string LAST4DIGITS = "last4digits";
		public const string EXPIRESON = "expireson";
		public const string ECACCOUNTNUM = "ecaccountnum";
		public const string POSTEDTOEXTSYS = "postedtoextsys";
		public const string BILLINGCYCLE = "billingcycle";
		public const string ISVOIDED = "isvoided";
		public const string ISEXPIRED = "isexpired";
		public const string ISPROCESSING = "isprocessing";
		public const string ECCONFIRMATIONID = "ecconfirmationid";
		public const string ECRECEIPTID = "ecreceiptid";
	}

	/// <summary>
	/// Numeric backing fields like this one have no initializer, so they hold 0 until a setter or
	/// the map action in InitializeColumns writes them.
	/// </summary>
	private long _ecstorenum;

	public long ecstorenum {
		get {
			return _ecstorenum;
		}
		set {
			// The backing field is passed by ref together with the nameof result, so renaming the
			// property also changes the name handed to the base helper. Every setter in this class
			// follows the same pattern.
			base.setFieldIfDifferent(ref this._ecstorenum, value, nameof(ecstorenum));
		}
	}

	private long _ecpurchasenum;

	public long ecpurchasenum {
		get {
			return _ecpurchasenum;
		}
		set {
			base.setFieldIfDifferent(ref this._ecpurchasenum, value, nameof(ecpurchasenum));
		}
	}

	public string ectransactionid {
		get {
			return _ectransactionid;
		}
		set {
			base.setFieldIfDifferent(ref this._ectransactionid, value, nameof(ectransactionid));
		}
	}

	private long _ecusernum;

	public long ecusernum {
		get {
			return _ecusernum;
		}
		set {
			base.setFieldIfDifferent(ref this._ecusernum, value, nameof(ecusernum));
		}
	}

	public System.DateTime ecpurchasedate {
		get {
			return _ecpurchasedate;
		}
		set {
			base.setFieldIfDifferent(ref this._ecpurchasedate, value, nameof(ecpurchasedate));
		}
	}

	/// <summary>
	/// Held as decimal to match the Currency data type declared for ecpurchaseamount in
	/// initTableDef.
	/// </summary>
	private decimal _ecpurchaseamount;

	public decimal ecpurchaseamount {
		get {
			return _ecpurchaseamount;
		}
		set {
			base.setFieldIfDifferent(ref this._ecpurchaseamount, value, nameof(ecpurchaseamount));
		}
	}

	private long _ecpaymenttype;

	public long ecpaymenttype {
		get {
			return _ecpaymenttype;
		}
		set {
			base.setFieldIfDifferent(ref this._ecpaymenttype, value, nameof(ecpaymenttype));
		}
	}

	private long _cardtype;

	public long cardtype {
		get {
			return _cardtype;
		}
		set {
			base.setFieldIfDifferent(ref this._cardtype, value, nameof(cardtype));
		}
	}

	public string last4digits {
		get {
			return _last4digits;
		}
		set {
			base.setFieldIfDifferent(ref this._last4digits, value, nameof(last4digits));
		}
	}

	public string expireson {
		get {
			return _expireson;
		}
		set {
			base.setFieldIfDifferent(ref this._expireson, value, nameof(expireson));
		}
	}

	private long _ecaccountnum;

	public long ecaccountnum {
		get {
			return _ecaccountnum;
		}
		set {
			base.setFieldIfDifferent(ref this._ecaccountnum, value, nameof(ecaccountnum));
		}
	}

	private long _postedtoextsys;

	public long postedtoextsys {
		get {
			return _postedtoextsys;
		}
		set {
			base.setFieldIfDifferent(ref this._postedtoextsys, value, nameof(postedtoextsys));
		}
	}

	private long _billingcycle;

	public long billingcycle {
		get {
			return _billingcycle;
		}
		set {
			base.setFieldIfDifferent(ref this._billingcycle, value, nameof(billingcycle));
		}
	}

	/// <summary>
	/// isvoided, isexpired and isprocessing are stored as long values in Int columns rather than as
	/// bool. The class itself places no limit on the values they accept.
	/// </summary>
	private long _isvoided;

	public long isvoided {
		get {
			return _isvoided;
		}
		set {
			base.setFieldIfDifferent(ref this._isvoided, value, nameof(isvoided));
		}
	}

	private long _isexpired;

	public long isexpired {
		get {
			return _isexpired;
		}
		set {
			base.setFieldIfDifferent(ref this._isexpired, value, nameof(isexpired));
		}
	}

	private long _isprocessing;

	public long isprocessing {
		get {
			return _isprocessing;
		}
		set {
			base.setFieldIfDifferent(ref this._isprocessing, value, nameof(isprocessing));
		}
	}

	public string ecconfirmationid {
		get {
			return _ecconfirmationid;
		}
		set {
			base.setFieldIfDifferent(ref this._ecconfirmationid, value, nameof(ecconfirmationid));
		}
	}

	public string ecreceiptid {
		get {
			return _ecreceiptid;
		}
		set {
			base.setFieldIfDifferent(ref this._ecreceiptid, value, nameof(ecreceiptid));
		}
	}

	private static string _tableName;

	/// <summary>
	/// Computed lazily from the class name on first read, so it yields "ecpurchasehistory". That
	/// matches the table name literal in initTableDef only while the class keeps its current name.
	/// </summary>
	public static string TableName {
		get {
			// If two threads read at once, both may run the assignment, but each stores the same
			// string, so the value returned does not change.
			if ((_tableName == null)) {
				_tableName = typeof(ecpurchasehistory).Name;
			}
			return _tableName;
		}
	}

	/// <summary>
	/// Registers one map action with the builder. The lambda uses instance fields, so it captures
	/// this object, and MapColumn receives refs to this instance's own fields.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper =>
		{
			// Each pairing must use a backing field whose type fits the column type: long for
			// IntegerColumn, string for CharColumn, DateTime for DateTimeColumn and decimal for
			// CurrencyColumn. Passing by ref gives the mapper the field itself rather than a copy.
			objectMapper.MapColumn(ref _ecstorenum, ecpurchasehistory.Columns.ECSTORENUM);
			objectMapper.MapColumn(ref _ecpurchasenum, ecpurchasehistory.Columns.ECPURCHASENUM);
			objectMapper.MapColumn(ref _ectransactionid, ecpurchasehistory.Columns.ECTRANSACTIONID);
			objectMapper.MapColumn(ref _ecusernum, ecpurchasehistory.Columns.ECUSERNUM);
			objectMapper.MapColumn(ref _ecpurchasedate, ecpurchasehistory.Columns.ECPURCHASEDATE);
			objectMapper.MapColumn(ref _ecpurchaseamount, ecpurchasehistory.Columns.ECPURCHASEAMOUNT);
			objectMapper.MapColumn(ref _ecpaymenttype, ecpurchasehistory.Columns.ECPAYMENTTYPE);
			objectMapper.MapColumn(ref _cardtype, ecpurchasehistory.Columns.CARDTYPE);
			objectMapper.MapColumn(ref _last4digits, ecpurchasehistory.Columns.LAST4DIGITS);
			objectMapper.MapColumn(ref _expireson, ecpurchasehistory.Columns.EXPIRESON);
			objectMapper.MapColumn(ref _ecaccountnum, ecpurchasehistory.Columns.ECACCOUNTNUM);
			objectMapper.MapColumn(ref _postedtoextsys, ecpurchasehistory.Columns.POSTEDTOEXTSYS);
			objectMapper.MapColumn(ref _billingcycle, ecpurchasehistory.Columns.BILLINGCYCLE);
			objectMapper.MapColumn(ref _isvoided, ecpurchasehistory.Columns.ISVOIDED);
			objectMapper.MapColumn(ref _isexpired, ecpurchasehistory.Columns.ISEXPIRED);
			objectMapper.MapColumn(ref _isprocessing, ecpurchasehistory.Columns.ISPROCESSING);
			objectMapper.MapColumn(ref _ecconfirmationid, ecpurchasehistory.Columns.ECCONFIRMATIONID);
			objectMapper.MapColumn(ref _ecreceiptid, ecpurchasehistory.Columns.ECRECEIPTID);
		});
	}

	/// <summary>
	/// Assigns a purchase number only while the backing field is still 0. A new object gets the
	/// value GenerateLegacyKey returns for dataSourceName and LegacyKeys.ECPurchaseNum. A second
	/// call then finds a nonzero number and does nothing, and the same holds when the caller
	/// already set ecpurchasenum.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
		if ((this._ecpurchasenum == 0)) {
			long ecpurchasenumKey = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECPurchaseNum);
			// Writes through the property rather than the field, so the generated key goes through
			// setFieldIfDifferent like any other change.
			this.ecpurchasenum = ecpurchasenumKey;
		}
	}

	public override bool UseNonStandardKeyGeneration {
		get {
			return false;
		}
	}

	#region "TableDefinition initialization"
	/// <summary>
	/// Builds the table metadata and is called by the initializer of _tableDef. Each
	/// ColumnDefinition gives the database column name, its data type and, for Char columns, a
	/// length. Its Property string names the private field that holds the value, so renaming a
	/// backing field means changing that string as well.
	/// </summary>
	internal static TableDefinition initTableDef() {
		global::Meldanix.Data.ColumnDefinition colECSTORENUM = new global::Meldanix.Data.ColumnDefinition("ecstorenum", global::Meldanix.Data.DataType.Int);
		colECSTORENUM.Property = "_ecstorenum";
		colECSTORENUM.IsPrimary = false;
		colECSTORENUM.IsIdentity = false;
		colECSTORENUM.MaxNumKey = 0L;
		
		// ecpurchasenum is the only column marked IsPrimary in this table and the only one with a
		// nonzero MaxNumKey. Every other column uses false and 0L.
		global::Meldanix.Data.ColumnDefinition colECPURCHASENUM = new global::Meldanix.Data.ColumnDefinition("ecpurchasenum", global::Meldanix.Data.DataType.Int);
		colECPURCHASENUM.Property = "_ecpurchasenum";
		colECPURCHASENUM.IsPrimary = true;
		colECPURCHASENUM.IsIdentity = false;
		colECPURCHASENUM.MaxNumKey = 516L;
		
		// Char columns carry a length: 50 here and for ecconfirmationid and ecreceiptid, 4 for
		// last4digits and 10 for expireson. The string properties themselves accept a value of any
		// length.
		global::Meldanix.Data.ColumnDefinition colECTRANSACTIONID = new global::Meldanix.Data.ColumnDefinition("ectransactionid", global::Meldanix.Data.DataType.Char, 50);
		colECTRANSACTIONID.Property = "_ectransactionid";
		colECTRANSACTIONID.IsPrimary = false;
		colECTRANSACTIONID.IsIdentity = false;
		colECTRANSACTIONID.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colECUSERNUM = new global::Meldanix.Data.ColumnDefinition("ecusernum", global::Meldanix.Data.DataType.Int);
		colECUSERNUM.Property = "_ecusernum";
		colECUSERNUM.IsPrimary = false;
		colECUSERNUM.IsIdentity = false;
		colECUSERNUM.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colECPURCHASEDATE = new global::Meldanix.Data.ColumnDefinition("ecpurchasedate", global::Meldanix.Data.DataType.DateTime);
		colECPURCHASEDATE.Property = "_ecpurchasedate";
		colECPURCHASEDATE.IsPrimary = false;
		colECPURCHASEDATE.IsIdentity = false;
		colECPURCHASEDATE.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colECPURCHASEAMOUNT = new global::Meldanix.Data.ColumnDefinition("ecpurchaseamount", global::Meldanix.Data.DataType.Currency);
		colECPURCHASEAMOUNT.Property = "_ecpurchaseamount";
		colECPURCHASEAMOUNT.IsPrimary = false;
		colECPURCHASEAMOUNT.IsIdentity = false;
		colECPURCHASEAMOUNT.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colECPAYMENTTYPE = new global::Meldanix.Data.ColumnDefinition("ecpaymenttype", global::Meldanix.Data.DataType.Int);
		colECPAYMENTTYPE.Property = "_ecpaymenttype";
		colECPAYMENTTYPE.IsPrimary = false;
		colECPAYMENTTYPE.IsIdentity = false;
		colECPAYMENTTYPE.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colCARDTYPE = new global::Meldanix.Data.ColumnDefinition("cardtype", global::Meldanix.Data.DataType.Int);
		colCARDTYPE.Property = "_cardtype";
		colCARDTYPE.IsPrimary = false;
		colCARDTYPE.IsIdentity = false;
		colCARDTYPE.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colLAST4DIGITS = new global::Meldanix.Data.ColumnDefinition("last4digits", global::Meldanix.Data.DataType.Char, 4);
		colLAST4DIGITS.Property = "_last4digits";
		colLAST4DIGITS.IsPrimary = false;
		colLAST4DIGITS.IsIdentity = false;
		colLAST4DIGITS.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colEXPIRESON = new global::Meldanix.Data.ColumnDefinition("expireson", global::Meldanix.Data.DataType.Char, 10);
		colEXPIRESON.Property = "_expireson";
		colEXPIRESON.IsPrimary = false;
		colEXPIRESON.IsIdentity = false;
		colEXPIRESON.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colECACCOUNTNUM = new global::Meldanix.Data.ColumnDefinition("ecaccountnum", global::Meldanix.Data.DataType.Int);
		colECACCOUNTNUM.Property = "_ecaccountnum";
		colECACCOUNTNUM.IsPrimary = false;
		colECACCOUNTNUM.IsIdentity = false;
		colECACCOUNTNUM.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colPOSTEDTOEXTSYS = new global::Meldanix.Data.ColumnDefinition("postedtoextsys", global::Meldanix.Data.DataType.Int);
		colPOSTEDTOEXTSYS.Property = "_postedtoextsys";
		colPOSTEDTOEXTSYS.IsPrimary = false;
		colPOSTEDTOEXTSYS.IsIdentity = false;
		colPOSTEDTOEXTSYS.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colBILLINGCYCLE = new global::Meldanix.Data.ColumnDefinition("billingcycle", global::Meldanix.Data.DataType.Int);
		colBILLINGCYCLE.Property = "_billingcycle";
		colBILLINGCYCLE.IsPrimary = false;
		colBILLINGCYCLE.IsIdentity = false;
		colBILLINGCYCLE.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colISVOIDED = new global::Meldanix.Data.ColumnDefinition("isvoided", global::Meldanix.Data.DataType.Int);
		colISVOIDED.Property = "_isvoided";
		colISVOIDED.IsPrimary = false;
		colISVOIDED.IsIdentity = false;
		colISVOIDED.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colISEXPIRED = new global::Meldanix.Data.ColumnDefinition("isexpired", global::Meldanix.Data.DataType.Int);
		colISEXPIRED.Property = "_isexpired";
		colISEXPIRED.IsPrimary = false;
		colISEXPIRED.IsIdentity = false;
		colISEXPIRED.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colISPROCESSING = new global::Meldanix.Data.ColumnDefinition("isprocessing", global::Meldanix.Data.DataType.Int);
		colISPROCESSING.Property = "_isprocessing";
		colISPROCESSING.IsPrimary = false;
		colISPROCESSING.IsIdentity = false;
		colISPROCESSING.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colECCONFIRMATIONID = new global::Meldanix.Data.ColumnDefinition("ecconfirmationid", global::Meldanix.Data.DataType.Char, 50);
		colECCONFIRMATIONID.Property = "_ecconfirmationid";
		colECCONFIRMATIONID.IsPrimary = false;
		colECCONFIRMATIONID.IsIdentity = false;
		colECCONFIRMATIONID.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colECRECEIPTID = new global::Meldanix.Data.ColumnDefinition("ecreceiptid", global::Meldanix.Data.DataType.Char, 50);
		colECRECEIPTID.Property = "_ecreceiptid";
		colECRECEIPTID.IsPrimary = false;
		colECRECEIPTID.IsIdentity = false;
		colECRECEIPTID.MaxNumKey = 0L;
		
		// Composite index in the order store number, user number, purchase number, which differs
		// from the table's column order. In a composite index the leading columns determine which
		// lookups it can serve, so reordering this list changes what the index is useful for.
		global::Meldanix.Data.IndexDefinition Index1 = new global::Meldanix.Data.IndexDefinition("ecpurchasehistory1", new global::Meldanix.Data.ColumnDefinition[] {
						colECSTORENUM,
						colECUSERNUM,
						colECPURCHASENUM}, global::Meldanix.Data.DbSpace.INDEX);
		
		// The second index covers ectransactionid alone, a column that is not part of the primary
		// key.
		global::Meldanix.Data.IndexDefinition Index2 = new global::Meldanix.Data.IndexDefinition("ecpurchasehistory2", new global::Meldanix.Data.ColumnDefinition[] {
						colECTRANSACTIONID}, global::Meldanix.Data.DbSpace.INDEX);
		
		// The columns are listed in the same order that Columns.All uses. Both index definitions
		// are attached here, and the type argument ties the definition back to this class.
		global::Meldanix.Data.TableDefinition tableDef = new global::Meldanix.Data.TableDefinition("ecpurchasehistory", new global::Meldanix.Data.ColumnDefinition[] {
						colECSTORENUM,
						colECPURCHASENUM,
						colECTRANSACTIONID,
						colECUSERNUM,
						colECPURCHASEDATE,
						colECPURCHASEAMOUNT,
						colECPAYMENTTYPE,
						colCARDTYPE,
						colLAST4DIGITS,
						colEXPIRESON,
						colECACCOUNTNUM,
						colPOSTEDTOEXTSYS,
						colBILLINGCYCLE,
						colISVOIDED,
						colISEXPIRED,
						colISPROCESSING,
						colECCONFIRMATIONID,
						colECRECEIPTID}, new global::Meldanix.Data.IndexDefinition[] {
						Index1,
						Index2}, Meldanix.Data.DbSpace.INDEX, typeof(ecpurchasehistory), "dranerel");
		
		return tableDef;
	}
	#endregion
}
