/*
 * Maps one row of the rcmsplitrule table to an object with one property per column, each backed by
 * a private field. The schema is built once per process by initTableDef into the static _tableDef.
 * GetTableDefinition hands that schema to every instance, and the Columns class creates its column
 * objects against it. InitializeColumns binds each backing field by reference to its Columns
 * entry. SetMaxnumKey fills the primary key splitrulenum from KeyGenerator, but only while the key
 * is still zero. Each column is listed in several parallel places in this class, so adding or
 * renaming one means changing all of them together.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// rcmsplitrule
    /// </summary>
    [Serializable]
    public sealed class rcmsplitrule : DataObject
    {
        #region // DataObject implementation

        /// <summary>
        /// Returns the one static definition built by initTableDef, so every instance reports the
        /// same schema object and none builds its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region // Object fields

        /// <summary>
        /// Primary key: it is column 0 in initTableDef, the only column marked IsPrimary, and
        /// covered by the unique index rcmsplitrule1. A value of zero means no key has been
        /// assigned yet; see SetMaxnumKey.
        /// </summary>
        public long splitrulenum
        {
            get => _splitrulenum; 
            // Writes go through setFieldIfDifferent with the property name instead of assigning
            // the field, the same as every property below. The map action in InitializeColumns
            // reaches the fields by ref and so does not pass through these setters.
            set {setFieldIfDifferent(ref _splitrulenum, value, nameof(splitrulenum)); }
        }

        /// <summary>
        /// Shares its column name with rcmsplitruleset's key column and has its own index,
        /// rcmsplitrule2, on which IsUnique is not set.
        /// </summary>
        public long splitrulesetnum
        {
            get => _splitrulesetnum; 
            set {setFieldIfDifferent(ref _splitrulesetnum, value, nameof(splitrulesetnum)); }
        }

        public long seqnum
        {
            get => _seqnum; 
            set {setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
        }

        /// <summary>
        /// matchtype, x12element and the other long columns are stored as they are given; this
        /// class does no range or allowed-value check on any of them.
        /// </summary>
        public long matchtype
        {
            get => _matchtype; 
            set {setFieldIfDifferent(ref _matchtype, value, nameof(matchtype)); }
        }

        public long x12element
        {
            get => _x12element; 
            set {setFieldIfDifferent(ref _x12element, value, nameof(x12element)); }
        }

        /// <summary>
        /// The schema declares this as VarChar with length 10, but the setter applies no length
        /// check of its own.
        /// </summary>
        public string x12loop
        {
            get => _x12loop; 
            set {setFieldIfDifferent(ref _x12loop, value, nameof(x12loop)); }
        }

        public long exlusionrule
        {
            get => _exlusionrule; 
            set {setFieldIfDifferent(ref _exlusionrule, value, nameof(exlusionrule)); }
        }

        public long iscasesensitive
        {
            get => _iscasesensitive; 
            set {setFieldIfDifferent(ref _iscasesensitive, value, nameof(iscasesensitive)); }
        }

        /// <summary>
        /// Held as a plain string in a VarChar 255 column; nothing in this class parses or
        /// validates it as a pattern.
        /// </summary>
        public string regexvalue
        {
            get => _regexvalue; 
            set {setFieldIfDifferent(ref _regexvalue, value, nameof(regexvalue)); }
        }

        /// <summary>
        /// Both numeric bounds are decimals kept in Currency columns (CurrencyColumn,
        /// DataType.Currency), and both start at 0 on a new object.
        /// </summary>
        public decimal numericmatchfrom
        {
            get => _numericmatchfrom; 
            set {setFieldIfDifferent(ref _numericmatchfrom, value, nameof(numericmatchfrom)); }
        }

        public decimal numericmatchto
        {
            get => _numericmatchto; 
            set {setFieldIfDifferent(ref _numericmatchto, value, nameof(numericmatchto)); }
        }

        public DateTime datematchfrom
        {
            get => _datematchfrom; 
            set {setFieldIfDifferent(ref _datematchfrom, value, nameof(datematchfrom)); }
        }

        public DateTime datematchto
        {
            get => _datematchto; 
            set {setFieldIfDifferent(ref _datematchto, value, nameof(datematchto)); }
        }

        public long rcmsplitdepsegnum
        {
            get => _rcmsplitdepsegnum; 
            set {setFieldIfDifferent(ref _rcmsplitdepsegnum, value, nameof(rcmsplitdepsegnum)); }
        }

        public long isfielddepsegment
        {
            get => _isfielddepsegment; 
            set {setFieldIfDifferent(ref _isfielddepsegment, value, nameof(isfielddepsegment)); }
        }

        public long globalrule
        {
            get => _globalrule; 
            set {setFieldIfDifferent(ref _globalrule, value, nameof(globalrule)); }
        }

        /// <summary>
        /// The schema declares this as VarChar with length 50.
        /// </summary>
        public string splitrulename
        {
            get => _splitrulename; 
            set {setFieldIfDifferent(ref _splitrulename, value, nameof(splitrulename)); }
        }

        #endregion

        #region // Private fields

        /// <summary>
        /// Fields of type long and decimal keep the language default of 0. For _splitrulenum, that
        /// zero is what tells SetMaxnumKey to generate a key. String and DateTime fields are set
        /// from FenteLor.Common.Default constants when the object is constructed.
        /// </summary>
        private long _splitrulenum;
        private long _splitrulesetnum;
        private long _seqnum;
        private long _matchtype;
        private long _x12element;
        private string _x12loop = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _exlusionrule;
        private long _iscasesensitive;
        private string _regexvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private decimal _numericmatchfrom;
        private decimal _numericmatchto;
        /// <summary>
        /// Both date bounds start at the same constant, so a new rule has equal from and to dates
        /// until one of them is set.
        /// </summary>
        private DateTime _datematchfrom = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datematchto = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _rcmsplitdepsegnum;
        private long _isfielddepsegment;
        private long _globalrule;
        private string _splitrulename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        #region // Public static properties

        /// <summary>
        /// The name of the table this DataObject maps to.
        /// </summary>
        public static string TableName
        {
            // Fills the cache on first read with nameof(rcmsplitrule), which is "rcmsplitrule",
            // the same text initTableDef passes to TableDefinition. If two threads race here, both
            // store that same string, so the result does not depend on which one wins.
            get
            {
                if (_tableName == null)
                {
                    _tableName = nameof(rcmsplitrule);
                }
                return _tableName;
            }
        }
        private static string _tableName = null;

        #endregion

        #region // Schema description
        /// <summary>
        /// Database columns that this object maps to
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading Columns first forces rcmsplitrule's static initializer to run, so _tableDef
            /// is already built when these objects are created. That holds only while initTableDef
            /// never reads Columns; if it did, these initializers would see _tableDef still null.
            /// </summary>
            public static readonly IntegerColumn SPLITRULENUM = DatabaseColumn.Create<IntegerColumn>("splitrulenum", _tableDef);
            
            public static readonly IntegerColumn SPLITRULESETNUM = DatabaseColumn.Create<IntegerColumn>("splitrulesetnum", _tableDef);
            
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            
            public static readonly IntegerColumn MATCHTYPE = DatabaseColumn.Create<IntegerColumn>("matchtype", _tableDef);
            
            public static readonly IntegerColumn X12ELEMENT = DatabaseColumn.Create<IntegerColumn>("x12element", _tableDef);
            
            public static readonly CharColumn X12LOOP = DatabaseColumn.Create<CharColumn>("x12loop", _tableDef);
            
            public static readonly IntegerColumn EXLUSIONRULE = DatabaseColumn.Create<IntegerColumn>("exlusionrule", _tableDef);
            
            public static readonly IntegerColumn ISCASESENSITIVE = DatabaseColumn.Create<IntegerColumn>("iscasesensitive", _tableDef);
            
            public static readonly CharColumn REGEXVALUE = DatabaseColumn.Create<CharColumn>("regexvalue", _tableDef);
            
            public static readonly CurrencyColumn NUMERICMATCHFROM = DatabaseColumn.Create<CurrencyColumn>("numericmatchfrom", _tableDef);
            
            public static readonly CurrencyColumn NUMERICMATCHTO = DatabaseColumn.Create<CurrencyColumn>("numericmatchto", _tableDef);
            
            public static readonly DateTimeColumn DATEMATCHFROM = DatabaseColumn.Create<DateTimeColumn>("datematchfrom", _tableDef);
            
            public static readonly DateTimeColumn DATEMATCHTO = DatabaseColumn.Create<DateTimeColumn>("datematchto", _tableDef);
            
            public static readonly IntegerColumn RCMSPLITDEPSEGNUM = DatabaseColumn.Create<IntegerColumn>("rcmsplitdepsegnum", _tableDef);
            
            public static readonly IntegerColumn ISFIELDDEPSEGMENT = DatabaseColumn.Create<IntegerColumn>("isfielddepsegment", _tableDef);
            
            public static readonly IntegerColumn GLOBALRULE = DatabaseColumn.Create<IntegerColumn>("globalrule", _tableDef);
            
            public static readonly CharColumn SPLITRULENAME = DatabaseColumn.Create<CharColumn>("splitrulename", _tableDef);

            /// <summary>
            /// Lists the 17 columns in the same order as the array in initTableDef and the calls in
            /// InitializeColumns. When a column is added, update this list along with those two.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn>
            {
                SPLITRULENUM,
                SPLITRULESETNUM,
                SEQNUM,
                MATCHTYPE,
                X12ELEMENT,
                X12LOOP,
                EXLUSIONRULE,
                ISCASESENSITIVE,
                REGEXVALUE,
                NUMERICMATCHFROM,
                NUMERICMATCHTO,
                DATEMATCHFROM,
                DATEMATCHTO,
                RCMSPLITDEPSEGNUM,
                ISFIELDDEPSEGMENT,
                GLOBALRULE,
                SPLITRULENAME,
            });
        }

        /// <summary>
        /// Column names that this object maps to
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Repeats the column names as compile-time constants, so they can be used where a
            /// const is required. The same literals appear in Columns and in initTableDef, so a
            /// rename must change all three places.
            /// </summary>
            public const string SPLITRULENUM = "splitrulenum";
            
            public const string SPLITRULESETNUM = "splitrulesetnum";
            
            public const string SEQNUM = "seqnum";
            
            public const string MATCHTYPE = "matchtype";
            
            public const string X12ELEMENT = "x12element";
            
            public const string X12LOOP = "x12loop";
            
            public const string EXLUSIONRULE = "exlusionrule";
            
            public const string ISCASESENSITIVE = "iscasesensitive";
            
            public const string REGEXVALUE = "regexvalue";
            
            public const string NUMERICMATCHFROM = "numericmatchfrom";
            
            public const string NUMERICMATCHTO = "numericmatchto";
            
            public const string DATEMATCHFROM = "datematchfrom";
            
            public const string DATEMATCHTO = "datematchto";
            
            public const string RCMSPLITDEPSEGNUM = "rcmsplitdepsegnum";
            
            public const string ISFIELDDEPSEGMENT = "isfielddepsegment";
            
            public const string GLOBALRULE = "globalrule";
            
            public const string SPLITRULENAME = "splitrulename";
        }

        /// <summary>
        /// Runtime serialization never writes static fields. A serialized instance carries only its
        /// column values, and once deserialized it gets the schema from this process's static field
        /// through GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Registers a lambda that passes each backing field by ref together with its column, so
        /// the mapper works on this object's fields directly. The seventeen calls follow
        /// initTableDef's column order; a field with no call here is not mapped.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _splitrulenum, rcmsplitrule.Columns.SPLITRULENUM);
                objectMapper.MapColumn(ref _splitrulesetnum, rcmsplitrule.Columns.SPLITRULESETNUM);
                objectMapper.MapColumn(ref _seqnum, rcmsplitrule.Columns.SEQNUM);
                objectMapper.MapColumn(ref _matchtype, rcmsplitrule.Columns.MATCHTYPE);
                objectMapper.MapColumn(ref _x12element, rcmsplitrule.Columns.X12ELEMENT);
                objectMapper.MapColumn(ref _x12loop, rcmsplitrule.Columns.X12LOOP);
                objectMapper.MapColumn(ref _exlusionrule, rcmsplitrule.Columns.EXLUSIONRULE);
                objectMapper.MapColumn(ref _iscasesensitive, rcmsplitrule.Columns.ISCASESENSITIVE);
                objectMapper.MapColumn(ref _regexvalue, rcmsplitrule.Columns.REGEXVALUE);
                objectMapper.MapColumn(ref _numericmatchfrom, rcmsplitrule.Columns.NUMERICMATCHFROM);
                objectMapper.MapColumn(ref _numericmatchto, rcmsplitrule.Columns.NUMERICMATCHTO);
                objectMapper.MapColumn(ref _datematchfrom, rcmsplitrule.Columns.DATEMATCHFROM);
                objectMapper.MapColumn(ref _datematchto, rcmsplitrule.Columns.DATEMATCHTO);
                objectMapper.MapColumn(ref _rcmsplitdepsegnum, rcmsplitrule.Columns.RCMSPLITDEPSEGNUM);
                objectMapper.MapColumn(ref _isfielddepsegment, rcmsplitrule.Columns.ISFIELDDEPSEGMENT);
                objectMapper.MapColumn(ref _globalrule, rcmsplitrule.Columns.GLOBALRULE);
                objectMapper.MapColumn(ref _splitrulename, rcmsplitrule.Columns.SPLITRULENAME);
            });
        }

        /// <summary>
        /// Key generation 
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. Calling this on an object that already has a key, or
            // calling it twice, keeps the first value. Zero is therefore never kept as a real key.
            if(this.splitrulenum == 0)
            {
                // The new key comes from KeyGenerator for the given data source under
                // LegacyKeys.RevenueCycleManagementSplitRuleNum. It is assigned through the
                // property, so it goes through setFieldIfDifferent like any other change.
                this.splitrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementSplitRuleNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the schema once, from the static _tableDef initializer: seventeen column
        /// definitions in property order and two indexes. The array length must match the filled
        /// slots. A larger array leaves null entries. A smaller one throws IndexOutOfRangeException
        /// during type initialization, which surfaces as TypeInitializationException.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Schema Definition
            ColumnDefinition[] columns = new ColumnDefinition[17];
            columns[0] = new ColumnDefinition("splitrulenum", DataType.Integer);
            // Names the backing field as a string literal, which will not follow a rename of
            // _splitrulenum.
            columns[0].Property = "_splitrulenum";
            // This primary column is the only one in the table with a nonzero MaxNumKey; the other
            // sixteen columns use 0.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 1194;
            columns[1] = new ColumnDefinition("splitrulesetnum", DataType.Integer);
            columns[1].Property = "_splitrulesetnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[2].Property = "_seqnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("matchtype", DataType.Integer);
            columns[3].Property = "_matchtype";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("x12element", DataType.Integer);
            columns[4].Property = "_x12element";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("x12loop", DataType.VarChar, 10);
            columns[5].Property = "_x12loop";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("exlusionrule", DataType.Integer);
            columns[6].Property = "_exlusionrule";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("iscasesensitive", DataType.Integer);
            columns[7].Property = "_iscasesensitive";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("regexvalue", DataType.VarChar, 255);
            columns[8].Property = "_regexvalue";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("numericmatchfrom", DataType.Currency);
            columns[9].Property = "_numericmatchfrom";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("numericmatchto", DataType.Currency);
            columns[10].Property = "_numericmatchto";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("datematchfrom", DataType.DateTime);
            columns[11].Property = "_datematchfrom";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("datematchto", DataType.DateTime);
            columns[12].Property = "_datematchto";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition("rcmsplitdepsegnum", DataType.Integer);
            columns[13].Property = "_rcmsplitdepsegnum";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new ColumnDefinition("isfielddepsegment", DataType.Integer);
            columns[14].Property = "_isfielddepsegment";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new ColumnDefinition("globalrule", DataType.Integer);
            columns[15].Property = "_globalrule";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new ColumnDefinition("splitrulename", DataType.VarChar, 50);
            columns[16].Property = "_splitrulename";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;

            // Two indexes: rcmsplitrule1 on the key, marked unique, and rcmsplitrule2 on
            // splitrulesetnum, on which IsUnique is left untouched.
            IndexDefinition[] indexDefs = new IndexDefinition[2];
            indexDefs[0] = new IndexDefinition("rcmsplitrule1",new ColumnDefinition[] {columns[0]},DbSpace.Index);
            indexDefs[0].IsUnique = true;
            indexDefs[1] = new IndexDefinition("rcmsplitrule2",new ColumnDefinition[] {columns[1]},DbSpace.Index);
            // The table goes in DbSpace.Data and its indexes in DbSpace.Index. The name string
            // matches what TableName returns.
            return new TableDefinition("rcmsplitrule", columns, indexDefs, DbSpace.Data, typeof(rcmsplitrule), "dranerel");
        }
        #endregion
    }
}
