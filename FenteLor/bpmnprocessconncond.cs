/*
 * Maps one row of bpmnprocessconncond to an object with ten backing fields: processnum,
 * versionnum, elementnum, variablenum, variablepath, oper, compareto, col, seqnum and flags. It
 * uses the same pattern as the other data objects: a static TableDefinition from initTableDef,
 * Columns handles bound to it, setters through setFieldIfDifferent, and by-reference mapping in
 * InitializeColumns. No column is primary or generated, so SetMaxnumKey does nothing and every
 * value must come from the caller. The table's only index covers processnum with versionnum and is
 * not unique, so many rows may share a pair.
 */
namespace FenteLor
{
    using System;
    using System.IO;
    using Meldanix.Data;
    
    /// <summary>
    /// bpmnprocessconncond data object.
    /// </summary>
    [Serializable()]
    public sealed class bpmnprocessconncond : DataObject
    {
        //***************************************************************
        // Class members
        //***************************************************************
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Handles bound to _tableDef by column name. VARIABLEPATH and COMPARETO are char columns;
        /// the other eight are integer columns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("processnum", _tableDef);
            public static readonly IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>("versionnum", _tableDef);
            public static readonly IntegerColumn ELEMENTNUM = DatabaseColumn.Create<IntegerColumn>("elementnum", _tableDef);
            public static readonly IntegerColumn VARIABLENUM = DatabaseColumn.Create<IntegerColumn>("variablenum", _tableDef);
            public static readonly CharColumn VARIABLEPATH = DatabaseColumn.Create<CharColumn>("variablepath", _tableDef);
            public static readonly IntegerColumn OPER = DatabaseColumn.Create<IntegerColumn>("oper", _tableDef);
            public static readonly CharColumn COMPARETO = DatabaseColumn.Create<CharColumn>("compareto", _tableDef);
            public static readonly IntegerColumn COL = DatabaseColumn.Create<IntegerColumn>("col", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All keeps the ten handles in the same order as the cols array, so adding a column
            /// means updating both lists.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        PROCESSNUM, VERSIONNUM, ELEMENTNUM, VARIABLENUM,
                        VARIABLEPATH, OPER, COMPARETO, COL, SEQNUM,
                        FLAGS});
        }

        /// <summary>
        /// Compile-time copies of the column names; they do not reference _tableDef and must be
        /// updated by hand on a rename.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROCESSNUM  = "processnum";
            public const string VERSIONNUM  = "versionnum";
            public const string ELEMENTNUM  = "elementnum";
            public const string VARIABLENUM  = "variablenum";
            public const string VARIABLEPATH  = "variablepath";
            public const string OPER  = "oper";
            public const string COMPARETO  = "compareto";
            public const string COL  = "col";
            public const string SEQNUM  = "seqnum";
            public const string FLAGS  = "flags";
        }
        
        //***************************************************************
        // Class constructor
        //***************************************************************
        
        public bpmnprocessconncond() : base()
        {

        }

        /// <summary>
        /// Returns the single static definition shared by every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        //***************************************************************
        // Class properties
        //***************************************************************

        public long processnum
        {
            set
            {
                // processnum has MaxNumKey 0 here, so SetMaxnumKey never fills it; it is the first
                // column of the table's only index.
                setFieldIfDifferent(ref this._processnum, value,
                "processnum");
            }
            get
            {
                return this._processnum;
            }
        }
        
        public long versionnum
        {
            set
            {
                // versionnum is the second column of that index, after processnum.
                setFieldIfDifferent(ref this._versionnum, value,
                "versionnum");
            }
            get
            {
                return this._versionnum;
            }
        }
        
        public long elementnum
        {
            set
            {
                // elementnum is not part of any index defined in this file.
                setFieldIfDifferent(ref this._elementnum, value,
                "elementnum");
            }
            get
            {
                return this._elementnum;
            }
        }
        
        public long variablenum
        {
            set
            {
                setFieldIfDifferent(ref this._variablenum, value,
                "variablenum");
            }
            get
            {
                return this._variablenum;
            }
        }
        
        public String variablepath
        {
            set
            {
                // variablepath is stored in a fixed-length column of width 255; this setter does
                // no length check.
                setFieldIfDifferent(ref this._variablepath, value,
                "variablepath");
            }
            get
            {
                return this._variablepath;
            }
        }
        
        public long oper
        {
            set
            {
                // oper is a plain INTEGER column, and the setter does no check on its value.
                setFieldIfDifferent(ref this._oper, value, "oper");
            }
            get
            {
                return this._oper;
            }
        }
        
        public String compareto
        {
            set
            {
                // compareto is kept as a string in a fixed-length column of width 255, whatever it
                // is compared with; this setter does no length check.
                setFieldIfDifferent(ref this._compareto, value, "compareto");
            }
            get
            {
                return this._compareto;
            }
        }
        
        public long col
        {
            set
            {
                setFieldIfDifferent(ref this._col, value, "col");
            }
            get
            {
                return this._col;
            }
        }
        
        public long seqnum
        {
            set
            {
                // Nothing in the table definition makes seqnum unique. Two rows for the same
                // processnum and versionnum may hold the same seqnum.
                setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
            get
            {
                return this._seqnum;
            }
        }
        
        public long flags
        {
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
            get
            {
                return this._flags;
            }
        }

        public static String TableName
        {
            get
            {
                // The first read caches the type name "bpmnprocessconncond", which equals the
                // table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(bpmnprocessconncond).Name;
                }
                return _tableName;
            }
        }

        //***************************************************************
        // Column initialization
        //***************************************************************

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each of the ten backing fields by reference with its handle, in Columns.All
            // order. The field declarations further down use a different order, which does not
            // affect these pairings.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
                objectMapper.MapColumn(ref _versionnum, Columns.VERSIONNUM);
                objectMapper.MapColumn(ref _elementnum, Columns.ELEMENTNUM);
                objectMapper.MapColumn(ref _variablenum, Columns.VARIABLENUM);
                objectMapper.MapColumn(ref _variablepath , Columns.VARIABLEPATH);
                objectMapper.MapColumn(ref _oper, Columns.OPER);
                objectMapper.MapColumn(ref _compareto , Columns.COMPARETO);
                objectMapper.MapColumn(ref _col, Columns.COL);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        //***************************************************************
        // MaxNumKey assignment
        //***************************************************************

        public override void SetMaxnumKey(String dataSourceName)
        {
            // no empty keys
        }

        //***************************************************************
        // Key Generator Information
        //***************************************************************

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        //***************************************************************
        // Attribute Fields
        //***************************************************************
        private long _processnum;

        private long _versionnum;

        private long _elementnum;

        private long _variablenum;

        private long _oper;

        private long _col;

        private long _seqnum;

        private long _flags;

        /// <summary>
        /// Cache for TableName; it stays null until the first read.
        /// </summary>
        private static String _tableName;

        /// <summary>
        /// Both string fields start at the shared default string constant instead of null.
        /// </summary>
        private String _variablepath = FenteLor.Common.Default
                .ONBASE_DEFAULT_STRING;
        
        private String _compareto = FenteLor.Common.Default
                .ONBASE_DEFAULT_STRING;
        
        //***************************************************************
        // Code to define the table
        //***************************************************************

        /// <summary>
        /// Initialize and return the table definition of the table
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // No column is primary, and every MaxNumKey is 0, so the table has no key column for
            // SetMaxnumKey to generate.
            ColumnDefinition[] cols = new ColumnDefinition[] {
                new ColumnDefinition("processnum", DataType.INTEGER){
                    Property = "_processnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("versionnum", DataType.INTEGER){
                    Property = "_versionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("elementnum", DataType.INTEGER){
                    Property = "_elementnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("variablenum", DataType.INTEGER){
                    Property = "_variablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("variablepath", DataType.StringFixedLength, 255L){
                    Property = "_variablepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("oper", DataType.INTEGER){
                    Property = "_oper", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("compareto", DataType.StringFixedLength, 255L){
                    Property = "_compareto", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("col", DataType.INTEGER){
                    Property = "_col", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.INTEGER){
                    Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.INTEGER){
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, };
            // There is one non-unique composite index on cols[0] then cols[1], that is, processnum
            // then versionnum. Rows such as process 7, version 2 with seqnum 1 and seqnum 2 may
            // coexist. Moving either entry in cols would change the columns this index covers.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("bpmnprocessconncond1", new ColumnDefinition[] { cols[0], cols[1]}, DbSpace.Configuration), };
            // The configuration space is used, as for bpmnprocess, unlike the two audit tables,
            // which use the transaction space.
            return new TableDefinition("bpmnprocessconncond", cols, indexes, DbSpace.Configuration, typeof(bpmnprocessconncond), "dranerel");
        }
    }
}
