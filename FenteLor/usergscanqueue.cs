/*
 * Maps rows of the usergscanqueue table, each linking a usergroupnum to a queuenum, onto
 * DataObject instances. initTableDef builds the table definition once, during type initialisation,
 * and GetTableDefinition and the Columns descriptors read that shared object. InitializeColumns
 * binds both fields by reference to their columns. Both columns form a composite primary key, and
 * two indexes cover the pair in opposite column orders, so lookups can start from either side.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class usergscanqueue : DataObject
    {
        private long _usergroupnum;
        private long _queuenum;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
            => _tableDef;


        public long usergroupnum
        {
            get => _usergroupnum;
            // The column name string passed here must match the one in initTableDef, Columns and
            // ColumnNames.
            set => setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum") ;
        }

        public long queuenum
        {
            get => _queuenum;
            set => setFieldIfDifferent(ref _queuenum, value, "queuenum") ;
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM, QUEUENUM});
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";

            public const string QUEUENUM = "queuenum";
        }

        public static string TableName
        {
            get
            {
                // Cached on first read; the value is just the class name, which equals the table
                // string below.
                if (_tableName == null)
                    _tableName = typeof(usergscanqueue).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
            });
        }

        /// <summary>
        /// Nothing to do: both columns have MaxNumKey 0 and neither is identity, so keys come only
        /// from the values the caller sets.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
            => false;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition("usergroupnum", DataType.Int);
            columns[0].Property = "_usergroupnum";
            // Both columns are flagged primary, giving a composite key of group and queue.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("queuenum", DataType.Int);
            columns[1].Property = "_queuenum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[2];
            // Leads with queuenum and is unique, so each queue and group pair can exist once, and
            // rows can be found by queue.
            indexes[0] = new IndexDefinition("usergscanqueue1", new[] {columns[1], columns[0]}, DbSpace.Index);
            indexes[0].IsUnique = true;
            // The same columns in group-first order, without IsUnique, serve lookups by
            // usergroupnum; repeated pairs are already blocked by the first index.
            indexes[1] = new IndexDefinition("usergscanqueue2", new[] {columns[0], columns[1]}, DbSpace.Index);
            return new TableDefinition("usergscanqueue", columns, indexes, DbSpace.Index, typeof(usergscanqueue), "dranerel");
        }
    }
}
