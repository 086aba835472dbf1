/*
 * Maps one row of a table of check item endorsements to an object with fourteen backing fields,
 * each exposed through a property and tied to a typed column object. initTableDef builds one
 * static TableDefinition during the type's static initialization. The nested Columns class then
 * makes its column objects from that shared definition, so the definition has to exist before any
 * column is read. InitializeColumns gives the base class a map action that binds every backing
 * field to its column by reference, while property setters send each change through
 * setFieldIfDifferent. The table declares no primary key and SetMaxnumKey generates none.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    //*********************************************
    //Class: check21endorse
    //Description: Stores a list of endorsements applied to check21 item images.
    //*********************************************
    [Serializable]
    public sealed class check21endorse : DataObject
    {
        /// <summary>
        /// Shared by every instance and returned as-is by GetTableDefinition; being static, it is
        /// never part of an instance's serialized state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Reading any member here runs this class's initializers, which read _tableDef and so
        /// first make the outer class finish its own static initialization; initTableDef therefore
        /// builds from literal names and must not refer to Columns, or it would meet a definition
        /// that is still null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn ROUTINGNUMBER = DatabaseColumn.Create<IntegerColumn>("routingnumber", _tableDef);
            public static readonly DateTimeColumn BUSINESSDATE = DatabaseColumn.Create<DateTimeColumn>("businessdate", _tableDef);
            /// <summary>
            /// A NumericColumn rather than an IntegerColumn, because initTableDef declares
            /// sequencenumber as Numeric with precision 20 and scale 0.
            /// </summary>
            public static readonly NumericColumn SEQUENCENUMBER = DatabaseColumn.Create<NumericColumn>("sequencenumber", _tableDef);
            public static readonly CharColumn TRUNCATIONIND = DatabaseColumn.Create<CharColumn>("truncationind", _tableDef);
            public static readonly CharColumn CONVERSIONIND = DatabaseColumn.Create<CharColumn>("conversionind", _tableDef);
            public static readonly CharColumn CORRECTIONIND = DatabaseColumn.Create<CharColumn>("correctionind", _tableDef);
            public static readonly CharColumn RETURNREASON = DatabaseColumn.Create<CharColumn>("returnreason", _tableDef);
            public static readonly CharColumn DEPOSITACCOUNT = DatabaseColumn.Create<CharColumn>("depositaccount", _tableDef);
            public static readonly CharColumn DEPOSITBRANCH = DatabaseColumn.Create<CharColumn>("depositbranch", _tableDef);
            public static readonly CharColumn PAYEENAME = DatabaseColumn.Create<CharColumn>("payeename", _tableDef);
            public static readonly CharColumn USERFIELD = DatabaseColumn.Create<CharColumn>("userfield", _tableDef);
            public static readonly IntegerColumn BANKTYPE = DatabaseColumn.Create<IntegerColumn>("banktype", _tableDef);
            public static readonly IntegerColumn RECORDNUMBER = DatabaseColumn.Create<IntegerColumn>("recordnumber", _tableDef);
            /// <summary>
            /// All lists the fourteen columns in the same order as the definitions in initTableDef
            /// and the MapColumn calls in InitializeColumns; a new column has to be added in step
            /// to all three.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                              ITEMNUM,
              ROUTINGNUMBER,
              BUSINESSDATE,
              SEQUENCENUMBER,
              TRUNCATIONIND,
              CONVERSIONIND,
              CORRECTIONIND,
              RETURNREASON,
              DEPOSITACCOUNT,
              DEPOSITBRANCH,
              PAYEENAME,
              USERFIELD,
              BANKTYPE,
              RECORDNUMBER
            );
        }

        /// <summary>
        /// Compile-time copies of the column names used in Columns and initTableDef; since const
        /// text is copied into every assembly that uses it, a change here reaches such callers only
        /// after they are rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string ROUTINGNUMBER = "routingnumber";
            public const string BUSINESSDATE = "businessdate";
            public const string SEQUENCENUMBER = "sequencenumber";
            public const string TRUNCATIONIND = "truncationind";
            public const string CONVERSIONIND = "conversionind";
            public const string CORRECTIONIND = "correctionind";
            public const string RETURNREASON = "returnreason";
            public const string DEPOSITACCOUNT = "depositaccount";
            public const string DEPOSITBRANCH = "depositbranch";
            public const string PAYEENAME = "payeename";
            public const string USERFIELD = "userfield";
            public const string BANKTYPE = "banktype";
            public const string RECORDNUMBER = "recordnumber";
        }

        /// <summary>
        /// Every instance returns the same shared definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        private long _itemnum;
        /// <summary>
        /// Item Number
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                // Each setter hands the backing field by reference, the new value and the column's
                // name as spelled in ColumnNames to setFieldIfDifferent, instead of assigning the
                // field directly.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }
        private long _routingnumber;
        /// <summary>
        /// check21 routing (ABA) number
        /// </summary>
        public long routingnumber
        {
            get
            {
                return _routingnumber;
            }
            set
            {
                setFieldIfDifferent(ref _routingnumber, value, "routingnumber");
            }
        }
        /// <summary>
        /// Starts from the shared default date rather than DateTime.MinValue, just as each string
        /// field starts from the shared default string; the long fields and the decimal start at
        /// zero.
        /// </summary>
        private DateTime _businessdate = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// The business date.
        /// </summary>
        public DateTime businessdate
        {
            get
            {
                return _businessdate;
            }
            set
            {
                setFieldIfDifferent(ref _businessdate, value, "businessdate");
            }
        }
        /// <summary>
        /// Kept as decimal, not long: with precision 20 and scale 0 the column holds whole numbers
        /// of up to 20 digits, while long tops out at 9,223,372,036,854,775,807, which has 19
        /// digits; a value such as 10,000,000,000,000,000,000 fits here but would overflow a long.
        /// </summary>
        private decimal _sequencenumber;
        /// <summary>
        /// Number which is inventoried in sequential order per routing number and business date.
        /// </summary>
        public decimal sequencenumber
        {
            get
            {
                return _sequencenumber;
            }
            set
            {
                setFieldIfDifferent(ref _sequencenumber, value, "sequencenumber");
            }
        }
        /// <summary>
        /// Declared in initTableDef as CHAR of width 1, as are conversionind and correctionind;
        /// returnreason is 2 wide, depositbranch 5, payeename and userfield 15, and depositaccount
        /// 18.
        /// </summary>
        private string _truncationind = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Truncation Indicator representing whether the item has been truncated
        ///           [" "] = " "
        ///           ["T"] = "T"
        /// </summary>
        public string truncationind
        {
            get
            {
                return _truncationind;
            }
            set
            {
                setFieldIfDifferent(ref _truncationind, value, "truncationind");
            }
        }
        private string _conversionind = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Conversion Indicator representing whether the item has been converted to an electronic item
        ///           [" "] = "Not Converted"
        ///           ["B"] = "Source Document"
        ///           ["E"] = "Electronic Returned Check"
        ///           ["F"] = "Case 2 , Items created from non MICR data"
        /// </summary>
        public string conversionind
        {
            get
            {
                return _conversionind;
            }
            set
            {
                setFieldIfDifferent(ref _conversionind, value, "conversionind");
            }
        }
        private string _correctionind = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// 'S' = Stale Dated
        /// </summary>
        public string correctionind
        {
            get
            {
                return _correctionind;
            }
            set
            {
                setFieldIfDifferent(ref _correctionind, value, "correctionind");
            }
        }
        private string _returnreason = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Return Reason Code
        /// </summary>
        public string returnreason
        {
            get
            {
                return _returnreason;
            }
            set
            {
                setFieldIfDifferent(ref _returnreason, value, "returnreason");
            }
        }
        private string _depositaccount = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Deposit Account Information
        /// </summary>
        public string depositaccount
        {
            get
            {
                return _depositaccount;
            }
            set
            {
                setFieldIfDifferent(ref _depositaccount, value, "depositaccount");
            }
        }
        private string _depositbranch = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Depositary Bank Branch Code of the bank origin
        /// </summary>
        public string depositbranch
        {
            get
            {
                return _depositbranch;
            }
            set
            {
                setFieldIfDifferent(ref _depositbranch, value, "depositbranch");
            }
        }
        private string _payeename = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// 	Payee at another Bank".
        /// </summary>
        public string payeename
        {
            get
            {
                return _payeename;
            }
            set
            {
                setFieldIfDifferent(ref _payeename, value, "payeename");
            }
        }
        private string _userfield = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// 'E' = Endorsed
        /// </summary>
        public string userfield
        {
            get
            {
                return _userfield;
            }
            set
            {
                setFieldIfDifferent(ref _userfield, value, "userfield");
            }
        }
        /// <summary>
        /// Held as a plain long; nothing in this class reads or interprets the codes listed in the
        /// summary.
        /// </summary>
        private long _banktype;
        /// <summary>
        /// Bank Type (0 unknown, 1 sending, 2 depository, 3 to-be-deposited, 4 endpoint, 5 fiduciary, 6 issuing, 7 payable through)
        /// </summary>
        public long banktype
        {
            get
            {
                return _banktype;
            }
            set
            {
                setFieldIfDifferent(ref _banktype, value, "banktype");
            }
        }
        /// <summary>
        /// Filled like every other field through setFieldIfDifferent; nothing in this class
        /// computes it.
        /// </summary>
        private long _recordnumber;
        /// <summary>
        /// Record Number (set via SID to the location of the endorsement as it appears in the data.
        /// </summary>
        public long recordnumber
        {
            get
            {
                return _recordnumber;
            }
            set
            {
                setFieldIfDifferent(ref _recordnumber, value, "recordnumber");
            }
        }
        /// <summary>
        /// Cache behind TableName; null until the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The table name
        /// </summary>
        public static string TableName
        {
            // Computed from the class name on first read and then reused; it equals the literal
            // table name passed in initTableDef only while the class keeps the name
            // check21endorse. Two threads reading it at once may both compute it, but both store
            // the same text.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(check21endorse).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The lambda captures this instance, so whenever the mapper runs it, values move straight
        /// into and out of this object's backing fields, bypassing the property setters and
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // One MapColumn call per field, in the same order as Columns.All; each field's
                // type matches its column type, long for integer, DateTime for the date, decimal
                // for numeric and string for char.
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _routingnumber, Columns.ROUTINGNUMBER);
                objectMapper.MapColumn(ref _businessdate, Columns.BUSINESSDATE);
                objectMapper.MapColumn(ref _sequencenumber, Columns.SEQUENCENUMBER);
                objectMapper.MapColumn(ref _truncationind, Columns.TRUNCATIONIND);
                objectMapper.MapColumn(ref _conversionind, Columns.CONVERSIONIND);
                objectMapper.MapColumn(ref _correctionind, Columns.CORRECTIONIND);
                objectMapper.MapColumn(ref _returnreason, Columns.RETURNREASON);
                objectMapper.MapColumn(ref _depositaccount, Columns.DEPOSITACCOUNT);
                objectMapper.MapColumn(ref _depositbranch, Columns.DEPOSITBRANCH);
                objectMapper.MapColumn(ref _payeename, Columns.PAYEENAME);
                objectMapper.MapColumn(ref _userfield, Columns.USERFIELD);
                objectMapper.MapColumn(ref _banktype, Columns.BANKTYPE);
                objectMapper.MapColumn(ref _recordnumber, Columns.RECORDNUMBER);
            });
        }

        /// <summary>
        /// Left empty: no column is marked primary and every MaxNumKey is 0, so no field, itemnum
        /// included, is filled in automatically here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        public override bool UseNonStandardKeyGeneration => false;



        /// <summary>
        /// Column positions in this array matter, because later steps pick columns by index: 0 is
        /// itemnum and 3 is sequencenumber, so inserting or moving an entry would attach the
        /// precision or the index to the wrong column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new[] {
            new ColumnDefinition("itemnum", DataType.INTEGER) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("routingnumber", DataType.INTEGER) { Property = "_routingnumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("businessdate", DataType.DATETIME) { Property = "_businessdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("sequencenumber", DataType.Numeric) { Property = "_sequencenumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("truncationind", DataType.CHAR, 1L) { Property = "_truncationind", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("conversionind", DataType.CHAR, 1L) { Property = "_conversionind", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("correctionind", DataType.CHAR, 1L) { Property = "_correctionind", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("returnreason", DataType.CHAR, 2L) { Property = "_returnreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("depositaccount", DataType.CHAR, 18L) { Property = "_depositaccount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("depositbranch", DataType.CHAR, 5L) { Property = "_depositbranch", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("payeename", DataType.CHAR, 15L) { Property = "_payeename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("userfield", DataType.CHAR, 15L) { Property = "_userfield", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("banktype", DataType.INTEGER) { Property = "_banktype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("recordnumber", DataType.INTEGER) { Property = "_recordnumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // Gives sequencenumber, at index 3, precision 20 and scale 0, the whole-number range
            // that the decimal property is sized for.
            columns[3].SetPrecisionAndScale(20, 0);
            // A single index, check21endorse1, over itemnum alone at index 0; since itemnum is not
            // primary, several endorsement rows may carry the same item number.
            var indexes = new[] {
            new IndexDefinition("check21endorse1", new[] { columns[0] }, DbSpace.TABLE),
            };
            // The table sits in the "dranerel" schema, in the TABLE space.
            return new TableDefinition("check21endorse", columns, indexes, DbSpace.TABLE, typeof(check21endorse), "dranerel");
        }
    }
}
