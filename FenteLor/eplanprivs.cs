/*
 * Maps a row of eplanprivs, pairing an integer usergroupnum with an integer userprivilege0.
 * initTableDef builds the definition once during static initialization, and GetTableDefinition and
 * the nested Columns class share it. Setters send each backing field by ref with its column name
 * to setFieldIfDifferent, while InitializeColumns registers those fields with the row mapper.
 * Unlike the other tables here, both the table and its index are placed in DbSpace.Temp. No column
 * is primary and no key is generated.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class eplanprivs : DataObject
    {
        private long _usergroupnum;
        private long _userprivilege0;

        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long usergroupnum
        {
            get
            {
                return _usergroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _usergroupnum, value, ColumnNames.USERGROUPNUM);
            }
        }
        public long userprivilege0
        {
            get
            {
                return _userprivilege0;
            }
            set
            {
                setFieldIfDifferent(ref _userprivilege0, value, ColumnNames.USERPRIVILEGE0);
            }
        }
        public static string TableName
        {
            get
            {
                // Computed on first read as typeof(eplanprivs).Name, "eplanprivs", the same text
                // passed as the table name below.
                if (_tableName == null)
                {
                    _tableName = typeof(eplanprivs).Name;
                }
                return _tableName;
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERPRIVILEGE0, _tableDef);
            /// <summary>
            /// All sits after both column fields because static initializers run in text order;
            /// moved higher, it would hold nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, USERPRIVILEGE0 });
        }
        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string USERPRIVILEGE0 = "userprivilege0";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Gives the mapper the backing fields by ref, so values go into the fields directly
            // rather than through the properties.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
            });
        }

        /// <summary>
        /// No key is generated: usergroupnum and userprivilege0 both stay as the caller set them.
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
            ColumnDefinition[] tblCols = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.USERGROUPNUM, DataType.Integer) {
                    // Property must match the backing field's declared name; a renamed field needs
                    // this string changed too.
                    Property = "_usergroupnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.USERPRIVILEGE0, DataType.Integer) {
                    Property = "_userprivilege0",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Index on usergroupnum alone, not declared unique, so several rows may share a group
            // number; userprivilege0 has no index.
            IndexDefinition[] tableIndex = new IndexDefinition[] {
                new IndexDefinition("eplanprivs1", new ColumnDefinition[] { 
                    tblCols[0]
                }, DbSpace.Temp)
            };

            // DbSpace.Temp is used both here and for the index above, whereas the table's siblings
            // in this namespace use DbSpace.Default.
            return new TableDefinition("eplanprivs", tblCols, tableIndex, DbSpace.Temp, typeof(eplanprivs), "dranerel");
        }
    }
}
