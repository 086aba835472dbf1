/*
 * Maps one row of the usergparentfolder table onto two long fields, a group number and a folder
 * number. Both are key columns, so each row is one link between a group and a folder. The static
 * definition is built first, and Columns and InitializeColumns then tie the two fields to it.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class usergparentfolder : DataObject
    {
        private long _usergroupnum;
        private long _foldernum;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public usergparentfolder()
        {
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long foldernum
        {
            get { return _foldernum; }
            set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Returns the type's name, which here equals the table name in initTableDef,
                    // and stores it after the first read.
                    _tableName = typeof(usergparentfolder).Name;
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
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
            });
        }

        /// <summary>
        /// Nothing to set: neither column is an identity or has a MaxNumKey above 0, so both values
        /// come from the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        internal static TableDefinition initTableDef()
        {
            // Both columns are IsPrimary, so a group may link to many folders and a folder to many
            // groups, but each pair appears once.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("foldernum", DataType.Integer) { Property = "_foldernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
            };
            // Only columns[1], foldernum, is indexed, and not as unique. This serves lookups by
            // folder alone; lookups by group rely on the primary key. Reordering the array changes
            // which column is indexed.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("usergparentfolder1", new[] { columns[1] }, DbSpace.Default)
            };
            return new TableDefinition("usergparentfolder", columns, indexes, DbSpace.Default, typeof(usergparentfolder), "dranerel");
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string FOLDERNUM = "foldernum";
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", usergparentfolder._tableDef);
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", usergparentfolder._tableDef);
            /// <summary>
            /// All must follow USERGROUPNUM and FOLDERNUM, since static initializers run in text
            /// order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { USERGROUPNUM, FOLDERNUM });
        }
    }
}
