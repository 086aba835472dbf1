/*
 * Maps one row of the userglcstate table onto four long fields. usergroupnum, statenum and lcnum
 * together form the primary key, and flags is an ordinary value. The static initializer builds the
 * table definition, and the nested Columns class reads that definition when its own statics run,
 * so each column object refers to a built definition. InitializeColumns binds each private field
 * by reference to its Columns entry. Each property setter calls setFieldIfDifferent with the same
 * column name text that ColumnNames holds.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class userglcstate : DataObject
    {
        private long _usergroupnum;
        private long _statenum;
        private long _lcnum;
        private long _flags;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public userglcstate()
        {
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long statenum
        {
            get { return _statenum; }
            set { setFieldIfDifferent(ref _statenum, value, "statenum"); }
        }

        public long lcnum
        {
            get { return _lcnum; }
            set { setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get
            {
                // The cache is filled on first read from the type's name, which is the same text
                // as the table name passed in initTableDef. Two racing first reads would both
                // store that same string.
                if (_tableName == null)
                {
                    _tableName = typeof(userglcstate).Name;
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
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because every column here is declared with IsIdentity false and MaxNumKey 0,
        /// so this type keeps no key counter. Key values are whatever the caller assigns, or 0 by
        /// default.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        internal static TableDefinition initTableDef()
        {
            // The Property strings name the private fields, so renaming a field means changing its
            // string too. The three IsPrimary columns together form the key, so rows (5, 1, 7) and
            // (5, 2, 7) are distinct because their statenum differs.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // The index picks columns by array position: columns[0] and columns[2] are
            // usergroupnum and lcnum, so reordering the array changes what is indexed. No IsUnique
            // is set, so the two rows above may share (5, 7) here.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("userglcstate1", new[] { columns[0], columns[2] }, DbSpace.Default)
            };
            return new TableDefinition("userglcstate", columns, indexes, DbSpace.Default, typeof(userglcstate), "dranerel");
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string STATENUM = "statenum";
            public const string LCNUM = "lcnum";
            public const string FLAGS = "flags";
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", userglcstate._tableDef);
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", userglcstate._tableDef);
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", userglcstate._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", userglcstate._tableDef);
            /// <summary>
            /// Static initializers run in text order, so All must stay below the four columns it
            /// lists or it would collect nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { USERGROUPNUM, STATENUM, LCNUM, FLAGS });
        }
    }
}
