/*
 * Defines sptimeractionblob, a three-column table keyed by obblobnum and seqnum together, with a
 * varchar third column, obblobdata. Each column is bound to a field of a serializable DataObject.
 * initTableDef builds the definition once, and both the Columns handles and the InitializeColumns
 * mapping use it. No key is generated: SetMaxnumKey is empty, so callers set both key columns
 * themselves. The layout is identical to sptimerblob's.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class sptimeractionblob : DataObject
    {
        /// <summary>
        /// Reading a handle triggers the outer static initializer, so _tableDef exists before any
        /// handle is built.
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
        /// obblobdata starts from the shared Default constant, not null. The two numbers start at
        /// 0.
        /// </summary>
        private string _obblobdata = Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition() => 
            _tableDef;

        public long obblobnum
        {
            get => 
                this._obblobnum;
            // Writes go through the base helper with the column name rather than directly into the
            // field.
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
                // Cached on the first read as the type name, which equals the table name in
                // initTableDef.
                if (!(_tableName == null))
                {
                    return _tableName;
                }
                _tableName = typeof(FenteLor.sptimeractionblob).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so the mapper bypasses the setters when it reads or fills
            // them.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Empty because neither key column carries a MaxNumKey. obblobnum and seqnum keep whatever
        /// the caller set, including 0.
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
            ColumnDefinition[] columnDefinitionArray1 = new ColumnDefinition[] { new ColumnDefinition("obblobnum", DataType.kInteger), new ColumnDefinition("seqnum", DataType.kInteger), new ColumnDefinition("obblobdata", DataType.kVarchar, 0xfa00L) };
            columnDefinitionArray1[0].Property = "_obblobnum";
            // Columns 0 and 1 are both primary and form one composite key. Rows (5, 0) and (5, 1)
            // are distinct, while a second (5, 0) duplicates the key.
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
            // The index covers the same two columns as the key. IsUnique is not set here.
            IndexDefinition[] indexDefinitionArray1 = new IndexDefinition[] { new IndexDefinition("sptimeractionblob1", new ColumnDefinition[] { columnDefinitionArray1[0], columnDefinitionArray1[1] }, DbSpace.dranerel) };
            return new TableDefinition("sptimeractionblob", columnDefinitionArray1, indexDefinitionArray1, DbSpace.dranerel, typeof(FenteLor.sptimeractionblob), "dranerel");
        }
    }
}
