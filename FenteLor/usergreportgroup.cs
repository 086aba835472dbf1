/*
 * Maps one row of the usergreportgroup table onto a group number and a report group number. Both
 * columns are key columns, so each pair is stored once. The static definition is built first;
 * Columns reads it, and InitializeColumns binds the two fields to those columns by reference.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class usergreportgroup : DataObject
    {
        private long _usergroupnum;
        private long _reportgroupnum;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public usergreportgroup()
        {
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long reportgroupnum
        {
            get { return _reportgroupnum; }
            set { setFieldIfDifferent(ref _reportgroupnum, value, "reportgroupnum"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // On first read, returns and keeps the type's name, which matches the table
                    // name given in initTableDef.
                    _tableName = typeof(usergreportgroup).Name;
                }
                return _tableName;
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _reportgroupnum, Columns.REPORTGROUPNUM);
            });
        }

        /// <summary>
        /// Empty: neither column is an identity or has a MaxNumKey, so the caller sets both values.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        internal static TableDefinition initTableDef()
        {
            // Each Property string names its field. Both columns are IsPrimary, so one group may
            // link to several report groups, such as (1, 4) and (1, 6).
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("reportgroupnum", DataType.Integer) { Property = "_reportgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
            };
            // Only columns[0], usergroupnum, is indexed, and not as unique. This supports fetching
            // every report group of one group, and the rows (1, 4) and (1, 6) share the entry 1.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("usergreportgroup1", new[] { columns[0] }, DbSpace.Default)
            };
            return new TableDefinition("usergreportgroup", columns, indexes, DbSpace.Default, typeof(usergreportgroup), "dranerel");
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string REPORTGROUPNUM = "reportgroupnum";
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", usergreportgroup._tableDef);
            public static readonly IntegerColumn REPORTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("reportgroupnum", usergreportgroup._tableDef);
            /// <summary>
            /// Declared after both columns because static initializers run top to bottom. Placed
            /// first, All would receive nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { USERGROUPNUM, REPORTGROUPNUM });
        }
    }
}
