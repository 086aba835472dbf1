using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The chtxinterpretingphys table class.
    /// </summary>
    [Serializable]
    public sealed class chtxinterpretingphys : Meldanix.Data.DataObject
    {
        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>the TableDefinition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Corresponds to a valid chosennum in the chtext table.
        /// </summary>
        public long chtnum
        {
            get { return _chtnum; }
            // The name passed must match the column name exactly. Unchanged values are not
            // recorded as changes.
            set { setFieldIfDifferent(ref this._chtnum, value, "chtnum"); }
        }

        /// <summary>
        /// Stores interpreting physician information.
        /// </summary>
        public long interpretingphysnum
        {
            get { return _interpretingphysnum; }
            set { setFieldIfDifferent(ref this._interpretingphysnum, value, "interpretingphysnum"); }
        }

        /// <summary>
        /// Stores the type of interpreting physician.
        /// </summary>
        public long interpphystypenum
        {
            get { return _interpphystypenum; }
            set { setFieldIfDifferent(ref this._interpphystypenum, value, "interpphystypenum"); }
        }

        /// <summary>
        /// For future use.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        /// <summary>
        /// For future use.
        /// </summary>
        public long priority
        {
            get { return _priority; }
            set { setFieldIfDifferent(ref this._priority, value, "priority"); }
        }

        /// <summary>
        /// The name or names of the interpreting physician keyword.
        /// </summary>
        public string caption
        {
            get { return _caption; }
            set { setFieldIfDifferent(ref this._caption, value, "caption"); }
        }

        /// <summary>
        /// The schema definition for the table.
        /// </summary>
        public static class Columns
        {
            /// <see cref="chtxinterpretingphys.chtnum">Corresponds to a valid chosennum in the chtext table.</see>
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", chtxinterpretingphys._tableDef);
            /// <see cref="chtxinterpretingphys.interpretingphysnum">Stores interpreting physician information.</see>
            public static readonly IntegerColumn INTERPRETINGPHYSNUM = DatabaseColumn.Create<IntegerColumn>("interpretingphysnum", chtxinterpretingphys._tableDef);
            /// <see cref="chtxinterpretingphys.interpphystypenum">Stores the type of interpreting physician.</see>
            public static readonly IntegerColumn INTERPPHYSTYPENUM = DatabaseColumn.Create<IntegerColumn>("interpphystypenum", chtxinterpretingphys._tableDef);
            /// <see cref="chtxinterpretingphys.flags">For future use.</see>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", chtxinterpretingphys._tableDef);
            /// <see cref="chtxinterpretingphys.priority">For future use.</see>
            public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", chtxinterpretingphys._tableDef);
            /// <see cref="chtxinterpretingphys.caption">The name or names of the interpreting physician keyword.</see>
            public static readonly CharColumn CAPTION = DatabaseColumn.Create<CharColumn>("caption", chtxinterpretingphys._tableDef);
            /// <summary>All the table columns.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHTNUM, INTERPRETINGPHYSNUM, INTERPPHYSTYPENUM, FLAGS, PRIORITY, CAPTION });
        }

        /// <summary>
        /// A class containing string constants for all the column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <see cref="chtxinterpretingphys.chtnum">Corresponds to a valid chosennum in the chtext table.</see>
            public const string CHTNUM = "chtnum";
            /// <see cref="chtxinterpretingphys.interpretingphysnum">Stores interpreting physician information.</see>
            public const string INTERPRETINGPHYSNUM = "interpretingphysnum";
            /// <see cref="chtxinterpretingphys.interpphystypenum">Stores the type of interpreting physician.</see>
            public const string INTERPPHYSTYPENUM = "interpphystypenum";
            /// <see cref="chtxinterpretingphys.flags">For future use.</see>
            public const string FLAGS = "flags";
            /// <see cref="chtxinterpretingphys.priority">For future use.</see>
            public const string PRIORITY = "priority";
            /// <see cref="chtxinterpretingphys.caption">The name or names of the interpreting physician keyword.</see>
            public const string CAPTION = "caption";
        }

        long _chtnum;
        long _interpretingphysnum;
        long _interpphystypenum;
        long _flags;
        long _priority;
        /// <summary>
        /// caption starts at the shared default string rather than null. The numeric fields start
        /// at 0.
        /// </summary>
        string _caption = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Returns the name of the table in the table definition.
        /// </summary>
        public static string TableName {
            get
            {
                // Caches the class name on first use. Concurrent callers store the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(chtxinterpretingphys).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the properties for the table columns.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each column in Columns.All has one MapColumn call here. Add new columns to both
            // lists and to initTableDef together.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _interpretingphysnum, Columns.INTERPRETINGPHYSNUM);
                objectMapper.MapColumn(ref _interpphystypenum, Columns.INTERPPHYSTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref _caption, Columns.CAPTION);
            });
        }

        /// <summary>
        /// Left empty because neither key column has a generated value (MaxNumKey is 0 on both).
        /// The caller must set chtnum and interpretingphysnum before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, so keys follow the standard path, which for this table assigns nothing.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Builds the schema once, from the static initializer of _tableDef, before any constant in
        /// Columns can be read.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns filled in below. Each Property
            // string must name its private field exactly.
            ColumnDefinition[] _cols = new ColumnDefinition[6];
            _cols[0] = new ColumnDefinition("chtnum", DataType.Integer);
            _cols[0].Property = @"_chtnum"; 
            // chtnum and interpretingphysnum are both marked primary, so the key is the pair. The
            // same chart entry can list many physicians, but each physician only once.
            _cols[0].IsPrimary = true;
            _cols[0].IsIdentity = false;
            _cols[0].MaxNumKey = 0;
            _cols[1] = new ColumnDefinition("interpretingphysnum", DataType.Integer);
            _cols[1].Property = @"_interpretingphysnum"; 
            _cols[1].IsPrimary = true;
            _cols[1].IsIdentity = false;
            _cols[1].MaxNumKey = 0;
            _cols[2] = new ColumnDefinition("interpphystypenum", DataType.Integer);
            _cols[2].Property = @"_interpphystypenum"; 
            _cols[2].IsPrimary = false;
            _cols[2].IsIdentity = false;
            _cols[2].MaxNumKey = 0;
            _cols[3] = new ColumnDefinition("flags", DataType.Integer);
            _cols[3].Property = @"_flags"; 
            _cols[3].IsPrimary = false;
            _cols[3].IsIdentity = false;
            _cols[3].MaxNumKey = 0;
            _cols[4] = new ColumnDefinition("priority", DataType.Integer);
            _cols[4].Property = @"_priority"; 
            _cols[4].IsPrimary = false;
            _cols[4].IsIdentity = false;
            _cols[4].MaxNumKey = 0;
            // caption allows up to 255 characters.
            _cols[5] = new ColumnDefinition("caption", DataType.Char, 255);
            _cols[5].Property = @"_caption"; 
            _cols[5].IsPrimary = false;
            _cols[5].IsIdentity = false;
            _cols[5].MaxNumKey = 0;
            IndexDefinition[] _indxs = new IndexDefinition[2]; 
            // Covers chtnum alone, for fetching all physicians on one chart entry.
            _indxs[0] = new IndexDefinition("chtxinterpretingphys2", new ColumnDefinition[] { _cols[0] }, DbSpace.None); 
            // Pairs chtnum with interpphystypenum, so the physicians of one type on an entry can
            // be found without scanning every row for that entry.
            _indxs[1] = new IndexDefinition("chtxinterpretingphys3", new ColumnDefinition[] { _cols[0], _cols[2] }, DbSpace.None); 
            // The table name here is a literal that must stay equal to the class name returned by
            // TableName.
            return new TableDefinition("chtxinterpretingphys", _cols, _indxs, DbSpace.None, typeof(chtxinterpretingphys), "dranerel");
        }
    }
}
