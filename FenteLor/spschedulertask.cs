/*
 * Describes a table of two integer columns for the Meldanix.Data layer and binds each column to a
 * backing field of a sealed, serializable DataObject. initTableDef builds the table definition
 * once into _tableDef. The nested Columns handles and the mapping delegate from InitializeColumns
 * both refer to that definition, so a column name must agree in all three places. Neither column
 * is marked primary and no key is generated, so callers supply both values.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class spschedulertask : DataObject
    {
        /// <summary>
        /// Column handles for queries. Reading any of them forces the outer type's static
        /// initializer to run first, so _tableDef is already built even though it is declared
        /// further down.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
            public static readonly IntegerColumn SPTIMERNUM = DatabaseColumn.Create<IntegerColumn>("sptimernum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDTASKNUM, SPTIMERNUM });
        }

        public static class ColumnNames
        {
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string SPTIMERNUM = "sptimernum";
        }

        private long _schedtasknum;
        private long _sptimernum;
        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition() => 
            _tableDef;

        public long schedtasknum
        {
            get => 
                this._schedtasknum;
            // Writes go through the base helper with the column name instead of storing into the
            // field directly. That name must match ColumnNames.
            set => 
                base.setFieldIfDifferent<long>(ref this._schedtasknum, value, "schedtasknum");
        }

        public long sptimernum
        {
            get => 
                this._sptimernum;
            set => 
                base.setFieldIfDifferent<long>(ref this._sptimernum, value, "sptimernum");
        }

        public static string TableName
        {
            get
            {
                // Cached after the first read. typeof(...).Name gives "spschedulertask", the same
                // text that initTableDef passes as the table name.
                if (!(_tableName == null))
                {
                    return _tableName;
                }
                _tableName = typeof(FenteLor.spschedulertask).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref so the mapper can read and write them itself without the
            // property setters. The order follows the column definitions.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref this._sptimernum, Columns.SPTIMERNUM);
            });
        }

        /// <summary>
        /// Left empty because neither column is primary or carries a MaxNumKey, so there is no key
        /// number to assign.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitionArray1 = new ColumnDefinition[] { new ColumnDefinition("schedtasknum", DataType.kInteger), new ColumnDefinition("sptimernum", DataType.kInteger) };
            columnDefinitionArray1[0].Property = "_schedtasknum";
            columnDefinitionArray1[0].IsPrimary = false;
            columnDefinitionArray1[0].IsIdentity = false;
            columnDefinitionArray1[0].MaxNumKey = 0L;
            columnDefinitionArray1[1].Property = "_sptimernum";
            columnDefinitionArray1[1].IsPrimary = false;
            columnDefinitionArray1[1].IsIdentity = false;
            columnDefinitionArray1[1].MaxNumKey = 0L;
            // The only index spans both columns. IsUnique is not set on it, unlike the
            // single-column indexes of sptimer and sptimeraction.
            IndexDefinition[] indexDefinitionArray1 = new IndexDefinition[] { new IndexDefinition("spschedulertask1", new ColumnDefinition[] { columnDefinitionArray1[0], columnDefinitionArray1[1] }, DbSpace.dranerel) };
            return new TableDefinition("spschedulertask", columnDefinitionArray1, indexDefinitionArray1, DbSpace.dranerel, typeof(FenteLor.spschedulertask), "dranerel");
        }
    }
}
