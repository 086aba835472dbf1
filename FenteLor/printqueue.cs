/*
 * Maps one row of the printqueue table onto a serializable DataObject. Ten private fields back
 * public properties, and InitializeColumns binds each field by reference to a typed column from
 * the nested Columns class. initTableDef builds the schema once into the static _tableDef.
 * GetTableDefinition hands that definition to the base class, and every Columns entry is created
 * from it. SetMaxnumKey fills in the primary key from a legacy key generator only while none is
 * set. ColumnNames repeats the column names as constants.
 */
using Meldanix;
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class printqueue : DataObject
    {
        private long _pqueuenum;
        /// <summary>
        /// String fields start at the shared default string constant rather than null, so
        /// pqueuename and the three ird fields hold that value until they are set or loaded.
        /// </summary>
        private string _pqueuename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _bitmapnum;
        private long _iconnum;
        private long _ptype;
        private long _maxpageprint;
        private long _flags;
        private string _irdtopmargin = Common.Default.ONBASE_DEFAULT_STRING;
        private string _irdforwardoffset = Common.Default.ONBASE_DEFAULT_STRING;
        private string _irdreturnoffset = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Assigned once by the static initializer. The Columns fields read this field, which makes
        /// printqueue's static initializers run first, so each column object is created against a
        /// built definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Stays null until TableName first fills it.
        /// </summary>
        private static string _tableName;

        public printqueue() : base()
        {
        }

        /// <summary>
        /// Every instance returns the same shared definition; nothing here is per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long pqueuenum
        {
            get { return (_pqueuenum); }
            // Each setter passes its backing field by reference to the base class's
            // setFieldIfDifferent, together with a name string that is the same as the column name
            // in initTableDef and ColumnNames; keep all three matching when renaming.
            set { setFieldIfDifferent(ref _pqueuenum, value, "pqueuenum"); }
        }

        public string pqueuename
        {
            get { return (_pqueuename); }
            set { setFieldIfDifferent(ref _pqueuename, value, "pqueuename"); }
        }

        public long bitmapnum
        {
            get { return (_bitmapnum); }
            set { setFieldIfDifferent(ref _bitmapnum, value, "bitmapnum"); }
        }

        public long iconnum
        {
            get { return (_iconnum); }
            set { setFieldIfDifferent(ref _iconnum, value, "iconnum"); }
        }

        public long ptype
        {
            get { return (_ptype); }
            set { setFieldIfDifferent(ref _ptype, value, "ptype"); }
        }

        public long maxpageprint
        {
            get { return (_maxpageprint); }
            set { setFieldIfDifferent(ref _maxpageprint, value, "maxpageprint"); }
        }

        public long flags
        {
            get { return (_flags); }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public string irdtopmargin
        {
            get { return (_irdtopmargin); }
            set { setFieldIfDifferent(ref _irdtopmargin, value, "irdtopmargin"); }
        }

        public string irdforwardoffset
        {
            get { return (_irdforwardoffset); }
            set { setFieldIfDifferent(ref _irdforwardoffset, value, "irdforwardoffset"); }
        }

        public string irdreturnoffset
        {
            get { return (_irdreturnoffset); }
            set { setFieldIfDifferent(ref _irdreturnoffset, value, "irdreturnoffset"); }
        }

        /// <summary>
        /// typeof(printqueue).Name yields "printqueue", the same name initTableDef gives the table,
        /// and the result is kept in _tableName so later reads skip the reflection call.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(printqueue).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action instead of mapping at once. The lambda captures this instance and
        /// binds each field by ref to its Columns entry, in the order of initTableDef's columns.
        /// Adding a column needs a field, a property, a line here, a ColumnDefinition, a Columns
        /// entry, an All entry and a ColumnNames constant.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref _pqueuename, Columns.PQUEUENAME);
                objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
                objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                objectMapper.MapColumn(ref _ptype, Columns.PTYPE);
                objectMapper.MapColumn(ref _maxpageprint, Columns.MAXPAGEPRINT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _irdtopmargin, Columns.IRDTOPMARGIN);
                objectMapper.MapColumn(ref _irdforwardoffset, Columns.IRDFORWARDOFFSET);
                objectMapper.MapColumn(ref _irdreturnoffset, Columns.IRDRETURNOFFSET);
            });
        }

        /// <summary>
        /// Generates a key only while pqueuenum is 0, so a key the caller set or a row loaded from
        /// the table keeps its number. For example, a new object with pqueuenum 0 gets a value from
        /// GenerateLegacyKey for the given data source, while one holding 12 stays at 12.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (pqueuenum == 0)
            {
                // Assigning through the property sends the generated key through
                // setFieldIfDifferent like any other change.
                pqueuenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PrintQueue);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // pqueuenum is the only primary key column and the only one with a nonzero MaxNumKey.
            // pqueuename allows up to 250 characters and each ird column up to 7.
            ColumnDefinition[] columns = new ColumnDefinition[]
            { new ColumnDefinition("pqueuenum", DataType.INTEGER) {Property = "_pqueuenum",IsPrimary = true,IsIdentity = false,MaxNumKey = 37},
            new ColumnDefinition("pqueuename", DataType.CHAR, 250L) {Property = "_pqueuename",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("bitmapnum", DataType.INTEGER) {Property = "_bitmapnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("iconnum", DataType.INTEGER) {Property = "_iconnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("ptype", DataType.INTEGER) {Property = "_ptype",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("maxpageprint", DataType.INTEGER) {Property = "_maxpageprint",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("flags", DataType.INTEGER) {Property = "_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("irdtopmargin", DataType.CHAR, 7L) {Property = "_irdtopmargin",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("irdforwardoffset", DataType.CHAR, 7L) {Property = "_irdforwardoffset",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("irdreturnoffset", DataType.CHAR, 7L) {Property = "_irdreturnoffset",IsPrimary = false,IsIdentity = false,MaxNumKey = 0}};
            // The index printqueue1 is unique on pqueuenum alone, so no two rows share a queue
            // number.
            IndexDefinition[] indexes = new IndexDefinition[]
            { new IndexDefinition("printqueue1", new ColumnDefinition[] { columns[0] }, DbSpace.INST) {IsUnique = true}};
            TableDefinition tableDef = new TableDefinition("printqueue", columns, indexes, DbSpace.INST, typeof(printqueue), "dranerel");
            return (tableDef);
        }

        /// <summary>
        /// Typed column handles, each created from _tableDef by a name that appears in
        /// initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", _tableDef);
            public static readonly CharColumn PQUEUENAME = DatabaseColumn.Create<CharColumn>("pqueuename", _tableDef);
            public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
            public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public static readonly IntegerColumn PTYPE = DatabaseColumn.Create<IntegerColumn>("ptype", _tableDef);
            public static readonly IntegerColumn MAXPAGEPRINT = DatabaseColumn.Create<IntegerColumn>("maxpageprint", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn IRDTOPMARGIN = DatabaseColumn.Create<CharColumn>("irdtopmargin", _tableDef);
            public static readonly CharColumn IRDFORWARDOFFSET = DatabaseColumn.Create<CharColumn>("irdforwardoffset", _tableDef);
            public static readonly CharColumn IRDRETURNOFFSET = DatabaseColumn.Create<CharColumn>("irdreturnoffset", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{PQUEUENUM,
            PQUEUENAME,
            BITMAPNUM,
            ICONNUM,
            PTYPE,
            MAXPAGEPRINT,
            FLAGS,
            IRDTOPMARGIN,
            IRDFORWARDOFFSET,
            IRDRETURNOFFSET});
        }

        /// <summary>
        /// Compile-time constants with the column name strings, usable where a constant is
        /// required, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string PQUEUENUM = "pqueuenum";
            public const string PQUEUENAME = "pqueuename";
            public const string BITMAPNUM = "bitmapnum";
            public const string ICONNUM = "iconnum";
            public const string PTYPE = "ptype";
            public const string MAXPAGEPRINT = "maxpageprint";
            public const string FLAGS = "flags";
            public const string IRDTOPMARGIN = "irdtopmargin";
            public const string IRDFORWARDOFFSET = "irdforwardoffset";
            public const string IRDRETURNOFFSET = "irdreturnoffset";
        }
    }
}
