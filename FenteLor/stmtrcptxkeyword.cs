using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Class generated to represent the stmtrcptxkeyword table.
    /// </summary>
    [Serializable]
    public sealed class stmtrcptxkeyword : DataObject
    {
        /// <summary>
        /// Columns on the stmtrcptxkeyword table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A long column representing the statementnum field from the stmtrcptxkeyword table.
            /// </summary>
            public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
            /// <summary>
            /// A long column representing the keytypenum field from the stmtrcptxkeyword table.
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            /// <summary>
            /// A long column representing the seqnum field from the stmtrcptxkeyword table.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Denotes all columns on this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(STATEMENTNUM, KEYTYPENUM, SEQNUM);
        }

        /// <summary>
        /// Column names for the stmtrcptxkeyword table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the statementnum column
            /// </summary>
            public const string STATEMENTNUM = "statementnum";
            /// <summary>
            /// The name of the keytypenum column
            /// </summary>
            public const string KEYTYPENUM = "keytypenum";
            /// <summary>
            /// The name of the seqnum column
            /// </summary>
            public const string SEQNUM = "seqnum";
        }

        /// <summary>
        /// The static initializers of the nested Columns class read this field, so it must be set
        /// before Columns is first used. That holds only as long as initTableDef never touches
        /// Columns. If it did, the two type initializers would depend on each other and the Columns
        /// fields could end up bound to a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the Table Definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// The three fields are the whole row. All of them are longs and start at zero until the
        /// mapper or a setter assigns them.
        /// </summary>
        private long _statementnum;
        private long _keytypenum;
        private long _seqnum;


        /// <summary>
        /// Represents the statementnum column from the stmtrcptxkeyword table.
        /// </summary>
        public long statementnum
        {
            get { return _statementnum; }
            // Setters go through setFieldIfDifferent rather than assigning the field directly, so
            // writing the same value again is handled by the base helper and not treated as a
            // plain write.
            set { setFieldIfDifferent(ref _statementnum, value); }
        }


        /// <summary>
        /// Represents the keytypenum column from the stmtrcptxkeyword table.
        /// </summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value); }
        }


        /// <summary>
        /// Represents the seqnum column from the stmtrcptxkeyword table.
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value); }
        }


        /// <summary>
        /// Gets the name of the table this class represents.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The lazy check is not locked. Two threads racing here both store the same type
                // name, so the result does not change.
                if (_tableName == null) {
                    // The value comes from the class name, not the table definition. It equals the
                    // table name only because the class is named exactly like the table, so
                    // renaming the class changes what TableName returns.
                    _tableName = typeof(stmtrcptxkeyword).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;


        /// <summary>
        /// Initialize all column fields and associate them with actual columns.
        /// </summary>
        /// <param name="builder">The builder that builds out the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper writes the private fields by reference and bypasses the property setters.
            // This covers all three columns, and each field must be paired with the column of the
            // same name.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _statementnum, Columns.STATEMENTNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Applies the key provided through the generator to this object
        /// </summary>
        /// <param name="dataSourceName">the name of the datasource containing the max num key table</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
          
        }

        /// <summary>
        /// Gets whether or not this object uses non standard key generation
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Neither key column has a MaxNumKey, so this table gets no generated key and SetMaxnumKey
        /// above has nothing to assign. Callers must set both key values themselves.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Together with keytypenum this forms the primary key, so a statement can hold each
            // keytypenum at most once.
            ColumnDefinition statementnum = new ColumnDefinition("statementnum", DataType.Integer)
            {
                Property = "_statementnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition keytypenum = new ColumnDefinition("keytypenum", DataType.Integer)
            {
                Property = "_keytypenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // The seqnum column is outside the key and the index, so two rows for the same
            // statement and key type cannot be told apart by seqnum alone.
            ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.Integer)
            {
                Property = "_seqnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // The primary key index lists statementnum before keytypenum. Lookups that give only
            // the statement can use it, while lookups by key type alone cannot use it as a leading
            // column.
            IndexDefinition stmtrcptxkeyword_PK = new IndexDefinition("stmtrcptxkeyword1", new ColumnDefinition[] {statementnum, keytypenum}, DbSpace.Keyword);
            // The column array order matches Columns.All and the map action. When a column is
            // added, all three places need to change together.
            return new TableDefinition("stmtrcptxkeyword", new ColumnDefinition[] {statementnum, keytypenum, seqnum}, new IndexDefinition[] {stmtrcptxkeyword_PK }, DbSpace.Keyword, typeof(stmtrcptxkeyword), "dranerel");
        }
    }
}
