/*
 * Maps one row of the rcmclaim table onto an object and describes that table to the data layer.
 * Seventy-five private fields hold the row. Each field is exposed through a property whose setter
 * goes through setFieldIfDifferent, and InitializeColumns binds the same fields by reference to
 * the typed handles in Columns. initTableDef runs once, when the type is first initialized, and
 * stores the column types, lengths, key flags and nine indexes in the static _tableDef, which
 * GetTableDefinition returns and every Columns handle is created against. A new row gets its key
 * through SetMaxnumKey, which draws a legacy key only while rcmclaimnum is still 0.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;

namespace FenteLor
{
    // This is one row of the rcmclaim table, holding a claim's identifiers, amounts, balances,
    // posting and bypass state and patient details. Each field is declared once, exposed through a
    // property, mapped to a column in InitializeColumns and defined in initTableDef. All four
    // places must agree.
    [Serializable]
#pragma warning disable CS1591
    public sealed class rcmclaim : DataObject
    {
        /// <summary>
        /// _rcmclaimnum backs the key column. initTableDef marks it primary and places it alone in
        /// the unique rcmclaim1 index. Like every long here it starts at 0, and SetMaxnumKey reads
        /// that 0 as meaning no key has been assigned yet.
        /// </summary>
        private long _rcmclaimnum;
        /// <summary>
        /// The long identifiers from here through _batchitempagenum start at 0 and map to Integer
        /// columns. Of these seven, only _batchnum and _rcmeobchecknum appear in any index.
        /// </summary>
        private long _batchnum;
        private long _rcmeobchecknum;
        private long _rcmpatientnum;
        private long _rcmbillingnum;
        private long _rcmincidentnum;
        private long _itemnum;
        private long _batchitempagenum;
        /// <summary>
        /// String and date fields start at the shared defaults rather than null or
        /// DateTime.MinValue, so an unset value is the same as what those defaults represent
        /// everywhere else.
        /// </summary>
        private string _rcmbillingnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmbillingtypenum;
        private string _rcmunitnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _originalplan = Common.Default.ONBASE_DEFAULT_STRING;
        private string _overrideplan = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Amounts are decimal and stored as Currency columns. An unset amount is 0, which cannot
        /// be told apart from a real zero. A separate nullamounts field exists alongside them.
        /// </summary>
        private decimal _billedamount;
        private decimal _allowedamount;
        private decimal _notallowedamount;
        private decimal _withholdamount;
        private decimal _sequesteramount;
        private decimal _capitationamount;
        private decimal _interestamount;
        private decimal _discountamount;
        private decimal _paidamount;
        private decimal _contractadjamount;
        private decimal _deductibleamount;
        private decimal _copayamount;
        private decimal _coinsuranceamount;
        private string _rcmcomments = Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmhostsystemnum;
        private long _rcmbypasscodenum;
        private DateTime _bypassdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// This is a long, not a bool, matching its Integer column. The same holds for
        /// ispendinghostresponse and warningreleasecheck.
        /// </summary>
        private long _isclaimposted;
        private DateTime _posteddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _editusernum;
        private DateTime _edituserdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private decimal _originalacctbalance;
        private decimal _finalacctbalance;
        private decimal _originalinsbalance;
        private decimal _finalinsbalance;
        private DateTime _pendedpostdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _lookupmethod;
        private long _rcmfacilitynum;
        private string _rcmfinancialclass = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmaccounttype = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmpatienttype = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hospitalservice = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmgroupnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _insuranceclaimno = Common.Default.ONBASE_DEFAULT_STRING;
        private string _claimreferencenumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _claimstatus = Common.Default.ONBASE_DEFAULT_STRING;
        private string _secondaryplancode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _claimsubmitterid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _postedinsrank;
        private string _filingindicatorcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmtransfertoname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmtransfertoid = Common.Default.ONBASE_DEFAULT_STRING;
        private decimal _transferamount;
        private string _claimsubscriberid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _ispendinghostresponse;
        private string _nationalproviderid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _facilitytypecode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _claimfrequencycode = Common.Default.ONBASE_DEFAULT_STRING;
        private long _warningreleasecheck;
        private long _bypassusernum;
        /// <summary>
        /// _nullamounts is stored in an Integer column like the other longs. No code in this class
        /// reads it to decide anything about the decimal amounts; it changes only through its
        /// property or the column map.
        /// </summary>
        private long _nullamounts;
        private long _clp835num;
        private long _pagecount;
        private string _rcmpatfirstname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmpatlastname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmpatmi = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmmrn = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _dateofservicefrom = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateofserviceto = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _externalclaimid;
        private long _plb835num;
        /// <summary>
        /// _flags is the last column, at position 74 in the initTableDef array. Adding a new column
        /// after it, rather than between existing ones, leaves every index position in initTableDef
        /// pointing at the same column as before.
        /// </summary>
        private long _flags;
        /// <summary>
        /// This cache is static, so one value serves every instance. It stays null until TableName
        /// is read for the first time.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// _tableDef is filled once by initTableDef during type initialization and shared by every
        /// rcmclaim. The nested Columns class reads it when its own static handles are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Rows never build their own definition. Each call returns the single object cached in
        /// _tableDef, so two rcmclaim instances report the identical TableDefinition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


		#region Properties

		/// <summary>
		/// This is the primary key, at column position 0. It is the sole member of rcmclaim1 and
		/// the fourth member of rcmclaim9. SetMaxnumKey writes it through this property, so a
		/// generated key passes through setFieldIfDifferent like a caller's assignment.
		/// </summary>
		public long rcmclaimnum
		{
			get { return _rcmclaimnum; }
			// Every setter goes through setFieldIfDifferent, so assigning the value a field
			// already holds is treated as no change.
			set { setFieldIfDifferent(ref _rcmclaimnum, value, nameof(rcmclaimnum)); }
		}

		/// <summary>
		/// batchnum sits at column position 1. It leads the composite rcmclaim2 index and is also
		/// indexed alone as rcmclaim6, so lookups by batch are covered either way.
		/// </summary>
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
		}

		/// <summary>
		/// rcmeobchecknum is column position 2 and the only member of the rcmclaim3 index.
		/// </summary>
		public long rcmeobchecknum
		{
			get { return _rcmeobchecknum; }
			set { setFieldIfDifferent(ref _rcmeobchecknum, value, nameof(rcmeobchecknum)); }
		}

		/// <summary>
		/// rcmpatientnum, rcmbillingnum, rcmincidentnum, itemnum and batchitempagenum are plain
		/// Integer columns at positions 3 to 7. None of them appears in any index defined in
		/// initTableDef.
		/// </summary>
		public long rcmpatientnum
		{
			get { return _rcmpatientnum; }
			set { setFieldIfDifferent(ref _rcmpatientnum, value, nameof(rcmpatientnum)); }
		}

		public long rcmbillingnum
		{
			get { return _rcmbillingnum; }
			set { setFieldIfDifferent(ref _rcmbillingnum, value, nameof(rcmbillingnum)); }
		}

		public long rcmincidentnum
		{
			get { return _rcmincidentnum; }
			set { setFieldIfDifferent(ref _rcmincidentnum, value, nameof(rcmincidentnum)); }
		}

		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, nameof(itemnum)); }
		}

		public long batchitempagenum
		{
			get { return _batchitempagenum; }
			set { setFieldIfDifferent(ref _batchitempagenum, value, nameof(batchitempagenum)); }
		}

		/// <summary>
		/// rcmbillingnumber is a Char column of at most 40 characters at position 8, and it is the
		/// first column of rcmclaim9. Unlike the numeric rcmbillingnum, it starts at the shared
		/// default string rather than 0.
		/// </summary>
		public string rcmbillingnumber
		{
			get { return _rcmbillingnumber; }
			set { setFieldIfDifferent(ref _rcmbillingnumber, value, nameof(rcmbillingnumber)); }
		}

		/// <summary>
		/// This is a separate Integer column from the string rcmbillingnumber above, even though
		/// the names are close. Setting one never touches the other.
		/// </summary>
		public long rcmbillingtypenum
		{
			get { return _rcmbillingtypenum; }
			set { setFieldIfDifferent(ref _rcmbillingtypenum, value, nameof(rcmbillingtypenum)); }
		}

		/// <summary>
		/// rcmunitnumber is a Char column limited to 10 characters and is not indexed.
		/// </summary>
		public string rcmunitnumber
		{
			get { return _rcmunitnumber; }
			set { setFieldIfDifferent(ref _rcmunitnumber, value, nameof(rcmunitnumber)); }
		}

		/// <summary>
		/// originalplan is a Char column of at most 10 characters at position 11. It is the second
		/// column of rcmclaim9, right after rcmbillingnumber.
		/// </summary>
		public string originalplan
		{
			get { return _originalplan; }
			set { setFieldIfDifferent(ref _originalplan, value, nameof(originalplan)); }
		}

		/// <summary>
		/// overrideplan has the same 10-character limit as originalplan, but no index includes it.
		/// </summary>
		public string overrideplan
		{
			get { return _overrideplan; }
			set { setFieldIfDifferent(ref _overrideplan, value, nameof(overrideplan)); }
		}

		/// <summary>
		/// billedamount opens a run of thirteen Currency columns, at positions 13 through 25, that
		/// ends with coinsuranceamount. Each is a decimal that starts at 0.
		/// </summary>
		public decimal billedamount
		{
			get { return _billedamount; }
			set { setFieldIfDifferent(ref _billedamount, value, nameof(billedamount)); }
		}

		public decimal allowedamount
		{
			get { return _allowedamount; }
			set { setFieldIfDifferent(ref _allowedamount, value, nameof(allowedamount)); }
		}

		public decimal notallowedamount
		{
			get { return _notallowedamount; }
			set { setFieldIfDifferent(ref _notallowedamount, value, nameof(notallowedamount)); }
		}

		public decimal withholdamount
		{
			get { return _withholdamount; }
			set { setFieldIfDifferent(ref _withholdamount, value, nameof(withholdamount)); }
		}

		public decimal sequesteramount
		{
			get { return _sequesteramount; }
			set { setFieldIfDifferent(ref _sequesteramount, value, nameof(sequesteramount)); }
		}

		public decimal capitationamount
		{
			get { return _capitationamount; }
			set { setFieldIfDifferent(ref _capitationamount, value, nameof(capitationamount)); }
		}

		public decimal interestamount
		{
			get { return _interestamount; }
			set { setFieldIfDifferent(ref _interestamount, value, nameof(interestamount)); }
		}

		public decimal discountamount
		{
			get { return _discountamount; }
			set { setFieldIfDifferent(ref _discountamount, value, nameof(discountamount)); }
		}

		/// <summary>
		/// paidamount, at position 21, is the only one of the thirteen amounts that any index
		/// contains. It is the fifth column of rcmclaim9.
		/// </summary>
		public decimal paidamount
		{
			get { return _paidamount; }
			set { setFieldIfDifferent(ref _paidamount, value, nameof(paidamount)); }
		}

		public decimal contractadjamount
		{
			get { return _contractadjamount; }
			set { setFieldIfDifferent(ref _contractadjamount, value, nameof(contractadjamount)); }
		}

		public decimal deductibleamount
		{
			get { return _deductibleamount; }
			set { setFieldIfDifferent(ref _deductibleamount, value, nameof(deductibleamount)); }
		}

		public decimal copayamount
		{
			get { return _copayamount; }
			set { setFieldIfDifferent(ref _copayamount, value, nameof(copayamount)); }
		}

		public decimal coinsuranceamount
		{
			get { return _coinsuranceamount; }
			set { setFieldIfDifferent(ref _coinsuranceamount, value, nameof(coinsuranceamount)); }
		}

		/// <summary>
		/// rcmcomments allows up to 255 characters, the longest Char column in this table. It
		/// starts at the shared default string.
		/// </summary>
		public string rcmcomments
		{
			get { return _rcmcomments; }
			set { setFieldIfDifferent(ref _rcmcomments, value, nameof(rcmcomments)); }
		}

		/// <summary>
		/// rcmhostsystemnum is column position 27. It appears in three indexes, more than any other
		/// column: second in rcmclaim2, alone in rcmclaim7, and third in rcmclaim9.
		/// </summary>
		public long rcmhostsystemnum
		{
			get { return _rcmhostsystemnum; }
			set { setFieldIfDifferent(ref _rcmhostsystemnum, value, nameof(rcmhostsystemnum)); }
		}

		/// <summary>
		/// rcmbypasscodenum is column position 28. It is the leading column of rcmclaim4, which
		/// pairs it with bypassdate.
		/// </summary>
		public long rcmbypasscodenum
		{
			get { return _rcmbypasscodenum; }
			set { setFieldIfDifferent(ref _rcmbypasscodenum, value, nameof(rcmbypasscodenum)); }
		}

		/// <summary>
		/// bypassdate starts at the shared default date and sits at position 29 as the second
		/// column of rcmclaim4. bypassusernum, set separately, is not indexed.
		/// </summary>
		public DateTime bypassdate
		{
			get { return _bypassdate; }
			set { setFieldIfDifferent(ref _bypassdate, value, nameof(bypassdate)); }
		}

		/// <summary>
		/// Any long value is accepted here; neither the setter nor the column definition limits
		/// isclaimposted to 0 or 1.
		/// </summary>
		public long isclaimposted
		{
			get { return _isclaimposted; }
			set { setFieldIfDifferent(ref _isclaimposted, value, nameof(isclaimposted)); }
		}

		/// <summary>
		/// posteddate is column position 31. It is indexed alone as rcmclaim5 and is also the sixth
		/// column of rcmclaim9.
		/// </summary>
		public DateTime posteddate
		{
			get { return _posteddate; }
			set { setFieldIfDifferent(ref _posteddate, value, nameof(posteddate)); }
		}

		/// <summary>
		/// editusernum and edituserdate are written only through their setters or when a row is
		/// loaded. Nothing in this class stamps them when another field changes.
		/// </summary>
		public long editusernum
		{
			get { return _editusernum; }
			set { setFieldIfDifferent(ref _editusernum, value, nameof(editusernum)); }
		}

		public DateTime edituserdate
		{
			get { return _edituserdate; }
			set { setFieldIfDifferent(ref _edituserdate, value, nameof(edituserdate)); }
		}

		/// <summary>
		/// The four balance fields, from originalacctbalance through finalinsbalance, are Currency
		/// columns at positions 34 to 37. Each starts at 0 and none is indexed.
		/// </summary>
		public decimal originalacctbalance
		{
			get { return _originalacctbalance; }
			set { setFieldIfDifferent(ref _originalacctbalance, value, nameof(originalacctbalance)); }
		}

		public decimal finalacctbalance
		{
			get { return _finalacctbalance; }
			set { setFieldIfDifferent(ref _finalacctbalance, value, nameof(finalacctbalance)); }
		}

		public decimal originalinsbalance
		{
			get { return _originalinsbalance; }
			set { setFieldIfDifferent(ref _originalinsbalance, value, nameof(originalinsbalance)); }
		}

		public decimal finalinsbalance
		{
			get { return _finalinsbalance; }
			set { setFieldIfDifferent(ref _finalinsbalance, value, nameof(finalinsbalance)); }
		}

		/// <summary>
		/// pendedpostdate starts at the shared default date like the other DateTime fields, and it
		/// has no index.
		/// </summary>
		public DateTime pendedpostdate
		{
			get { return _pendedpostdate; }
			set { setFieldIfDifferent(ref _pendedpostdate, value, nameof(pendedpostdate)); }
		}

		public long lookupmethod
		{
			get { return _lookupmethod; }
			set { setFieldIfDifferent(ref _lookupmethod, value, nameof(lookupmethod)); }
		}

		/// <summary>
		/// rcmfacilitynum is column position 40. It closes the composite rcmclaim2 index and is
		/// also indexed alone as rcmclaim8.
		/// </summary>
		public long rcmfacilitynum
		{
			get { return _rcmfacilitynum; }
			set { setFieldIfDifferent(ref _rcmfacilitynum, value, nameof(rcmfacilitynum)); }
		}

		/// <summary>
		/// rcmfinancialclass, rcmaccounttype and rcmpatienttype are the three Char columns limited
		/// to 5 characters.
		/// </summary>
		public string rcmfinancialclass
		{
			get { return _rcmfinancialclass; }
			set { setFieldIfDifferent(ref _rcmfinancialclass, value, nameof(rcmfinancialclass)); }
		}

		public string rcmaccounttype
		{
			get { return _rcmaccounttype; }
			set { setFieldIfDifferent(ref _rcmaccounttype, value, nameof(rcmaccounttype)); }
		}

		public string rcmpatienttype
		{
			get { return _rcmpatienttype; }
			set { setFieldIfDifferent(ref _rcmpatienttype, value, nameof(rcmpatienttype)); }
		}

		/// <summary>
		/// hospitalservice and rcmgroupnumber are both Char columns limited to 10 characters.
		/// </summary>
		public string hospitalservice
		{
			get { return _hospitalservice; }
			set { setFieldIfDifferent(ref _hospitalservice, value, nameof(hospitalservice)); }
		}

		public string rcmgroupnumber
		{
			get { return _rcmgroupnumber; }
			set { setFieldIfDifferent(ref _rcmgroupnumber, value, nameof(rcmgroupnumber)); }
		}

		/// <summary>
		/// insuranceclaimno and claimreferencenumber each allow up to 50 characters and start at
		/// the shared default string.
		/// </summary>
		public string insuranceclaimno
		{
			get { return _insuranceclaimno; }
			set { setFieldIfDifferent(ref _insuranceclaimno, value, nameof(insuranceclaimno)); }
		}

		public string claimreferencenumber
		{
			get { return _claimreferencenumber; }
			set { setFieldIfDifferent(ref _claimreferencenumber, value, nameof(claimreferencenumber)); }
		}

		/// <summary>
		/// claimstatus is free text of at most 15 characters rather than a numeric code. The setter
		/// does not check its value against any list.
		/// </summary>
		public string claimstatus
		{
			get { return _claimstatus; }
			set { setFieldIfDifferent(ref _claimstatus, value, nameof(claimstatus)); }
		}

		/// <summary>
		/// secondaryplancode uses the same 10-character limit as originalplan and overrideplan.
		/// </summary>
		public string secondaryplancode
		{
			get { return _secondaryplancode; }
			set { setFieldIfDifferent(ref _secondaryplancode, value, nameof(secondaryplancode)); }
		}

		/// <summary>
		/// claimsubmitterid allows 40 characters, while claimsubscriberid further down allows only
		/// 20.
		/// </summary>
		public string claimsubmitterid
		{
			get { return _claimsubmitterid; }
			set { setFieldIfDifferent(ref _claimsubmitterid, value, nameof(claimsubmitterid)); }
		}

		/// <summary>
		/// postedinsrank is an Integer column with no index and no range check in its setter.
		/// </summary>
		public long postedinsrank
		{
			get { return _postedinsrank; }
			set { setFieldIfDifferent(ref _postedinsrank, value, nameof(postedinsrank)); }
		}

		/// <summary>
		/// filingindicatorcode is a Char column limited to 10 characters.
		/// </summary>
		public string filingindicatorcode
		{
			get { return _filingindicatorcode; }
			set { setFieldIfDifferent(ref _filingindicatorcode, value, nameof(filingindicatorcode)); }
		}

		/// <summary>
		/// rcmtransfertoname allows 60 characters and rcmtransfertoid allows 80. Both start at the
		/// shared default string.
		/// </summary>
		public string rcmtransfertoname
		{
			get { return _rcmtransfertoname; }
			set { setFieldIfDifferent(ref _rcmtransfertoname, value, nameof(rcmtransfertoname)); }
		}

		public string rcmtransfertoid
		{
			get { return _rcmtransfertoid; }
			set { setFieldIfDifferent(ref _rcmtransfertoid, value, nameof(rcmtransfertoid)); }
		}

		/// <summary>
		/// transferamount is a Currency column at position 55. It sits among the string columns,
		/// outside the block of thirteen amounts, but like them it starts at 0.
		/// </summary>
		public decimal transferamount
		{
			get { return _transferamount; }
			set { setFieldIfDifferent(ref _transferamount, value, nameof(transferamount)); }
		}

		/// <summary>
		/// claimsubscriberid is capped at 20 characters, half the limit of claimsubmitterid.
		/// </summary>
		public string claimsubscriberid
		{
			get { return _claimsubscriberid; }
			set { setFieldIfDifferent(ref _claimsubscriberid, value, nameof(claimsubscriberid)); }
		}

		/// <summary>
		/// Like isclaimposted, this flag-like value is stored as a long in an Integer column, and
		/// its setter accepts any value.
		/// </summary>
		public long ispendinghostresponse
		{
			get { return _ispendinghostresponse; }
			set { setFieldIfDifferent(ref _ispendinghostresponse, value, nameof(ispendinghostresponse)); }
		}

		/// <summary>
		/// nationalproviderid allows up to 80 characters, the same limit as rcmtransfertoid.
		/// </summary>
		public string nationalproviderid
		{
			get { return _nationalproviderid; }
			set { setFieldIfDifferent(ref _nationalproviderid, value, nameof(nationalproviderid)); }
		}

		/// <summary>
		/// facilitytypecode holds at most 2 characters, so a 3-character value would not fit its
		/// column.
		/// </summary>
		public string facilitytypecode
		{
			get { return _facilitytypecode; }
			set { setFieldIfDifferent(ref _facilitytypecode, value, nameof(facilitytypecode)); }
		}

		/// <summary>
		/// claimfrequencycode is the narrowest column in the table, a single character. Only a
		/// one-character value fits.
		/// </summary>
		public string claimfrequencycode
		{
			get { return _claimfrequencycode; }
			set { setFieldIfDifferent(ref _claimfrequencycode, value, nameof(claimfrequencycode)); }
		}

		/// <summary>
		/// warningreleasecheck is another long kept in an Integer column, and no index covers it.
		/// </summary>
		public long warningreleasecheck
		{
			get { return _warningreleasecheck; }
			set { setFieldIfDifferent(ref _warningreleasecheck, value, nameof(warningreleasecheck)); }
		}

		public long bypassusernum
		{
			get { return _bypassusernum; }
			set { setFieldIfDifferent(ref _bypassusernum, value, nameof(bypassusernum)); }
		}

		public long nullamounts
		{
			get { return _nullamounts; }
			set { setFieldIfDifferent(ref _nullamounts, value, nameof(nullamounts)); }
		}

		/// <summary>
		/// clp835num and plb835num are Integer columns at positions 66 and 73. Neither is indexed.
		/// </summary>
		public long clp835num
		{
			get { return _clp835num; }
			set { setFieldIfDifferent(ref _clp835num, value, nameof(clp835num)); }
		}

		/// <summary>
		/// pagecount is an ordinary Integer column. Its setter does not reject zero or negative
		/// values.
		/// </summary>
		public long pagecount
		{
			get { return _pagecount; }
			set { setFieldIfDifferent(ref _pagecount, value, nameof(pagecount)); }
		}

		/// <summary>
		/// The patient name fields have separate limits: first name 35, last name 60 and middle
		/// initial 20 characters. rcmmrn allows 40.
		/// </summary>
		public string rcmpatfirstname
		{
			get { return _rcmpatfirstname; }
			set { setFieldIfDifferent(ref _rcmpatfirstname, value, nameof(rcmpatfirstname)); }
		}

		public string rcmpatlastname
		{
			get { return _rcmpatlastname; }
			set { setFieldIfDifferent(ref _rcmpatlastname, value, nameof(rcmpatlastname)); }
		}

		public string rcmpatmi
		{
			get { return _rcmpatmi; }
			set { setFieldIfDifferent(ref _rcmpatmi, value, nameof(rcmpatmi)); }
		}

		public string rcmmrn
		{
			get { return _rcmmrn; }
			set { setFieldIfDifferent(ref _rcmmrn, value, nameof(rcmmrn)); }
		}

		/// <summary>
		/// dateofservicefrom is not indexed, but its partner dateofserviceto is, as the last column
		/// of rcmclaim9. A search on the start date alone gets no index support.
		/// </summary>
		public DateTime dateofservicefrom
		{
			get { return _dateofservicefrom; }
			set { setFieldIfDifferent(ref _dateofservicefrom, value, nameof(dateofservicefrom)); }
		}

		/// <summary>
		/// dateofserviceto is at column position 71. It is the seventh and final member of
		/// rcmclaim9.
		/// </summary>
		public DateTime dateofserviceto
		{
			get { return _dateofserviceto; }
			set { setFieldIfDifferent(ref _dateofserviceto, value, nameof(dateofserviceto)); }
		}

		/// <summary>
		/// externalclaimid is numeric, stored as Integer, unlike the Char-based claimsubmitterid
		/// and claimsubscriberid.
		/// </summary>
		public long externalclaimid
		{
			get { return _externalclaimid; }
			set { setFieldIfDifferent(ref _externalclaimid, value, nameof(externalclaimid)); }
		}

		public long plb835num
		{
			get { return _plb835num; }
			set { setFieldIfDifferent(ref _plb835num, value, nameof(plb835num)); }
		}

		/// <summary>
		/// flags is the last property and maps to the last column, position 74. It appears in no
		/// index.
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}

		/// <summary>
		/// The value is the short type name. For example, typeof(rcmclaim).Name gives "rcmclaim",
		/// not the namespace-qualified "FenteLor.rcmclaim".
		/// </summary>
		public static string TableName
		{
			get
			{
				// This is a lazy cache with no lock. Two threads may both assign it, but they
				// write the same type name, so the result is the same.
				if (_tableName == null)
				{
					// Name drops the namespace, so TableName matches the literal table name in
					// initTableDef without any trimming.
					_tableName = typeof(rcmclaim).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Returning false keeps this table on the standard key path, which goes through
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		/// <summary>
		/// Each field is bound to its column by reference, so reads and writes go straight to the
		/// backing fields and bypass the property setters. Every field needs an entry here and in
		/// initTableDef, or it will not be loaded or saved.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda passes each field by ref, so the mapper reads and writes this instance's
			// own fields. Each call lines up one backing field with its Columns handle, and the
			// calls follow the column order in initTableDef.
			builder.SetMapAction(objectMapper =>
			{
				// The key column is mapped first, matching its position 0 in the column array.
				objectMapper.MapColumn(ref _rcmclaimnum, Columns.RCMCLAIMNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _rcmeobchecknum, Columns.RCMEOBCHECKNUM);
				objectMapper.MapColumn(ref _rcmpatientnum, Columns.RCMPATIENTNUM);
				objectMapper.MapColumn(ref _rcmbillingnum, Columns.RCMBILLINGNUM);
				objectMapper.MapColumn(ref _rcmincidentnum, Columns.RCMINCIDENTNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _batchitempagenum, Columns.BATCHITEMPAGENUM);
				objectMapper.MapColumn(ref _rcmbillingnumber, Columns.RCMBILLINGNUMBER);
				objectMapper.MapColumn(ref _rcmbillingtypenum, Columns.RCMBILLINGTYPENUM);
				objectMapper.MapColumn(ref _rcmunitnumber, Columns.RCMUNITNUMBER);
				objectMapper.MapColumn(ref _originalplan, Columns.ORIGINALPLAN);
				objectMapper.MapColumn(ref _overrideplan, Columns.OVERRIDEPLAN);
				// The thirteen Currency amounts map decimal fields to CurrencyColumn handles, in
				// the same order as positions 13 to 25.
				objectMapper.MapColumn(ref _billedamount, Columns.BILLEDAMOUNT);
				objectMapper.MapColumn(ref _allowedamount, Columns.ALLOWEDAMOUNT);
				objectMapper.MapColumn(ref _notallowedamount, Columns.NOTALLOWEDAMOUNT);
				objectMapper.MapColumn(ref _withholdamount, Columns.WITHHOLDAMOUNT);
				objectMapper.MapColumn(ref _sequesteramount, Columns.SEQUESTERAMOUNT);
				objectMapper.MapColumn(ref _capitationamount, Columns.CAPITATIONAMOUNT);
				objectMapper.MapColumn(ref _interestamount, Columns.INTERESTAMOUNT);
				objectMapper.MapColumn(ref _discountamount, Columns.DISCOUNTAMOUNT);
				objectMapper.MapColumn(ref _paidamount, Columns.PAIDAMOUNT);
				objectMapper.MapColumn(ref _contractadjamount, Columns.CONTRACTADJAMOUNT);
				objectMapper.MapColumn(ref _deductibleamount, Columns.DEDUCTIBLEAMOUNT);
				objectMapper.MapColumn(ref _copayamount, Columns.COPAYAMOUNT);
				objectMapper.MapColumn(ref _coinsuranceamount, Columns.COINSURANCEAMOUNT);
				objectMapper.MapColumn(ref _rcmcomments, Columns.RCMCOMMENTS);
				objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
				objectMapper.MapColumn(ref _rcmbypasscodenum, Columns.RCMBYPASSCODENUM);
				// DateTime fields such as bypassdate map to DateTimeColumn handles. A row loaded
				// from the database overwrites the shared default date the field started with.
				objectMapper.MapColumn(ref _bypassdate, Columns.BYPASSDATE);
				objectMapper.MapColumn(ref _isclaimposted, Columns.ISCLAIMPOSTED);
				objectMapper.MapColumn(ref _posteddate, Columns.POSTEDDATE);
				objectMapper.MapColumn(ref _editusernum, Columns.EDITUSERNUM);
				objectMapper.MapColumn(ref _edituserdate, Columns.EDITUSERDATE);
				objectMapper.MapColumn(ref _originalacctbalance, Columns.ORIGINALACCTBALANCE);
				objectMapper.MapColumn(ref _finalacctbalance, Columns.FINALACCTBALANCE);
				objectMapper.MapColumn(ref _originalinsbalance, Columns.ORIGINALINSBALANCE);
				objectMapper.MapColumn(ref _finalinsbalance, Columns.FINALINSBALANCE);
				objectMapper.MapColumn(ref _pendedpostdate, Columns.PENDEDPOSTDATE);
				objectMapper.MapColumn(ref _lookupmethod, Columns.LOOKUPMETHOD);
				objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
				objectMapper.MapColumn(ref _rcmfinancialclass, Columns.RCMFINANCIALCLASS);
				objectMapper.MapColumn(ref _rcmaccounttype, Columns.RCMACCOUNTTYPE);
				objectMapper.MapColumn(ref _rcmpatienttype, Columns.RCMPATIENTTYPE);
				objectMapper.MapColumn(ref _hospitalservice, Columns.HOSPITALSERVICE);
				objectMapper.MapColumn(ref _rcmgroupnumber, Columns.RCMGROUPNUMBER);
				objectMapper.MapColumn(ref _insuranceclaimno, Columns.INSURANCECLAIMNO);
				objectMapper.MapColumn(ref _claimreferencenumber, Columns.CLAIMREFERENCENUMBER);
				objectMapper.MapColumn(ref _claimstatus, Columns.CLAIMSTATUS);
				objectMapper.MapColumn(ref _secondaryplancode, Columns.SECONDARYPLANCODE);
				objectMapper.MapColumn(ref _claimsubmitterid, Columns.CLAIMSUBMITTERID);
				objectMapper.MapColumn(ref _postedinsrank, Columns.POSTEDINSRANK);
				objectMapper.MapColumn(ref _filingindicatorcode, Columns.FILINGINDICATORCODE);
				objectMapper.MapColumn(ref _rcmtransfertoname, Columns.RCMTRANSFERTONAME);
				objectMapper.MapColumn(ref _rcmtransfertoid, Columns.RCMTRANSFERTOID);
				objectMapper.MapColumn(ref _transferamount, Columns.TRANSFERAMOUNT);
				objectMapper.MapColumn(ref _claimsubscriberid, Columns.CLAIMSUBSCRIBERID);
				objectMapper.MapColumn(ref _ispendinghostresponse, Columns.ISPENDINGHOSTRESPONSE);
				objectMapper.MapColumn(ref _nationalproviderid, Columns.NATIONALPROVIDERID);
				objectMapper.MapColumn(ref _facilitytypecode, Columns.FACILITYTYPECODE);
				objectMapper.MapColumn(ref _claimfrequencycode, Columns.CLAIMFREQUENCYCODE);
				objectMapper.MapColumn(ref _warningreleasecheck, Columns.WARNINGRELEASECHECK);
				objectMapper.MapColumn(ref _bypassusernum, Columns.BYPASSUSERNUM);
				objectMapper.MapColumn(ref _nullamounts, Columns.NULLAMOUNTS);
				objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
				objectMapper.MapColumn(ref _pagecount, Columns.PAGECOUNT);
				objectMapper.MapColumn(ref _rcmpatfirstname, Columns.RCMPATFIRSTNAME);
				objectMapper.MapColumn(ref _rcmpatlastname, Columns.RCMPATLASTNAME);
				objectMapper.MapColumn(ref _rcmpatmi, Columns.RCMPATMI);
				objectMapper.MapColumn(ref _rcmmrn, Columns.RCMMRN);
				objectMapper.MapColumn(ref _dateofservicefrom, Columns.DATEOFSERVICEFROM);
				objectMapper.MapColumn(ref _dateofserviceto, Columns.DATEOFSERVICETO);
				objectMapper.MapColumn(ref _externalclaimid, Columns.EXTERNALCLAIMID);
				objectMapper.MapColumn(ref _plb835num, Columns.PLB835NUM);
				// flags is mapped last, at the same position it holds in the column array and in
				// Columns.All.
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// A new key is drawn only while rcmclaimnum is still 0. A key that was already set,
		/// whether loaded or assigned by the caller, is kept. Calling this again after a key was
		/// assigned does not use up another key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// 0L is the value _rcmclaimnum holds in a fresh object, because a long field defaults
			// to 0. For example, a new row with rcmclaimnum 0 gets a generated key, and a row
			// loaded with rcmclaimnum 42 keeps 42.
			if (rcmclaimnum == 0L)
			{
				// Keys come from the legacy generator for the named data source, which fits
				// UseNonStandardKeyGeneration returning false.
				rcmclaimnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementClaimNum);
			}
		}

		/// <summary>
		/// Builds the full table description: 75 column definitions, the key flags on column 0,
		/// nine indexes, and the table name. It is internal and static, so each call returns a new
		/// TableDefinition; the one the class actually uses is the call made by the _tableDef
		/// initializer.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The order of this array is load-bearing. Position 0 must stay rcmclaimnum because it
			// is marked primary below and is the only member of the unique index. The index list
			// below also refers to entries by position. Keep this order in step with the MapColumn
			// calls and with Columns.All when adding a column.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				CreateColumnDefinition(ColumnNames.RCMCLAIMNUM, DataType.Integer, nameof(_rcmclaimnum)),
				CreateColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer, nameof(_batchnum)),
				CreateColumnDefinition(ColumnNames.RCMEOBCHECKNUM, DataType.Integer, nameof(_rcmeobchecknum)),
				CreateColumnDefinition(ColumnNames.RCMPATIENTNUM, DataType.Integer, nameof(_rcmpatientnum)),
				CreateColumnDefinition(ColumnNames.RCMBILLINGNUM, DataType.Integer, nameof(_rcmbillingnum)),
				CreateColumnDefinition(ColumnNames.RCMINCIDENTNUM, DataType.Integer, nameof(_rcmincidentnum)),
				CreateColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer, nameof(_itemnum)),
				CreateColumnDefinition(ColumnNames.BATCHITEMPAGENUM, DataType.Integer, nameof(_batchitempagenum)),
				CreateColumnDefinition(ColumnNames.RCMBILLINGNUMBER, DataType.Char, 40L, nameof(_rcmbillingnumber)),
				CreateColumnDefinition(ColumnNames.RCMBILLINGTYPENUM, DataType.Integer, nameof(_rcmbillingtypenum)),
				CreateColumnDefinition(ColumnNames.RCMUNITNUMBER, DataType.Char, 10L, nameof(_rcmunitnumber)),
				CreateColumnDefinition(ColumnNames.ORIGINALPLAN, DataType.Char, 10L, nameof(_originalplan)),
				CreateColumnDefinition(ColumnNames.OVERRIDEPLAN, DataType.Char, 10L, nameof(_overrideplan)),
				CreateColumnDefinition(ColumnNames.BILLEDAMOUNT, DataType.Currency, nameof(_billedamount)),
				CreateColumnDefinition(ColumnNames.ALLOWEDAMOUNT, DataType.Currency, nameof(_allowedamount)),
				CreateColumnDefinition(ColumnNames.NOTALLOWEDAMOUNT, DataType.Currency, nameof(_notallowedamount)),
				CreateColumnDefinition(ColumnNames.WITHHOLDAMOUNT, DataType.Currency, nameof(_withholdamount)),
				CreateColumnDefinition(ColumnNames.SEQUESTERAMOUNT, DataType.Currency, nameof(_sequesteramount)),
				CreateColumnDefinition(ColumnNames.CAPITATIONAMOUNT, DataType.Currency, nameof(_capitationamount)),
				CreateColumnDefinition(ColumnNames.INTERESTAMOUNT, DataType.Currency, nameof(_interestamount)),
				CreateColumnDefinition(ColumnNames.DISCOUNTAMOUNT, DataType.Currency, nameof(_discountamount)),
				CreateColumnDefinition(ColumnNames.PAIDAMOUNT, DataType.Currency, nameof(_paidamount)),
				CreateColumnDefinition(ColumnNames.CONTRACTADJAMOUNT, DataType.Currency, nameof(_contractadjamount)),
				CreateColumnDefinition(ColumnNames.DEDUCTIBLEAMOUNT, DataType.Currency, nameof(_deductibleamount)),
				CreateColumnDefinition(ColumnNames.COPAYAMOUNT, DataType.Currency, nameof(_copayamount)),
				CreateColumnDefinition(ColumnNames.COINSURANCEAMOUNT, DataType.Currency, nameof(_coinsuranceamount)),
				CreateColumnDefinition(ColumnNames.RCMCOMMENTS, DataType.Char, 255L, nameof(_rcmcomments)),
				CreateColumnDefinition(ColumnNames.RCMHOSTSYSTEMNUM, DataType.Integer, nameof(_rcmhostsystemnum)),
				CreateColumnDefinition(ColumnNames.RCMBYPASSCODENUM, DataType.Integer, nameof(_rcmbypasscodenum)),
				CreateColumnDefinition(ColumnNames.BYPASSDATE, DataType.DateTime, nameof(_bypassdate)),
				CreateColumnDefinition(ColumnNames.ISCLAIMPOSTED, DataType.Integer, nameof(_isclaimposted)),
				CreateColumnDefinition(ColumnNames.POSTEDDATE, DataType.DateTime, nameof(_posteddate)),
				CreateColumnDefinition(ColumnNames.EDITUSERNUM, DataType.Integer, nameof(_editusernum)),
				CreateColumnDefinition(ColumnNames.EDITUSERDATE, DataType.DateTime, nameof(_edituserdate)),
				CreateColumnDefinition(ColumnNames.ORIGINALACCTBALANCE, DataType.Currency, nameof(_originalacctbalance)),
				CreateColumnDefinition(ColumnNames.FINALACCTBALANCE, DataType.Currency, nameof(_finalacctbalance)),
				CreateColumnDefinition(ColumnNames.ORIGINALINSBALANCE, DataType.Currency, nameof(_originalinsbalance)),
				CreateColumnDefinition(ColumnNames.FINALINSBALANCE, DataType.Currency, nameof(_finalinsbalance)),
				CreateColumnDefinition(ColumnNames.PENDEDPOSTDATE, DataType.DateTime, nameof(_pendedpostdate)),
				CreateColumnDefinition(ColumnNames.LOOKUPMETHOD, DataType.Integer, nameof(_lookupmethod)),
				CreateColumnDefinition(ColumnNames.RCMFACILITYNUM, DataType.Integer, nameof(_rcmfacilitynum)),
				CreateColumnDefinition(ColumnNames.RCMFINANCIALCLASS, DataType.Char, 5L, nameof(_rcmfinancialclass)),
				CreateColumnDefinition(ColumnNames.RCMACCOUNTTYPE, DataType.Char, 5L, nameof(_rcmaccounttype)),
				CreateColumnDefinition(ColumnNames.RCMPATIENTTYPE, DataType.Char, 5L, nameof(_rcmpatienttype)),
				CreateColumnDefinition(ColumnNames.HOSPITALSERVICE, DataType.Char, 10L, nameof(_hospitalservice)),
				CreateColumnDefinition(ColumnNames.RCMGROUPNUMBER, DataType.Char, 10L, nameof(_rcmgroupnumber)),
				CreateColumnDefinition(ColumnNames.INSURANCECLAIMNO, DataType.Char, 50L, nameof(_insuranceclaimno)),
				CreateColumnDefinition(ColumnNames.CLAIMREFERENCENUMBER, DataType.Char, 50L, nameof(_claimreferencenumber)),
				CreateColumnDefinition(ColumnNames.CLAIMSTATUS, DataType.Char, 15L, nameof(_claimstatus)),
				CreateColumnDefinition(ColumnNames.SECONDARYPLANCODE, DataType.Char, 10L, nameof(_secondaryplancode)),
				CreateColumnDefinition(ColumnNames.CLAIMSUBMITTERID, DataType.Char, 40L, nameof(_claimsubmitterid)),
				CreateColumnDefinition(ColumnNames.POSTEDINSRANK, DataType.Integer, nameof(_postedinsrank)),
				CreateColumnDefinition(ColumnNames.FILINGINDICATORCODE, DataType.Char, 10L, nameof(_filingindicatorcode)),
				CreateColumnDefinition(ColumnNames.RCMTRANSFERTONAME, DataType.Char, 60L, nameof(_rcmtransfertoname)),
				CreateColumnDefinition(ColumnNames.RCMTRANSFERTOID, DataType.Char, 80L, nameof(_rcmtransfertoid)),
				CreateColumnDefinition(ColumnNames.TRANSFERAMOUNT, DataType.Currency, nameof(_transferamount)),
				CreateColumnDefinition(ColumnNames.CLAIMSUBSCRIBERID, DataType.Char, 20L, nameof(_claimsubscriberid)),
				CreateColumnDefinition(ColumnNames.ISPENDINGHOSTRESPONSE, DataType.Integer, nameof(_ispendinghostresponse)),
				CreateColumnDefinition(ColumnNames.NATIONALPROVIDERID, DataType.Char, 80L, nameof(_nationalproviderid)),
				CreateColumnDefinition(ColumnNames.FACILITYTYPECODE, DataType.Char, 2L, nameof(_facilitytypecode)),
				CreateColumnDefinition(ColumnNames.CLAIMFREQUENCYCODE, DataType.Char, 1L, nameof(_claimfrequencycode)),
				CreateColumnDefinition(ColumnNames.WARNINGRELEASECHECK, DataType.Integer, nameof(_warningreleasecheck)),
				CreateColumnDefinition(ColumnNames.BYPASSUSERNUM, DataType.Integer, nameof(_bypassusernum)),
				CreateColumnDefinition(ColumnNames.NULLAMOUNTS, DataType.Integer, nameof(_nullamounts)),
				CreateColumnDefinition(ColumnNames.CLP835NUM, DataType.Integer, nameof(_clp835num)),
				CreateColumnDefinition(ColumnNames.PAGECOUNT, DataType.Integer, nameof(_pagecount)),
				CreateColumnDefinition(ColumnNames.RCMPATFIRSTNAME, DataType.Char, 35L, nameof(_rcmpatfirstname)),
				CreateColumnDefinition(ColumnNames.RCMPATLASTNAME, DataType.Char, 60L, nameof(_rcmpatlastname)),
				CreateColumnDefinition(ColumnNames.RCMPATMI, DataType.Char, 20L, nameof(_rcmpatmi)),
				CreateColumnDefinition(ColumnNames.RCMMRN, DataType.Char, 40L, nameof(_rcmmrn)),
				CreateColumnDefinition(ColumnNames.DATEOFSERVICEFROM, DataType.DateTime, nameof(_dateofservicefrom)),
				CreateColumnDefinition(ColumnNames.DATEOFSERVICETO, DataType.DateTime, nameof(_dateofserviceto)),
				CreateColumnDefinition(ColumnNames.EXTERNALCLAIMID, DataType.Integer, nameof(_externalclaimid)),
				CreateColumnDefinition(ColumnNames.PLB835NUM, DataType.Integer, nameof(_plb835num)),
				CreateColumnDefinition(ColumnNames.FLAGS, DataType.Integer, nameof(_flags)),
			};
			// The key flags are set here, after construction, because InitColumnDefinition resets
			// IsPrimary, IsIdentity and MaxNumKey on every column it builds.
			columns[0].IsPrimary = true;
			// This is the table's key counter setting for generated keys. It is set only on the
			// key column; every other column keeps the 0 that InitColumnDefinition gives it.
			columns[0].MaxNumKey = 1019;

			// Index members point into the columns array by position, so inserting or reordering a
			// column above silently moves every index onto other columns. Positions in use: 0
			// rcmclaimnum, 1 batchnum, 2 rcmeobchecknum, 8 rcmbillingnumber, 11 originalplan, 21
			// paidamount, 27 rcmhostsystemnum, 28 rcmbypasscodenum, 29 bypassdate, 31 posteddate,
			// 40 rcmfacilitynum, 71 dateofserviceto. For example, rcmclaim2 is batchnum,
			// rcmhostsystemnum and rcmfacilitynum. rcmclaim9 is rcmbillingnumber, originalplan,
			// rcmhostsystemnum, rcmclaimnum, paidamount, posteddate and dateofserviceto.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("rcmclaim1", new ColumnDefinition[] { columns[0] }, DbSpace.Data),
				new IndexDefinition("rcmclaim2", new ColumnDefinition[] { columns[1], columns[27], columns[40] }, DbSpace.Data),
				new IndexDefinition("rcmclaim3", new ColumnDefinition[] { columns[2] }, DbSpace.Data),
				new IndexDefinition("rcmclaim4", new ColumnDefinition[] { columns[28], columns[29] }, DbSpace.Data),
				new IndexDefinition("rcmclaim5", new ColumnDefinition[] { columns[31] }, DbSpace.Data),
				new IndexDefinition("rcmclaim6", new ColumnDefinition[] { columns[1] }, DbSpace.Data),
				new IndexDefinition("rcmclaim7", new ColumnDefinition[] { columns[27] }, DbSpace.Data),
				new IndexDefinition("rcmclaim8", new ColumnDefinition[] { columns[40] }, DbSpace.Data),
				new IndexDefinition("rcmclaim9", new ColumnDefinition[] { columns[8], columns[11], columns[27], columns[0], columns[21], columns[31], columns[71] }, DbSpace.Data),
			};
			// Only rcmclaim1, the primary key index, enforces uniqueness. The other indexes allow
			// duplicate values, such as many claims in one batch.
			indexes[0].IsUnique = true;

			// The table name passed here is a literal. It matches TableName only while the class
			// keeps the name rcmclaim, because TableName is taken from the type name.
			return new TableDefinition("rcmclaim", columns, indexes, DbSpace.Data, typeof(rcmclaim), "dranerel");
		}

		/// <summary>
		/// This overload is for types with no length: Integer, Currency and DateTime.
		/// </summary>
		private static ColumnDefinition CreateColumnDefinition(string name, DataType dataType, string property)
		{
			// For example, ColumnNames.BATCHNUM with DataType.Integer and "_batchnum" produces a
			// column named batchnum, with Property "_batchnum" and every key flag cleared.
			return InitColumnDefinition(new ColumnDefinition(name, dataType), property);
		}

		/// <summary>
		/// Char columns take a maximum length. For example, claimfrequencycode allows 1 character,
		/// facilitytypecode 2 and rcmcomments 255. Values longer than this will not fit the column.
		/// </summary>
		private static ColumnDefinition CreateColumnDefinition(string name, DataType dataType, long length, string property)
		{
			// For example, ColumnNames.RCMUNITNUMBER with DataType.Char, 10L and "_rcmunitnumber"
			// produces a Char column of length 10 bound to _rcmunitnumber.
			return InitColumnDefinition(new ColumnDefinition(name, dataType, length), property);
		}

		/// <summary>
		/// This resets the key flags so that only the code after the array marks a primary or
		/// max-key column. property must be the backing field name given through nameof, so
		/// renaming a field keeps it in step.
		/// </summary>
		private static ColumnDefinition InitColumnDefinition(ColumnDefinition column, string property)
		{
			// Property receives the backing field name, for example "_flags", not the public
			// property name "flags". The two differ by the leading underscore.
			column.Property = property;
			// Clearing the flags here means a column is primary or a max-key column only if
			// initTableDef sets that explicitly after the array is built.
			column.IsPrimary = false;
			column.IsIdentity = false;
			// Every column starts with MaxNumKey 0, so after initTableDef only column 0 carries a
			// nonzero value.
			column.MaxNumKey = 0;
			// The same instance that was passed in is returned after it is changed, so both
			// CreateColumnDefinition overloads can return this result directly.
			return column;
		}

		/// <summary>
		/// Holds one typed handle per column, named by a string literal and created against
		/// _tableDef. InitializeColumns uses these handles to bind fields, and All lists them in
		/// table order.
		/// </summary>
		public static class Columns
        {
			/// <summary>
			/// These column objects are bound to _tableDef when Columns is first used. By then the
			/// outer static initializer has finished, so _tableDef is set. The name strings must
			/// match ColumnNames exactly.
			/// </summary>
			public static readonly IntegerColumn RCMCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimnum", _tableDef);
			/// <summary>
			/// Each handle's generic type follows the DataType in initTableDef: Integer columns use
			/// IntegerColumn, Char uses CharColumn, Currency uses CurrencyColumn and DateTime uses
			/// DateTimeColumn.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", _tableDef);
			public static readonly IntegerColumn RCMPATIENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmpatientnum", _tableDef);
			public static readonly IntegerColumn RCMBILLINGNUM = DatabaseColumn.Create<IntegerColumn>("rcmbillingnum", _tableDef);
			public static readonly IntegerColumn RCMINCIDENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmincidentnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn BATCHITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("batchitempagenum", _tableDef);
			/// <summary>
			/// rcmbillingnumber is declared as Char, so its handle is a CharColumn.
			/// </summary>
			public static readonly CharColumn RCMBILLINGNUMBER = DatabaseColumn.Create<CharColumn>("rcmbillingnumber", _tableDef);
			public static readonly IntegerColumn RCMBILLINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("rcmbillingtypenum", _tableDef);
			public static readonly CharColumn RCMUNITNUMBER = DatabaseColumn.Create<CharColumn>("rcmunitnumber", _tableDef);
			public static readonly CharColumn ORIGINALPLAN = DatabaseColumn.Create<CharColumn>("originalplan", _tableDef);
			public static readonly CharColumn OVERRIDEPLAN = DatabaseColumn.Create<CharColumn>("overrideplan", _tableDef);
			/// <summary>
			/// The Currency amounts get CurrencyColumn handles, in the same order as their column
			/// definitions.
			/// </summary>
			public static readonly CurrencyColumn BILLEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("billedamount", _tableDef);
			public static readonly CurrencyColumn ALLOWEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("allowedamount", _tableDef);
			public static readonly CurrencyColumn NOTALLOWEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("notallowedamount", _tableDef);
			public static readonly CurrencyColumn WITHHOLDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("withholdamount", _tableDef);
			public static readonly CurrencyColumn SEQUESTERAMOUNT = DatabaseColumn.Create<CurrencyColumn>("sequesteramount", _tableDef);
			public static readonly CurrencyColumn CAPITATIONAMOUNT = DatabaseColumn.Create<CurrencyColumn>("capitationamount", _tableDef);
			public static readonly CurrencyColumn INTERESTAMOUNT = DatabaseColumn.Create<CurrencyColumn>("interestamount", _tableDef);
			public static readonly CurrencyColumn DISCOUNTAMOUNT = DatabaseColumn.Create<CurrencyColumn>("discountamount", _tableDef);
			public static readonly CurrencyColumn PAIDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("paidamount", _tableDef);
			public static readonly CurrencyColumn CONTRACTADJAMOUNT = DatabaseColumn.Create<CurrencyColumn>("contractadjamount", _tableDef);
			public static readonly CurrencyColumn DEDUCTIBLEAMOUNT = DatabaseColumn.Create<CurrencyColumn>("deductibleamount", _tableDef);
			public static readonly CurrencyColumn COPAYAMOUNT = DatabaseColumn.Create<CurrencyColumn>("copayamount", _tableDef);
			public static readonly CurrencyColumn COINSURANCEAMOUNT = DatabaseColumn.Create<CurrencyColumn>("coinsuranceamount", _tableDef);
			public static readonly CharColumn RCMCOMMENTS = DatabaseColumn.Create<CharColumn>("rcmcomments", _tableDef);
			public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);
			public static readonly IntegerColumn RCMBYPASSCODENUM = DatabaseColumn.Create<IntegerColumn>("rcmbypasscodenum", _tableDef);
			/// <summary>
			/// bypassdate is declared as DateTime, so its handle is a DateTimeColumn.
			/// </summary>
			public static readonly DateTimeColumn BYPASSDATE = DatabaseColumn.Create<DateTimeColumn>("bypassdate", _tableDef);
			public static readonly IntegerColumn ISCLAIMPOSTED = DatabaseColumn.Create<IntegerColumn>("isclaimposted", _tableDef);
			public static readonly DateTimeColumn POSTEDDATE = DatabaseColumn.Create<DateTimeColumn>("posteddate", _tableDef);
			public static readonly IntegerColumn EDITUSERNUM = DatabaseColumn.Create<IntegerColumn>("editusernum", _tableDef);
			public static readonly DateTimeColumn EDITUSERDATE = DatabaseColumn.Create<DateTimeColumn>("edituserdate", _tableDef);
			public static readonly CurrencyColumn ORIGINALACCTBALANCE = DatabaseColumn.Create<CurrencyColumn>("originalacctbalance", _tableDef);
			public static readonly CurrencyColumn FINALACCTBALANCE = DatabaseColumn.Create<CurrencyColumn>("finalacctbalance", _tableDef);
			public static readonly CurrencyColumn ORIGINALINSBALANCE = DatabaseColumn.Create<CurrencyColumn>("originalinsbalance", _tableDef);
			public static readonly CurrencyColumn FINALINSBALANCE = DatabaseColumn.Create<CurrencyColumn>("finalinsbalance", _tableDef);
			public static readonly DateTimeColumn PENDEDPOSTDATE = DatabaseColumn.Create<DateTimeColumn>("pendedpostdate", _tableDef);
			public static readonly IntegerColumn LOOKUPMETHOD = DatabaseColumn.Create<IntegerColumn>("lookupmethod", _tableDef);
			public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);
			public static readonly CharColumn RCMFINANCIALCLASS = DatabaseColumn.Create<CharColumn>("rcmfinancialclass", _tableDef);
			public static readonly CharColumn RCMACCOUNTTYPE = DatabaseColumn.Create<CharColumn>("rcmaccounttype", _tableDef);
			public static readonly CharColumn RCMPATIENTTYPE = DatabaseColumn.Create<CharColumn>("rcmpatienttype", _tableDef);
			public static readonly CharColumn HOSPITALSERVICE = DatabaseColumn.Create<CharColumn>("hospitalservice", _tableDef);
			public static readonly CharColumn RCMGROUPNUMBER = DatabaseColumn.Create<CharColumn>("rcmgroupnumber", _tableDef);
			public static readonly CharColumn INSURANCECLAIMNO = DatabaseColumn.Create<CharColumn>("insuranceclaimno", _tableDef);
			public static readonly CharColumn CLAIMREFERENCENUMBER = DatabaseColumn.Create<CharColumn>("claimreferencenumber", _tableDef);
			public static readonly CharColumn CLAIMSTATUS = DatabaseColumn.Create<CharColumn>("claimstatus", _tableDef);
			public static readonly CharColumn SECONDARYPLANCODE = DatabaseColumn.Create<CharColumn>("secondaryplancode", _tableDef);
			public static readonly CharColumn CLAIMSUBMITTERID = DatabaseColumn.Create<CharColumn>("claimsubmitterid", _tableDef);
			public static readonly IntegerColumn POSTEDINSRANK = DatabaseColumn.Create<IntegerColumn>("postedinsrank", _tableDef);
			public static readonly CharColumn FILINGINDICATORCODE = DatabaseColumn.Create<CharColumn>("filingindicatorcode", _tableDef);
			public static readonly CharColumn RCMTRANSFERTONAME = DatabaseColumn.Create<CharColumn>("rcmtransfertoname", _tableDef);
			public static readonly CharColumn RCMTRANSFERTOID = DatabaseColumn.Create<CharColumn>("rcmtransfertoid", _tableDef);
			public static readonly CurrencyColumn TRANSFERAMOUNT = DatabaseColumn.Create<CurrencyColumn>("transferamount", _tableDef);
			public static readonly CharColumn CLAIMSUBSCRIBERID = DatabaseColumn.Create<CharColumn>("claimsubscriberid", _tableDef);
			public static readonly IntegerColumn ISPENDINGHOSTRESPONSE = DatabaseColumn.Create<IntegerColumn>("ispendinghostresponse", _tableDef);
			public static readonly CharColumn NATIONALPROVIDERID = DatabaseColumn.Create<CharColumn>("nationalproviderid", _tableDef);
			public static readonly CharColumn FACILITYTYPECODE = DatabaseColumn.Create<CharColumn>("facilitytypecode", _tableDef);
			public static readonly CharColumn CLAIMFREQUENCYCODE = DatabaseColumn.Create<CharColumn>("claimfrequencycode", _tableDef);
			public static readonly IntegerColumn WARNINGRELEASECHECK = DatabaseColumn.Create<IntegerColumn>("warningreleasecheck", _tableDef);
			public static readonly IntegerColumn BYPASSUSERNUM = DatabaseColumn.Create<IntegerColumn>("bypassusernum", _tableDef);
			public static readonly IntegerColumn NULLAMOUNTS = DatabaseColumn.Create<IntegerColumn>("nullamounts", _tableDef);
			public static readonly IntegerColumn CLP835NUM = DatabaseColumn.Create<IntegerColumn>("clp835num", _tableDef);
			public static readonly IntegerColumn PAGECOUNT = DatabaseColumn.Create<IntegerColumn>("pagecount", _tableDef);
			public static readonly CharColumn RCMPATFIRSTNAME = DatabaseColumn.Create<CharColumn>("rcmpatfirstname", _tableDef);
			public static readonly CharColumn RCMPATLASTNAME = DatabaseColumn.Create<CharColumn>("rcmpatlastname", _tableDef);
			public static readonly CharColumn RCMPATMI = DatabaseColumn.Create<CharColumn>("rcmpatmi", _tableDef);
			public static readonly CharColumn RCMMRN = DatabaseColumn.Create<CharColumn>("rcmmrn", _tableDef);
			public static readonly DateTimeColumn DATEOFSERVICEFROM = DatabaseColumn.Create<DateTimeColumn>("dateofservicefrom", _tableDef);
			public static readonly DateTimeColumn DATEOFSERVICETO = DatabaseColumn.Create<DateTimeColumn>("dateofserviceto", _tableDef);
			public static readonly IntegerColumn EXTERNALCLAIMID = DatabaseColumn.Create<IntegerColumn>("externalclaimid", _tableDef);
			public static readonly IntegerColumn PLB835NUM = DatabaseColumn.Create<IntegerColumn>("plb835num", _tableDef);
             /// <summary>
             /// FLAGS is the last handle. It must be created before All, because All is built from
             /// the handles above it and static initializers run in textual order.
             /// </summary>
             public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// This list follows the same order as the column definitions in initTableDef. Keep the
            /// two in step when adding or moving a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMCLAIMNUM, BATCHNUM, RCMEOBCHECKNUM, RCMPATIENTNUM, RCMBILLINGNUM, RCMINCIDENTNUM, ITEMNUM, BATCHITEMPAGENUM, RCMBILLINGNUMBER, RCMBILLINGTYPENUM, RCMUNITNUMBER, ORIGINALPLAN, OVERRIDEPLAN, BILLEDAMOUNT, ALLOWEDAMOUNT, NOTALLOWEDAMOUNT, WITHHOLDAMOUNT, SEQUESTERAMOUNT, CAPITATIONAMOUNT, INTERESTAMOUNT, DISCOUNTAMOUNT, PAIDAMOUNT, CONTRACTADJAMOUNT, DEDUCTIBLEAMOUNT, COPAYAMOUNT, COINSURANCEAMOUNT, RCMCOMMENTS, RCMHOSTSYSTEMNUM, RCMBYPASSCODENUM, BYPASSDATE, ISCLAIMPOSTED, POSTEDDATE, EDITUSERNUM, EDITUSERDATE, ORIGINALACCTBALANCE, FINALACCTBALANCE, ORIGINALINSBALANCE, FINALINSBALANCE, PENDEDPOSTDATE, LOOKUPMETHOD, RCMFACILITYNUM, RCMFINANCIALCLASS, RCMACCOUNTTYPE, RCMPATIENTTYPE, HOSPITALSERVICE, RCMGROUPNUMBER, INSURANCECLAIMNO, CLAIMREFERENCENUMBER, CLAIMSTATUS, SECONDARYPLANCODE, CLAIMSUBMITTERID, POSTEDINSRANK, FILINGINDICATORCODE, RCMTRANSFERTONAME, RCMTRANSFERTOID, TRANSFERAMOUNT, CLAIMSUBSCRIBERID, ISPENDINGHOSTRESPONSE, NATIONALPROVIDERID, FACILITYTYPECODE, CLAIMFREQUENCYCODE, WARNINGRELEASECHECK, BYPASSUSERNUM, NULLAMOUNTS, CLP835NUM, PAGECOUNT, RCMPATFIRSTNAME, RCMPATLASTNAME, RCMPATMI, RCMMRN, DATEOFSERVICEFROM, DATEOFSERVICETO, EXTERNALCLAIMID, PLB835NUM, FLAGS });
        }

		/// <summary>
		/// These are constants so that initTableDef can use them during static initialization,
		/// before Columns can be read. Column definitions and indexes depend on these exact
		/// spellings.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Each constant spells the same column name as the matching Columns literal. For
			/// example, ColumnNames.FLAGS and Columns.FLAGS both use "flags".
			/// </summary>
			public const string RCMCLAIMNUM = "rcmclaimnum";
			public const string BATCHNUM = "batchnum";
			public const string RCMEOBCHECKNUM = "rcmeobchecknum";
			public const string RCMPATIENTNUM = "rcmpatientnum";
			public const string RCMBILLINGNUM = "rcmbillingnum";
			public const string RCMINCIDENTNUM = "rcmincidentnum";
			public const string ITEMNUM = "itemnum";
			public const string BATCHITEMPAGENUM = "batchitempagenum";
			public const string RCMBILLINGNUMBER = "rcmbillingnumber";
			public const string RCMBILLINGTYPENUM = "rcmbillingtypenum";
			public const string RCMUNITNUMBER = "rcmunitnumber";
			public const string ORIGINALPLAN = "originalplan";
			public const string OVERRIDEPLAN = "overrideplan";
			/// <summary>
			/// The amount names from billedamount through coinsuranceamount name the thirteen
			/// Currency columns at positions 13 to 25.
			/// </summary>
			public const string BILLEDAMOUNT = "billedamount";
			public const string ALLOWEDAMOUNT = "allowedamount";
			public const string NOTALLOWEDAMOUNT = "notallowedamount";
			public const string WITHHOLDAMOUNT = "withholdamount";
			public const string SEQUESTERAMOUNT = "sequesteramount";
			public const string CAPITATIONAMOUNT = "capitationamount";
			public const string INTERESTAMOUNT = "interestamount";
			public const string DISCOUNTAMOUNT = "discountamount";
			public const string PAIDAMOUNT = "paidamount";
			public const string CONTRACTADJAMOUNT = "contractadjamount";
			public const string DEDUCTIBLEAMOUNT = "deductibleamount";
			public const string COPAYAMOUNT = "copayamount";
			public const string COINSURANCEAMOUNT = "coinsuranceamount";
			public const string RCMCOMMENTS = "rcmcomments";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string RCMBYPASSCODENUM = "rcmbypasscodenum";
			public const string BYPASSDATE = "bypassdate";
			public const string ISCLAIMPOSTED = "isclaimposted";
			public const string POSTEDDATE = "posteddate";
			public const string EDITUSERNUM = "editusernum";
			public const string EDITUSERDATE = "edituserdate";
			public const string ORIGINALACCTBALANCE = "originalacctbalance";
			public const string FINALACCTBALANCE = "finalacctbalance";
			public const string ORIGINALINSBALANCE = "originalinsbalance";
			public const string FINALINSBALANCE = "finalinsbalance";
			public const string PENDEDPOSTDATE = "pendedpostdate";
			public const string LOOKUPMETHOD = "lookupmethod";
			public const string RCMFACILITYNUM = "rcmfacilitynum";
			public const string RCMFINANCIALCLASS = "rcmfinancialclass";
			public const string RCMACCOUNTTYPE = "rcmaccounttype";
			public const string RCMPATIENTTYPE = "rcmpatienttype";
			public const string HOSPITALSERVICE = "hospitalservice";
			public const string RCMGROUPNUMBER = "rcmgroupnumber";
			public const string INSURANCECLAIMNO = "insuranceclaimno";
			public const string CLAIMREFERENCENUMBER = "claimreferencenumber";
			public const string CLAIMSTATUS = "claimstatus";
			public const string SECONDARYPLANCODE = "secondaryplancode";
			public const string CLAIMSUBMITTERID = "claimsubmitterid";
			public const string POSTEDINSRANK = "postedinsrank";
			public const string FILINGINDICATORCODE = "filingindicatorcode";
			public const string RCMTRANSFERTONAME = "rcmtransfertoname";
			public const string RCMTRANSFERTOID = "rcmtransfertoid";
			public const string TRANSFERAMOUNT = "transferamount";
			public const string CLAIMSUBSCRIBERID = "claimsubscriberid";
			public const string ISPENDINGHOSTRESPONSE = "ispendinghostresponse";
			public const string NATIONALPROVIDERID = "nationalproviderid";
			public const string FACILITYTYPECODE = "facilitytypecode";
			public const string CLAIMFREQUENCYCODE = "claimfrequencycode";
			public const string WARNINGRELEASECHECK = "warningreleasecheck";
			public const string BYPASSUSERNUM = "bypassusernum";
			public const string NULLAMOUNTS = "nullamounts";
			public const string CLP835NUM = "clp835num";
			public const string PAGECOUNT = "pagecount";
			public const string RCMPATFIRSTNAME = "rcmpatfirstname";
			public const string RCMPATLASTNAME = "rcmpatlastname";
			public const string RCMPATMI = "rcmpatmi";
			public const string RCMMRN = "rcmmrn";
			public const string DATEOFSERVICEFROM = "dateofservicefrom";
			public const string DATEOFSERVICETO = "dateofserviceto";
			public const string EXTERNALCLAIMID = "externalclaimid";
			public const string PLB835NUM = "plb835num";
			/// <summary>
			/// FLAGS is the last name and matches the column at position 74.
			/// </summary>
			public const string FLAGS = "flags";
		}
	}
}
#pragma warning restore CS1591
