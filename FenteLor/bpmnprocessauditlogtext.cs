/*
 * Maps one row of bpmnprocessauditlogtext, a long text value with flags stored under an event
 * number, to an object. It follows the same pattern as the other data objects: a static
 * TableDefinition built at type initialization, Columns handles bound to it, setters through
 * setFieldIfDifferent, and by-reference field mapping in InitializeColumns. No column is primary
 * or generated, so SetMaxnumKey does nothing and the caller must set bpmneventnum. The unique
 * index on that column allows at most one text row per event number.
 */
namespace FenteLor
{
    using System;
    using System.IO;
    using Meldanix.Data;
    
    /// <summary>
    /// bpmnprocessauditlogtext data object.
    /// </summary>
    [Serializable()]
    public sealed class bpmnprocessauditlogtext : DataObject
    {
        //***************************************************************
        // Class members
        //***************************************************************
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// EVENTLOGTEXT is created as a VarcharColumn over a column that initTableDef defines as
        /// DataType.CLOB with length 64000; the other two handles are integer columns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BPMNEVENTNUM = DatabaseColumn.Create<IntegerColumn>("bpmneventnum", _tableDef);
            public static readonly VarcharColumn EVENTLOGTEXT = DatabaseColumn.Create<VarcharColumn>("eventlogtext", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        BPMNEVENTNUM, EVENTLOGTEXT, FLAGS});
        }

        /// <summary>
        /// Compile-time copies of the three column names, kept in step with initTableDef by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string BPMNEVENTNUM  = "bpmneventnum";
            public const string EVENTLOGTEXT  = "eventlogtext";
            public const string FLAGS  = "flags";
        }
        
        //***************************************************************
        // Class constructor
        //***************************************************************
        
        public bpmnprocessauditlogtext() : base()
        {

        }

        /// <summary>
        /// Returns the one static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        //***************************************************************
        // Class properties
        //***************************************************************

        public long bpmneventnum
        {
            set
            {
                // bpmneventnum has the same column name and type as the generated key of
                // bpmnprocessauditlog, but here nothing generates it, so it stays 0 unless the
                // caller sets it.
                setFieldIfDifferent(ref this._bpmneventnum, value,
                "bpmneventnum");
            }
            get
            {
                return this._bpmneventnum;
            }
        }
        
        public String eventlogtext
        {
            set
            {
                // The text goes into a CLOB column declared with length 64000; this setter passes
                // it through without a length check.
                setFieldIfDifferent(ref this._eventlogtext, value,
                "eventlogtext");
            }
            get
            {
                return this._eventlogtext;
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
                // The first read caches the type name "bpmnprocessauditlogtext", which equals the
                // table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(bpmnprocessauditlogtext).Name;
                }
                return _tableName;
            }
        }

        //***************************************************************
        // Column initialization
        //***************************************************************

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each of the three backing fields by reference with its handle, in Columns.All
            // order.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _bpmneventnum, Columns.BPMNEVENTNUM);
                objectMapper.MapColumn(ref _eventlogtext , Columns.EVENTLOGTEXT);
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
        private long _bpmneventnum;

        private long _flags;

        /// <summary>
        /// Cache for TableName; it stays null until the first read.
        /// </summary>
        private static String _tableName;

        /// <summary>
        /// The text starts at the shared default string constant instead of null.
        /// </summary>
        private String _eventlogtext = FenteLor.Common.Default
                .ONBASE_DEFAULT_STRING;
        
        //***************************************************************
        // Code to define the table
        //***************************************************************

        /// <summary>
        /// Initialize and return the table definition of the table
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Every column has IsPrimary false and MaxNumKey 0, which is why SetMaxnumKey has
            // nothing to fill.
            ColumnDefinition[] cols = new ColumnDefinition[] {
                new ColumnDefinition("bpmneventnum", DataType.INTEGER){
                    Property = "_bpmneventnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("eventlogtext", DataType.CLOB, 64000L){
                    Property = "_eventlogtext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.INTEGER){
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, };
            // This is a unique index on cols[0], bpmneventnum. Two rows left at the default 0
            // would share that value and collide on this index, so each row needs a distinct event
            // number.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("bpmnprocessauditlogtext1", new ColumnDefinition[] { cols[0] }, DbSpace.Transaction)
                        { IsUnique = true }, };
            // The transaction space is used for the table and its index.
            return new TableDefinition("bpmnprocessauditlogtext", cols, indexes, DbSpace.Transaction, typeof(bpmnprocessauditlogtext), "dranerel");
        }
    }
}
