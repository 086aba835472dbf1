/*
 * Maps one row of the rcmcaptureclaimdetail table onto a serializable object. Twenty private
 * fields hold the row. The public properties read those fields and send every write through
 * setFieldIfDifferent together with the column name, while InitializeColumns binds the same fields
 * by ref for loading. The schema is built once by initTableDef into the static _tableDef;
 * GetTableDefinition returns that definition to every instance, and the Columns handles are
 * created against it. A new row keeps clmdetailitemnum at 0 until SetMaxnumKey fills it from a
 * counter for the given data source.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Table mapping for one captured claim line item: service dates, procedure, diagnosis and
    /// explanation codes, units and the money amounts. Rows are keyed by clmdetailitemnum and
    /// grouped under a claim through claimitemnum.
    /// </summary>
    [Serializable]
    public sealed class rcmcaptureclaimdetail : Meldanix.Data.DataObject
    {
        #region Private Fields

        /// <summary>
        /// Left at the long default of 0 because the constructor sets no key; the key is filled in
        /// later by SetMaxnumKey or by a caller.
        /// </summary>
        private long _clmdetailitemnum;
        private long _itempagenum;
        /// <summary>
        /// Declared without IsUnique in index rcmcaptureclaimdetail2, so many detail rows may carry
        /// the same value here.
        /// </summary>
        private long _claimitemnum;
        /// <summary>
        /// Unset dates and strings start at the shared defaults rather than at DateTime.MinValue or
        /// null, so a new row always writes the common placeholder values.
        /// </summary>
        private DateTime _dateofservicebegin = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateofserviceend = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _procedurecode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _proceduredescription = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// A long mapped to an Integer column, so fractional units cannot be held. The setter
        /// places no range on it, so 0 and negative counts are stored as given.
        /// </summary>
        private long _unitcount;
        private string _explanationcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _diagnosiscode = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Money fields start at decimal 0 rather than at a shared placeholder, unlike the dates
        /// and strings above.
        /// </summary>
        private decimal _billedamount;
        private decimal _discountamount;
        private decimal _allowedamount;
        private decimal _deductibleamount;
        private decimal _patientamount;
        private decimal _paidamount;
        private decimal _deniedamount;
        private decimal _coinsuranceamount;
        private decimal _copayamount;
        private string _modifierdata = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Adds nothing to the base constructor. Field initializers run before the base
        /// constructor, so a new object already holds the placeholder dates and strings before any
        /// property is set.
        /// </summary>
        public rcmcaptureclaimdetail() : base()
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Setting a nonzero value here by hand pre-empts SetMaxnumKey. A later call sees the
        /// nonzero value and keeps it instead of drawing a generated key.
        /// </summary>
        public long clmdetailitemnum
        {
            get { return this._clmdetailitemnum; }
            // setFieldIfDifferent receives the column name, so a changed value marks only that
            // column for update. The string passed must match the column name.
            set { this.setFieldIfDifferent(ref this._clmdetailitemnum, value, "clmdetailitemnum"); }
        }

        public long itempagenum
        {
            get { return this._itempagenum; }
            set { this.setFieldIfDifferent(ref this._itempagenum, value, "itempagenum"); }
        }

        public long claimitemnum
        {
            get { return this._claimitemnum; }
            set { this.setFieldIfDifferent(ref this._claimitemnum, value, "claimitemnum"); }
        }

        /// <summary>
        /// The setters do not compare begin with end, and each date is stored exactly as given.
        /// </summary>
        public DateTime dateofservicebegin
        {
            get { return this._dateofservicebegin; }
            set { this.setFieldIfDifferent(ref this._dateofservicebegin, value, "dateofservicebegin"); }
        }

        public DateTime dateofserviceend
        {
            get { return this._dateofserviceend; }
            set { this.setFieldIfDifferent(ref this._dateofserviceend, value, "dateofserviceend"); }
        }

        /// <summary>
        /// The setter does not trim or check length itself. The 20-character size is declared only
        /// as a column property in initTableDef.
        /// </summary>
        public string procedurecode
        {
            get { return this._procedurecode; }
            set { this.setFieldIfDifferent(ref this._procedurecode, value, "procedurecode"); }
        }

        public string proceduredescription
        {
            get { return this._proceduredescription; }
            set { this.setFieldIfDifferent(ref this._proceduredescription, value, "proceduredescription"); }
        }

        public long unitcount
        {
            get { return this._unitcount; }
            set { this.setFieldIfDifferent(ref this._unitcount, value, "unitcount"); }
        }

        public string explanationcode
        {
            get { return this._explanationcode; }
            set { this.setFieldIfDifferent(ref this._explanationcode, value, "explanationcode"); }
        }

        public string diagnosiscode
        {
            get { return this._diagnosiscode; }
            set { this.setFieldIfDifferent(ref this._diagnosiscode, value, "diagnosiscode"); }
        }

        /// <summary>
        /// Each amount is stored on its own, and no setter derives one amount from another. Billed,
        /// discount, allowed, paid, denied and the patient shares agree with each other only as far
        /// as the caller makes them.
        /// </summary>
        public decimal billedamount
        {
            get { return this._billedamount; }
            set { this.setFieldIfDifferent(ref this._billedamount, value, "billedamount"); }
        }

        public decimal discountamount
        {
            get { return this._discountamount; }
            set { this.setFieldIfDifferent(ref this._discountamount, value, "discountamount"); }
        }

        public decimal allowedamount
        {
            get { return this._allowedamount; }
            set { this.setFieldIfDifferent(ref this._allowedamount, value, "allowedamount"); }
        }

        public decimal deductibleamount
        {
            get { return this._deductibleamount; }
            set { this.setFieldIfDifferent(ref this._deductibleamount, value, "deductibleamount"); }
        }

        public decimal patientamount
        {
            get { return this._patientamount; }
            set { this.setFieldIfDifferent(ref this._patientamount, value, "patientamount"); }
        }

        public decimal paidamount
        {
            get { return this._paidamount; }
            set { this.setFieldIfDifferent(ref this._paidamount, value, "paidamount"); }
        }

        public decimal deniedamount
        {
            get { return this._deniedamount; }
            set { this.setFieldIfDifferent(ref this._deniedamount, value, "deniedamount"); }
        }

        public decimal coinsuranceamount
        {
            get { return this._coinsuranceamount; }
            set { this.setFieldIfDifferent(ref this._coinsuranceamount, value, "coinsuranceamount"); }
        }

        public decimal copayamount
        {
            get { return this._copayamount; }
            set { this.setFieldIfDifferent(ref this._copayamount, value, "copayamount"); }
        }

        /// <summary>
        /// Declared with length 50 in initTableDef, which is wider than the 20 characters of the
        /// code columns.
        /// </summary>
        public string modifierdata
        {
            get { return this._modifierdata; }
            set { this.setFieldIfDifferent(ref this._modifierdata, value, "modifierdata"); }
        }

        /// <summary>
        /// Hides the base TableName with this type's own name. The name is computed once and then
        /// cached in _tableName.
        /// </summary>
        public new static string TableName
        {
            // Being static and declared with new, this member is reached as
            // rcmcaptureclaimdetail.TableName. Reading TableName through the base type name gets
            // the base member instead. The stored text equals the table name passed to
            // TableDefinition in initTableDef.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmcaptureclaimdetail).Name;
                }
                return _tableName;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns the static definition built once by initTableDef, so all instances share one
        /// TableDefinition object and none builds its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The MapColumn calls follow the same column order as initTableDef and Columns.All, so the
        /// three lists can be checked side by side when a column is added.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is mapped by ref, so loading a row writes directly into the backing
            // fields and skips setFieldIfDifferent. A load therefore does not mark the object as
            // changed.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._clmdetailitemnum, rcmcaptureclaimdetail.Columns.CLMDETAILITEMNUM);
                objectMapper.MapColumn(ref this._itempagenum, rcmcaptureclaimdetail.Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref this._claimitemnum, rcmcaptureclaimdetail.Columns.CLAIMITEMNUM);
                objectMapper.MapColumn(ref this._dateofservicebegin, rcmcaptureclaimdetail.Columns.DATEOFSERVICEBEGIN);
                objectMapper.MapColumn(ref this._dateofserviceend, rcmcaptureclaimdetail.Columns.DATEOFSERVICEEND);
                objectMapper.MapColumn(ref this._procedurecode, rcmcaptureclaimdetail.Columns.PROCEDURECODE);
                objectMapper.MapColumn(ref this._proceduredescription, rcmcaptureclaimdetail.Columns.PROCEDUREDESCRIPTION);
                objectMapper.MapColumn(ref this._unitcount, rcmcaptureclaimdetail.Columns.UNITCOUNT);
                objectMapper.MapColumn(ref this._explanationcode, rcmcaptureclaimdetail.Columns.EXPLANATIONCODE);
                objectMapper.MapColumn(ref this._diagnosiscode, rcmcaptureclaimdetail.Columns.DIAGNOSISCODE);
                objectMapper.MapColumn(ref this._billedamount, rcmcaptureclaimdetail.Columns.BILLEDAMOUNT);
                objectMapper.MapColumn(ref this._discountamount, rcmcaptureclaimdetail.Columns.DISCOUNTAMOUNT);
                objectMapper.MapColumn(ref this._allowedamount, rcmcaptureclaimdetail.Columns.ALLOWEDAMOUNT);
                objectMapper.MapColumn(ref this._deductibleamount, rcmcaptureclaimdetail.Columns.DEDUCTIBLEAMOUNT);
                objectMapper.MapColumn(ref this._patientamount, rcmcaptureclaimdetail.Columns.PATIENTAMOUNT);
                objectMapper.MapColumn(ref this._paidamount, rcmcaptureclaimdetail.Columns.PAIDAMOUNT);
                objectMapper.MapColumn(ref this._deniedamount, rcmcaptureclaimdetail.Columns.DENIEDAMOUNT);
                objectMapper.MapColumn(ref this._coinsuranceamount, rcmcaptureclaimdetail.Columns.COINSURANCEAMOUNT);
                objectMapper.MapColumn(ref this._copayamount, rcmcaptureclaimdetail.Columns.COPAYAMOUNT);
                objectMapper.MapColumn(ref this._modifierdata, rcmcaptureclaimdetail.Columns.MODIFIERDATA);
            });
        }

        /// <summary>
        /// Assigns a key only while clmdetailitemnum is still 0, so a row that already has a key
        /// keeps it when this is called again. Zero therefore means "not yet keyed" and is never
        /// kept as a real key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // For a new row the key is 0, so it takes the generated value, for example 500. A
            // second call then sees 500 and leaves it unchanged. The assignment goes through the
            // property, so the new key passes through setFieldIfDifferent like any other edit.
            if (this.clmdetailitemnum == 0)
            {
                // The generated key comes from the counter named by LegacyKeys.ClaimDetailItemNum
                // for the given data source, so every data source has its own sequence of keys.
                this.clmdetailitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClaimDetailItemNum);
            }
        }

        #endregion Public Methods

        #region Schema Definition

        /// <summary>
        /// Set by a static field initializer, so the definition exists once the type is
        /// initialized. The Columns handles read this field, so their first use triggers that
        /// initialization before they bind.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        /// <summary>
        /// Static field initializers in this class run in textual order. All must therefore stay
        /// below the column handles it lists; if moved above them, it would capture null entries.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column handle is bound to _tableDef, so the names here must match the
            /// ColumnDefinition names in initTableDef exactly, or the lookup finds no column.
            /// </summary>
            public readonly static Meldanix.Data.IntegerColumn CLMDETAILITEMNUM = DatabaseColumn.Create<IntegerColumn>("clmdetailitemnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn CLAIMITEMNUM = DatabaseColumn.Create<IntegerColumn>("claimitemnum", _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn DATEOFSERVICEBEGIN = DatabaseColumn.Create<DateTimeColumn>("dateofservicebegin", _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn DATEOFSERVICEEND = DatabaseColumn.Create<DateTimeColumn>("dateofserviceend", _tableDef);
            public readonly static Meldanix.Data.CharColumn PROCEDURECODE = DatabaseColumn.Create<CharColumn>("procedurecode", _tableDef);
            public readonly static Meldanix.Data.CharColumn PROCEDUREDESCRIPTION = DatabaseColumn.Create<CharColumn>("proceduredescription", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn UNITCOUNT = DatabaseColumn.Create<IntegerColumn>("unitcount", _tableDef);
            public readonly static Meldanix.Data.CharColumn EXPLANATIONCODE = DatabaseColumn.Create<CharColumn>("explanationcode", _tableDef);
            public readonly static Meldanix.Data.CharColumn DIAGNOSISCODE = DatabaseColumn.Create<CharColumn>("diagnosiscode", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn BILLEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("billedamount", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn DISCOUNTAMOUNT = DatabaseColumn.Create<CurrencyColumn>("discountamount", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn ALLOWEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("allowedamount", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn DEDUCTIBLEAMOUNT = DatabaseColumn.Create<CurrencyColumn>("deductibleamount", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn PATIENTAMOUNT = DatabaseColumn.Create<CurrencyColumn>("patientamount", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn PAIDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("paidamount", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn DENIEDAMOUNT = DatabaseColumn.Create<CurrencyColumn>("deniedamount", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn COINSURANCEAMOUNT = DatabaseColumn.Create<CurrencyColumn>("coinsuranceamount", _tableDef);
            public readonly static Meldanix.Data.CurrencyColumn COPAYAMOUNT = DatabaseColumn.Create<CurrencyColumn>("copayamount", _tableDef);
            public readonly static Meldanix.Data.CharColumn MODIFIERDATA = DatabaseColumn.Create<CharColumn>("modifierdata", _tableDef);

            /// <summary>
            /// Keep this list in the same order and with the same members as the table definition,
            /// so that select-all queries and the mapper agree on every column.
            /// </summary>
            public readonly static Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                CLMDETAILITEMNUM,
                ITEMPAGENUM,
                CLAIMITEMNUM,
                DATEOFSERVICEBEGIN,
                DATEOFSERVICEEND,
                PROCEDURECODE,
                PROCEDUREDESCRIPTION,
                UNITCOUNT,
                EXPLANATIONCODE,
                DIAGNOSISCODE,
                BILLEDAMOUNT,
                DISCOUNTAMOUNT,
                ALLOWEDAMOUNT,
                DEDUCTIBLEAMOUNT,
                PATIENTAMOUNT,
                PAIDAMOUNT,
                DENIEDAMOUNT,
                COINSURANCEAMOUNT,
                COPAYAMOUNT,
                MODIFIERDATA,
            });
        }

        /// <summary>
        /// Compile-time constants with the same strings as the Columns handles. Because they are
        /// const, they can be used where a constant is required, such as attribute arguments or
        /// switch cases. Renaming a column means changing it here, in Columns, in the setter and in
        /// initTableDef together.
        /// </summary>
        public static class ColumnNames
        {
            public const string CLMDETAILITEMNUM = "clmdetailitemnum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string CLAIMITEMNUM = "claimitemnum";
            public const string DATEOFSERVICEBEGIN = "dateofservicebegin";
            public const string DATEOFSERVICEEND = "dateofserviceend";
            public const string PROCEDURECODE = "procedurecode";
            public const string PROCEDUREDESCRIPTION = "proceduredescription";
            public const string UNITCOUNT = "unitcount";
            public const string EXPLANATIONCODE = "explanationcode";
            public const string DIAGNOSISCODE = "diagnosiscode";
            public const string BILLEDAMOUNT = "billedamount";
            public const string DISCOUNTAMOUNT = "discountamount";
            public const string ALLOWEDAMOUNT = "allowedamount";
            public const string DEDUCTIBLEAMOUNT = "deductibleamount";
            public const string PATIENTAMOUNT = "patientamount";
            public const string PAIDAMOUNT = "paidamount";
            public const string DENIEDAMOUNT = "deniedamount";
            public const string COINSURANCEAMOUNT = "coinsuranceamount";
            public const string COPAYAMOUNT = "copayamount";
            public const string MODIFIERDATA = "modifierdata";
        }

        /// <summary>
        /// Keys come from the standard generator path that SetMaxnumKey uses, not from a custom
        /// scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Called once from the _tableDef initializer. It builds one ColumnDefinition per field in
        /// field order, then the two indexes, then the table that ties them to this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Primary key, and unique through index rcmcaptureclaimdetail1. MaxNumKey ties the
            // column to the counter that SetMaxnumKey draws from.
            var _column_CLMDETAILITEMNUM = new ColumnDefinition("clmdetailitemnum", DataType.Integer)
            {
                Property = "_clmdetailitemnum",
                IsPrimary = true,
                MaxNumKey = 1083,
            };
            // Property names the private backing field, underscore included, not the public
            // property. Renaming a field therefore requires changing this string as well.
            var _column_ITEMPAGENUM = new ColumnDefinition("itempagenum", DataType.Integer)
            {
                Property = "_itempagenum",
            };
            var _column_CLAIMITEMNUM = new ColumnDefinition("claimitemnum", DataType.Integer)
            {
                Property = "_claimitemnum",
            };
            var _column_DATEOFSERVICEBEGIN = new ColumnDefinition("dateofservicebegin", DataType.DateTime)
            {
                Property = "_dateofservicebegin",
            };
            var _column_DATEOFSERVICEEND = new ColumnDefinition("dateofserviceend", DataType.DateTime)
            {
                Property = "_dateofserviceend",
            };
            // Procedure, explanation and diagnosis codes are limited to 20 characters, and
            // modifierdata to 50. The length checks here must stay in step with the database
            // columns.
            var _column_PROCEDURECODE = new ColumnDefinition("procedurecode", DataType.StringFixedLength, 20)
            {
                Property = "_procedurecode",
            };
            // The description is declared with 255 characters, far wider than the 20 allowed for
            // the code columns.
            var _column_PROCEDUREDESCRIPTION = new ColumnDefinition("proceduredescription", DataType.StringFixedLength, 255)
            {
                Property = "_proceduredescription",
            };
            // Uses the same Integer type as the key columns, matching the long backing field.
            var _column_UNITCOUNT = new ColumnDefinition("unitcount", DataType.Integer)
            {
                Property = "_unitcount",
            };
            var _column_EXPLANATIONCODE = new ColumnDefinition("explanationcode", DataType.StringFixedLength, 20)
            {
                Property = "_explanationcode",
            };
            var _column_DIAGNOSISCODE = new ColumnDefinition("diagnosiscode", DataType.StringFixedLength, 20)
            {
                Property = "_diagnosiscode",
            };
            // All money amounts are stored as Currency and held as decimal in memory, so no
            // rounding from binary floating point enters these sums.
            var _column_BILLEDAMOUNT = new ColumnDefinition("billedamount", DataType.Currency)
            {
                Property = "_billedamount",
            };
            var _column_DISCOUNTAMOUNT = new ColumnDefinition("discountamount", DataType.Currency)
            {
                Property = "_discountamount",
            };
            var _column_ALLOWEDAMOUNT = new ColumnDefinition("allowedamount", DataType.Currency)
            {
                Property = "_allowedamount",
            };
            var _column_DEDUCTIBLEAMOUNT = new ColumnDefinition("deductibleamount", DataType.Currency)
            {
                Property = "_deductibleamount",
            };
            var _column_PATIENTAMOUNT = new ColumnDefinition("patientamount", DataType.Currency)
            {
                Property = "_patientamount",
            };
            var _column_PAIDAMOUNT = new ColumnDefinition("paidamount", DataType.Currency)
            {
                Property = "_paidamount",
            };
            var _column_DENIEDAMOUNT = new ColumnDefinition("deniedamount", DataType.Currency)
            {
                Property = "_deniedamount",
            };
            var _column_COINSURANCEAMOUNT = new ColumnDefinition("coinsuranceamount", DataType.Currency)
            {
                Property = "_coinsuranceamount",
            };
            var _column_COPAYAMOUNT = new ColumnDefinition("copayamount", DataType.Currency)
            {
                Property = "_copayamount",
            };
            var _column_MODIFIERDATA = new ColumnDefinition("modifierdata", DataType.StringFixedLength, 50)
            {
                Property = "_modifierdata",
            };
            // Only rcmcaptureclaimdetail1 sets IsUnique. rcmcaptureclaimdetail2 on claimitemnum
            // lets many lines share one claim value, and both indexes sit in DbSpace.DEFAULT.
            var _indexes = new IndexDefinition[]
            {
                new IndexDefinition("rcmcaptureclaimdetail1", new ColumnDefinition[] { _column_CLMDETAILITEMNUM }, DbSpace.DEFAULT)
                {
                    IsUnique = true,
                },
                new IndexDefinition("rcmcaptureclaimdetail2", new ColumnDefinition[] { _column_CLAIMITEMNUM }, DbSpace.DEFAULT),
            };
            // Created in the default space under the dranerel owner. Each entry in this column list
            // needs a matching handle in Columns and a matching mapping in InitializeColumns.
            var _tableDef = new TableDefinition(
                "rcmcaptureclaimdetail",
                new ColumnDefinition[] {
                    _column_CLMDETAILITEMNUM,
                    _column_ITEMPAGENUM,
                    _column_CLAIMITEMNUM,
                    _column_DATEOFSERVICEBEGIN,
                    _column_DATEOFSERVICEEND,
                    _column_PROCEDURECODE,
                    _column_PROCEDUREDESCRIPTION,
                    _column_UNITCOUNT,
                    _column_EXPLANATIONCODE,
                    _column_DIAGNOSISCODE,
                    _column_BILLEDAMOUNT,
                    _column_DISCOUNTAMOUNT,
                    _column_ALLOWEDAMOUNT,
                    _column_DEDUCTIBLEAMOUNT,
                    _column_PATIENTAMOUNT,
                    _column_PAIDAMOUNT,
                    _column_DENIEDAMOUNT,
                    _column_COINSURANCEAMOUNT,
                    _column_COPAYAMOUNT,
                    _column_MODIFIERDATA,
            }, _indexes, DbSpace.DEFAULT, typeof(rcmcaptureclaimdetail), "dranerel");
            // This local _tableDef hides the static field of the same name. The static field
            // receives the definition only through this return value.
            return _tableDef;
        }
    }
}
