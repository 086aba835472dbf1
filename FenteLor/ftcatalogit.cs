using System;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Record for the ftcatalogit table, which links item types to catalogs. Rows carry no
    /// generated key.
    /// </summary>
    [Serializable()]
    public sealed class ftcatalogit : DataObject
    {
        /// <summary>
        /// Gets the table definition
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
        [NonSerialized]
        static private TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Class that contains only column references
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn CATALOGNUM = DatabaseColumn.Create<IntegerColumn>("catalognum", _tableDef);
            /// <summary>
            /// All must stay below the two columns it lists, because static fields initialize in
            /// textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, CATALOGNUM });
        }

        /// <summary>
        /// Class that contains all the posisble names for columns.  Optimization so that we don't have to use reflection or if(TableDef.Columns.Contains())
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings must match the column names in initTableDef, or change tracking
            /// reports the wrong column.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string CATALOGNUM = "catalognum";
        }
        private long _itemtypenum;
        public long itemtypenum
        {
            get { return _itemtypenum; }
            // Assignments only flag a change when the value actually differs.
            set { base.setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
        }
        private long _catalognum;
        public long catalognum
        {
            get { return _catalognum; }
            set { base.setFieldIfDifferent(ref _catalognum, value, ColumnNames.CATALOGNUM); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name is taken from the class name, so the class and the
                    // "ftcatalogit" table must keep the same name.
                    _tableName = typeof(ftcatalogit).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes all columns for the database.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _catalognum, Columns.CATALOGNUM);
            });
        }

        /// <summary>
        /// Sets the maxnum key; this table has none.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets whether non-standard key generation is used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        /// <summary>
        /// Initialize columns
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols =  new ColumnDefinition[]{
                new ColumnDefinition("itemtypenum", DataType.Integer) {Property="_itemtypenum", IsPrimary = true, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("catalognum", DataType.Integer) {Property="_catalognum", IsPrimary = true, IsIdentity=false, MaxNumKey=0}
                };
            IndexDefinition[] idxs = new IndexDefinition[]{
                    new IndexDefinition("ftcatalogit1",  new ColumnDefinition[] { cols[0], cols[1] }, DbSpace.Schema),
                };
            return new TableDefinition("ftcatalogit", cols, idxs, DbSpace.Schema, typeof(ftcatalogit), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ftcatalogit"/> class.
        /// </summary>
        public ftcatalogit()
        {
        }

    }
}
