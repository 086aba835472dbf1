/*
 * Describes the iaitemdataxremoteids table to the Meldanix.Data layer as three integer columns
 * held in private fields of one DataObject. initTableDef builds the shared TableDefinition during
 * type initialisation. It places both the table and its only index in DbSpace.itemData, not the
 * DbSpace.uniqueIndex space the two content type tables use. Columns binds typed handles to that
 * definition, InitializeColumns ties each field to its handle by reference, and setters pass
 * changes to setFieldIfDifferent. Uniqueness comes only from the composite index over all three
 * columns.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    using Meldanix.Logging;
    using FenteLor;

    /// <summary>
    /// Row of iaitemdataxremoteids, linking a local item to a remote item number and remote dranerel
    /// number; it has no primary key column.
    /// </summary>
    [Serializable]
    public sealed class iaitemdataxremoteids : DataObject
    {
        private long _itemnum;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _remoteitemnum;
        private long _remotehsinum;
        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            
            public static readonly IntegerColumn REMOTEITEMNUM = DatabaseColumn.Create<IntegerColumn>("remoteitemnum", _tableDef);
            
            public static readonly IntegerColumn REMOTEHSINUM = DatabaseColumn.Create<IntegerColumn>("remotehsinum", _tableDef);

            /// <summary>
            /// All keeps the order itemnum, remoteitemnum, remotehsinum, matching columnDefinitions
            /// entries 0 to 2.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, REMOTEITEMNUM, REMOTEHSINUM);
        }

        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string REMOTEITEMNUM = "remoteitemnum";
            public const string REMOTEHSINUM = "remotehsinum";
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                // Passes the literal column name, which must stay equal to ColumnNames.ITEMNUM.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        public long remoteitemnum
        {
            get
            {
                return _remoteitemnum;
            }
            set
            {
                setFieldIfDifferent(ref _remoteitemnum, value, "remoteitemnum");
            }
        }

        public long remotehsinum
        {
            get
            {
                return _remotehsinum;
            }
            set
            {
                setFieldIfDifferent(ref _remotehsinum, value, "remotehsinum");
            }
        }

        public static string TableName
        {
            get
            {
                // The first read fills the cache with the class name; later reads return the
                // cached string.
                if (_tableName == null)
                {
                    _tableName = typeof(iaitemdataxremoteids).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Mapping order matches the column definition order.
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._remoteitemnum, Columns.REMOTEITEMNUM);
                objectMapper.MapColumn(ref this._remotehsinum, Columns.REMOTEHSINUM);
            });
        }

        /// <summary>
        /// Left empty: with no primary column and every MaxNumKey at 0, there is nothing for a
        /// generated key to fill.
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
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[3];
            columnDefinitions[0] = new ColumnDefinition("itemnum", DataType.Integer);
            columnDefinitions[0].Property = "_itemnum";
            columnDefinitions[0].IsPrimary = false;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0;
            columnDefinitions[1] = new ColumnDefinition("remoteitemnum", DataType.Integer);
            columnDefinitions[1].Property = "_remoteitemnum";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("remotehsinum", DataType.Integer);
            columnDefinitions[2].Property = "_remotehsinum";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            IndexDefinition[] indexDefinitions = new IndexDefinition[1];
            // Because the unique index spans all three columns, rows may share an itemnum as long
            // as the remote pair differs. For example, (5, 10, 1) and (5, 11, 1) can coexist, but
            // a second (5, 10, 1) would break the index.
            indexDefinitions[0] = new IndexDefinition("iaitemdataxremoteids1", new ColumnDefinition[] {
                        columnDefinitions[0],
                        columnDefinitions[1],
                        columnDefinitions[2]}, DbSpace.itemData);
            indexDefinitions[0].IsUnique = true;
            return new TableDefinition("iaitemdataxremoteids", columnDefinitions, indexDefinitions, DbSpace.itemData, typeof(iaitemdataxremoteids), "dranerel");
        }
    }
    
}
