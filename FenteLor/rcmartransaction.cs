/*
 * Holds one row of the rcmartransaction table in typed backing fields and supplies that table's
 * schema to the data layer. initTableDef builds the schema once while the type's static fields
 * initialize. The nested Columns class then creates typed column objects bound to that single
 * definition, and InitializeColumns hands each backing field by reference, paired with its column
 * object, to the object mapper. Property setters pass every change through setFieldIfDifferent
 * with the column name, and SetMaxnumKey draws a primary key from the legacy key generator only
 * while the key is still 0. ColumnNames repeats the same names as compile-time constants.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    /// <summary>
    /// Serialization covers the instance backing fields. The table definition and table name are
    /// static, so an object restored from a stream reads the definition built by its own process
    /// through GetTableDefinition rather than one carried in the data. Because the class is sealed,
    /// the overrides below for the table definition, column initialization and key generation are
    /// the final ones for this record type.
    /// </summary>
    [Serializable]
    public sealed class rcmartransaction : DataObject
    {
        #region private variables

        /// <summary>
        /// Primary key value, stored as a long to match the Integer data type of the key column. A
        /// new object holds 0, and SetMaxnumKey treats exactly 0 as the sign that no key has been
        /// assigned. Any other value, including a negative one, is kept as it stands, so a caller
        /// that sets the key first decides it.
        /// </summary>
        private long _rcmartransactnum;
        //Primary key field
        private long _originalbatchnum;
        /// <summary>
        /// Like originalbatchnum above, a plain long copied to and from an Integer column. The
        /// class keeps no link between the original and the last batch value, so setting one leaves
        /// the other as it was, and a new object starts with both at 0.
        /// </summary>
        private long _lastbatchnum;
        /// <summary>
        /// Stored as a long rather than a bool, so any integer can be written to it. Nothing in
        /// this class gives a meaning to particular values, and a fresh object starts at 0.
        /// </summary>
        private long _isprocessed;
        /// <summary>
        /// The reference numbers from here through rcmbillingtypenum, and again from rcmarguarnum
        /// through rcmcurfinclsnum, start at 0 and are never looked up or checked in this class, so
        /// an unset reference is simply 0 in the object.
        /// </summary>
        private long _rcmarpatientnum;
        /// <summary>
        /// rcmbillingnum is a number, while rcmbillingnumber below is a 40-character string. They
        /// are separate columns, and the class never derives one from the other.
        /// </summary>
        private long _rcmbillingnum;
        private long _rcmfacilitynum;
        private long _rcmhostsystemnum;
        private long _rcmbillingtypenum;
        /// <summary>
        /// Text and date fields start at shared defaults rather than null, and numeric fields start
        /// at zero. A record that has never been filled in therefore holds these defaults and a key
        /// of 0.
        /// </summary>
        private string _rcmbillingnumber = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Declaration order here does not fix column order; the array passed to the
        /// TableDefinition constructor in initTableDef does. There the billing number sits after
        /// rcmcurfinclsnum, while here it sits before rcmarguarnum.
        /// </summary>
        private long _rcmarguarnum;
        private long _rcmaremployernum;
        private long _rcmaraccttypenum;
        private long _rcmarpattypenum;
        /// <summary>
        /// Status and type numbers are stored as raw longs; the class defines no allowed set of
        /// values for them and rejects none.
        /// </summary>
        private long _rcmaracctstatnum;
        private long _rcmarpatstatnum;
        private long _rcmarvisittypenum;
        /// <summary>
        /// The original and current values are separate fields with separate columns. Nothing here
        /// copies one into the other, so the original keeps whatever it was given even after the
        /// current one changes.
        /// </summary>
        private long _rcmorigfinclsnum;
        private long _rcmcurfinclsnum;
        /// <summary>
        /// Amounts use decimal, paired with Currency columns, so adding cent values such as 0.10
        /// and 0.20 gives exactly 0.30 with no binary floating-point error. Each starts at 0, which
        /// makes an amount that was never filled in look the same in the object as a real zero.
        /// </summary>
        private decimal _totalcharges;
        private decimal _accountbalance;
        private decimal _rcmfinalpatbalance;
        private decimal _rcmtotalpaid;
        private decimal _rcmtotalpatpaid;
        private decimal _rcmtotaladjustment;
        /// <summary>
        /// The paid, adjustment and insurance amounts are stored as given. The class computes no
        /// balance from them, so accountbalance is not kept equal to totalcharges minus payments
        /// and has to be set on its own.
        /// </summary>
        private decimal _otherinspaid;
        private decimal _coinsuranceamount;
        private decimal _deductibleamount;
        /// <summary>
        /// DateTime is a value type and cannot hold null, so equality with the shared default date
        /// is the only sign this object gives that a date was never filled in. Dates are kept as
        /// given, with no Kind or time zone handling anywhere in this class.
        /// </summary>
        private DateTime _registrationdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _admitdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dischargedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateofservicefrom = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateofserviceto = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Text fields hold plain strings. Their column limits exist only in initTableDef, and
        /// nothing in this class pads, trims or shortens a value to meet them.
        /// </summary>
        private string _rcmarmedservice = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The old and new values are separate fields with no rule tying them. Setting the new rate
        /// or id leaves the old pair untouched, and nothing in the class compares the two.
        /// </summary>
        private decimal _olddrgrate;
        private string _olddrgid = Common.Default.ONBASE_DEFAULT_STRING;
        private decimal _newdrgrate;
        private string _newdrgid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _chartlocation = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// A single expected amount with no formula behind it here. It is not derived from the DRG
        /// rates or from the charges, so it changes only when its own property is set.
        /// </summary>
        private decimal _expectedreimbamount;
        /// <summary>
        /// systemdate is an ordinary date field like the others. Nothing in this class stamps it
        /// with the current time, so it stays at the shared default until it is assigned.
        /// </summary>
        private DateTime _systemdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _pttimedeath = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _rcmhospitalsvc = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmpatientrep = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Typed as string although its column holds one character. Nothing in this class shortens
        /// a longer value before it reaches the setter or the mapper.
        /// </summary>
        private string _rcmcourtesyallow = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmoldapc = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmnewapc = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// This field is a string with a 50-character column, so despite the name it is not limited
        /// to a single flag character.
        /// </summary>
        private string _abnindicator = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmorderdiagnosis = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmadmitdiagnosis = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The four physician id fields are independent strings. A value set on one is not copied
        /// to another, and each maps to its own fixed-length column.
        /// </summary>
        private string _rcmadmittingphysid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmsurgicalphysid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmattendingphysid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmreferringphysid = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The three employee fields each map to a 30-character column in initTableDef, and their
        /// property setters add no length check of their own.
        /// </summary>
        private string _rcmpreregistraremp = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmregistraremp = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmcoderemp = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmadmitpriority = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmadmitsource = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _abstractcompdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _rcmpmtplantype = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The payment and billing dates in this run are independent. Setting one does not update
        /// another, and nothing here keeps them in date order.
        /// </summary>
        private DateTime _lastpatpaydate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastinspaydate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _finalbilldate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _origbilldate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Nothing in this class sets zerobalancedate when accountbalance reaches 0; the date
        /// changes only through its own property.
        /// </summary>
        private DateTime _zerobalancedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _collectionfwddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// The collection agency, unit number, plan code and group code are independent strings. No
        /// field here is checked against another, and each keeps the shared default until assigned.
        /// </summary>
        private string _rcmarcolagency = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmunitnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmarplancode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmargroupcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmauthnumber = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The authorization number, date and effective start and end form the last group. They are
        /// also the last columns in the table definition, in Columns.All and in the map action, so
        /// a column appended to the table would go after rcmautheffend in all three as well as
        /// here.
        /// </summary>
        private DateTime _rcmauthdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _rcmautheffstart = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _rcmautheffend = Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion
        #region variables for temporary tables

        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName = null;
        #endregion

        #region table object

        /// <summary>
        /// Built once per process when the type is first used. The column objects in Columns read
        /// this field. initTableDef must therefore never touch Columns: doing so would start
        /// Columns while this field is still null, and every column would bind to a null table.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region columns class

        /// <summary>
        /// One typed column per table column, all bound to the shared table definition. Each name
        /// string must match the column name in initTableDef and the entry in ColumnNames.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each generic argument pairs with the DataType given for the same name in
            /// initTableDef: IntegerColumn with Integer, CurrencyColumn with Currency,
            /// DateTimeColumn with DateTime and CharColumn with StringFixedLength. The backing
            /// fields follow the same pairing as long, decimal, DateTime and string, and
            /// InitializeColumns maps each field to the column object of that kind. A column whose
            /// type changes therefore needs its field, property, column object and definition
            /// changed together, or the pairs no longer agree.
            /// </summary>
            public static readonly IntegerColumn RCMARTRANSACTNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmartransactnum", _tableDef);

            /// <summary>
            /// Every Create call reads _tableDef when this nested class first initializes. Reading
            /// a static field of the outer class makes the runtime finish the outer type's static
            /// initializers first, so in normal use each column object receives the finished
            /// definition. Only a read started from inside initTableDef, while the outer
            /// initializer is still running, would see null, which is the case the note on
            /// _tableDef rules out.
            /// </summary>
            public static readonly IntegerColumn ORIGINALBATCHNUM =
                DatabaseColumn.Create<IntegerColumn>("originalbatchnum", _tableDef);

            public static readonly IntegerColumn LASTBATCHNUM =
                DatabaseColumn.Create<IntegerColumn>("lastbatchnum", _tableDef);

            public static readonly IntegerColumn ISPROCESSED =
                DatabaseColumn.Create<IntegerColumn>("isprocessed", _tableDef);

            public static readonly IntegerColumn RCMARPATIENTNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmarpatientnum", _tableDef);

            public static readonly IntegerColumn RCMBILLINGNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmbillingnum", _tableDef);

            public static readonly IntegerColumn RCMFACILITYNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);

            public static readonly IntegerColumn RCMHOSTSYSTEMNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);

            public static readonly IntegerColumn RCMBILLINGTYPENUM =
                DatabaseColumn.Create<IntegerColumn>("rcmbillingtypenum", _tableDef);

            /// <summary>
            /// Placed here in field order but listed after RCMCURFINCLSNUM in All. The position of
            /// a static readonly field inside this class only decides when it is initialized. Since
            /// no column object reads another, moving this line changes nothing; the order inside
            /// All is what follows the table.
            /// </summary>
            public static readonly CharColumn RCMBILLINGNUMBER =
                DatabaseColumn.Create<CharColumn>("rcmbillingnumber", _tableDef);

            public static readonly IntegerColumn RCMARGUARNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmarguarnum", _tableDef);

            public static readonly IntegerColumn RCMAREMPLOYERNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmaremployernum", _tableDef);

            public static readonly IntegerColumn RCMARACCTTYPENUM =
                DatabaseColumn.Create<IntegerColumn>("rcmaraccttypenum", _tableDef);

            public static readonly IntegerColumn RCMARPATTYPENUM =
                DatabaseColumn.Create<IntegerColumn>("rcmarpattypenum", _tableDef);

            public static readonly IntegerColumn RCMARACCTSTATNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmaracctstatnum", _tableDef);

            public static readonly IntegerColumn RCMARPATSTATNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmarpatstatnum", _tableDef);

            public static readonly IntegerColumn RCMARVISITTYPENUM =
                DatabaseColumn.Create<IntegerColumn>("rcmarvisittypenum", _tableDef);

            public static readonly IntegerColumn RCMORIGFINCLSNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmorigfinclsnum", _tableDef);

            public static readonly IntegerColumn RCMCURFINCLSNUM =
                DatabaseColumn.Create<IntegerColumn>("rcmcurfinclsnum", _tableDef);

            /// <summary>
            /// From here through DEDUCTIBLEAMOUNT the column objects are CurrencyColumn, matching
            /// the Currency definitions of the same names and the decimal fields they map to.
            /// </summary>
            public static readonly CurrencyColumn TOTALCHARGES =
                DatabaseColumn.Create<CurrencyColumn>("totalcharges", _tableDef);

            public static readonly CurrencyColumn ACCOUNTBALANCE =
                DatabaseColumn.Create<CurrencyColumn>("accountbalance", _tableDef);

            public static readonly CurrencyColumn RCMFINALPATBALANCE =
                DatabaseColumn.Create<CurrencyColumn>("rcmfinalpatbalance", _tableDef);

            public static readonly CurrencyColumn RCMTOTALPAID =
                DatabaseColumn.Create<CurrencyColumn>("rcmtotalpaid", _tableDef);

            public static readonly CurrencyColumn RCMTOTALPATPAID =
                DatabaseColumn.Create<CurrencyColumn>("rcmtotalpatpaid", _tableDef);

            public static readonly CurrencyColumn RCMTOTALADJUSTMENT =
                DatabaseColumn.Create<CurrencyColumn>("rcmtotaladjustment", _tableDef);

            public static readonly CurrencyColumn OTHERINSPAID =
                DatabaseColumn.Create<CurrencyColumn>("otherinspaid", _tableDef);

            public static readonly CurrencyColumn COINSURANCEAMOUNT =
                DatabaseColumn.Create<CurrencyColumn>("coinsuranceamount", _tableDef);

            public static readonly CurrencyColumn DEDUCTIBLEAMOUNT =
                DatabaseColumn.Create<CurrencyColumn>("deductibleamount", _tableDef);

            /// <summary>
            /// The date columns start here. Each is a DateTimeColumn bound to a DateTime definition
            /// and to a DateTime field that starts at the shared default date.
            /// </summary>
            public static readonly DateTimeColumn REGISTRATIONDATE =
                DatabaseColumn.Create<DateTimeColumn>("registrationdate", _tableDef);

            public static readonly DateTimeColumn ADMITDATE = DatabaseColumn.Create<DateTimeColumn>("admitdate", _tableDef);

            public static readonly DateTimeColumn DISCHARGEDATE =
                DatabaseColumn.Create<DateTimeColumn>("dischargedate", _tableDef);

            public static readonly DateTimeColumn DATEOFSERVICEFROM =
                DatabaseColumn.Create<DateTimeColumn>("dateofservicefrom", _tableDef);

            public static readonly DateTimeColumn DATEOFSERVICETO =
                DatabaseColumn.Create<DateTimeColumn>("dateofserviceto", _tableDef);

            public static readonly CharColumn RCMARMEDSERVICE =
                DatabaseColumn.Create<CharColumn>("rcmarmedservice", _tableDef);

            public static readonly CurrencyColumn OLDDRGRATE =
                DatabaseColumn.Create<CurrencyColumn>("olddrgrate", _tableDef);

            /// <summary>
            /// CharColumn serves every fixed-length text column, including the 4-character ids
            /// here. The column object is created from only a name and the shared definition, so
            /// the length limit lives solely in initTableDef.
            /// </summary>
            public static readonly CharColumn OLDDRGID = DatabaseColumn.Create<CharColumn>("olddrgid", _tableDef);

            public static readonly CurrencyColumn NEWDRGRATE =
                DatabaseColumn.Create<CurrencyColumn>("newdrgrate", _tableDef);

            public static readonly CharColumn NEWDRGID = DatabaseColumn.Create<CharColumn>("newdrgid", _tableDef);

            public static readonly CharColumn CHARTLOCATION = DatabaseColumn.Create<CharColumn>("chartlocation", _tableDef);

            public static readonly CurrencyColumn EXPECTEDREIMBAMOUNT =
                DatabaseColumn.Create<CurrencyColumn>("expectedreimbamount", _tableDef);

            public static readonly DateTimeColumn SYSTEMDATE = DatabaseColumn.Create<DateTimeColumn>("systemdate", _tableDef);

            public static readonly DateTimeColumn PTTIMEDEATH = DatabaseColumn.Create<DateTimeColumn>("pttimedeath", _tableDef);

            public static readonly CharColumn RCMHOSPITALSVC = DatabaseColumn.Create<CharColumn>("rcmhospitalsvc", _tableDef);

            public static readonly CharColumn RCMPATIENTREP = DatabaseColumn.Create<CharColumn>("rcmpatientrep", _tableDef);

            public static readonly CharColumn RCMCOURTESYALLOW =
                DatabaseColumn.Create<CharColumn>("rcmcourtesyallow", _tableDef);

            public static readonly CharColumn RCMOLDAPC = DatabaseColumn.Create<CharColumn>("rcmoldapc", _tableDef);

            public static readonly CharColumn RCMNEWAPC = DatabaseColumn.Create<CharColumn>("rcmnewapc", _tableDef);

            public static readonly CharColumn ABNINDICATOR = DatabaseColumn.Create<CharColumn>("abnindicator", _tableDef);

            public static readonly CharColumn RCMORDERDIAGNOSIS =
                DatabaseColumn.Create<CharColumn>("rcmorderdiagnosis", _tableDef);

            public static readonly CharColumn RCMADMITDIAGNOSIS =
                DatabaseColumn.Create<CharColumn>("rcmadmitdiagnosis", _tableDef);

            public static readonly CharColumn RCMADMITTINGPHYSID =
                DatabaseColumn.Create<CharColumn>("rcmadmittingphysid", _tableDef);

            public static readonly CharColumn RCMSURGICALPHYSID =
                DatabaseColumn.Create<CharColumn>("rcmsurgicalphysid", _tableDef);

            public static readonly CharColumn RCMATTENDINGPHYSID =
                DatabaseColumn.Create<CharColumn>("rcmattendingphysid", _tableDef);

            public static readonly CharColumn RCMREFERRINGPHYSID =
                DatabaseColumn.Create<CharColumn>("rcmreferringphysid", _tableDef);

            public static readonly CharColumn RCMPREREGISTRAREMP =
                DatabaseColumn.Create<CharColumn>("rcmpreregistraremp", _tableDef);

            public static readonly CharColumn RCMREGISTRAREMP =
                DatabaseColumn.Create<CharColumn>("rcmregistraremp", _tableDef);

            public static readonly CharColumn RCMCODEREMP = DatabaseColumn.Create<CharColumn>("rcmcoderemp", _tableDef);

            public static readonly CharColumn RCMADMITPRIORITY =
                DatabaseColumn.Create<CharColumn>("rcmadmitpriority", _tableDef);

            public static readonly CharColumn RCMADMITSOURCE = DatabaseColumn.Create<CharColumn>("rcmadmitsource", _tableDef);

            public static readonly DateTimeColumn ABSTRACTCOMPDATE =
                DatabaseColumn.Create<DateTimeColumn>("abstractcompdate", _tableDef);

            public static readonly CharColumn RCMPMTPLANTYPE = DatabaseColumn.Create<CharColumn>("rcmpmtplantype", _tableDef);

            public static readonly DateTimeColumn LASTPATPAYDATE =
                DatabaseColumn.Create<DateTimeColumn>("lastpatpaydate", _tableDef);

            public static readonly DateTimeColumn LASTINSPAYDATE =
                DatabaseColumn.Create<DateTimeColumn>("lastinspaydate", _tableDef);

            public static readonly DateTimeColumn FINALBILLDATE =
                DatabaseColumn.Create<DateTimeColumn>("finalbilldate", _tableDef);

            public static readonly DateTimeColumn ORIGBILLDATE =
                DatabaseColumn.Create<DateTimeColumn>("origbilldate", _tableDef);

            public static readonly DateTimeColumn ZEROBALANCEDATE =
                DatabaseColumn.Create<DateTimeColumn>("zerobalancedate", _tableDef);

            public static readonly DateTimeColumn COLLECTIONFWDDATE =
                DatabaseColumn.Create<DateTimeColumn>("collectionfwddate", _tableDef);

            public static readonly CharColumn RCMARCOLAGENCY = DatabaseColumn.Create<CharColumn>("rcmarcolagency", _tableDef);

            public static readonly CharColumn RCMUNITNUMBER = DatabaseColumn.Create<CharColumn>("rcmunitnumber", _tableDef);

            public static readonly CharColumn RCMARPLANCODE = DatabaseColumn.Create<CharColumn>("rcmarplancode", _tableDef);

            public static readonly CharColumn RCMARGROUPCODE = DatabaseColumn.Create<CharColumn>("rcmargroupcode", _tableDef);

            public static readonly CharColumn RCMAUTHNUMBER = DatabaseColumn.Create<CharColumn>("rcmauthnumber", _tableDef);

            public static readonly DateTimeColumn RCMAUTHDATE = DatabaseColumn.Create<DateTimeColumn>("rcmauthdate", _tableDef);

            public static readonly DateTimeColumn RCMAUTHEFFSTART =
                DatabaseColumn.Create<DateTimeColumn>("rcmautheffstart", _tableDef);

            /// <summary>
            /// Last column object. All, declared just below, reads every field above it, and static
            /// readonly fields in a class initialize in the order they are written. All therefore
            /// has to stay after every column it lists; placed earlier, it would capture null for
            /// each column not yet created.
            /// </summary>
            public static readonly DateTimeColumn RCMAUTHEFFEND =
                DatabaseColumn.Create<DateTimeColumn>("rcmautheffend", _tableDef);

            /// <summary>
            /// Follows the column order of the table definition, not the field order. The billing
            /// number comes after the numeric columns here, just as it does in initTableDef and the
            /// map action, so a new column must go in the same place in all three.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RCMARTRANSACTNUM, ORIGINALBATCHNUM, LASTBATCHNUM, ISPROCESSED, RCMARPATIENTNUM, RCMBILLINGNUM, RCMFACILITYNUM,
                RCMHOSTSYSTEMNUM, RCMBILLINGTYPENUM, RCMARGUARNUM, RCMAREMPLOYERNUM, RCMARACCTTYPENUM,
                RCMARPATTYPENUM, RCMARACCTSTATNUM, RCMARPATSTATNUM, RCMARVISITTYPENUM, RCMORIGFINCLSNUM, RCMCURFINCLSNUM, RCMBILLINGNUMBER,
                TOTALCHARGES, ACCOUNTBALANCE, RCMFINALPATBALANCE, RCMTOTALPAID, RCMTOTALPATPAID, RCMTOTALADJUSTMENT, OTHERINSPAID,
                COINSURANCEAMOUNT, DEDUCTIBLEAMOUNT, REGISTRATIONDATE, ADMITDATE, DISCHARGEDATE, DATEOFSERVICEFROM, DATEOFSERVICETO,
                RCMARMEDSERVICE, OLDDRGRATE, OLDDRGID, NEWDRGRATE, NEWDRGID, CHARTLOCATION, EXPECTEDREIMBAMOUNT, SYSTEMDATE,
                PTTIMEDEATH, RCMHOSPITALSVC, RCMPATIENTREP, RCMCOURTESYALLOW, RCMOLDAPC, RCMNEWAPC, ABNINDICATOR, RCMORDERDIAGNOSIS,
                RCMADMITDIAGNOSIS, RCMADMITTINGPHYSID, RCMSURGICALPHYSID, RCMATTENDINGPHYSID, RCMREFERRINGPHYSID, RCMPREREGISTRAREMP,
                RCMREGISTRAREMP, RCMCODEREMP, RCMADMITPRIORITY, RCMADMITSOURCE, ABSTRACTCOMPDATE, RCMPMTPLANTYPE, LASTPATPAYDATE,
                LASTINSPAYDATE, FINALBILLDATE, ORIGBILLDATE, ZEROBALANCEDATE, COLLECTIONFWDDATE, RCMARCOLAGENCY, RCMUNITNUMBER,
                RCMARPLANCODE, RCMARGROUPCODE, RCMAUTHNUMBER, RCMAUTHDATE, RCMAUTHEFFSTART, RCMAUTHEFFEND
            });
        }

        #endregion

        #region column names class

        /// <summary>
        /// Plain string constants for code that needs a column name without loading the column
        /// objects. Each value must stay equal to the name given in Columns and in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const fields, so each value is copied into calling code when that code is
            /// compiled. Reading one runs no static initializer of rcmartransaction, which is what
            /// makes them usable without building the table definition. The flip side is that a
            /// changed value reaches other assemblies only once they are rebuilt, so renaming a
            /// column here leaves already compiled callers using the old name.
            /// </summary>
            public const string RCMARTRANSACTNUM = "rcmartransactnum";
            public const string ORIGINALBATCHNUM = "originalbatchnum";
            public const string LASTBATCHNUM = "lastbatchnum";
            public const string ISPROCESSED = "isprocessed";
            public const string RCMARPATIENTNUM = "rcmarpatientnum";
            public const string RCMBILLINGNUM = "rcmbillingnum";
            public const string RCMFACILITYNUM = "rcmfacilitynum";
            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
            public const string RCMBILLINGTYPENUM = "rcmbillingtypenum";
            /// <summary>
            /// Listed in field order, before RCMARGUARNUM. Order carries no weight among constants,
            /// unlike in Columns.All, initTableDef and the map action.
            /// </summary>
            public const string RCMBILLINGNUMBER = "rcmbillingnumber";
            public const string RCMARGUARNUM = "rcmarguarnum";
            public const string RCMAREMPLOYERNUM = "rcmaremployernum";
            public const string RCMARACCTTYPENUM = "rcmaraccttypenum";
            public const string RCMARPATTYPENUM = "rcmarpattypenum";
            public const string RCMARACCTSTATNUM = "rcmaracctstatnum";
            public const string RCMARPATSTATNUM = "rcmarpatstatnum";
            public const string RCMARVISITTYPENUM = "rcmarvisittypenum";
            public const string RCMORIGFINCLSNUM = "rcmorigfinclsnum";
            public const string RCMCURFINCLSNUM = "rcmcurfinclsnum";
            public const string TOTALCHARGES = "totalcharges";
            public const string ACCOUNTBALANCE = "accountbalance";
            public const string RCMFINALPATBALANCE = "rcmfinalpatbalance";
            public const string RCMTOTALPAID = "rcmtotalpaid";
            public const string RCMTOTALPATPAID = "rcmtotalpatpaid";
            public const string RCMTOTALADJUSTMENT = "rcmtotaladjustment";
            public const string OTHERINSPAID = "otherinspaid";
            public const string COINSURANCEAMOUNT = "coinsuranceamount";
            public const string DEDUCTIBLEAMOUNT = "deductibleamount";
            public const string REGISTRATIONDATE = "registrationdate";
            public const string ADMITDATE = "admitdate";
            public const string DISCHARGEDATE = "dischargedate";
            public const string DATEOFSERVICEFROM = "dateofservicefrom";
            public const string DATEOFSERVICETO = "dateofserviceto";
            public const string RCMARMEDSERVICE = "rcmarmedservice";
            public const string OLDDRGRATE = "olddrgrate";
            public const string OLDDRGID = "olddrgid";
            public const string NEWDRGRATE = "newdrgrate";
            public const string NEWDRGID = "newdrgid";
            public const string CHARTLOCATION = "chartlocation";
            public const string EXPECTEDREIMBAMOUNT = "expectedreimbamount";
            public const string SYSTEMDATE = "systemdate";
            public const string PTTIMEDEATH = "pttimedeath";
            public const string RCMHOSPITALSVC = "rcmhospitalsvc";
            public const string RCMPATIENTREP = "rcmpatientrep";
            public const string RCMCOURTESYALLOW = "rcmcourtesyallow";
            public const string RCMOLDAPC = "rcmoldapc";
            public const string RCMNEWAPC = "rcmnewapc";
            public const string ABNINDICATOR = "abnindicator";
            public const string RCMORDERDIAGNOSIS = "rcmorderdiagnosis";
            public const string RCMADMITDIAGNOSIS = "rcmadmitdiagnosis";
            public const string RCMADMITTINGPHYSID = "rcmadmittingphysid";
            public const string RCMSURGICALPHYSID = "rcmsurgicalphysid";
            public const string RCMATTENDINGPHYSID = "rcmattendingphysid";
            public const string RCMREFERRINGPHYSID = "rcmreferringphysid";
            public const string RCMPREREGISTRAREMP = "rcmpreregistraremp";
            public const string RCMREGISTRAREMP = "rcmregistraremp";
            public const string RCMCODEREMP = "rcmcoderemp";
            public const string RCMADMITPRIORITY = "rcmadmitpriority";
            public const string RCMADMITSOURCE = "rcmadmitsource";
            public const string ABSTRACTCOMPDATE = "abstractcompdate";
            public const string RCMPMTPLANTYPE = "rcmpmtplantype";
            public const string LASTPATPAYDATE = "lastpatpaydate";
            public const string LASTINSPAYDATE = "lastinspaydate";
            public const string FINALBILLDATE = "finalbilldate";
            public const string ORIGBILLDATE = "origbilldate";
            public const string ZEROBALANCEDATE = "zerobalancedate";
            public const string COLLECTIONFWDDATE = "collectionfwddate";
            public const string RCMARCOLAGENCY = "rcmarcolagency";
            public const string RCMUNITNUMBER = "rcmunitnumber";
            public const string RCMARPLANCODE = "rcmarplancode";
            public const string RCMARGROUPCODE = "rcmargroupcode";
            public const string RCMAUTHNUMBER = "rcmauthnumber";
            public const string RCMAUTHDATE = "rcmauthdate";
            public const string RCMAUTHEFFSTART = "rcmautheffstart";
            /// <summary>
            /// The set of constants mirrors the set of column objects, but nothing enforces this,
            /// so a column added to initTableDef needs its constant added here by hand.
            /// </summary>
            public const string RCMAUTHEFFEND = "rcmautheffend";
        }

        #endregion

        #region properties

        /// <summary>
        /// Every instance returns the one static definition, so all instances describe the same
        /// table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The static field initializer runs before any constructor of this class, so an
            // instance never sees this field null in normal use. If initTableDef threw, the type
            // initializer failed and the runtime refuses every later use of the type, so no
            // instance could exist to call this method.
            return _tableDef;
        }

        /// <summary>
        /// The public setter lets a caller pick the key directly, and SetMaxnumKey then leaves it
        /// alone because it is no longer 0. Writing 0 back makes the object look keyless again, so
        /// the next SetMaxnumKey call draws a fresh number from the sequence.
        /// </summary>
        public long rcmartransactnum
        {
            get { return _rcmartransactnum; }
            // The name passed to the setter matches the column name, and every property below
            // keeps that same pairing. A renamed column needs its setter string renamed too.
            set { setFieldIfDifferent(ref _rcmartransactnum,value,"rcmartransactnum"); }
        }

        public long originalbatchnum
        {
            get { return _originalbatchnum; }
            set { setFieldIfDifferent(ref _originalbatchnum,value,"originalbatchnum"); }
        }

        public long lastbatchnum
        {
            get { return _lastbatchnum; }
            set { setFieldIfDifferent(ref _lastbatchnum,value,"lastbatchnum"); }
        }

        public long isprocessed
        {
            get { return _isprocessed; }
            set { setFieldIfDifferent(ref _isprocessed,value,"isprocessed"); }
        }

        public long rcmarpatientnum
        {
            get { return _rcmarpatientnum; }
            set { setFieldIfDifferent(ref _rcmarpatientnum,value,"rcmarpatientnum"); }
        }

        public long rcmbillingnum
        {
            get { return _rcmbillingnum; }
            set { setFieldIfDifferent(ref _rcmbillingnum,value,"rcmbillingnum"); }
        }

        public long rcmfacilitynum
        {
            get { return _rcmfacilitynum; }
            set { setFieldIfDifferent(ref _rcmfacilitynum,value,"rcmfacilitynum"); }
        }

        public long rcmhostsystemnum
        {
            get { return _rcmhostsystemnum; }
            set { setFieldIfDifferent(ref _rcmhostsystemnum,value,"rcmhostsystemnum"); }
        }

        public long rcmbillingtypenum
        {
            get { return _rcmbillingtypenum; }
            set { setFieldIfDifferent(ref _rcmbillingtypenum,value,"rcmbillingtypenum"); }
        }

        /// <summary>
        /// The string properties add no null, trim or length check of their own. For example, a
        /// 45-character billing number is passed to setFieldIfDifferent whole, even though
        /// initTableDef gives this column 40 characters.
        /// </summary>
        public string rcmbillingnumber
        {
            get { return _rcmbillingnumber; }
            set { setFieldIfDifferent(ref _rcmbillingnumber,value,"rcmbillingnumber"); }
        }

        public long rcmarguarnum
        {
            get { return _rcmarguarnum; }
            set { setFieldIfDifferent(ref _rcmarguarnum,value,"rcmarguarnum"); }
        }

        public long rcmaremployernum
        {
            get { return _rcmaremployernum; }
            set { setFieldIfDifferent(ref _rcmaremployernum,value,"rcmaremployernum"); }
        }

        public long rcmaraccttypenum
        {
            get { return _rcmaraccttypenum; }
            set { setFieldIfDifferent(ref _rcmaraccttypenum,value,"rcmaraccttypenum"); }
        }

        public long rcmarpattypenum
        {
            get { return _rcmarpattypenum; }
            set { setFieldIfDifferent(ref _rcmarpattypenum,value,"rcmarpattypenum"); }
        }

        public long rcmaracctstatnum
        {
            get { return _rcmaracctstatnum; }
            set { setFieldIfDifferent(ref _rcmaracctstatnum,value,"rcmaracctstatnum"); }
        }

        public long rcmarpatstatnum
        {
            get { return _rcmarpatstatnum; }
            set { setFieldIfDifferent(ref _rcmarpatstatnum,value,"rcmarpatstatnum"); }
        }

        public long rcmarvisittypenum
        {
            get { return _rcmarvisittypenum; }
            set { setFieldIfDifferent(ref _rcmarvisittypenum,value,"rcmarvisittypenum"); }
        }

        public long rcmorigfinclsnum
        {
            get { return _rcmorigfinclsnum; }
            set { setFieldIfDifferent(ref _rcmorigfinclsnum,value,"rcmorigfinclsnum"); }
        }

        public long rcmcurfinclsnum
        {
            get { return _rcmcurfinclsnum; }
            set { setFieldIfDifferent(ref _rcmcurfinclsnum,value,"rcmcurfinclsnum"); }
        }

        /// <summary>
        /// The amount properties apply no rounding, scale change or sign check. A negative balance,
        /// or a value such as 12.345 with three decimal places, goes to setFieldIfDifferent exactly
        /// as given.
        /// </summary>
        public decimal totalcharges
        {
            get { return _totalcharges; }
            set { setFieldIfDifferent(ref _totalcharges,value,"totalcharges"); }
        }

        public decimal accountbalance
        {
            get { return _accountbalance; }
            set { setFieldIfDifferent(ref _accountbalance,value,"accountbalance"); }
        }

        public decimal rcmfinalpatbalance
        {
            get { return _rcmfinalpatbalance; }
            set { setFieldIfDifferent(ref _rcmfinalpatbalance,value,"rcmfinalpatbalance"); }
        }

        public decimal rcmtotalpaid
        {
            get { return _rcmtotalpaid; }
            set { setFieldIfDifferent(ref _rcmtotalpaid,value,"rcmtotalpaid"); }
        }

        public decimal rcmtotalpatpaid
        {
            get { return _rcmtotalpatpaid; }
            set { setFieldIfDifferent(ref _rcmtotalpatpaid,value,"rcmtotalpatpaid"); }
        }

        public decimal rcmtotaladjustment
        {
            get { return _rcmtotaladjustment; }
            set { setFieldIfDifferent(ref _rcmtotaladjustment,value,"rcmtotaladjustment"); }
        }

        public decimal otherinspaid
        {
            get { return _otherinspaid; }
            set { setFieldIfDifferent(ref _otherinspaid,value,"otherinspaid"); }
        }

        public decimal coinsuranceamount
        {
            get { return _coinsuranceamount; }
            set { setFieldIfDifferent(ref _coinsuranceamount,value,"coinsuranceamount"); }
        }

        public decimal deductibleamount
        {
            get { return _deductibleamount; }
            set { setFieldIfDifferent(ref _deductibleamount,value,"deductibleamount"); }
        }

        /// <summary>
        /// Date properties keep the value's Kind and do no time zone conversion, so whether local
        /// or UTC times end up stored depends entirely on what callers pass in.
        /// </summary>
        public DateTime registrationdate
        {
            get { return _registrationdate; }
            set { setFieldIfDifferent(ref _registrationdate,value,"registrationdate"); }
        }

        public DateTime admitdate
        {
            get { return _admitdate; }
            set { setFieldIfDifferent(ref _admitdate,value,"admitdate"); }
        }

        public DateTime dischargedate
        {
            get { return _dischargedate; }
            set { setFieldIfDifferent(ref _dischargedate,value,"dischargedate"); }
        }

        /// <summary>
        /// The service from and to dates are set independently; nothing here checks that the from
        /// date is not later than the to date.
        /// </summary>
        public DateTime dateofservicefrom
        {
            get { return _dateofservicefrom; }
            set { setFieldIfDifferent(ref _dateofservicefrom,value,"dateofservicefrom"); }
        }

        public DateTime dateofserviceto
        {
            get { return _dateofserviceto; }
            set { setFieldIfDifferent(ref _dateofserviceto,value,"dateofserviceto"); }
        }

        public string rcmarmedservice
        {
            get { return _rcmarmedservice; }
            set { setFieldIfDifferent(ref _rcmarmedservice,value,"rcmarmedservice"); }
        }

        public decimal olddrgrate
        {
            get { return _olddrgrate; }
            set { setFieldIfDifferent(ref _olddrgrate,value,"olddrgrate"); }
        }

        public string olddrgid
        {
            get { return _olddrgid; }
            set { setFieldIfDifferent(ref _olddrgid,value,"olddrgid"); }
        }

        public decimal newdrgrate
        {
            get { return _newdrgrate; }
            set { setFieldIfDifferent(ref _newdrgrate,value,"newdrgrate"); }
        }

        public string newdrgid
        {
            get { return _newdrgid; }
            set { setFieldIfDifferent(ref _newdrgid,value,"newdrgid"); }
        }

        public string chartlocation
        {
            get { return _chartlocation; }
            set { setFieldIfDifferent(ref _chartlocation,value,"chartlocation"); }
        }

        public decimal expectedreimbamount
        {
            get { return _expectedreimbamount; }
            set { setFieldIfDifferent(ref _expectedreimbamount,value,"expectedreimbamount"); }
        }

        public DateTime systemdate
        {
            get { return _systemdate; }
            set { setFieldIfDifferent(ref _systemdate,value,"systemdate"); }
        }

        public DateTime pttimedeath
        {
            get { return _pttimedeath; }
            set { setFieldIfDifferent(ref _pttimedeath,value,"pttimedeath"); }
        }

        public string rcmhospitalsvc
        {
            get { return _rcmhospitalsvc; }
            set { setFieldIfDifferent(ref _rcmhospitalsvc,value,"rcmhospitalsvc"); }
        }

        public string rcmpatientrep
        {
            get { return _rcmpatientrep; }
            set { setFieldIfDifferent(ref _rcmpatientrep,value,"rcmpatientrep"); }
        }

        public string rcmcourtesyallow
        {
            get { return _rcmcourtesyallow; }
            set { setFieldIfDifferent(ref _rcmcourtesyallow,value,"rcmcourtesyallow"); }
        }

        public string rcmoldapc
        {
            get { return _rcmoldapc; }
            set { setFieldIfDifferent(ref _rcmoldapc,value,"rcmoldapc"); }
        }

        public string rcmnewapc
        {
            get { return _rcmnewapc; }
            set { setFieldIfDifferent(ref _rcmnewapc,value,"rcmnewapc"); }
        }

        public string abnindicator
        {
            get { return _abnindicator; }
            set { setFieldIfDifferent(ref _abnindicator,value,"abnindicator"); }
        }

        public string rcmorderdiagnosis
        {
            get { return _rcmorderdiagnosis; }
            set { setFieldIfDifferent(ref _rcmorderdiagnosis,value,"rcmorderdiagnosis"); }
        }

        public string rcmadmitdiagnosis
        {
            get { return _rcmadmitdiagnosis; }
            set { setFieldIfDifferent(ref _rcmadmitdiagnosis,value,"rcmadmitdiagnosis"); }
        }

        public string rcmadmittingphysid
        {
            get { return _rcmadmittingphysid; }
            set { setFieldIfDifferent(ref _rcmadmittingphysid,value,"rcmadmittingphysid"); }
        }

        public string rcmsurgicalphysid
        {
            get { return _rcmsurgicalphysid; }
            set { setFieldIfDifferent(ref _rcmsurgicalphysid,value,"rcmsurgicalphysid"); }
        }

        public string rcmattendingphysid
        {
            get { return _rcmattendingphysid; }
            set { setFieldIfDifferent(ref _rcmattendingphysid,value,"rcmattendingphysid"); }
        }

        public string rcmreferringphysid
        {
            get { return _rcmreferringphysid; }
            set { setFieldIfDifferent(ref _rcmreferringphysid,value,"rcmreferringphysid"); }
        }

        public string rcmpreregistraremp
        {
            get { return _rcmpreregistraremp; }
            set { setFieldIfDifferent(ref _rcmpreregistraremp,value,"rcmpreregistraremp"); }
        }

        public string rcmregistraremp
        {
            get { return _rcmregistraremp; }
            set { setFieldIfDifferent(ref _rcmregistraremp,value,"rcmregistraremp"); }
        }

        public string rcmcoderemp
        {
            get { return _rcmcoderemp; }
            set { setFieldIfDifferent(ref _rcmcoderemp,value,"rcmcoderemp"); }
        }

        public string rcmadmitpriority
        {
            get { return _rcmadmitpriority; }
            set { setFieldIfDifferent(ref _rcmadmitpriority,value,"rcmadmitpriority"); }
        }

        public string rcmadmitsource
        {
            get { return _rcmadmitsource; }
            set { setFieldIfDifferent(ref _rcmadmitsource,value,"rcmadmitsource"); }
        }

        public DateTime abstractcompdate
        {
            get { return _abstractcompdate; }
            set { setFieldIfDifferent(ref _abstractcompdate,value,"abstractcompdate"); }
        }

        public string rcmpmtplantype
        {
            get { return _rcmpmtplantype; }
            set { setFieldIfDifferent(ref _rcmpmtplantype,value,"rcmpmtplantype"); }
        }

        public DateTime lastpatpaydate
        {
            get { return _lastpatpaydate; }
            set { setFieldIfDifferent(ref _lastpatpaydate,value,"lastpatpaydate"); }
        }

        public DateTime lastinspaydate
        {
            get { return _lastinspaydate; }
            set { setFieldIfDifferent(ref _lastinspaydate,value,"lastinspaydate"); }
        }

        public DateTime finalbilldate
        {
            get { return _finalbilldate; }
            set { setFieldIfDifferent(ref _finalbilldate,value,"finalbilldate"); }
        }

        public DateTime origbilldate
        {
            get { return _origbilldate; }
            set { setFieldIfDifferent(ref _origbilldate,value,"origbilldate"); }
        }

        public DateTime zerobalancedate
        {
            get { return _zerobalancedate; }
            set { setFieldIfDifferent(ref _zerobalancedate,value,"zerobalancedate"); }
        }

        public DateTime collectionfwddate
        {
            get { return _collectionfwddate; }
            set { setFieldIfDifferent(ref _collectionfwddate,value,"collectionfwddate"); }
        }

        public string rcmarcolagency
        {
            get { return _rcmarcolagency; }
            set { setFieldIfDifferent(ref _rcmarcolagency,value,"rcmarcolagency"); }
        }

        public string rcmunitnumber
        {
            get { return _rcmunitnumber; }
            set { setFieldIfDifferent(ref _rcmunitnumber,value,"rcmunitnumber"); }
        }

        public string rcmarplancode
        {
            get { return _rcmarplancode; }
            set { setFieldIfDifferent(ref _rcmarplancode,value,"rcmarplancode"); }
        }

        public string rcmargroupcode
        {
            get { return _rcmargroupcode; }
            set { setFieldIfDifferent(ref _rcmargroupcode,value,"rcmargroupcode"); }
        }

        public string rcmauthnumber
        {
            get { return _rcmauthnumber; }
            set { setFieldIfDifferent(ref _rcmauthnumber,value,"rcmauthnumber"); }
        }

        public DateTime rcmauthdate
        {
            get { return _rcmauthdate; }
            set { setFieldIfDifferent(ref _rcmauthdate,value,"rcmauthdate"); }
        }

        /// <summary>
        /// As with the service dates, the authorization start and end are not checked against each
        /// other or against rcmauthdate.
        /// </summary>
        public DateTime rcmautheffstart
        {
            get { return _rcmautheffstart; }
            set { setFieldIfDifferent(ref _rcmautheffstart,value,"rcmautheffstart"); }
        }

        public DateTime rcmautheffend
        {
            get { return _rcmautheffend; }
            set { setFieldIfDifferent(ref _rcmautheffend,value,"rcmautheffend"); }
        }

        /// <summary>
        /// Reading this property reads the static field _tableName, which makes the runtime run the
        /// type's static initializers first, so the table definition is built even when only the
        /// name is wanted. Because the value comes from the class name, renaming the class would
        /// change it while the name passed to TableDefinition in initTableDef stayed the same, and
        /// the two would no longer match.
        /// </summary>
        public static string TableName
        {
            get {
                // Filled on first read from the type name, which matches the table name given in
                // initTableDef. Two threads reading it first at the same moment both store the
                // same string.
                if (_tableName == null) {
                    // typeof(...).Name gives the simple class name without its namespace, so the
                    // value is rcmartransaction, not FenteLor.rcmartransaction.
                    _tableName = typeof(rcmartransaction).Name;
                }
                return _tableName;
            }
        }

        #endregion        

        //init column declarations
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each backing field by reference to its column. The order follows the table
            // definition, with the billing number after the numeric fields, and a column left out
            // here is not mapped to its field.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The anonymous delegate captures this instance, so each call maps this object's
                // own fields, and the mapper receives a reference to each field rather than a copy
                // of its value. That use of ref also means the backing fields cannot be made
                // readonly, since C# does not allow a readonly field to be passed by reference
                // outside a constructor.
                objectMapper.MapColumn(ref _rcmartransactnum, Columns.RCMARTRANSACTNUM);
                objectMapper.MapColumn(ref _originalbatchnum, Columns.ORIGINALBATCHNUM);
                objectMapper.MapColumn(ref _lastbatchnum, Columns.LASTBATCHNUM);
                objectMapper.MapColumn(ref _isprocessed, Columns.ISPROCESSED);
                objectMapper.MapColumn(ref _rcmarpatientnum, Columns.RCMARPATIENTNUM);
                objectMapper.MapColumn(ref _rcmbillingnum, Columns.RCMBILLINGNUM);
                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                objectMapper.MapColumn(ref _rcmbillingtypenum, Columns.RCMBILLINGTYPENUM);
                objectMapper.MapColumn(ref _rcmarguarnum, Columns.RCMARGUARNUM);
                objectMapper.MapColumn(ref _rcmaremployernum, Columns.RCMAREMPLOYERNUM);
                objectMapper.MapColumn(ref _rcmaraccttypenum, Columns.RCMARACCTTYPENUM);
                objectMapper.MapColumn(ref _rcmarpattypenum, Columns.RCMARPATTYPENUM);
                objectMapper.MapColumn(ref _rcmaracctstatnum, Columns.RCMARACCTSTATNUM);
                objectMapper.MapColumn(ref _rcmarpatstatnum, Columns.RCMARPATSTATNUM);
                objectMapper.MapColumn(ref _rcmarvisittypenum, Columns.RCMARVISITTYPENUM);
                objectMapper.MapColumn(ref _rcmorigfinclsnum, Columns.RCMORIGFINCLSNUM);
                objectMapper.MapColumn(ref _rcmcurfinclsnum, Columns.RCMCURFINCLSNUM);
                objectMapper.MapColumn(ref _rcmbillingnumber, Columns.RCMBILLINGNUMBER);
                // Decimal fields pair with CurrencyColumn objects from here, while DateTime fields
                // pair with DateTimeColumn, string fields with CharColumn and long fields with
                // IntegerColumn. Which MapColumn form is called is chosen at compile time from the
                // field type and the column type together.
                objectMapper.MapColumn(ref _totalcharges, Columns.TOTALCHARGES);
                objectMapper.MapColumn(ref _accountbalance, Columns.ACCOUNTBALANCE);
                objectMapper.MapColumn(ref _rcmfinalpatbalance, Columns.RCMFINALPATBALANCE);
                objectMapper.MapColumn(ref _rcmtotalpaid, Columns.RCMTOTALPAID);
                objectMapper.MapColumn(ref _rcmtotalpatpaid, Columns.RCMTOTALPATPAID);
                objectMapper.MapColumn(ref _rcmtotaladjustment, Columns.RCMTOTALADJUSTMENT);
                objectMapper.MapColumn(ref _otherinspaid, Columns.OTHERINSPAID);
                objectMapper.MapColumn(ref _coinsuranceamount, Columns.COINSURANCEAMOUNT);
                objectMapper.MapColumn(ref _deductibleamount, Columns.DEDUCTIBLEAMOUNT);
                objectMapper.MapColumn(ref _registrationdate, Columns.REGISTRATIONDATE);
                objectMapper.MapColumn(ref _admitdate, Columns.ADMITDATE);
                objectMapper.MapColumn(ref _dischargedate, Columns.DISCHARGEDATE);
                objectMapper.MapColumn(ref _dateofservicefrom, Columns.DATEOFSERVICEFROM);
                objectMapper.MapColumn(ref _dateofserviceto, Columns.DATEOFSERVICETO);
                objectMapper.MapColumn(ref _rcmarmedservice, Columns.RCMARMEDSERVICE);
                objectMapper.MapColumn(ref _olddrgrate, Columns.OLDDRGRATE);
                objectMapper.MapColumn(ref _olddrgid, Columns.OLDDRGID);
                objectMapper.MapColumn(ref _newdrgrate, Columns.NEWDRGRATE);
                objectMapper.MapColumn(ref _newdrgid, Columns.NEWDRGID);
                objectMapper.MapColumn(ref _chartlocation, Columns.CHARTLOCATION);
                objectMapper.MapColumn(ref _expectedreimbamount, Columns.EXPECTEDREIMBAMOUNT);
                objectMapper.MapColumn(ref _systemdate, Columns.SYSTEMDATE);
                objectMapper.MapColumn(ref _pttimedeath, Columns.PTTIMEDEATH);
                objectMapper.MapColumn(ref _rcmhospitalsvc, Columns.RCMHOSPITALSVC);
                objectMapper.MapColumn(ref _rcmpatientrep, Columns.RCMPATIENTREP);
                objectMapper.MapColumn(ref _rcmcourtesyallow, Columns.RCMCOURTESYALLOW);
                objectMapper.MapColumn(ref _rcmoldapc, Columns.RCMOLDAPC);
                objectMapper.MapColumn(ref _rcmnewapc, Columns.RCMNEWAPC);
                objectMapper.MapColumn(ref _abnindicator, Columns.ABNINDICATOR);
                objectMapper.MapColumn(ref _rcmorderdiagnosis, Columns.RCMORDERDIAGNOSIS);
                objectMapper.MapColumn(ref _rcmadmitdiagnosis, Columns.RCMADMITDIAGNOSIS);
                objectMapper.MapColumn(ref _rcmadmittingphysid, Columns.RCMADMITTINGPHYSID);
                objectMapper.MapColumn(ref _rcmsurgicalphysid, Columns.RCMSURGICALPHYSID);
                objectMapper.MapColumn(ref _rcmattendingphysid, Columns.RCMATTENDINGPHYSID);
                objectMapper.MapColumn(ref _rcmreferringphysid, Columns.RCMREFERRINGPHYSID);
                objectMapper.MapColumn(ref _rcmpreregistraremp, Columns.RCMPREREGISTRAREMP);
                objectMapper.MapColumn(ref _rcmregistraremp, Columns.RCMREGISTRAREMP);
                objectMapper.MapColumn(ref _rcmcoderemp, Columns.RCMCODEREMP);
                objectMapper.MapColumn(ref _rcmadmitpriority, Columns.RCMADMITPRIORITY);
                objectMapper.MapColumn(ref _rcmadmitsource, Columns.RCMADMITSOURCE);
                objectMapper.MapColumn(ref _abstractcompdate, Columns.ABSTRACTCOMPDATE);
                objectMapper.MapColumn(ref _rcmpmtplantype, Columns.RCMPMTPLANTYPE);
                objectMapper.MapColumn(ref _lastpatpaydate, Columns.LASTPATPAYDATE);
                objectMapper.MapColumn(ref _lastinspaydate, Columns.LASTINSPAYDATE);
                objectMapper.MapColumn(ref _finalbilldate, Columns.FINALBILLDATE);
                objectMapper.MapColumn(ref _origbilldate, Columns.ORIGBILLDATE);
                objectMapper.MapColumn(ref _zerobalancedate, Columns.ZEROBALANCEDATE);
                objectMapper.MapColumn(ref _collectionfwddate, Columns.COLLECTIONFWDDATE);
                objectMapper.MapColumn(ref _rcmarcolagency, Columns.RCMARCOLAGENCY);
                objectMapper.MapColumn(ref _rcmunitnumber, Columns.RCMUNITNUMBER);
                objectMapper.MapColumn(ref _rcmarplancode, Columns.RCMARPLANCODE);
                objectMapper.MapColumn(ref _rcmargroupcode, Columns.RCMARGROUPCODE);
                objectMapper.MapColumn(ref _rcmauthnumber, Columns.RCMAUTHNUMBER);
                objectMapper.MapColumn(ref _rcmauthdate, Columns.RCMAUTHDATE);
                objectMapper.MapColumn(ref _rcmautheffstart, Columns.RCMAUTHEFFSTART);
                objectMapper.MapColumn(ref _rcmautheffend, Columns.RCMAUTHEFFEND);
            });
        }

        //max num key set if needed, overrides base class (DataObject.SetMaxnumKey)
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Checks through the property, so a key set by the caller or already present in the
            // field is kept. Example: a new object holds 0, so the first call draws a number, say
            // 501, and stores it through the setter. A second call sees 501 and does nothing, so
            // repeated calls draw no extra keys. A negative key also counts as already set and is
            // never replaced here.
            if (rcmartransactnum == 0)
            {
                // Draws the next value from the legacy key sequence for this record type in the
                // named data source. The primary key column definition is the only one in this
                // table with a non-zero MaxNumKey.
                rcmartransactnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARTransactionNum);
            }
        }

        /// <summary>
        /// Returns false, so this record uses the standard key path through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returning false sends key creation through SetMaxnumKey; this class offers no other
            // key logic.
            get { return false; }
        }

        //table definition
        internal static TableDefinition initTableDef()
        {
            // The single primary key. It is not an identity column, so the database does not fill
            // it and SetMaxnumKey has to supply the value.
            ColumnDefinition rcmartransactnum = new ColumnDefinition("rcmartransactnum", DataType.Integer) {
                Property = "_rcmartransactnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1300};
            // Non-key definitions follow one pattern: IsPrimary false, IsIdentity false and
            // MaxNumKey 0, with only the name, data type and Property string changing. Property
            // names the backing field with its leading underscore, for example _originalbatchnum
            // for originalbatchnum, so renaming a field means changing this string as well as the
            // map action.
            ColumnDefinition originalbatchnum = new ColumnDefinition("originalbatchnum", DataType.Integer) {
                Property = "_originalbatchnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition lastbatchnum = new ColumnDefinition("lastbatchnum", DataType.Integer) {
                Property = "_lastbatchnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // Defined as Integer rather than as any boolean type, matching the long field it maps
            // to.
            ColumnDefinition isprocessed = new ColumnDefinition("isprocessed", DataType.Integer) {
                Property = "_isprocessed",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmarpatientnum = new ColumnDefinition("rcmarpatientnum", DataType.Integer) {
                Property = "_rcmarpatientnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmbillingnum = new ColumnDefinition("rcmbillingnum", DataType.Integer) {
                Property = "_rcmbillingnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmfacilitynum = new ColumnDefinition("rcmfacilitynum", DataType.Integer) {
                Property = "_rcmfacilitynum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmhostsystemnum = new ColumnDefinition("rcmhostsystemnum", DataType.Integer) {
                Property = "_rcmhostsystemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // The integer block is broken after this definition by the billing number, the one
            // text column among the leading columns.
            ColumnDefinition rcmbillingtypenum = new ColumnDefinition("rcmbillingtypenum", DataType.Integer) {
                Property = "_rcmbillingtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // Text columns carry a length limit as the third argument, 40 for the billing number.
            // The limits differ by column: 4 for the DRG ids, 1 for the courtesy allowance flag
            // and 60 for the physician ids.
            ColumnDefinition rcmbillingnumber = new ColumnDefinition("rcmbillingnumber", DataType.StringFixedLength, (long)40) {
                Property = "_rcmbillingnumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // The integer definitions resume here after the billing number, in the same order the
            // final column array uses.
            ColumnDefinition rcmarguarnum = new ColumnDefinition("rcmarguarnum", DataType.Integer) {
                Property = "_rcmarguarnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmaremployernum = new ColumnDefinition("rcmaremployernum", DataType.Integer) {
                Property = "_rcmaremployernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmaraccttypenum = new ColumnDefinition("rcmaraccttypenum", DataType.Integer) {
                Property = "_rcmaraccttypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmarpattypenum = new ColumnDefinition("rcmarpattypenum", DataType.Integer) {
                Property = "_rcmarpattypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmaracctstatnum = new ColumnDefinition("rcmaracctstatnum", DataType.Integer) {
                Property = "_rcmaracctstatnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmarpatstatnum = new ColumnDefinition("rcmarpatstatnum", DataType.Integer) {
                Property = "_rcmarpatstatnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmarvisittypenum = new ColumnDefinition("rcmarvisittypenum", DataType.Integer) {
                Property = "_rcmarvisittypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmorigfinclsnum = new ColumnDefinition("rcmorigfinclsnum", DataType.Integer) {
                Property = "_rcmorigfinclsnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmcurfinclsnum = new ColumnDefinition("rcmcurfinclsnum", DataType.Integer) {
                Property = "_rcmcurfinclsnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // Currency definitions take no length argument; only the StringFixedLength definitions
            // pass a third constructor argument.
            ColumnDefinition totalcharges = new ColumnDefinition("totalcharges", DataType.Currency) {
                Property = "_totalcharges",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition accountbalance = new ColumnDefinition("accountbalance", DataType.Currency) {
                Property = "_accountbalance",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmfinalpatbalance = new ColumnDefinition("rcmfinalpatbalance", DataType.Currency) {
                Property = "_rcmfinalpatbalance",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmtotalpaid = new ColumnDefinition("rcmtotalpaid", DataType.Currency) {
                Property = "_rcmtotalpaid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmtotalpatpaid = new ColumnDefinition("rcmtotalpatpaid", DataType.Currency) {
                Property = "_rcmtotalpatpaid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmtotaladjustment = new ColumnDefinition("rcmtotaladjustment", DataType.Currency) {
                Property = "_rcmtotaladjustment",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition otherinspaid = new ColumnDefinition("otherinspaid", DataType.Currency) {
                Property = "_otherinspaid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition coinsuranceamount = new ColumnDefinition("coinsuranceamount", DataType.Currency) {
                Property = "_coinsuranceamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition deductibleamount = new ColumnDefinition("deductibleamount", DataType.Currency) {
                Property = "_deductibleamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition registrationdate = new ColumnDefinition("registrationdate", DataType.DateTime) {
                Property = "_registrationdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition admitdate = new ColumnDefinition("admitdate", DataType.DateTime) {
                Property = "_admitdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition dischargedate = new ColumnDefinition("dischargedate", DataType.DateTime) {
                Property = "_dischargedate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition dateofservicefrom = new ColumnDefinition("dateofservicefrom", DataType.DateTime) {
                Property = "_dateofservicefrom",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition dateofserviceto = new ColumnDefinition("dateofserviceto", DataType.DateTime) {
                Property = "_dateofserviceto",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // Text limits in this table range from 1 to 60 characters. This one is 20, the same as
            // admit source and authorization number.
            ColumnDefinition rcmarmedservice = new ColumnDefinition("rcmarmedservice", DataType.StringFixedLength, (long)20) {
                Property = "_rcmarmedservice",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition olddrgrate = new ColumnDefinition("olddrgrate", DataType.Currency) {
                Property = "_olddrgrate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // The old and new DRG ids each allow only 4 characters, while their rates are stored
            // as currency.
            ColumnDefinition olddrgid = new ColumnDefinition("olddrgid", DataType.StringFixedLength, (long)4) {
                Property = "_olddrgid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition newdrgrate = new ColumnDefinition("newdrgrate", DataType.Currency) {
                Property = "_newdrgrate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition newdrgid = new ColumnDefinition("newdrgid", DataType.StringFixedLength, (long)4) {
                Property = "_newdrgid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // 50 characters, the same limit as abnindicator. None of the string properties trims
            // to it, and nothing in this class shortens a longer value.
            ColumnDefinition chartlocation = new ColumnDefinition("chartlocation", DataType.StringFixedLength, (long)50) {
                Property = "_chartlocation",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition expectedreimbamount = new ColumnDefinition("expectedreimbamount", DataType.Currency) {
                Property = "_expectedreimbamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition systemdate = new ColumnDefinition("systemdate", DataType.DateTime) {
                Property = "_systemdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition pttimedeath = new ColumnDefinition("pttimedeath", DataType.DateTime) {
                Property = "_pttimedeath",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // Many short codes share a 10-character limit: hospital service, patient rep, old and
            // new APC, both diagnoses, admit priority, unit number, plan code and group code.
            ColumnDefinition rcmhospitalsvc = new ColumnDefinition("rcmhospitalsvc", DataType.StringFixedLength, (long)10) {
                Property = "_rcmhospitalsvc",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmpatientrep = new ColumnDefinition("rcmpatientrep", DataType.StringFixedLength, (long)10) {
                Property = "_rcmpatientrep",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // The courtesy allowance column allows one character.
            ColumnDefinition rcmcourtesyallow = new ColumnDefinition("rcmcourtesyallow", DataType.StringFixedLength, (long)1) {
                Property = "_rcmcourtesyallow",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmoldapc = new ColumnDefinition("rcmoldapc", DataType.StringFixedLength, (long)10) {
                Property = "_rcmoldapc",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmnewapc = new ColumnDefinition("rcmnewapc", DataType.StringFixedLength, (long)10) {
                Property = "_rcmnewapc",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition abnindicator = new ColumnDefinition("abnindicator", DataType.StringFixedLength, (long)50) {
                Property = "_abnindicator",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmorderdiagnosis = new ColumnDefinition("rcmorderdiagnosis", DataType.StringFixedLength, (long)10) {
                Property = "_rcmorderdiagnosis",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmadmitdiagnosis = new ColumnDefinition("rcmadmitdiagnosis", DataType.StringFixedLength, (long)10) {
                Property = "_rcmadmitdiagnosis",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmadmittingphysid = new ColumnDefinition("rcmadmittingphysid", DataType.StringFixedLength, (long)60) {
                Property = "_rcmadmittingphysid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmsurgicalphysid = new ColumnDefinition("rcmsurgicalphysid", DataType.StringFixedLength, (long)60) {
                Property = "_rcmsurgicalphysid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmattendingphysid = new ColumnDefinition("rcmattendingphysid", DataType.StringFixedLength, (long)60) {
                Property = "_rcmattendingphysid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmreferringphysid = new ColumnDefinition("rcmreferringphysid", DataType.StringFixedLength, (long)60) {
                Property = "_rcmreferringphysid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // The three employee columns and the collection agency column are 30 characters each.
            ColumnDefinition rcmpreregistraremp = new ColumnDefinition("rcmpreregistraremp", DataType.StringFixedLength, (long)30) {
                Property = "_rcmpreregistraremp",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmregistraremp = new ColumnDefinition("rcmregistraremp", DataType.StringFixedLength, (long)30) {
                Property = "_rcmregistraremp",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmcoderemp = new ColumnDefinition("rcmcoderemp", DataType.StringFixedLength, (long)30) {
                Property = "_rcmcoderemp",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmadmitpriority = new ColumnDefinition("rcmadmitpriority", DataType.StringFixedLength, (long)10) {
                Property = "_rcmadmitpriority",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmadmitsource = new ColumnDefinition("rcmadmitsource", DataType.StringFixedLength, (long)20) {
                Property = "_rcmadmitsource",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition abstractcompdate = new ColumnDefinition("abstractcompdate", DataType.DateTime) {
                Property = "_abstractcompdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // Payment plan type allows 5 characters, the smallest limit after the DRG ids and the
            // courtesy flag.
            ColumnDefinition rcmpmtplantype = new ColumnDefinition("rcmpmtplantype", DataType.StringFixedLength, (long)5) {
                Property = "_rcmpmtplantype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition lastpatpaydate = new ColumnDefinition("lastpatpaydate", DataType.DateTime) {
                Property = "_lastpatpaydate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition lastinspaydate = new ColumnDefinition("lastinspaydate", DataType.DateTime) {
                Property = "_lastinspaydate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition finalbilldate = new ColumnDefinition("finalbilldate", DataType.DateTime) {
                Property = "_finalbilldate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition origbilldate = new ColumnDefinition("origbilldate", DataType.DateTime) {
                Property = "_origbilldate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition zerobalancedate = new ColumnDefinition("zerobalancedate", DataType.DateTime) {
                Property = "_zerobalancedate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition collectionfwddate = new ColumnDefinition("collectionfwddate", DataType.DateTime) {
                Property = "_collectionfwddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmarcolagency = new ColumnDefinition("rcmarcolagency", DataType.StringFixedLength, (long)30) {
                Property = "_rcmarcolagency",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmunitnumber = new ColumnDefinition("rcmunitnumber", DataType.StringFixedLength, (long)10) {
                Property = "_rcmunitnumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmarplancode = new ColumnDefinition("rcmarplancode", DataType.StringFixedLength, (long)10) {
                Property = "_rcmarplancode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmargroupcode = new ColumnDefinition("rcmargroupcode", DataType.StringFixedLength, (long)10) {
                Property = "_rcmargroupcode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmauthnumber = new ColumnDefinition("rcmauthnumber", DataType.StringFixedLength, (long)20) {
                Property = "_rcmauthnumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // The three authorization dates carry no length and close the column list, in the same
            // order as the last three entries of Columns.All and the map action.
            ColumnDefinition rcmauthdate = new ColumnDefinition("rcmauthdate", DataType.DateTime) {
                Property = "_rcmauthdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            ColumnDefinition rcmautheffstart = new ColumnDefinition("rcmautheffstart", DataType.DateTime) {
                Property = "_rcmautheffstart",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};
            // Last definition built. A ColumnDefinition becomes part of the table only once it is
            // listed in the array passed to TableDefinition below, so a new definition built here
            // but left out of that array would describe no column of the table.
            ColumnDefinition rcmautheffend = new ColumnDefinition("rcmautheffend", DataType.DateTime) {
                Property = "_rcmautheffend",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0};

            // The only index is the unique index on the primary key. It rejects a second row with
            // the same transaction number, so a key must never be reused.
            IndexDefinition[] indexes = new IndexDefinition[1] {
            new IndexDefinition("rcmartransaction1", new ColumnDefinition[1]{rcmartransactnum}, DbSpace.DbSpace1) { IsUnique = true} };

            // The table is created under the "dranerel" owner in the same space as its index. The
            // column order here fixes the order shared by Columns.All and the map action.
            TableDefinition tableDef = new TableDefinition("rcmartransaction", new ColumnDefinition[]{
                rcmartransactnum,
                originalbatchnum,
                lastbatchnum,
                isprocessed,
                rcmarpatientnum,
                rcmbillingnum,
                rcmfacilitynum,
                rcmhostsystemnum,
                rcmbillingtypenum,
                rcmarguarnum,
                rcmaremployernum,
                rcmaraccttypenum,
                rcmarpattypenum,
                rcmaracctstatnum,
                rcmarpatstatnum,
                rcmarvisittypenum,
                rcmorigfinclsnum,
                rcmcurfinclsnum,
                rcmbillingnumber,
                totalcharges,
                accountbalance,
                rcmfinalpatbalance,
                rcmtotalpaid,
                rcmtotalpatpaid,
                rcmtotaladjustment,
                otherinspaid,
                coinsuranceamount,
                deductibleamount,
                registrationdate,
                admitdate,
                dischargedate,
                dateofservicefrom,
                dateofserviceto,
                rcmarmedservice,
                olddrgrate,
                olddrgid,
                newdrgrate,
                newdrgid,
                chartlocation,
                expectedreimbamount,
                systemdate,
                pttimedeath,
                rcmhospitalsvc,
                rcmpatientrep,
                rcmcourtesyallow,
                rcmoldapc,
                rcmnewapc,
                abnindicator,
                rcmorderdiagnosis,
                rcmadmitdiagnosis,
                rcmadmittingphysid,
                rcmsurgicalphysid,
                rcmattendingphysid,
                rcmreferringphysid,
                rcmpreregistraremp,
                rcmregistraremp,
                rcmcoderemp,
                rcmadmitpriority,
                rcmadmitsource,
                abstractcompdate,
                rcmpmtplantype,
                lastpatpaydate,
                lastinspaydate,
                finalbilldate,
                origbilldate,
                zerobalancedate,
                collectionfwddate,
                rcmarcolagency,
                rcmunitnumber,
                rcmarplancode,
                rcmargroupcode,
                rcmauthnumber,
                rcmauthdate,
                rcmautheffstart,
                rcmautheffend
            }, indexes, DbSpace.DbSpace1, typeof(rcmartransaction), "dranerel");
            

            // Returned to the static field initializer, which stores it once. The same object then
            // serves every instance through GetTableDefinition and every column object created in
            // Columns, so it is never rebuilt per record.
            return tableDef;
        }

        /// <summary>
        /// Leaves every field at its declared default: 0 for numbers and the shared default string
        /// or date for the others. The key therefore stays 0 until SetMaxnumKey or the caller sets
        /// it.
        /// </summary>
        public rcmartransaction()
        {

        }
    }
}
