/*
 * Describes one row linking a system notification number to a user group number, with neither
 * column declared primary. initTableDef runs once at type initialization, and its definition is
 * shared through GetTableDefinition. Columns creates handles against that definition, and
 * InitializeColumns binds each backing field to its handle. Unlike the other group links, the
 * notification column comes first in the column array and in the map action.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Links a system notification to a user group; no column is primary and neither index is
    /// unique, so duplicate pairings are not prevented here.
    /// </summary>
    [Serializable]
    public sealed class usergsysnotification : DataObject
    {
        private long _mrsysnotifynum;
        private long _usergroupnum;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns this one static definition; no per-object copy is made here.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
            => _tableDef;


        public long mrsysnotifynum
        {
            get => _mrsysnotifynum;
            // The setter passes the column name literal, matching ColumnNames.MRSYSNOTIFYNUM, to
            // setFieldIfDifferent.
            set => setFieldIfDifferent(ref _mrsysnotifynum, value, "mrsysnotifynum") ;
        }

        public long usergroupnum
        {
            get => _usergroupnum;
            set => setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum") ;
        }

        /// <summary>
        /// Touching Columns first initializes the outer type, so _tableDef is built before these
        /// handles read it; All keeps the notification before the group, matching the array order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MRSYSNOTIFYNUM = DatabaseColumn.Create<IntegerColumn>("mrsysnotifynum", _tableDef);

            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {MRSYSNOTIFYNUM, USERGROUPNUM});
        }

        public static class ColumnNames
        {
            public const string MRSYSNOTIFYNUM = "mrsysnotifynum";

            public const string USERGROUPNUM = "usergroupnum";
        }

        public static string TableName
        {
            get
            {
                // Lazy and unlocked: a race only repeats the same write. The result equals the
                // table name literal given to TableDefinition below.
                if (_tableName == null)
                    _tableName = typeof(usergsysnotification).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The order of MapColumn calls follows the column array, and each field is passed by
            // ref alongside the handle for its column.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mrsysnotifynum, Columns.MRSYSNOTIFYNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
            });
        }

        /// <summary>
        /// Empty: keys are supplied by the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
            => false;

        internal static TableDefinition initTableDef()
        {
            // Slot 0 is the notification and slot 1 the group. The index definitions below pick
            // columns by these positions, so swapping them would swap the index keys.
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition("mrsysnotifynum", DataType.Int);
            columns[0].Property = "_mrsysnotifynum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("usergroupnum", DataType.Int);
            columns[1].Property = "_usergroupnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[2];
            // Leads with usergroupnum for lookups of the notifications of one group.
            indexes[0] = new IndexDefinition("usergsysnotification1", new[] {columns[1], columns[0]}, DbSpace.Index);
            // Single-column index for lookups of the groups of one notification.
            indexes[1] = new IndexDefinition("usergsysnotification2", new[] {columns[0]}, DbSpace.Index);
            return new TableDefinition("usergsysnotification", columns, indexes, DbSpace.Index, typeof(usergsysnotification), "dranerel");
        }
    }
}
