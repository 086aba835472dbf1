/*
 * Maps one row of the scanqueueprocess table to a DataObject with ten long or string fields. The
 * row is keyed on the pair queuenum and processtype. initTableDef builds the table definition
 * once, in a static initializer. GetTableDefinition, the Columns class and the map action set up
 * by InitializeColumns all share that one instance. The map action hands each backing field by
 * reference to the mapper, together with its Columns entry. Outside code uses the properties
 * instead, whose setters pass through setFieldIfDifferent.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class scanqueueprocess : DataObject
    {
        /// <summary>
        /// Cached by TableName on first use. If two threads race here, both compute and store the
        /// same string, so the result does not change.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the static definition, so no instance ever builds its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Primary/Foreign Keys
        /// <summary>
        /// queuenum and processtype are both marked primary in initTableDef. A row is therefore
        /// identified by the two together, not by queuenum alone.
        /// </summary>
        private long _queuenum;
        public long queuenum
        {
            get { return _queuenum; }
            set { setFieldIfDifferent(ref _queuenum, value, nameof(queuenum)); }
        }
        private long _processtype;
        public long processtype
        {
            get { return _processtype; }
            set { setFieldIfDifferent(ref _processtype, value, nameof(processtype)); }
        }
        #endregion
        #region Data members
        /// <summary>
        /// processconfig, sqprocessname and processconfig2 start at the shared default string,
        /// while the long fields start at 0.
        /// </summary>
        private string _processconfig = Common.Default.ONBASE_DEFAULT_STRING;
        public string processconfig
        {
            get { return _processconfig; }
            set { setFieldIfDifferent(ref _processconfig, value, nameof(processconfig)); }
        }
        /// <summary>
        /// flags is stored as a plain INTEGER column, and nothing in this class reads or splits its
        /// bits.
        /// </summary>
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }
        private string _sqprocessname = Common.Default.ONBASE_DEFAULT_STRING;
        public string sqprocessname
        {
            get { return _sqprocessname; }
            set { setFieldIfDifferent(ref _sqprocessname, value, nameof(sqprocessname)); }
        }
        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
        }
        private long _filetypenum;
        public long filetypenum
        {
            get { return _filetypenum; }
            set { setFieldIfDifferent(ref _filetypenum, value, nameof(filetypenum)); }
        }
        private long _extrainfo1;
        public long extrainfo1
        {
            get { return _extrainfo1; }
            set { setFieldIfDifferent(ref _extrainfo1, value, nameof(extrainfo1)); }
        }
        private string _processconfig2 = Common.Default.ONBASE_DEFAULT_STRING;
        public string processconfig2
        {
            get { return _processconfig2; }
            set { setFieldIfDifferent(ref _processconfig2, value, nameof(processconfig2)); }
        }
        /// <summary>
        /// statusstepnum is an ordinary data column, not part of the key and not indexed.
        /// </summary>
        private long _statusstepnum;
        public long statusstepnum
        {
            get { return _statusstepnum; }
            set { setFieldIfDifferent(ref _statusstepnum, value, nameof(statusstepnum)); }
        }
        #endregion

        public scanqueueprocess()
        { }

        /// <summary>
        /// Gets the name of the table
        /// </summary>
        public static string TableName
        {
            get
            {
                // The result is the class name. Renaming the class would change TableName while
                // the literal table name in initTableDef stays the same.
                if (_tableName is null)
                    _tableName = typeof(scanqueueprocess).Name;
                return _tableName;
            }
        }

        #region Table Definition
        /// <summary>
        /// Runs during the type's static initialization, before Columns is first touched. Columns
        /// reads this field, so initTableDef must not refer to Columns or it would see null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines which properties represents columns in the table
        /// </summary>
        /// <param name="builder">Builder to create columns from</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // There are ten MapColumn calls, one per column, in the same order as the definition
            // array. Each passes the field by reference so the mapper can assign it directly.
            builder.SetMapAction(objectMapper => {                
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref _processtype, Columns.PROCESSTYPE);
                objectMapper.MapColumn(ref _processconfig, Columns.PROCESSCONFIG);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _sqprocessname, Columns.SQPROCESSNAME);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _processconfig2, Columns.PROCESSCONFIG2);
                objectMapper.MapColumn(ref _statusstepnum, Columns.STATUSSTEPNUM);
            });
        }

        /// <summary>
        /// Copies the MaxNumKey in the instance's definition into the Database's copy of metadata.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to set MaxnumKey in (optional).</param>
        public override void SetMaxnumKey(string dataSourceName)
        { }

    /// <summary>
    /// Returns whether the instance is using non-standard key generation
    /// </summary>
    public override bool UseNonStandardKeyGeneration
        {
            // Fixed at false for this table, whatever the data source.
            get { return false; }
        }


        /// <summary>
        /// Initializes the instance's table definition
        /// </summary>
        /// <returns>Instance's table definition.</returns>
        internal static TableDefinition initTableDef()
        {
            // queuenum and processtype both carry IsPrimary, and every MaxNumKey is 0, which is
            // why SetMaxnumKey is empty. The text columns have widths 250, 75 and 255. The setters
            // do no length check, so the property accepts a 300-character processconfig just as it
            // accepts a short one.
            var columns = new ColumnDefinition[] 
            {
                new ColumnDefinition("queuenum", DataType.INTEGER)
                { Property = "_queuenum" ,IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("processtype", DataType.INTEGER)
                { Property = "_processtype" ,IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("processconfig", DataType.CHAR, 250)
                { Property = "_processconfig" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.INTEGER)
                { Property = "_flags" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("sqprocessname", DataType.CHAR, 75)
                { Property = "_sqprocessname" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.INTEGER)
                { Property = "_seqnum" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("filetypenum", DataType.INTEGER)
                { Property = "_filetypenum" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("extrainfo1", DataType.INTEGER)
                { Property = "_extrainfo1" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("processconfig2", DataType.CHAR, 255)
                { Property = "_processconfig2" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("statusstepnum", DataType.INTEGER)
                { Property = "_statusstepnum" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            }; 
            // The one index, scanqueueprocess1, lists only columns[0], which is queuenum, and not
            // processtype. Index and table are both placed in DbSpace.Index.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition( "scanqueueprocess1", new ColumnDefinition[] { columns[0] }, DbSpace.Index )
            };
            // The table name here is a literal, independent of TableName. The type and the final
            // string are passed through unchanged.
            return new TableDefinition("scanqueueprocess", columns, indexes, DbSpace.Index, typeof(scanqueueprocess), "dranerel");
        }

        /// <summary>
        /// Provides strongly-typed columns for scanqueueprocess
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created from the shared _tableDef by name. The names here and
            /// in initTableDef are kept identical, down to the letter.
            /// </summary>
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            public static readonly IntegerColumn PROCESSTYPE = DatabaseColumn.Create<IntegerColumn>("processtype", _tableDef);
            public static readonly CharColumn PROCESSCONFIG = DatabaseColumn.Create<CharColumn>("processconfig", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn SQPROCESSNAME = DatabaseColumn.Create<CharColumn>("sqprocessname", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            public static readonly CharColumn PROCESSCONFIG2 = DatabaseColumn.Create<CharColumn>("processconfig2", _tableDef);
            public static readonly IntegerColumn STATUSSTEPNUM = DatabaseColumn.Create<IntegerColumn>("statusstepnum", _tableDef);
            /// <summary>
            /// All lists the ten columns in declaration order, starting with the two key columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { QUEUENUM, PROCESSTYPE, PROCESSCONFIG, FLAGS, SQPROCESSNAME, SEQNUM, FILETYPENUM, EXTRAINFO1, PROCESSCONFIG2, STATUSSTEPNUM });
        }

        /// <summary>
        /// Provides string constants for scanqueueprocess's column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column names, equal to the strings used in initTableDef
            /// and Columns, for code that needs a constant string.
            /// </summary>
            public const string QUEUENUM = "queuenum";
            public const string PROCESSTYPE = "processtype";
            public const string PROCESSCONFIG = "processconfig";
            public const string FLAGS = "flags";
            public const string SQPROCESSNAME = "sqprocessname";
            public const string SEQNUM = "seqnum";
            public const string FILETYPENUM = "filetypenum";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string PROCESSCONFIG2 = "processconfig2";
            public const string STATUSSTEPNUM = "statusstepnum";
        }
        #endregion
    }
}
