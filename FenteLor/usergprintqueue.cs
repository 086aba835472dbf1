/*
 * Maps one row of the usergprintqueue table onto three long fields. usergroupnum and pqueuenum are
 * the key, and defaultflags is a plain value for that pair. The type initializer builds the table
 * definition once; Columns reads it to create typed columns, and InitializeColumns binds each
 * field by reference to its column. Setters hand each change, with its column name, to
 * setFieldIfDifferent.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class usergprintqueue : DataObject
    {
        private long _usergroupnum;
        private long _pqueuenum;
        private long _defaultflags;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public usergprintqueue()
        {
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long pqueuenum
        {
            get { return _pqueuenum; }
            set { setFieldIfDifferent(ref _pqueuenum, value, "pqueuenum"); }
        }

        public long defaultflags
        {
            get { return _defaultflags; }
            set { setFieldIfDifferent(ref _defaultflags, value, "defaultflags"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // On first read, stores the type's name, which is the same text as the table
                    // name passed in initTableDef.
                    _tableName = typeof(usergprintqueue).Name;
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
                objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref _defaultflags, Columns.DEFAULTFLAGS);
            });
        }

        /// <summary>
        /// Empty because no column is an identity and all are declared with MaxNumKey 0, so both
        /// key values come from the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        internal static TableDefinition initTableDef()
        {
            // The Property strings tie each column to its private field by name. Only the first
            // two columns are IsPrimary, so one group has at most one defaultflags value per
            // queue.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("pqueuenum", DataType.Integer) { Property = "_pqueuenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("defaultflags", DataType.Integer) { Property = "_defaultflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // Unique over columns[0] and columns[1], the same pair as the primary key, so adding a
            // second (4, 2) row is rejected either way. The column choice depends on array order.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("usergprintqueue1", new[] { columns[0], columns[1] }, DbSpace.Default) { IsUnique = true }
            };
            return new TableDefinition("usergprintqueue", columns, indexes, DbSpace.Default, typeof(usergprintqueue), "dranerel");
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string PQUEUENUM = "pqueuenum";
            public const string DEFAULTFLAGS = "defaultflags";
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", usergprintqueue._tableDef);
            public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", usergprintqueue._tableDef);
            public static readonly IntegerColumn DEFAULTFLAGS = DatabaseColumn.Create<IntegerColumn>("defaultflags", usergprintqueue._tableDef);
            /// <summary>
            /// Listed after the three columns because static fields initialize in text order. Moved
            /// above them, All would hold nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { USERGROUPNUM, PQUEUENUM, DEFAULTFLAGS });
        }
    }
}
