/*
 * Maps one row of the roirequest table onto a serializable object with one backing field per
 * column. Public properties route assignments through the base class helper setFieldIfDifferent,
 * while InitializeColumns binds every field by reference to its typed handle in Columns, so
 * loading and saving bypass the properties. The static definition from initTableDef is the single
 * source for those handles, for eight single-column indexes and for GetTableDefinition. When
 * roirequestnum is still 0, SetMaxnumKey draws a key from the legacy generator for the given data
 * source. A column's lower-case name has to agree across ColumnNames, Columns, setter strings,
 * Property strings and the mapping.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
/// <summary>
/// Sealed and serializable; a serialized instance carries its column fields, while the table
/// definition, column handles and cached table name are static and stay with the type.
/// </summary>
[Serializable]
public sealed class roirequest : DataObject
{
    /// <summary>
    /// This is the primary key. While it is 0, SetMaxnumKey will replace it with a generated
    /// number.
    /// </summary>
    long _roirequestnum;
    /// <summary>
    /// Long fields start at 0, and the table stores that 0 as an ordinary value, so an unassigned
    /// reference number cannot be told apart from one deliberately set to 0.
    /// </summary>
    long _roiparentreqnum;
    long _creatorusernum;
    /// <summary>
    /// Position 3 in initTableDef is the column behind index roirequest2; the order of these field
    /// declarations does not matter, but the order of the column definitions does.
    /// </summary>
    long _workusernum;
    /// <summary>
    /// _requestitemnum, _paymentitemnum and later _packetitemnum are independent longs with no
    /// index and no link to each other in this class.
    /// </summary>
    long _requestitemnum;
    long _paymentitemnum;
    long _roilocationnum;
    /// <summary>
    /// String fields and the date fields below start from the shared defaults rather than null, so
    /// a new record has a value for every Char and DateTime column before anything is assigned.
    /// Long and decimal fields start at 0.
    /// </summary>
    string _requestorname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _requestorrelation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _requestoremail = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _billtoaddress1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _billtoaddress2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _billtoaddress3 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _shiptoaddress1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _shiptoaddress2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _shiptoaddress3 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _roirequestreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _patientname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// _mpinum, _mrnum and _chtnum sit at positions 18, 19 and 20 of the definition and back
    /// indexes roirequest3, roirequest4 and roirequest5.
    /// </summary>
    long _mpinum;
    long _mrnum;
    long _chtnum;
    /// <summary>
    /// _begindate and _enddate are separate columns; nothing in this class checks that the begin
    /// date precedes the end date.
    /// </summary>
    DateTime _begindate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    DateTime _enddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    DateTime _requestdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// _requestpriority and _roirequesttypenum are unbounded longs; no range or set of allowed
    /// values is enforced here.
    /// </summary>
    long _requestpriority;
    long _roirequesttypenum;
    long _costperpage;
    long _autopagecount;
    long _manualpagecount;
    /// <summary>
    /// Decimal fields map to Currency columns; this class does no rounding of its own before they
    /// are stored.
    /// </summary>
    decimal _roicost;
    decimal _roitax;
    decimal _costadjustment;
    /// <summary>
    /// _requestbillstatus and _requestsendstatus, at positions 32 and 33, back indexes roirequest6
    /// and roirequest7.
    /// </summary>
    long _requestbillstatus;
    long _requestsendstatus;
    long _deliverytype;
    decimal _roitotalamount;
    decimal _roipaidamount;
    long _flags;
    string _rejectreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    long _approvalusernum;
    DateTime _shippeddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    DateTime _paiddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    decimal _roishippingcost;
    long _paymenttype;
    string _paymentdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// _roiflatfeenum is a long and _roiflatfee a decimal amount; assigning one never fills in the
    /// other.
    /// </summary>
    long _roiflatfeenum;
    decimal _roiflatfee;
    string _roipatientid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _referencenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    DateTime _patientdob = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// Position 50 in the definition, the column behind the last index, roirequest8.
    /// </summary>
    long _facilitynum;
    long _sorttype;
    DateTime _roiduedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    DateTime _roisubmitteddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    long _rejectreasonnum;
    string _roicompanyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _phonenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    string _faxnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    long _pricingpolicynum;
    long _packetitemnum;
    DateTime _origbilldate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

    /// <summary>
    /// Columns and the index list read this field, so it must be assigned before either is used.
    /// Because Columns is a nested class, touching it first runs this type's static initializer,
    /// which fills in _tableDef before Columns builds its column objects.
    /// </summary>
    [NonSerialized]
    static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Every roirequest instance returns the same static definition object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Typed column handles bound to the shared table definition. A column added to the table also
    /// needs an entry here, in All, in ColumnNames, a field and property, a MapColumn line and a
    /// ColumnDefinition, with the same lower-case name in each.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// IntegerColumn handles pair with DataType.Long definitions; each Create call receives the
        /// name together with _tableDef, so the string must match the ColumnDefinition name
        /// exactly.
        /// </summary>
        public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);
        public static readonly IntegerColumn ROIPARENTREQNUM = DatabaseColumn.Create<IntegerColumn>("roiparentreqnum", _tableDef);
        public static readonly IntegerColumn CREATORUSERNUM = DatabaseColumn.Create<IntegerColumn>("creatorusernum", _tableDef);
        public static readonly IntegerColumn WORKUSERNUM = DatabaseColumn.Create<IntegerColumn>("workusernum", _tableDef);
        public static readonly IntegerColumn REQUESTITEMNUM = DatabaseColumn.Create<IntegerColumn>("requestitemnum", _tableDef);
        public static readonly IntegerColumn PAYMENTITEMNUM = DatabaseColumn.Create<IntegerColumn>("paymentitemnum", _tableDef);
        public static readonly IntegerColumn ROILOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("roilocationnum", _tableDef);
        /// <summary>
        /// CharColumn handles pair with DataType.Char definitions, each with its own width, for
        /// example 30 for requestorrelation and 80 for requestoremail.
        /// </summary>
        public static readonly CharColumn REQUESTORNAME = DatabaseColumn.Create<CharColumn>("requestorname", _tableDef);
        public static readonly CharColumn REQUESTORRELATION = DatabaseColumn.Create<CharColumn>("requestorrelation", _tableDef);
        public static readonly CharColumn REQUESTOREMAIL = DatabaseColumn.Create<CharColumn>("requestoremail", _tableDef);
        public static readonly CharColumn BILLTOADDRESS1 = DatabaseColumn.Create<CharColumn>("billtoaddress1", _tableDef);
        public static readonly CharColumn BILLTOADDRESS2 = DatabaseColumn.Create<CharColumn>("billtoaddress2", _tableDef);
        public static readonly CharColumn BILLTOADDRESS3 = DatabaseColumn.Create<CharColumn>("billtoaddress3", _tableDef);
        public static readonly CharColumn SHIPTOADDRESS1 = DatabaseColumn.Create<CharColumn>("shiptoaddress1", _tableDef);
        public static readonly CharColumn SHIPTOADDRESS2 = DatabaseColumn.Create<CharColumn>("shiptoaddress2", _tableDef);
        public static readonly CharColumn SHIPTOADDRESS3 = DatabaseColumn.Create<CharColumn>("shiptoaddress3", _tableDef);
        public static readonly CharColumn ROIREQUESTREASON = DatabaseColumn.Create<CharColumn>("roirequestreason", _tableDef);
        public static readonly CharColumn PATIENTNAME = DatabaseColumn.Create<CharColumn>("patientname", _tableDef);
        /// <summary>
        /// MPINUM, MRNUM and CHTNUM are handles for three indexed columns, each indexed on its own.
        /// </summary>
        public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
        public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", _tableDef);
        public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
        /// <summary>
        /// DateTimeColumn handles pair with DataType.DateTime definitions and DateTime fields.
        /// </summary>
        public static readonly DateTimeColumn BEGINDATE = DatabaseColumn.Create<DateTimeColumn>("begindate", _tableDef);
        public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
        public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>("requestdate", _tableDef);
        public static readonly IntegerColumn REQUESTPRIORITY = DatabaseColumn.Create<IntegerColumn>("requestpriority", _tableDef);
        public static readonly IntegerColumn ROIREQUESTTYPENUM = DatabaseColumn.Create<IntegerColumn>("roirequesttypenum", _tableDef);
        public static readonly IntegerColumn COSTPERPAGE = DatabaseColumn.Create<IntegerColumn>("costperpage", _tableDef);
        public static readonly IntegerColumn AUTOPAGECOUNT = DatabaseColumn.Create<IntegerColumn>("autopagecount", _tableDef);
        public static readonly IntegerColumn MANUALPAGECOUNT = DatabaseColumn.Create<IntegerColumn>("manualpagecount", _tableDef);
        /// <summary>
        /// CurrencyColumn handles pair with DataType.Currency definitions and decimal fields;
        /// COSTPERPAGE above is an IntegerColumn because its definition is Long.
        /// </summary>
        public static readonly CurrencyColumn ROICOST = DatabaseColumn.Create<CurrencyColumn>("roicost", _tableDef);
        public static readonly CurrencyColumn ROITAX = DatabaseColumn.Create<CurrencyColumn>("roitax", _tableDef);
        public static readonly CurrencyColumn COSTADJUSTMENT = DatabaseColumn.Create<CurrencyColumn>("costadjustment", _tableDef);
        public static readonly IntegerColumn REQUESTBILLSTATUS = DatabaseColumn.Create<IntegerColumn>("requestbillstatus", _tableDef);
        public static readonly IntegerColumn REQUESTSENDSTATUS = DatabaseColumn.Create<IntegerColumn>("requestsendstatus", _tableDef);
        public static readonly IntegerColumn DELIVERYTYPE = DatabaseColumn.Create<IntegerColumn>("deliverytype", _tableDef);
        public static readonly CurrencyColumn ROITOTALAMOUNT = DatabaseColumn.Create<CurrencyColumn>("roitotalamount", _tableDef);
        public static readonly CurrencyColumn ROIPAIDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("roipaidamount", _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        public static readonly CharColumn REJECTREASON = DatabaseColumn.Create<CharColumn>("rejectreason", _tableDef);
        public static readonly IntegerColumn APPROVALUSERNUM = DatabaseColumn.Create<IntegerColumn>("approvalusernum", _tableDef);
        public static readonly DateTimeColumn SHIPPEDDATE = DatabaseColumn.Create<DateTimeColumn>("shippeddate", _tableDef);
        public static readonly DateTimeColumn PAIDDATE = DatabaseColumn.Create<DateTimeColumn>("paiddate", _tableDef);
        public static readonly CurrencyColumn ROISHIPPINGCOST = DatabaseColumn.Create<CurrencyColumn>("roishippingcost", _tableDef);
        public static readonly IntegerColumn PAYMENTTYPE = DatabaseColumn.Create<IntegerColumn>("paymenttype", _tableDef);
        public static readonly CharColumn PAYMENTDESC = DatabaseColumn.Create<CharColumn>("paymentdesc", _tableDef);
        public static readonly IntegerColumn ROIFLATFEENUM = DatabaseColumn.Create<IntegerColumn>("roiflatfeenum", _tableDef);
        public static readonly CurrencyColumn ROIFLATFEE = DatabaseColumn.Create<CurrencyColumn>("roiflatfee", _tableDef);
        public static readonly CharColumn ROIPATIENTID = DatabaseColumn.Create<CharColumn>("roipatientid", _tableDef);
        public static readonly CharColumn REFERENCENUMBER = DatabaseColumn.Create<CharColumn>("referencenumber", _tableDef);
        public static readonly DateTimeColumn PATIENTDOB = DatabaseColumn.Create<DateTimeColumn>("patientdob", _tableDef);
        public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
        public static readonly IntegerColumn SORTTYPE = DatabaseColumn.Create<IntegerColumn>("sorttype", _tableDef);
        public static readonly DateTimeColumn ROIDUEDATE = DatabaseColumn.Create<DateTimeColumn>("roiduedate", _tableDef);
        public static readonly DateTimeColumn ROISUBMITTEDDATE = DatabaseColumn.Create<DateTimeColumn>("roisubmitteddate", _tableDef);
        public static readonly IntegerColumn REJECTREASONNUM = DatabaseColumn.Create<IntegerColumn>("rejectreasonnum", _tableDef);
        public static readonly CharColumn ROICOMPANYNAME = DatabaseColumn.Create<CharColumn>("roicompanyname", _tableDef);
        public static readonly CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>("phonenumber", _tableDef);
        public static readonly CharColumn FAXNUMBER = DatabaseColumn.Create<CharColumn>("faxnumber", _tableDef);
        public static readonly IntegerColumn PRICINGPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("pricingpolicynum", _tableDef);
        public static readonly IntegerColumn PACKETITEMNUM = DatabaseColumn.Create<IntegerColumn>("packetitemnum", _tableDef);
        /// <summary>
        /// ORIGBILLDATE is the last handle; All must stay below every handle, because static fields
        /// initialize in textual order and an All declared earlier would capture null entries.
        /// </summary>
        public static readonly DateTimeColumn ORIGBILLDATE = DatabaseColumn.Create<DateTimeColumn>("origbilldate", _tableDef);

        /// <summary>
        /// Array containing all columns of the roirequest table.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
ROIREQUESTNUM, ROIPARENTREQNUM, CREATORUSERNUM, WORKUSERNUM, REQUESTITEMNUM, PAYMENTITEMNUM, ROILOCATIONNUM, REQUESTORNAME, REQUESTORRELATION, REQUESTOREMAIL, BILLTOADDRESS1, BILLTOADDRESS2, BILLTOADDRESS3, SHIPTOADDRESS1, SHIPTOADDRESS2, SHIPTOADDRESS3, ROIREQUESTREASON, PATIENTNAME, MPINUM, MRNUM, CHTNUM, BEGINDATE, ENDDATE, REQUESTDATE, REQUESTPRIORITY, ROIREQUESTTYPENUM, COSTPERPAGE, AUTOPAGECOUNT, MANUALPAGECOUNT, ROICOST, ROITAX, COSTADJUSTMENT, REQUESTBILLSTATUS, REQUESTSENDSTATUS, DELIVERYTYPE, ROITOTALAMOUNT, ROIPAIDAMOUNT, FLAGS, REJECTREASON, APPROVALUSERNUM, SHIPPEDDATE, PAIDDATE, ROISHIPPINGCOST, PAYMENTTYPE, PAYMENTDESC, ROIFLATFEENUM, ROIFLATFEE, ROIPATIENTID, REFERENCENUMBER, PATIENTDOB, FACILITYNUM, SORTTYPE, ROIDUEDATE, ROISUBMITTEDDATE, REJECTREASONNUM, ROICOMPANYNAME, PHONENUMBER, FAXNUMBER, PRICINGPOLICYNUM, PACKETITEMNUM, ORIGBILLDATE
        });
    }

    /// <summary>
    /// Plain string names for use where a constant is required. They must stay identical to the
    /// names passed to DatabaseColumn.Create and ColumnDefinition, or lookups by name will miss.
    /// </summary>
    public static class ColumnNames
    {
        /// <summary>
        /// Each constant equals the string used for the matching Columns handle, setter argument,
        /// ColumnDefinition name and mapping, and as a const its value is compiled into callers.
        /// </summary>
        public const string ROIREQUESTNUM = "roirequestnum";
        public const string ROIPARENTREQNUM = "roiparentreqnum";
        public const string CREATORUSERNUM = "creatorusernum";
        public const string WORKUSERNUM = "workusernum";
        public const string REQUESTITEMNUM = "requestitemnum";
        public const string PAYMENTITEMNUM = "paymentitemnum";
        public const string ROILOCATIONNUM = "roilocationnum";
        public const string REQUESTORNAME = "requestorname";
        public const string REQUESTORRELATION = "requestorrelation";
        public const string REQUESTOREMAIL = "requestoremail";
        public const string BILLTOADDRESS1 = "billtoaddress1";
        public const string BILLTOADDRESS2 = "billtoaddress2";
        public const string BILLTOADDRESS3 = "billtoaddress3";
        public const string SHIPTOADDRESS1 = "shiptoaddress1";
        public const string SHIPTOADDRESS2 = "shiptoaddress2";
        public const string SHIPTOADDRESS3 = "shiptoaddress3";
        public const string ROIREQUESTREASON = "roirequestreason";
        public const string PATIENTNAME = "patientname";
        public const string MPINUM = "mpinum";
        public const string MRNUM = "mrnum";
        public const string CHTNUM = "chtnum";
        public const string BEGINDATE = "begindate";
        public const string ENDDATE = "enddate";
        public const string REQUESTDATE = "requestdate";
        public const string REQUESTPRIORITY = "requestpriority";
        public const string ROIREQUESTTYPENUM = "roirequesttypenum";
        public const string COSTPERPAGE = "costperpage";
        public const string AUTOPAGECOUNT = "autopagecount";
        public const string MANUALPAGECOUNT = "manualpagecount";
        public const string ROICOST = "roicost";
        public const string ROITAX = "roitax";
        public const string COSTADJUSTMENT = "costadjustment";
        public const string REQUESTBILLSTATUS = "requestbillstatus";
        public const string REQUESTSENDSTATUS = "requestsendstatus";
        public const string DELIVERYTYPE = "deliverytype";
        public const string ROITOTALAMOUNT = "roitotalamount";
        public const string ROIPAIDAMOUNT = "roipaidamount";
        public const string FLAGS = "flags";
        public const string REJECTREASON = "rejectreason";
        public const string APPROVALUSERNUM = "approvalusernum";
        public const string SHIPPEDDATE = "shippeddate";
        public const string PAIDDATE = "paiddate";
        public const string ROISHIPPINGCOST = "roishippingcost";
        public const string PAYMENTTYPE = "paymenttype";
        public const string PAYMENTDESC = "paymentdesc";
        public const string ROIFLATFEENUM = "roiflatfeenum";
        public const string ROIFLATFEE = "roiflatfee";
        public const string ROIPATIENTID = "roipatientid";
        public const string REFERENCENUMBER = "referencenumber";
        public const string PATIENTDOB = "patientdob";
        public const string FACILITYNUM = "facilitynum";
        public const string SORTTYPE = "sorttype";
        public const string ROIDUEDATE = "roiduedate";
        public const string ROISUBMITTEDDATE = "roisubmitteddate";
        public const string REJECTREASONNUM = "rejectreasonnum";
        public const string ROICOMPANYNAME = "roicompanyname";
        public const string PHONENUMBER = "phonenumber";
        public const string FAXNUMBER = "faxnumber";
        public const string PRICINGPOLICYNUM = "pricingpolicynum";
        public const string PACKETITEMNUM = "packetitemnum";
        public const string ORIGBILLDATE = "origbilldate";
    }

    /// <summary>
    /// The name is built lazily from the class name, giving "roirequest". Concurrent first calls
    /// may each compute it, but they store the same string.
    /// </summary>
    public static string TableName
    {
        get
        {
            if (_tableName == null)
            {
                _tableName = typeof(roirequest).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Has no initializer, so it is null until TableName is first read.
    /// </summary>
    static string _tableName;
    /// <summary>
    /// Does no work of its own; a new object is defined entirely by the field initializers above.
    /// </summary>
    public roirequest()
    {

    }
    #region DataObject Members Getters / Setters/ Database Mapping
    /// <summary>
    /// Every setter goes through setFieldIfDifferent with the column name as a string. That string
    /// must match the column name exactly, and assigning an equal value leaves the field unchanged.
    /// </summary>
    public long roirequestnum
    {
        get
        {
            return _roirequestnum;
        }
        set
        {
            // SetMaxnumKey tests this property for 0, so setting the key back to 0 after a save
            // would make a later SetMaxnumKey call draw a fresh number.
            setFieldIfDifferent<long>(ref _roirequestnum, value, "roirequestnum");
        }
    }
    /// <summary>
    /// roiparentreqnum is an unindexed long; nothing in this class requires it to name an existing
    /// roirequestnum.
    /// </summary>
    public long roiparentreqnum
    {
        get
        {
            return _roiparentreqnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _roiparentreqnum, value, "roiparentreqnum");
        }
    }
    /// <summary>
    /// creatorusernum, workusernum and approvalusernum are three separate user numbers; only
    /// workusernum has an index.
    /// </summary>
    public long creatorusernum
    {
        get
        {
            return _creatorusernum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _creatorusernum, value, "creatorusernum");
        }
    }
    /// <summary>
    /// Indexed as roirequest2 through its position 3 in initTableDef.
    /// </summary>
    public long workusernum
    {
        get
        {
            return _workusernum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _workusernum, value, "workusernum");
        }
    }
    /// <summary>
    /// Unindexed, like paymentitemnum and packetitemnum; none of the three is checked against
    /// another table here.
    /// </summary>
    public long requestitemnum
    {
        get
        {
            return _requestitemnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _requestitemnum, value, "requestitemnum");
        }
    }
    public long paymentitemnum
    {
        get
        {
            return _paymentitemnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _paymentitemnum, value, "paymentitemnum");
        }
    }
    /// <summary>
    /// roilocationnum is a plain long with no index.
    /// </summary>
    public long roilocationnum
    {
        get
        {
            return _roilocationnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _roilocationnum, value, "roilocationnum");
        }
    }
    /// <summary>
    /// The requestorname column is 60 characters wide; nothing in this setter shortens longer text
    /// or checks the length.
    /// </summary>
    public string requestorname
    {
        get
        {
            return _requestorname;
        }
        set
        {
            setFieldIfDifferent<string>(ref _requestorname, value, "requestorname");
        }
    }
    /// <summary>
    /// requestorrelation has a 30-character column, the narrowest text width together with
    /// roipatientid and faxnumber.
    /// </summary>
    public string requestorrelation
    {
        get
        {
            return _requestorrelation;
        }
        set
        {
            setFieldIfDifferent<string>(ref _requestorrelation, value, "requestorrelation");
        }
    }
    /// <summary>
    /// requestoremail has an 80-character column; no format check happens here.
    /// </summary>
    public string requestoremail
    {
        get
        {
            return _requestoremail;
        }
        set
        {
            setFieldIfDifferent<string>(ref _requestoremail, value, "requestoremail");
        }
    }
    /// <summary>
    /// billtoaddress1 and billtoaddress2 use 80-character columns while billtoaddress3 gets 255, so
    /// the third line is the one that can take long text.
    /// </summary>
    public string billtoaddress1
    {
        get
        {
            return _billtoaddress1;
        }
        set
        {
            setFieldIfDifferent<string>(ref _billtoaddress1, value, "billtoaddress1");
        }
    }
    public string billtoaddress2
    {
        get
        {
            return _billtoaddress2;
        }
        set
        {
            setFieldIfDifferent<string>(ref _billtoaddress2, value, "billtoaddress2");
        }
    }
    public string billtoaddress3
    {
        get
        {
            return _billtoaddress3;
        }
        set
        {
            setFieldIfDifferent<string>(ref _billtoaddress3, value, "billtoaddress3");
        }
    }
    /// <summary>
    /// The ship-to lines mirror the bill-to widths, 80, 80 and 255 characters, and this class never
    /// copies one set into the other.
    /// </summary>
    public string shiptoaddress1
    {
        get
        {
            return _shiptoaddress1;
        }
        set
        {
            setFieldIfDifferent<string>(ref _shiptoaddress1, value, "shiptoaddress1");
        }
    }
    public string shiptoaddress2
    {
        get
        {
            return _shiptoaddress2;
        }
        set
        {
            setFieldIfDifferent<string>(ref _shiptoaddress2, value, "shiptoaddress2");
        }
    }
    public string shiptoaddress3
    {
        get
        {
            return _shiptoaddress3;
        }
        set
        {
            setFieldIfDifferent<string>(ref _shiptoaddress3, value, "shiptoaddress3");
        }
    }
    /// <summary>
    /// roirequestreason allows 255 characters, whereas rejectreason allows 250.
    /// </summary>
    public string roirequestreason
    {
        get
        {
            return _roirequestreason;
        }
        set
        {
            setFieldIfDifferent<string>(ref _roirequestreason, value, "roirequestreason");
        }
    }
    /// <summary>
    /// patientname is 60 characters wide, the same as requestorname and roicompanyname.
    /// </summary>
    public string patientname
    {
        get
        {
            return _patientname;
        }
        set
        {
            setFieldIfDifferent<string>(ref _patientname, value, "patientname");
        }
    }
    /// <summary>
    /// mpinum, mrnum and chtnum each get their own single-column index rather than one combined
    /// index.
    /// </summary>
    public long mpinum
    {
        get
        {
            return _mpinum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _mpinum, value, "mpinum");
        }
    }
    public long mrnum
    {
        get
        {
            return _mrnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _mrnum, value, "mrnum");
        }
    }
    public long chtnum
    {
        get
        {
            return _chtnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _chtnum, value, "chtnum");
        }
    }
    /// <summary>
    /// An unassigned date keeps the shared default from FenteLor.Common.Default, so a caller
    /// testing whether a date was set compares against ONBASE_DEFAULT_DATETIME, not
    /// default(DateTime).
    /// </summary>
    public DateTime begindate
    {
        get
        {
            return _begindate;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _begindate, value, "begindate");
        }
    }
    /// <summary>
    /// enddate is stored independently of begindate; an end date earlier than the begin date is
    /// accepted as given.
    /// </summary>
    public DateTime enddate
    {
        get
        {
            return _enddate;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _enddate, value, "enddate");
        }
    }
    /// <summary>
    /// requestdate, roisubmitteddate, roiduedate and origbilldate are four independent columns;
    /// none is derived from another here.
    /// </summary>
    public DateTime requestdate
    {
        get
        {
            return _requestdate;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _requestdate, value, "requestdate");
        }
    }
    /// <summary>
    /// requestpriority is an unbounded long; this class enforces no range.
    /// </summary>
    public long requestpriority
    {
        get
        {
            return _requestpriority;
        }
        set
        {
            setFieldIfDifferent<long>(ref _requestpriority, value, "requestpriority");
        }
    }
    /// <summary>
    /// roirequesttypenum is a plain long with no index and no check against a list of types.
    /// </summary>
    public long roirequesttypenum
    {
        get
        {
            return _roirequesttypenum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _roirequesttypenum, value, "roirequesttypenum");
        }
    }
    /// <summary>
    /// This is stored as a whole number (a Long column), unlike the cost and amount fields, which
    /// are decimals in Currency columns.
    /// </summary>
    public long costperpage
    {
        get
        {
            return _costperpage;
        }
        set
        {
            setFieldIfDifferent<long>(ref _costperpage, value, "costperpage");
        }
    }
    /// <summary>
    /// Pages counted automatically are kept separate from manualpagecount. Neither count is
    /// combined with the other in this class.
    /// </summary>
    public long autopagecount
    {
        get
        {
            return _autopagecount;
        }
        set
        {
            setFieldIfDifferent<long>(ref _autopagecount, value, "autopagecount");
        }
    }
    public long manualpagecount
    {
        get
        {
            return _manualpagecount;
        }
        set
        {
            setFieldIfDifferent<long>(ref _manualpagecount, value, "manualpagecount");
        }
    }
    /// <summary>
    /// roicost, roitax and costadjustment are stored as given decimals; setting one updates neither
    /// the others nor roitotalamount.
    /// </summary>
    public decimal roicost
    {
        get
        {
            return _roicost;
        }
        set
        {
            setFieldIfDifferent<decimal>(ref _roicost, value, "roicost");
        }
    }
    /// <summary>
    /// roitax is its own Currency column; no rate is applied to roicost in this class.
    /// </summary>
    public decimal roitax
    {
        get
        {
            return _roitax;
        }
        set
        {
            setFieldIfDifferent<decimal>(ref _roitax, value, "roitax");
        }
    }
    /// <summary>
    /// costadjustment is a signed decimal, so negative adjustments pass through unchanged.
    /// </summary>
    public decimal costadjustment
    {
        get
        {
            return _costadjustment;
        }
        set
        {
            setFieldIfDifferent<decimal>(ref _costadjustment, value, "costadjustment");
        }
    }
    /// <summary>
    /// Indexed as roirequest6 through position 32; the meaning of each status number lies outside
    /// this class.
    /// </summary>
    public long requestbillstatus
    {
        get
        {
            return _requestbillstatus;
        }
        set
        {
            setFieldIfDifferent<long>(ref _requestbillstatus, value, "requestbillstatus");
        }
    }
    /// <summary>
    /// Indexed as roirequest7 through position 33, separately from requestbillstatus.
    /// </summary>
    public long requestsendstatus
    {
        get
        {
            return _requestsendstatus;
        }
        set
        {
            setFieldIfDifferent<long>(ref _requestsendstatus, value, "requestsendstatus");
        }
    }
    /// <summary>
    /// deliverytype is an unindexed long.
    /// </summary>
    public long deliverytype
    {
        get
        {
            return _deliverytype;
        }
        set
        {
            setFieldIfDifferent<long>(ref _deliverytype, value, "deliverytype");
        }
    }
    /// <summary>
    /// This is stored as given. Nothing in this class derives it from roicost, roitax,
    /// costadjustment, roishippingcost or roiflatfee, so callers must keep it consistent.
    /// </summary>
    public decimal roitotalamount
    {
        get
        {
            return _roitotalamount;
        }
        set
        {
            setFieldIfDifferent<decimal>(ref _roitotalamount, value, "roitotalamount");
        }
    }
    /// <summary>
    /// Kept independently of roitotalamount: a total of 100.00 with 40.00 paid is stored as those
    /// two values, and the 60.00 balance exists only if a caller computes it.
    /// </summary>
    public decimal roipaidamount
    {
        get
        {
            return _roipaidamount;
        }
        set
        {
            setFieldIfDifferent<decimal>(ref _roipaidamount, value, "roipaidamount");
        }
    }
    /// <summary>
    /// This is a single Long column, so the meaning of individual bits is set entirely by the code
    /// that reads and writes it.
    /// </summary>
    public long flags
    {
        get
        {
            return _flags;
        }
        set
        {
            setFieldIfDifferent<long>(ref _flags, value, "flags");
        }
    }
    /// <summary>
    /// rejectreason is text of up to 250 characters, held beside the numeric rejectreasonnum;
    /// neither is filled from the other.
    /// </summary>
    public string rejectreason
    {
        get
        {
            return _rejectreason;
        }
        set
        {
            setFieldIfDifferent<string>(ref _rejectreason, value, "rejectreason");
        }
    }
    /// <summary>
    /// approvalusernum is an unindexed long, separate from creatorusernum and workusernum.
    /// </summary>
    public long approvalusernum
    {
        get
        {
            return _approvalusernum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _approvalusernum, value, "approvalusernum");
        }
    }
    /// <summary>
    /// Stays at the shared default until assigned; no status change in this class sets it.
    /// </summary>
    public DateTime shippeddate
    {
        get
        {
            return _shippeddate;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _shippeddate, value, "shippeddate");
        }
    }
    /// <summary>
    /// paiddate is not set when roipaidamount changes; the two are assigned separately.
    /// </summary>
    public DateTime paiddate
    {
        get
        {
            return _paiddate;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _paiddate, value, "paiddate");
        }
    }
    /// <summary>
    /// roishippingcost is a Currency column separate from roicost.
    /// </summary>
    public decimal roishippingcost
    {
        get
        {
            return _roishippingcost;
        }
        set
        {
            setFieldIfDifferent<decimal>(ref _roishippingcost, value, "roishippingcost");
        }
    }
    /// <summary>
    /// paymenttype is a plain long; paymentdesc carries any text description alongside it.
    /// </summary>
    public long paymenttype
    {
        get
        {
            return _paymenttype;
        }
        set
        {
            setFieldIfDifferent<long>(ref _paymenttype, value, "paymenttype");
        }
    }
    /// <summary>
    /// paymentdesc holds up to 50 characters.
    /// </summary>
    public string paymentdesc
    {
        get
        {
            return _paymentdesc;
        }
        set
        {
            setFieldIfDifferent<string>(ref _paymentdesc, value, "paymentdesc");
        }
    }
    /// <summary>
    /// Setting roiflatfeenum does not look up or fill roiflatfee.
    /// </summary>
    public long roiflatfeenum
    {
        get
        {
            return _roiflatfeenum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _roiflatfeenum, value, "roiflatfeenum");
        }
    }
    public decimal roiflatfee
    {
        get
        {
            return _roiflatfee;
        }
        set
        {
            setFieldIfDifferent<decimal>(ref _roiflatfee, value, "roiflatfee");
        }
    }
    /// <summary>
    /// roipatientid is text of up to 30 characters, separate from the numeric mpinum, mrnum and
    /// chtnum.
    /// </summary>
    public string roipatientid
    {
        get
        {
            return _roipatientid;
        }
        set
        {
            setFieldIfDifferent<string>(ref _roipatientid, value, "roipatientid");
        }
    }
    /// <summary>
    /// referencenumber is text of up to 50 characters, so values with letters or leading zeros are
    /// kept as entered.
    /// </summary>
    public string referencenumber
    {
        get
        {
            return _referencenumber;
        }
        set
        {
            setFieldIfDifferent<string>(ref _referencenumber, value, "referencenumber");
        }
    }
    /// <summary>
    /// A DateTime carries a time part as well as the date, and nothing here strips it.
    /// </summary>
    public DateTime patientdob
    {
        get
        {
            return _patientdob;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _patientdob, value, "patientdob");
        }
    }
    /// <summary>
    /// Position 50 in initTableDef, indexed as roirequest8.
    /// </summary>
    public long facilitynum
    {
        get
        {
            return _facilitynum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _facilitynum, value, "facilitynum");
        }
    }
    /// <summary>
    /// sorttype is an unindexed long.
    /// </summary>
    public long sorttype
    {
        get
        {
            return _sorttype;
        }
        set
        {
            setFieldIfDifferent<long>(ref _sorttype, value, "sorttype");
        }
    }
    /// <summary>
    /// roiduedate is stored as given; nothing here derives it from requestdate or roisubmitteddate.
    /// </summary>
    public DateTime roiduedate
    {
        get
        {
            return _roiduedate;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _roiduedate, value, "roiduedate");
        }
    }
    public DateTime roisubmitteddate
    {
        get
        {
            return _roisubmitteddate;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _roisubmitteddate, value, "roisubmitteddate");
        }
    }
    /// <summary>
    /// rejectreasonnum is an unindexed long, assigned separately from the rejectreason text.
    /// </summary>
    public long rejectreasonnum
    {
        get
        {
            return _rejectreasonnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _rejectreasonnum, value, "rejectreasonnum");
        }
    }
    /// <summary>
    /// roicompanyname allows 60 characters.
    /// </summary>
    public string roicompanyname
    {
        get
        {
            return _roicompanyname;
        }
        set
        {
            setFieldIfDifferent<string>(ref _roicompanyname, value, "roicompanyname");
        }
    }
    /// <summary>
    /// phonenumber allows 32 characters and faxnumber 30; both are text, so formatting characters
    /// are kept as entered.
    /// </summary>
    public string phonenumber
    {
        get
        {
            return _phonenumber;
        }
        set
        {
            setFieldIfDifferent<string>(ref _phonenumber, value, "phonenumber");
        }
    }
    public string faxnumber
    {
        get
        {
            return _faxnumber;
        }
        set
        {
            setFieldIfDifferent<string>(ref _faxnumber, value, "faxnumber");
        }
    }
    /// <summary>
    /// pricingpolicynum is a plain long, not tied by this class to any cost field.
    /// </summary>
    public long pricingpolicynum
    {
        get
        {
            return _pricingpolicynum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _pricingpolicynum, value, "pricingpolicynum");
        }
    }
    /// <summary>
    /// packetitemnum is unindexed and independent of requestitemnum and paymentitemnum.
    /// </summary>
    public long packetitemnum
    {
        get
        {
            return _packetitemnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _packetitemnum, value, "packetitemnum");
        }
    }
    /// <summary>
    /// origbilldate is the last column, at position 60 of the definition.
    /// </summary>
    public DateTime origbilldate
    {
        get
        {
            return _origbilldate;
        }
        set
        {
            setFieldIfDifferent<DateTime>(ref _origbilldate, value, "origbilldate");
        }
    }

    /// <summary>
    /// Binds each backing field to its column by reference, so loading and saving go straight to
    /// the fields and skip the property setters. Every column in initTableDef has exactly one line
    /// here, and a column left out here would not be read into or written from the object.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The lambda captures this instance, so each ref refers to this object's fields whenever
        // the mapper invokes it; the lines follow initTableDef, and each field type matches its
        // handle: long with IntegerColumn, string with CharColumn, decimal with CurrencyColumn and
        // DateTime with DateTimeColumn.
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
            // The key is mapped first, matching position 0 in the definition.
            objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
            objectMapper.MapColumn(ref _roiparentreqnum, Columns.ROIPARENTREQNUM);
            objectMapper.MapColumn(ref _creatorusernum, Columns.CREATORUSERNUM);
            objectMapper.MapColumn(ref _workusernum, Columns.WORKUSERNUM);
            objectMapper.MapColumn(ref _requestitemnum, Columns.REQUESTITEMNUM);
            objectMapper.MapColumn(ref _paymentitemnum, Columns.PAYMENTITEMNUM);
            objectMapper.MapColumn(ref _roilocationnum, Columns.ROILOCATIONNUM);
            objectMapper.MapColumn(ref _requestorname, Columns.REQUESTORNAME);
            objectMapper.MapColumn(ref _requestorrelation, Columns.REQUESTORRELATION);
            objectMapper.MapColumn(ref _requestoremail, Columns.REQUESTOREMAIL);
            objectMapper.MapColumn(ref _billtoaddress1, Columns.BILLTOADDRESS1);
            objectMapper.MapColumn(ref _billtoaddress2, Columns.BILLTOADDRESS2);
            objectMapper.MapColumn(ref _billtoaddress3, Columns.BILLTOADDRESS3);
            objectMapper.MapColumn(ref _shiptoaddress1, Columns.SHIPTOADDRESS1);
            objectMapper.MapColumn(ref _shiptoaddress2, Columns.SHIPTOADDRESS2);
            objectMapper.MapColumn(ref _shiptoaddress3, Columns.SHIPTOADDRESS3);
            objectMapper.MapColumn(ref _roirequestreason, Columns.ROIREQUESTREASON);
            objectMapper.MapColumn(ref _patientname, Columns.PATIENTNAME);
            objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
            objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
            objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
            objectMapper.MapColumn(ref _begindate, Columns.BEGINDATE);
            objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
            objectMapper.MapColumn(ref _requestdate, Columns.REQUESTDATE);
            objectMapper.MapColumn(ref _requestpriority, Columns.REQUESTPRIORITY);
            objectMapper.MapColumn(ref _roirequesttypenum, Columns.ROIREQUESTTYPENUM);
            objectMapper.MapColumn(ref _costperpage, Columns.COSTPERPAGE);
            objectMapper.MapColumn(ref _autopagecount, Columns.AUTOPAGECOUNT);
            objectMapper.MapColumn(ref _manualpagecount, Columns.MANUALPAGECOUNT);
            // The decimal fields pair with CurrencyColumn handles here, the same pairing used in
            // Columns.
            objectMapper.MapColumn(ref _roicost, Columns.ROICOST);
            objectMapper.MapColumn(ref _roitax, Columns.ROITAX);
            objectMapper.MapColumn(ref _costadjustment, Columns.COSTADJUSTMENT);
            objectMapper.MapColumn(ref _requestbillstatus, Columns.REQUESTBILLSTATUS);
            objectMapper.MapColumn(ref _requestsendstatus, Columns.REQUESTSENDSTATUS);
            objectMapper.MapColumn(ref _deliverytype, Columns.DELIVERYTYPE);
            objectMapper.MapColumn(ref _roitotalamount, Columns.ROITOTALAMOUNT);
            objectMapper.MapColumn(ref _roipaidamount, Columns.ROIPAIDAMOUNT);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _rejectreason, Columns.REJECTREASON);
            objectMapper.MapColumn(ref _approvalusernum, Columns.APPROVALUSERNUM);
            objectMapper.MapColumn(ref _shippeddate, Columns.SHIPPEDDATE);
            objectMapper.MapColumn(ref _paiddate, Columns.PAIDDATE);
            objectMapper.MapColumn(ref _roishippingcost, Columns.ROISHIPPINGCOST);
            objectMapper.MapColumn(ref _paymenttype, Columns.PAYMENTTYPE);
            objectMapper.MapColumn(ref _paymentdesc, Columns.PAYMENTDESC);
            objectMapper.MapColumn(ref _roiflatfeenum, Columns.ROIFLATFEENUM);
            objectMapper.MapColumn(ref _roiflatfee, Columns.ROIFLATFEE);
            objectMapper.MapColumn(ref _roipatientid, Columns.ROIPATIENTID);
            objectMapper.MapColumn(ref _referencenumber, Columns.REFERENCENUMBER);
            objectMapper.MapColumn(ref _patientdob, Columns.PATIENTDOB);
            objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
            objectMapper.MapColumn(ref _sorttype, Columns.SORTTYPE);
            objectMapper.MapColumn(ref _roiduedate, Columns.ROIDUEDATE);
            objectMapper.MapColumn(ref _roisubmitteddate, Columns.ROISUBMITTEDDATE);
            objectMapper.MapColumn(ref _rejectreasonnum, Columns.REJECTREASONNUM);
            objectMapper.MapColumn(ref _roicompanyname, Columns.ROICOMPANYNAME);
            objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
            objectMapper.MapColumn(ref _faxnumber, Columns.FAXNUMBER);
            objectMapper.MapColumn(ref _pricingpolicynum, Columns.PRICINGPOLICYNUM);
            objectMapper.MapColumn(ref _packetitemnum, Columns.PACKETITEMNUM);
            objectMapper.MapColumn(ref _origbilldate, Columns.ORIGBILLDATE);
        });
    }
    /// <summary>
    /// The new key is assigned through the roirequestnum property, so it passes through
    /// setFieldIfDifferent like a caller's assignment, whereas MapColumn writes the field directly.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero is treated as "no key yet", so a record that already has a number keeps it. Calling
        // this twice on the same object does not draw a second key. A record that legitimately
        // needs the number 0 would be overwritten.
        if (roirequestnum == 0)
        {
            // The key comes from the legacy key generator for this data source, not from an
            // identity column, because roirequestnum is declared with IsIdentity = false.
            roirequestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ROIRequestNum);
        }
    }
        /// <summary>
        /// False keeps key assignment on the standard path, which for this type means SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
    {
        // rmobjecthistory, rmtext and rmtext_ADCU return true here and have empty SetMaxnumKey
        // bodies.
        get
        {
            return false;
        }
    }
    /// <summary>
    /// The _tableDef initializer calls this when the type is initialized; the index entries reuse
    /// the very ColumnDefinition objects placed in the columns array, which is why they are picked
    /// out by position.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        // The order here sets the positions the index list below relies on, so new columns belong
        // at the end. Each Property string must match a field name in this class exactly. Char
        // sizes are the column widths, for example 60 for requestorname and 255 for
        // billtoaddress3. Only roirequestnum is primary, and none is an identity, so keys come
        // from SetMaxnumKey rather than from the database.
        ColumnDefinition[] columns = new ColumnDefinition[]
        {
            new ColumnDefinition("roirequestnum", DataType.Long)
            {
                // Only this column carries a nonzero MaxNumKey, which ties it to the key source
                // used in SetMaxnumKey. Every other column leaves it at 0.
                Property = "_roirequestnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 262
                            },
            new ColumnDefinition("roiparentreqnum", DataType.Long)
            {
                Property = "_roiparentreqnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("creatorusernum", DataType.Long)
            {
                Property = "_creatorusernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("workusernum", DataType.Long)
            {
                Property = "_workusernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("requestitemnum", DataType.Long)
            {
                Property = "_requestitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("paymentitemnum", DataType.Long)
            {
                Property = "_paymentitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roilocationnum", DataType.Long)
            {
                Property = "_roilocationnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("requestorname", DataType.Char, 60)
            {
                Property = "_requestorname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("requestorrelation", DataType.Char, 30)
            {
                Property = "_requestorrelation",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("requestoremail", DataType.Char, 80)
            {
                Property = "_requestoremail",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("billtoaddress1", DataType.Char, 80)
            {
                Property = "_billtoaddress1",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("billtoaddress2", DataType.Char, 80)
            {
                Property = "_billtoaddress2",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("billtoaddress3", DataType.Char, 255)
            {
                Property = "_billtoaddress3",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("shiptoaddress1", DataType.Char, 80)
            {
                Property = "_shiptoaddress1",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("shiptoaddress2", DataType.Char, 80)
            {
                Property = "_shiptoaddress2",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("shiptoaddress3", DataType.Char, 255)
            {
                Property = "_shiptoaddress3",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roirequestreason", DataType.Char, 255)
            {
                Property = "_roirequestreason",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("patientname", DataType.Char, 60)
            {
                Property = "_patientname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("mpinum", DataType.Long)
            {
                Property = "_mpinum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("mrnum", DataType.Long)
            {
                Property = "_mrnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("chtnum", DataType.Long)
            {
                Property = "_chtnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("begindate", DataType.DateTime)
            {
                Property = "_begindate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("enddate", DataType.DateTime)
            {
                Property = "_enddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("requestdate", DataType.DateTime)
            {
                Property = "_requestdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("requestpriority", DataType.Long)
            {
                Property = "_requestpriority",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roirequesttypenum", DataType.Long)
            {
                Property = "_roirequesttypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("costperpage", DataType.Long)
            {
                Property = "_costperpage",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("autopagecount", DataType.Long)
            {
                Property = "_autopagecount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("manualpagecount", DataType.Long)
            {
                Property = "_manualpagecount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roicost", DataType.Currency)
            {
                Property = "_roicost",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roitax", DataType.Currency)
            {
                Property = "_roitax",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("costadjustment", DataType.Currency)
            {
                Property = "_costadjustment",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("requestbillstatus", DataType.Long)
            {
                Property = "_requestbillstatus",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("requestsendstatus", DataType.Long)
            {
                Property = "_requestsendstatus",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("deliverytype", DataType.Long)
            {
                Property = "_deliverytype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roitotalamount", DataType.Currency)
            {
                Property = "_roitotalamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roipaidamount", DataType.Currency)
            {
                Property = "_roipaidamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("flags", DataType.Long)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("rejectreason", DataType.Char, 250)
            {
                Property = "_rejectreason",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("approvalusernum", DataType.Long)
            {
                Property = "_approvalusernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("shippeddate", DataType.DateTime)
            {
                Property = "_shippeddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("paiddate", DataType.DateTime)
            {
                Property = "_paiddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roishippingcost", DataType.Currency)
            {
                Property = "_roishippingcost",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("paymenttype", DataType.Long)
            {
                Property = "_paymenttype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("paymentdesc", DataType.Char, 50)
            {
                Property = "_paymentdesc",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roiflatfeenum", DataType.Long)
            {
                Property = "_roiflatfeenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roiflatfee", DataType.Currency)
            {
                Property = "_roiflatfee",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roipatientid", DataType.Char, 30)
            {
                Property = "_roipatientid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("referencenumber", DataType.Char, 50)
            {
                Property = "_referencenumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("patientdob", DataType.DateTime)
            {
                Property = "_patientdob",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("facilitynum", DataType.Long)
            {
                Property = "_facilitynum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("sorttype", DataType.Long)
            {
                Property = "_sorttype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roiduedate", DataType.DateTime)
            {
                Property = "_roiduedate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roisubmitteddate", DataType.DateTime)
            {
                Property = "_roisubmitteddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("rejectreasonnum", DataType.Long)
            {
                Property = "_rejectreasonnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("roicompanyname", DataType.Char, 60)
            {
                Property = "_roicompanyname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("phonenumber", DataType.Char, 32)
            {
                Property = "_phonenumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("faxnumber", DataType.Char, 30)
            {
                Property = "_faxnumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("pricingpolicynum", DataType.Long)
            {
                Property = "_pricingpolicynum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("packetitemnum", DataType.Long)
            {
                Property = "_packetitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
            new ColumnDefinition("origbilldate", DataType.DateTime)
            {
                Property = "_origbilldate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                            },
        };

        // Each index names its column by position in the columns array above, not by name.
        // Inserting, removing or reordering a column definition silently moves these indexes to
        // other columns. The current positions are: 0 roirequestnum, 3 workusernum, 18 mpinum, 19
        // mrnum, 20 chtnum, 32 requestbillstatus, 33 requestsendstatus, 50 facilitynum.
        IndexDefinition[] indexes = new IndexDefinition[]
        {
            new IndexDefinition("roirequest1", new ColumnDefinition[]{columns[0]}, DbSpace.Data),
            new IndexDefinition("roirequest2", new ColumnDefinition[]{columns[3]}, DbSpace.Data),
            new IndexDefinition("roirequest3", new ColumnDefinition[]{columns[18]}, DbSpace.Data),
            new IndexDefinition("roirequest4", new ColumnDefinition[]{columns[19]}, DbSpace.Data),
            new IndexDefinition("roirequest5", new ColumnDefinition[]{columns[20]}, DbSpace.Data),
            new IndexDefinition("roirequest6", new ColumnDefinition[]{columns[32]}, DbSpace.Data),
            new IndexDefinition("roirequest7", new ColumnDefinition[]{columns[33]}, DbSpace.Data),
            new IndexDefinition("roirequest8", new ColumnDefinition[]{columns[50]}, DbSpace.Data),
        };
        // The table name is given here as a literal, separately from TableName, which is derived
        // from the class name. Renaming the class changes TableName but not this definition.
        return new TableDefinition("roirequest", columns, indexes, DbSpace.Data, typeof(roirequest), "dranerel");
    }
    #endregion //DataObject Members

}
}
