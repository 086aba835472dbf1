/*
 * Maps one row of the printserver table, which links a queue number to a register number and
 * stores a flags value for that pairing. It follows the same pattern as printqueue: one static
 * definition from initTableDef, properties that route writes through setFieldIfDifferent, and a
 * map action that binds the three fields to Columns. pqueuenum and registernum together form the
 * primary key, and no key is generated for them.
 */
using Meldanix;
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class printserver : DataObject
    {
        private long _pqueuenum;
        private long _registernum;
        private long _printserverflags;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public printserver() : base()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long pqueuenum
        {
            get { return (_pqueuenum); }
            set { setFieldIfDifferent(ref _pqueuenum, value, "pqueuenum"); }
        }

        public long registernum
        {
            get { return (_registernum); }
            set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }

        public long printserverflags
        {
            get { return (_printserverflags); }
            set { setFieldIfDifferent(ref _printserverflags, value, "printserverflags"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(printserver).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _printserverflags, Columns.PRINTSERVERFLAGS);
            });
        }

        /// <summary>
        /// Empty, so the caller sets both key columns; nothing is drawn from the key generator.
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

        internal static TableDefinition initTableDef()
        {
            // pqueuenum and registernum are both IsPrimary; printserverflags is the only column
            // outside the key.
            ColumnDefinition[] columns = new ColumnDefinition[]
            { new ColumnDefinition("pqueuenum", DataType.INTEGER) {Property = "_pqueuenum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("registernum", DataType.INTEGER) {Property = "_registernum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("printserverflags", DataType.INTEGER) {Property = "_printserverflags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0}};
            // printserver1 orders registernum before pqueuenum. Unlike the index in
            // printqueuexcluster it sets no IsUnique, so it takes whatever default IndexDefinition
            // has.
            IndexDefinition[] indexes = new IndexDefinition[]
            { new IndexDefinition("printserver1", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.INST)};
            TableDefinition tableDef = new TableDefinition("printserver", columns, indexes, DbSpace.INST, typeof(printserver), "dranerel");
            return (tableDef);
        }

        public static class Columns
        {
            public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public static readonly IntegerColumn PRINTSERVERFLAGS = DatabaseColumn.Create<IntegerColumn>("printserverflags", _tableDef);

            /// <summary>
            /// All keeps the definition order, with PRINTSERVERFLAGS last.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{PQUEUENUM,
            REGISTERNUM,
            PRINTSERVERFLAGS});
        }

        public static class ColumnNames
        {
            public const string PQUEUENUM = "pqueuenum";
            public const string REGISTERNUM = "registernum";
            public const string PRINTSERVERFLAGS = "printserverflags";
        }
    }
}
