/*
 * Holds one row of the rcmtwhostdetailext table as a DataObject with 46 mapped fields: 34 strings,
 * 11 longs and one DateTime. A single static TableDefinition is built by initTableDef when the
 * type is first initialized. GetTableDefinition hands it to the base class, and every descriptor
 * in Columns is created against it. Property setters pass each write to the base class by
 * reference. InitializeColumns registers a map action that reaches the backing fields directly by
 * reference, without going through the setters. The column order in initTableDef, Columns.All and
 * the map action is the same, so all three must be edited together.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// Instance fields, including their default values, take part in serialization. The two static
    /// fields (_tableDef and _tableName) belong to the type, not to an instance, so they are not
    /// carried with a serialized object.
    /// </summary>
    [Serializable]
    public sealed class rcmtwhostdetailext : DataObject
    {
        /// <summary>
        /// Has no initializer, so a new instance holds 0 until it is set or mapped. Its column is
        /// columns[0] in initTableDef, the only column of index rcmtwhostdetailext1.
        /// </summary>
        private long _rcmtwhostdtlnum;

        /// <summary>
        /// Every string field starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a
        /// freshly constructed instance already carries that value in each character column. This
        /// one is declared CHAR with length 50 in initTableDef.
        /// </summary>
        private string _rcmmerchanttrannumber = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 20 in initTableDef; its companion _rcmpaymentmethoddtl below is a separate
        /// column with its own width.
        /// </summary>
        private string _rcmpaymentmethod = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 30, ten wider than _rcmpaymentmethod.
        /// </summary>
        private string _rcmpaymentmethoddtl = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 50.
        /// </summary>
        private string _rcmtransactionlocation = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Kept as text, declared CHAR 20. It is distinct from the numeric _rcmbatchno and
        /// _rcmbatchnum and from the text _rcmhostbatchno, which are four separate columns despite
        /// their similar names.
        /// </summary>
        private string _rcmarbatchno = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 50; the status is held as text here, unlike the numeric _rcmstatus further
        /// down.
        /// </summary>
        private string _rcmhostbatchstatus = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// A long with no initializer, so it starts at 0; the matching column is declared INTEGER
        /// with no length.
        /// </summary>
        private long _rcmhostbatchtrancount;

        /// <summary>
        /// Declared CHAR 20.
        /// </summary>
        private string _rcmhosttrannumber = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 50.
        /// </summary>
        private string _rcmhostuserid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 48, one of two 48-wide columns in the table (the other is _rcmproccode).
        /// </summary>
        private string _rcmhostbatchdesc = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Text column, CHAR 20; not the same column as the numeric _rcmbatchno that follows.
        /// </summary>
        private string _rcmhostbatchno = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Numeric counterpart to the text batch fields above; it starts at 0 and maps to an
        /// INTEGER column.
        /// </summary>
        private long _rcmbatchno;

        /// <summary>
        /// Declared CHAR 10.
        /// </summary>
        private string _rcmgroupnumber = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Starts at 0; INTEGER column.
        /// </summary>
        private long _rcmhostsystemnum;

        /// <summary>
        /// Starts at 0; INTEGER column.
        /// </summary>
        private long _rcmclaimnum;

        /// <summary>
        /// Declared CHAR 100, tied with _rcmguarantorname for the widest character column in the
        /// table.
        /// </summary>
        private string _rcmlocationseq = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 10.
        /// </summary>
        private string _rcmpostedplancode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 12.
        /// </summary>
        private string _rcmcostcenter = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 5.
        /// </summary>
        private string _rcmfinancialclass = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 50; _rcmglcodecredit is a separate column of the same width.
        /// </summary>
        private string _rcmglcode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 100.
        /// </summary>
        private string _rcmguarantorname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 6.
        /// </summary>
        private string _rcmpayorcode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 20.
        /// </summary>
        private string _rcmpayorplan = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 3, one of the two narrowest columns along with _rcmtrancategory.
        /// </summary>
        private string _rcmsourcetranlevel = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 4.
        /// </summary>
        private string _rcmsourcetrantype = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 3.
        /// </summary>
        private string _rcmtrancategory = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 48.
        /// </summary>
        private string _rcmproccode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Starts at 0; INTEGER column.
        /// </summary>
        private long _parsefilenum;

        /// <summary>
        /// Numeric status, starting at 0; INTEGER column, separate from the text
        /// _rcmhostbatchstatus.
        /// </summary>
        private long _rcmstatus;

        /// <summary>
        /// Starts at 0; INTEGER column.
        /// </summary>
        private long _originalbatchnum;

        /// <summary>
        /// Declared CHAR 50.
        /// </summary>
        private string _rcmparentlocation = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 30.
        /// </summary>
        private string _rcmpracticeid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 30.
        /// </summary>
        private string _rcmdivision = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 10.
        /// </summary>
        private string _rcmbatchtype = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Held as a string, not a number, in a CHAR 5 column, so values keep whatever text form
        /// they are given (for example leading zeros).
        /// </summary>
        private string _rcminvoicelinenumber = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 20.
        /// </summary>
        private string _rcmtrancode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Like _rcminvoicelinenumber, a text column of width 5 rather than an integer.
        /// </summary>
        private string _rcmsequenceno = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Numeric batch field starting at 0, distinct from _rcmbatchno; INTEGER column.
        /// </summary>
        private long _rcmbatchnum;

        /// <summary>
        /// Starts at 0; INTEGER column.
        /// </summary>
        private long _rcmdetailnum;

        /// <summary>
        /// Starts at 0. Its column is columns[40], the only column of index rcmtwhostdetailext2, so
        /// it is the second indexed field besides _rcmtwhostdtlnum.
        /// </summary>
        private long _rcmtwhostnum;

        /// <summary>
        /// Declared CHAR 50, same width as _rcmglcode.
        /// </summary>
        private string _rcmglcodecredit = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 20.
        /// </summary>
        private string _depositslipnumber = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 20.
        /// </summary>
        private string _depositsliplocation = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Declared CHAR 30.
        /// </summary>
        private string _voidmatchnumber = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The only date field. It starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than
        /// default(DateTime), and maps to the single DATETIME column.
        /// </summary>
        private System.DateTime _voiddate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Built once by initTableDef during type initialization and shared by every instance. When
        /// Columns is first touched, its initializers read this field, which forces this type's
        /// initialization to finish first. So initTableDef must not reference Columns, or Columns
        /// would be initialized while this field is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the one shared definition, so every instance reports the same object rather than
        /// building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Typed descriptors, one per column, each created against the shared _tableDef with the
        /// column name repeated as a literal. A renamed column has to be changed here, in
        /// ColumnNames and in initTableDef, because nothing ties the three strings together.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Long-backed fields get IntegerColumn descriptors, string fields get CharColumn and
            /// the date field gets DateTimeColumn, matching the DataType given for the same name in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn RCMTWHOSTDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwhostdtlnum", _tableDef);

            public static readonly CharColumn RCMMERCHANTTRANNUMBER = DatabaseColumn.Create<CharColumn>("rcmmerchanttrannumber", _tableDef);

            public static readonly CharColumn RCMPAYMENTMETHOD = DatabaseColumn.Create<CharColumn>("rcmpaymentmethod", _tableDef);

            public static readonly CharColumn RCMPAYMENTMETHODDTL = DatabaseColumn.Create<CharColumn>("rcmpaymentmethoddtl", _tableDef);

            public static readonly CharColumn RCMTRANSACTIONLOCATION = DatabaseColumn.Create<CharColumn>("rcmtransactionlocation", _tableDef);

            public static readonly CharColumn RCMARBATCHNO = DatabaseColumn.Create<CharColumn>("rcmarbatchno", _tableDef);

            public static readonly CharColumn RCMHOSTBATCHSTATUS = DatabaseColumn.Create<CharColumn>("rcmhostbatchstatus", _tableDef);

            public static readonly IntegerColumn RCMHOSTBATCHTRANCOUNT = DatabaseColumn.Create<IntegerColumn>("rcmhostbatchtrancount", _tableDef);

            public static readonly CharColumn RCMHOSTTRANNUMBER = DatabaseColumn.Create<CharColumn>("rcmhosttrannumber", _tableDef);

            public static readonly CharColumn RCMHOSTUSERID = DatabaseColumn.Create<CharColumn>("rcmhostuserid", _tableDef);

            public static readonly CharColumn RCMHOSTBATCHDESC = DatabaseColumn.Create<CharColumn>("rcmhostbatchdesc", _tableDef);

            public static readonly CharColumn RCMHOSTBATCHNO = DatabaseColumn.Create<CharColumn>("rcmhostbatchno", _tableDef);

            public static readonly IntegerColumn RCMBATCHNO = DatabaseColumn.Create<IntegerColumn>("rcmbatchno", _tableDef);

            public static readonly CharColumn RCMGROUPNUMBER = DatabaseColumn.Create<CharColumn>("rcmgroupnumber", _tableDef);

            public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);

            public static readonly IntegerColumn RCMCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimnum", _tableDef);

            public static readonly CharColumn RCMLOCATIONSEQ = DatabaseColumn.Create<CharColumn>("rcmlocationseq", _tableDef);

            public static readonly CharColumn RCMPOSTEDPLANCODE = DatabaseColumn.Create<CharColumn>("rcmpostedplancode", _tableDef);

            public static readonly CharColumn RCMCOSTCENTER = DatabaseColumn.Create<CharColumn>("rcmcostcenter", _tableDef);

            public static readonly CharColumn RCMFINANCIALCLASS = DatabaseColumn.Create<CharColumn>("rcmfinancialclass", _tableDef);

            public static readonly CharColumn RCMGLCODE = DatabaseColumn.Create<CharColumn>("rcmglcode", _tableDef);

            public static readonly CharColumn RCMGUARANTORNAME = DatabaseColumn.Create<CharColumn>("rcmguarantorname", _tableDef);

            public static readonly CharColumn RCMPAYORCODE = DatabaseColumn.Create<CharColumn>("rcmpayorcode", _tableDef);

            public static readonly CharColumn RCMPAYORPLAN = DatabaseColumn.Create<CharColumn>("rcmpayorplan", _tableDef);

            public static readonly CharColumn RCMSOURCETRANLEVEL = DatabaseColumn.Create<CharColumn>("rcmsourcetranlevel", _tableDef);

            public static readonly CharColumn RCMSOURCETRANTYPE = DatabaseColumn.Create<CharColumn>("rcmsourcetrantype", _tableDef);

            public static readonly CharColumn RCMTRANCATEGORY = DatabaseColumn.Create<CharColumn>("rcmtrancategory", _tableDef);

            public static readonly CharColumn RCMPROCCODE = DatabaseColumn.Create<CharColumn>("rcmproccode", _tableDef);

            public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);

            public static readonly IntegerColumn RCMSTATUS = DatabaseColumn.Create<IntegerColumn>("rcmstatus", _tableDef);

            public static readonly IntegerColumn ORIGINALBATCHNUM = DatabaseColumn.Create<IntegerColumn>("originalbatchnum", _tableDef);

            public static readonly CharColumn RCMPARENTLOCATION = DatabaseColumn.Create<CharColumn>("rcmparentlocation", _tableDef);

            public static readonly CharColumn RCMPRACTICEID = DatabaseColumn.Create<CharColumn>("rcmpracticeid", _tableDef);

            public static readonly CharColumn RCMDIVISION = DatabaseColumn.Create<CharColumn>("rcmdivision", _tableDef);

            public static readonly CharColumn RCMBATCHTYPE = DatabaseColumn.Create<CharColumn>("rcmbatchtype", _tableDef);

            public static readonly CharColumn RCMINVOICELINENUMBER = DatabaseColumn.Create<CharColumn>("rcminvoicelinenumber", _tableDef);

            public static readonly CharColumn RCMTRANCODE = DatabaseColumn.Create<CharColumn>("rcmtrancode", _tableDef);

            public static readonly CharColumn RCMSEQUENCENO = DatabaseColumn.Create<CharColumn>("rcmsequenceno", _tableDef);

            public static readonly IntegerColumn RCMBATCHNUM = DatabaseColumn.Create<IntegerColumn>("rcmbatchnum", _tableDef);

            public static readonly IntegerColumn RCMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailnum", _tableDef);

            public static readonly IntegerColumn RCMTWHOSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwhostnum", _tableDef);

            public static readonly CharColumn RCMGLCODECREDIT = DatabaseColumn.Create<CharColumn>("rcmglcodecredit", _tableDef);

            public static readonly CharColumn DEPOSITSLIPNUMBER = DatabaseColumn.Create<CharColumn>("depositslipnumber", _tableDef);

            public static readonly CharColumn DEPOSITSLIPLOCATION = DatabaseColumn.Create<CharColumn>("depositsliplocation", _tableDef);

            public static readonly CharColumn VOIDMATCHNUMBER = DatabaseColumn.Create<CharColumn>("voidmatchnumber", _tableDef);

            /// <summary>
            /// The only DateTimeColumn, paired with the DATETIME definition at columns[45].
            /// </summary>
            public static readonly DateTimeColumn VOIDDATE = DatabaseColumn.Create<DateTimeColumn>("voiddate", _tableDef);

            /// <summary>
            /// Lists all 46 descriptors in the same order as the columns array in initTableDef and
            /// the map action in InitializeColumns. A new column must be appended here as well, or
            /// All will not include it.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMTWHOSTDTLNUM, RCMMERCHANTTRANNUMBER, RCMPAYMENTMETHOD, RCMPAYMENTMETHODDTL, RCMTRANSACTIONLOCATION, RCMARBATCHNO, RCMHOSTBATCHSTATUS, RCMHOSTBATCHTRANCOUNT, RCMHOSTTRANNUMBER, RCMHOSTUSERID, RCMHOSTBATCHDESC, RCMHOSTBATCHNO, RCMBATCHNO, RCMGROUPNUMBER, RCMHOSTSYSTEMNUM, RCMCLAIMNUM, RCMLOCATIONSEQ, RCMPOSTEDPLANCODE, RCMCOSTCENTER, RCMFINANCIALCLASS, RCMGLCODE, RCMGUARANTORNAME, RCMPAYORCODE, RCMPAYORPLAN, RCMSOURCETRANLEVEL, RCMSOURCETRANTYPE, RCMTRANCATEGORY, RCMPROCCODE, PARSEFILENUM, RCMSTATUS, ORIGINALBATCHNUM, RCMPARENTLOCATION, RCMPRACTICEID, RCMDIVISION, RCMBATCHTYPE, RCMINVOICELINENUMBER, RCMTRANCODE, RCMSEQUENCENO, RCMBATCHNUM, RCMDETAILNUM, RCMTWHOSTNUM, RCMGLCODECREDIT, DEPOSITSLIPNUMBER, DEPOSITSLIPLOCATION, VOIDMATCHNUMBER, VOIDDATE });
        }

        /// <summary>
        /// Plain constant names for the same 46 columns. As const fields their values are copied
        /// into any code that uses them at compile time, so changing one requires that calling code
        /// to be rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Equal to nameof(rcmtwhostdtlnum) used by the setter. The ColumnDefinition Property
            /// string is "_rcmtwhostdtlnum" with a leading underscore, so the two are not
            /// interchangeable.
            /// </summary>
            public const string RCMTWHOSTDTLNUM = "rcmtwhostdtlnum";

            public const string RCMMERCHANTTRANNUMBER = "rcmmerchanttrannumber";

            public const string RCMPAYMENTMETHOD = "rcmpaymentmethod";

            public const string RCMPAYMENTMETHODDTL = "rcmpaymentmethoddtl";

            public const string RCMTRANSACTIONLOCATION = "rcmtransactionlocation";

            public const string RCMARBATCHNO = "rcmarbatchno";

            public const string RCMHOSTBATCHSTATUS = "rcmhostbatchstatus";

            public const string RCMHOSTBATCHTRANCOUNT = "rcmhostbatchtrancount";

            public const string RCMHOSTTRANNUMBER = "rcmhosttrannumber";

            public const string RCMHOSTUSERID = "rcmhostuserid";

            public const string RCMHOSTBATCHDESC = "rcmhostbatchdesc";

            public const string RCMHOSTBATCHNO = "rcmhostbatchno";

            public const string RCMBATCHNO = "rcmbatchno";

            public const string RCMGROUPNUMBER = "rcmgroupnumber";

            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";

            public const string RCMCLAIMNUM = "rcmclaimnum";

            public const string RCMLOCATIONSEQ = "rcmlocationseq";

            public const string RCMPOSTEDPLANCODE = "rcmpostedplancode";

            public const string RCMCOSTCENTER = "rcmcostcenter";

            public const string RCMFINANCIALCLASS = "rcmfinancialclass";

            public const string RCMGLCODE = "rcmglcode";

            public const string RCMGUARANTORNAME = "rcmguarantorname";

            public const string RCMPAYORCODE = "rcmpayorcode";

            public const string RCMPAYORPLAN = "rcmpayorplan";

            public const string RCMSOURCETRANLEVEL = "rcmsourcetranlevel";

            public const string RCMSOURCETRANTYPE = "rcmsourcetrantype";

            public const string RCMTRANCATEGORY = "rcmtrancategory";

            public const string RCMPROCCODE = "rcmproccode";

            public const string PARSEFILENUM = "parsefilenum";

            public const string RCMSTATUS = "rcmstatus";

            public const string ORIGINALBATCHNUM = "originalbatchnum";

            public const string RCMPARENTLOCATION = "rcmparentlocation";

            public const string RCMPRACTICEID = "rcmpracticeid";

            public const string RCMDIVISION = "rcmdivision";

            public const string RCMBATCHTYPE = "rcmbatchtype";

            public const string RCMINVOICELINENUMBER = "rcminvoicelinenumber";

            public const string RCMTRANCODE = "rcmtrancode";

            public const string RCMSEQUENCENO = "rcmsequenceno";

            public const string RCMBATCHNUM = "rcmbatchnum";

            public const string RCMDETAILNUM = "rcmdetailnum";

            public const string RCMTWHOSTNUM = "rcmtwhostnum";

            public const string RCMGLCODECREDIT = "rcmglcodecredit";

            public const string DEPOSITSLIPNUMBER = "depositslipnumber";

            public const string DEPOSITSLIPLOCATION = "depositsliplocation";

            public const string VOIDMATCHNUMBER = "voidmatchnumber";

            public const string VOIDDATE = "voiddate";
        }

        /// <summary>
        /// Every property follows this pattern. The getter returns the backing field as is, and the
        /// setter hands the field by reference, the new value and the property name to the base
        /// class's setFieldIfDifferent instead of assigning it here.
        /// </summary>
        public long rcmtwhostdtlnum
        {
            get
            {
                return _rcmtwhostdtlnum;
            }
            set
            {
                // nameof(rcmtwhostdtlnum) evaluates to "rcmtwhostdtlnum" at compile time, so
                // renaming the property changes the name passed to the base class without any
                // string edit.
                base.setFieldIfDifferent(ref _rcmtwhostdtlnum, value, nameof(rcmtwhostdtlnum));
            }
        }

        /// <summary>
        /// No null or length check is made here; a null or overlong string is passed to the base
        /// class unchanged, and the CHAR 50 width from initTableDef is not applied by this
        /// property.
        /// </summary>
        public string rcmmerchanttrannumber
        {
            get
            {
                return _rcmmerchanttrannumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmmerchanttrannumber, value, nameof(rcmmerchanttrannumber));
            }
        }

        public string rcmpaymentmethod
        {
            get
            {
                return _rcmpaymentmethod;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmpaymentmethod, value, nameof(rcmpaymentmethod));
            }
        }

        public string rcmpaymentmethoddtl
        {
            get
            {
                return _rcmpaymentmethoddtl;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmpaymentmethoddtl, value, nameof(rcmpaymentmethoddtl));
            }
        }

        public string rcmtransactionlocation
        {
            get
            {
                return _rcmtransactionlocation;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmtransactionlocation, value, nameof(rcmtransactionlocation));
            }
        }

        public string rcmarbatchno
        {
            get
            {
                return _rcmarbatchno;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmarbatchno, value, nameof(rcmarbatchno));
            }
        }

        public string rcmhostbatchstatus
        {
            get
            {
                return _rcmhostbatchstatus;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmhostbatchstatus, value, nameof(rcmhostbatchstatus));
            }
        }

        /// <summary>
        /// The column is INTEGER but the property is long, like every other numeric property in
        /// this class.
        /// </summary>
        public long rcmhostbatchtrancount
        {
            get
            {
                return _rcmhostbatchtrancount;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmhostbatchtrancount, value, nameof(rcmhostbatchtrancount));
            }
        }

        public string rcmhosttrannumber
        {
            get
            {
                return _rcmhosttrannumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmhosttrannumber, value, nameof(rcmhosttrannumber));
            }
        }

        public string rcmhostuserid
        {
            get
            {
                return _rcmhostuserid;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmhostuserid, value, nameof(rcmhostuserid));
            }
        }

        public string rcmhostbatchdesc
        {
            get
            {
                return _rcmhostbatchdesc;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmhostbatchdesc, value, nameof(rcmhostbatchdesc));
            }
        }

        public string rcmhostbatchno
        {
            get
            {
                return _rcmhostbatchno;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmhostbatchno, value, nameof(rcmhostbatchno));
            }
        }

        /// <summary>
        /// Numeric and separate from the rcmarbatchno and rcmhostbatchno strings; setting one does
        /// not affect the others.
        /// </summary>
        public long rcmbatchno
        {
            get
            {
                return _rcmbatchno;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmbatchno, value, nameof(rcmbatchno));
            }
        }

        public string rcmgroupnumber
        {
            get
            {
                return _rcmgroupnumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmgroupnumber, value, nameof(rcmgroupnumber));
            }
        }

        public long rcmhostsystemnum
        {
            get
            {
                return _rcmhostsystemnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmhostsystemnum, value, nameof(rcmhostsystemnum));
            }
        }

        public long rcmclaimnum
        {
            get
            {
                return _rcmclaimnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmclaimnum, value, nameof(rcmclaimnum));
            }
        }

        public string rcmlocationseq
        {
            get
            {
                return _rcmlocationseq;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmlocationseq, value, nameof(rcmlocationseq));
            }
        }

        public string rcmpostedplancode
        {
            get
            {
                return _rcmpostedplancode;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmpostedplancode, value, nameof(rcmpostedplancode));
            }
        }

        public string rcmcostcenter
        {
            get
            {
                return _rcmcostcenter;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmcostcenter, value, nameof(rcmcostcenter));
            }
        }

        /// <summary>
        /// Holds text for a CHAR 5 column; nothing in this property limits the length.
        /// </summary>
        public string rcmfinancialclass
        {
            get
            {
                return _rcmfinancialclass;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmfinancialclass, value, nameof(rcmfinancialclass));
            }
        }

        public string rcmglcode
        {
            get
            {
                return _rcmglcode;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmglcode, value, nameof(rcmglcode));
            }
        }

        public string rcmguarantorname
        {
            get
            {
                return _rcmguarantorname;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmguarantorname, value, nameof(rcmguarantorname));
            }
        }

        public string rcmpayorcode
        {
            get
            {
                return _rcmpayorcode;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmpayorcode, value, nameof(rcmpayorcode));
            }
        }

        public string rcmpayorplan
        {
            get
            {
                return _rcmpayorplan;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmpayorplan, value, nameof(rcmpayorplan));
            }
        }

        public string rcmsourcetranlevel
        {
            get
            {
                return _rcmsourcetranlevel;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmsourcetranlevel, value, nameof(rcmsourcetranlevel));
            }
        }

        public string rcmsourcetrantype
        {
            get
            {
                return _rcmsourcetrantype;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmsourcetrantype, value, nameof(rcmsourcetrantype));
            }
        }

        public string rcmtrancategory
        {
            get
            {
                return _rcmtrancategory;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmtrancategory, value, nameof(rcmtrancategory));
            }
        }

        public string rcmproccode
        {
            get
            {
                return _rcmproccode;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmproccode, value, nameof(rcmproccode));
            }
        }

        public long parsefilenum
        {
            get
            {
                return _parsefilenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _parsefilenum, value, nameof(parsefilenum));
            }
        }

        /// <summary>
        /// Numeric status; the text rcmhostbatchstatus property is a different column.
        /// </summary>
        public long rcmstatus
        {
            get
            {
                return _rcmstatus;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmstatus, value, nameof(rcmstatus));
            }
        }

        public long originalbatchnum
        {
            get
            {
                return _originalbatchnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _originalbatchnum, value, nameof(originalbatchnum));
            }
        }

        public string rcmparentlocation
        {
            get
            {
                return _rcmparentlocation;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmparentlocation, value, nameof(rcmparentlocation));
            }
        }

        public string rcmpracticeid
        {
            get
            {
                return _rcmpracticeid;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmpracticeid, value, nameof(rcmpracticeid));
            }
        }

        public string rcmdivision
        {
            get
            {
                return _rcmdivision;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmdivision, value, nameof(rcmdivision));
            }
        }

        public string rcmbatchtype
        {
            get
            {
                return _rcmbatchtype;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmbatchtype, value, nameof(rcmbatchtype));
            }
        }

        /// <summary>
        /// Typed as string, so numeric formatting (such as leading zeros) is whatever the caller
        /// supplies.
        /// </summary>
        public string rcminvoicelinenumber
        {
            get
            {
                return _rcminvoicelinenumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcminvoicelinenumber, value, nameof(rcminvoicelinenumber));
            }
        }

        public string rcmtrancode
        {
            get
            {
                return _rcmtrancode;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmtrancode, value, nameof(rcmtrancode));
            }
        }

        public string rcmsequenceno
        {
            get
            {
                return _rcmsequenceno;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmsequenceno, value, nameof(rcmsequenceno));
            }
        }

        public long rcmbatchnum
        {
            get
            {
                return _rcmbatchnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmbatchnum, value, nameof(rcmbatchnum));
            }
        }

        public long rcmdetailnum
        {
            get
            {
                return _rcmdetailnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmdetailnum, value, nameof(rcmdetailnum));
            }
        }

        /// <summary>
        /// This value is what index rcmtwhostdetailext2 covers.
        /// </summary>
        public long rcmtwhostnum
        {
            get
            {
                return _rcmtwhostnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmtwhostnum, value, nameof(rcmtwhostnum));
            }
        }

        public string rcmglcodecredit
        {
            get
            {
                return _rcmglcodecredit;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmglcodecredit, value, nameof(rcmglcodecredit));
            }
        }

        public string depositslipnumber
        {
            get
            {
                return _depositslipnumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _depositslipnumber, value, nameof(depositslipnumber));
            }
        }

        public string depositsliplocation
        {
            get
            {
                return _depositsliplocation;
            }
            set
            {
                base.setFieldIfDifferent(ref _depositsliplocation, value, nameof(depositsliplocation));
            }
        }

        public string voidmatchnumber
        {
            get
            {
                return _voidmatchnumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _voidmatchnumber, value, nameof(voidmatchnumber));
            }
        }

        /// <summary>
        /// Same pattern as the string and long properties, applied to the one DateTime column;
        /// until set or mapped it holds ONBASE_DEFAULT_DATETIME.
        /// </summary>
        public System.DateTime voiddate
        {
            get
            {
                return _voiddate;
            }
            set
            {
                base.setFieldIfDifferent(ref _voiddate, value, nameof(voiddate));
            }
        }

        /// <summary>
        /// Cache for TableName; null until the getter is first called.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Lazily stores typeof(rcmtwhostdetailext).Name. The result is "rcmtwhostdetailext", which
        /// equals the literal table name given to TableDefinition in initTableDef. Renaming the
        /// class would change this value but not that literal.
        /// </summary>
        public static string TableName { 
            get
            {
                // On the first call the field is null and gets filled; every later call skips the
                // assignment and returns the stored string.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmtwhostdetailext).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate rather than mapping immediately, so the mapping runs whenever the
        /// base class invokes it with a mapper. The delegate captures this instance, so it always
        /// reads and writes this object's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call receives a field by reference paired with its typed descriptor.
            // This gives the mapper direct access to the storage, so the property setters and
            // setFieldIfDifferent are not involved in this path.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Mapping order follows initTableDef, starting with columns[0].
                objectMapper.MapColumn(ref _rcmtwhostdtlnum, Columns.RCMTWHOSTDTLNUM);
                objectMapper.MapColumn(ref _rcmmerchanttrannumber, Columns.RCMMERCHANTTRANNUMBER);
                objectMapper.MapColumn(ref _rcmpaymentmethod, Columns.RCMPAYMENTMETHOD);
                objectMapper.MapColumn(ref _rcmpaymentmethoddtl, Columns.RCMPAYMENTMETHODDTL);
                objectMapper.MapColumn(ref _rcmtransactionlocation, Columns.RCMTRANSACTIONLOCATION);
                objectMapper.MapColumn(ref _rcmarbatchno, Columns.RCMARBATCHNO);
                objectMapper.MapColumn(ref _rcmhostbatchstatus, Columns.RCMHOSTBATCHSTATUS);
                // A long field is paired with an IntegerColumn here, as for each numeric field in
                // this list.
                objectMapper.MapColumn(ref _rcmhostbatchtrancount, Columns.RCMHOSTBATCHTRANCOUNT);
                objectMapper.MapColumn(ref _rcmhosttrannumber, Columns.RCMHOSTTRANNUMBER);
                objectMapper.MapColumn(ref _rcmhostuserid, Columns.RCMHOSTUSERID);
                objectMapper.MapColumn(ref _rcmhostbatchdesc, Columns.RCMHOSTBATCHDESC);
                objectMapper.MapColumn(ref _rcmhostbatchno, Columns.RCMHOSTBATCHNO);
                objectMapper.MapColumn(ref _rcmbatchno, Columns.RCMBATCHNO);
                objectMapper.MapColumn(ref _rcmgroupnumber, Columns.RCMGROUPNUMBER);
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                objectMapper.MapColumn(ref _rcmclaimnum, Columns.RCMCLAIMNUM);
                objectMapper.MapColumn(ref _rcmlocationseq, Columns.RCMLOCATIONSEQ);
                objectMapper.MapColumn(ref _rcmpostedplancode, Columns.RCMPOSTEDPLANCODE);
                objectMapper.MapColumn(ref _rcmcostcenter, Columns.RCMCOSTCENTER);
                objectMapper.MapColumn(ref _rcmfinancialclass, Columns.RCMFINANCIALCLASS);
                objectMapper.MapColumn(ref _rcmglcode, Columns.RCMGLCODE);
                objectMapper.MapColumn(ref _rcmguarantorname, Columns.RCMGUARANTORNAME);
                objectMapper.MapColumn(ref _rcmpayorcode, Columns.RCMPAYORCODE);
                objectMapper.MapColumn(ref _rcmpayorplan, Columns.RCMPAYORPLAN);
                objectMapper.MapColumn(ref _rcmsourcetranlevel, Columns.RCMSOURCETRANLEVEL);
                objectMapper.MapColumn(ref _rcmsourcetrantype, Columns.RCMSOURCETRANTYPE);
                objectMapper.MapColumn(ref _rcmtrancategory, Columns.RCMTRANCATEGORY);
                objectMapper.MapColumn(ref _rcmproccode, Columns.RCMPROCCODE);
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _rcmstatus, Columns.RCMSTATUS);
                objectMapper.MapColumn(ref _originalbatchnum, Columns.ORIGINALBATCHNUM);
                objectMapper.MapColumn(ref _rcmparentlocation, Columns.RCMPARENTLOCATION);
                objectMapper.MapColumn(ref _rcmpracticeid, Columns.RCMPRACTICEID);
                objectMapper.MapColumn(ref _rcmdivision, Columns.RCMDIVISION);
                objectMapper.MapColumn(ref _rcmbatchtype, Columns.RCMBATCHTYPE);
                objectMapper.MapColumn(ref _rcminvoicelinenumber, Columns.RCMINVOICELINENUMBER);
                objectMapper.MapColumn(ref _rcmtrancode, Columns.RCMTRANCODE);
                objectMapper.MapColumn(ref _rcmsequenceno, Columns.RCMSEQUENCENO);
                objectMapper.MapColumn(ref _rcmbatchnum, Columns.RCMBATCHNUM);
                objectMapper.MapColumn(ref _rcmdetailnum, Columns.RCMDETAILNUM);
                objectMapper.MapColumn(ref _rcmtwhostnum, Columns.RCMTWHOSTNUM);
                objectMapper.MapColumn(ref _rcmglcodecredit, Columns.RCMGLCODECREDIT);
                objectMapper.MapColumn(ref _depositslipnumber, Columns.DEPOSITSLIPNUMBER);
                objectMapper.MapColumn(ref _depositsliplocation, Columns.DEPOSITSLIPLOCATION);
                objectMapper.MapColumn(ref _voidmatchnumber, Columns.VOIDMATCHNUMBER);
                // Last mapping, pairing the DateTime field with the only DateTimeColumn; the list
                // ends at the same column as the definition array.
                objectMapper.MapColumn(ref _voiddate, Columns.VOIDDATE);
            });
        }

        /// <summary>
        /// Left empty, so calling it with any dataSourceName, including null, changes no field on
        /// this object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always reports false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Does nothing beyond what the field initializers already do, so a new instance has
        /// ONBASE_DEFAULT_STRING in each string field, 0 in each long and ONBASE_DEFAULT_DATETIME
        /// in voiddate.
        /// </summary>
        public rcmtwhostdetailext()
        {
        }

        /// <summary>
        /// Builds the table schema that _tableDef stores: 46 column definitions, two single-column
        /// indexes, and the TableDefinition that ties them to this CLR type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of slots filled below (0 through 45). A slot
            // left unassigned would stay null.
            ColumnDefinition[] columns = new ColumnDefinition[46];
            // Each definition names its backing field by the string in Property, not by nameof, so
            // renaming a field would not update it. All 46 entries have IsPrimary and IsIdentity
            // false and MaxNumKey 0.
            columns[0] = new ColumnDefinition("rcmtwhostdtlnum", DataType.INTEGER) { Property = "_rcmtwhostdtlnum", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            // CHAR definitions carry a length as their third argument; INTEGER and DATETIME
            // entries omit it.
            columns[1] = new ColumnDefinition("rcmmerchanttrannumber", DataType.CHAR, 50) { Property = "_rcmmerchanttrannumber", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition("rcmpaymentmethod", DataType.CHAR, 20) { Property = "_rcmpaymentmethod", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition("rcmpaymentmethoddtl", DataType.CHAR, 30) { Property = "_rcmpaymentmethoddtl", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[4] = new ColumnDefinition("rcmtransactionlocation", DataType.CHAR, 50) { Property = "_rcmtransactionlocation", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[5] = new ColumnDefinition("rcmarbatchno", DataType.CHAR, 20) { Property = "_rcmarbatchno", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[6] = new ColumnDefinition("rcmhostbatchstatus", DataType.CHAR, 50) { Property = "_rcmhostbatchstatus", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[7] = new ColumnDefinition("rcmhostbatchtrancount", DataType.INTEGER) { Property = "_rcmhostbatchtrancount", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[8] = new ColumnDefinition("rcmhosttrannumber", DataType.CHAR, 20) { Property = "_rcmhosttrannumber", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[9] = new ColumnDefinition("rcmhostuserid", DataType.CHAR, 50) { Property = "_rcmhostuserid", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[10] = new ColumnDefinition("rcmhostbatchdesc", DataType.CHAR, 48) { Property = "_rcmhostbatchdesc", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[11] = new ColumnDefinition("rcmhostbatchno", DataType.CHAR, 20) { Property = "_rcmhostbatchno", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[12] = new ColumnDefinition("rcmbatchno", DataType.INTEGER) { Property = "_rcmbatchno", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[13] = new ColumnDefinition("rcmgroupnumber", DataType.CHAR, 10) { Property = "_rcmgroupnumber", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[14] = new ColumnDefinition("rcmhostsystemnum", DataType.INTEGER) { Property = "_rcmhostsystemnum", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[15] = new ColumnDefinition("rcmclaimnum", DataType.INTEGER) { Property = "_rcmclaimnum", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[16] = new ColumnDefinition("rcmlocationseq", DataType.CHAR, 100) { Property = "_rcmlocationseq", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[17] = new ColumnDefinition("rcmpostedplancode", DataType.CHAR, 10) { Property = "_rcmpostedplancode", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[18] = new ColumnDefinition("rcmcostcenter", DataType.CHAR, 12) { Property = "_rcmcostcenter", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            // The length of 5 here is the narrowest width shared by several columns (financial
            // class, invoice line number and sequence number).
            columns[19] = new ColumnDefinition("rcmfinancialclass", DataType.CHAR, 5) { Property = "_rcmfinancialclass", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[20] = new ColumnDefinition("rcmglcode", DataType.CHAR, 50) { Property = "_rcmglcode", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[21] = new ColumnDefinition("rcmguarantorname", DataType.CHAR, 100) { Property = "_rcmguarantorname", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[22] = new ColumnDefinition("rcmpayorcode", DataType.CHAR, 6) { Property = "_rcmpayorcode", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[23] = new ColumnDefinition("rcmpayorplan", DataType.CHAR, 20) { Property = "_rcmpayorplan", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            // Length 3, the smallest width in the table together with rcmtrancategory.
            columns[24] = new ColumnDefinition("rcmsourcetranlevel", DataType.CHAR, 3) { Property = "_rcmsourcetranlevel", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[25] = new ColumnDefinition("rcmsourcetrantype", DataType.CHAR, 4) { Property = "_rcmsourcetrantype", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[26] = new ColumnDefinition("rcmtrancategory", DataType.CHAR, 3) { Property = "_rcmtrancategory", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[27] = new ColumnDefinition("rcmproccode", DataType.CHAR, 48) { Property = "_rcmproccode", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[28] = new ColumnDefinition("parsefilenum", DataType.INTEGER) { Property = "_parsefilenum", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[29] = new ColumnDefinition("rcmstatus", DataType.INTEGER) { Property = "_rcmstatus", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[30] = new ColumnDefinition("originalbatchnum", DataType.INTEGER) { Property = "_originalbatchnum", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[31] = new ColumnDefinition("rcmparentlocation", DataType.CHAR, 50) { Property = "_rcmparentlocation", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[32] = new ColumnDefinition("rcmpracticeid", DataType.CHAR, 30) { Property = "_rcmpracticeid", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[33] = new ColumnDefinition("rcmdivision", DataType.CHAR, 30) { Property = "_rcmdivision", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[34] = new ColumnDefinition("rcmbatchtype", DataType.CHAR, 10) { Property = "_rcmbatchtype", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[35] = new ColumnDefinition("rcminvoicelinenumber", DataType.CHAR, 5) { Property = "_rcminvoicelinenumber", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[36] = new ColumnDefinition("rcmtrancode", DataType.CHAR, 20) { Property = "_rcmtrancode", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[37] = new ColumnDefinition("rcmsequenceno", DataType.CHAR, 5) { Property = "_rcmsequenceno", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[38] = new ColumnDefinition("rcmbatchnum", DataType.INTEGER) { Property = "_rcmbatchnum", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[39] = new ColumnDefinition("rcmdetailnum", DataType.INTEGER) { Property = "_rcmdetailnum", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[40] = new ColumnDefinition("rcmtwhostnum", DataType.INTEGER) { Property = "_rcmtwhostnum", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[41] = new ColumnDefinition("rcmglcodecredit", DataType.CHAR, 50) { Property = "_rcmglcodecredit", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[42] = new ColumnDefinition("depositslipnumber", DataType.CHAR, 20) { Property = "_depositslipnumber", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[43] = new ColumnDefinition("depositsliplocation", DataType.CHAR, 20) { Property = "_depositsliplocation", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            columns[44] = new ColumnDefinition("voidmatchnumber", DataType.CHAR, 30) { Property = "_voidmatchnumber", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };
            // The only DATETIME definition; it matches the DateTime field and the DateTimeColumn
            // in Columns.
            columns[45] = new ColumnDefinition("voiddate", DataType.DATETIME) { Property = "_voiddate", IsPrimary = false, IsIdentity =false, MaxNumKey = 0 };

            // Two indexes, each covering a single column and each placed in DbSpace.PRIMARY.
            IndexDefinition[] indexDefs = new IndexDefinition[2];
            // Takes columns[0] by position, which is rcmtwhostdtlnum.
            indexDefs[0] = new IndexDefinition("rcmtwhostdetailext1", new ColumnDefinition[] { columns[0] }, DbSpace.PRIMARY);
            // Takes columns[40] by position, which is rcmtwhostnum. Inserting a column before slot
            // 40 would move this index onto a different column unless the position is updated.
            indexDefs[1] = new IndexDefinition("rcmtwhostdetailext2", new ColumnDefinition[] { columns[40] }, DbSpace.PRIMARY);

            // The table name is given as a literal, along with the column and index arrays,
            // DbSpace.PRIMARY, this class's Type and the string "dranerel", which is passed
            // through as given.
            return new TableDefinition("rcmtwhostdetailext", columns, indexDefs, DbSpace.PRIMARY, typeof(rcmtwhostdetailext), "dranerel");
        }
    }
}
