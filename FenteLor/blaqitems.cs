/*
 * Defines the persisted form of one blaqitems row: three integer identifiers (blaqprocessnum,
 * batchnum, itemnum), a 255-character name, and integer status and flags. Unlike the other three
 * classes shown, no column here is flagged IsPrimary; instead initTableDef declares two indexes,
 * one on blaqprocessnum plus batchnum and one on itemnum alone. The static TableDefinition is
 * built at type initialization, the nested Columns class creates typed handles from it, and
 * InitializeColumns binds each private field by reference to its handle. Setters route through
 * setFieldIfDifferent, and no key values are computed here.
 */
#pragma warning disable CS108
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class blaqitems : DataObject
    {
        private long _blaqprocessnum;
        private long _batchnum;
        private long _itemnum;
        /// <summary>
        /// Begins at the library's default string constant; the long fields begin at 0.
        /// </summary>
        private string _itemname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _status;
        private long _flags;
        /// <summary>
        /// Built once by initTableDef during static initialization; GetTableDefinition and the
        /// Columns handles both use this same instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long blaqprocessnum
        {
            get { return _blaqprocessnum; }
            set { setFieldIfDifferent(ref _blaqprocessnum,  value, nameof(blaqprocessnum)); }
        }

        public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent(ref _batchnum,  value, nameof(batchnum)); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum,  value, nameof(itemnum)); }
        }

        public string itemname
        {
            get { return _itemname; }
            // Passes the field by reference with nameof(itemname) to setFieldIfDifferent; the 255
            // in initTableDef is this column's declared width.
            set { setFieldIfDifferent(ref _itemname,  value, nameof(itemname)); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status,  value, nameof(status)); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags,  value, nameof(flags)); }
        }

        /// <summary>
        /// Gets the name of the table for the corresponding object in the database.
        /// </summary>
        /// <value>
        ///   <para>The name of the table.</para>
        /// </value>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Evaluates to "blaqitems", equal to the table name literal in initTableDef.
                    _tableName = typeof(blaqitems).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// This method is called by the OnBase to initialize all of the columns for the object.
        /// </summary>
        /// <param name="builder">The builder where the columns can be added and a mapping action can be created.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder
                .SetMapAction(objectMapper =>
                {
                    // Fields pair with handles explicitly, so this list and Columns need one entry
                    // for each of the six definitions.
                    objectMapper.MapColumn(ref _blaqprocessnum, Columns.BLAQPROCESSNUM);
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _itemname, Columns.ITEMNAME);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                })
                ;
        }

        /// <summary>
        /// Empty, in line with every column having MaxNumKey 0 and IsIdentity false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // nothing to do
        }

        /// <summary>
        ///   <para>Keys that use a datasource.nextqueryvalue need to return true.</para>
        /// </summary>
        /// <value>
        ///   <para>
        ///     <see langword="true" />
        ///     <para>if using non-standard key generation</para>
        ///   </para>
        /// </value>
        public override bool UseNonStandardKeyGeneration
        {
            // Constant false; this class never generates a key value itself.
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[] {
                new ColumnDefinition("blaqprocessnum", DataType.Integer) {
                    // Property names the private field as a string literal, so renaming
                    // _blaqprocessnum also requires editing it; IsPrimary is false for this and
                    // every other column in this table.
                    Property = "_blaqprocessnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("batchnum", DataType.Integer) {
                    Property = "_batchnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemnum", DataType.Integer) {
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemname", DataType.Char, 255) {
                    Property = "_itemname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("status", DataType.Integer) {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Integer) {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // blaqitems1 covers columns[0] and columns[1] (blaqprocessnum, batchnum) and
            // blaqitems2 covers columns[2] (itemnum), both by array position; reordering the
            // columns array would change what each index covers.
            var indices = new IndexDefinition[] { new IndexDefinition("blaqitems1", new ColumnDefinition[] {columns[0]
					, columns[1]}, DbSpace.Primary)
					, new IndexDefinition("blaqitems2", new ColumnDefinition[] {columns[2]}, DbSpace.Primary) };
            // The table name literal matches TableName; the table and both indexes live in
            // DbSpace.Primary.
            return new TableDefinition("blaqitems", columns, indices, DbSpace.Primary, typeof(blaqitems), "dranerel");
        }

        /// <summary>
        /// Handles are created from _tableDef using nameof each property, which matches the column
        /// names written in initTableDef, e.g. "itemname" for ITEMNAME.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BLAQPROCESSNUM = DatabaseColumn.Create<IntegerColumn>(nameof(blaqprocessnum), _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(nameof(batchnum), _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(nameof(itemnum), _tableDef);
            /// <summary>
            /// ITEMNAME is a CharColumn to match DataType.Char in its definition; the rest use
            /// IntegerColumn.
            /// </summary>
            public static readonly CharColumn ITEMNAME = DatabaseColumn.Create<CharColumn>(nameof(itemname), _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(nameof(status), _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(nameof(flags), _tableDef);
            /// <summary>
            /// All lists the six handles in the same order as the definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BLAQPROCESSNUM
				, BATCHNUM
				, ITEMNUM
				, ITEMNAME
				, STATUS
				, FLAGS
				});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants from nameof that equal the property and column names, e.g.
            /// ITEMNUM is "itemnum".
            /// </summary>
            public const string BLAQPROCESSNUM = nameof(blaqprocessnum);
            public const string BATCHNUM = nameof(batchnum);
            public const string ITEMNUM = nameof(itemnum);
            public const string ITEMNAME = nameof(itemname);
            public const string STATUS = nameof(status);
            public const string FLAGS = nameof(flags);
        }
    }
}
