using Meldanix.Data;
using System;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of itemtypemask, keyed by item type number. Mask positions and flags are plain
    /// integers that start at zero, and the mask character starts at the shared default string.
    /// </summary>
    [Serializable]
    public sealed class itemtypemask : DataObject
    {
        #region - Members -
        private long _itemtypenum;

        /// <summary>
        /// Gets or sets itemtypenum.
        /// </summary>
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { this.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        /// <summary>
        /// Both mask bounds are stored as-is. Nothing here checks that the start is not after the
        /// end, or that either bound is non-negative.
        /// </summary>
        private long _maskstartcolumn;

        /// <summary>
        /// Gets or sets maskstartcolumn.
        /// </summary>
        public long maskstartcolumn
        {
            get { return _maskstartcolumn; }
            set { this.setFieldIfDifferent(ref _maskstartcolumn, value, "maskstartcolumn"); }
        }

        private long _maskendcolumn;

        /// <summary>
        /// Gets or sets maskendcolumn.
        /// </summary>
        public long maskendcolumn
        {
            get { return _maskendcolumn; }
            set { this.setFieldIfDifferent(ref _maskendcolumn, value, "maskendcolumn"); }
        }

        /// <summary>
        /// The column holds a single character (width 1 in initTableDef).
        /// </summary>
        private string _maskchar = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets maskchar.
        /// </summary>
        public string maskchar
        {
            get { return _maskchar; }
            set { this.setFieldIfDifferent(ref _maskchar, value, "maskchar"); }
        }

        /// <summary>
        /// An integer column. Individual bits are not interpreted in this class.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Gets or sets flags.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public static string TableName
        {
            get
            {
                // Filled in lazily from the type name, so it always matches the "itemtypemask"
                // name used for the table definition.
                if (_tableName is null)
                    _tableName = typeof(itemtypemask).Name;

                return _tableName;
            }
        }

        #endregion

        #region - Constructors -
        /// <summary>
        /// Initializes a new instance of the <see cref="itemtypemask"/> class.
        /// </summary>
        public itemtypemask() : base() { }
    

        #endregion
        #region - TableDefinition -
        /// <summary>
        /// Built once per type and shared by all instances. It must exist before the nested Columns
        /// class creates its column objects from it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This method returns the TableDefinition.
        /// </summary> 
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        /// <summary>
        /// Setup the table column mappings.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One MapColumn call per defined column. Omitting a column here leaves it out of loads
            // and saves.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _maskstartcolumn, Columns.MASKSTARTCOLUMN);
                    objectMapper.MapColumn(ref _maskendcolumn, Columns.MASKENDCOLUMN);
                    objectMapper.MapColumn(ref _maskchar, Columns.MASKCHAR);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// This table does not generate keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }

        /// <summary>
        /// Gets a value indicating whether non standard key generation is used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False, and SetMaxnumKey does nothing, so this table has no generated keys of its
            // own.
            get { return false; }
        }

        /// <summary>
        /// Contains the column definitions for the database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column definition for itemtypenum
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            /// <summary>
            /// Column definition for maskstartcolumn
            /// </summary>
            public static readonly IntegerColumn MASKSTARTCOLUMN = DatabaseColumn.Create<IntegerColumn>("maskstartcolumn", _tableDef);

            /// <summary>
            /// Column definition for maskendcolumn
            /// </summary>
            public static readonly IntegerColumn MASKENDCOLUMN = DatabaseColumn.Create<IntegerColumn>("maskendcolumn", _tableDef);

            /// <summary>
            /// Column definition for maskchar
            /// </summary>
            public static readonly CharColumn MASKCHAR = DatabaseColumn.Create<CharColumn>("maskchar", _tableDef);

            /// <summary>
            /// Column definition for flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Definition of all columns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                ITEMTYPENUM,MASKSTARTCOLUMN,MASKENDCOLUMN,MASKCHAR,FLAGS
            });
        }

        /// <summary>
        /// String name for columns
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column definition for itemtypenum
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            
            /// <summary>
            /// Column definition for maskstartcolumn
            /// </summary>
            public const string MASKSTARTCOLUMN = "maskstartcolumn";
            
            /// <summary>
            /// Column definition for maskendcolumn
            /// </summary>
            public const string MASKENDCOLUMN = "maskendcolumn";
            
            /// <summary>
            /// Column definition for maskchar
            /// </summary>
            public const string MASKCHAR = "maskchar";
            
            /// <summary>
            /// Column definition for flags
            /// </summary>
            public const string FLAGS = "flags";
            
        }

        /// <summary>
        /// Each Property string names the backing field for its column, and every MaxNumKey is zero
        /// because no column is generated.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The primary key column, and the only column the index covers.
            ColumnDefinition ITEMTYPENUM = new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition MASKSTARTCOLUMN = new ColumnDefinition("maskstartcolumn", DataType.Integer) { Property = "_maskstartcolumn", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition MASKENDCOLUMN = new ColumnDefinition("maskendcolumn", DataType.Integer) { Property = "_maskendcolumn", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition MASKCHAR = new ColumnDefinition("maskchar", DataType.Character, 1) { Property = "_maskchar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition FLAGS = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The index is not marked unique, so nothing at the index level stops two mask rows
            // for the same item type. The index and the table are both placed in the cache space.
            IndexDefinition[] indexDefs = new IndexDefinition[1]
            {
                new IndexDefinition("itemtypemask1", new ColumnDefinition[] {ITEMTYPENUM}, DbSpace.Cache),
            };

            // The same five columns, in the same order, as the Columns.All list. The table is
            // registered under schema owner "dranerel".
            return new TableDefinition("itemtypemask", new ColumnDefinition[]{ ITEMTYPENUM, MASKSTARTCOLUMN, MASKENDCOLUMN, MASKCHAR, FLAGS }, indexDefs, DbSpace.Cache, typeof(itemtypemask), "dranerel");
        }
        #endregion

    }
}
