/*
 * Maps one row of the x12n835mia table onto a serializable object whose thirty private fields hold
 * that row's values, typed long, string or decimal per column. A static TableDefinition is built
 * once by initTableDef. It lists each column's database name, data type, length and backing field
 * name, plus three single-column indexes. The nested Columns class wraps the ColumnNames strings
 * as typed column objects tied to that shared definition. Properties read the fields directly and
 * write through setFieldIfDifferent. InitializeColumns gives the builder a delegate that passes
 * the mapper a reference to each field, so mapped values go into the fields without passing
 * through the setters.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Table: x12n835mia
    /// </summary>
    [Serializable]
    public sealed class x12n835mia : DataObject
    {
        #region Private Fields

        /// <summary>
        /// _batchnum, _st835num and _clp835num are the three columns that initTableDef indexes,
        /// each in its own single-column index. Like every long and decimal field here, they have
        /// no initializer and start at zero on a new instance.
        /// </summary>
        private long _batchnum;
        private long _st835num;
        private long _clp835num;
        /// <summary>
        /// String fields start at Default.ONBASE_DEFAULT_STRING rather than null, so an instance
        /// that has not been set or mapped returns that value from its getters. initTableDef
        /// declares this column CHAR with length 5, and nothing in this class checks a value's
        /// length before storing it.
        /// </summary>
        private string _loopid = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// _segposition and _setposition are plain longs mapped to INTEGER columns, like the three
        /// above, but no index in initTableDef covers them.
        /// </summary>
        private long _segposition;
        private long _setposition;
        /// <summary>
        /// Stored as text, CHAR 15, even though the name speaks of days, as are _mia03psychdays and
        /// _mia15costreportdays. Code doing arithmetic on these must parse the string itself.
        /// </summary>
        private string _mia01covereddays = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Unlike most amount fields in this class, which are decimal and map to CurrencyColumn,
        /// this one is a string mapped to a CharColumn of length 18. Changing its type means
        /// changing the field, property, Columns entry and ColumnDefinition together.
        /// </summary>
        private string _mia02ppsopoutlieramt = Default.ONBASE_DEFAULT_STRING;
        private string _mia03psychdays = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Decimal fields pair with CurrencyColumn entries in Columns and with DataType.CURRENCY in
        /// initTableDef. The field type, column kind and data type are kept in step at all three
        /// places.
        /// </summary>
        private decimal _mia04claimdrgamt;
        /// <summary>
        /// This field and the four remark-code fields below are CHAR 50, the widest text columns in
        /// the table definition.
        /// </summary>
        private string _mia05claimrmkcode = Default.ONBASE_DEFAULT_STRING;
        private decimal _mia06claimdshamt;
        private decimal _mia07msppassthruamt;
        private decimal _mia08ppscapitalamt;
        private decimal _mia09ppsfspdrgamt;
        private decimal _mia10ppshspdrgamt;
        private decimal _mia11ppsdshdrgamt;
        private decimal _mia12oldcapitalamt;
        private decimal _mia13ppsimeamt;
        private decimal _mia14ppsohsdrgamt;
        private string _mia15costreportdays = Default.ONBASE_DEFAULT_STRING;
        private decimal _mia16ppsofsdrgamt;
        private decimal _mia17ppscapoutlieramt;
        private decimal _mia18indteachamt;
        private decimal _mia19nonpayprofamt;
        /// <summary>
        /// The four remark-code fields share one shape, a string in a CHAR 50 column. They are
        /// separate columns, not a list, so each has its own property, Columns entry, ColumnNames
        /// constant and mapping line.
        /// </summary>
        private string _mia20remarkcode = Default.ONBASE_DEFAULT_STRING;
        private string _mia21remarkcode = Default.ONBASE_DEFAULT_STRING;
        private string _mia22remarkcode = Default.ONBASE_DEFAULT_STRING;
        private string _mia23remarkcode = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Last field; it is also the last entry in Columns.All, ColumnNames, the map action and
        /// the column array in initTableDef.
        /// </summary>
        private decimal _mia24capexceptionamt;
        /// <summary>
        /// Cached result of the TableName getter; it stays null until that getter first runs.
        /// </summary>
        private static string _tableName;

        #endregion

        #region Constructor

        /// <summary>
        /// All instance state comes from field initializers, so a new object holds zero in every
        /// numeric field and Default.ONBASE_DEFAULT_STRING in every string field until the
        /// properties are set or the mapper writes the fields.
        /// </summary>
        public x12n835mia()
        {
        }

        #endregion

        /// <summary>
        /// Built once during the type's static initialization and shared by every instance and by
        /// the Columns class, whose static initializers read it. initTableDef touches no Columns
        /// member. If it did, Columns could be initialized while this field is still null,
        /// depending on which type is touched first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines methods to use when querying the columns of this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created from the ColumnNames constant and the shared table
            /// definition. The generic argument fixes the column kind, IntegerColumn here for a
            /// long field. Renaming a column means editing ColumnNames, this entry and the matching
            /// ColumnDefinition together.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ST835NUM, _tableDef);
            public static readonly IntegerColumn CLP835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLP835NUM, _tableDef);
            /// <summary>
            /// LOOPID is the only CharColumn among the first six entries; the other five are
            /// IntegerColumn, matching their long fields.
            /// </summary>
            public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>(ColumnNames.LOOPID, _tableDef);
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEGPOSITION, _tableDef);
            public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SETPOSITION, _tableDef);
            public static readonly CharColumn MIA01COVEREDDAYS = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA01COVEREDDAYS, _tableDef);
            public static readonly CharColumn MIA02PPSOPOUTLIERAMT = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA02PPSOPOUTLIERAMT, _tableDef);
            public static readonly CharColumn MIA03PSYCHDAYS = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA03PSYCHDAYS, _tableDef);
            /// <summary>
            /// CurrencyColumn entries back the decimal fields; the mia02, mia03 and mia15 entries
            /// nearby are CharColumn because their fields are strings.
            /// </summary>
            public static readonly CurrencyColumn MIA04CLAIMDRGAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA04CLAIMDRGAMT, _tableDef);
            public static readonly CharColumn MIA05CLAIMRMKCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA05CLAIMRMKCODE, _tableDef);
            public static readonly CurrencyColumn MIA06CLAIMDSHAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA06CLAIMDSHAMT, _tableDef);
            public static readonly CurrencyColumn MIA07MSPPASSTHRUAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA07MSPPASSTHRUAMT, _tableDef);
            public static readonly CurrencyColumn MIA08PPSCAPITALAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA08PPSCAPITALAMT, _tableDef);
            public static readonly CurrencyColumn MIA09PPSFSPDRGAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA09PPSFSPDRGAMT, _tableDef);
            public static readonly CurrencyColumn MIA10PPSHSPDRGAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA10PPSHSPDRGAMT, _tableDef);
            public static readonly CurrencyColumn MIA11PPSDSHDRGAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA11PPSDSHDRGAMT, _tableDef);
            public static readonly CurrencyColumn MIA12OLDCAPITALAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA12OLDCAPITALAMT, _tableDef);
            public static readonly CurrencyColumn MIA13PPSIMEAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA13PPSIMEAMT, _tableDef);
            public static readonly CurrencyColumn MIA14PPSOHSDRGAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA14PPSOHSDRGAMT, _tableDef);
            public static readonly CharColumn MIA15COSTREPORTDAYS = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA15COSTREPORTDAYS, _tableDef);
            public static readonly CurrencyColumn MIA16PPSOFSDRGAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA16PPSOFSDRGAMT, _tableDef);
            public static readonly CurrencyColumn MIA17PPSCAPOUTLIERAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA17PPSCAPOUTLIERAMT, _tableDef);
            public static readonly CurrencyColumn MIA18INDTEACHAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA18INDTEACHAMT, _tableDef);
            public static readonly CurrencyColumn MIA19NONPAYPROFAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA19NONPAYPROFAMT, _tableDef);
            public static readonly CharColumn MIA20REMARKCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA20REMARKCODE, _tableDef);
            public static readonly CharColumn MIA21REMARKCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA21REMARKCODE, _tableDef);
            public static readonly CharColumn MIA22REMARKCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA22REMARKCODE, _tableDef);
            public static readonly CharColumn MIA23REMARKCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.MIA23REMARKCODE, _tableDef);
            public static readonly CurrencyColumn MIA24CAPEXCEPTIONAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MIA24CAPEXCEPTIONAMT, _tableDef);

            /// <summary>
            /// All lists the thirty columns in the same order as ColumnNames, the private fields
            /// and the array in initTableDef. It is declared last because C# runs static field
            /// initializers in text order. Placed above the entries it lists, it would capture null
            /// references.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                BATCHNUM, ST835NUM, CLP835NUM, LOOPID, SEGPOSITION, SETPOSITION, MIA01COVEREDDAYS, MIA02PPSOPOUTLIERAMT, MIA03PSYCHDAYS, MIA04CLAIMDRGAMT, MIA05CLAIMRMKCODE, MIA06CLAIMDSHAMT, MIA07MSPPASSTHRUAMT, MIA08PPSCAPITALAMT, MIA09PPSFSPDRGAMT, MIA10PPSHSPDRGAMT, MIA11PPSDSHDRGAMT, MIA12OLDCAPITALAMT, MIA13PPSIMEAMT, MIA14PPSOHSDRGAMT, MIA15COSTREPORTDAYS, MIA16PPSOFSDRGAMT, MIA17PPSCAPOUTLIERAMT, MIA18INDTEACHAMT, MIA19NONPAYPROFAMT, MIA20REMARKCODE, MIA21REMARKCODE, MIA22REMARKCODE, MIA23REMARKCODE, MIA24CAPEXCEPTIONAMT });
        }

        /// <summary>
        /// Contains the column names for the table <see cref="x12n835mia"/>.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Lower-case database column names. Each string equals the first argument of the
            /// matching ColumnDefinition in initTableDef, where the names are written again as
            /// literals rather than taken from here, so an edit must be made in both places.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string CLP835NUM = "clp835num";
            public const string LOOPID = "loopid";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string MIA01COVEREDDAYS = "mia01covereddays";
            public const string MIA02PPSOPOUTLIERAMT = "mia02ppsopoutlieramt";
            public const string MIA03PSYCHDAYS = "mia03psychdays";
            public const string MIA04CLAIMDRGAMT = "mia04claimdrgamt";
            public const string MIA05CLAIMRMKCODE = "mia05claimrmkcode";
            public const string MIA06CLAIMDSHAMT = "mia06claimdshamt";
            public const string MIA07MSPPASSTHRUAMT = "mia07msppassthruamt";
            public const string MIA08PPSCAPITALAMT = "mia08ppscapitalamt";
            public const string MIA09PPSFSPDRGAMT = "mia09ppsfspdrgamt";
            public const string MIA10PPSHSPDRGAMT = "mia10ppshspdrgamt";
            public const string MIA11PPSDSHDRGAMT = "mia11ppsdshdrgamt";
            public const string MIA12OLDCAPITALAMT = "mia12oldcapitalamt";
            public const string MIA13PPSIMEAMT = "mia13ppsimeamt";
            public const string MIA14PPSOHSDRGAMT = "mia14ppsohsdrgamt";
            public const string MIA15COSTREPORTDAYS = "mia15costreportdays";
            public const string MIA16PPSOFSDRGAMT = "mia16ppsofsdrgamt";
            public const string MIA17PPSCAPOUTLIERAMT = "mia17ppscapoutlieramt";
            public const string MIA18INDTEACHAMT = "mia18indteachamt";
            public const string MIA19NONPAYPROFAMT = "mia19nonpayprofamt";
            public const string MIA20REMARKCODE = "mia20remarkcode";
            public const string MIA21REMARKCODE = "mia21remarkcode";
            public const string MIA22REMARKCODE = "mia22remarkcode";
            public const string MIA23REMARKCODE = "mia23remarkcode";
            public const string MIA24CAPEXCEPTIONAMT = "mia24capexceptionamt";
        }

        /// <summary>
        /// Returns the single static definition, so every instance reports the same object. This
        /// override gives code that holds an instance through its DataObject type access to this
        /// table's layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        /// <summary>
        /// Corresponds to the batchnum field of the x12n835mia table.
        /// </summary>
        public long batchnum
        {
            // Reads return the backing field as stored, with no conversion or loading step.
            get { return _batchnum; }
            // This setter passes the literal "batchnum" where the others use nameof. Both yield
            // the same string, but only the nameof form follows a rename of the property.
            set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
        }

        /// <summary>
        /// Corresponds to the st835num field of the x12n835mia table.
        /// </summary>
        public long st835num
        {
            get { return _st835num; }
            // Each setter hands setFieldIfDifferent a reference to its own field, the new value
            // and the property's name, so the field changes inside that call and is never assigned
            // directly here.
            set { setFieldIfDifferent(ref _st835num, value, nameof(st835num)); }
        }

        /// <summary>
        /// Corresponds to the clp835num field of the x12n835mia table.
        /// </summary>
        public long clp835num
        {
            get { return _clp835num; }
            set { setFieldIfDifferent(ref _clp835num, value, nameof(clp835num)); }
        }

        /// <summary>
        /// Corresponds to the loopid field of the x12n835mia table.
        /// </summary>
        public string loopid
        {
            get { return _loopid; }
            // A null value is passed on to setFieldIfDifferent as it is. This setter does not
            // replace it with the default string the field starts with.
            set { setFieldIfDifferent(ref _loopid, value, nameof(loopid)); }
        }

        /// <summary>
        /// Corresponds to the segposition field of the x12n835mia table.
        /// </summary>
        public long segposition
        {
            get { return _segposition; }
            set { setFieldIfDifferent(ref _segposition, value, nameof(segposition)); }
        }

        /// <summary>
        /// Corresponds to the setposition field of the x12n835mia table.
        /// </summary>
        public long setposition
        {
            get { return _setposition; }
            set { setFieldIfDifferent(ref _setposition, value, nameof(setposition)); }
        }

        /// <summary>
        /// Corresponds to the mia01covereddays field of the x12n835mia table.
        /// </summary>
        public string mia01covereddays
        {
            get { return _mia01covereddays; }
            set { setFieldIfDifferent(ref _mia01covereddays, value, nameof(mia01covereddays)); }
        }

        /// <summary>
        /// Corresponds to the mia02ppsopoutlieramt field of the x12n835mia table.
        /// </summary>
        public string mia02ppsopoutlieramt
        {
            get { return _mia02ppsopoutlieramt; }
            set { setFieldIfDifferent(ref _mia02ppsopoutlieramt, value, nameof(mia02ppsopoutlieramt)); }
        }

        /// <summary>
        /// Corresponds to the mia03psychdays field of the x12n835mia table.
        /// </summary>
        public string mia03psychdays
        {
            get { return _mia03psychdays; }
            set { setFieldIfDifferent(ref _mia03psychdays, value, nameof(mia03psychdays)); }
        }

        /// <summary>
        /// Corresponds to the mia04claimdrgamt field of the x12n835mia table.
        /// </summary>
        public decimal mia04claimdrgamt
        {
            get { return _mia04claimdrgamt; }
            // The decimal goes in as given; no rounding to a currency scale happens in this class.
            set { setFieldIfDifferent(ref _mia04claimdrgamt, value, nameof(mia04claimdrgamt)); }
        }

        /// <summary>
        /// Corresponds to the mia05claimrmkcode field of the x12n835mia table.
        /// </summary>
        public string mia05claimrmkcode
        {
            get { return _mia05claimrmkcode; }
            set { setFieldIfDifferent(ref _mia05claimrmkcode, value, nameof(mia05claimrmkcode)); }
        }

        /// <summary>
        /// Corresponds to the mia06claimdshamt field of the x12n835mia table.
        /// </summary>
        public decimal mia06claimdshamt
        {
            get { return _mia06claimdshamt; }
            set { setFieldIfDifferent(ref _mia06claimdshamt, value, nameof(mia06claimdshamt)); }
        }

        /// <summary>
        /// Corresponds to the mia07msppassthruamt field of the x12n835mia table.
        /// </summary>
        public decimal mia07msppassthruamt
        {
            get { return _mia07msppassthruamt; }
            set { setFieldIfDifferent(ref _mia07msppassthruamt, value, nameof(mia07msppassthruamt)); }
        }

        /// <summary>
        /// Corresponds to the mia08ppscapitalamt field of the x12n835mia table.
        /// </summary>
        public decimal mia08ppscapitalamt
        {
            get { return _mia08ppscapitalamt; }
            set { setFieldIfDifferent(ref _mia08ppscapitalamt, value, nameof(mia08ppscapitalamt)); }
        }

        /// <summary>
        /// Corresponds to the mia09ppsfspdrgamt field of the x12n835mia table.
        /// </summary>
        public decimal mia09ppsfspdrgamt
        {
            get { return _mia09ppsfspdrgamt; }
            set { setFieldIfDifferent(ref _mia09ppsfspdrgamt, value, nameof(mia09ppsfspdrgamt)); }
        }

        /// <summary>
        /// Corresponds to the mia10ppshspdrgamt field of the x12n835mia table.
        /// </summary>
        public decimal mia10ppshspdrgamt
        {
            get { return _mia10ppshspdrgamt; }
            set { setFieldIfDifferent(ref _mia10ppshspdrgamt, value, nameof(mia10ppshspdrgamt)); }
        }

        /// <summary>
        /// Corresponds to the mia11ppsdshdrgamt field of the x12n835mia table.
        /// </summary>
        public decimal mia11ppsdshdrgamt
        {
            get { return _mia11ppsdshdrgamt; }
            set { setFieldIfDifferent(ref _mia11ppsdshdrgamt, value, nameof(mia11ppsdshdrgamt)); }
        }

        /// <summary>
        /// Corresponds to the mia12oldcapitalamt field of the x12n835mia table.
        /// </summary>
        public decimal mia12oldcapitalamt
        {
            get { return _mia12oldcapitalamt; }
            set { setFieldIfDifferent(ref _mia12oldcapitalamt, value, nameof(mia12oldcapitalamt)); }
        }

        /// <summary>
        /// Corresponds to the mia13ppsimeamt field of the x12n835mia table.
        /// </summary>
        public decimal mia13ppsimeamt
        {
            get { return _mia13ppsimeamt; }
            set { setFieldIfDifferent(ref _mia13ppsimeamt, value, nameof(mia13ppsimeamt)); }
        }

        /// <summary>
        /// Corresponds to the mia14ppsohsdrgamt field of the x12n835mia table.
        /// </summary>
        public decimal mia14ppsohsdrgamt
        {
            get { return _mia14ppsohsdrgamt; }
            set { setFieldIfDifferent(ref _mia14ppsohsdrgamt, value, nameof(mia14ppsohsdrgamt)); }
        }

        /// <summary>
        /// Corresponds to the mia15costreportdays field of the x12n835mia table.
        /// </summary>
        public string mia15costreportdays
        {
            get { return _mia15costreportdays; }
            set { setFieldIfDifferent(ref _mia15costreportdays, value, nameof(mia15costreportdays)); }
        }

        /// <summary>
        /// Corresponds to the mia16ppsofsdrgamt field of the x12n835mia table.
        /// </summary>
        public decimal mia16ppsofsdrgamt
        {
            get { return _mia16ppsofsdrgamt; }
            set { setFieldIfDifferent(ref _mia16ppsofsdrgamt, value, nameof(mia16ppsofsdrgamt)); }
        }

        /// <summary>
        /// Corresponds to the mia17ppscapoutlieramt field of the x12n835mia table.
        /// </summary>
        public decimal mia17ppscapoutlieramt
        {
            get { return _mia17ppscapoutlieramt; }
            set { setFieldIfDifferent(ref _mia17ppscapoutlieramt, value, nameof(mia17ppscapoutlieramt)); }
        }

        /// <summary>
        /// Corresponds to the mia18indteachamt field of the x12n835mia table.
        /// </summary>
        public decimal mia18indteachamt
        {
            get { return _mia18indteachamt; }
            set { setFieldIfDifferent(ref _mia18indteachamt, value, nameof(mia18indteachamt)); }
        }

        /// <summary>
        /// Corresponds to the mia19nonpayprofamt field of the x12n835mia table.
        /// </summary>
        public decimal mia19nonpayprofamt
        {
            get { return _mia19nonpayprofamt; }
            set { setFieldIfDifferent(ref _mia19nonpayprofamt, value, nameof(mia19nonpayprofamt)); }
        }

        /// <summary>
        /// Corresponds to the mia20remarkcode field of the x12n835mia table.
        /// </summary>
        public string mia20remarkcode
        {
            get { return _mia20remarkcode; }
            set { setFieldIfDifferent(ref _mia20remarkcode, value, nameof(mia20remarkcode)); }
        }

        /// <summary>
        /// Corresponds to the mia21remarkcode field of the x12n835mia table.
        /// </summary>
        public string mia21remarkcode
        {
            get { return _mia21remarkcode; }
            set { setFieldIfDifferent(ref _mia21remarkcode, value, nameof(mia21remarkcode)); }
        }

        /// <summary>
        /// Corresponds to the mia22remarkcode field of the x12n835mia table.
        /// </summary>
        public string mia22remarkcode
        {
            get { return _mia22remarkcode; }
            set { setFieldIfDifferent(ref _mia22remarkcode, value, nameof(mia22remarkcode)); }
        }

        /// <summary>
        /// Corresponds to the mia23remarkcode field of the x12n835mia table.
        /// </summary>
        public string mia23remarkcode
        {
            get { return _mia23remarkcode; }
            set { setFieldIfDifferent(ref _mia23remarkcode, value, nameof(mia23remarkcode)); }
        }

        /// <summary>
        /// Corresponds to the mia24capexceptionamt field of the x12n835mia table.
        /// </summary>
        public decimal mia24capexceptionamt
        {
            get { return _mia24capexceptionamt; }
            set { setFieldIfDifferent(ref _mia24capexceptionamt, value, nameof(mia24capexceptionamt)); }
        }

        /// <summary>
        /// Gets the name of the corresponding database table.
        /// </summary>
        public static string TableName
        {
            // Computes the name on first read and returns the cached string afterward.
            get
            {
                // The null check runs on every read. Two threads reading at the same moment may
                // both assign, and both write the same string.
                if (_tableName == null)
                {
                    // Type.Name gives the class name without its namespace, "x12n835mia", the same
                    // text passed as the table name in initTableDef. Renaming the class would
                    // change this value but not that literal.
                    _tableName = typeof(x12n835mia).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Hands the builder a delegate and maps nothing itself. The field work happens only when
        /// the delegate is invoked with a mapper.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous method refers to instance fields, so it captures this instance. Each
            // MapColumn call receives a ref to the field itself, so whatever the mapper writes
            // bypasses the property setters and setFieldIfDifferent.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Field types line up with column kinds: long with IntegerColumn, string with
                // CharColumn and decimal with CurrencyColumn. The call order follows Columns.All
                // and the array in initTableDef.
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
                objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
                objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
                objectMapper.MapColumn(ref _mia01covereddays, Columns.MIA01COVEREDDAYS);
                // The string field pairs with the CharColumn declared for it, even though the name
                // reads as an amount.
                objectMapper.MapColumn(ref _mia02ppsopoutlieramt, Columns.MIA02PPSOPOUTLIERAMT);
                objectMapper.MapColumn(ref _mia03psychdays, Columns.MIA03PSYCHDAYS);
                objectMapper.MapColumn(ref _mia04claimdrgamt, Columns.MIA04CLAIMDRGAMT);
                objectMapper.MapColumn(ref _mia05claimrmkcode, Columns.MIA05CLAIMRMKCODE);
                objectMapper.MapColumn(ref _mia06claimdshamt, Columns.MIA06CLAIMDSHAMT);
                objectMapper.MapColumn(ref _mia07msppassthruamt, Columns.MIA07MSPPASSTHRUAMT);
                objectMapper.MapColumn(ref _mia08ppscapitalamt, Columns.MIA08PPSCAPITALAMT);
                objectMapper.MapColumn(ref _mia09ppsfspdrgamt, Columns.MIA09PPSFSPDRGAMT);
                objectMapper.MapColumn(ref _mia10ppshspdrgamt, Columns.MIA10PPSHSPDRGAMT);
                objectMapper.MapColumn(ref _mia11ppsdshdrgamt, Columns.MIA11PPSDSHDRGAMT);
                objectMapper.MapColumn(ref _mia12oldcapitalamt, Columns.MIA12OLDCAPITALAMT);
                objectMapper.MapColumn(ref _mia13ppsimeamt, Columns.MIA13PPSIMEAMT);
                objectMapper.MapColumn(ref _mia14ppsohsdrgamt, Columns.MIA14PPSOHSDRGAMT);
                objectMapper.MapColumn(ref _mia15costreportdays, Columns.MIA15COSTREPORTDAYS);
                objectMapper.MapColumn(ref _mia16ppsofsdrgamt, Columns.MIA16PPSOFSDRGAMT);
                objectMapper.MapColumn(ref _mia17ppscapoutlieramt, Columns.MIA17PPSCAPOUTLIERAMT);
                objectMapper.MapColumn(ref _mia18indteachamt, Columns.MIA18INDTEACHAMT);
                objectMapper.MapColumn(ref _mia19nonpayprofamt, Columns.MIA19NONPAYPROFAMT);
                objectMapper.MapColumn(ref _mia20remarkcode, Columns.MIA20REMARKCODE);
                objectMapper.MapColumn(ref _mia21remarkcode, Columns.MIA21REMARKCODE);
                objectMapper.MapColumn(ref _mia22remarkcode, Columns.MIA22REMARKCODE);
                objectMapper.MapColumn(ref _mia23remarkcode, Columns.MIA23REMARKCODE);
                // Last of the thirty calls. A column added to the table needs a line here as well
                // as entries in Columns, ColumnNames, Columns.All and initTableDef.
                objectMapper.MapColumn(ref _mia24capexceptionamt, Columns.MIA24CAPEXCEPTIONAMT);
            });
        }

        /// <summary>
        /// The body is empty, so calling it with any data source name changes no state. This lines
        /// up with every ColumnDefinition declaring MaxNumKey 0 and with
        /// UseNonStandardKeyGeneration returning false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        /// <summary>
        /// Returns false for every instance; the getter reads no state.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        #endregion

        /// <summary>
        /// Builds the table layout for the static _tableDef field: thirty column definitions, then
        /// three indexes that pick columns by array position. It reads no other static member, so
        /// the static initialization of this class does not depend on Columns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each ColumnDefinition gives the database name, the data type, a length for CHAR
            // columns, and in Property the private field's name as plain text. Renaming a field
            // does not update these strings. No column is marked primary or identity, and every
            // MaxNumKey is 0.
            var columns = new[] {
                new ColumnDefinition("batchnum", DataType.INTEGER) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("st835num", DataType.INTEGER) { Property = "_st835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("clp835num", DataType.INTEGER) { Property = "_clp835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("loopid", DataType.CHAR, (long)5) { Property = "_loopid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("segposition", DataType.INTEGER) { Property = "_segposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("setposition", DataType.INTEGER) { Property = "_setposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia01covereddays", DataType.CHAR, (long)15) { Property = "_mia01covereddays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia02ppsopoutlieramt", DataType.CHAR, (long)18) { Property = "_mia02ppsopoutlieramt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia03psychdays", DataType.CHAR, (long)15) { Property = "_mia03psychdays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia04claimdrgamt", DataType.CURRENCY) { Property = "_mia04claimdrgamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia05claimrmkcode", DataType.CHAR, (long)50) { Property = "_mia05claimrmkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia06claimdshamt", DataType.CURRENCY) { Property = "_mia06claimdshamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia07msppassthruamt", DataType.CURRENCY) { Property = "_mia07msppassthruamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia08ppscapitalamt", DataType.CURRENCY) { Property = "_mia08ppscapitalamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia09ppsfspdrgamt", DataType.CURRENCY) { Property = "_mia09ppsfspdrgamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia10ppshspdrgamt", DataType.CURRENCY) { Property = "_mia10ppshspdrgamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia11ppsdshdrgamt", DataType.CURRENCY) { Property = "_mia11ppsdshdrgamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia12oldcapitalamt", DataType.CURRENCY) { Property = "_mia12oldcapitalamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia13ppsimeamt", DataType.CURRENCY) { Property = "_mia13ppsimeamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia14ppsohsdrgamt", DataType.CURRENCY) { Property = "_mia14ppsohsdrgamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia15costreportdays", DataType.CHAR, (long)15) { Property = "_mia15costreportdays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia16ppsofsdrgamt", DataType.CURRENCY) { Property = "_mia16ppsofsdrgamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia17ppscapoutlieramt", DataType.CURRENCY) { Property = "_mia17ppscapoutlieramt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia18indteachamt", DataType.CURRENCY) { Property = "_mia18indteachamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia19nonpayprofamt", DataType.CURRENCY) { Property = "_mia19nonpayprofamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia20remarkcode", DataType.CHAR, (long)50) { Property = "_mia20remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia21remarkcode", DataType.CHAR, (long)50) { Property = "_mia21remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia22remarkcode", DataType.CHAR, (long)50) { Property = "_mia22remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia23remarkcode", DataType.CHAR, (long)50) { Property = "_mia23remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mia24capexceptionamt", DataType.CURRENCY) { Property = "_mia24capexceptionamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // Indexes pick columns by position in the array above. columns[1] is st835num for
            // x12n835mia1, columns[2] is clp835num for x12n835mia2, and columns[0] is batchnum for
            // x12n835mia3. Inserting or reordering a definition among the first three entries
            // would move an index onto a different column. The type argument ties the definition
            // back to this class.
            return new TableDefinition(
              "x12n835mia",
              columns,
              new IndexDefinition[] {
                new IndexDefinition("x12n835mia1", new[] { columns[1] }, DbSpace.DEFAULT),
                new IndexDefinition("x12n835mia2", new[] { columns[2] }, DbSpace.DEFAULT),
                new IndexDefinition("x12n835mia3", new[] { columns[0] }, DbSpace.DEFAULT)
              },
              DbSpace.DEFAULT,
              typeof(x12n835mia),
              "dranerel"
            );
        }

    }
}
