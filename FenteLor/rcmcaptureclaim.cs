/*
 * Maps one row of the rcmcaptureclaim table onto 41 private fields, exposed through public
 * properties whose setters pass every assignment, with its column name, to the base DataObject's
 * setFieldIfDifferent. A static table definition, built once by initTableDef during the class's
 * static initialization, gives each column's data type, string length, key flags and index
 * membership. The Columns and ColumnNames classes expose the same 41 columns as typed column
 * objects and as plain strings. InitializeColumns registers a delegate that pairs each field by
 * reference with its column, so a mapper supplied from outside can read and write the fields
 * directly. SetMaxnumKey fills the claimitemnum key from the key generator while it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Core.Data;
using Meldanix.ADCU;
namespace FenteLor
{
    /// <summary>
    /// Serializable covers the instance fields only; the shared table definition is static and so
    /// is not carried in a serialized object.
    /// </summary>
    [Serializable]
    public sealed class rcmcaptureclaim : DataObject
    {
        /// <summary>
        /// The integer columns are held as long and start at the language default of zero. For
        /// _claimitemnum, zero is the exact value SetMaxnumKey reads as "no key yet", so a fresh
        /// object keeps zero there until that method runs or a caller assigns a key.
        /// </summary>
        private long _claimitemnum;
        private long _payoritemnum;
        private long _batchnum;
        private long _itemnum;
        private long _itempagenum;
        private long _claimpagecount;
        private long _originalitemnum;
        private long _originalpagenum;
        private long _claimstatusid;
        /// <summary>
        /// String fields start from a shared default constant in the project's Common.Default class
        /// rather than from the language default, so a new object reads back whatever that constant
        /// holds until a value is assigned or mapped in.
        /// </summary>
        private string _claimnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _taxidnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _insuredpolicynumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _invoicenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmclaimpatientname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsedpatientfname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsedpatientmi = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsedpatientlname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Decimal fields start at zero and are declared as Currency columns in initTableDef, as is
        /// every other decimal field in this class.
        /// </summary>
        private decimal _checkamount;
        /// <summary>
        /// DateTime fields start from the shared default date constant, the same way the string
        /// fields do, rather than from DateTime's own default value.
        /// </summary>
        private DateTime _checkdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _checknumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _billdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateofservicebegin = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateofserviceend = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private decimal _billedamounttotal;
        private decimal _deniedamounttotal;
        private decimal _allowedamounttotal;
        private decimal _deductibleamounttotal;
        private decimal _patientamounttotal;
        private decimal _paidamounttotal;
        private decimal _coinsurancetotal;
        private decimal _copaytotal;
        /// <summary>
        /// One of the six non-key integer columns that get an index of their own in initTableDef;
        /// this one is rcmcaptureclaim6.
        /// </summary>
        private long _rcmcaptureeobnum;
        private long _extractedclaimindex;
        private string _rcmclaiminsuredname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsedinsuredfname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsedinsuredmi = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsedinsuredlname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsedinsuredsuffix = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsedpatientsuffix = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private decimal _discountamttotal;
        /// <summary>
        /// Declared last here and last in every parallel list below, at position 40 of the column
        /// array, which the rcmcaptureclaim7 index refers to by that position.
        /// </summary>
        private long _snippetitemnum;
        
        /// <summary>
        /// Every instance returns the same static definition, so a change made in initTableDef
        /// applies to all objects of this type at once.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Each property reads its backing field directly and hands every assignment, together with
        /// a column name string, to the base class's setFieldIfDifferent, which receives the field
        /// by reference. The string passed here matches the ColumnNames entry and the
        /// ColumnDefinition name; nothing in this type checks that the three stay in step.
        /// </summary>
        public System.Int64 claimitemnum 
        {
            get
            {
                return this._claimitemnum;
            }
            set
			{
                setFieldIfDifferent(ref this._claimitemnum, value, "claimitemnum");
            }
        }
        /// <summary>
        /// Has its own non-unique index, rcmcaptureclaim5, so many rows may share one value and
        /// lookups by it are backed by that index.
        /// </summary>
        public System.Int64 payoritemnum 
        {
            get
            {
                return this._payoritemnum;
            }
            set
			{
                setFieldIfDifferent(ref this._payoritemnum, value, "payoritemnum");
            }
        }
        /// <summary>
        /// Indexed on its own as rcmcaptureclaim3, non-unique, so a single value can be shared by
        /// any number of rows.
        /// </summary>
        public System.Int64 batchnum 
        {
            get
            {
                return this._batchnum;
            }
            set
			{
                setFieldIfDifferent(ref this._batchnum, value, "batchnum");
            }
        }
        /// <summary>
        /// Indexed on its own as rcmcaptureclaim2, non-unique; itempagenum below has no index, so a
        /// lookup by page is only backed through this column.
        /// </summary>
        public System.Int64 itemnum 
        {
            get
            {
                return this._itemnum;
            }
            set
			{
                setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }
        /// <summary>
        /// Not indexed in this definition, unlike itemnum beside it.
        /// </summary>
        public System.Int64 itempagenum 
        {
            get
            {
                return this._itempagenum;
            }
            set
			{
                setFieldIfDifferent(ref this._itempagenum, value, "itempagenum");
            }
        }
        /// <summary>
        /// A plain integer column with no index; nothing in this type relates it to itempagenum or
        /// checks it against any other page value.
        /// </summary>
        public System.Int64 claimpagecount 
        {
            get
            {
                return this._claimpagecount;
            }
            set
			{
                setFieldIfDifferent(ref this._claimpagecount, value, "claimpagecount");
            }
        }
        /// <summary>
        /// Indexed on its own as rcmcaptureclaim4, while its companion originalpagenum is not
        /// indexed.
        /// </summary>
        public System.Int64 originalitemnum 
        {
            get
            {
                return this._originalitemnum;
            }
            set
			{
                setFieldIfDifferent(ref this._originalitemnum, value, "originalitemnum");
            }
        }
        public System.Int64 originalpagenum 
        {
            get
            {
                return this._originalpagenum;
            }
            set
			{
                setFieldIfDifferent(ref this._originalpagenum, value, "originalpagenum");
            }
        }
        /// <summary>
        /// A plain integer column with no index, so filtering by status is not backed by any index
        /// in this definition.
        /// </summary>
        public System.Int64 claimstatusid 
        {
            get
            {
                return this._claimstatusid;
            }
            set
			{
                setFieldIfDifferent(ref this._claimstatusid, value, "claimstatusid");
            }
        }
        /// <summary>
        /// Stored in a Char column declared with length 50, as are taxidnumber,
        /// insuredpolicynumber, invoicenumber and checknumber; this property itself does no
        /// trimming or length check before passing the value on.
        /// </summary>
        public System.String claimnumber 
        {
            get
            {
                return this._claimnumber;
            }
            set
			{
                setFieldIfDifferent(ref this._claimnumber, value, "claimnumber");
            }
        }
        public System.String taxidnumber 
        {
            get
            {
                return this._taxidnumber;
            }
            set
			{
                setFieldIfDifferent(ref this._taxidnumber, value, "taxidnumber");
            }
        }
        public System.String insuredpolicynumber 
        {
            get
            {
                return this._insuredpolicynumber;
            }
            set
			{
                setFieldIfDifferent(ref this._insuredpolicynumber, value, "insuredpolicynumber");
            }
        }
        public System.String invoicenumber 
        {
            get
            {
                return this._invoicenumber;
            }
            set
			{
                setFieldIfDifferent(ref this._invoicenumber, value, "invoicenumber");
            }
        }
        /// <summary>
        /// Stored in a Char column of length 120; the parsed patient name parts below are held in
        /// separate columns of lengths 35, 20, 60 and 20, and nothing in this type derives them
        /// from this value.
        /// </summary>
        public System.String rcmclaimpatientname 
        {
            get
            {
                return this._rcmclaimpatientname;
            }
            set
			{
                setFieldIfDifferent(ref this._rcmclaimpatientname, value, "rcmclaimpatientname");
            }
        }
        /// <summary>
        /// Char column of length 35, the same length as parsedinsuredfname.
        /// </summary>
        public System.String parsedpatientfname 
        {
            get
            {
                return this._parsedpatientfname;
            }
            set
			{
                setFieldIfDifferent(ref this._parsedpatientfname, value, "parsedpatientfname");
            }
        }
        /// <summary>
        /// Char column of length 20, the same length as parsedinsuredmi and both suffix columns.
        /// </summary>
        public System.String parsedpatientmi 
        {
            get
            {
                return this._parsedpatientmi;
            }
            set
			{
                setFieldIfDifferent(ref this._parsedpatientmi, value, "parsedpatientmi");
            }
        }
        /// <summary>
        /// Char column of length 60, the same length as parsedinsuredlname.
        /// </summary>
        public System.String parsedpatientlname 
        {
            get
            {
                return this._parsedpatientlname;
            }
            set
			{
                setFieldIfDifferent(ref this._parsedpatientlname, value, "parsedpatientlname");
            }
        }
        /// <summary>
        /// Held as decimal and declared as a Currency column; it is stored as given, with no link
        /// in this type to any of the total fields.
        /// </summary>
        public System.Decimal checkamount 
        {
            get
            {
                return this._checkamount;
            }
            set
			{
                setFieldIfDifferent(ref this._checkamount, value, "checkamount");
            }
        }
        /// <summary>
        /// Starts from the shared default date, so an object that never receives a check date
        /// carries that default into the row.
        /// </summary>
        public System.DateTime checkdate 
        {
            get
            {
                return this._checkdate;
            }
            set
			{
                setFieldIfDifferent(ref this._checkdate, value, "checkdate");
            }
        }
        /// <summary>
        /// Held as text in a Char column of length 50, so leading zeros or letters in a value are
        /// kept as assigned.
        /// </summary>
        public System.String checknumber 
        {
            get
            {
                return this._checknumber;
            }
            set
			{
                setFieldIfDifferent(ref this._checknumber, value, "checknumber");
            }
        }
        /// <summary>
        /// Starts from the shared default date like the other DateTime columns; it is independent
        /// of the service dates.
        /// </summary>
        public System.DateTime billdate 
        {
            get
            {
                return this._billdate;
            }
            set
			{
                setFieldIfDifferent(ref this._billdate, value, "billdate");
            }
        }
        /// <summary>
        /// Begin and end are separate columns; each setter updates only its own column, and nothing
        /// in this type compares one with the other.
        /// </summary>
        public System.DateTime dateofservicebegin 
        {
            get
            {
                return this._dateofservicebegin;
            }
            set
			{
                setFieldIfDifferent(ref this._dateofservicebegin, value, "dateofservicebegin");
            }
        }
        /// <summary>
        /// Starts from the shared default date, so an object given only a begin date still carries
        /// the default here.
        /// </summary>
        public System.DateTime dateofserviceend 
        {
            get
            {
                return this._dateofserviceend;
            }
            set
			{
                setFieldIfDifferent(ref this._dateofserviceend, value, "dateofserviceend");
            }
        }
        /// <summary>
        /// Each total is stored exactly as assigned; none of them is computed from the others or
        /// checked against checkamount in this type.
        /// </summary>
        public System.Decimal billedamounttotal 
        {
            get
            {
                return this._billedamounttotal;
            }
            set
			{
                setFieldIfDifferent(ref this._billedamounttotal, value, "billedamounttotal");
            }
        }
        public System.Decimal deniedamounttotal 
        {
            get
            {
                return this._deniedamounttotal;
            }
            set
			{
                setFieldIfDifferent(ref this._deniedamounttotal, value, "deniedamounttotal");
            }
        }
        public System.Decimal allowedamounttotal 
        {
            get
            {
                return this._allowedamounttotal;
            }
            set
			{
                setFieldIfDifferent(ref this._allowedamounttotal, value, "allowedamounttotal");
            }
        }
        public System.Decimal deductibleamounttotal 
        {
            get
            {
                return this._deductibleamounttotal;
            }
            set
			{
                setFieldIfDifferent(ref this._deductibleamounttotal, value, "deductibleamounttotal");
            }
        }
        public System.Decimal patientamounttotal 
        {
            get
            {
                return this._patientamounttotal;
            }
            set
			{
                setFieldIfDifferent(ref this._patientamounttotal, value, "patientamounttotal");
            }
        }
        public System.Decimal paidamounttotal 
        {
            get
            {
                return this._paidamounttotal;
            }
            set
			{
                setFieldIfDifferent(ref this._paidamounttotal, value, "paidamounttotal");
            }
        }
        /// <summary>
        /// Currency column like the other totals; coinsurance and copay are separate columns and
        /// are not summed into patientamounttotal here.
        /// </summary>
        public System.Decimal coinsurancetotal 
        {
            get
            {
                return this._coinsurancetotal;
            }
            set
			{
                setFieldIfDifferent(ref this._coinsurancetotal, value, "coinsurancetotal");
            }
        }
        public System.Decimal copaytotal 
        {
            get
            {
                return this._copaytotal;
            }
            set
			{
                setFieldIfDifferent(ref this._copaytotal, value, "copaytotal");
            }
        }
        /// <summary>
        /// Indexed on its own as rcmcaptureclaim6, at position 31 of the column array.
        /// </summary>
        public System.Int64 rcmcaptureeobnum 
        {
            get
            {
                return this._rcmcaptureeobnum;
            }
            set
			{
                setFieldIfDifferent(ref this._rcmcaptureeobnum, value, "rcmcaptureeobnum");
            }
        }
        /// <summary>
        /// A plain integer column with no index and no key flags; it has no link in this type to
        /// claimitemnum.
        /// </summary>
        public System.Int64 extractedclaimindex 
        {
            get
            {
                return this._extractedclaimindex;
            }
            set
			{
                setFieldIfDifferent(ref this._extractedclaimindex, value, "extractedclaimindex");
            }
        }
        /// <summary>
        /// Char column of length 120, mirroring rcmclaimpatientname; the parsed insured name parts
        /// are stored separately with lengths 35, 20, 60 and 20.
        /// </summary>
        public System.String rcmclaiminsuredname 
        {
            get
            {
                return this._rcmclaiminsuredname;
            }
            set
			{
                setFieldIfDifferent(ref this._rcmclaiminsuredname, value, "rcmclaiminsuredname");
            }
        }
        public System.String parsedinsuredfname 
        {
            get
            {
                return this._parsedinsuredfname;
            }
            set
			{
                setFieldIfDifferent(ref this._parsedinsuredfname, value, "parsedinsuredfname");
            }
        }
        public System.String parsedinsuredmi 
        {
            get
            {
                return this._parsedinsuredmi;
            }
            set
			{
                setFieldIfDifferent(ref this._parsedinsuredmi, value, "parsedinsuredmi");
            }
        }
        public System.String parsedinsuredlname 
        {
            get
            {
                return this._parsedinsuredlname;
            }
            set
			{
                setFieldIfDifferent(ref this._parsedinsuredlname, value, "parsedinsuredlname");
            }
        }
        /// <summary>
        /// Char column of length 20; the two suffix columns sit after the other name parts in every
        /// list, at positions 37 and 38.
        /// </summary>
        public System.String parsedinsuredsuffix 
        {
            get
            {
                return this._parsedinsuredsuffix;
            }
            set
			{
                setFieldIfDifferent(ref this._parsedinsuredsuffix, value, "parsedinsuredsuffix");
            }
        }
        public System.String parsedpatientsuffix 
        {
            get
            {
                return this._parsedpatientsuffix;
            }
            set
			{
                setFieldIfDifferent(ref this._parsedpatientsuffix, value, "parsedpatientsuffix");
            }
        }
        /// <summary>
        /// Currency column at position 39, placed after the suffix columns rather than with the
        /// other totals, in every parallel list.
        /// </summary>
        public System.Decimal discountamttotal 
        {
            get
            {
                return this._discountamttotal;
            }
            set
			{
                setFieldIfDifferent(ref this._discountamttotal, value, "discountamttotal");
            }
        }
        /// <summary>
        /// Indexed on its own as rcmcaptureclaim7; it is the final entry in the field list, the
        /// mapper, Columns, ColumnNames and the definition array.
        /// </summary>
        public System.Int64 snippetitemnum 
        {
            get
            {
                return this._snippetitemnum;
            }
            set
			{
                setFieldIfDifferent(ref this._snippetitemnum, value, "snippetitemnum");
            }
        }

        /// <summary>
        /// Filled on the first read of TableName and reused on every later read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Yields the class name, which is the same text as the table name literal passed to
        /// TableDefinition in initTableDef; renaming the class would change this value but not that
        /// literal.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(rcmcaptureclaim).Name); } }

        /// <summary>
        /// Typed column objects, one per field, each created against the shared _tableDef. Reading
        /// any of them first completes the outer class's static initialization, so _tableDef is
        /// already built; this holds only while initTableDef itself does not read Columns, since
        /// that would run these initializers while _tableDef is still unset.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The generic argument matches the data type in the definition in every case:
            /// IntegerColumn for Integer, CharColumn for Char, CurrencyColumn for Currency and
            /// DateTimeColumn for DateTime.
            /// </summary>
            public static readonly IntegerColumn CLAIMITEMNUM = DatabaseColumn.Create<IntegerColumn>("claimitemnum", _tableDef);
            public static readonly IntegerColumn PAYORITEMNUM = DatabaseColumn.Create<IntegerColumn>("payoritemnum", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public static readonly IntegerColumn CLAIMPAGECOUNT = DatabaseColumn.Create<IntegerColumn>("claimpagecount", _tableDef);
            public static readonly IntegerColumn ORIGINALITEMNUM = DatabaseColumn.Create<IntegerColumn>("originalitemnum", _tableDef);
            public static readonly IntegerColumn ORIGINALPAGENUM = DatabaseColumn.Create<IntegerColumn>("originalpagenum", _tableDef);
            public static readonly IntegerColumn CLAIMSTATUSID = DatabaseColumn.Create<IntegerColumn>("claimstatusid", _tableDef);
            public static readonly CharColumn CLAIMNUMBER = DatabaseColumn.Create<CharColumn>("claimnumber", _tableDef);
            public static readonly CharColumn TAXIDNUMBER = DatabaseColumn.Create<CharColumn>("taxidnumber", _tableDef);
            public static readonly CharColumn INSUREDPOLICYNUMBER = DatabaseColumn.Create<CharColumn>("insuredpolicynumber", _tableDef);
            public static readonly CharColumn INVOICENUMBER = DatabaseColumn.Create<CharColumn>("invoicenumber", _tableDef);
            public static readonly CharColumn RCMCLAIMPATIENTNAME = DatabaseColumn.Create<CharColumn>("rcmclaimpatientname", _tableDef);
            public static readonly CharColumn PARSEDPATIENTFNAME = DatabaseColumn.Create<CharColumn>("parsedpatientfname", _tableDef);
            public static readonly CharColumn PARSEDPATIENTMI = DatabaseColumn.Create<CharColumn>("parsedpatientmi", _tableDef);
            public static readonly CharColumn PARSEDPATIENTLNAME = DatabaseColumn.Create<CharColumn>("parsedpatientlname", _tableDef);
            public static readonly CurrencyColumn CHECKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("checkamount", _tableDef);
            public static readonly DateTimeColumn CHECKDATE = DatabaseColumn.Create<DateTimeColumn>("checkdate", _tableDef);
            public static readonly CharColumn CHECKNUMBER = DatabaseColumn.Create<CharColumn>("checknumber", _tableDef);
            public static readonly DateTimeColumn BILLDATE = DatabaseColumn.Create<DateTimeColumn>("billdate", _tableDef);
            public static readonly DateTimeColumn DATEOFSERVICEBEGIN = DatabaseColumn.Create<DateTimeColumn>("dateofservicebegin", _tableDef);
            public static readonly DateTimeColumn DATEOFSERVICEEND = DatabaseColumn.Create<DateTimeColumn>("dateofserviceend", _tableDef);
            public static readonly CurrencyColumn BILLEDAMOUNTTOTAL = DatabaseColumn.Create<CurrencyColumn>("billedamounttotal", _tableDef);
            public static readonly CurrencyColumn DENIEDAMOUNTTOTAL = DatabaseColumn.Create<CurrencyColumn>("deniedamounttotal", _tableDef);
            public static readonly CurrencyColumn ALLOWEDAMOUNTTOTAL = DatabaseColumn.Create<CurrencyColumn>("allowedamounttotal", _tableDef);
            public static readonly CurrencyColumn DEDUCTIBLEAMOUNTTOTAL = DatabaseColumn.Create<CurrencyColumn>("deductibleamounttotal", _tableDef);
            public static readonly CurrencyColumn PATIENTAMOUNTTOTAL = DatabaseColumn.Create<CurrencyColumn>("patientamounttotal", _tableDef);
            public static readonly CurrencyColumn PAIDAMOUNTTOTAL = DatabaseColumn.Create<CurrencyColumn>("paidamounttotal", _tableDef);
            public static readonly CurrencyColumn COINSURANCETOTAL = DatabaseColumn.Create<CurrencyColumn>("coinsurancetotal", _tableDef);
            public static readonly CurrencyColumn COPAYTOTAL = DatabaseColumn.Create<CurrencyColumn>("copaytotal", _tableDef);
            public static readonly IntegerColumn RCMCAPTUREEOBNUM = DatabaseColumn.Create<IntegerColumn>("rcmcaptureeobnum", _tableDef);
            public static readonly IntegerColumn EXTRACTEDCLAIMINDEX = DatabaseColumn.Create<IntegerColumn>("extractedclaimindex", _tableDef);
            public static readonly CharColumn RCMCLAIMINSUREDNAME = DatabaseColumn.Create<CharColumn>("rcmclaiminsuredname", _tableDef);
            public static readonly CharColumn PARSEDINSUREDFNAME = DatabaseColumn.Create<CharColumn>("parsedinsuredfname", _tableDef);
            public static readonly CharColumn PARSEDINSUREDMI = DatabaseColumn.Create<CharColumn>("parsedinsuredmi", _tableDef);
            public static readonly CharColumn PARSEDINSUREDLNAME = DatabaseColumn.Create<CharColumn>("parsedinsuredlname", _tableDef);
            public static readonly CharColumn PARSEDINSUREDSUFFIX = DatabaseColumn.Create<CharColumn>("parsedinsuredsuffix", _tableDef);
            public static readonly CharColumn PARSEDPATIENTSUFFIX = DatabaseColumn.Create<CharColumn>("parsedpatientsuffix", _tableDef);
            public static readonly CurrencyColumn DISCOUNTAMTTOTAL = DatabaseColumn.Create<CurrencyColumn>("discountamttotal", _tableDef);
            public static readonly IntegerColumn SNIPPETITEMNUM = DatabaseColumn.Create<IntegerColumn>("snippetitemnum", _tableDef);
            /// <summary>
            /// Groups all 41 columns in the same order as the field declarations and the
            /// ColumnDefinition array, so one value can stand for every column of the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(CLAIMITEMNUM, PAYORITEMNUM, BATCHNUM, ITEMNUM, ITEMPAGENUM, CLAIMPAGECOUNT, ORIGINALITEMNUM, ORIGINALPAGENUM, CLAIMSTATUSID, CLAIMNUMBER, TAXIDNUMBER, INSUREDPOLICYNUMBER, INVOICENUMBER, RCMCLAIMPATIENTNAME, PARSEDPATIENTFNAME, PARSEDPATIENTMI, PARSEDPATIENTLNAME, CHECKAMOUNT, CHECKDATE, CHECKNUMBER, BILLDATE, DATEOFSERVICEBEGIN, DATEOFSERVICEEND, BILLEDAMOUNTTOTAL, DENIEDAMOUNTTOTAL, ALLOWEDAMOUNTTOTAL, DEDUCTIBLEAMOUNTTOTAL, PATIENTAMOUNTTOTAL, PAIDAMOUNTTOTAL, COINSURANCETOTAL, COPAYTOTAL, RCMCAPTUREEOBNUM, EXTRACTEDCLAIMINDEX, RCMCLAIMINSUREDNAME, PARSEDINSUREDFNAME, PARSEDINSUREDMI, PARSEDINSUREDLNAME, PARSEDINSUREDSUFFIX, PARSEDPATIENTSUFFIX, DISCOUNTAMTTOTAL, SNIPPETITEMNUM);
        }

        /// <summary>
        /// Plain string constants for the same 41 names; each equals the name used in Columns, in
        /// the property setters and in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string CLAIMITEMNUM = "claimitemnum";
            public const string PAYORITEMNUM = "payoritemnum";
            public const string BATCHNUM = "batchnum";
            public const string ITEMNUM = "itemnum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string CLAIMPAGECOUNT = "claimpagecount";
            public const string ORIGINALITEMNUM = "originalitemnum";
            public const string ORIGINALPAGENUM = "originalpagenum";
            public const string CLAIMSTATUSID = "claimstatusid";
            public const string CLAIMNUMBER = "claimnumber";
            public const string TAXIDNUMBER = "taxidnumber";
            public const string INSUREDPOLICYNUMBER = "insuredpolicynumber";
            public const string INVOICENUMBER = "invoicenumber";
            public const string RCMCLAIMPATIENTNAME = "rcmclaimpatientname";
            public const string PARSEDPATIENTFNAME = "parsedpatientfname";
            public const string PARSEDPATIENTMI = "parsedpatientmi";
            public const string PARSEDPATIENTLNAME = "parsedpatientlname";
            public const string CHECKAMOUNT = "checkamount";
            public const string CHECKDATE = "checkdate";
            public const string CHECKNUMBER = "checknumber";
            public const string BILLDATE = "billdate";
            public const string DATEOFSERVICEBEGIN = "dateofservicebegin";
            public const string DATEOFSERVICEEND = "dateofserviceend";
            public const string BILLEDAMOUNTTOTAL = "billedamounttotal";
            public const string DENIEDAMOUNTTOTAL = "deniedamounttotal";
            public const string ALLOWEDAMOUNTTOTAL = "allowedamounttotal";
            public const string DEDUCTIBLEAMOUNTTOTAL = "deductibleamounttotal";
            public const string PATIENTAMOUNTTOTAL = "patientamounttotal";
            public const string PAIDAMOUNTTOTAL = "paidamounttotal";
            public const string COINSURANCETOTAL = "coinsurancetotal";
            public const string COPAYTOTAL = "copaytotal";
            public const string RCMCAPTUREEOBNUM = "rcmcaptureeobnum";
            public const string EXTRACTEDCLAIMINDEX = "extractedclaimindex";
            public const string RCMCLAIMINSUREDNAME = "rcmclaiminsuredname";
            public const string PARSEDINSUREDFNAME = "parsedinsuredfname";
            public const string PARSEDINSUREDMI = "parsedinsuredmi";
            public const string PARSEDINSUREDLNAME = "parsedinsuredlname";
            public const string PARSEDINSUREDSUFFIX = "parsedinsuredsuffix";
            public const string PARSEDPATIENTSUFFIX = "parsedpatientsuffix";
            public const string DISCOUNTAMTTOTAL = "discountamttotal";
            public const string SNIPPETITEMNUM = "snippetitemnum";
        }
        /// <summary>
        /// Only registers a delegate; nothing in this type calls it, so the mapping runs whenever
        /// code outside this class invokes it with a mapper.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    // Passing each field by ref lets the mapper both read the current value and
                    // write a new one into the field, so one delegate can serve in either
                    // direction. The calls follow the same column order as the table definition.
                    objectMapper.MapColumn(ref this._claimitemnum, Columns.CLAIMITEMNUM);
                    objectMapper.MapColumn(ref this._payoritemnum, Columns.PAYORITEMNUM);
                    objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                    objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref this._itempagenum, Columns.ITEMPAGENUM);
                    objectMapper.MapColumn(ref this._claimpagecount, Columns.CLAIMPAGECOUNT);
                    objectMapper.MapColumn(ref this._originalitemnum, Columns.ORIGINALITEMNUM);
                    objectMapper.MapColumn(ref this._originalpagenum, Columns.ORIGINALPAGENUM);
                    objectMapper.MapColumn(ref this._claimstatusid, Columns.CLAIMSTATUSID);
                    objectMapper.MapColumn(ref this._claimnumber, Columns.CLAIMNUMBER);
                    objectMapper.MapColumn(ref this._taxidnumber, Columns.TAXIDNUMBER);
                    objectMapper.MapColumn(ref this._insuredpolicynumber, Columns.INSUREDPOLICYNUMBER);
                    objectMapper.MapColumn(ref this._invoicenumber, Columns.INVOICENUMBER);
                    objectMapper.MapColumn(ref this._rcmclaimpatientname, Columns.RCMCLAIMPATIENTNAME);
                    objectMapper.MapColumn(ref this._parsedpatientfname, Columns.PARSEDPATIENTFNAME);
                    objectMapper.MapColumn(ref this._parsedpatientmi, Columns.PARSEDPATIENTMI);
                    objectMapper.MapColumn(ref this._parsedpatientlname, Columns.PARSEDPATIENTLNAME);
                    objectMapper.MapColumn(ref this._checkamount, Columns.CHECKAMOUNT);
                    objectMapper.MapColumn(ref this._checkdate, Columns.CHECKDATE);
                    objectMapper.MapColumn(ref this._checknumber, Columns.CHECKNUMBER);
                    objectMapper.MapColumn(ref this._billdate, Columns.BILLDATE);
                    objectMapper.MapColumn(ref this._dateofservicebegin, Columns.DATEOFSERVICEBEGIN);
                    objectMapper.MapColumn(ref this._dateofserviceend, Columns.DATEOFSERVICEEND);
                    objectMapper.MapColumn(ref this._billedamounttotal, Columns.BILLEDAMOUNTTOTAL);
                    objectMapper.MapColumn(ref this._deniedamounttotal, Columns.DENIEDAMOUNTTOTAL);
                    objectMapper.MapColumn(ref this._allowedamounttotal, Columns.ALLOWEDAMOUNTTOTAL);
                    objectMapper.MapColumn(ref this._deductibleamounttotal, Columns.DEDUCTIBLEAMOUNTTOTAL);
                    objectMapper.MapColumn(ref this._patientamounttotal, Columns.PATIENTAMOUNTTOTAL);
                    objectMapper.MapColumn(ref this._paidamounttotal, Columns.PAIDAMOUNTTOTAL);
                    objectMapper.MapColumn(ref this._coinsurancetotal, Columns.COINSURANCETOTAL);
                    objectMapper.MapColumn(ref this._copaytotal, Columns.COPAYTOTAL);
                    objectMapper.MapColumn(ref this._rcmcaptureeobnum, Columns.RCMCAPTUREEOBNUM);
                    objectMapper.MapColumn(ref this._extractedclaimindex, Columns.EXTRACTEDCLAIMINDEX);
                    objectMapper.MapColumn(ref this._rcmclaiminsuredname, Columns.RCMCLAIMINSUREDNAME);
                    objectMapper.MapColumn(ref this._parsedinsuredfname, Columns.PARSEDINSUREDFNAME);
                    objectMapper.MapColumn(ref this._parsedinsuredmi, Columns.PARSEDINSUREDMI);
                    objectMapper.MapColumn(ref this._parsedinsuredlname, Columns.PARSEDINSUREDLNAME);
                    objectMapper.MapColumn(ref this._parsedinsuredsuffix, Columns.PARSEDINSUREDSUFFIX);
                    objectMapper.MapColumn(ref this._parsedpatientsuffix, Columns.PARSEDPATIENTSUFFIX);
                    objectMapper.MapColumn(ref this._discountamttotal, Columns.DISCOUNTAMTTOTAL);
                    objectMapper.MapColumn(ref this._snippetitemnum, Columns.SNIPPETITEMNUM);
                }
                );
        }
        /// <summary>
        /// Will set the MaxNumKey, if none exists already. Will not change an existing MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only exactly zero counts as unset: a key loaded from a row, or any nonzero value a
            // caller assigned, including a negative one, is left in place. For example, a new
            // object holding 0 receives a generated key, and a second call then sees that key and
            // makes no change.
            if (this.claimitemnum == 0)
            {
                // The key comes from the legacy key generator for the given data source, not from
                // the database. No column is marked as an identity, so nothing else in this
                // definition fills claimitemnum. The key must be set before the record is written,
                // or it would collide on the unique index with any other row still holding zero.
                // The key is written through the property rather than the field, so the change
                // goes through setFieldIfDifferent like any other edit and is tracked with the
                // "claimitemnum" name.
                this.claimitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClaimItemNum);
            }
        }
        /// <summary>
        /// Returns false for every instance, whatever the data source; every column in initTableDef
        /// also has IsIdentity set to false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Built during the class's static initialization and shared by all instances and by the
        /// Columns class, which reads it from its own initializers.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Builds the definition from three parts: the 41 column definitions, seven indexes that
        /// refer back to columns by their position in that array, and the table-level name, space
        /// and owning type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each entry gives the column name, data type and, for Char columns, a length.
            // Property names the private field with its underscore, not the public property, so
            // renaming a field means changing that string too. Only claimitemnum is primary and
            // only it has a nonzero MaxNumKey.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("claimitemnum", Meldanix.Data.DataType.Integer){Property = "_claimitemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1082},
                new Meldanix.Data.ColumnDefinition("payoritemnum", Meldanix.Data.DataType.Integer){Property = "_payoritemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer){Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer){Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("itempagenum", Meldanix.Data.DataType.Integer){Property = "_itempagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("claimpagecount", Meldanix.Data.DataType.Integer){Property = "_claimpagecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("originalitemnum", Meldanix.Data.DataType.Integer){Property = "_originalitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("originalpagenum", Meldanix.Data.DataType.Integer){Property = "_originalpagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("claimstatusid", Meldanix.Data.DataType.Integer){Property = "_claimstatusid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("claimnumber", Meldanix.Data.DataType.Char, 50){Property = "_claimnumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("taxidnumber", Meldanix.Data.DataType.Char, 50){Property = "_taxidnumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("insuredpolicynumber", Meldanix.Data.DataType.Char, 50){Property = "_insuredpolicynumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("invoicenumber", Meldanix.Data.DataType.Char, 50){Property = "_invoicenumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("rcmclaimpatientname", Meldanix.Data.DataType.Char, 120){Property = "_rcmclaimpatientname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("parsedpatientfname", Meldanix.Data.DataType.Char, 35){Property = "_parsedpatientfname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("parsedpatientmi", Meldanix.Data.DataType.Char, 20){Property = "_parsedpatientmi", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("parsedpatientlname", Meldanix.Data.DataType.Char, 60){Property = "_parsedpatientlname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("checkamount", Meldanix.Data.DataType.Currency){Property = "_checkamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("checkdate", Meldanix.Data.DataType.DateTime){Property = "_checkdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("checknumber", Meldanix.Data.DataType.Char, 50){Property = "_checknumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("billdate", Meldanix.Data.DataType.DateTime){Property = "_billdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("dateofservicebegin", Meldanix.Data.DataType.DateTime){Property = "_dateofservicebegin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("dateofserviceend", Meldanix.Data.DataType.DateTime){Property = "_dateofserviceend", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("billedamounttotal", Meldanix.Data.DataType.Currency){Property = "_billedamounttotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("deniedamounttotal", Meldanix.Data.DataType.Currency){Property = "_deniedamounttotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("allowedamounttotal", Meldanix.Data.DataType.Currency){Property = "_allowedamounttotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("deductibleamounttotal", Meldanix.Data.DataType.Currency){Property = "_deductibleamounttotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("patientamounttotal", Meldanix.Data.DataType.Currency){Property = "_patientamounttotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("paidamounttotal", Meldanix.Data.DataType.Currency){Property = "_paidamounttotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("coinsurancetotal", Meldanix.Data.DataType.Currency){Property = "_coinsurancetotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("copaytotal", Meldanix.Data.DataType.Currency){Property = "_copaytotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("rcmcaptureeobnum", Meldanix.Data.DataType.Integer){Property = "_rcmcaptureeobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("extractedclaimindex", Meldanix.Data.DataType.Integer){Property = "_extractedclaimindex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("rcmclaiminsuredname", Meldanix.Data.DataType.Char, 120){Property = "_rcmclaiminsuredname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("parsedinsuredfname", Meldanix.Data.DataType.Char, 35){Property = "_parsedinsuredfname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("parsedinsuredmi", Meldanix.Data.DataType.Char, 20){Property = "_parsedinsuredmi", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("parsedinsuredlname", Meldanix.Data.DataType.Char, 60){Property = "_parsedinsuredlname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("parsedinsuredsuffix", Meldanix.Data.DataType.Char, 20){Property = "_parsedinsuredsuffix", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("parsedpatientsuffix", Meldanix.Data.DataType.Char, 20){Property = "_parsedpatientsuffix", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("discountamttotal", Meldanix.Data.DataType.Currency){Property = "_discountamttotal", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("snippetitemnum", Meldanix.Data.DataType.Integer){Property = "_snippetitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            // Each index picks its column by position in the array above: 0 is claimitemnum, 3
            // itemnum, 2 batchnum, 6 originalitemnum, 1 payoritemnum, 31 rcmcaptureeobnum and 40
            // snippetitemnum. Inserting a column before position 40 would shift these and point an
            // index at a different column, while a column appended at the end leaves them
            // unchanged. Only rcmcaptureclaim1, on the key, is unique.
            IndexDefinition[] indices = new IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("rcmcaptureclaim1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.DRANERELDef){IsUnique = true},
                new Meldanix.Data.IndexDefinition("rcmcaptureclaim2", new Meldanix.Data.ColumnDefinition[]{columns[3]}, Meldanix.Data.DbSpace.DRANERELDef),
                new Meldanix.Data.IndexDefinition("rcmcaptureclaim3", new Meldanix.Data.ColumnDefinition[]{columns[2]}, Meldanix.Data.DbSpace.DRANERELDef),
                new Meldanix.Data.IndexDefinition("rcmcaptureclaim4", new Meldanix.Data.ColumnDefinition[]{columns[6]}, Meldanix.Data.DbSpace.DRANERELDef),
                new Meldanix.Data.IndexDefinition("rcmcaptureclaim5", new Meldanix.Data.ColumnDefinition[]{columns[1]}, Meldanix.Data.DbSpace.DRANERELDef),
                new Meldanix.Data.IndexDefinition("rcmcaptureclaim6", new Meldanix.Data.ColumnDefinition[]{columns[31]}, Meldanix.Data.DbSpace.DRANERELDef),
                new Meldanix.Data.IndexDefinition("rcmcaptureclaim7", new Meldanix.Data.ColumnDefinition[]{columns[40]}, Meldanix.Data.DbSpace.DRANERELDef),
            };
            // The table name here is a literal, separate from TableName; the type argument ties
            // the definition back to this class, and the table and all seven indexes use the same
            // DbSpace value.
            return new TableDefinition("rcmcaptureclaim", columns, indices, Meldanix.Data.DbSpace.DRANERELDef, typeof(rcmcaptureclaim), "dranerel");
        }
    }
}
