using System;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	#region Data Object

	/// <summary>
	/// Data class representing the 'rcmtwhost' table.
	/// </summary>
	[Serializable()]
	public sealed class rcmtwhost : DataObject
	{
		#region Member Variables

		/// <summary>
		/// The long fields start at 0. For rcmtwhostnum, 0 is the value SetMaxnumKey reads as "no
		/// key yet", so a new object gets a key on its first save.
		/// </summary>
		private long _rcmtwhostnum;
		private long _rcmhostsystemnum;
		/// <summary>
		/// The string and DateTime fields start at the library's default values rather than at null
		/// or DateTime.MinValue. An untouched field therefore holds that default when the row is
		/// written.
		/// </summary>
		private string _rcmgroupnumber = Default.ONBASE_DEFAULT_STRING;
		private string _hostbatchno = Default.ONBASE_DEFAULT_STRING;
		private decimal _totalamount;
		private string _hostbatchdescription = Default.ONBASE_DEFAULT_STRING;
		private DateTime _lockboxdate = Default.ONBASE_DEFAULT_DATETIME;
		private string _rcmtwhostcomment = Default.ONBASE_DEFAULT_STRING;
		private DateTime _hostbatchcloseddate = Default.ONBASE_DEFAULT_DATETIME;
		private long _rcmbatchnum;
		private string _rcmuserinitials = Default.ONBASE_DEFAULT_STRING;
		private long _transactioncount;
		private long _deactivatedflag;
		private long _deactivatedcodenum;
		private string _deactivateduser = Default.ONBASE_DEFAULT_STRING;
		private string _deactivatedcomment = Default.ONBASE_DEFAULT_STRING;
		private long _rcmfacilitynum;
		private DateTime _processeddate = Default.ONBASE_DEFAULT_DATETIME;
		private string _arbatchno = Default.ONBASE_DEFAULT_STRING;
		private long _deactivatedusernum;
		private long _originalbatchnum;
		private string _depositslipnumber = Default.ONBASE_DEFAULT_STRING;
		private string _depositsliplocation = Default.ONBASE_DEFAULT_STRING;
		private string _baimerchantid = Default.ONBASE_DEFAULT_STRING;
		private string _rcmmerchanttrannumber = Default.ONBASE_DEFAULT_STRING;
		private string _rcmtransactionlocation = Default.ONBASE_DEFAULT_STRING;
		private string _rcmtrancode = Default.ONBASE_DEFAULT_STRING;
		private string _voidmatchnumber = Default.ONBASE_DEFAULT_STRING;
		private DateTime _voiddate = Default.ONBASE_DEFAULT_DATETIME;
		private long _rcmtwfinancenum;
		private long _rcmtwpaymentnum;
		private DateTime _matcheddate = Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// This field is filled lazily by TableName and shared by every instance.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Constructors and Script Generation Code
		/// <summary>
		/// Initializes a new instance of the <see cref="rcmtwhost"/> class.
		/// </summary>
		public rcmtwhost()
		{
		}

		/// <summary>
		/// This static initializer builds the table definition once per process. The nested Columns
		/// class reads _tableDef when it is first touched, and InitializeColumns maps fields
		/// against those Columns entries. The definition therefore has to exist before either is
		/// used, which touching Columns guarantees because that forces this class's static setup
		/// first.
		/// </summary>
		[NonSerialized()]
		static TableDefinition _tableDef = initTableDef();

		#endregion

		#region Properties

		/// <summary>
		/// Gets the table definition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same shared definition object, so it must be treated as
			// read-only. Any change to it would affect every rcmtwhost in the process.
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmtwhostnum  field.
		/// </summary>
		public long rcmtwhostnum
		{
			get { return _rcmtwhostnum; }
			// The setter passes the ColumnNames constant so the base class can tie the change to
			// this column. The same pattern is used by every setter below.
			set { setFieldIfDifferent<long>(ref _rcmtwhostnum, value, ColumnNames.RCMTWHOSTNUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmhostsystemnum  field.
		/// </summary>
		public long rcmhostsystemnum
		{
			get { return _rcmhostsystemnum; }
			set { setFieldIfDifferent<long>(ref _rcmhostsystemnum, value, ColumnNames.RCMHOSTSYSTEMNUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmgroupnumber  field.
		/// </summary>
		public string rcmgroupnumber
		{
			get { return _rcmgroupnumber; }
			set { setFieldIfDifferent<string>(ref _rcmgroupnumber, value, ColumnNames.RCMGROUPNUMBER); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  hostbatchno  field.
		/// </summary>
		public string hostbatchno
		{
			get { return _hostbatchno; }
			set { setFieldIfDifferent<string>(ref _hostbatchno, value, ColumnNames.HOSTBATCHNO); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  totalamount  field.
		/// </summary>
		public decimal totalamount
		{
			get { return _totalamount; }
			set { setFieldIfDifferent<decimal>(ref _totalamount, value, ColumnNames.TOTALAMOUNT); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  hostbatchdescription  field.
		/// </summary>
		public string hostbatchdescription
		{
			get { return _hostbatchdescription; }
			set { setFieldIfDifferent<string>(ref _hostbatchdescription, value, ColumnNames.HOSTBATCHDESCRIPTION); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  lockboxdate  field.
		/// </summary>
		public DateTime lockboxdate
		{
			get { return _lockboxdate; }
			// The DateTime setters use the same change path as the other types. An unset date
			// holds Default.ONBASE_DEFAULT_DATETIME, not DateTime.MinValue.
			set { setFieldIfDifferent<System.DateTime>(ref _lockboxdate, value, ColumnNames.LOCKBOXDATE); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmtwhostcomment  field.
		/// </summary>
		public string rcmtwhostcomment
		{
			get { return _rcmtwhostcomment; }
			set { setFieldIfDifferent<string>(ref _rcmtwhostcomment, value, ColumnNames.RCMTWHOSTCOMMENT); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  hostbatchcloseddate  field.
		/// </summary>
		public DateTime hostbatchcloseddate
		{
			get { return _hostbatchcloseddate; }
			set { setFieldIfDifferent<System.DateTime>(ref _hostbatchcloseddate, value, ColumnNames.HOSTBATCHCLOSEDDATE); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmbatchnum  field.
		/// </summary>
		public long rcmbatchnum
		{
			get { return _rcmbatchnum; }
			set { setFieldIfDifferent<long>(ref _rcmbatchnum, value, ColumnNames.RCMBATCHNUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmuserinitials  field.
		/// </summary>
		public string rcmuserinitials
		{
			get { return _rcmuserinitials; }
			set { setFieldIfDifferent<string>(ref _rcmuserinitials, value, ColumnNames.RCMUSERINITIALS); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  transactioncount  field.
		/// </summary>
		public long transactioncount
		{
			get { return _transactioncount; }
			set { setFieldIfDifferent<long>(ref _transactioncount, value, ColumnNames.TRANSACTIONCOUNT); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  deactivatedflag  field.
		/// </summary>
		public long deactivatedflag
		{
			get { return _deactivatedflag; }
			// The deactivated flag is stored as a plain integer column.
			set { setFieldIfDifferent<long>(ref _deactivatedflag, value, ColumnNames.DEACTIVATEDFLAG); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  deactivatedcodenum  field.
		/// </summary>
		public long deactivatedcodenum
		{
			get { return _deactivatedcodenum; }
			set { setFieldIfDifferent<long>(ref _deactivatedcodenum, value, ColumnNames.DEACTIVATEDCODENUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  deactivateduser  field.
		/// </summary>
		public string deactivateduser
		{
			get { return _deactivateduser; }
			set { setFieldIfDifferent<string>(ref _deactivateduser, value, ColumnNames.DEACTIVATEDUSER); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  deactivatedcomment  field.
		/// </summary>
		public string deactivatedcomment
		{
			get { return _deactivatedcomment; }
			set { setFieldIfDifferent<string>(ref _deactivatedcomment, value, ColumnNames.DEACTIVATEDCOMMENT); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmfacilitynum  field.
		/// </summary>
		public long rcmfacilitynum
		{
			get { return _rcmfacilitynum; }
			set { setFieldIfDifferent<long>(ref _rcmfacilitynum, value, ColumnNames.RCMFACILITYNUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  processeddate  field.
		/// </summary>
		public DateTime processeddate
		{
			get { return _processeddate; }
			set { setFieldIfDifferent<System.DateTime>(ref _processeddate, value, ColumnNames.PROCESSEDDATE); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  arbatchno  field.
		/// </summary>
		public string arbatchno
		{
			get { return _arbatchno; }
			set { setFieldIfDifferent<string>(ref _arbatchno, value, ColumnNames.ARBATCHNO); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  deactivatedusernum  field.
		/// </summary>
		public long deactivatedusernum
		{
			get { return _deactivatedusernum; }
			set { setFieldIfDifferent<long>(ref _deactivatedusernum, value, ColumnNames.DEACTIVATEDUSERNUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  originalbatchnum  field.
		/// </summary>
		public long originalbatchnum
		{
			get { return _originalbatchnum; }
			set { setFieldIfDifferent<long>(ref _originalbatchnum, value, ColumnNames.ORIGINALBATCHNUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  depositslipnumber  field.
		/// </summary>
		public string depositslipnumber
		{
			get { return _depositslipnumber; }
			set { setFieldIfDifferent<string>(ref _depositslipnumber, value, ColumnNames.DEPOSITSLIPNUMBER); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  depositsliplocation  field.
		/// </summary>
		public string depositsliplocation
		{
			get { return _depositsliplocation; }
			set { setFieldIfDifferent<string>(ref _depositsliplocation, value, ColumnNames.DEPOSITSLIPLOCATION); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  baimerchantid  field.
		/// </summary>
		public string baimerchantid
		{
			get { return _baimerchantid; }
			set { setFieldIfDifferent<string>(ref _baimerchantid, value, ColumnNames.BAIMERCHANTID); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmmerchanttrannumber  field.
		/// </summary>
		public string rcmmerchanttrannumber
		{
			get { return _rcmmerchanttrannumber; }
			set { setFieldIfDifferent<string>(ref _rcmmerchanttrannumber, value, ColumnNames.RCMMERCHANTTRANNUMBER); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmtransactionlocation  field.
		/// </summary>
		public string rcmtransactionlocation
		{
			get { return _rcmtransactionlocation; }
			set { setFieldIfDifferent<string>(ref _rcmtransactionlocation, value, ColumnNames.RCMTRANSACTIONLOCATION); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmtrancode  field.
		/// </summary>
		public string rcmtrancode
		{
			get { return _rcmtrancode; }
			set { setFieldIfDifferent<string>(ref _rcmtrancode, value, ColumnNames.RCMTRANCODE); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  voidmatchnumber  field.
		/// </summary>
		public string voidmatchnumber
		{
			get { return _voidmatchnumber; }
			set { setFieldIfDifferent<string>(ref _voidmatchnumber, value, ColumnNames.VOIDMATCHNUMBER); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  voiddate  field.
		/// </summary>
		public DateTime voiddate
		{
			get { return _voiddate; }
			set { setFieldIfDifferent<System.DateTime>(ref _voiddate, value, ColumnNames.VOIDDATE); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmtwfinancenum  field.
		/// </summary>
		public long rcmtwfinancenum
		{
			get { return _rcmtwfinancenum; }
			set { setFieldIfDifferent<long>(ref _rcmtwfinancenum, value, ColumnNames.RCMTWFINANCENUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  rcmtwpaymentnum  field.
		/// </summary>
		public long rcmtwpaymentnum
		{
			get { return _rcmtwpaymentnum; }
			set { setFieldIfDifferent<long>(ref _rcmtwpaymentnum, value, ColumnNames.RCMTWPAYMENTNUM); }
		}

		/// <summary>
		/// Gets or sets the value of the object's  matcheddate  field.
		/// </summary>
		public DateTime matcheddate
		{
			get { return _matcheddate; }
			set { setFieldIfDifferent<System.DateTime>(ref _matcheddate, value, ColumnNames.MATCHEDDATE); }
		}


		/// <summary>
		/// Returns the name of the corresponding database table.  The database
		/// table must be found within the corresponding DataSource to be valid.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is computed on first use and cached. No lock is taken, but two threads
				// racing here would both store the same string, so the race is harmless.
				if (_tableName == null)
				{
					// The table name comes from the class name, and the class name matches the
					// "rcmtwhost" string given to the TableDefinition. Renaming the class would
					// change this value without changing the definition.
					_tableName = typeof(rcmtwhost).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes the database columns associated with this type.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds each backing field by reference to its column, so a read fills
			// the fields directly and a write reads them directly. Adding a column takes all of
			// the following: a field, a property, a ColumnNames constant, a Columns entry, a
			// ColumnDefinition in initTableDef, an entry in the table's column array, an entry in
			// All, and a MapColumn line here. If any one is missing, that value is never read or
			// never written.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The primary key is mapped like any other field, so a value loaded from the table
				// overwrites whatever was set before the read. A loaded row is therefore never
				// zero here and will not draw a new key.
				objectMapper.MapColumn(ref _rcmtwhostnum, Columns.RCMTWHOSTNUM);
				objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
				objectMapper.MapColumn(ref _rcmgroupnumber, Columns.RCMGROUPNUMBER);
				objectMapper.MapColumn(ref _hostbatchno, Columns.HOSTBATCHNO);
				// The totalamount column is declared as Currency, and here it is bound to a
				// decimal field.
				objectMapper.MapColumn(ref _totalamount, Columns.TOTALAMOUNT);
				objectMapper.MapColumn(ref _hostbatchdescription, Columns.HOSTBATCHDESCRIPTION);
				objectMapper.MapColumn(ref _lockboxdate, Columns.LOCKBOXDATE);
				objectMapper.MapColumn(ref _rcmtwhostcomment, Columns.RCMTWHOSTCOMMENT);
				objectMapper.MapColumn(ref _hostbatchcloseddate, Columns.HOSTBATCHCLOSEDDATE);
				objectMapper.MapColumn(ref _rcmbatchnum, Columns.RCMBATCHNUM);
				objectMapper.MapColumn(ref _rcmuserinitials, Columns.RCMUSERINITIALS);
				objectMapper.MapColumn(ref _transactioncount, Columns.TRANSACTIONCOUNT);
				objectMapper.MapColumn(ref _deactivatedflag, Columns.DEACTIVATEDFLAG);
				objectMapper.MapColumn(ref _deactivatedcodenum, Columns.DEACTIVATEDCODENUM);
				objectMapper.MapColumn(ref _deactivateduser, Columns.DEACTIVATEDUSER);
				objectMapper.MapColumn(ref _deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
				objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
				objectMapper.MapColumn(ref _processeddate, Columns.PROCESSEDDATE);
				objectMapper.MapColumn(ref _arbatchno, Columns.ARBATCHNO);
				objectMapper.MapColumn(ref _deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
				objectMapper.MapColumn(ref _originalbatchnum, Columns.ORIGINALBATCHNUM);
				objectMapper.MapColumn(ref _depositslipnumber, Columns.DEPOSITSLIPNUMBER);
				objectMapper.MapColumn(ref _depositsliplocation, Columns.DEPOSITSLIPLOCATION);
				objectMapper.MapColumn(ref _baimerchantid, Columns.BAIMERCHANTID);
				objectMapper.MapColumn(ref _rcmmerchanttrannumber, Columns.RCMMERCHANTTRANNUMBER);
				objectMapper.MapColumn(ref _rcmtransactionlocation, Columns.RCMTRANSACTIONLOCATION);
				objectMapper.MapColumn(ref _rcmtrancode, Columns.RCMTRANCODE);
				objectMapper.MapColumn(ref _voidmatchnumber, Columns.VOIDMATCHNUMBER);
				objectMapper.MapColumn(ref _voiddate, Columns.VOIDDATE);
				objectMapper.MapColumn(ref _rcmtwfinancenum, Columns.RCMTWFINANCENUM);
				objectMapper.MapColumn(ref _rcmtwpaymentnum, Columns.RCMTWPAYMENTNUM);
				objectMapper.MapColumn(ref _matcheddate, Columns.MATCHEDDATE);
			});
		}

		/// <summary>
		/// Assigns a newly generated rcmtwhostnum key when none has been set yet.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source to which
		/// we are connected</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of zero is read as "not yet assigned", so only rows that have never been given
			// a key receive a new one. A row that already carries a nonzero rcmtwhostnum, whether
			// loaded from the table or set by the caller, keeps it, and calling this method a
			// second time on the same object does not draw a second key.
			if (rcmtwhostnum == 0) {
				// Each call draws one value from the legacy key sequence named by
				// LegacyKeys.RevenueCycleManagementTWHostNum for the given data source. The value
				// is drawn before any insert happens, so a key taken for an object that is never
				// saved is not handed back.
				// The key is assigned through the property rather than the field. This way it goes
				// through setFieldIfDifferent with the RCMTWHOSTNUM column name, like any other
				// edit.
				rcmtwhostnum = KeyGenerator.GenerateLegacyKey (dataSourceName, LegacyKeys.RevenueCycleManagementTWHostNum);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this object uses a non standard key generation scheme.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returning false keeps this table on the standard key scheme.
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Property must spell the backing field's name exactly as it is declared. A field
			// rename that does not update this string leaves the definition pointing at a name
			// that no longer exists. The same rule holds for every column definition below.
			ColumnDefinition rcmtwhostnumCol = new ColumnDefinition("rcmtwhostnum", DataType.Integer) {
				Property = "_rcmtwhostnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 1042,
			};
			ColumnDefinition rcmhostsystemnumCol = new ColumnDefinition("rcmhostsystemnum", DataType.Integer) {
				Property = "_rcmhostsystemnum",
				IsPrimary = false,
				IsIdentity = false,
			};
			// The number given to a Character column is its declared length. For example,
			// rcmgroupnumber holds 10 characters and rcmtwhostcomment holds 255, so longer strings
			// assigned to these properties may not fit the column.
			ColumnDefinition rcmgroupnumberCol = new ColumnDefinition("rcmgroupnumber", DataType.Character, 10) {
				Property = "_rcmgroupnumber",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition hostbatchnoCol = new ColumnDefinition("hostbatchno", DataType.Character, 20) {
				Property = "_hostbatchno",
				IsPrimary = false,
				IsIdentity = false,
			};
			// The Currency type here lines up with the decimal field and with CurrencyColumn in
			// Columns. Changing one of the three without the others breaks the match.
			ColumnDefinition totalamountCol = new ColumnDefinition("totalamount", DataType.Currency) {
				Property = "_totalamount",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition hostbatchdescriptionCol = new ColumnDefinition("hostbatchdescription", DataType.Character, 48) {
				Property = "_hostbatchdescription",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition lockboxdateCol = new ColumnDefinition("lockboxdate", DataType.DateTime) {
				Property = "_lockboxdate",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmtwhostcommentCol = new ColumnDefinition("rcmtwhostcomment", DataType.Character, 255) {
				Property = "_rcmtwhostcomment",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition hostbatchcloseddateCol = new ColumnDefinition("hostbatchcloseddate", DataType.DateTime) {
				Property = "_hostbatchcloseddate",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmbatchnumCol = new ColumnDefinition("rcmbatchnum", DataType.Integer) {
				Property = "_rcmbatchnum",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmuserinitialsCol = new ColumnDefinition("rcmuserinitials", DataType.Character, 10) {
				Property = "_rcmuserinitials",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition transactioncountCol = new ColumnDefinition("transactioncount", DataType.Integer) {
				Property = "_transactioncount",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition deactivatedflagCol = new ColumnDefinition("deactivatedflag", DataType.Integer) {
				Property = "_deactivatedflag",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition deactivatedcodenumCol = new ColumnDefinition("deactivatedcodenum", DataType.Integer) {
				Property = "_deactivatedcodenum",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition deactivateduserCol = new ColumnDefinition("deactivateduser", DataType.Character, 20) {
				Property = "_deactivateduser",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition deactivatedcommentCol = new ColumnDefinition("deactivatedcomment", DataType.Character, 255) {
				Property = "_deactivatedcomment",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmfacilitynumCol = new ColumnDefinition("rcmfacilitynum", DataType.Integer) {
				Property = "_rcmfacilitynum",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition processeddateCol = new ColumnDefinition("processeddate", DataType.DateTime) {
				Property = "_processeddate",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition arbatchnoCol = new ColumnDefinition("arbatchno", DataType.Character, 20) {
				Property = "_arbatchno",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition deactivatedusernumCol = new ColumnDefinition("deactivatedusernum", DataType.Integer) {
				Property = "_deactivatedusernum",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition originalbatchnumCol = new ColumnDefinition("originalbatchnum", DataType.Integer) {
				Property = "_originalbatchnum",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition depositslipnumberCol = new ColumnDefinition("depositslipnumber", DataType.Character, 20) {
				Property = "_depositslipnumber",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition depositsliplocationCol = new ColumnDefinition("depositsliplocation", DataType.Character, 20) {
				Property = "_depositsliplocation",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition baimerchantidCol = new ColumnDefinition("baimerchantid", DataType.Character, 50) {
				Property = "_baimerchantid",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmmerchanttrannumberCol = new ColumnDefinition("rcmmerchanttrannumber", DataType.Character, 50) {
				Property = "_rcmmerchanttrannumber",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmtransactionlocationCol = new ColumnDefinition("rcmtransactionlocation", DataType.Character, 50) {
				Property = "_rcmtransactionlocation",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmtrancodeCol = new ColumnDefinition("rcmtrancode", DataType.Character, 20) {
				Property = "_rcmtrancode",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition voidmatchnumberCol = new ColumnDefinition("voidmatchnumber", DataType.Character, 30) {
				Property = "_voidmatchnumber",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition voiddateCol = new ColumnDefinition("voiddate", DataType.DateTime) {
				Property = "_voiddate",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmtwfinancenumCol = new ColumnDefinition("rcmtwfinancenum", DataType.Integer) {
				Property = "_rcmtwfinancenum",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition rcmtwpaymentnumCol = new ColumnDefinition("rcmtwpaymentnum", DataType.Integer) {
				Property = "_rcmtwpaymentnum",
				IsPrimary = false,
				IsIdentity = false,
			};
			ColumnDefinition matcheddateCol = new ColumnDefinition("matcheddate", DataType.DateTime) {
				Property = "_matcheddate",
				IsPrimary = false,
				IsIdentity = false,
			};
			// Only rcmtwhost1, on the primary key, is unique. The other four are plain
			// single-column indexes, so duplicate host batch numbers, lockbox dates, batch numbers
			// and facility numbers are all allowed.
			IndexDefinition[] indexDefinitions = {
				new IndexDefinition ("rcmtwhost1", new ColumnDefinition[] { rcmtwhostnumCol }, DbSpace.Tables) { IsUnique = true },
				new IndexDefinition ("rcmtwhost2", new ColumnDefinition[] { hostbatchnoCol }, DbSpace.Tables),
				new IndexDefinition ("rcmtwhost3", new ColumnDefinition[] { lockboxdateCol }, DbSpace.Tables),
				new IndexDefinition ("rcmtwhost4", new ColumnDefinition[] { rcmbatchnumCol }, DbSpace.Tables),
				new IndexDefinition ("rcmtwhost5", new ColumnDefinition[] { rcmfacilitynumCol }, DbSpace.Tables),
			};

			// The column array here lists the same columns, in the same order, as the field
			// mapping and Columns.All. Keeping the three lists in step makes it easy to check that
			// a new column was added everywhere.
			return new TableDefinition
			(
				"rcmtwhost",
				new ColumnDefinition[] { rcmtwhostnumCol, rcmhostsystemnumCol, rcmgroupnumberCol, hostbatchnoCol, totalamountCol, hostbatchdescriptionCol, lockboxdateCol, rcmtwhostcommentCol, hostbatchcloseddateCol, rcmbatchnumCol, rcmuserinitialsCol, transactioncountCol, deactivatedflagCol, deactivatedcodenumCol, deactivateduserCol, deactivatedcommentCol, rcmfacilitynumCol, processeddateCol, arbatchnoCol, deactivatedusernumCol, originalbatchnumCol, depositslipnumberCol, depositsliplocationCol, baimerchantidCol, rcmmerchanttrannumberCol, rcmtransactionlocationCol, rcmtrancodeCol, voidmatchnumberCol, voiddateCol, rcmtwfinancenumCol, rcmtwpaymentnumCol, matcheddateCol },
				indexDefinitions, DbSpace.Tables,
				typeof(rcmtwhost),
				"dranerel"
			);
		}
		#endregion

		#region DataColumns

		/// <summary>
		/// Defines the columns available in the  rcmtwhost  table.
		/// </summary>
		public static class Columns
		{ 
			/// <summary>
			/// Corresponds to the 'rcmtwhostnum' database column.
			/// </summary>
			public static readonly IntegerColumn RCMTWHOSTNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RCMTWHOSTNUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmhostsystemnum' database column.
			/// </summary>
			public static readonly IntegerColumn RCMHOSTSYSTEMNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RCMHOSTSYSTEMNUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmgroupnumber' database column.
			/// </summary>
			public static readonly CharColumn RCMGROUPNUMBER =
				DatabaseColumn.Create<CharColumn>( ColumnNames.RCMGROUPNUMBER, _tableDef);
			/// <summary>
			/// Corresponds to the 'hostbatchno' database column.
			/// </summary>
			public static readonly CharColumn HOSTBATCHNO =
				DatabaseColumn.Create<CharColumn>( ColumnNames.HOSTBATCHNO, _tableDef);
			/// <summary>
			/// Corresponds to the 'totalamount' database column.
			/// </summary>
			public static readonly CurrencyColumn TOTALAMOUNT =
				DatabaseColumn.Create<CurrencyColumn>( ColumnNames.TOTALAMOUNT, _tableDef);
			/// <summary>
			/// Corresponds to the 'hostbatchdescription' database column.
			/// </summary>
			public static readonly CharColumn HOSTBATCHDESCRIPTION =
				DatabaseColumn.Create<CharColumn>( ColumnNames.HOSTBATCHDESCRIPTION, _tableDef);
			/// <summary>
			/// Corresponds to the 'lockboxdate' database column.
			/// </summary>
			public static readonly DateTimeColumn LOCKBOXDATE =
				DatabaseColumn.Create<DateTimeColumn>( ColumnNames.LOCKBOXDATE, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmtwhostcomment' database column.
			/// </summary>
			public static readonly CharColumn RCMTWHOSTCOMMENT =
				DatabaseColumn.Create<CharColumn>( ColumnNames.RCMTWHOSTCOMMENT, _tableDef);
			/// <summary>
			/// Corresponds to the 'hostbatchcloseddate' database column.
			/// </summary>
			public static readonly DateTimeColumn HOSTBATCHCLOSEDDATE =
				DatabaseColumn.Create<DateTimeColumn>( ColumnNames.HOSTBATCHCLOSEDDATE, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmbatchnum' database column.
			/// </summary>
			public static readonly IntegerColumn RCMBATCHNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RCMBATCHNUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmuserinitials' database column.
			/// </summary>
			public static readonly CharColumn RCMUSERINITIALS =
				DatabaseColumn.Create<CharColumn>( ColumnNames.RCMUSERINITIALS, _tableDef);
			/// <summary>
			/// Corresponds to the 'transactioncount' database column.
			/// </summary>
			public static readonly IntegerColumn TRANSACTIONCOUNT =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.TRANSACTIONCOUNT, _tableDef);
			/// <summary>
			/// Corresponds to the 'deactivatedflag' database column.
			/// </summary>
			public static readonly IntegerColumn DEACTIVATEDFLAG =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.DEACTIVATEDFLAG, _tableDef);
			/// <summary>
			/// Corresponds to the 'deactivatedcodenum' database column.
			/// </summary>
			public static readonly IntegerColumn DEACTIVATEDCODENUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.DEACTIVATEDCODENUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'deactivateduser' database column.
			/// </summary>
			public static readonly CharColumn DEACTIVATEDUSER =
				DatabaseColumn.Create<CharColumn>( ColumnNames.DEACTIVATEDUSER, _tableDef);
			/// <summary>
			/// Corresponds to the 'deactivatedcomment' database column.
			/// </summary>
			public static readonly CharColumn DEACTIVATEDCOMMENT =
				DatabaseColumn.Create<CharColumn>( ColumnNames.DEACTIVATEDCOMMENT, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmfacilitynum' database column.
			/// </summary>
			public static readonly IntegerColumn RCMFACILITYNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RCMFACILITYNUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'processeddate' database column.
			/// </summary>
			public static readonly DateTimeColumn PROCESSEDDATE =
				DatabaseColumn.Create<DateTimeColumn>( ColumnNames.PROCESSEDDATE, _tableDef);
			/// <summary>
			/// Corresponds to the 'arbatchno' database column.
			/// </summary>
			public static readonly CharColumn ARBATCHNO =
				DatabaseColumn.Create<CharColumn>( ColumnNames.ARBATCHNO, _tableDef);
			/// <summary>
			/// Corresponds to the 'deactivatedusernum' database column.
			/// </summary>
			public static readonly IntegerColumn DEACTIVATEDUSERNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.DEACTIVATEDUSERNUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'originalbatchnum' database column.
			/// </summary>
			public static readonly IntegerColumn ORIGINALBATCHNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.ORIGINALBATCHNUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'depositslipnumber' database column.
			/// </summary>
			public static readonly CharColumn DEPOSITSLIPNUMBER =
				DatabaseColumn.Create<CharColumn>( ColumnNames.DEPOSITSLIPNUMBER, _tableDef);
			/// <summary>
			/// Corresponds to the 'depositsliplocation' database column.
			/// </summary>
			public static readonly CharColumn DEPOSITSLIPLOCATION =
				DatabaseColumn.Create<CharColumn>( ColumnNames.DEPOSITSLIPLOCATION, _tableDef);
			/// <summary>
			/// Corresponds to the 'baimerchantid' database column.
			/// </summary>
			public static readonly CharColumn BAIMERCHANTID =
				DatabaseColumn.Create<CharColumn>( ColumnNames.BAIMERCHANTID, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmmerchanttrannumber' database column.
			/// </summary>
			public static readonly CharColumn RCMMERCHANTTRANNUMBER =
				DatabaseColumn.Create<CharColumn>( ColumnNames.RCMMERCHANTTRANNUMBER, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmtransactionlocation' database column.
			/// </summary>
			public static readonly CharColumn RCMTRANSACTIONLOCATION =
				DatabaseColumn.Create<CharColumn>( ColumnNames.RCMTRANSACTIONLOCATION, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmtrancode' database column.
			/// </summary>
			public static readonly CharColumn RCMTRANCODE =
				DatabaseColumn.Create<CharColumn>( ColumnNames.RCMTRANCODE, _tableDef);
			/// <summary>
			/// Corresponds to the 'voidmatchnumber' database column.
			/// </summary>
			public static readonly CharColumn VOIDMATCHNUMBER =
				DatabaseColumn.Create<CharColumn>( ColumnNames.VOIDMATCHNUMBER, _tableDef);
			/// <summary>
			/// Corresponds to the 'voiddate' database column.
			/// </summary>
			public static readonly DateTimeColumn VOIDDATE =
				DatabaseColumn.Create<DateTimeColumn>( ColumnNames.VOIDDATE, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmtwfinancenum' database column.
			/// </summary>
			public static readonly IntegerColumn RCMTWFINANCENUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RCMTWFINANCENUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'rcmtwpaymentnum' database column.
			/// </summary>
			public static readonly IntegerColumn RCMTWPAYMENTNUM =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RCMTWPAYMENTNUM, _tableDef);
			/// <summary>
			/// Corresponds to the 'matcheddate' database column.
			/// </summary>
			public static readonly DateTimeColumn MATCHEDDATE =
				DatabaseColumn.Create<DateTimeColumn>( ColumnNames.MATCHEDDATE, _tableDef);
			/// <summary>
			/// All column fields
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				RCMTWHOSTNUM, RCMHOSTSYSTEMNUM, RCMGROUPNUMBER, HOSTBATCHNO, TOTALAMOUNT, HOSTBATCHDESCRIPTION, LOCKBOXDATE, RCMTWHOSTCOMMENT, HOSTBATCHCLOSEDDATE, RCMBATCHNUM, RCMUSERINITIALS, TRANSACTIONCOUNT, DEACTIVATEDFLAG, DEACTIVATEDCODENUM, DEACTIVATEDUSER, DEACTIVATEDCOMMENT, RCMFACILITYNUM, PROCESSEDDATE, ARBATCHNO, DEACTIVATEDUSERNUM, ORIGINALBATCHNUM, DEPOSITSLIPNUMBER, DEPOSITSLIPLOCATION, BAIMERCHANTID, RCMMERCHANTTRANNUMBER, RCMTRANSACTIONLOCATION, RCMTRANCODE, VOIDMATCHNUMBER, VOIDDATE, RCMTWFINANCENUM, RCMTWPAYMENTNUM, MATCHEDDATE
			});
		}

		/// <summary>
		/// Contains a listing of the table's column names.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Each constant must equal the name given to its ColumnDefinition in initTableDef.
			/// Columns looks up each column by this name in _tableDef, and the setters report
			/// changes under it, so a mismatch breaks both.
			/// </summary>
			public const string RCMTWHOSTNUM = "rcmtwhostnum";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string RCMGROUPNUMBER = "rcmgroupnumber";
			public const string HOSTBATCHNO = "hostbatchno";
			public const string TOTALAMOUNT = "totalamount";
			public const string HOSTBATCHDESCRIPTION = "hostbatchdescription";
			public const string LOCKBOXDATE = "lockboxdate";
			public const string RCMTWHOSTCOMMENT = "rcmtwhostcomment";
			public const string HOSTBATCHCLOSEDDATE = "hostbatchcloseddate";
			public const string RCMBATCHNUM = "rcmbatchnum";
			public const string RCMUSERINITIALS = "rcmuserinitials";
			public const string TRANSACTIONCOUNT = "transactioncount";
			public const string DEACTIVATEDFLAG = "deactivatedflag";
			public const string DEACTIVATEDCODENUM = "deactivatedcodenum";
			public const string DEACTIVATEDUSER = "deactivateduser";
			public const string DEACTIVATEDCOMMENT = "deactivatedcomment";
			public const string RCMFACILITYNUM = "rcmfacilitynum";
			public const string PROCESSEDDATE = "processeddate";
			public const string ARBATCHNO = "arbatchno";
			public const string DEACTIVATEDUSERNUM = "deactivatedusernum";
			public const string ORIGINALBATCHNUM = "originalbatchnum";
			public const string DEPOSITSLIPNUMBER = "depositslipnumber";
			public const string DEPOSITSLIPLOCATION = "depositsliplocation";
			public const string BAIMERCHANTID = "baimerchantid";
			public const string RCMMERCHANTTRANNUMBER = "rcmmerchanttrannumber";
			public const string RCMTRANSACTIONLOCATION = "rcmtransactionlocation";
			public const string RCMTRANCODE = "rcmtrancode";
			public const string VOIDMATCHNUMBER = "voidmatchnumber";
			public const string VOIDDATE = "voiddate";
			public const string RCMTWFINANCENUM = "rcmtwfinancenum";
			public const string RCMTWPAYMENTNUM = "rcmtwpaymentnum";
			public const string MATCHEDDATE = "matcheddate";
		}
		#endregion // Data Columns

	}

	#endregion // Data Object

}
