using System;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Record for the ftfileformats table, which lists the file formats each catalog covers. Both
    /// columns are supplied by the caller.
    /// </summary>
    [Serializable()]
    public sealed class ftfileformats : DataObject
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
            public static readonly IntegerColumn CATALOGNUM = DatabaseColumn.Create<IntegerColumn>("catalognum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            /// <summary>
            /// All must come after the two columns it lists, because static fields initialize in
            /// textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CATALOGNUM, FILETYPENUM });
        }

        /// <summary>
        /// Class that contains all the posisble names for columns.  Optimization so that we don't have to use reflection or if(TableDef.Columns.Contains())
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings must stay identical to the names declared in initTableDef.
            /// </summary>
            public const string CATALOGNUM = "catalognum";
            public const string FILETYPENUM = "filetypenum";
        }
        private long _catalognum;
        public long catalognum
        {
            get { return _catalognum; }
            // Assignments only flag a change when the value actually differs.
            set { base.setFieldIfDifferent(ref _catalognum, value, ColumnNames.CATALOGNUM); }
        }
        private long _filetypenum;
        public long filetypenum
        {
            get { return _filetypenum; }
            set { base.setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name is taken from the class name, so renaming the class breaks
                    // the match with "ftfileformats".
                    _tableName = typeof(ftfileformats).Name;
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
                objectMapper.MapColumn(ref _catalognum, Columns.CATALOGNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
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
                new ColumnDefinition("catalognum", DataType.Integer) {Property="_catalognum", IsPrimary = true, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("filetypenum", DataType.Integer) {Property="_filetypenum", IsPrimary = true, IsIdentity=false, MaxNumKey=0}
                };
            IndexDefinition[] idxs = new IndexDefinition[]{
                    new IndexDefinition("ftfileformats1",  new ColumnDefinition[] { cols[1], cols[0] }, DbSpace.Schema),
                };
            return new TableDefinition("ftfileformats", cols, idxs, DbSpace.Schema, typeof(ftfileformats), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ftfileformats"/> class.
        /// </summary>
        public ftfileformats()
        {
        }

    }
}
