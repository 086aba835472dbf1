/*
 * Defines sptimerblob with the same three columns and composite key as sptimeractionblob:
 * obblobnum and seqnum form the key, and obblobdata is a varchar. Each column is bound to a field
 * of a serializable DataObject. initTableDef builds the table definition once, and the Columns
 * handles and the InitializeColumns mapping share it. No key generation happens, since
 * SetMaxnumKey is empty and neither key column has a MaxNumKey.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class sptimerblob : DataObject
    {
        /// <summary>
        /// The handles read _tableDef, which makes the outer static initializer run first and build
        /// the definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }

        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }

        private long _obblobnum;
        private long _seqnum;
        /// <summary>
        /// The string starts at the Default constant, not null.
        /// </summary>
        private string _obblobdata = Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition() => 
            _tableDef;

        public long obblobnum
        {
            get => 
                this._obblobnum;
            // Setters route through the base helper with the column name, which must match
            // ColumnNames.
            set => 
                base.setFieldIfDifferent<long>(ref this._obblobnum, value, "obblobnum");
        }

        public long seqnum
        {
            get => 
                this._seqnum;
            set => 
                base.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
        }

        public string obblobdata
        {
            get => 
                this._obblobdata;
            set => 
                base.setFieldIfDifferent<string>(ref this._obblobdata, value, "obblobdata");
        }

        public static string TableName
        {
            get
            {
                // No lock. A concurrent first read just stores the same type name, "sptimerblob",
                // twice.
                if (!(_tableName == null))
                {
                    return _tableName;
                }
                _tableName = typeof(FenteLor.sptimerblob).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passing by ref lets the mapper read and fill the fields directly. The order matches
            // Columns.All.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Nothing to generate. The caller's obblobnum and seqnum are kept as set, including 0.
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
            // Array positions 0 to 2 are addressed by the lines below and by the index.
            ColumnDefinition[] columnDefinitionArray1 = new ColumnDefinition[] { new ColumnDefinition("obblobnum", DataType.kInteger), new ColumnDefinition("seqnum", DataType.kInteger), new ColumnDefinition("obblobdata", DataType.kVarchar, 0xfa00L) };
            columnDefinitionArray1[0].Property = "_obblobnum";
            // Together with column 1 this forms the primary key, so obblobnum 9 may repeat across
            // rows as long as each row has a different seqnum.
            columnDefinitionArray1[0].IsPrimary = true;
            columnDefinitionArray1[0].IsIdentity = false;
            columnDefinitionArray1[0].MaxNumKey = 0L;
            columnDefinitionArray1[1].Property = "_seqnum";
            columnDefinitionArray1[1].IsPrimary = true;
            columnDefinitionArray1[1].IsIdentity = false;
            columnDefinitionArray1[1].MaxNumKey = 0L;
            columnDefinitionArray1[2].Property = "_obblobdata";
            columnDefinitionArray1[2].IsPrimary = false;
            columnDefinitionArray1[2].IsIdentity = false;
            columnDefinitionArray1[2].MaxNumKey = 0L;
            // The index spans both key columns in key order. IsUnique is left unset, unlike
            // sptimer's key index.
            IndexDefinition[] indexDefinitionArray1 = new IndexDefinition[] { new IndexDefinition("sptimerblob1", new ColumnDefinition[] { columnDefinitionArray1[0], columnDefinitionArray1[1] }, DbSpace.dranerel) };
            return new TableDefinition("sptimerblob", columnDefinitionArray1, indexDefinitionArray1, DbSpace.dranerel, typeof(FenteLor.sptimerblob), "dranerel");
        }
    }
}
