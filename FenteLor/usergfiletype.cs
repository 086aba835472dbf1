/*
 * Describes the usergfiletype table and carries one row as filetypenum, usergroupnum and
 * itemtypenum. initTableDef builds the shared TableDefinition once; GetTableDefinition returns it,
 * and the Columns handles are created from it. The primary key is the pair filetypenum and
 * usergroupnum. A unique index repeats that pair with usergroupnum first. itemtypenum is a plain
 * value column outside both the key and the index. Setters forward changes with the column name to
 * the base class, and InitializeColumns binds each field to its handle.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class usergfiletype : DataObject
    {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _filetypenum;
        private long _usergroupnum;
        private long _itemtypenum;
        private static string _tableName;

        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Properties
        public long filetypenum
        {
            get
            {
                return this._filetypenum;
            }
            set
            {
                // The string passed here matches the column name; keep it equal to
                // ColumnNames.FILETYPENUM.
                this.setFieldIfDifferent<long>(ref this._filetypenum, value, "filetypenum");
            }
        }

        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum");
            }
        }

        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        public static string TableName
        {
            get
            {
                // typeof(usergfiletype).Name yields "usergfiletype", the same text as the table
                // name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(usergfiletype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this, so each instance maps its own fields.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
            }
          );
        }

        /// <summary>
        /// No key generation is done here: no column is identity, and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("filetypenum", DataType.Integer), new ColumnDefinition("usergroupnum", DataType.Integer), new ColumnDefinition("itemtypenum", DataType.Integer) };
            columns[0].Property = "_filetypenum";
            // filetypenum and usergroupnum together form the primary key. For example, rows (5, 2)
            // and (5, 3) have different keys, while a second (5, 2) would repeat one.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_usergroupnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_itemtypenum";
            // itemtypenum stays out of the key, so it can change without changing which row the
            // object stands for.
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The index lists columns[1] then columns[0], that is usergroupnum before filetypenum,
            // which is the reverse of the key order.
            Meldanix.Data.IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("usergfiletype1", new ColumnDefinition[] { columns[1], columns[0] }, Meldanix.Data.DbSpace.GENERAL) };
            // Marks the index unique, so a repeated (usergroupnum, filetypenum) pair is excluded
            // by the index as well as by the key.
            indexes[0].IsUnique = true;
            return new TableDefinition("usergfiletype", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(usergfiletype), "dranerel");
        }

        // Nested Types
        public static class Columns
        {
            public static readonly IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// Order here follows the column definitions. The individual handles must be declared
            /// above this line so they are initialized first.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { FILETYPENUM, USERGROUPNUM, ITEMTYPENUM });
        }

        public static class ColumnNames
        {
            public const string FILETYPENUM = "filetypenum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string ITEMTYPENUM = "itemtypenum";
        }
    }
}
