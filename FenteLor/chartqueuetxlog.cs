/*
 * Maps one row of the chart queue log table to an object. Each private field holds one column
 * value, the public properties send changes through setFieldIfDifferent, and InitializeColumns
 * ties each field to its Columns entry for reading and writing rows. initTableDef builds the
 * static table definition once; the Columns entries are created against it, and ColumnNames
 * repeats the same names as constants. SetMaxnumKey fills the primary key from the legacy counter
 * only while it is still zero.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    
    /// <summary>
    /// Logs one chart passing through a work queue, with entry, exit and availability times; new
    /// rows draw chtqueuetxnum from the shared legacy key counter.
    /// </summary>
    [global::System.SerializableAttribute()]
    public sealed class chartqueuetxlog : DataObject
    {
        /// <summary>
        /// Starts at 0, which SetMaxnumKey treats as no key assigned yet.
        /// </summary>
        private long _chtqueuetxnum;
        private long _chtnum;
        private long _chtqueuetype;
        private DateTime _availabletime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _entrytime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _exittime = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// The long fields have no initializer and start at 0; only the three dates start at the
        /// shared default value.
        /// </summary>
        private long _usernum;
        private long _flags;
        	[System.NonSerialized]
		 private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Returns the one shared definition, so every instance reports the same columns and
        /// indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
                public long chtqueuetxnum
        {
            get { return _chtqueuetxnum; }
            set { setFieldIfDifferent(ref _chtqueuetxnum, value, "chtqueuetxnum"); }
        }
                public long chtnum
        {
            get { return _chtnum; }
            set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
        }
                public long chtqueuetype
        {
            get { return _chtqueuetype; }
            set { setFieldIfDifferent(ref _chtqueuetype, value, "chtqueuetype"); }
        }
                public System.DateTime availabletime
        {
            get { return _availabletime; }
            set { setFieldIfDifferent(ref _availabletime, value, "availabletime"); }
        }
                public System.DateTime entrytime
        {
            get { return _entrytime; }
            set { setFieldIfDifferent(ref _entrytime, value, "entrytime"); }
        }
                public System.DateTime exittime
        {
            get { return _exittime; }
            set { setFieldIfDifferent(ref _exittime, value, "exittime"); }
        }
                public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
                public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get 
            {
                // typeof(chartqueuetxlog).Name yields "chartqueuetxlog", which today equals the
                // literal passed to TableDefinition, but the two are not linked, so renaming the
                // class changes only this value.
                if(_tableName == null)
                {
                    _tableName = typeof(chartqueuetxlog).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping is handed to the builder as a delegate, and each field is passed by ref
            // so the mapper reads and assigns the field itself rather than going through its
            // property.
            builder.SetMapAction((objectMapper) => 
                {
                    objectMapper.MapColumn(ref _chtqueuetxnum, Columns.CHTQUEUETXNUM);
                    objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                    objectMapper.MapColumn(ref _chtqueuetype, Columns.CHTQUEUETYPE);
                    objectMapper.MapColumn(ref _availabletime, Columns.AVAILABLETIME);
                    objectMapper.MapColumn(ref _entrytime, Columns.ENTRYTIME);
                    objectMapper.MapColumn(ref _exittime, Columns.EXITTIME);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            );

        }

        /// <summary>
        /// Only a zero chtqueuetxnum gets a new value, so a log row that was given a number keeps
        /// it and repeated calls do not use up extra keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
                            if(chtqueuetxnum == 0) 
                {
                    // Assigning through the property rather than the field lets
                    // setFieldIfDifferent see the new key the same way as any other edit.
                    chtqueuetxnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtQueueTxNum);
                }
                        }

        public override bool UseNonStandardKeyGeneration 
        { 
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
			// Sized to the eight mapped fields; the index definitions below pick columns by
			// position, so colDef[1] must stay chtnum and colDef[2] must stay chtqueuetype.
			ColumnDefinition[] colDef = new ColumnDefinition[8];
			colDef[0] = new ColumnDefinition("chtqueuetxnum", DataType.Long); 
			colDef[0].Property = "_chtqueuetxnum";
			// Primary key filled from legacy counter 202; unlike chartorder, its index below is
			// not marked unique.
			colDef[0].IsPrimary = true;
			colDef[0].IsIdentity = false;
			// Only this column names a counter; every other column passes 0.
			colDef[0].MaxNumKey = 202;
			colDef[1] = new ColumnDefinition("chtnum", DataType.Long); 
			colDef[1].Property = "_chtnum";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0;
			colDef[2] = new ColumnDefinition("chtqueuetype", DataType.Long); 
			colDef[2].Property = "_chtqueuetype";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0;
			// The three times start at the default datetime, so an exit not yet recorded reads as
			// that default rather than null.
			colDef[3] = new ColumnDefinition("availabletime", DataType.DateTime); 
			colDef[3].Property = "_availabletime";
			colDef[3].IsPrimary = false;
			colDef[3].IsIdentity = false;
			colDef[3].MaxNumKey = 0;
			colDef[4] = new ColumnDefinition("entrytime", DataType.DateTime); 
			colDef[4].Property = "_entrytime";
			colDef[4].IsPrimary = false;
			colDef[4].IsIdentity = false;
			colDef[4].MaxNumKey = 0;
			colDef[5] = new ColumnDefinition("exittime", DataType.DateTime); 
			colDef[5].Property = "_exittime";
			colDef[5].IsPrimary = false;
			colDef[5].IsIdentity = false;
			colDef[5].MaxNumKey = 0;
			colDef[6] = new ColumnDefinition("usernum", DataType.Long); 
			colDef[6].Property = "_usernum";
			colDef[6].IsPrimary = false;
			colDef[6].IsIdentity = false;
			colDef[6].MaxNumKey = 0;
			colDef[7] = new ColumnDefinition("flags", DataType.Long); 
			colDef[7].Property = "_flags";
			colDef[7].IsPrimary = false;
			colDef[7].IsIdentity = false;
			colDef[7].MaxNumKey = 0;
			// This table and all its indexes live in DbSpace.Dranerel10, apart from the Dranerel1 space used
			// by the two order tables.
			IndexDefinition[] indexes = new IndexDefinition[3];
			// Covers the key column alone, so lookups by chtqueuetxnum can use it.
			indexes[0] = new IndexDefinition("chartqueuetxlog1", new ColumnDefinition[] { colDef[0] }, DbSpace.Dranerel10);
			// Lets many log rows for one chart be found by chtnum without reading the whole table.
			indexes[1] = new IndexDefinition("chartqueuetxlog2", new ColumnDefinition[] { colDef[1] }, DbSpace.Dranerel10);
			// Ordered queue type first, then chart, so lookups by queue type alone, or by type and
			// chart, can use this index; chtnum alone uses chartqueuetxlog2.
			indexes[2] = new IndexDefinition("chartqueuetxlog3", new ColumnDefinition[] { colDef[2], colDef[1] }, DbSpace.Dranerel10);
            // The literal "chartqueuetxlog" is the name the definition carries, independent of
            // TableName.
            return new TableDefinition("chartqueuetxlog", colDef, indexes, DbSpace.Dranerel10, typeof(chartqueuetxlog), "dranerel");
        }    
        
        public static class Columns
        {
			/// <summary>
			/// Reading _tableDef here makes the outer class initialize first, so initTableDef has
			/// already run; each name must match a column name in that definition.
			/// </summary>
			public readonly static IntegerColumn CHTQUEUETXNUM = DatabaseColumn.Create<IntegerColumn>("chtqueuetxnum", _tableDef);
			public readonly static IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public readonly static IntegerColumn CHTQUEUETYPE = DatabaseColumn.Create<IntegerColumn>("chtqueuetype", _tableDef);
			public readonly static DateTimeColumn AVAILABLETIME = DatabaseColumn.Create<DateTimeColumn>("availabletime", _tableDef);
			public readonly static DateTimeColumn ENTRYTIME = DatabaseColumn.Create<DateTimeColumn>("entrytime", _tableDef);
			public readonly static DateTimeColumn EXITTIME = DatabaseColumn.Create<DateTimeColumn>("exittime", _tableDef);
			public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Lists the eight columns in the same order as colDef and the map action.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(CHTQUEUETXNUM,
			CHTNUM,
			CHTQUEUETYPE,
			AVAILABLETIME,
			ENTRYTIME,
			EXITTIME,
			USERNUM,
			FLAGS);
        }

        public static class ColumnNames
        {
			/// <summary>
			/// These strings repeat the names in initTableDef and Columns, so renaming a column
			/// means changing each of those places together.
			/// </summary>
			public const string CHTQUEUETXNUM = "chtqueuetxnum";
			public const string CHTNUM = "chtnum";
			public const string CHTQUEUETYPE = "chtqueuetype";
			public const string AVAILABLETIME = "availabletime";
			public const string ENTRYTIME = "entrytime";
			public const string EXITTIME = "exittime";
			public const string USERNUM = "usernum";
			public const string FLAGS = "flags";		
        }
    }
}
