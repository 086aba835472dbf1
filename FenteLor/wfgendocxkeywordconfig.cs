/*
 * Maps one row of the wfgendocxkeywordconfig table onto an object that the data layer can load,
 * track and save. The static table definition is built first by initTableDef and stored in
 * _tableDef. The typed handles in Columns are bound to that definition, and InitializeColumns then
 * pairs each handle with its private field by reference. Property setters route changes through
 * the base helper, keyed by the names in ColumnNames. Before an insert, SetMaxnumKey fills the
 * primary key wfgendocxkeynum from a legacy counter if it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class wfgendocxkeywordconfig : DataObject
    {
        /// <summary>
        /// Typed column handles, one per table column. Each is created against _tableDef, so every
        /// handle carries the same table definition that GetTableDefinition returns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here makes the outer class's static initializer run, and with it
            /// initTableDef, before this nested class finishes building its handles. Columns is a
            /// separate type with its own static initialization.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn WFGENERATORNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfgeneratornum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn GENKEYCONSTANT = DatabaseColumn.Create<Meldanix.Data.CharColumn>("genkeyconstant", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GENKEYSTARTRANGE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("genkeystartrange", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GENKEYENDRANGE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("genkeyendrange", _tableDef);
            public static readonly Meldanix.Data.CharColumn GENKEYPREFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("genkeyprefix", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn GENKEYSTARTDATERANGE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("genkeystartdaterange", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn GENKEYENDDATERANGE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("genkeyenddaterange", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WFGENDOCXKEYNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfgendocxkeynum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("currencyformatnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GENKEYPREFIXLEN = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("genkeyprefixlen", _tableDef);
            /// <summary>
            /// Lists the same twelve columns in the same order as the backing fields, the map
            /// action and the array in initTableDef. A new column has to be added to every one of
            /// these lists.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(WFGENERATORNUM, KEYTYPENUM,
                GENKEYCONSTANT, GENKEYSTARTRANGE, GENKEYENDRANGE, GENKEYPREFIX, FLAGS, GENKEYSTARTDATERANGE,
                GENKEYENDDATERANGE, WFGENDOCXKEYNUM, CURRENCYFORMATNUM, GENKEYPREFIXLEN);
        }
        /// <summary>
        /// Plain string names that the property setters pass to setFieldIfDifferent. Each must
        /// spell exactly the name given to the matching handle in Columns and the ColumnDefinition
        /// in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string WFGENERATORNUM = "wfgeneratornum";
            public const string KEYTYPENUM = "keytypenum";
            public const string GENKEYCONSTANT = "genkeyconstant";
            public const string GENKEYSTARTRANGE = "genkeystartrange";
            public const string GENKEYENDRANGE = "genkeyendrange";
            public const string GENKEYPREFIX = "genkeyprefix";
            public const string FLAGS = "flags";
            public const string GENKEYSTARTDATERANGE = "genkeystartdaterange";
            public const string GENKEYENDDATERANGE = "genkeyenddaterange";
            public const string WFGENDOCXKEYNUM = "wfgendocxkeynum";
            public const string CURRENCYFORMATNUM = "currencyformatnum";
            public const string GENKEYPREFIXLEN = "genkeyprefixlen";
        }

        /// <summary>
        /// Built once for the type by initTableDef. Every instance shares it through
        /// GetTableDefinition, and the handles in Columns also use it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// These backing fields are bound by ref in InitializeColumns. initTableDef also names them
        /// as strings in each Property setting, so renaming a field means changing that string as
        /// well.
        /// </summary>
        private long _wfgeneratornum;
        private long _keytypenum;
        /// <summary>
        /// String and DateTime fields start at the shared defaults from FenteLor.Common.Default
        /// rather than null or DateTime.MinValue. Long fields start at zero.
        /// </summary>
        private string _genkeyconstant = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _genkeystartrange;
        private long _genkeyendrange;
        private string _genkeyprefix = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private DateTime _genkeystartdaterange = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _genkeyenddaterange = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// A value of zero means no key has been assigned yet. SetMaxnumKey tests exactly that
        /// value.
        /// </summary>
        private long _wfgendocxkeynum;
        private long _currencyformatnum;
        private long _genkeyprefixlen;

        /// <summary>
        /// Returns the same static definition for every instance. No per-object state is involved.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each property reads its field directly. Each setter hands the field by ref, the new
        /// value and its ColumnNames constant to the base helper rather than assigning the field
        /// itself. New properties should follow the same pattern so they behave like the others.
        /// </summary>
        public long wfgeneratornum
        {
            get { return this._wfgeneratornum; }
            set { base.setFieldIfDifferent<long>(ref this._wfgeneratornum, value, ColumnNames.WFGENERATORNUM); }
        }
        public long keytypenum
        {
            get { return this._keytypenum; }
            set { base.setFieldIfDifferent<long>(ref this._keytypenum, value, ColumnNames.KEYTYPENUM); }
        }
        public string genkeyconstant
        {
            get { return this._genkeyconstant; }
            set { base.setFieldIfDifferent<string>(ref this._genkeyconstant, value, ColumnNames.GENKEYCONSTANT); }
        }
        public long genkeystartrange
        {
            get { return this._genkeystartrange; }
            set { base.setFieldIfDifferent<long>(ref this._genkeystartrange, value, ColumnNames.GENKEYSTARTRANGE); }
        }
        public long genkeyendrange
        {
            get { return this._genkeyendrange; }
            set { base.setFieldIfDifferent<long>(ref this._genkeyendrange, value, ColumnNames.GENKEYENDRANGE); }
        }
        public string genkeyprefix
        {
            get { return this._genkeyprefix; }
            set { base.setFieldIfDifferent<string>(ref this._genkeyprefix, value, ColumnNames.GENKEYPREFIX); }
        }
        public long flags
        {
            get { return this._flags; }
            set { base.setFieldIfDifferent<long>(ref this._flags, value, ColumnNames.FLAGS); }
        }
        public DateTime genkeystartdaterange
        {
            get { return this._genkeystartdaterange; }
            set { base.setFieldIfDifferent<DateTime>(ref this._genkeystartdaterange, value, ColumnNames.GENKEYSTARTDATERANGE); }
        }
        public DateTime genkeyenddaterange
        {
            get { return this._genkeyenddaterange; }
            set { base.setFieldIfDifferent<DateTime>(ref this._genkeyenddaterange, value, ColumnNames.GENKEYENDDATERANGE); }
        }
        /// <summary>
        /// The table's primary key, as marked in initTableDef. It is usually left at zero by
        /// callers so that SetMaxnumKey can assign it.
        /// </summary>
        public long wfgendocxkeynum
        {
            get { return this._wfgendocxkeynum; }
            set { base.setFieldIfDifferent<long>(ref this._wfgendocxkeynum, value, ColumnNames.WFGENDOCXKEYNUM); }
        }
        public long currencyformatnum
        {
            get { return this._currencyformatnum; }
            set { base.setFieldIfDifferent<long>(ref this._currencyformatnum, value, ColumnNames.CURRENCYFORMATNUM); }
        }
        public long genkeyprefixlen
        {
            get { return this._genkeyprefixlen; }
            set { base.setFieldIfDifferent<long>(ref this._genkeyprefixlen, value, ColumnNames.GENKEYPREFIXLEN); }
        }


        /// <summary>
        /// Cache for TableName. It stays null until the first read.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                // On the first read the cache is filled with the class name,
                // "wfgendocxkeywordconfig". That is the same literal initTableDef passes as the
                // table name. If two threads read it together, both store that same string.
                if (_tableName == null)
                {
                    _tableName = typeof(wfgendocxkeywordconfig).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action instead of mapping immediately. The lambda captures this, so each
        /// time the base class runs it, it works on this instance's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(new Action<IDataObjectMapper>(objectMapper =>
            {
                // Each field is passed by ref together with its typed handle, which lets the
                // mapper read and write the field directly. The order follows Columns.All.
                objectMapper.MapColumn(ref this._wfgeneratornum, Columns.WFGENERATORNUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._genkeyconstant, Columns.GENKEYCONSTANT);
                objectMapper.MapColumn(ref this._genkeystartrange, Columns.GENKEYSTARTRANGE);
                objectMapper.MapColumn(ref this._genkeyendrange, Columns.GENKEYENDRANGE);
                objectMapper.MapColumn(ref this._genkeyprefix, Columns.GENKEYPREFIX);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._genkeystartdaterange, Columns.GENKEYSTARTDATERANGE);
                objectMapper.MapColumn(ref this._genkeyenddaterange, Columns.GENKEYENDDATERANGE);
                objectMapper.MapColumn(ref this._wfgendocxkeynum, Columns.WFGENDOCXKEYNUM);
                objectMapper.MapColumn(ref this._currencyformatnum, Columns.CURRENCYFORMATNUM);
                objectMapper.MapColumn(ref this._genkeyprefixlen, Columns.GENKEYPREFIXLEN);
            }));
        }

        /// <summary>
        /// A nonzero key is left alone, so an object loaded with, say, wfgendocxkeynum 57 keeps 57.
        /// Only a new object still holding zero gets a generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (wfgendocxkeynum == 0)
            {
                // The key comes from the legacy counter named by LegacyKeys.WorkflowGenDocXKeyNum
                // for the given data source. Nothing here checks it against existing rows.
                // Set through the property, so the new key is tracked as a change like any other
                // field.
                wfgendocxkeynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WorkflowGenDocXKeyNum);
            }
        }

        public wfgendocxkeywordconfig()
        {
        }

        /// <summary>
        /// Always returns false. Nothing in the instance affects the result.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        /// <summary>
        /// Builds the twelve column definitions one by one. It then puts them in an array, defines
        /// two indexes over positions in that array, and wraps everything in the table definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            TableDefinition result;

            // Each column follows the same five steps: database name and DataType, the backing
            // field name in Property, the primary flag, the identity flag (false for every column
            // here), and MaxNumKey.
            ColumnDefinition wfgeneratornumColumn = new ColumnDefinition("wfgeneratornum", DataType.Integer);
            wfgeneratornumColumn.Property = "_wfgeneratornum";
            wfgeneratornumColumn.IsPrimary = false;
            wfgeneratornumColumn.IsIdentity = false;
            wfgeneratornumColumn.MaxNumKey = 0;
            ColumnDefinition keytypenumColumn = new ColumnDefinition("keytypenum", DataType.Integer);
            keytypenumColumn.Property = "_keytypenum";
            keytypenumColumn.IsPrimary = false;
            keytypenumColumn.IsIdentity = false;
            keytypenumColumn.MaxNumKey = 0;
            // Char columns take a length; both genkeyconstant and genkeyprefix are given 255.
            // Nothing in this class trims a longer string before it reaches the column.
            ColumnDefinition genkeyconstantColumn = new ColumnDefinition("genkeyconstant", DataType.Char, 255);
            genkeyconstantColumn.Property = "_genkeyconstant";
            genkeyconstantColumn.IsPrimary = false;
            genkeyconstantColumn.IsIdentity = false;
            genkeyconstantColumn.MaxNumKey = 0;
            ColumnDefinition genkeystartrangeColumn = new ColumnDefinition("genkeystartrange", DataType.Integer);
            genkeystartrangeColumn.Property = "_genkeystartrange";
            genkeystartrangeColumn.IsPrimary = false;
            genkeystartrangeColumn.IsIdentity = false;
            genkeystartrangeColumn.MaxNumKey = 0;
            ColumnDefinition genkeyendrangeColumn = new ColumnDefinition("genkeyendrange", DataType.Integer);
            genkeyendrangeColumn.Property = "_genkeyendrange";
            genkeyendrangeColumn.IsPrimary = false;
            genkeyendrangeColumn.IsIdentity = false;
            genkeyendrangeColumn.MaxNumKey = 0;
            ColumnDefinition genkeyprefixColumn = new ColumnDefinition("genkeyprefix", DataType.Char, 255);
            genkeyprefixColumn.Property = "_genkeyprefix";
            genkeyprefixColumn.IsPrimary = false;
            genkeyprefixColumn.IsIdentity = false;
            genkeyprefixColumn.MaxNumKey = 0;
            ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            flagsColumn.Property = "_flags";
            flagsColumn.IsPrimary = false;
            flagsColumn.IsIdentity = false;
            flagsColumn.MaxNumKey = 0;
            ColumnDefinition genkeystartdaterangeColumn = new ColumnDefinition("genkeystartdaterange", DataType.DateTime);
            genkeystartdaterangeColumn.Property = "_genkeystartdaterange";
            genkeystartdaterangeColumn.IsPrimary = false;
            genkeystartdaterangeColumn.IsIdentity = false;
            genkeystartdaterangeColumn.MaxNumKey = 0;
            ColumnDefinition genkeyenddaterangeColumn = new ColumnDefinition("genkeyenddaterange", DataType.DateTime);
            genkeyenddaterangeColumn.Property = "_genkeyenddaterange";
            genkeyenddaterangeColumn.IsPrimary = false;
            genkeyenddaterangeColumn.IsIdentity = false;
            genkeyenddaterangeColumn.MaxNumKey = 0;
            // This is the only column marked IsPrimary here and the only one with a nonzero
            // MaxNumKey. Every other column in this table sets both to false and 0.
            ColumnDefinition wfgendocxkeynumColumn = new ColumnDefinition("wfgendocxkeynum", DataType.Integer);
            wfgendocxkeynumColumn.Property = "_wfgendocxkeynum";
            wfgendocxkeynumColumn.IsPrimary = true;
            wfgendocxkeynumColumn.IsIdentity = false;
            wfgendocxkeynumColumn.MaxNumKey = 1220;
            ColumnDefinition currencyformatnumColumn = new ColumnDefinition("currencyformatnum", DataType.Integer);
            currencyformatnumColumn.Property = "_currencyformatnum";
            currencyformatnumColumn.IsPrimary = false;
            currencyformatnumColumn.IsIdentity = false;
            currencyformatnumColumn.MaxNumKey = 0;
            ColumnDefinition genkeyprefixlenColumn = new ColumnDefinition("genkeyprefixlen", DataType.Integer);
            genkeyprefixlenColumn.Property = "_genkeyprefixlen";
            genkeyprefixlenColumn.IsPrimary = false;
            genkeyprefixlenColumn.IsIdentity = false;
            genkeyprefixlenColumn.MaxNumKey = 0;
            // The declared size, 12, must equal the number of items in the initializer or the code
            // will not compile. The item order matters because the index definitions below pick
            // columns by position.
            ColumnDefinition[]  columns = new ColumnDefinition[12]
            {
                wfgeneratornumColumn, keytypenumColumn, genkeyconstantColumn, genkeystartrangeColumn, genkeyendrangeColumn, genkeyprefixColumn, flagsColumn, genkeystartdaterangeColumn, genkeyenddaterangeColumn, wfgendocxkeynumColumn, currencyformatnumColumn, genkeyprefixlenColumn
            };
    
            // columns[0] is wfgeneratornum and columns[9] is wfgendocxkeynum. Inserting a column
            // ahead of either one shifts these positions. Neither index sets IsUnique, unlike the
            // index in wfgenerator. Both go to DbSpace.Indx.
            IndexDefinition[] indices = new IndexDefinition[2]{ new IndexDefinition("wfgendocxkeywordconfig1", new ColumnDefinition[] { columns[0] },DbSpace.Indx), new IndexDefinition("wfgendocxkeywordconfig2",
                    new ColumnDefinition[] { columns[9] },DbSpace.Indx) };
            // Combines the table name literal, the columns, the indexes, DbSpace.Db for the table
            // itself and the CLR type, so the definition can be traced back to this class.
            result = new TableDefinition("wfgendocxkeywordconfig", columns, indices, DbSpace.Db, typeof(wfgendocxkeywordconfig), "dranerel");
            return result;
        }
    }
}
