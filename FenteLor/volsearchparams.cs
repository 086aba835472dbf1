/*
 * Represents one row of the volsearchparams table, linking a search key number to a field number
 * and a sequence number. As with volqryproperty, a static TableDefinition from initTableDef
 * describes the three integer columns and one index, the nested Columns class derives typed
 * handles from it, and InitializeColumns binds each private field to its handle for mapping. No
 * column is primary or identity, and no key is generated by this class.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class volsearchparams : DataObject
    {
        /// <summary>
        /// All three fields start at 0 until set or loaded.
        /// </summary>
        private long _issearchkey;
        private long _fieldnum;
        private long _fieldseqnum;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public volsearchparams()
        {
        }

        protected internal override TableDefinition GetTableDefinition() =>
            _tableDef;

        public long issearchkey
        {
            get =>
                _issearchkey;
            // The string passed matches the column name in ColumnNames, tying the change to that
            // column.
            set =>
                base.setFieldIfDifferent<long>(ref _issearchkey, value, "issearchkey");
        }

        public long fieldnum
        {
            get =>
                _fieldnum;
            set =>
                base.setFieldIfDifferent<long>(ref _fieldnum, value, "fieldnum");
        }

        public long fieldseqnum
        {
            get =>
                _fieldseqnum;
            set =>
                base.setFieldIfDifferent<long>(ref _fieldseqnum, value, "fieldseqnum");
        }

        public static string TableName
        {
            get
            {
                // Computed once; the type name "volsearchparams" equals the table name given to
                // the TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(volsearchparams).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref with the handle for its own column, in the column order
            // of initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _issearchkey, Columns.ISSEARCHKEY);
                objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
                objectMapper.MapColumn(ref _fieldseqnum, Columns.FIELDSEQNUM);
            });
        }

        /// <summary>
        /// Takes no action: every column's MaxNumKey is 0 and none is an identity column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("issearchkey", DataType.Integer), new ColumnDefinition("fieldnum", DataType.Integer), new ColumnDefinition("fieldseqnum", DataType.Integer) };
            columns[0].Property = "_issearchkey";
            // issearchkey is not primary, and neither are the other two columns, so unlike
            // volqryproperty this table has no primary column.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_fieldnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_fieldseqnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The index lists issearchkey then fieldseqnum and leaves out fieldnum; IsUnique is
            // not set here, unlike volqryproperty1, which is marked unique.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("volsearchparams1", new ColumnDefinition[] { columns[0], columns[2] }, DbSpace.Default) };
            return new TableDefinition("volsearchparams", columns, indexes, DbSpace.Default, typeof(volsearchparams), "dranerel");
        }

        public static class ColumnNames
        {
            public const string ISSEARCHKEY = "issearchkey";
            public const string FIELDNUM = "fieldnum";
            public const string FIELDSEQNUM = "fieldseqnum";
        }

        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef runs the outer static initializer first if needed, so the handles
            /// are built against a finished definition.
            /// </summary>
            public static readonly IntegerColumn ISSEARCHKEY = DatabaseColumn.Create<IntegerColumn>("issearchkey", volsearchparams._tableDef);
            public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", volsearchparams._tableDef);
            public static readonly IntegerColumn FIELDSEQNUM = DatabaseColumn.Create<IntegerColumn>("fieldseqnum", volsearchparams._tableDef);
            /// <summary>
            /// Groups the three handles in the table's column order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ISSEARCHKEY, FIELDNUM, FIELDSEQNUM });
        }
    }
}
