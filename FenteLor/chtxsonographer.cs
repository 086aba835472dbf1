using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The chtxsonographer table class.
    /// </summary>
    [Serializable]
    public sealed class chtxsonographer : Meldanix.Data.DataObject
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
        /// Corresponds to a valid chosennum in the chtext table for the history
        /// </summary>
        public long chtnum
        {
            get { return _chtnum; }
            set { setFieldIfDifferent(ref this._chtnum, value, "chtnum"); }
        }

        /// <summary>
        /// Corresponds to a valid usernum in the hsiuser table
        /// </summary>
        public long sonousernum
        {
            get { return _sonousernum; }
            set { setFieldIfDifferent(ref this._sonousernum, value, "sonousernum"); }
        }

        /// <summary>
        /// Specifies the display priority amongst multiple sonographers
        /// for this history.
        /// </summary>
        public long priority
        {
            get { return _priority; }
            set { setFieldIfDifferent(ref this._priority, value, "priority"); }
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
        /// The schema definition for the table.
        /// </summary>
        public static class Columns
        {
            /// <see cref="chtxsonographer.chtnum">Corresponds to a valid chosennum in the chtext table for the history</see>
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", chtxsonographer._tableDef);
            /// <see cref="chtxsonographer.sonousernum">Corresponds to a valid usernum in the hsiuser table</see>
            public static readonly IntegerColumn SONOUSERNUM = DatabaseColumn.Create<IntegerColumn>("sonousernum", chtxsonographer._tableDef);
            /// <see cref="chtxsonographer.priority">Specifies the display priority amongst multiple sonographers/for this history.</see>
            public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", chtxsonographer._tableDef);
            /// <see cref="chtxsonographer.flags">For future use.</see>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", chtxsonographer._tableDef);
            /// <summary>All the table columns.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHTNUM, SONOUSERNUM, PRIORITY, FLAGS });
        }

        /// <summary>
        /// A class containing string constants for all the column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <see cref="chtxsonographer.chtnum">Corresponds to a valid chosennum in the chtext table for the history</see>
            public const string CHTNUM = "chtnum";
            /// <see cref="chtxsonographer.sonousernum">Corresponds to a valid usernum in the hsiuser table</see>
            public const string SONOUSERNUM = "sonousernum";
            /// <see cref="chtxsonographer.priority">Specifies the display priority amongst multiple sonographers/for this history.</see>
            public const string PRIORITY = "priority";
            /// <see cref="chtxsonographer.flags">For future use.</see>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// All fields start at 0, so a new record has no chart entry or user until both keys are
        /// set.
        /// </summary>
        long _chtnum;
        long _sonousernum;
        long _priority;
        long _flags;

        /// <summary>
        /// Returns the name of the table in the table definition.
        /// </summary>
        public static string TableName {
            get
            {
                // Caches the class name on first use. A race between callers stores the same
                // string.
                if (_tableName == null)
                {
                    _tableName = typeof(chtxsonographer).Name;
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
            // Each column in Columns.All has one MapColumn call here. Keep this list, Columns and
            // initTableDef in step.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _sonousernum, Columns.SONOUSERNUM);
                objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because no column has a generated value. The caller must set both key columns
        /// before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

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
            // string must name its private field.
            ColumnDefinition[] _cols = new ColumnDefinition[4];
            _cols[0] = new ColumnDefinition("chtnum", DataType.Integer);
            _cols[0].Property = @"_chtnum"; 
            // chtnum and sonousernum together form the primary key, so a sonographer appears at
            // most once per chart entry.
            _cols[0].IsPrimary = true;
            _cols[0].IsIdentity = false;
            _cols[0].MaxNumKey = 0;
            _cols[1] = new ColumnDefinition("sonousernum", DataType.Integer);
            _cols[1].Property = @"_sonousernum"; 
            _cols[1].IsPrimary = true;
            _cols[1].IsIdentity = false;
            _cols[1].MaxNumKey = 0;
            _cols[2] = new ColumnDefinition("priority", DataType.Integer);
            _cols[2].Property = @"_priority"; 
            _cols[2].IsPrimary = false;
            _cols[2].IsIdentity = false;
            _cols[2].MaxNumKey = 0;
            _cols[3] = new ColumnDefinition("flags", DataType.Integer);
            _cols[3].Property = @"_flags"; 
            _cols[3].IsPrimary = false;
            _cols[3].IsIdentity = false;
            _cols[3].MaxNumKey = 0;
            IndexDefinition[] _indxs = new IndexDefinition[2]; 
            _indxs[0] = new IndexDefinition("chtxsonographer1", new ColumnDefinition[] { _cols[0], _cols[1] }, DbSpace.None); 
            // Enforces the same pair as the primary key at the index level. Inserting a duplicate
            // chtnum and sonousernum pair fails here as well.
            _indxs[0].IsUnique = true;
            // Orders the rows of one chart entry by priority, which serves the display order among
            // several sonographers.
            _indxs[1] = new IndexDefinition("chtxsonographer2", new ColumnDefinition[] { _cols[0], _cols[2] }, DbSpace.None); 
            // The literal table name must stay equal to the class name returned by TableName.
            return new TableDefinition("chtxsonographer", _cols, _indxs, DbSpace.None, typeof(chtxsonographer), "dranerel");
        }
    }
}
