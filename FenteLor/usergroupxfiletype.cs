/*
 * Maps rows of the usergroupxfiletype table, each pairing a usergroupnum with a filetypenum, onto
 * DataObject instances. initTableDef builds the static table definition once, during type
 * initialisation, and both GetTableDefinition and the Columns descriptors read that shared object.
 * InitializeColumns binds each private field by reference to its column, and the setters go
 * through the base class's setFieldIfDifferent. No column is primary or identity, so the unique
 * index over the pair is what tells rows apart.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class usergroupxfiletype : DataObject
    {
        private long _usergroupnum;
        private long _filetypenum;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
            => _tableDef;


        public long usergroupnum
        {
            get => _usergroupnum;
            // The string passed here must stay equal to the column name in initTableDef and
            // ColumnNames.
            set => setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum") ;
        }

        public long filetypenum
        {
            get => _filetypenum;
            set => setFieldIfDifferent(ref _filetypenum, value, "filetypenum") ;
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM, FILETYPENUM});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the strings used in Columns and initTableDef, so all three
            /// must be renamed together.
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";

            public const string FILETYPENUM = "filetypenum";
        }

        public static string TableName
        {
            get
            {
                // Cached from the class name, so it matches the table string in initTableDef only
                // while the two names are identical.
                if (_tableName == null)
                    _tableName = typeof(usergroupxfiletype).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
            });
        }

        /// <summary>
        /// Left empty because every column has MaxNumKey 0 and none is identity, so this table has
        /// no key to generate.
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
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("filetypenum", DataType.Int);
            columns[1].Property = "_filetypenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // This index covers the group and file type pair, and IsUnique below lets each pair be
            // stored once even though neither column is primary.
            indexes[0] = new IndexDefinition("usergroupxfiletype1", new[] {columns[0], columns[1]}, DbSpace.Index);
            indexes[0].IsUnique = true;
            return new TableDefinition("usergroupxfiletype", columns, indexes, DbSpace.Index, typeof(usergroupxfiletype), "dranerel");
        }
    }
}
