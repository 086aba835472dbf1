/*
 * Maps rows of the usergrxprtformat table, each linking a usergroupnum and a printformatnum and
 * carrying a flags value, onto DataObject instances. initTableDef builds the table definition
 * once, during type initialisation, and GetTableDefinition and the Columns descriptors share it.
 * InitializeColumns binds the three private fields by reference to their columns, and the
 * properties write through setFieldIfDifferent with the matching column name. The two link columns
 * are marked primary, and flags sits outside the key.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class usergrxprtformat : DataObject
    {
        private long _usergroupnum;
        private long _printformatnum;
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

        public long printformatnum
        {
            get => _printformatnum;
            set => setFieldIfDifferent(ref _printformatnum, value, "printformatnum") ;
        }

        public long flags
        {
            get => _flags;
            // flags is carried with the row but is in no index and not part of the key, so lookups
            // cannot filter on it efficiently.
            set => setFieldIfDifferent(ref _flags, value, "flags") ;
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists the three columns in the same order as the ColumnDefinition array in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM, PRINTFORMATNUM, FLAGS});
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";

            public const string PRINTFORMATNUM = "printformatnum";

            public const string FLAGS = "flags";
        }

        public static string TableName
        {
            get
            {
                // Uses the class name as the table name, which agrees with the string passed to
                // TableDefinition only while both stay spelled the same.
                if (_tableName == null)
                    _tableName = typeof(usergrxprtformat).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: every column has MaxNumKey 0 and IsIdentity false, so there is no generated key
        /// to seed.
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
            // usergroupnum and printformatnum are both flagged primary, so the pair forms a
            // composite key. flags, at index 2, is left out of it.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("printformatnum", DataType.Int);
            columns[1].Property = "_printformatnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Int);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Covers usergroupnum alone and is not marked unique, so it serves lookups by group.
            // It does not by itself stop a group and format pair from repeating.
            indexes[0] = new IndexDefinition("usergrxprtformat1", new[] {columns[0]}, DbSpace.Index);
            return new TableDefinition("usergrxprtformat", columns, indexes, DbSpace.Index, typeof(usergrxprtformat), "dranerel");
        }
    }
}
