/*
 * Describes one row linking a user group to a scheduler task with a flags value, for the
 * Meldanix.Data layer. initTableDef builds the table definition once during type initialization,
 * and GetTableDefinition hands that single instance to every object. Columns builds typed column
 * handles from it, and InitializeColumns binds each backing field to its handle so the data layer
 * can read and write rows.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Links a user group to a scheduler task with flags; the pair (usergroupnum, schedtasknum) is
    /// the primary key.
    /// </summary>
    [Serializable]
    public sealed class usergschedulertask : DataObject
    {
        private long _usergroupnum;
        private long _schedtasknum;
        private long _flags;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition, so all instances see the same columns, keys and
        /// index; nothing is built per object here.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
            => _tableDef;


        public long usergroupnum
        {
            get => _usergroupnum;
            // Each setter passes the same literal that ColumnNames holds and goes through
            // setFieldIfDifferent rather than assigning the field directly.
            set => setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum") ;
        }

        public long schedtasknum
        {
            get => _schedtasknum;
            set => setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum") ;
        }

        public long flags
        {
            get => _flags;
            set => setFieldIfDifferent(ref _flags, value, "flags") ;
        }

        /// <summary>
        /// The first use of Columns reads _tableDef, which forces the outer type's static
        /// initialization to run first, so the handles are created against the built definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the three handles in the same order as the column array and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM, SCHEDTASKNUM, FLAGS});
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";

            public const string SCHEDTASKNUM = "schedtasknum";

            public const string FLAGS = "flags";
        }

        public static string TableName
        {
            get
            {
                // Unlocked lazy fill: concurrent first callers may each assign, but they all write
                // the same type name, which equals the table name passed to TableDefinition below.
                if (_tableName == null)
                    _tableName = typeof(usergschedulertask).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn pairs a backing field, passed by ref, with its handle. A column added
            // to initTableDef also needs a Columns handle, a ColumnNames constant and a MapColumn
            // line here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: keys are supplied by the caller, none are generated.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
            => false;

        internal static TableDefinition initTableDef()
        {
            // The index below refers to slots 0 and 1 by position, so reordering this array
            // changes which columns it covers.
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("usergroupnum", DataType.Int);
            columns[0].Property = "_usergroupnum";
            // This and schedtasknum together are primary, so one flags value is kept per group and
            // task.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("schedtasknum", DataType.Int);
            columns[1].Property = "_schedtasknum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Int);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Non-unique index over the key pair; uniqueness rests on the primary key declaration.
            indexes[0] = new IndexDefinition("usergschedulertask1", new[] {columns[0], columns[1]}, DbSpace.Index);
            return new TableDefinition("usergschedulertask", columns, indexes, DbSpace.Index, typeof(usergschedulertask), "dranerel");
        }
    }
}
