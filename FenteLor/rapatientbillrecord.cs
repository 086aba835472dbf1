/*
 * Defines the in-memory record for the rapatientbillrecord table, with 59 private backing fields,
 * one public property per field, and one static TableDefinition that describes every column and
 * six indexes. Property writes go through setFieldIfDifferent, while InitializeColumns hands the
 * data mapper a ref to each field so rows are read into and written from the fields directly. The
 * table definition is built once when the class's static fields are initialized, and the nested
 * Columns handles are created against that same definition by column name. A new record has key 0
 * until SetMaxnumKey draws one from the legacy key generator. Every column name is written out in
 * several places that must agree: the field list, the map action, initTableDef, Columns,
 * Columns.All and ColumnNames.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
        /// <summary>
        /// Only instance fields take part in serialization, so a serialized record carries its 59
        /// column values; the shared table definition and the cached table name are static and are
        /// not stored with it.
        /// </summary>
        [Serializable]
        public sealed class rapatientbillrecord : DataObject {
                /// <summary>
                /// Primary key, left at 0 until SetMaxnumKey fills it.
                /// </summary>
                private long _raptbillingrecnum;
                /// <summary>
                /// Every string field starts at Default.ONBASE_DEFAULT_STRING rather than being
                /// left to the language default, so a freshly constructed record holds that one
                /// shared value in each of its text columns until it is set or loaded.
                /// </summary>
                private string _patientaccountnumber = Default.ONBASE_DEFAULT_STRING;
                private string _mrmnumber = Default.ONBASE_DEFAULT_STRING;
                private string _encounternumber = Default.ONBASE_DEFAULT_STRING;
                private string _billingnumber = Default.ONBASE_DEFAULT_STRING;
                private string _claimnumber = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// The long and decimal fields have no initializer, so on a new record they hold 0;
                /// for raptbillingrecnum that 0 is what SetMaxnumKey treats as "no key yet", but
                /// for the other numeric columns 0 is an ordinary stored value.
                /// </summary>
                private long _raprevauditnum;
                /// <summary>
                /// Every DateTime field starts at Default.ONBASE_DEFAULT_DATETIME, so a date that
                /// was never set reads back as that constant; code testing for "no date" on a new
                /// record has to compare against it.
                /// </summary>
                private DateTime _patientdischargedate = Default.ONBASE_DEFAULT_DATETIME;
                private long _patientdischargestatus;
                private long _lengthofstay;
                /// <summary>
                /// Backs the drg column, which initTableDef declares as CHAR with width 4.
                /// </summary>
                private string _drg = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// picd10 is its own column and is not part of the icd2 to icd10 run that follows;
                /// it has the same CHAR width of 10 as those columns.
                /// </summary>
                private string _picd10 = Default.ONBASE_DEFAULT_STRING;
                private string _originalcoder = Default.ONBASE_DEFAULT_STRING;
                private string _originalbiller = Default.ONBASE_DEFAULT_STRING;
                private string _attendingphysicianname = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// A long backing an INTEGER column, separate from the string
                /// attendingphysicianname; nothing in this class keeps the two consistent with each
                /// other.
                /// </summary>
                private long _attendphysiciannumber;
                /// <summary>
                /// The four decimal fields back the CURRENCY columns; on a new record they start at
                /// 0m.
                /// </summary>
                private decimal _totalclaimamount;
                private decimal _amountbilledtomedicare;
                private decimal _amountpaidbymedicare;
                private DateTime _datepaymentreceived = Default.ONBASE_DEFAULT_DATETIME;
                private long _accountingusernum;
                private long _utilizationmgmtusernum;
                private string _mrnpatientlastname = Default.ONBASE_DEFAULT_STRING;
                private string _mrnpatientfirstname = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// Backs a CHAR column of width 1, the narrowest in the table.
                /// </summary>
                private string _mrnpatientmi = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// Nine separate columns, icd2 through icd10; there is no array or collection over
                /// them, so code that walks them has to name each one.
                /// </summary>
                private string _icd2 = Default.ONBASE_DEFAULT_STRING;
                private string _icd3 = Default.ONBASE_DEFAULT_STRING;
                private string _icd4 = Default.ONBASE_DEFAULT_STRING;
                private string _icd5 = Default.ONBASE_DEFAULT_STRING;
                private string _icd6 = Default.ONBASE_DEFAULT_STRING;
                private string _icd7 = Default.ONBASE_DEFAULT_STRING;
                private string _icd8 = Default.ONBASE_DEFAULT_STRING;
                private string _icd9 = Default.ONBASE_DEFAULT_STRING;
                private string _icd10 = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// ppcicd is followed by pcicd2 through pcicd6, six columns in all, each a CHAR of
                /// width 10 like the icd columns.
                /// </summary>
                private string _ppcicd = Default.ONBASE_DEFAULT_STRING;
                private string _pcicd2 = Default.ONBASE_DEFAULT_STRING;
                private string _pcicd3 = Default.ONBASE_DEFAULT_STRING;
                private string _pcicd4 = Default.ONBASE_DEFAULT_STRING;
                private string _pcicd5 = Default.ONBASE_DEFAULT_STRING;
                private string _pcicd6 = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// Stored as a plain long; this class defines no bit meanings for it and passes the
                /// value through unchanged.
                /// </summary>
                private long _flags;
                /// <summary>
                /// A long, not a bool, and it is independent of manuallyentereddate: setting one
                /// leaves the other as it was.
                /// </summary>
                private long _manuallyentered;
                private DateTime _manuallyentereddate = Default.ONBASE_DEFAULT_DATETIME;
                private string _facilitytaxid = Default.ONBASE_DEFAULT_STRING;
                private string _rafacilityname = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// Backs a CHAR column of width 15.
                /// </summary>
                private string _hicid = Default.ONBASE_DEFAULT_STRING;
                private long _raservicetype;
                private long _rafacilitytype;
                private string _npinumber = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// An ordinary INTEGER column; it is not a key and nothing here assigns it
                /// automatically.
                /// </summary>
                private long _seqnum;
                private string _billtype = Default.ONBASE_DEFAULT_STRING;
                private DateTime _servicedate = Default.ONBASE_DEFAULT_DATETIME;
                private DateTime _patientdob = Default.ONBASE_DEFAULT_DATETIME;
                private long _medicareprvdrid;
                /// <summary>
                /// Independent of servicedate; nothing in this class compares the two dates or
                /// orders them.
                /// </summary>
                private DateTime _serviceenddate = Default.ONBASE_DEFAULT_DATETIME;
                private long _claimstatuscode;
                private string _claimpayer = Default.ONBASE_DEFAULT_STRING;
                private long _batchnum;
                /// <summary>
                /// The last field, matching the last column in initTableDef, the last map call and
                /// the last entry in Columns.All.
                /// </summary>
                private decimal _totamtpaidbymedicare;

                /// <summary>
                /// Every instance shares the one static definition built by initTableDef.
                /// </summary>
                protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
                        // _tableDef is assigned by a static initializer, so it is built before
                        // this method can first read it, and every instance returns the same
                        // object.
                        return _tableDef;
                }
                /// <summary>
                /// The primary key property; SetMaxnumKey writes through this setter, so a
                /// generated key goes through setFieldIfDifferent like any other property write.
                /// </summary>
                public long raptbillingrecnum {
                        get { return _raptbillingrecnum; }
                        // Each setter passes its own property name to setFieldIfDifferent, so
                        // renaming a property changes the name that gets reported.
                        set { setFieldIfDifferent(ref _raptbillingrecnum, value, nameof(raptbillingrecnum)); }
                }
                /// <summary>
                /// patientaccountnumber is the leading column of the two-column index
                /// rapatientbillrecord4, which pairs it with servicedate; initTableDef gives it a
                /// CHAR width of 36, while the property accepts any string.
                /// </summary>
                public string patientaccountnumber {
                        get { return _patientaccountnumber; }
                        set { setFieldIfDifferent(ref _patientaccountnumber, value, nameof(patientaccountnumber)); }
                }
                /// <summary>
                /// Backs a CHAR column of width 20, the same width as encounternumber.
                /// </summary>
                public string mrmnumber {
                        get { return _mrmnumber; }
                        set { setFieldIfDifferent(ref _mrmnumber, value, nameof(mrmnumber)); }
                }
                public string encounternumber {
                        get { return _encounternumber; }
                        set { setFieldIfDifferent(ref _encounternumber, value, nameof(encounternumber)); }
                }
                /// <summary>
                /// billingnumber and claimnumber are separate CHAR columns of width 50; only
                /// claimnumber has an index of its own.
                /// </summary>
                public string billingnumber {
                        get { return _billingnumber; }
                        set { setFieldIfDifferent(ref _billingnumber, value, nameof(billingnumber)); }
                }
                /// <summary>
                /// Covered by the single-column index rapatientbillrecord5.
                /// </summary>
                public string claimnumber {
                        get { return _claimnumber; }
                        set { setFieldIfDifferent(ref _claimnumber, value, nameof(claimnumber)); }
                }
                /// <summary>
                /// A long stored in an INTEGER column; it is not a key, so SetMaxnumKey never
                /// touches it.
                /// </summary>
                public long raprevauditnum {
                        get { return _raprevauditnum; }
                        set { setFieldIfDifferent(ref _raprevauditnum, value, nameof(raprevauditnum)); }
                }
                /// <summary>
                /// On a new record this reads as Default.ONBASE_DEFAULT_DATETIME until it is set or
                /// loaded.
                /// </summary>
                public DateTime patientdischargedate {
                        get { return _patientdischargedate; }
                        set { setFieldIfDifferent(ref _patientdischargedate, value, nameof(patientdischargedate)); }
                }
                /// <summary>
                /// A plain long; this class attaches no meaning to particular values.
                /// </summary>
                public long patientdischargestatus {
                        get { return _patientdischargestatus; }
                        set { setFieldIfDifferent(ref _patientdischargestatus, value, nameof(patientdischargestatus)); }
                }
                /// <summary>
                /// Stored as given; nothing here derives it from patientdischargedate or the
                /// service dates.
                /// </summary>
                public long lengthofstay {
                        get { return _lengthofstay; }
                        set { setFieldIfDifferent(ref _lengthofstay, value, nameof(lengthofstay)); }
                }
                /// <summary>
                /// initTableDef declares this column as CHAR with width 4; the property itself
                /// accepts a string of any length.
                /// </summary>
                public string drg {
                        get { return _drg; }
                        set { setFieldIfDifferent(ref _drg, value, nameof(drg)); }
                }
                /// <summary>
                /// Same CHAR width of 10 as the numbered icd columns, but it is declared and mapped
                /// ahead of them, right after drg.
                /// </summary>
                public string picd10 {
                        get { return _picd10; }
                        set { setFieldIfDifferent(ref _picd10, value, nameof(picd10)); }
                }
                public string originalcoder {
                        get { return _originalcoder; }
                        set { setFieldIfDifferent(ref _originalcoder, value, nameof(originalcoder)); }
                }
                public string originalbiller {
                        get { return _originalbiller; }
                        set { setFieldIfDifferent(ref _originalbiller, value, nameof(originalbiller)); }
                }
                public string attendingphysicianname {
                        get { return _attendingphysicianname; }
                        set { setFieldIfDifferent(ref _attendingphysicianname, value, nameof(attendingphysicianname)); }
                }
                /// <summary>
                /// Stored in an INTEGER column and independent of the attendingphysicianname text
                /// just above it.
                /// </summary>
                public long attendphysiciannumber {
                        get { return _attendphysiciannumber; }
                        set { setFieldIfDifferent(ref _attendphysiciannumber, value, nameof(attendphysiciannumber)); }
                }
                /// <summary>
                /// The first of the four decimal properties backed by CURRENCY columns; setting it
                /// does not change any other amount column.
                /// </summary>
                public decimal totalclaimamount {
                        get { return _totalclaimamount; }
                        set { setFieldIfDifferent(ref _totalclaimamount, value, nameof(totalclaimamount)); }
                }
                public decimal amountbilledtomedicare {
                        get { return _amountbilledtomedicare; }
                        set { setFieldIfDifferent(ref _amountbilledtomedicare, value, nameof(amountbilledtomedicare)); }
                }
                /// <summary>
                /// Separate from totamtpaidbymedicare further down; the two are distinct columns
                /// and this class never computes one from the other.
                /// </summary>
                public decimal amountpaidbymedicare {
                        get { return _amountpaidbymedicare; }
                        set { setFieldIfDifferent(ref _amountpaidbymedicare, value, nameof(amountpaidbymedicare)); }
                }
                /// <summary>
                /// Paired in meaning with the amount columns by name only; nothing in this class
                /// sets it when an amount changes.
                /// </summary>
                public DateTime datepaymentreceived {
                        get { return _datepaymentreceived; }
                        set { setFieldIfDifferent(ref _datepaymentreceived, value, nameof(datepaymentreceived)); }
                }
                /// <summary>
                /// accountingusernum and utilizationmgmtusernum are both longs in INTEGER columns
                /// and start at 0 on a new record.
                /// </summary>
                public long accountingusernum {
                        get { return _accountingusernum; }
                        set { setFieldIfDifferent(ref _accountingusernum, value, nameof(accountingusernum)); }
                }
                public long utilizationmgmtusernum {
                        get { return _utilizationmgmtusernum; }
                        set { setFieldIfDifferent(ref _utilizationmgmtusernum, value, nameof(utilizationmgmtusernum)); }
                }
                /// <summary>
                /// The two patient name columns are CHAR with width 100 each, the same width as
                /// rafacilityname.
                /// </summary>
                public string mrnpatientlastname {
                        get { return _mrnpatientlastname; }
                        set { setFieldIfDifferent(ref _mrnpatientlastname, value, nameof(mrnpatientlastname)); }
                }
                public string mrnpatientfirstname {
                        get { return _mrnpatientfirstname; }
                        set { setFieldIfDifferent(ref _mrnpatientfirstname, value, nameof(mrnpatientfirstname)); }
                }
                /// <summary>
                /// Backed by a CHAR column of width 1, so only a single character fits the stored
                /// column.
                /// </summary>
                public string mrnpatientmi {
                        get { return _mrnpatientmi; }
                        set { setFieldIfDifferent(ref _mrnpatientmi, value, nameof(mrnpatientmi)); }
                }
                /// <summary>
                /// First of the nine icd columns; each is declared, mapped and listed in Columns in
                /// the same order, icd2 through icd10.
                /// </summary>
                public string icd2 {
                        get { return _icd2; }
                        set { setFieldIfDifferent(ref _icd2, value, nameof(icd2)); }
                }
                public string icd3 {
                        get { return _icd3; }
                        set { setFieldIfDifferent(ref _icd3, value, nameof(icd3)); }
                }
                public string icd4 {
                        get { return _icd4; }
                        set { setFieldIfDifferent(ref _icd4, value, nameof(icd4)); }
                }
                public string icd5 {
                        get { return _icd5; }
                        set { setFieldIfDifferent(ref _icd5, value, nameof(icd5)); }
                }
                public string icd6 {
                        get { return _icd6; }
                        set { setFieldIfDifferent(ref _icd6, value, nameof(icd6)); }
                }
                public string icd7 {
                        get { return _icd7; }
                        set { setFieldIfDifferent(ref _icd7, value, nameof(icd7)); }
                }
                public string icd8 {
                        get { return _icd8; }
                        set { setFieldIfDifferent(ref _icd8, value, nameof(icd8)); }
                }
                public string icd9 {
                        get { return _icd9; }
                        set { setFieldIfDifferent(ref _icd9, value, nameof(icd9)); }
                }
                public string icd10 {
                        get { return _icd10; }
                        set { setFieldIfDifferent(ref _icd10, value, nameof(icd10)); }
                }
                /// <summary>
                /// ppcicd comes before pcicd2 to pcicd6 in every list in this class, and that order
                /// has to be kept when columns are added.
                /// </summary>
                public string ppcicd {
                        get { return _ppcicd; }
                        set { setFieldIfDifferent(ref _ppcicd, value, nameof(ppcicd)); }
                }
                public string pcicd2 {
                        get { return _pcicd2; }
                        set { setFieldIfDifferent(ref _pcicd2, value, nameof(pcicd2)); }
                }
                public string pcicd3 {
                        get { return _pcicd3; }
                        set { setFieldIfDifferent(ref _pcicd3, value, nameof(pcicd3)); }
                }
                public string pcicd4 {
                        get { return _pcicd4; }
                        set { setFieldIfDifferent(ref _pcicd4, value, nameof(pcicd4)); }
                }
                public string pcicd5 {
                        get { return _pcicd5; }
                        set { setFieldIfDifferent(ref _pcicd5, value, nameof(pcicd5)); }
                }
                public string pcicd6 {
                        get { return _pcicd6; }
                        set { setFieldIfDifferent(ref _pcicd6, value, nameof(pcicd6)); }
                }
                /// <summary>
                /// A long passed through as is; any meaning given to its bits is defined outside
                /// this class.
                /// </summary>
                public long flags {
                        get { return _flags; }
                        set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
                }
                /// <summary>
                /// Changing this property does not stamp manuallyentereddate; callers set each one
                /// themselves.
                /// </summary>
                public long manuallyentered {
                        get { return _manuallyentered; }
                        set { setFieldIfDifferent(ref _manuallyentered, value, nameof(manuallyentered)); }
                }
                public DateTime manuallyentereddate {
                        get { return _manuallyentereddate; }
                        set { setFieldIfDifferent(ref _manuallyentereddate, value, nameof(manuallyentereddate)); }
                }
                /// <summary>
                /// A string property backed by a CHAR column of width 50.
                /// </summary>
                public string facilitytaxid {
                        get { return _facilitytaxid; }
                        set { setFieldIfDifferent(ref _facilitytaxid, value, nameof(facilitytaxid)); }
                }
                /// <summary>
                /// Covered by the single-column index rapatientbillrecord6; the column is CHAR with
                /// width 100.
                /// </summary>
                public string rafacilityname {
                        get { return _rafacilityname; }
                        set { setFieldIfDifferent(ref _rafacilityname, value, nameof(rafacilityname)); }
                }
                public string hicid {
                        get { return _hicid; }
                        set { setFieldIfDifferent(ref _hicid, value, nameof(hicid)); }
                }
                /// <summary>
                /// Covered by the single-column index rapatientbillrecord2, one of the two indexes
                /// on an INTEGER column besides the key.
                /// </summary>
                public long raservicetype {
                        get { return _raservicetype; }
                        set { setFieldIfDifferent(ref _raservicetype, value, nameof(raservicetype)); }
                }
                public long rafacilitytype {
                        get { return _rafacilitytype; }
                        set { setFieldIfDifferent(ref _rafacilitytype, value, nameof(rafacilitytype)); }
                }
                /// <summary>
                /// Covered by index rapatientbillrecord3 and backed by a CHAR column of width 10.
                /// </summary>
                public string npinumber {
                        get { return _npinumber; }
                        set { setFieldIfDifferent(ref _npinumber, value, nameof(npinumber)); }
                }
                /// <summary>
                /// A plain INTEGER column; it is not generated, and SetMaxnumKey affects only
                /// raptbillingrecnum.
                /// </summary>
                public long seqnum {
                        get { return _seqnum; }
                        set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
                }
                public string billtype {
                        get { return _billtype; }
                        set { setFieldIfDifferent(ref _billtype, value, nameof(billtype)); }
                }
                /// <summary>
                /// The second column of index rapatientbillrecord4, after patientaccountnumber.
                /// </summary>
                public DateTime servicedate {
                        get { return _servicedate; }
                        set { setFieldIfDifferent(ref _servicedate, value, nameof(servicedate)); }
                }
                public DateTime patientdob {
                        get { return _patientdob; }
                        set { setFieldIfDifferent(ref _patientdob, value, nameof(patientdob)); }
                }
                public long medicareprvdrid {
                        get { return _medicareprvdrid; }
                        set { setFieldIfDifferent(ref _medicareprvdrid, value, nameof(medicareprvdrid)); }
                }
                /// <summary>
                /// Stored without regard to servicedate; a value earlier than servicedate is
                /// accepted here.
                /// </summary>
                public DateTime serviceenddate {
                        get { return _serviceenddate; }
                        set { setFieldIfDifferent(ref _serviceenddate, value, nameof(serviceenddate)); }
                }
                /// <summary>
                /// A long in an INTEGER column; no set of allowed codes is defined in this class.
                /// </summary>
                public long claimstatuscode {
                        get { return _claimstatuscode; }
                        set { setFieldIfDifferent(ref _claimstatuscode, value, nameof(claimstatuscode)); }
                }
                public string claimpayer {
                        get { return _claimpayer; }
                        set { setFieldIfDifferent(ref _claimpayer, value, nameof(claimpayer)); }
                }
                /// <summary>
                /// A plain INTEGER column and not part of any index.
                /// </summary>
                public long batchnum {
                        get { return _batchnum; }
                        set { setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
                }
                /// <summary>
                /// The fourth CURRENCY-backed decimal and the last property in column order.
                /// </summary>
                public decimal totamtpaidbymedicare {
                        get { return _totamtpaidbymedicare; }
                        set { setFieldIfDifferent(ref _totamtpaidbymedicare, value, nameof(totamtpaidbymedicare)); }
                }
                private static string _tableName;
                /// <summary>
                /// Lazily cached from the class name, so it equals "rapatientbillrecord", the same
                /// name passed to TableDefinition. Renaming the class would change this value but
                /// not the table definition. Concurrent first calls can each compute it, but they
                /// all store the same string.
                /// </summary>
                public static string TableName {
                        get {
                                if (_tableName == null) {
                                        _tableName = typeof(rapatientbillrecord).Name;
                                }
                                return _tableName;
                        }
                }
		/// <summary>
		/// Maps each backing field to its typed column by ref, so the mapper reads and writes the
		/// fields directly rather than going through the setters. The list must cover the same 59
		/// columns as initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The anonymous method captures this instance, so each ref refers to this object's own
			// fields; the mapper runs the whole list whenever it maps this record.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The key is mapped first, matching its place as the first column in initTableDef
				// and in Columns.All.
				objectMapper.MapColumn(ref _raptbillingrecnum, rapatientbillrecord.Columns.RAPTBILLINGRECNUM);
				objectMapper.MapColumn(ref _patientaccountnumber, rapatientbillrecord.Columns.PATIENTACCOUNTNUMBER);
				objectMapper.MapColumn(ref _mrmnumber, rapatientbillrecord.Columns.MRMNUMBER);
				objectMapper.MapColumn(ref _encounternumber, rapatientbillrecord.Columns.ENCOUNTERNUMBER);
				objectMapper.MapColumn(ref _billingnumber, rapatientbillrecord.Columns.BILLINGNUMBER);
				objectMapper.MapColumn(ref _claimnumber, rapatientbillrecord.Columns.CLAIMNUMBER);
				objectMapper.MapColumn(ref _raprevauditnum, rapatientbillrecord.Columns.RAPREVAUDITNUM);
				// Each field type pairs with one column class throughout this list: long with
				// IntegerColumn, string with CharColumn, DateTime with DateTimeColumn and decimal
				// with CurrencyColumn.
				objectMapper.MapColumn(ref _patientdischargedate, rapatientbillrecord.Columns.PATIENTDISCHARGEDATE);
				objectMapper.MapColumn(ref _patientdischargestatus, rapatientbillrecord.Columns.PATIENTDISCHARGESTATUS);
				objectMapper.MapColumn(ref _lengthofstay, rapatientbillrecord.Columns.LENGTHOFSTAY);
				objectMapper.MapColumn(ref _drg, rapatientbillrecord.Columns.DRG);
				objectMapper.MapColumn(ref _picd10, rapatientbillrecord.Columns.PICD10);
				objectMapper.MapColumn(ref _originalcoder, rapatientbillrecord.Columns.ORIGINALCODER);
				objectMapper.MapColumn(ref _originalbiller, rapatientbillrecord.Columns.ORIGINALBILLER);
				objectMapper.MapColumn(ref _attendingphysicianname, rapatientbillrecord.Columns.ATTENDINGPHYSICIANNAME);
				objectMapper.MapColumn(ref _attendphysiciannumber, rapatientbillrecord.Columns.ATTENDPHYSICIANNUMBER);
				// The decimal fields are mapped to CurrencyColumn handles, matching the CURRENCY
				// type they get in initTableDef.
				objectMapper.MapColumn(ref _totalclaimamount, rapatientbillrecord.Columns.TOTALCLAIMAMOUNT);
				objectMapper.MapColumn(ref _amountbilledtomedicare, rapatientbillrecord.Columns.AMOUNTBILLEDTOMEDICARE);
				objectMapper.MapColumn(ref _amountpaidbymedicare, rapatientbillrecord.Columns.AMOUNTPAIDBYMEDICARE);
				objectMapper.MapColumn(ref _datepaymentreceived, rapatientbillrecord.Columns.DATEPAYMENTRECEIVED);
				objectMapper.MapColumn(ref _accountingusernum, rapatientbillrecord.Columns.ACCOUNTINGUSERNUM);
				objectMapper.MapColumn(ref _utilizationmgmtusernum, rapatientbillrecord.Columns.UTILIZATIONMGMTUSERNUM);
				objectMapper.MapColumn(ref _mrnpatientlastname, rapatientbillrecord.Columns.MRNPATIENTLASTNAME);
				objectMapper.MapColumn(ref _mrnpatientfirstname, rapatientbillrecord.Columns.MRNPATIENTFIRSTNAME);
				objectMapper.MapColumn(ref _mrnpatientmi, rapatientbillrecord.Columns.MRNPATIENTMI);
				// Pairing the wrong field with a column of the same type, for example _icd2 with
				// ICD3, still compiles and would silently swap the two values on load and save, so
				// each line must name the matching field and column.
				objectMapper.MapColumn(ref _icd2, rapatientbillrecord.Columns.ICD2);
				objectMapper.MapColumn(ref _icd3, rapatientbillrecord.Columns.ICD3);
				objectMapper.MapColumn(ref _icd4, rapatientbillrecord.Columns.ICD4);
				objectMapper.MapColumn(ref _icd5, rapatientbillrecord.Columns.ICD5);
				objectMapper.MapColumn(ref _icd6, rapatientbillrecord.Columns.ICD6);
				objectMapper.MapColumn(ref _icd7, rapatientbillrecord.Columns.ICD7);
				objectMapper.MapColumn(ref _icd8, rapatientbillrecord.Columns.ICD8);
				objectMapper.MapColumn(ref _icd9, rapatientbillrecord.Columns.ICD9);
				objectMapper.MapColumn(ref _icd10, rapatientbillrecord.Columns.ICD10);
				objectMapper.MapColumn(ref _ppcicd, rapatientbillrecord.Columns.PPCICD);
				objectMapper.MapColumn(ref _pcicd2, rapatientbillrecord.Columns.PCICD2);
				objectMapper.MapColumn(ref _pcicd3, rapatientbillrecord.Columns.PCICD3);
				objectMapper.MapColumn(ref _pcicd4, rapatientbillrecord.Columns.PCICD4);
				objectMapper.MapColumn(ref _pcicd5, rapatientbillrecord.Columns.PCICD5);
				objectMapper.MapColumn(ref _pcicd6, rapatientbillrecord.Columns.PCICD6);
				objectMapper.MapColumn(ref _flags, rapatientbillrecord.Columns.FLAGS);
				objectMapper.MapColumn(ref _manuallyentered, rapatientbillrecord.Columns.MANUALLYENTERED);
				objectMapper.MapColumn(ref _manuallyentereddate, rapatientbillrecord.Columns.MANUALLYENTEREDDATE);
				objectMapper.MapColumn(ref _facilitytaxid, rapatientbillrecord.Columns.FACILITYTAXID);
				objectMapper.MapColumn(ref _rafacilityname, rapatientbillrecord.Columns.RAFACILITYNAME);
				objectMapper.MapColumn(ref _hicid, rapatientbillrecord.Columns.HICID);
				objectMapper.MapColumn(ref _raservicetype, rapatientbillrecord.Columns.RASERVICETYPE);
				objectMapper.MapColumn(ref _rafacilitytype, rapatientbillrecord.Columns.RAFACILITYTYPE);
				objectMapper.MapColumn(ref _npinumber, rapatientbillrecord.Columns.NPINUMBER);
				objectMapper.MapColumn(ref _seqnum, rapatientbillrecord.Columns.SEQNUM);
				objectMapper.MapColumn(ref _billtype, rapatientbillrecord.Columns.BILLTYPE);
				objectMapper.MapColumn(ref _servicedate, rapatientbillrecord.Columns.SERVICEDATE);
				objectMapper.MapColumn(ref _patientdob, rapatientbillrecord.Columns.PATIENTDOB);
				objectMapper.MapColumn(ref _medicareprvdrid, rapatientbillrecord.Columns.MEDICAREPRVDRID);
				objectMapper.MapColumn(ref _serviceenddate, rapatientbillrecord.Columns.SERVICEENDDATE);
				objectMapper.MapColumn(ref _claimstatuscode, rapatientbillrecord.Columns.CLAIMSTATUSCODE);
				objectMapper.MapColumn(ref _claimpayer, rapatientbillrecord.Columns.CLAIMPAYER);
				objectMapper.MapColumn(ref _batchnum, rapatientbillrecord.Columns.BATCHNUM);
				// The last call, so every one of the 59 fields is mapped in declaration order.
				objectMapper.MapColumn(ref _totamtpaidbymedicare, rapatientbillrecord.Columns.TOTAMTPAIDBYMEDICARE);
			});
		}

		/// <summary>
		/// A key of zero marks a record that has not been given one yet, so only then is a new key
		/// drawn; a key already set, such as one loaded from the table, is kept as it is.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
                        // Example: a new record with raptbillingrecnum 0 gets a generated key and
                        // keeps it, so a second call sees a nonzero key and leaves it alone; a
                        // record loaded with key 42 keeps 42. Any nonzero value, including a
                        // negative one, counts as already set.
                        if (raptbillingrecnum == 0) {
                                // The key comes from the legacy counter for this table in the
                                // named data source, and fills the only primary key column,
                                // raptbillingrecnum.
                                raptbillingrecnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAPtBillingRecNum);
                        }
                }
                /// <summary>
                /// This table uses the standard key path, which for new rows goes through
                /// SetMaxnumKey.
                /// </summary>
                public override bool UseNonStandardKeyGeneration { get { return false; } }

		/// <summary>
		/// Built once per process; GetTableDefinition and every handle in Columns share this single
		/// object.
		/// </summary>
		[NonSerialized]
		static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Builds the table layout: one ColumnDefinition per field, then the indexes, then the
		/// table. Each Property string has to match its backing field name exactly. When a column
		/// is added, it has to be added here, to the field list, to the map action, to Columns, to
		/// Columns.All and to ColumnNames, keeping the same order throughout.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef() {
			// The locals share names with the properties, but the method is static, so these names
			// refer only to the new column definitions, which are reused later in the index array
			// and the final column array.
			ColumnDefinition raptbillingrecnum = new ColumnDefinition("raptbillingrecnum", DataType.INTEGER);
			// The Property string names the private backing field, underscore included, not the
			// public property.
			raptbillingrecnum.Property = "_raptbillingrecnum";
			// Only this column sets IsPrimary to true; every other column sets it to false.
			raptbillingrecnum.IsPrimary = true;
			// IsIdentity is false for every column, including the key, so the key value is
			// assigned by SetMaxnumKey rather than by an identity setting.
			raptbillingrecnum.IsIdentity = false;
			// raptbillingrecnum is the only column with a nonzero MaxNumKey, and it is also the
			// only primary column; every other column sets 0.
			raptbillingrecnum.MaxNumKey = 459;
			// CHAR widths are set per column here; for example, mrnpatientmi holds 1 character and
			// drg holds 4.
			ColumnDefinition patientaccountnumber = new ColumnDefinition("patientaccountnumber", DataType.CHAR, 36);
			// Every non-key column repeats the same three settings: IsPrimary false, IsIdentity
			// false and MaxNumKey 0.
			patientaccountnumber.Property = "_patientaccountnumber";
			patientaccountnumber.IsPrimary = false;
			patientaccountnumber.IsIdentity = false;
			patientaccountnumber.MaxNumKey = 0;
			// CHAR columns pass a width as the third constructor argument; the INTEGER, DATETIME
			// and CURRENCY columns pass none.
			ColumnDefinition mrmnumber = new ColumnDefinition("mrmnumber", DataType.CHAR, 20);
			mrmnumber.Property = "_mrmnumber";
			mrmnumber.IsPrimary = false;
			mrmnumber.IsIdentity = false;
			mrmnumber.MaxNumKey = 0;
			ColumnDefinition encounternumber = new ColumnDefinition("encounternumber", DataType.CHAR, 20);
			encounternumber.Property = "_encounternumber";
			encounternumber.IsPrimary = false;
			encounternumber.IsIdentity = false;
			encounternumber.MaxNumKey = 0;
			ColumnDefinition billingnumber = new ColumnDefinition("billingnumber", DataType.CHAR, 50);
			billingnumber.Property = "_billingnumber";
			billingnumber.IsPrimary = false;
			billingnumber.IsIdentity = false;
			billingnumber.MaxNumKey = 0;
			ColumnDefinition claimnumber = new ColumnDefinition("claimnumber", DataType.CHAR, 50);
			claimnumber.Property = "_claimnumber";
			claimnumber.IsPrimary = false;
			claimnumber.IsIdentity = false;
			claimnumber.MaxNumKey = 0;
			// INTEGER columns are backed by long fields and IntegerColumn handles.
			ColumnDefinition raprevauditnum = new ColumnDefinition("raprevauditnum", DataType.INTEGER);
			raprevauditnum.Property = "_raprevauditnum";
			raprevauditnum.IsPrimary = false;
			raprevauditnum.IsIdentity = false;
			raprevauditnum.MaxNumKey = 0;
			// DATETIME columns are created without a width and are backed by DateTime fields.
			ColumnDefinition patientdischargedate = new ColumnDefinition("patientdischargedate", DataType.DATETIME);
			patientdischargedate.Property = "_patientdischargedate";
			patientdischargedate.IsPrimary = false;
			patientdischargedate.IsIdentity = false;
			patientdischargedate.MaxNumKey = 0;
			ColumnDefinition patientdischargestatus = new ColumnDefinition("patientdischargestatus", DataType.INTEGER);
			patientdischargestatus.Property = "_patientdischargestatus";
			patientdischargestatus.IsPrimary = false;
			patientdischargestatus.IsIdentity = false;
			patientdischargestatus.MaxNumKey = 0;
			ColumnDefinition lengthofstay = new ColumnDefinition("lengthofstay", DataType.INTEGER);
			lengthofstay.Property = "_lengthofstay";
			lengthofstay.IsPrimary = false;
			lengthofstay.IsIdentity = false;
			lengthofstay.MaxNumKey = 0;
			// Width 4 here makes drg one of the narrowest text columns, after mrnpatientmi at 1.
			ColumnDefinition drg = new ColumnDefinition("drg", DataType.CHAR, 4);
			drg.Property = "_drg";
			drg.IsPrimary = false;
			drg.IsIdentity = false;
			drg.MaxNumKey = 0;
			ColumnDefinition picd10 = new ColumnDefinition("picd10", DataType.CHAR, 10);
			picd10.Property = "_picd10";
			picd10.IsPrimary = false;
			picd10.IsIdentity = false;
			picd10.MaxNumKey = 0;
			ColumnDefinition originalcoder = new ColumnDefinition("originalcoder", DataType.CHAR, 50);
			originalcoder.Property = "_originalcoder";
			originalcoder.IsPrimary = false;
			originalcoder.IsIdentity = false;
			originalcoder.MaxNumKey = 0;
			ColumnDefinition originalbiller = new ColumnDefinition("originalbiller", DataType.CHAR, 50);
			originalbiller.Property = "_originalbiller";
			originalbiller.IsPrimary = false;
			originalbiller.IsIdentity = false;
			originalbiller.MaxNumKey = 0;
			ColumnDefinition attendingphysicianname = new ColumnDefinition("attendingphysicianname", DataType.CHAR, 50);
			attendingphysicianname.Property = "_attendingphysicianname";
			attendingphysicianname.IsPrimary = false;
			attendingphysicianname.IsIdentity = false;
			attendingphysicianname.MaxNumKey = 0;
			ColumnDefinition attendphysiciannumber = new ColumnDefinition("attendphysiciannumber", DataType.INTEGER);
			attendphysiciannumber.Property = "_attendphysiciannumber";
			attendphysiciannumber.IsPrimary = false;
			attendphysiciannumber.IsIdentity = false;
			attendphysiciannumber.MaxNumKey = 0;
			// The amount columns use CURRENCY and are backed by decimal fields.
			ColumnDefinition totalclaimamount = new ColumnDefinition("totalclaimamount", DataType.CURRENCY);
			// Example of the property naming rule: the column is named totalclaimamount and its
			// Property is _totalclaimamount.
			totalclaimamount.Property = "_totalclaimamount";
			totalclaimamount.IsPrimary = false;
			totalclaimamount.IsIdentity = false;
			totalclaimamount.MaxNumKey = 0;
			ColumnDefinition amountbilledtomedicare = new ColumnDefinition("amountbilledtomedicare", DataType.CURRENCY);
			amountbilledtomedicare.Property = "_amountbilledtomedicare";
			amountbilledtomedicare.IsPrimary = false;
			amountbilledtomedicare.IsIdentity = false;
			amountbilledtomedicare.MaxNumKey = 0;
			ColumnDefinition amountpaidbymedicare = new ColumnDefinition("amountpaidbymedicare", DataType.CURRENCY);
			amountpaidbymedicare.Property = "_amountpaidbymedicare";
			amountpaidbymedicare.IsPrimary = false;
			amountpaidbymedicare.IsIdentity = false;
			amountpaidbymedicare.MaxNumKey = 0;
			ColumnDefinition datepaymentreceived = new ColumnDefinition("datepaymentreceived", DataType.DATETIME);
			datepaymentreceived.Property = "_datepaymentreceived";
			datepaymentreceived.IsPrimary = false;
			datepaymentreceived.IsIdentity = false;
			datepaymentreceived.MaxNumKey = 0;
			ColumnDefinition accountingusernum = new ColumnDefinition("accountingusernum", DataType.INTEGER);
			accountingusernum.Property = "_accountingusernum";
			accountingusernum.IsPrimary = false;
			accountingusernum.IsIdentity = false;
			accountingusernum.MaxNumKey = 0;
			ColumnDefinition utilizationmgmtusernum = new ColumnDefinition("utilizationmgmtusernum", DataType.INTEGER);
			utilizationmgmtusernum.Property = "_utilizationmgmtusernum";
			utilizationmgmtusernum.IsPrimary = false;
			utilizationmgmtusernum.IsIdentity = false;
			utilizationmgmtusernum.MaxNumKey = 0;
			ColumnDefinition mrnpatientlastname = new ColumnDefinition("mrnpatientlastname", DataType.CHAR, 100);
			mrnpatientlastname.Property = "_mrnpatientlastname";
			mrnpatientlastname.IsPrimary = false;
			mrnpatientlastname.IsIdentity = false;
			mrnpatientlastname.MaxNumKey = 0;
			ColumnDefinition mrnpatientfirstname = new ColumnDefinition("mrnpatientfirstname", DataType.CHAR, 100);
			mrnpatientfirstname.Property = "_mrnpatientfirstname";
			mrnpatientfirstname.IsPrimary = false;
			mrnpatientfirstname.IsIdentity = false;
			mrnpatientfirstname.MaxNumKey = 0;
			// The width of 1 here is the only single-character column in the table.
			ColumnDefinition mrnpatientmi = new ColumnDefinition("mrnpatientmi", DataType.CHAR, 1);
			mrnpatientmi.Property = "_mrnpatientmi";
			mrnpatientmi.IsPrimary = false;
			mrnpatientmi.IsIdentity = false;
			mrnpatientmi.MaxNumKey = 0;
			// Each of the nine icd columns uses CHAR width 10, as picd10 does.
			ColumnDefinition icd2 = new ColumnDefinition("icd2", DataType.CHAR, 10);
			icd2.Property = "_icd2";
			icd2.IsPrimary = false;
			icd2.IsIdentity = false;
			icd2.MaxNumKey = 0;
			ColumnDefinition icd3 = new ColumnDefinition("icd3", DataType.CHAR, 10);
			icd3.Property = "_icd3";
			icd3.IsPrimary = false;
			icd3.IsIdentity = false;
			icd3.MaxNumKey = 0;
			ColumnDefinition icd4 = new ColumnDefinition("icd4", DataType.CHAR, 10);
			icd4.Property = "_icd4";
			icd4.IsPrimary = false;
			icd4.IsIdentity = false;
			icd4.MaxNumKey = 0;
			ColumnDefinition icd5 = new ColumnDefinition("icd5", DataType.CHAR, 10);
			icd5.Property = "_icd5";
			icd5.IsPrimary = false;
			icd5.IsIdentity = false;
			icd5.MaxNumKey = 0;
			ColumnDefinition icd6 = new ColumnDefinition("icd6", DataType.CHAR, 10);
			icd6.Property = "_icd6";
			icd6.IsPrimary = false;
			icd6.IsIdentity = false;
			icd6.MaxNumKey = 0;
			ColumnDefinition icd7 = new ColumnDefinition("icd7", DataType.CHAR, 10);
			icd7.Property = "_icd7";
			icd7.IsPrimary = false;
			icd7.IsIdentity = false;
			icd7.MaxNumKey = 0;
			ColumnDefinition icd8 = new ColumnDefinition("icd8", DataType.CHAR, 10);
			icd8.Property = "_icd8";
			icd8.IsPrimary = false;
			icd8.IsIdentity = false;
			icd8.MaxNumKey = 0;
			ColumnDefinition icd9 = new ColumnDefinition("icd9", DataType.CHAR, 10);
			icd9.Property = "_icd9";
			icd9.IsPrimary = false;
			icd9.IsIdentity = false;
			icd9.MaxNumKey = 0;
			ColumnDefinition icd10 = new ColumnDefinition("icd10", DataType.CHAR, 10);
			icd10.Property = "_icd10";
			icd10.IsPrimary = false;
			icd10.IsIdentity = false;
			icd10.MaxNumKey = 0;
			// ppcicd and pcicd2 to pcicd6 also use CHAR width 10.
			ColumnDefinition ppcicd = new ColumnDefinition("ppcicd", DataType.CHAR, 10);
			ppcicd.Property = "_ppcicd";
			ppcicd.IsPrimary = false;
			ppcicd.IsIdentity = false;
			ppcicd.MaxNumKey = 0;
			ColumnDefinition pcicd2 = new ColumnDefinition("pcicd2", DataType.CHAR, 10);
			pcicd2.Property = "_pcicd2";
			pcicd2.IsPrimary = false;
			pcicd2.IsIdentity = false;
			pcicd2.MaxNumKey = 0;
			ColumnDefinition pcicd3 = new ColumnDefinition("pcicd3", DataType.CHAR, 10);
			pcicd3.Property = "_pcicd3";
			pcicd3.IsPrimary = false;
			pcicd3.IsIdentity = false;
			pcicd3.MaxNumKey = 0;
			ColumnDefinition pcicd4 = new ColumnDefinition("pcicd4", DataType.CHAR, 10);
			pcicd4.Property = "_pcicd4";
			pcicd4.IsPrimary = false;
			pcicd4.IsIdentity = false;
			pcicd4.MaxNumKey = 0;
			ColumnDefinition pcicd5 = new ColumnDefinition("pcicd5", DataType.CHAR, 10);
			pcicd5.Property = "_pcicd5";
			pcicd5.IsPrimary = false;
			pcicd5.IsIdentity = false;
			pcicd5.MaxNumKey = 0;
			ColumnDefinition pcicd6 = new ColumnDefinition("pcicd6", DataType.CHAR, 10);
			pcicd6.Property = "_pcicd6";
			pcicd6.IsPrimary = false;
			pcicd6.IsIdentity = false;
			pcicd6.MaxNumKey = 0;
			// Declared as INTEGER, so the long in _flags is stored in an INTEGER column.
			ColumnDefinition flags = new ColumnDefinition("flags", DataType.INTEGER);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = 0;
			ColumnDefinition manuallyentered = new ColumnDefinition("manuallyentered", DataType.INTEGER);
			manuallyentered.Property = "_manuallyentered";
			manuallyentered.IsPrimary = false;
			manuallyentered.IsIdentity = false;
			manuallyentered.MaxNumKey = 0;
			// A DATETIME column with no width argument, like the other five date columns.
			ColumnDefinition manuallyentereddate = new ColumnDefinition("manuallyentereddate", DataType.DATETIME);
			manuallyentereddate.Property = "_manuallyentereddate";
			manuallyentereddate.IsPrimary = false;
			manuallyentereddate.IsIdentity = false;
			manuallyentereddate.MaxNumKey = 0;
			ColumnDefinition facilitytaxid = new ColumnDefinition("facilitytaxid", DataType.CHAR, 50);
			facilitytaxid.Property = "_facilitytaxid";
			facilitytaxid.IsPrimary = false;
			facilitytaxid.IsIdentity = false;
			facilitytaxid.MaxNumKey = 0;
			ColumnDefinition rafacilityname = new ColumnDefinition("rafacilityname", DataType.CHAR, 100);
			rafacilityname.Property = "_rafacilityname";
			rafacilityname.IsPrimary = false;
			rafacilityname.IsIdentity = false;
			rafacilityname.MaxNumKey = 0;
			// CHAR width 15.
			ColumnDefinition hicid = new ColumnDefinition("hicid", DataType.CHAR, 15);
			hicid.Property = "_hicid";
			hicid.IsPrimary = false;
			hicid.IsIdentity = false;
			hicid.MaxNumKey = 0;
			ColumnDefinition raservicetype = new ColumnDefinition("raservicetype", DataType.INTEGER);
			raservicetype.Property = "_raservicetype";
			raservicetype.IsPrimary = false;
			raservicetype.IsIdentity = false;
			raservicetype.MaxNumKey = 0;
			ColumnDefinition rafacilitytype = new ColumnDefinition("rafacilitytype", DataType.INTEGER);
			rafacilitytype.Property = "_rafacilitytype";
			rafacilitytype.IsPrimary = false;
			rafacilitytype.IsIdentity = false;
			rafacilitytype.MaxNumKey = 0;
			// CHAR width 10; this column is also the single column of index rapatientbillrecord3.
			ColumnDefinition npinumber = new ColumnDefinition("npinumber", DataType.CHAR, 10);
			npinumber.Property = "_npinumber";
			npinumber.IsPrimary = false;
			npinumber.IsIdentity = false;
			npinumber.MaxNumKey = 0;
			ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.INTEGER);
			seqnum.Property = "_seqnum";
			seqnum.IsPrimary = false;
			seqnum.IsIdentity = false;
			seqnum.MaxNumKey = 0;
			// CHAR width 25.
			ColumnDefinition billtype = new ColumnDefinition("billtype", DataType.CHAR, 25);
			billtype.Property = "_billtype";
			billtype.IsPrimary = false;
			billtype.IsIdentity = false;
			billtype.MaxNumKey = 0;
			ColumnDefinition servicedate = new ColumnDefinition("servicedate", DataType.DATETIME);
			servicedate.Property = "_servicedate";
			servicedate.IsPrimary = false;
			servicedate.IsIdentity = false;
			servicedate.MaxNumKey = 0;
			ColumnDefinition patientdob = new ColumnDefinition("patientdob", DataType.DATETIME);
			patientdob.Property = "_patientdob";
			patientdob.IsPrimary = false;
			patientdob.IsIdentity = false;
			patientdob.MaxNumKey = 0;
			// Declared INTEGER, so the value is stored as a number rather than as text.
			ColumnDefinition medicareprvdrid = new ColumnDefinition("medicareprvdrid", DataType.INTEGER);
			medicareprvdrid.Property = "_medicareprvdrid";
			medicareprvdrid.IsPrimary = false;
			medicareprvdrid.IsIdentity = false;
			medicareprvdrid.MaxNumKey = 0;
			ColumnDefinition serviceenddate = new ColumnDefinition("serviceenddate", DataType.DATETIME);
			serviceenddate.Property = "_serviceenddate";
			serviceenddate.IsPrimary = false;
			serviceenddate.IsIdentity = false;
			serviceenddate.MaxNumKey = 0;
			ColumnDefinition claimstatuscode = new ColumnDefinition("claimstatuscode", DataType.INTEGER);
			claimstatuscode.Property = "_claimstatuscode";
			claimstatuscode.IsPrimary = false;
			claimstatuscode.IsIdentity = false;
			claimstatuscode.MaxNumKey = 0;
			ColumnDefinition claimpayer = new ColumnDefinition("claimpayer", DataType.CHAR, 50);
			claimpayer.Property = "_claimpayer";
			claimpayer.IsPrimary = false;
			claimpayer.IsIdentity = false;
			claimpayer.MaxNumKey = 0;
			ColumnDefinition batchnum = new ColumnDefinition("batchnum", DataType.INTEGER);
			batchnum.Property = "_batchnum";
			batchnum.IsPrimary = false;
			batchnum.IsIdentity = false;
			batchnum.MaxNumKey = 0;
			// The last column definition; the index array that follows uses the locals
			// raptbillingrecnum, raservicetype, npinumber, patientaccountnumber, servicedate,
			// claimnumber and rafacilityname. Only the first index, on the key, sets IsUnique, and
			// rapatientbillrecord4 is the only index with two columns, patientaccountnumber before
			// servicedate.
			ColumnDefinition totamtpaidbymedicare = new ColumnDefinition("totamtpaidbymedicare", DataType.CURRENCY);
			totamtpaidbymedicare.Property = "_totamtpaidbymedicare";
			totamtpaidbymedicare.IsPrimary = false;
			totamtpaidbymedicare.IsIdentity = false;
			totamtpaidbymedicare.MaxNumKey = 0;			
			// All indexes are placed in the same DbSpace as the table itself.
			IndexDefinition[] tableDef_indexColumns = { 
			new IndexDefinition("rapatientbillrecord1", new ColumnDefinition[] { raptbillingrecnum }, DbSpace.MELDANIX_SYSTEM_TRANSACTIONAL_INDEX) { IsUnique = true },
			new IndexDefinition("rapatientbillrecord2", new ColumnDefinition[] { raservicetype }, DbSpace.MELDANIX_SYSTEM_TRANSACTIONAL_INDEX),
			new IndexDefinition("rapatientbillrecord3", new ColumnDefinition[] { npinumber }, DbSpace.MELDANIX_SYSTEM_TRANSACTIONAL_INDEX),
			new IndexDefinition("rapatientbillrecord4", new ColumnDefinition[] { patientaccountnumber, servicedate }, DbSpace.MELDANIX_SYSTEM_TRANSACTIONAL_INDEX),
			new IndexDefinition("rapatientbillrecord5", new ColumnDefinition[] { claimnumber }, DbSpace.MELDANIX_SYSTEM_TRANSACTIONAL_INDEX),
			new IndexDefinition("rapatientbillrecord6", new ColumnDefinition[] { rafacilityname }, DbSpace.MELDANIX_SYSTEM_TRANSACTIONAL_INDEX)
			}; 
			// The column array here follows the same order as the field declarations and
			// Columns.All.
			return new TableDefinition("rapatientbillrecord", new ColumnDefinition[] { raptbillingrecnum, patientaccountnumber, mrmnumber, encounternumber, billingnumber, claimnumber, raprevauditnum, patientdischargedate, patientdischargestatus, lengthofstay, drg, picd10, originalcoder, originalbiller, attendingphysicianname, attendphysiciannumber, totalclaimamount, amountbilledtomedicare, amountpaidbymedicare, datepaymentreceived, accountingusernum, utilizationmgmtusernum, mrnpatientlastname, mrnpatientfirstname, mrnpatientmi, icd2, icd3, icd4, icd5, icd6, icd7, icd8, icd9, icd10, ppcicd, pcicd2, pcicd3, pcicd4, pcicd5, pcicd6, flags, manuallyentered, manuallyentereddate, facilitytaxid, rafacilityname, hicid, raservicetype, rafacilitytype, npinumber, seqnum, billtype, servicedate, patientdob, medicareprvdrid, serviceenddate, claimstatuscode, claimpayer, batchnum, totamtpaidbymedicare }, tableDef_indexColumns, DbSpace.MELDANIX_SYSTEM_TRANSACTIONAL_INDEX, typeof(rapatientbillrecord), "dranerel");
		}
		/// <summary>
		/// Field initializers supply the defaults before this empty body runs, so a new record has
		/// key 0, zeroed numbers and the shared default strings and dates.
		/// </summary>
		public rapatientbillrecord () {
		}
		/// <summary>
		/// Typed column handles bound to _tableDef by name; each name must match a ColumnDefinition
		/// name in initTableDef.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each handle is created by column name against _tableDef; reading _tableDef here
			/// makes sure the outer class's static fields are initialized first, so the definition
			/// is in place before any handle is made.
			/// </summary>
			public static readonly IntegerColumn RAPTBILLINGRECNUM = DatabaseColumn.Create<IntegerColumn>("raptbillingrecnum", rapatientbillrecord._tableDef);
			/// <summary>
			/// The generic argument has to match the DataType given to the column in initTableDef,
			/// which for patientaccountnumber is CharColumn for CHAR.
			/// </summary>
			public static readonly CharColumn PATIENTACCOUNTNUMBER = DatabaseColumn.Create<CharColumn>("patientaccountnumber", rapatientbillrecord._tableDef);
			public static readonly CharColumn MRMNUMBER = DatabaseColumn.Create<CharColumn>("mrmnumber", rapatientbillrecord._tableDef);
			public static readonly CharColumn ENCOUNTERNUMBER = DatabaseColumn.Create<CharColumn>("encounternumber", rapatientbillrecord._tableDef);
			public static readonly CharColumn BILLINGNUMBER = DatabaseColumn.Create<CharColumn>("billingnumber", rapatientbillrecord._tableDef);
			public static readonly CharColumn CLAIMNUMBER = DatabaseColumn.Create<CharColumn>("claimnumber", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn RAPREVAUDITNUM = DatabaseColumn.Create<IntegerColumn>("raprevauditnum", rapatientbillrecord._tableDef);
			/// <summary>
			/// DATETIME columns get DateTimeColumn handles.
			/// </summary>
			public static readonly DateTimeColumn PATIENTDISCHARGEDATE = DatabaseColumn.Create<DateTimeColumn>("patientdischargedate", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn PATIENTDISCHARGESTATUS = DatabaseColumn.Create<IntegerColumn>("patientdischargestatus", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn LENGTHOFSTAY = DatabaseColumn.Create<IntegerColumn>("lengthofstay", rapatientbillrecord._tableDef);
			public static readonly CharColumn DRG = DatabaseColumn.Create<CharColumn>("drg", rapatientbillrecord._tableDef);
			public static readonly CharColumn PICD10 = DatabaseColumn.Create<CharColumn>("picd10", rapatientbillrecord._tableDef);
			public static readonly CharColumn ORIGINALCODER = DatabaseColumn.Create<CharColumn>("originalcoder", rapatientbillrecord._tableDef);
			public static readonly CharColumn ORIGINALBILLER = DatabaseColumn.Create<CharColumn>("originalbiller", rapatientbillrecord._tableDef);
			public static readonly CharColumn ATTENDINGPHYSICIANNAME = DatabaseColumn.Create<CharColumn>("attendingphysicianname", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn ATTENDPHYSICIANNUMBER = DatabaseColumn.Create<IntegerColumn>("attendphysiciannumber", rapatientbillrecord._tableDef);
			/// <summary>
			/// CURRENCY columns get CurrencyColumn handles; there are four in all, the last one
			/// being TOTAMTPAIDBYMEDICARE.
			/// </summary>
			public static readonly CurrencyColumn TOTALCLAIMAMOUNT = DatabaseColumn.Create<CurrencyColumn>("totalclaimamount", rapatientbillrecord._tableDef);
			public static readonly CurrencyColumn AMOUNTBILLEDTOMEDICARE = DatabaseColumn.Create<CurrencyColumn>("amountbilledtomedicare", rapatientbillrecord._tableDef);
			public static readonly CurrencyColumn AMOUNTPAIDBYMEDICARE = DatabaseColumn.Create<CurrencyColumn>("amountpaidbymedicare", rapatientbillrecord._tableDef);
			public static readonly DateTimeColumn DATEPAYMENTRECEIVED = DatabaseColumn.Create<DateTimeColumn>("datepaymentreceived", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn ACCOUNTINGUSERNUM = DatabaseColumn.Create<IntegerColumn>("accountingusernum", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn UTILIZATIONMGMTUSERNUM = DatabaseColumn.Create<IntegerColumn>("utilizationmgmtusernum", rapatientbillrecord._tableDef);
			public static readonly CharColumn MRNPATIENTLASTNAME = DatabaseColumn.Create<CharColumn>("mrnpatientlastname", rapatientbillrecord._tableDef);
			public static readonly CharColumn MRNPATIENTFIRSTNAME = DatabaseColumn.Create<CharColumn>("mrnpatientfirstname", rapatientbillrecord._tableDef);
			public static readonly CharColumn MRNPATIENTMI = DatabaseColumn.Create<CharColumn>("mrnpatientmi", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD2 = DatabaseColumn.Create<CharColumn>("icd2", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD3 = DatabaseColumn.Create<CharColumn>("icd3", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD4 = DatabaseColumn.Create<CharColumn>("icd4", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD5 = DatabaseColumn.Create<CharColumn>("icd5", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD6 = DatabaseColumn.Create<CharColumn>("icd6", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD7 = DatabaseColumn.Create<CharColumn>("icd7", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD8 = DatabaseColumn.Create<CharColumn>("icd8", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD9 = DatabaseColumn.Create<CharColumn>("icd9", rapatientbillrecord._tableDef);
			public static readonly CharColumn ICD10 = DatabaseColumn.Create<CharColumn>("icd10", rapatientbillrecord._tableDef);
			public static readonly CharColumn PPCICD = DatabaseColumn.Create<CharColumn>("ppcicd", rapatientbillrecord._tableDef);
			public static readonly CharColumn PCICD2 = DatabaseColumn.Create<CharColumn>("pcicd2", rapatientbillrecord._tableDef);
			public static readonly CharColumn PCICD3 = DatabaseColumn.Create<CharColumn>("pcicd3", rapatientbillrecord._tableDef);
			public static readonly CharColumn PCICD4 = DatabaseColumn.Create<CharColumn>("pcicd4", rapatientbillrecord._tableDef);
			public static readonly CharColumn PCICD5 = DatabaseColumn.Create<CharColumn>("pcicd5", rapatientbillrecord._tableDef);
			public static readonly CharColumn PCICD6 = DatabaseColumn.Create<CharColumn>("pcicd6", rapatientbillrecord._tableDef);
			/// <summary>
			/// FLAGS is an IntegerColumn because the column is declared INTEGER in initTableDef.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn MANUALLYENTERED = DatabaseColumn.Create<IntegerColumn>("manuallyentered", rapatientbillrecord._tableDef);
			public static readonly DateTimeColumn MANUALLYENTEREDDATE = DatabaseColumn.Create<DateTimeColumn>("manuallyentereddate", rapatientbillrecord._tableDef);
			public static readonly CharColumn FACILITYTAXID = DatabaseColumn.Create<CharColumn>("facilitytaxid", rapatientbillrecord._tableDef);
			public static readonly CharColumn RAFACILITYNAME = DatabaseColumn.Create<CharColumn>("rafacilityname", rapatientbillrecord._tableDef);
			public static readonly CharColumn HICID = DatabaseColumn.Create<CharColumn>("hicid", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn RASERVICETYPE = DatabaseColumn.Create<IntegerColumn>("raservicetype", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn RAFACILITYTYPE = DatabaseColumn.Create<IntegerColumn>("rafacilitytype", rapatientbillrecord._tableDef);
			public static readonly CharColumn NPINUMBER = DatabaseColumn.Create<CharColumn>("npinumber", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", rapatientbillrecord._tableDef);
			public static readonly CharColumn BILLTYPE = DatabaseColumn.Create<CharColumn>("billtype", rapatientbillrecord._tableDef);
			public static readonly DateTimeColumn SERVICEDATE = DatabaseColumn.Create<DateTimeColumn>("servicedate", rapatientbillrecord._tableDef);
			public static readonly DateTimeColumn PATIENTDOB = DatabaseColumn.Create<DateTimeColumn>("patientdob", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn MEDICAREPRVDRID = DatabaseColumn.Create<IntegerColumn>("medicareprvdrid", rapatientbillrecord._tableDef);
			public static readonly DateTimeColumn SERVICEENDDATE = DatabaseColumn.Create<DateTimeColumn>("serviceenddate", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn CLAIMSTATUSCODE = DatabaseColumn.Create<IntegerColumn>("claimstatuscode", rapatientbillrecord._tableDef);
			public static readonly CharColumn CLAIMPAYER = DatabaseColumn.Create<CharColumn>("claimpayer", rapatientbillrecord._tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", rapatientbillrecord._tableDef);
			/// <summary>
			/// The last handle, declared before All, which lists every handle above in column
			/// order.
			/// </summary>
			public static readonly CurrencyColumn TOTAMTPAIDBYMEDICARE = DatabaseColumn.Create<CurrencyColumn>("totamtpaidbymedicare", rapatientbillrecord._tableDef);
			/// <summary>
			/// Static initializers run in the order they appear in the source, so All has to stay
			/// after every column it lists; moving it above them would capture null entries.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RAPTBILLINGRECNUM, PATIENTACCOUNTNUMBER, MRMNUMBER, ENCOUNTERNUMBER, BILLINGNUMBER, CLAIMNUMBER, RAPREVAUDITNUM, PATIENTDISCHARGEDATE, PATIENTDISCHARGESTATUS, LENGTHOFSTAY, DRG, PICD10, ORIGINALCODER, ORIGINALBILLER, ATTENDINGPHYSICIANNAME, ATTENDPHYSICIANNUMBER, TOTALCLAIMAMOUNT, AMOUNTBILLEDTOMEDICARE, AMOUNTPAIDBYMEDICARE, DATEPAYMENTRECEIVED, ACCOUNTINGUSERNUM, UTILIZATIONMGMTUSERNUM, MRNPATIENTLASTNAME, MRNPATIENTFIRSTNAME, MRNPATIENTMI, ICD2, ICD3, ICD4, ICD5, ICD6, ICD7, ICD8, ICD9, ICD10, PPCICD, PCICD2, PCICD3, PCICD4, PCICD5, PCICD6, FLAGS, MANUALLYENTERED, MANUALLYENTEREDDATE, FACILITYTAXID, RAFACILITYNAME, HICID, RASERVICETYPE, RAFACILITYTYPE, NPINUMBER, SEQNUM, BILLTYPE, SERVICEDATE, PATIENTDOB, MEDICAREPRVDRID, SERVICEENDDATE, CLAIMSTATUSCODE, CLAIMPAYER, BATCHNUM, TOTAMTPAIDBYMEDICARE });
		}
		/// <summary>
		/// Plain name constants, usable where a compile-time constant is needed; each must stay
		/// equal to the matching column name.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// These are const, so their values are copied into calling code at compile time; if a
			/// value changes, the callers have to be rebuilt to see the new name.
			/// </summary>
			public const string RAPTBILLINGRECNUM = "raptbillingrecnum";
			public const string PATIENTACCOUNTNUMBER = "patientaccountnumber";
			public const string MRMNUMBER = "mrmnumber";
			public const string ENCOUNTERNUMBER = "encounternumber";
			public const string BILLINGNUMBER = "billingnumber";
			public const string CLAIMNUMBER = "claimnumber";
			public const string RAPREVAUDITNUM = "raprevauditnum";
			public const string PATIENTDISCHARGEDATE = "patientdischargedate";
			public const string PATIENTDISCHARGESTATUS = "patientdischargestatus";
			public const string LENGTHOFSTAY = "lengthofstay";
			/// <summary>
			/// Each constant holds exactly the name passed to ColumnDefinition and to
			/// DatabaseColumn.Create for the same column, so "drg" appears in all three places.
			/// </summary>
			public const string DRG = "drg";
			public const string PICD10 = "picd10";
			public const string ORIGINALCODER = "originalcoder";
			public const string ORIGINALBILLER = "originalbiller";
			public const string ATTENDINGPHYSICIANNAME = "attendingphysicianname";
			public const string ATTENDPHYSICIANNUMBER = "attendphysiciannumber";
			public const string TOTALCLAIMAMOUNT = "totalclaimamount";
			public const string AMOUNTBILLEDTOMEDICARE = "amountbilledtomedicare";
			public const string AMOUNTPAIDBYMEDICARE = "amountpaidbymedicare";
			public const string DATEPAYMENTRECEIVED = "datepaymentreceived";
			public const string ACCOUNTINGUSERNUM = "accountingusernum";
			public const string UTILIZATIONMGMTUSERNUM = "utilizationmgmtusernum";
			public const string MRNPATIENTLASTNAME = "mrnpatientlastname";
			public const string MRNPATIENTFIRSTNAME = "mrnpatientfirstname";
			public const string MRNPATIENTMI = "mrnpatientmi";
			public const string ICD2 = "icd2";
			public const string ICD3 = "icd3";
			public const string ICD4 = "icd4";
			public const string ICD5 = "icd5";
			public const string ICD6 = "icd6";
			public const string ICD7 = "icd7";
			public const string ICD8 = "icd8";
			public const string ICD9 = "icd9";
			public const string ICD10 = "icd10";
			public const string PPCICD = "ppcicd";
			public const string PCICD2 = "pcicd2";
			public const string PCICD3 = "pcicd3";
			public const string PCICD4 = "pcicd4";
			public const string PCICD5 = "pcicd5";
			public const string PCICD6 = "pcicd6";
			public const string FLAGS = "flags";
			public const string MANUALLYENTERED = "manuallyentered";
			public const string MANUALLYENTEREDDATE = "manuallyentereddate";
			public const string FACILITYTAXID = "facilitytaxid";
			public const string RAFACILITYNAME = "rafacilityname";
			public const string HICID = "hicid";
			public const string RASERVICETYPE = "raservicetype";
			public const string RAFACILITYTYPE = "rafacilitytype";
			public const string NPINUMBER = "npinumber";
			public const string SEQNUM = "seqnum";
			public const string BILLTYPE = "billtype";
			public const string SERVICEDATE = "servicedate";
			public const string PATIENTDOB = "patientdob";
			public const string MEDICAREPRVDRID = "medicareprvdrid";
			public const string SERVICEENDDATE = "serviceenddate";
			public const string CLAIMSTATUSCODE = "claimstatuscode";
			public const string CLAIMPAYER = "claimpayer";
			public const string BATCHNUM = "batchnum";
			/// <summary>
			/// The last constant, matching the last column; there is one constant for each of the
			/// 59 columns.
			/// </summary>
			public const string TOTAMTPAIDBYMEDICARE = "totamtpaidbymedicare";
		}
	}
}
