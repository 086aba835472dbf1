using System;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Record for the ftthesaurusblob table, which stores thesaurus data as text rows.
    /// </summary>
    [Serializable()]
    public sealed class ftthesaurusblob : DataObject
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
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
            /// <summary>
            /// All must come after the columns it lists, because static fields initialize in
            /// textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }

        /// <summary>
        /// Class that contains all the posisble names for columns.  Optimization so that we don't have to use reflection or if(TableDef.Columns.Contains())
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings must match the column names declared in initTableDef.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }
        private long _obblobnum;
        public long obblobnum
        {
            get { return _obblobnum; }
            set { base.setFieldIfDifferent(ref _obblobnum, value, ColumnNames.OBBLOBNUM); }
        }
        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { base.setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
        }
        /// <summary>
        /// Defaults to the shared default string rather than null, so an unfilled row still writes
        /// a value.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        public string obblobdata
        {
            get { return _obblobdata; }
            // Assignments only flag a change when the value actually differs.
            set { base.setFieldIfDifferent(ref _obblobdata, value, ColumnNames.OBBLOBDATA); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name is taken from the class name, so renaming the class breaks
                    // the match with "ftthesaurusblob".
                    _tableName = typeof(ftthesaurusblob).Name;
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
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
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
                new ColumnDefinition("obblobnum", DataType.Integer) {Property="_obblobnum", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("seqnum", DataType.Integer) {Property="_seqnum", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("obblobdata", DataType.Varchar, 64000){Property="_obblobdata", IsPrimary = false, IsIdentity=false, MaxNumKey=0}
                };
            // The index array is passed empty rather than null, so anything that walks this
            // table's indexes finds none.
            return new TableDefinition("ftthesaurusblob", cols, new IndexDefinition[0], DbSpace.Schema, typeof(ftthesaurusblob), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ftthesaurusblob"/> class.
        /// </summary>
        public ftthesaurusblob()
        {
        }

    }
}
