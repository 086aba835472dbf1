/*
 * Maps rows of one settings table onto an object with ten fields. The table layout is built once
 * into a static definition by initTableDef, and each typed handle in Columns is created from that
 * definition by name. Each property setter goes through setFieldIfDifferent, so only real changes
 * are tracked. InitializeColumns registers a map action that pairs each backing field with its
 * column. The same ten names appear in four places (initTableDef, Columns, ColumnNames and the map
 * action), and all four must stay in step.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// DataObject Class for Table ecappsetting. This class cannot be inherited.
    /// </summary>
    [Serializable]
    public sealed class ecappsetting : DataObject
    {
        /// <summary>
        /// The table definition is built once per type and shared; the Columns class depends on it
        /// being set first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the same static definition, so all objects of this type share one
        /// table layout and cannot differ per instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Columns is a nested static class with its own static initializer. Its fields are created
        /// the first time the class is used, and each reads ecappsetting._tableDef. Touching that
        /// field runs the outer class's static initializer first, so the definition is in place
        /// before any column is looked up.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column name must match one defined in initTableDef, since columns are looked up
            /// in the shared table definition.
            /// </summary>
            public static readonly IntegerColumn REGCONFIRMATION = DatabaseColumn.Create<IntegerColumn>("regconfirmation", _tableDef);
            public static readonly IntegerColumn ECNOTIFYLCNUM = DatabaseColumn.Create<IntegerColumn>("ecnotifylcnum", _tableDef);
            public static readonly IntegerColumn EFORMREGDTNUM = DatabaseColumn.Create<IntegerColumn>("eformregdtnum", _tableDef);
            public static readonly IntegerColumn EFORMUSERDTNUM = DatabaseColumn.Create<IntegerColumn>("eformuserdtnum", _tableDef);
            public static readonly IntegerColumn EFORMPWDDTNUM = DatabaseColumn.Create<IntegerColumn>("eformpwddtnum", _tableDef);
            /// <summary>
            /// This is the only CharColumn. The other nine are IntegerColumn, matching the CHAR and
            /// INTEGER types given for the same names in initTableDef.
            /// </summary>
            public static readonly CharColumn REGEULACONTENT = DatabaseColumn.Create<CharColumn>("regeulacontent", _tableDef);
            public static readonly IntegerColumn TOKENSOURCE = DatabaseColumn.Create<IntegerColumn>("tokensource", _tableDef);
            public static readonly IntegerColumn TOKENUNITSIZE = DatabaseColumn.Create<IntegerColumn>("tokenunitsize", _tableDef);
            public static readonly IntegerColumn TOKENTYPEUNITS = DatabaseColumn.Create<IntegerColumn>("tokentypeunits", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists all ten columns in table order; keep it in step with initTableDef and the
            /// map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REGCONFIRMATION, ECNOTIFYLCNUM, EFORMREGDTNUM, EFORMUSERDTNUM, EFORMPWDDTNUM, REGEULACONTENT, TOKENSOURCE, TOKENUNITSIZE, TOKENTYPEUNITS, FLAGS });
        }

        /// <summary>
        /// These are the same names as compile-time constants, usable where a constant string is
        /// required. They are plain literals, so nothing checks them against Columns or
        /// initTableDef; a typo here goes unnoticed until the name is used.
        /// </summary>
        public static class ColumnNames
        {
            public const string REGCONFIRMATION = "regconfirmation";
            public const string ECNOTIFYLCNUM = "ecnotifylcnum";
            public const string EFORMREGDTNUM = "eformregdtnum";
            public const string EFORMUSERDTNUM = "eformuserdtnum";
            public const string EFORMPWDDTNUM = "eformpwddtnum";
            public const string REGEULACONTENT = "regeulacontent";
            public const string TOKENSOURCE = "tokensource";
            public const string TOKENUNITSIZE = "tokenunitsize";
            public const string TOKENTYPEUNITS = "tokentypeunits";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// The numeric fields start at zero, the default for long, until a value is set or mapped
        /// in.
        /// </summary>
        private long _regconfirmation;

        public long regconfirmation
        {
            get { return _regconfirmation; }
            // Change tracking records a field only when its value actually changes.
            set { setFieldIfDifferent(ref _regconfirmation, value, "regconfirmation"); }
        }

        private long _ecnotifylcnum;

        public long ecnotifylcnum
        {
            get { return _ecnotifylcnum; }
            set { setFieldIfDifferent(ref _ecnotifylcnum, value, "ecnotifylcnum"); }
        }

        private long _eformregdtnum;

        public long eformregdtnum
        {
            get { return _eformregdtnum; }
            set { setFieldIfDifferent(ref _eformregdtnum, value, "eformregdtnum"); }
        }

        private long _eformuserdtnum;

        public long eformuserdtnum
        {
            get { return _eformuserdtnum; }
            set { setFieldIfDifferent(ref _eformuserdtnum, value, "eformuserdtnum"); }
        }

        private long _eformpwddtnum;

        public long eformpwddtnum
        {
            get { return _eformpwddtnum; }
            set { setFieldIfDifferent(ref _eformpwddtnum, value, "eformpwddtnum"); }
        }

        /// <summary>
        /// Unlike the numeric fields, the text field starts from the shared default string instead
        /// of null.
        /// </summary>
        private string _regeulacontent = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public string regeulacontent
        {
            get { return _regeulacontent; }
            set { setFieldIfDifferent(ref _regeulacontent, value, "regeulacontent"); }
        }

        private long _tokensource;

        public long tokensource
        {
            get { return _tokensource; }
            set { setFieldIfDifferent(ref _tokensource, value, "tokensource"); }
        }

        private long _tokenunitsize;

        public long tokenunitsize
        {
            get { return _tokenunitsize; }
            set { setFieldIfDifferent(ref _tokenunitsize, value, "tokenunitsize"); }
        }

        private long _tokentypeunits;

        public long tokentypeunits
        {
            get { return _tokentypeunits; }
            set { setFieldIfDifferent(ref _tokentypeunits, value, "tokentypeunits"); }
        }

        private long _flags;

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// TableName is cached in its own static field, separate from the table definition.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The name is taken from the class name, not from the definition. It equals the table name
        /// passed in initTableDef only because the class and the table are both called
        /// ecappsetting; renaming the class would change TableName but not the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The value is filled on the first read. Two threads reading at once may both
                // compute it, but both store the same string.
                if (_tableName == null)
                    _tableName = typeof(ecappsetting).Name;
                return _tableName;
            }
        }
        /// <summary>
        /// The lambda captures this instance, so every time the mapper runs it passes references to
        /// this object's current fields, not copies taken when the builder is set up.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping order follows the column order in the table definition; each field is
            // paired with its column by reference.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _regconfirmation, Columns.REGCONFIRMATION);
                objectMapper.MapColumn(ref _ecnotifylcnum, Columns.ECNOTIFYLCNUM);
                objectMapper.MapColumn(ref _eformregdtnum, Columns.EFORMREGDTNUM);
                objectMapper.MapColumn(ref _eformuserdtnum, Columns.EFORMUSERDTNUM);
                objectMapper.MapColumn(ref _eformpwddtnum, Columns.EFORMPWDDTNUM);
                // The string field is paired with the CharColumn; every other field is a long
                // paired with an IntegerColumn.
                objectMapper.MapColumn(ref _regeulacontent, Columns.REGEULACONTENT);
                objectMapper.MapColumn(ref _tokensource, Columns.TOKENSOURCE);
                objectMapper.MapColumn(ref _tokenunitsize, Columns.TOKENUNITSIZE);
                objectMapper.MapColumn(ref _tokentypeunits, Columns.TOKENTYPEUNITS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because this table has no generated key column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }

        /// <summary>
        /// This value is fixed for the type and never depends on instance state.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// This table has no primary or identity column and no index, so nothing here enforces a
        /// single settings row or identifies one row among several.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each name here must match the string used in Columns and the constant in
            // ColumnNames, because lookups go by these exact strings.
            ColumnDefinition col0 = new ColumnDefinition("regconfirmation", DataType.INTEGER);
            ColumnDefinition col1 = new ColumnDefinition("ecnotifylcnum", DataType.INTEGER);
            ColumnDefinition col2 = new ColumnDefinition("eformregdtnum", DataType.INTEGER);
            ColumnDefinition col3 = new ColumnDefinition("eformuserdtnum", DataType.INTEGER);
            ColumnDefinition col4 = new ColumnDefinition("eformpwddtnum", DataType.INTEGER);
            // The text column is limited to 250 characters by its length.
            ColumnDefinition col5 = new ColumnDefinition("regeulacontent", DataType.CHAR, 250);
            // The three token columns and flags are plain integers; nothing here limits their
            // range beyond the INTEGER type.
            ColumnDefinition col6 = new ColumnDefinition("tokensource", DataType.INTEGER);
            ColumnDefinition col7 = new ColumnDefinition("tokenunitsize", DataType.INTEGER);
            ColumnDefinition col8 = new ColumnDefinition("tokentypeunits", DataType.INTEGER);
            ColumnDefinition col9 = new ColumnDefinition("flags", DataType.INTEGER);
            // Property names the private backing field as a string. For example, col0 ties the
            // regconfirmation column to _regconfirmation. The compiler does not check this string,
            // so renaming a field also means editing it here.
            col0.Property = "_regconfirmation";
            // All ten columns repeat these three settings, and that uniformity leaves SetMaxnumKey
            // with nothing to assign.
            col0.IsPrimary = false;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;
            col1.Property = "_ecnotifylcnum";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            col2.Property = "_eformregdtnum";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;
            col3.Property = "_eformuserdtnum";
            col3.IsPrimary = false;
            col3.IsIdentity = false;
            col3.MaxNumKey = 0;
            col4.Property = "_eformpwddtnum";
            col4.IsPrimary = false;
            col4.IsIdentity = false;
            col4.MaxNumKey = 0;
            // The text column follows the same pattern, pointing at _regeulacontent, whose initial
            // value is the shared default string rather than zero.
            col5.Property = "_regeulacontent";
            col5.IsPrimary = false;
            col5.IsIdentity = false;
            col5.MaxNumKey = 0;
            col6.Property = "_tokensource";
            col6.IsPrimary = false;
            col6.IsIdentity = false;
            col6.MaxNumKey = 0;
            col7.Property = "_tokenunitsize";
            col7.IsPrimary = false;
            col7.IsIdentity = false;
            col7.MaxNumKey = 0;
            col8.Property = "_tokentypeunits";
            col8.IsPrimary = false;
            col8.IsIdentity = false;
            col8.MaxNumKey = 0;
            // col9 is the tenth and last column. The array passed to TableDefinition lists col0
            // through col9 in this order, the same order as Columns.All and the map action.
            col9.Property = "_flags";
            col9.IsPrimary = false;
            col9.IsIdentity = false;
            col9.MaxNumKey = 0;

            // An empty index list is passed, so the table is created without indexes.
            return new TableDefinition("ecappsetting", new ColumnDefinition[] { col0, col1, col2, col3, col4, col5, col6, col7, col8, col9 }, new IndexDefinition[] {  }, DbSpace.LARGE, typeof(FenteLor.ecappsetting), "dranerel");
        }
    }
}
