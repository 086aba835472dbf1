/*
 * Maps the vnatagtmpltext table onto an object with one field per column: a generated integer
 * primary key and a 64-character text value. The static definition from initTableDef feeds both
 * the Columns handles and GetTableDefinition. InitializeColumns binds the fields to those handles,
 * and SetMaxnumKey fills in the key while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class vnatagtmpltext : DataObject
    {
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        override protected internal TableDefinition GetTableDefinition() { return _tableDef; }

        public static class Columns
        {
            public static readonly IntegerColumn VNATAGTMPLTEXTNUM = DatabaseColumn.Create<IntegerColumn>("vnatagtmpltextnum", _tableDef);
            /// <summary>
            /// CharColumn matches the DataType.Char definition of length 64 in initTableDef.
            /// </summary>
            public static readonly CharColumn VNATAGTEXTVALUE = DatabaseColumn.Create<CharColumn>("vnatagtextvalue", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(VNATAGTMPLTEXTNUM, VNATAGTEXTVALUE);
        }

        public static class ColumnNames
        {
            public const string VNATAGTMPLTEXTNUM = "vnatagtmpltextnum";
            public const string VNATAGTEXTVALUE = "vnatagtextvalue";
        }

        public long vnatagtmpltextnum
        {
            get { return _vnatagtmpltextnum; }
            set { setFieldIfDifferent(ref _vnatagtmpltextnum, value, "vnatagtmpltextnum"); }
        }
        private long _vnatagtmpltextnum;

        public string vnatagtextvalue
        {
            get { return _vnatagtextvalue; }
            set { setFieldIfDifferent(ref _vnatagtextvalue, value, "vnatagtextvalue"); }
        }
        /// <summary>
        /// Starts at the shared default string from Default, so the field holds that value until
        /// the setter runs.
        /// </summary>
        private string _vnatagtextvalue = Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(vnatagtmpltext).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _vnatagtmpltextnum, Columns.VNATAGTMPLTEXTNUM);
                objectMapper.MapColumn(ref _vnatagtextvalue, Columns.VNATAGTEXTVALUE);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the long default, so it marks a key not yet assigned. Example: a new object
            // with vnatagtmpltextnum 0 gets a key from KeyGenerator, while an object already
            // holding 42 keeps it. A second call after a key is set does nothing.
            if (vnatagtmpltextnum == 0)
            {
                // Goes through the property setter, so the new key is stored the same way as any
                // other assignment.
                vnatagtmpltextnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveTagTemplateExtNum);
            }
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
            ColumnDefinition[] columns = new ColumnDefinition[2];
            // IsPrimary marks this as the key column that SetMaxnumKey fills. The generator call
            // itself uses the named LegacyKeys entry, not this MaxNumKey number.
            columns[0] = new ColumnDefinition("vnatagtmpltextnum", DataType.Integer) { Property = "_vnatagtmpltextnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1258 };
            columns[1] = new ColumnDefinition("vnatagtextvalue", DataType.Char, 64L) { Property = "_vnatagtextvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            IndexDefinition[] indexes = new IndexDefinition[1];
            // The unique index on the key column stops two rows from sharing a vnatagtmpltextnum.
            // This table and its index sit in DbSpace.Tables, not DbSpace.Config like the other
            // two.
            indexes[0] = new IndexDefinition("vnatagtmpltext1", new ColumnDefinition[] { columns[0] }, DbSpace.Tables) { IsUnique = true };

            return new TableDefinition("vnatagtmpltext", columns, indexes, DbSpace.Tables, typeof(vnatagtmpltext), "dranerel");
        }
 
        public vnatagtmpltext()
        {
        }
    }
}
