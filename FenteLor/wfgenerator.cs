/*
 * Maps one row of the wfgenerator table onto an object with change-tracked properties. The type's
 * static initializer builds the table definition once, and the handles in Columns are created
 * against it. InitializeColumns binds each private field to its handle for reading and writing
 * rows. Before an insert, SetMaxnumKey assigns the primary key wfgeneratornum from a legacy
 * counter when it is still zero. The primary key is indexed as unique.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class wfgenerator : DataObject
    {
        /// <summary>
        /// One typed handle per table column, each created against _tableDef. The first access to
        /// this nested class therefore requires the outer class's static initializer, and with it
        /// initTableDef, to have run.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn WFGENERATORNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfgeneratornum", _tableDef);
            public static readonly Meldanix.Data.CharColumn GENERATORNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("generatorname", _tableDef);
            public static readonly Meldanix.Data.CharColumn GENERATORDESC = DatabaseColumn.Create<Meldanix.Data.CharColumn>("generatordesc", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GENERATORTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("generatortype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn LCNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("statenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GENERATORCOUNT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("generatorcount", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn ENTRYTOQUEUEDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("entrytoqueuedate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn ENTRYTOQUEUEDATE2 = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("entrytoqueuedate2", _tableDef);
            /// <summary>
            /// Holds all ten handles in field order. Any column added to the table must also be
            /// added here, to ColumnNames, to the map action and to the columns array in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(WFGENERATORNUM, GENERATORNAME,
                GENERATORDESC, GENERATORTYPE, LCNUM, STATENUM, GENERATORCOUNT, ENTRYTOQUEUEDATE, FLAGS, ENTRYTOQUEUEDATE2);
        }
        /// <summary>
        /// Names passed to setFieldIfDifferent by the setters. Each must match the handle name in
        /// Columns and the ColumnDefinition name exactly.
        /// </summary>
        public static class ColumnNames
        {
            public const string WFGENERATORNUM = "wfgeneratornum";
            public const string GENERATORNAME = "generatorname";
            public const string GENERATORDESC = "generatordesc";
            public const string GENERATORTYPE = "generatortype";
            public const string LCNUM = "lcnum";
            public const string STATENUM = "statenum";
            public const string GENERATORCOUNT = "generatorcount";
            public const string ENTRYTOQUEUEDATE = "entrytoqueuedate";
            public const string FLAGS = "flags";
            public const string ENTRYTOQUEUEDATE2 = "entrytoqueuedate2";
        }

        /// <summary>
        /// Shared by every instance through GetTableDefinition. It is computed once, when the type
        /// is initialized.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Zero means the key has not been assigned. SetMaxnumKey checks for that value.
        /// </summary>
        private long _wfgeneratornum;
        /// <summary>
        /// Strings and dates start at the shared defaults from FenteLor.Common.Default. Long fields
        /// start at zero.
        /// </summary>
        private string _generatorname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _generatordesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _generatortype;
        private long _lcnum;
        private long _statenum;
        private long _generatorcount;
        private DateTime _entrytoqueuedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private DateTime _entrytoqueuedate2 = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Returns the single static definition. The result is the same for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// As with the other properties, the setter goes through the base helper with the field by
        /// ref and its ColumnNames constant, not a direct assignment. New properties should keep
        /// that pattern.
        /// </summary>
        public long wfgeneratornum
        {
            get { return this._wfgeneratornum; }
            set { base.setFieldIfDifferent<long>(ref this._wfgeneratornum, value, ColumnNames.WFGENERATORNUM); }
        }
        public string generatorname
        {
            get { return this._generatorname; }
            set { base.setFieldIfDifferent<string>(ref this._generatorname, value, ColumnNames.GENERATORNAME); }
        }
        public string generatordesc
        {
            get { return this._generatordesc; }
            set { base.setFieldIfDifferent<string>(ref this._generatordesc, value, ColumnNames.GENERATORDESC); }
        }
        public long generatortype
        {
            get { return this._generatortype; }
            set { base.setFieldIfDifferent<long>(ref this._generatortype, value, ColumnNames.GENERATORTYPE); }
        }
        public long lcnum
        {
            get { return this._lcnum; }
            set { base.setFieldIfDifferent<long>(ref this._lcnum, value, ColumnNames.LCNUM); }
        }
        public long statenum
        {
            get { return this._statenum; }
            set { base.setFieldIfDifferent<long>(ref this._statenum, value, ColumnNames.STATENUM); }
        }
        public long generatorcount
        {
            get { return this._generatorcount; }
            set { base.setFieldIfDifferent<long>(ref this._generatorcount, value, ColumnNames.GENERATORCOUNT); }
        }
        public DateTime entrytoqueuedate
        {
            get { return this._entrytoqueuedate; }
            set { base.setFieldIfDifferent<DateTime>(ref this._entrytoqueuedate, value, ColumnNames.ENTRYTOQUEUEDATE); }
        }
        public long flags
        {
            get { return this._flags; }
            set { base.setFieldIfDifferent<long>(ref this._flags, value, ColumnNames.FLAGS); }
        }
        public DateTime entrytoqueuedate2
        {
            get { return this._entrytoqueuedate2; }
            set { base.setFieldIfDifferent<DateTime>(ref this._entrytoqueuedate2, value, ColumnNames.ENTRYTOQUEUEDATE2); }
        }


        /// <summary>
        /// Holds the cached TableName. It is null until first requested.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The first read stores the class name, "wfgenerator", which matches the table
                // name literal in initTableDef. A concurrent first read only stores the same
                // string again.
                if (_tableName == null)
                {
                    _tableName = typeof(wfgenerator).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// The lambda captures this and is stored for later. The base class decides when it runs,
        /// and each run reads or writes this instance's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(new Action<IDataObjectMapper>(objectMapper =>
            {
                // Every field is paired by ref with its typed handle, in the same order as
                // Columns.All.
                objectMapper.MapColumn(ref this._wfgeneratornum, Columns.WFGENERATORNUM);
                objectMapper.MapColumn(ref this._generatorname, Columns.GENERATORNAME);
                objectMapper.MapColumn(ref this._generatordesc, Columns.GENERATORDESC);
                objectMapper.MapColumn(ref this._generatortype, Columns.GENERATORTYPE);
                objectMapper.MapColumn(ref this._lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref this._statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref this._generatorcount, Columns.GENERATORCOUNT);
                objectMapper.MapColumn(ref this._entrytoqueuedate, Columns.ENTRYTOQUEUEDATE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._entrytoqueuedate2, Columns.ENTRYTOQUEUEDATE2);
            }));
        }

        /// <summary>
        /// Only fills the key when it is zero. A loaded row with, say, wfgeneratornum 12 is left
        /// untouched, while a new object with 0 receives the next legacy key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (wfgeneratornum == 0)
            {
                wfgeneratornum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WFGeneratorNum);
            }
        }

        public wfgenerator()
        {
        }

        /// <summary>
        /// Always false. No instance state changes the answer.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        /// <summary>
        /// Builds all ten column definitions, then the columns array, then one index over the first
        /// column, and finally the table definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            TableDefinition result;

            // wfgeneratornum is the only primary column here and the only one with a nonzero
            // MaxNumKey. The config table also has a wfgeneratornum column, but there it is
            // neither primary nor unique.
            ColumnDefinition wfgeneratornumColumn = new ColumnDefinition("wfgeneratornum", DataType.Integer);
            // Property holds the backing field's name as a string. If the field is renamed, this
            // string must change too.
            wfgeneratornumColumn.Property = "_wfgeneratornum";
            wfgeneratornumColumn.IsPrimary = true;
            wfgeneratornumColumn.IsIdentity = false;
            wfgeneratornumColumn.MaxNumKey = 872;
            // generatorname is limited to 80 characters, and generatordesc below is limited to
            // 255. Nothing in this class shortens longer values.
            ColumnDefinition generatornameColumn = new ColumnDefinition("generatorname", DataType.Char, 80);
            generatornameColumn.Property = "_generatorname";
            generatornameColumn.IsPrimary = false;
            generatornameColumn.IsIdentity = false;
            generatornameColumn.MaxNumKey = 0;
            ColumnDefinition generatordescColumn = new ColumnDefinition("generatordesc", DataType.Char, 255);
            generatordescColumn.Property = "_generatordesc";
            generatordescColumn.IsPrimary = false;
            generatordescColumn.IsIdentity = false;
            generatordescColumn.MaxNumKey = 0;
            ColumnDefinition generatortypeColumn = new ColumnDefinition("generatortype", DataType.Integer);
            generatortypeColumn.Property = "_generatortype";
            generatortypeColumn.IsPrimary = false;
            generatortypeColumn.IsIdentity = false;
            generatortypeColumn.MaxNumKey = 0;
            ColumnDefinition lcnumColumn = new ColumnDefinition("lcnum", DataType.Integer);
            lcnumColumn.Property = "_lcnum";
            lcnumColumn.IsPrimary = false;
            lcnumColumn.IsIdentity = false;
            lcnumColumn.MaxNumKey = 0;
            ColumnDefinition statenumColumn = new ColumnDefinition("statenum", DataType.Integer);
            statenumColumn.Property = "_statenum";
            statenumColumn.IsPrimary = false;
            statenumColumn.IsIdentity = false;
            statenumColumn.MaxNumKey = 0;
            ColumnDefinition generatorcountColumn = new ColumnDefinition("generatorcount", DataType.Integer);
            generatorcountColumn.Property = "_generatorcount";
            generatorcountColumn.IsPrimary = false;
            generatorcountColumn.IsIdentity = false;
            generatorcountColumn.MaxNumKey = 0;
            ColumnDefinition entrytoqueuedateColumn = new ColumnDefinition("entrytoqueuedate", DataType.DateTime);
            entrytoqueuedateColumn.Property = "_entrytoqueuedate";
            entrytoqueuedateColumn.IsPrimary = false;
            entrytoqueuedateColumn.IsIdentity = false;
            entrytoqueuedateColumn.MaxNumKey = 0;
            ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            flagsColumn.Property = "_flags";
            flagsColumn.IsPrimary = false;
            flagsColumn.IsIdentity = false;
            flagsColumn.MaxNumKey = 0;
            ColumnDefinition entrytoqueuedate2Column = new ColumnDefinition("entrytoqueuedate2", DataType.DateTime);
            entrytoqueuedate2Column.Property = "_entrytoqueuedate2";
            entrytoqueuedate2Column.IsPrimary = false;
            entrytoqueuedate2Column.IsIdentity = false;
            entrytoqueuedate2Column.MaxNumKey = 0;
            // The size, 10, has to equal the number of entries. The order matters because the
            // index below refers to columns[0].
            ColumnDefinition[]  columns = new ColumnDefinition[10]
            {
                wfgeneratornumColumn, generatornameColumn, generatordescColumn, generatortypeColumn, lcnumColumn, statenumColumn, generatorcountColumn, entrytoqueuedateColumn, flagsColumn, entrytoqueuedate2Column
            };
    
            // columns[0] is wfgeneratornum. Setting IsUnique makes this index the uniqueness
            // guarantee for the key. If a column is inserted ahead of it, the position must be
            // updated.
            IndexDefinition[] indices = new IndexDefinition[1]{ new IndexDefinition("wfgenerator1", new ColumnDefinition[] { columns[0] },DbSpace.Indx) { IsUnique = true }};
            // Ties the table name, columns, the unique index and the CLR type together. The table
            // is placed in DbSpace.Db and the index in DbSpace.Indx.
            result = new TableDefinition("wfgenerator", columns, indices, DbSpace.Db, typeof(wfgenerator), "dranerel");
            return result;
        }
    }
}
