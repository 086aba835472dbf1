/*
 * Maps one table row to an object: 26 private fields, each exposed through a property and bound to
 * a like-named column. A shared static TableDefinition, built once by initTableDef, supplies
 * column types, lengths, the primary key and three indexes. The nested Columns class builds typed
 * column objects from that definition, and InitializeColumns ties each field to its column by
 * reference. Before an insert, SetMaxnumKey fills the plb835num key from KeyGenerator, but only
 * while it is still 0, so a key that is already set is never replaced.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Sealed and marked serializable; every persisted value lives in an instance field, and the
    /// table definition is kept in static state shared by all instances.
    /// </summary>
    [Serializable()]
    public sealed class x12n835plb : DataObject
    {
        #region Members

        /// <summary>
        /// Integer columns here (batchnum, st835num, segposition, setposition) start at 0 because
        /// they have no initializer; the constructor leaves them that way.
        /// </summary>
        private long _batchnum;
        private long _st835num;
        /// <summary>
        /// String fields start at the library's default string constant rather than null, so a new
        /// object that is never loaded still holds that value.
        /// </summary>
        private string _loopid = Default.ONBASE_DEFAULT_STRING;
        private long _segposition;
        private long _setposition;
        private string _plb01provider = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The date starts at the library's default DateTime constant, not DateTime.MinValue,
        /// unless the two happen to be the same.
        /// </summary>
        private System.DateTime _plb02date = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Reason and ref fields come in five matching pairs (031/032 through 131/132), and each
        /// pair is followed by an amount field; the same grouping is kept in the column arrays
        /// below.
        /// </summary>
        private string _plb031reason = Default.ONBASE_DEFAULT_STRING;
        private string _plb032ref = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Decimal amount fields have no initializer, so they start at 0m and map to Currency
        /// columns.
        /// </summary>
        private decimal _plb04amount;
        private string _plb051reason = Default.ONBASE_DEFAULT_STRING;
        private string _plb052ref = Default.ONBASE_DEFAULT_STRING;
        private decimal _plb06amount;
        private string _plb071reason = Default.ONBASE_DEFAULT_STRING;
        private string _plb072ref = Default.ONBASE_DEFAULT_STRING;
        private decimal _plb08amount;
        private string _plb091reason = Default.ONBASE_DEFAULT_STRING;
        private string _plb092ref = Default.ONBASE_DEFAULT_STRING;
        private decimal _plb10amount;
        private string _plb111reason = Default.ONBASE_DEFAULT_STRING;
        private string _plb112ref = Default.ONBASE_DEFAULT_STRING;
        private decimal _plb12amount;
        private string _plb131reason = Default.ONBASE_DEFAULT_STRING;
        private string _plb132ref = Default.ONBASE_DEFAULT_STRING;
        private decimal _plb14amount;
        /// <summary>
        /// Primary key of the row; 0 means no key has been assigned yet, and SetMaxnumKey tests for
        /// exactly that value.
        /// </summary>
        private long _plb835num;
        /// <summary>
        /// Cache for TableName; it stays null until the first read of that property.
        /// </summary>
        private static string _tableName;

        #endregion

        #region Properties

        #region Public Properties

        /// <summary>
        /// Returns the one static definition built by initTableDef, so every instance reports the
        /// same definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes its field by reference, along with the new value and the column name
        /// string, to the base helper; that string must match the column name used in initTableDef
        /// and ColumnNames.
        /// </summary>
        public long batchnum
        {
            get => this._batchnum;
            set => base.setFieldIfDifferent(ref this._batchnum, value, "batchnum");
        }
        public long st835num
        {
            get => this._st835num;
            set => base.setFieldIfDifferent(ref this._st835num, value, "st835num");
        }
        public string loopid
        {
            get => this._loopid;
            set => base.setFieldIfDifferent(ref this._loopid, value, "loopid");
        }
        public long segposition
        {
            get => this._segposition;
            set => base.setFieldIfDifferent(ref this._segposition, value, "segposition");
        }
        public long setposition
        {
            get => this._setposition;
            set => base.setFieldIfDifferent(ref this._setposition, value, "setposition");
        }
        /// <summary>
        /// Stored in a Char column of length 50, as set in initTableDef.
        /// </summary>
        public string plb01provider
        {
            get => this._plb01provider;
            set => base.setFieldIfDifferent(ref this._plb01provider, value, "plb01provider");
        }
        /// <summary>
        /// Mapped to a DateTime column; the getter returns the stored value as it is, with no
        /// conversion.
        /// </summary>
        public System.DateTime plb02date
        {
            get => this._plb02date;
            set => base.setFieldIfDifferent(ref this._plb02date, value, "plb02date");
        }
        /// <summary>
        /// Reason fields are given a Char length of 2 in initTableDef, and ref fields a length of
        /// 50.
        /// </summary>
        public string plb031reason
        {
            get => this._plb031reason;
            set => base.setFieldIfDifferent(ref this._plb031reason, value, "plb031reason");
        }
        public string plb032ref
        {
            get => this._plb032ref;
            set => base.setFieldIfDifferent(ref this._plb032ref, value, "plb032ref");
        }
        /// <summary>
        /// Amount properties hold decimal values and use the same setter pattern as the other
        /// properties.
        /// </summary>
        public decimal plb04amount
        {
            get => this._plb04amount;
            set => base.setFieldIfDifferent(ref this._plb04amount, value, "plb04amount");
        }
        public string plb051reason
        {
            get => this._plb051reason;
            set => base.setFieldIfDifferent(ref this._plb051reason, value, "plb051reason");
        }
        public string plb052ref
        {
            get => this._plb052ref;
            set => base.setFieldIfDifferent(ref this._plb052ref, value, "plb052ref");
        }
        public decimal plb06amount
        {
            get => this._plb06amount;
            set => base.setFieldIfDifferent(ref this._plb06amount, value, "plb06amount");
        }
        public string plb071reason
        {
            get => this._plb071reason;
            set => base.setFieldIfDifferent(ref this._plb071reason, value, "plb071reason");
        }
        public string plb072ref
        {
            get => this._plb072ref;
            set => base.setFieldIfDifferent(ref this._plb072ref, value, "plb072ref");
        }
        public decimal plb08amount
        {
            get => this._plb08amount;
            set => base.setFieldIfDifferent(ref this._plb08amount, value, "plb08amount");
        }
        public string plb091reason
        {
            get => this._plb091reason;
            set => base.setFieldIfDifferent(ref this._plb091reason, value, "plb091reason");
        }
        public string plb092ref
        {
            get => this._plb092ref;
            set => base.setFieldIfDifferent(ref this._plb092ref, value, "plb092ref");
        }
        public decimal plb10amount
        {
            get => this._plb10amount;
            set => base.setFieldIfDifferent(ref this._plb10amount, value, "plb10amount");
        }
        public string plb111reason
        {
            get => this._plb111reason;
            set => base.setFieldIfDifferent(ref this._plb111reason, value, "plb111reason");
        }
        public string plb112ref
        {
            get => this._plb112ref;
            set => base.setFieldIfDifferent(ref this._plb112ref, value, "plb112ref");
        }
        public decimal plb12amount
        {
            get => this._plb12amount;
            set => base.setFieldIfDifferent(ref this._plb12amount, value, "plb12amount");
        }
        public string plb131reason
        {
            get => this._plb131reason;
            set => base.setFieldIfDifferent(ref this._plb131reason, value, "plb131reason");
        }
        public string plb132ref
        {
            get => this._plb132ref;
            set => base.setFieldIfDifferent(ref this._plb132ref, value, "plb132ref");
        }
        public decimal plb14amount
        {
            get => this._plb14amount;
            set => base.setFieldIfDifferent(ref this._plb14amount, value, "plb14amount");
        }
        /// <summary>
        /// Key property; SetMaxnumKey writes it through this setter, so a generated key goes
        /// through the same base helper as any other assignment.
        /// </summary>
        public long plb835num
        {
            get => this._plb835num;
            set => base.setFieldIfDifferent(ref this._plb835num, value, "plb835num");
        }

        /// <summary>
        /// Built from the runtime class name rather than the literal passed to TableDefinition;
        /// both currently read "x12n835plb".
        /// </summary>
        public static string TableName
        {
            get
            {
                // The first read stores the name and later reads return the cached string; no lock
                // is taken, so two early readers may each assign the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(x12n835plb).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #endregion

        #region InitializeColumns

        /// <summary>
        /// Registers a map action with the builder instead of mapping at once; the builder decides
        /// when the lambda runs.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call pairs a field, passed by reference, with its typed column from
            // Columns, so values are read and written straight into the private fields and the
            // property setters are bypassed.
            builder.SetMapAction(objectMapper =>
            {
                // Mapping order follows the column order in initTableDef and Columns.All, from
                // batchnum first to plb835num last.
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
                objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
                objectMapper.MapColumn(ref _plb01provider, Columns.PLB01PROVIDER);
                objectMapper.MapColumn(ref _plb02date, Columns.PLB02DATE);
                objectMapper.MapColumn(ref _plb031reason, Columns.PLB031REASON);
                objectMapper.MapColumn(ref _plb032ref, Columns.PLB032REF);
                objectMapper.MapColumn(ref _plb04amount, Columns.PLB04AMOUNT);
                objectMapper.MapColumn(ref _plb051reason, Columns.PLB051REASON);
                objectMapper.MapColumn(ref _plb052ref, Columns.PLB052REF);
                objectMapper.MapColumn(ref _plb06amount, Columns.PLB06AMOUNT);
                objectMapper.MapColumn(ref _plb071reason, Columns.PLB071REASON);
                objectMapper.MapColumn(ref _plb072ref, Columns.PLB072REF);
                objectMapper.MapColumn(ref _plb08amount, Columns.PLB08AMOUNT);
                objectMapper.MapColumn(ref _plb091reason, Columns.PLB091REASON);
                objectMapper.MapColumn(ref _plb092ref, Columns.PLB092REF);
                objectMapper.MapColumn(ref _plb10amount, Columns.PLB10AMOUNT);
                objectMapper.MapColumn(ref _plb111reason, Columns.PLB111REASON);
                objectMapper.MapColumn(ref _plb112ref, Columns.PLB112REF);
                objectMapper.MapColumn(ref _plb12amount, Columns.PLB12AMOUNT);
                objectMapper.MapColumn(ref _plb131reason, Columns.PLB131REASON);
                objectMapper.MapColumn(ref _plb132ref, Columns.PLB132REF);
                objectMapper.MapColumn(ref _plb14amount, Columns.PLB14AMOUNT);
                // The key column is mapped like any other field; how it is filled before an insert
                // is handled separately by SetMaxnumKey.
                objectMapper.MapColumn(ref _plb835num, Columns.PLB835NUM);
            });
        }

        #endregion

        #region Static Properties

        /// <summary>
        /// Typed column handles, each created against _tableDef; reading any of them first triggers
        /// the outer class's static setup, so _tableDef is built before the first one is created.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The generic type argument picks the column class (IntegerColumn, CharColumn,
            /// DateTimeColumn, CurrencyColumn) and must agree with the DataType given to the same
            /// name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
            public static readonly CharColumn PLB01PROVIDER = DatabaseColumn.Create<CharColumn>("plb01provider", _tableDef);
            public static readonly DateTimeColumn PLB02DATE = DatabaseColumn.Create<DateTimeColumn>("plb02date", _tableDef);
            public static readonly CharColumn PLB031REASON = DatabaseColumn.Create<CharColumn>("plb031reason", _tableDef);
            public static readonly CharColumn PLB032REF = DatabaseColumn.Create<CharColumn>("plb032ref", _tableDef);
            /// <summary>
            /// Currency columns back the decimal amount fields; there are five of them, one for
            /// each reason/ref pair.
            /// </summary>
            public static readonly CurrencyColumn PLB04AMOUNT = DatabaseColumn.Create<CurrencyColumn>("plb04amount", _tableDef);
            public static readonly CharColumn PLB051REASON = DatabaseColumn.Create<CharColumn>("plb051reason", _tableDef);
            public static readonly CharColumn PLB052REF = DatabaseColumn.Create<CharColumn>("plb052ref", _tableDef);
            public static readonly CurrencyColumn PLB06AMOUNT = DatabaseColumn.Create<CurrencyColumn>("plb06amount", _tableDef);
            public static readonly CharColumn PLB071REASON = DatabaseColumn.Create<CharColumn>("plb071reason", _tableDef);
            public static readonly CharColumn PLB072REF = DatabaseColumn.Create<CharColumn>("plb072ref", _tableDef);
            public static readonly CurrencyColumn PLB08AMOUNT = DatabaseColumn.Create<CurrencyColumn>("plb08amount", _tableDef);
            public static readonly CharColumn PLB091REASON = DatabaseColumn.Create<CharColumn>("plb091reason", _tableDef);
            public static readonly CharColumn PLB092REF = DatabaseColumn.Create<CharColumn>("plb092ref", _tableDef);
            public static readonly CurrencyColumn PLB10AMOUNT = DatabaseColumn.Create<CurrencyColumn>("plb10amount", _tableDef);
            public static readonly CharColumn PLB111REASON = DatabaseColumn.Create<CharColumn>("plb111reason", _tableDef);
            public static readonly CharColumn PLB112REF = DatabaseColumn.Create<CharColumn>("plb112ref", _tableDef);
            public static readonly CurrencyColumn PLB12AMOUNT = DatabaseColumn.Create<CurrencyColumn>("plb12amount", _tableDef);
            public static readonly CharColumn PLB131REASON = DatabaseColumn.Create<CharColumn>("plb131reason", _tableDef);
            public static readonly CharColumn PLB132REF = DatabaseColumn.Create<CharColumn>("plb132ref", _tableDef);
            public static readonly CurrencyColumn PLB14AMOUNT = DatabaseColumn.Create<CurrencyColumn>("plb14amount", _tableDef);
            public static readonly IntegerColumn PLB835NUM = DatabaseColumn.Create<IntegerColumn>("plb835num", _tableDef);
            /// <summary>
            /// Gathers all 26 columns into one set in definition order; adding a column means
            /// updating this array as well as the single field above.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                                                                          BATCHNUM, ST835NUM, LOOPID, SEGPOSITION,
                                                                          SETPOSITION, PLB01PROVIDER, PLB02DATE,
                                                                          PLB031REASON, PLB032REF, PLB04AMOUNT,
                                                                          PLB051REASON, PLB052REF, PLB06AMOUNT,
                                                                          PLB071REASON, PLB072REF, PLB08AMOUNT,
                                                                          PLB091REASON, PLB092REF, PLB10AMOUNT,
                                                                          PLB111REASON, PLB112REF, PLB12AMOUNT,
                                                                          PLB131REASON, PLB132REF, PLB14AMOUNT, PLB835NUM });
        }

        /// <summary>
        /// Fills in the key only when it is unset. For example, if plb835num is 0 it gets the
        /// generator's next legacy key for the given data source; if it is already 57, nothing
        /// changes and the generator is not called.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A row loaded from the table, or one given a key by hand, has a nonzero value here
            // and keeps it.
            if (plb835num == 0)
            {
                // The LegacyKeys member is named x12n835pblNum, and its name must be used exactly
                // as written here.
                plb835num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.x12n835pblNum);
            }
        }

        /// <summary>
        /// Built by a static initializer when the type is first used; because Columns and
        /// GetTableDefinition both read this field, it has to be set before either of them runs.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Plain string constants with the same text as the names passed to DatabaseColumn.Create
        /// and ColumnDefinition, for code that needs the names and not the typed columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string LOOPID = "loopid";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string PLB01PROVIDER = "plb01provider";
            public const string PLB02DATE = "plb02date";
            public const string PLB031REASON = "plb031reason";
            public const string PLB032REF = "plb032ref";
            public const string PLB04AMOUNT = "plb04amount";
            public const string PLB051REASON = "plb051reason";
            public const string PLB052REF = "plb052ref";
            public const string PLB06AMOUNT = "plb06amount";
            public const string PLB071REASON = "plb071reason";
            public const string PLB072REF = "plb072ref";
            public const string PLB08AMOUNT = "plb08amount";
            public const string PLB091REASON = "plb091reason";
            public const string PLB092REF = "plb092ref";
            public const string PLB10AMOUNT = "plb10amount";
            public const string PLB111REASON = "plb111reason";
            public const string PLB112REF = "plb112ref";
            public const string PLB12AMOUNT = "plb12amount";
            public const string PLB131REASON = "plb131reason";
            public const string PLB132REF = "plb132ref";
            public const string PLB14AMOUNT = "plb14amount";
            /// <summary>
            /// The key column's name; its definition is the only one marked primary.
            /// </summary>
            public const string PLB835NUM = "plb835num";
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Does nothing beyond the field initializers, so a new instance holds the defaults and a
        /// key of 0 until it is loaded or SetMaxnumKey runs.
        /// </summary>
        public x12n835plb()
        {
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// Always returns false, telling the base class that this type uses standard key
        /// generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the column and index metadata in a fixed order; array positions are used again by
        /// the index definitions below, so reordering columns changes which column each index
        /// covers.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns defined below, and an index beyond
            // 25 would throw at type initialization.
            ColumnDefinition[] columns = new ColumnDefinition[26];

            // Column Property Name : batchnum
            columns[0] = new ColumnDefinition("batchnum", DataType.Integer);
            // Property holds the backing field's name as a string, so renaming a field without
            // updating this string leaves the two out of step.
            columns[0].Property = "_batchnum";
            columns[0].IsPrimary = false;
            // Every column here is marked non-identity, so the database never generates a value
            // for any of them.
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // Column Property Name : st835num
            columns[1] = new ColumnDefinition("st835num", DataType.Integer);
            columns[1].Property = "_st835num";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // Column Property Name : loopid
            columns[2] = new ColumnDefinition("loopid", DataType.Char, 5);
            // loopid is the one Char column with a length of 5.
            columns[2].Property = "_loopid";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // Column Property Name : segposition
            columns[3] = new ColumnDefinition("segposition", DataType.Integer);
            columns[3].Property = "_segposition";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // Column Property Name : setposition
            columns[4] = new ColumnDefinition("setposition", DataType.Integer);
            columns[4].Property = "_setposition";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // Column Property Name : plb01provider
            columns[5] = new ColumnDefinition("plb01provider", DataType.Char, 50);
            // Length 50 matches the ref columns; the reason columns use a length of 2.
            columns[5].Property = "_plb01provider";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            // Column Property Name : plb02date
            columns[6] = new ColumnDefinition("plb02date", DataType.DateTime);
            columns[6].Property = "_plb02date";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // Column Property Name : plb031reason
            columns[7] = new ColumnDefinition("plb031reason", DataType.Char, 2);
            // Reason columns are two characters wide.
            columns[7].Property = "_plb031reason";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            // Column Property Name : plb032ref
            columns[8] = new ColumnDefinition("plb032ref", DataType.Char, 50);
            columns[8].Property = "_plb032ref";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            // Column Property Name : plb04amount
            columns[9] = new ColumnDefinition("plb04amount", DataType.Currency);
            // Currency columns carry no length argument; their size comes from the data type.
            columns[9].Property = "_plb04amount";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            // Column Property Name : plb051reason
            columns[10] = new ColumnDefinition("plb051reason", DataType.Char, 2);
            columns[10].Property = "_plb051reason";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            // Column Property Name : plb052ref
            columns[11] = new ColumnDefinition("plb052ref", DataType.Char, 50);
            columns[11].Property = "_plb052ref";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            // Column Property Name : plb06amount
            columns[12] = new ColumnDefinition("plb06amount", DataType.Currency);
            columns[12].Property = "_plb06amount";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            // Column Property Name : plb071reason
            columns[13] = new ColumnDefinition("plb071reason", DataType.Char, 2);
            columns[13].Property = "_plb071reason";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            // Column Property Name : plb072ref
            columns[14] = new ColumnDefinition("plb072ref", DataType.Char, 50);
            columns[14].Property = "_plb072ref";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            // Column Property Name : plb08amount
            columns[15] = new ColumnDefinition("plb08amount", DataType.Currency);
            columns[15].Property = "_plb08amount";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            // Column Property Name : plb091reason
            columns[16] = new ColumnDefinition("plb091reason", DataType.Char, 2);
            columns[16].Property = "_plb091reason";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            // Column Property Name : plb092ref
            columns[17] = new ColumnDefinition("plb092ref", DataType.Char, 50);
            columns[17].Property = "_plb092ref";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            // Column Property Name : plb10amount
            columns[18] = new ColumnDefinition("plb10amount", DataType.Currency);
            columns[18].Property = "_plb10amount";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            // Column Property Name : plb111reason
            columns[19] = new ColumnDefinition("plb111reason", DataType.Char, 2);
            columns[19].Property = "_plb111reason";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;
            // Column Property Name : plb112ref
            columns[20] = new ColumnDefinition("plb112ref", DataType.Char, 50);
            columns[20].Property = "_plb112ref";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;
            // Column Property Name : plb12amount
            columns[21] = new ColumnDefinition("plb12amount", DataType.Currency);
            columns[21].Property = "_plb12amount";
            columns[21].IsPrimary = false;
            columns[21].IsIdentity = false;
            columns[21].MaxNumKey = 0;
            // Column Property Name : plb131reason
            columns[22] = new ColumnDefinition("plb131reason", DataType.Char, 2);
            columns[22].Property = "_plb131reason";
            columns[22].IsPrimary = false;
            columns[22].IsIdentity = false;
            columns[22].MaxNumKey = 0;
            // Column Property Name : plb132ref
            columns[23] = new ColumnDefinition("plb132ref", DataType.Char, 50);
            columns[23].Property = "_plb132ref";
            columns[23].IsPrimary = false;
            columns[23].IsIdentity = false;
            columns[23].MaxNumKey = 0;
            // Column Property Name : plb14amount
            columns[24] = new ColumnDefinition("plb14amount", DataType.Currency);
            columns[24].Property = "_plb14amount";
            columns[24].IsPrimary = false;
            columns[24].IsIdentity = false;
            columns[24].MaxNumKey = 0;
            // Column Property Name : plb835num
            columns[25] = new ColumnDefinition("plb835num", DataType.Integer);
            columns[25].Property = "_plb835num";
            // The only column marked primary, and the one that SetMaxnumKey fills.
            columns[25].IsPrimary = true;
            columns[25].IsIdentity = false;
            // This column alone has a nonzero MaxNumKey; all other columns keep 0.
            columns[25].MaxNumKey = 1252;

            // Three single-column indexes, each of which picks its column by array position.
            IndexDefinition[] indexes = new IndexDefinition[3];

            // Index 1 is on st835num (position 1).
            indexes[0] = new IndexDefinition("x12n835plb1", new ColumnDefinition[] { columns[1] }, DbSpace.Database);
            // Index 2 is on batchnum (position 0).
            indexes[1] = new IndexDefinition("x12n835plb2", new ColumnDefinition[] { columns[0] }, DbSpace.Database);
            // Index 3 is on plb835num (position 25), the primary key column.
            indexes[2] = new IndexDefinition("x12n835plb3", new ColumnDefinition[] { columns[25] }, DbSpace.Database);
            // Builds the table with the same name that TableName returns from the class name, so
            // renaming the class changes TableName but not the table built here. The table is
            // created in the Database space with the "dranerel" argument.
            return new TableDefinition("x12n835plb", columns, indexes, DbSpace.Database, typeof(x12n835plb), "dranerel");
        }

        #endregion
    }
}
