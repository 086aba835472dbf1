using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// The bwpageprocesstracking class provides a .NET representation of a bwpageprocesstracking datatable; containing columns, indexes
    /// and foreign keys, etc.
    /// </summary>
    [global::System.Serializable]
    public sealed class bwpageprocesstracking : DataObject
    {
        /// <summary>
        /// Integer fields start at 0 and the string and DateTime fields start at the shared schema
        /// defaults. A new row therefore carries those values until it is set or mapped.
        /// </summary>
        private long _itemnum;

        private global::System.DateTime _exportedtimestamp = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private long _itempagenum;

        private long _usagecount;

        /// <summary>
        /// Built once per type during static initialization. Every instance and the nested Columns
        /// class share this one definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled on first read of TableName and then reused.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Returns the shared static definition, so changing it affects every instance of this
        /// type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the itemnum column
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                // Routes the change through setFieldIfDifferent with the column name. The name
                // passed must match ColumnNames.ITEMNUM for the change to be tied to the right
                // column.
                setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// Gets or sets the itempagenum column
        /// </summary>
        public long itempagenum
        {
            get
            {
                return _itempagenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum");
            }
        }

        /// <summary>
        /// Gets or sets the exportedtimestamp column
        /// </summary>
        public global::System.DateTime exportedtimestamp
        {
            get
            {
                return _exportedtimestamp;
            }
            set
            {
                setFieldIfDifferent<global::System.DateTime>(ref _exportedtimestamp, value, "exportedtimestamp");
            }
        }

        /// <summary>
        /// Gets or sets the usagecount column
        /// </summary>
        public long usagecount
        {
            get
            {
                return _usagecount;
            }
            set
            {
                setFieldIfDifferent<long>(ref _usagecount, value, "usagecount");
            }
        }

        /// <summary>
        /// The name of the table associated with this class.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The type name doubles as the table name, so it must stay equal to the name
                    // given in initTableDef. Concurrent first reads all write the same string.
                    _tableName = typeof(bwpageprocesstracking).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Associates instance variables to Data Columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound to its Columns entry by reference, so values read from or
            // written to a row go straight into these private fields.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _exportedtimestamp, Columns.EXPORTEDTIMESTAMP);
                objectMapper.MapColumn(ref _usagecount, Columns.USAGECOUNT);
            });
        }

        /// <summary>
        /// No column here is primary or has a MaxNumKey, so there is no key to hand out and the
        /// caller supplies every value.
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

        /// <summary>
        /// Each Property string must spell a private field exactly as declared. Renaming a field
        /// without updating its string breaks the binding.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("itemnum", DataType.Integer);
            columns[0].Property = "_itemnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("itempagenum", DataType.Integer);
            columns[1].Property = "_itempagenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("exportedtimestamp", DataType.DateTime);
            columns[2].Property = "_exportedtimestamp";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("usagecount", DataType.Integer);
            columns[3].Property = "_usagecount";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // The index on itemnum is not marked unique. Several tracking rows may therefore share
            // one item, one per page number.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("bwpageprocesstracking1", new ColumnDefinition[]
            {
                columns[0]
            }, DbSpace.ONBASE);
            // Lives in the ONBASE space, unlike cache, which lives in DISKMGMT.
            return new TableDefinition("bwpageprocesstracking", columns, indexes, DbSpace.ONBASE, typeof(bwpageprocesstracking), "dranerel");
        }

        public bwpageprocesstracking()
        {
        }

        /// <summary>
        /// Class represents all the columns on the bwpageprocesstracking table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// <para>Gets an IntegerColumn representing the itemnum column.</para>
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the itempagenum column.</para>
            /// </summary>
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMPAGENUM, _tableDef);
            /// <summary>
            /// <para>Gets an DateTimeColumn representing the exportedtimestamp column.</para>
            /// </summary>
            public static readonly DateTimeColumn EXPORTEDTIMESTAMP = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EXPORTEDTIMESTAMP, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the usagecount column.</para>
            /// </summary>
            public static readonly IntegerColumn USAGECOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USAGECOUNT, _tableDef);
            /// <summary>
            /// <para>Gets an AllColumns representing all the columns on the bwpageprocesstracking table.</para>
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, ITEMPAGENUM, EXPORTEDTIMESTAMP, USAGECOUNT);
        }

        /// <summary>
        /// Class represents all the column names on the bwpageprocesstracking table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// <para>The name of the itemnum column.</para>
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// <para>The name of the itempagenum column.</para>
            /// </summary>
            public const string ITEMPAGENUM = "itempagenum";
            /// <summary>
            /// <para>The name of the exportedtimestamp column.</para>
            /// </summary>
            public const string EXPORTEDTIMESTAMP = "exportedtimestamp";
            /// <summary>
            /// <para>The name of the usagecount column.</para>
            /// </summary>
            public const string USAGECOUNT = "usagecount";
        }
    }
}
