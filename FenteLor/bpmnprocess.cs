/*
 * Maps one row of the bpmnprocess table to an object whose five columns each live in a private
 * backing field. Type initialization builds one shared TableDefinition through initTableDef, and
 * the nested Columns class binds typed column handles to that same definition. Because of this,
 * the name strings in initTableDef, Columns, ColumnNames, the setters and the map delegate must
 * all agree. Setters route changes through the base-class helper setFieldIfDifferent, and
 * InitializeColumns pairs each backing field by reference with its column handle. SetMaxnumKey
 * fills processnum from KeyGenerator only while it is still zero.
 */
namespace FenteLor
{
    using System;
    using System.IO;
    using Meldanix.Data;
    
    /// <summary>
    /// bpmnprocess data object.
    /// </summary>
    [Serializable()]
    public sealed class bpmnprocess : DataObject
    {
        //***************************************************************
        // Class members
        //***************************************************************
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Each handle is created from a column name plus _tableDef, so every name here must equal
        /// a ColumnDefinition name in initTableDef; a rename has to be made in both places.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("processnum", _tableDef);
            public static readonly CharColumn BPMNPROCESSNAME = DatabaseColumn.Create<CharColumn>("bpmnprocessname", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn STYLENUM = DatabaseColumn.Create<IntegerColumn>("stylenum", _tableDef);
            /// <summary>
            /// All lists the five handles in the same order as the cols array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        PROCESSNUM, BPMNPROCESSNAME, DESCRIPTION, FLAGS, STYLENUM});
        }

        /// <summary>
        /// Compile-time string constants repeating the column names, usable where a const is
        /// required, such as attribute arguments or switch labels; they are not tied to _tableDef,
        /// so a renamed column must be changed here by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROCESSNUM  = "processnum";
            public const string BPMNPROCESSNAME  = "bpmnprocessname";
            public const string DESCRIPTION  = "description";
            public const string FLAGS  = "flags";
            public const string STYLENUM  = "stylenum";
        }
        
        //***************************************************************
        // Class constructor
        //***************************************************************
        
        public bpmnprocess() : base()
        {

        }

        /// <summary>
        /// Hands the base class the single static definition built at type initialization, shared
        /// by every instance rather than built per object.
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
            // processnum is the primary key, and its default of 0 is the value SetMaxnumKey treats
            // as not yet assigned.
            set
            {
                // The third argument is the column name spelled exactly as in initTableDef; every
                // setter in this class follows the same pattern.
                setFieldIfDifferent(ref this._processnum, value, "processnum");
            }
            get
            {
                return this._processnum;
            }
        }
        
        public String bpmnprocessname
        {
            set
            {
                // The value is stored in a fixed-length column of width 128 declared in
                // initTableDef; nothing in this setter trims or checks the length.
                setFieldIfDifferent(ref this._bpmnprocessname, value,
                "bpmnprocessname");
            }
            get
            {
                return this._bpmnprocessname;
            }
        }
        
        public String description
        {
            set
            {
                // description maps to a fixed-length column of width 255, and this setter does no
                // length check either.
                setFieldIfDifferent(ref this._description, value,
                "description");
            }
            get
            {
                return this._description;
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
        
        public long stylenum
        {
            set
            {
                setFieldIfDifferent(ref this._stylenum, value, "stylenum");
            }
            get
            {
                return this._stylenum;
            }
        }

        /// <summary>
        /// Computed on first read from the CLR type name, which gives "bpmnprocess", the same
        /// string initTableDef passes as the table name; later reads return the cached value.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(bpmnprocess).Name;
                }
                return _tableName;
            }
        }

        //***************************************************************
        // Column initialization
        //***************************************************************

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous delegate is handed to the builder; each MapColumn call passes a
            // backing field by reference, so the mapper can read or write the field without going
            // through the property setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
                objectMapper.MapColumn(ref _bpmnprocessname , Columns.BPMNPROCESSNAME);
                objectMapper.MapColumn(ref _description , Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _flags , Columns.FLAGS);
                objectMapper.MapColumn(ref _stylenum , Columns.STYLENUM);
            });
        }

        //***************************************************************
        // MaxNumKey assignment
        //***************************************************************

        public override void SetMaxnumKey(String dataSourceName)
        {
            // A nonzero processnum is kept as is. For example, a new object still holding 0
            // receives a key from GenerateLegacyKey for dataSourceName, while one already holding
            // 42 stays 42.
            if (processnum == 0)
            {
                this.processnum = KeyGenerator.GenerateLegacyKey(dataSourceName,
                                LegacyKeys.ProcessNum);
            }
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

        private long _flags;

        private long _stylenum;

        /// <summary>
        /// Cache for TableName; it stays null until the first read.
        /// </summary>
        private static String _tableName;

        /// <summary>
        /// String fields start at the shared default string constant instead of null.
        /// </summary>
        private String _bpmnprocessname = FenteLor.Common.Default
                .ONBASE_DEFAULT_STRING;
        
        private String _description = FenteLor.Common.Default
                .ONBASE_DEFAULT_STRING;
        
        //***************************************************************
        // Code to define the table
        //***************************************************************

        /// <summary>
        /// Initialize and return the table definition of the table
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only the primary column carries a nonzero MaxNumKey; every other column carries 0,
            // which matches SetMaxnumKey filling processnum alone.
            ColumnDefinition[] cols = new ColumnDefinition[] {
                new ColumnDefinition("processnum", DataType.INTEGER){
                    Property = "_processnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 535},
                new ColumnDefinition("bpmnprocessname", DataType.StringFixedLength, 128L){
                    Property = "_bpmnprocessname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("description", DataType.StringFixedLength, 255L){
                    Property = "_description", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.INTEGER){
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("stylenum", DataType.INTEGER){
                    Property = "_stylenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, };
            // The index picks its column by array position, cols[0], so reordering the cols array
            // would move the unique index to a different column. The unique index on processnum
            // permits at most one row per key.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("bpmnprocess1", new ColumnDefinition[] { cols[0] }, DbSpace.Configuration)
                        { IsUnique = true }, };
            // The table name passed here must match what TableName returns. The configuration
            // storage space is used for both the table and its index.
            return new TableDefinition("bpmnprocess", cols, indexes, DbSpace.Configuration, typeof(bpmnprocess), "dranerel");
        }
    }
}
