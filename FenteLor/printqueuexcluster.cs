/*
 * Maps one row of the printqueuexcluster table, a pairing of a queue number with a cluster number.
 * It follows the same pattern as printqueue: a static definition from initTableDef, properties
 * that route writes through setFieldIfDifferent, and a map action that binds both fields to their
 * Columns entries. Both columns together form the primary key and neither is generated, so callers
 * supply both values.
 */
using Meldanix;
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class printqueuexcluster : DataObject
    {
        private long _pqueuenum;
        private long _clusternum;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public printqueuexcluster() : base()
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

        public long clusternum
        {
            get { return (_clusternum); }
            set { setFieldIfDifferent(ref _clusternum, value, "clusternum"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(printqueuexcluster).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref _clusternum, Columns.CLUSTERNUM);
            });
        }

        /// <summary>
        /// Left empty, unlike printqueue: no key is generated here, so pqueuenum and clusternum
        /// keep whatever the caller assigned.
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
            // Both columns are marked IsPrimary, which gives a composite key, and MaxNumKey is 0
            // on each.
            ColumnDefinition[] columns = new ColumnDefinition[]
            { new ColumnDefinition("pqueuenum", DataType.INTEGER) {Property = "_pqueuenum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("clusternum", DataType.INTEGER) {Property = "_clusternum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0}};
            // The unique index lists clusternum before pqueuenum, the reverse of the column order.
            // Each pair can appear only once, and the index leads with the cluster.
            IndexDefinition[] indexes = new IndexDefinition[]
            { new IndexDefinition("printqueuexcluster1", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.INST) {IsUnique = true}};
            TableDefinition tableDef = new TableDefinition("printqueuexcluster", columns, indexes, DbSpace.INST, typeof(printqueuexcluster), "dranerel");
            return (tableDef);
        }

        public static class Columns
        {
            public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", _tableDef);
            public static readonly IntegerColumn CLUSTERNUM = DatabaseColumn.Create<IntegerColumn>("clusternum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{PQUEUENUM,
            CLUSTERNUM});
        }

        public static class ColumnNames
        {
            public const string PQUEUENUM = "pqueuenum";
            public const string CLUSTERNUM = "clusternum";
        }
    }
}
