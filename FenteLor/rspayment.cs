/*
 * Maps one row of the rspayment table onto a serializable data object that keeps one private
 * backing field and one public property per column. Each property setter passes the new value and
 * its column name to the base class's setFieldIfDifferent. InitializeColumns binds the same fields
 * by ref to the typed column objects in Columns for the object mapper. A single static
 * TableDefinition built by initTableDef describes every column, its type and size, the primary key
 * and two indexes, and the Columns entries are created against it by name. SetMaxnumKey assigns
 * the primary key from the key generator only while it is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class rspayment : DataObject
    {
        /// <summary>
        /// The string and date fields start from the shared Default values instead of the language
        /// defaults of null and DateTime.MinValue, so a new object already holds those values
        /// before anything is set. The numeric fields declared further down have no initializers
        /// and start at 0, which is the value SetMaxnumKey reads as no key yet.
        /// </summary>
        private string _rsreceiptui = Default.ONBASE_DEFAULT_STRING;
        private DateTime _paymentdate = Default.ONBASE_DEFAULT_DATETIME;
        private string _checknumber = Default.ONBASE_DEFAULT_STRING;
        private string _cclastfourdigits = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Returns the one static definition shared by every rspayment instance, so all instances
        /// describe the table the same way.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Typed column objects, one per table column. These initializers read the outer class's
        /// static _tableDef, and reading it runs the outer static initialization first if it has
        /// not run yet. Because initTableDef never touches Columns, building the definition does
        /// not loop back into this class.
        /// </summary>
        public static class Columns
        {
                /// <summary>
                /// Each entry is created by name against _tableDef, using the same literal as its
                /// ColumnDefinition in initTableDef and its constant in ColumnNames. Keep all three
                /// in step when renaming a column.
                /// </summary>
                public static readonly IntegerColumn RSRECEIPTNUM
                    = DatabaseColumn.Create<IntegerColumn>("rsreceiptnum", _tableDef);

                public static readonly CharColumn RSRECEIPTUI
                    = DatabaseColumn.Create<CharColumn>("rsreceiptui", _tableDef);

                public static readonly CurrencyColumn AMOUNTDUE
                    = DatabaseColumn.Create<CurrencyColumn>("amountdue", _tableDef);

                public static readonly CurrencyColumn BALANCEDUE
                    = DatabaseColumn.Create<CurrencyColumn>("balancedue", _tableDef);

                public static readonly DateTimeColumn PAYMENTDATE
                    = DatabaseColumn.Create<DateTimeColumn>("paymentdate", _tableDef);

                public static readonly IntegerColumn USERNUM
                    = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

                public static readonly CurrencyColumn CASHPAYMENT
                    = DatabaseColumn.Create<CurrencyColumn>("cashpayment", _tableDef);

                public static readonly CurrencyColumn CHECKPAYMENT
                    = DatabaseColumn.Create<CurrencyColumn>("checkpayment", _tableDef);

                public static readonly CurrencyColumn DEBITAMOUNT
                    = DatabaseColumn.Create<CurrencyColumn>("debitamount", _tableDef);

                public static readonly CurrencyColumn CREDITAMOUNT
                    = DatabaseColumn.Create<CurrencyColumn>("creditamount", _tableDef);

                public static readonly CurrencyColumn CREDITCARDAMOUNT
                    = DatabaseColumn.Create<CurrencyColumn>("creditcardamount", _tableDef);

                public static readonly CharColumn CHECKNUMBER
                    = DatabaseColumn.Create<CharColumn>("checknumber", _tableDef);

                public static readonly IntegerColumn RSACCOUNTNUM
                    = DatabaseColumn.Create<IntegerColumn>("rsaccountnum", _tableDef);

                public static readonly CharColumn CCLASTFOURDIGITS
                    = DatabaseColumn.Create<CharColumn>("cclastfourdigits", _tableDef);

                public static readonly IntegerColumn RECORDERNUM
                    = DatabaseColumn.Create<IntegerColumn>("recordernum", _tableDef);

                public static readonly IntegerColumn PAYMENTSTATUS
                    = DatabaseColumn.Create<IntegerColumn>("paymentstatus", _tableDef);

                /// <summary>
                /// Gathers the sixteen column objects above in declaration order, which is also the
                /// order of the ColumnNames constants, the MapColumn calls and the column
                /// definitions in initTableDef.
                /// </summary>
                public static readonly AllColumns All
                    = DatabaseColumn.Create(new DatabaseColumn[] {
                        RSRECEIPTNUM,
                        RSRECEIPTUI,
                        AMOUNTDUE,
                        BALANCEDUE,
                        PAYMENTDATE,
                        USERNUM,
                        CASHPAYMENT,
                        CHECKPAYMENT,
                        DEBITAMOUNT,
                        CREDITAMOUNT,
                        CREDITCARDAMOUNT,
                        CHECKNUMBER,
                        RSACCOUNTNUM,
                        CCLASTFOURDIGITS,
                        RECORDERNUM,
                        PAYMENTSTATUS,
                    });
        }
		
        /// <summary>
        /// Compile-time string constants holding the same column names, usable where a constant
        /// expression is required, such as attribute arguments or switch labels, unlike the
        /// readonly objects in Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string RSRECEIPTNUM = "rsreceiptnum";
            public const string RSRECEIPTUI = "rsreceiptui";
            public const string AMOUNTDUE = "amountdue";
            public const string BALANCEDUE = "balancedue";
            public const string PAYMENTDATE = "paymentdate";
            public const string USERNUM = "usernum";
            public const string CASHPAYMENT = "cashpayment";
            public const string CHECKPAYMENT = "checkpayment";
            public const string DEBITAMOUNT = "debitamount";
            public const string CREDITAMOUNT = "creditamount";
            public const string CREDITCARDAMOUNT = "creditcardamount";
            public const string CHECKNUMBER = "checknumber";
            public const string RSACCOUNTNUM = "rsaccountnum";
            public const string CCLASTFOURDIGITS = "cclastfourdigits";
            public const string RECORDERNUM = "recordernum";
            public const string PAYMENTSTATUS = "paymentstatus";
        }

        //  Primary Key "rsreceiptnum"
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The primary key is held in a long although its column is declared DataType.Integer;
        /// usernum, rsaccountnum, recordernum and paymentstatus are likewise Integer columns backed
        /// by long fields.
        /// </summary>
        private long _rsreceiptnum;

        public long rsreceiptnum
        {
            get
            {
                return _rsreceiptnum;
            }
            set
            {
                // Setters never assign the field directly. They pass it by ref, with the new value
                // and the column name string, to setFieldIfDifferent in the base class, and that
                // string is the same name used in initTableDef.
                base.setFieldIfDifferent(ref _rsreceiptnum, value, "rsreceiptnum");
            }
        }

        public string rsreceiptui
        {
            get
            {
                 return _rsreceiptui;
            }
            set
            {
                base.setFieldIfDifferent(ref _rsreceiptui, value, "rsreceiptui");
            }
        }

        /// <summary>
        /// Currency columns are backed by decimal fields, which keep amounts exact in base ten;
        /// amountdue, balancedue and the five amount fields below all follow this pattern.
        /// </summary>
        private decimal _amountdue;

        public decimal amountdue
        {
            get
            {
                return _amountdue;
            }
            set
            {
                base.setFieldIfDifferent(ref _amountdue, value, "amountdue");
            }
        }

        private decimal _balancedue;

        public decimal balancedue
        {
            get
            {
                return _balancedue;
            }
            set
            {
                base.setFieldIfDifferent(ref _balancedue, value, "balancedue");
            }
        }

        public DateTime paymentdate
        {
            get
            {
                 return _paymentdate;
            }
            set
            {
                base.setFieldIfDifferent(ref _paymentdate, value, "paymentdate");
            }
        }

        private long _usernum;

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                base.setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        private decimal _cashpayment;

        public decimal cashpayment
        {
            get
            {
                return _cashpayment;
            }
            set
            {
                base.setFieldIfDifferent(ref _cashpayment, value, "cashpayment");
            }
        }

        private decimal _checkpayment;

        public decimal checkpayment
        {
            get
            {
                return _checkpayment;
            }
            set
            {
                base.setFieldIfDifferent(ref _checkpayment, value, "checkpayment");
            }
        }

        private decimal _debitamount;

        public decimal debitamount
        {
            get
            {
                return _debitamount;
            }
            set
            {
                base.setFieldIfDifferent(ref _debitamount, value, "debitamount");
            }
        }

        private decimal _creditamount;

        public decimal creditamount
        {
            get
            {
                return _creditamount;
            }
            set
            {
                base.setFieldIfDifferent(ref _creditamount, value, "creditamount");
            }
        }

        private decimal _creditcardamount;

        public decimal creditcardamount
        {
            get
            {
                return _creditcardamount;
            }
            set
            {
                base.setFieldIfDifferent(ref _creditcardamount, value, "creditcardamount");
            }
        }

        /// <summary>
        /// Kept as a string to match its Character column of length 50 in initTableDef.
        /// </summary>
        public string checknumber
        {
            get
            {
                 return _checknumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _checknumber, value, "checknumber");
            }
        }

        private long _rsaccountnum;

        public long rsaccountnum
        {
            get
            {
                return _rsaccountnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rsaccountnum, value, "rsaccountnum");
            }
        }

        /// <summary>
        /// Backed by a Character column of length 30 in initTableDef; like the other string
        /// properties, it returns the Default string until it is set or mapped.
        /// </summary>
        public string cclastfourdigits
        {
            get
            {
                 return _cclastfourdigits;
            }
            set
            {
                base.setFieldIfDifferent(ref _cclastfourdigits, value, "cclastfourdigits");
            }
        }

        private long _recordernum;

        public long recordernum
        {
            get
            {
                return _recordernum;
            }
            set
            {
                base.setFieldIfDifferent(ref _recordernum, value, "recordernum");
            }
        }

        /// <summary>
        /// Held as a plain long with no values defined or checked in this class, so the setter
        /// passes any long to setFieldIfDifferent.
        /// </summary>
        private long _paymentstatus;

        public long paymentstatus
        {
            get
            {
                return _paymentstatus;
            }
            set
            {
                base.setFieldIfDifferent(ref _paymentstatus, value, "paymentstatus");
            }
        }

        private static string _tableName;
        /// <summary>
        /// Returns the class name via reflection and caches it on first read. It equals the
        /// "rspayment" literal passed to TableDefinition only because the class and the table share
        /// a name, so renaming the class changes this value but not the table definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(rspayment).Name;
                }
                return _tableName;
            }
        }


        /// <summary>
        /// Additoinal logic during initialization of the Object Mapper
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a callback that pairs each private backing field, passed by ref, with its
            // typed column from Columns. Because the fields go by ref, values moved through this
            // pairing bypass the property setters and setFieldIfDifferent. The sixteen calls
            // follow the column order of initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rsreceiptnum, Columns.RSRECEIPTNUM);
                objectMapper.MapColumn(ref _rsreceiptui, Columns.RSRECEIPTUI);
                objectMapper.MapColumn(ref _amountdue, Columns.AMOUNTDUE);
                objectMapper.MapColumn(ref _balancedue, Columns.BALANCEDUE);
                objectMapper.MapColumn(ref _paymentdate, Columns.PAYMENTDATE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _cashpayment, Columns.CASHPAYMENT);
                objectMapper.MapColumn(ref _checkpayment, Columns.CHECKPAYMENT);
                objectMapper.MapColumn(ref _debitamount, Columns.DEBITAMOUNT);
                objectMapper.MapColumn(ref _creditamount, Columns.CREDITAMOUNT);
                objectMapper.MapColumn(ref _creditcardamount, Columns.CREDITCARDAMOUNT);
                objectMapper.MapColumn(ref _checknumber, Columns.CHECKNUMBER);
                objectMapper.MapColumn(ref _rsaccountnum, Columns.RSACCOUNTNUM);
                objectMapper.MapColumn(ref _cclastfourdigits, Columns.CCLASTFOURDIGITS);
                objectMapper.MapColumn(ref _recordernum, Columns.RECORDERNUM);
                objectMapper.MapColumn(ref _paymentstatus, Columns.PAYMENTSTATUS);
            });
        }

        /// <summary>
        /// Generates a new unique key only if Primary Key value = 0
        /// </summary>
        /// <param name="dataSourceName">
        /// The OnBase data source name to associate with these objects
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // 0 is the value a new object gets from field initialization. Example: a new rspayment
            // with rsreceiptnum 0 gets a generated key, while one loaded with rsreceiptnum 57
            // keeps 57. Once a nonzero key has been set, later calls change nothing.
            if (rsreceiptnum == 0)
            {
                // Inside this block the local name shadows the property. The key is requested from
                // KeyGenerator for the given data source and the RSReceiptNum legacy key, then
                // written back through this.rsreceiptnum below.
                var rsreceiptnum = KeyGenerator
                    .GenerateLegacyKey(dataSourceName, LegacyKeys.RSReceiptNum);
                // The this. prefix is required to reach the property past the shadowing local.
                // Assigning through the property sends the new key through setFieldIfDifferent
                // like any other change.
                this.rsreceiptnum = rsreceiptnum;
            }
        }

        // Standard:  rsreceiptnum
        public override bool UseNonStandardKeyGeneration
        {
            // A constant false whatever the data source; the primary key for this type is filled
            // in by SetMaxnumKey.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes the TableDefinition shared object for the rspayment class
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Builds the column list in the same order as Columns and the MapColumn calls. The
            // index definitions below pick columns by array position, so this order matters.
            var columnDefs = new ColumnDefinition[] {

                new ColumnDefinition("rsreceiptnum", DataType.Integer)
                {
                    // Property names the private backing field as a string, so renaming
                    // _rsreceiptnum means updating this string as well. This is the only primary
                    // column and the only one with a nonzero MaxNumKey; every other column uses 0.
                    Property = "_rsreceiptnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 421
                },

                new ColumnDefinition("rsreceiptui", DataType.Character, 50)
                {
                    Property = "_rsreceiptui",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("amountdue", DataType.Currency)
                {
                    Property = "_amountdue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("balancedue", DataType.Currency)
                {
                    Property = "_balancedue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("paymentdate", DataType.DateTime)
                {
                    Property = "_paymentdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("usernum", DataType.Integer)
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("cashpayment", DataType.Currency)
                {
                    Property = "_cashpayment",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("checkpayment", DataType.Currency)
                {
                    Property = "_checkpayment",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("debitamount", DataType.Currency)
                {
                    Property = "_debitamount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("creditamount", DataType.Currency)
                {
                    Property = "_creditamount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("creditcardamount", DataType.Currency)
                {
                    Property = "_creditcardamount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("checknumber", DataType.Character, 50)
                {
                    Property = "_checknumber",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("rsaccountnum", DataType.Integer)
                {
                    Property = "_rsaccountnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("cclastfourdigits", DataType.Character, 30)
                {
                    Property = "_cclastfourdigits",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("recordernum", DataType.Integer)
                {
                    Property = "_recordernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("paymentstatus", DataType.Integer)
                {
                    Property = "_paymentstatus",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }					        
            };
			
            // Indexes refer to columns by position in columnDefs. rspayment1 uses position 0,
            // rsreceiptnum, and rspayment2 uses 4, 1 and 12, which are paymentdate, rsreceiptui
            // and rsaccountnum in that order. Inserting or moving a column definition at or before
            // any of these positions would silently shift which columns the indexes cover.
            var indexDefs = new IndexDefinition[] {
                new IndexDefinition("rspayment1", new ColumnDefinition[] {
                    columnDefs[0]
                    }, DbSpace.user)
                {
                    // Declares the primary key index unique; rspayment2 below sets no IsUnique.
                    IsUnique = true,
                },

                new IndexDefinition("rspayment2", new ColumnDefinition[] {
                    columnDefs[4],
                    columnDefs[1],
                    columnDefs[12]
                    }, DbSpace.user)
            };

            // The table name here is a literal, separate from the reflection-based TableName
            // property. The columns, indexes and storage space above are bundled with
            // typeof(rspayment) into the single definition held by _tableDef.
            return new TableDefinition(
                "rspayment", columnDefs, indexDefs, DbSpace.user, typeof(rspayment), "dranerel" );
        }
    }
}
