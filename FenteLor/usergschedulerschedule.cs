/*
 * Maps rows of the usergschedulerschedule table, each linking a usergroupnum and a schedulenum and
 * carrying a flags value, onto DataObject instances. initTableDef builds the table definition
 * once, during type initialisation, and both GetTableDefinition and the Columns descriptors share
 * it. InitializeColumns binds the three fields by reference to their columns, and the properties
 * write through setFieldIfDifferent with each column's name. No column is primary or identity, and
 * the table's only index is not unique.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class usergschedulerschedule : DataObject
    {
        private long _usergroupnum;
        private long _schedulenum;
        private long _flags;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
            => _tableDef;


        public long usergroupnum
        {
            get => _usergroupnum;
            set => setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum") ;
        }

        public long schedulenum
        {
            get => _schedulenum;
            set => setFieldIfDifferent(ref _schedulenum, value, "schedulenum") ;
        }

        public long flags
        {
            get => _flags;
            // flags is mapped and saved with the row but is in no index and in no key.
            set => setFieldIfDifferent(ref _flags, value, "flags") ;
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn SCHEDULENUM = DatabaseColumn.Create<IntegerColumn>("schedulenum", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Column order here follows the ColumnDefinition array built in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM, SCHEDULENUM, FLAGS});
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";

            public const string SCHEDULENUM = "schedulenum";

            public const string FLAGS = "flags";
        }

        public static string TableName
        {
            get
            {
                // The cached name comes from typeof, so renaming the class changes it while the
                // string in initTableDef stays the same.
                if (_tableName == null)
                    _tableName = typeof(usergschedulerschedule).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _schedulenum, Columns.SCHEDULENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: with MaxNumKey 0 on every column and no identity column, this table has no
        /// generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
            => false;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("usergroupnum", DataType.Int);
            columns[0].Property = "_usergroupnum";
            // IsPrimary is false for both link columns here, unlike the similar link tables in
            // this document, so the definition declares no key at all.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("schedulenum", DataType.Int);
            columns[1].Property = "_schedulenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Int);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // This is the only index. It covers group then schedule and is not marked unique, so
            // nothing in this definition stops the same pair from being stored twice.
            indexes[0] = new IndexDefinition("usergschedulerschedule1", new[] {columns[0], columns[1]}, DbSpace.Index);
            return new TableDefinition("usergschedulerschedule", columns, indexes, DbSpace.Index, typeof(usergschedulerschedule), "dranerel");
        }
    }
}
