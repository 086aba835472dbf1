/*
 * Maps one row of the wfgeneratordoc table onto a serializable DataObject with six fields: five
 * longs and one string. The static table definition is built once by initTableDef when the type
 * initializes. The nested Columns class creates its typed column objects against that same
 * definition, and GetTableDefinition hands it to the base class. Property setters route through
 * the inherited setFieldIfDifferent with the column name, and InitializeColumns binds each backing
 * field by reference to its column. No key is generated here: SetMaxnumKey is empty, so
 * wfgeneratornum keeps whatever value it was given.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    
    [Serializable()]
    public sealed class wfgeneratordoc : DataObject
    {

        /// <summary>
        /// Cached result of the TableName getter; it stays null until that getter first runs.
        /// </summary>
        private static System.String _tableName;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return wfgeneratordoc._tableDef;
        }

        private long _wfgeneratornum;
        private long _itemtypenum;
        private long _ufformnum;
        /// <summary>
        /// Starts from the shared default string constant rather than the type default, so a new,
        /// unfilled object already carries that value.
        /// </summary>
        private System.String _itemcontent = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _itemnum;

        #region COLUMNS(ENUM=Columns){
        /// <summary>
        /// Typed column handles created against _tableDef; each name passed here is the same string
        /// used for its ColumnDefinition in initTableDef and in ColumnNames.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn WFGENERATORNUM = DatabaseColumn.Create<IntegerColumn>("wfgeneratornum", wfgeneratordoc._tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", wfgeneratordoc._tableDef);
            public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", wfgeneratordoc._tableDef);
            public static readonly VarcharColumn ITEMCONTENT = DatabaseColumn.Create<VarcharColumn>("itemcontent", wfgeneratordoc._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wfgeneratordoc._tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", wfgeneratordoc._tableDef);
            /// <summary>
            /// Bundles all six columns in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                WFGENERATORNUM,
                ITEMTYPENUM,
                UFFORMNUM,
                ITEMCONTENT,
                FLAGS,
                ITEMNUM);
        }
        #endregion

        /// <summary>
        /// Compile-time copies of the column names, usable where a constant expression is required,
        /// such as switch cases or attribute arguments.
        /// </summary>
        public static class ColumnNames
        {
            public const System.String WFGENERATORNUM = "wfgeneratornum";
            public const System.String ITEMTYPENUM = "itemtypenum";
            public const System.String UFFORMNUM = "ufformnum";
            public const System.String ITEMCONTENT = "itemcontent";
            public const System.String FLAGS = "flags";
            public const System.String ITEMNUM = "itemnum";
        }

        public long wfgeneratornum
        {
            get { return this._wfgeneratornum; }
            // Writes go through the inherited setFieldIfDifferent with the field by reference and
            // its column name, not by direct assignment; every setter in this class follows the
            // same pattern.
            set { setFieldIfDifferent(ref this._wfgeneratornum, value, "wfgeneratornum"); }
        }

        public long itemtypenum
        {
            get { return this._itemtypenum; }
            set { setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum"); }
        }

        public long ufformnum
        {
            get { return this._ufformnum; }
            set { setFieldIfDifferent(ref this._ufformnum, value, "ufformnum"); }
        }

        public System.String itemcontent
        {
            get { return this._itemcontent; }
            set { setFieldIfDifferent(ref this._itemcontent, value, "itemcontent"); }
        }

        public long flags
        {
            get { return this._flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        public long itemnum
        {
            get { return this._itemnum; }
            set { setFieldIfDifferent(ref this._itemnum, value, "itemnum"); }
        }

        public static System.String TableName
        {
            get
            {
                // Computes the value lazily from the CLR type name: for this class it is
                // "wfgeneratordoc", the same text given as the table name in initTableDef, and
                // later calls return the cached string.
                if (_tableName == null)
                {
                    _tableName = typeof(wfgeneratordoc).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action captures this instance, so each MapColumn works on this object's own
            // fields by reference; the pairs follow the column order of initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._wfgeneratornum, Columns.WFGENERATORNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._ufformnum, Columns.UFFORMNUM);
                objectMapper.MapColumn(ref this._itemcontent, Columns.ITEMCONTENT);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
            });
        }

        /// <summary>
        /// Left empty, so no key is assigned here, unlike wfgeneratorset, which fills its key when
        /// it is 0.
        /// </summary>
        public override void SetMaxnumKey(System.String dataSourceName)
        {
            
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds six columns, with wfgeneratornum as the only primary column; each Property names
        /// the private field its column maps to.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            /* Setup the columns */
            ColumnDefinition[] cols = new ColumnDefinition[6];
            cols[0] = new ColumnDefinition("wfgeneratornum", DataType.INTEGER);
            cols[0].Property = "_wfgeneratornum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
            cols[1].Property = "_itemtypenum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("ufformnum", DataType.INTEGER);
            cols[2].Property = "_ufformnum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            // itemcontent is the one text column, a VARCHAR declared with length 64000; every
            // other column is an integer.
            cols[3] = new ColumnDefinition("itemcontent", DataType.VARCHAR, 64000);
            cols[3].Property = "_itemcontent";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("flags", DataType.INTEGER);
            cols[4].Property = "_flags";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new ColumnDefinition("itemnum", DataType.INTEGER);
            cols[5].Property = "_itemnum";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;

            /* Setup the indexes */
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The unique index covers the key column alone, so two rows may not share a
            // wfgeneratornum.
            indexes[0] = new IndexDefinition("wfgeneratordoc1", new ColumnDefinition[] { cols[0] }, DbSpace.PRIMARY);
            indexes[0].IsUnique = true;

            /* Table definition */
            return new TableDefinition("wfgeneratordoc", cols, indexes, DbSpace.PRIMARY,
                typeof(wfgeneratordoc), "dranerel");
        }


        public wfgeneratordoc()
        {
        }    
    }
}
