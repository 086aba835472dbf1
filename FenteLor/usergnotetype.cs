/*
 * Maps one row of the usergnotetype table onto three long fields. The pair usergroupnum and
 * notetypenum is the primary key, and notetypeprivs is the stored value for that pair. The type
 * initializer builds the table definition once; Columns reads it to create its typed columns, and
 * InitializeColumns binds the fields by reference to those columns. Setters pass each change and
 * its column name to setFieldIfDifferent.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class usergnotetype : DataObject
    {
        private long _usergroupnum;
        private long _notetypenum;
        private long _notetypeprivs;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public usergnotetype()
        {
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long notetypenum
        {
            get { return _notetypenum; }
            set { setFieldIfDifferent(ref _notetypenum, value, "notetypenum"); }
        }

        public long notetypeprivs
        {
            get { return _notetypeprivs; }
            set { setFieldIfDifferent(ref _notetypeprivs, value, "notetypeprivs"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Caches typeof(usergnotetype).Name, which matches the table name string given
                    // in initTableDef, so renaming the class would make the two differ.
                    _tableName = typeof(usergnotetype).Name;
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
                objectMapper.MapColumn(ref _notetypenum, Columns.NOTETYPENUM);
                objectMapper.MapColumn(ref _notetypeprivs, Columns.NOTETYPEPRIVS);
            });
        }

        /// <summary>
        /// Empty: both key columns are declared with IsIdentity false and MaxNumKey 0, so callers
        /// supply usergroupnum and notetypenum themselves.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        internal static TableDefinition initTableDef()
        {
            // Each Property string must name its private field exactly. The two IsPrimary columns
            // make (usergroupnum, notetypenum) the key, so one group has at most one privileges
            // value per note type.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("notetypenum", DataType.Integer) { Property = "_notetypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("notetypeprivs", DataType.Integer) { Property = "_notetypeprivs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // This unique index covers columns[0] and columns[1], the same two columns as the
            // primary key. Inserting (3, 9) twice fails on both the key and the index.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("usergnotetype1", new[] { columns[0], columns[1] }, DbSpace.Default) { IsUnique = true }
            };
            return new TableDefinition("usergnotetype", columns, indexes, DbSpace.Default, typeof(usergnotetype), "dranerel");
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string NOTETYPENUM = "notetypenum";
            public const string NOTETYPEPRIVS = "notetypeprivs";
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", usergnotetype._tableDef);
            public static readonly IntegerColumn NOTETYPENUM = DatabaseColumn.Create<IntegerColumn>("notetypenum", usergnotetype._tableDef);
            public static readonly IntegerColumn NOTETYPEPRIVS = DatabaseColumn.Create<IntegerColumn>("notetypeprivs", usergnotetype._tableDef);
            /// <summary>
            /// All is declared last because static fields initialize top to bottom. Above the three
            /// columns, it would see nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { USERGROUPNUM, NOTETYPENUM, NOTETYPEPRIVS });
        }
    }
}
