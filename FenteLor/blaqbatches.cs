/*
 * Defines the persisted form of one blaqbatches row: two integer columns flagged as primary
 * (blaqprocessnum, batchnum), a 200-character name, and integer status and flags. At type
 * initialization initTableDef builds the shared TableDefinition, and the nested Columns class then
 * creates typed column handles from it by name. InitializeColumns supplies a map action that binds
 * each private field by reference to its handle. Setters route every change through
 * setFieldIfDifferent with the property name, and no key values are generated here, since
 * SetMaxnumKey is empty and every column has MaxNumKey 0.
 */
#pragma warning disable CS108
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class blaqbatches : DataObject
    {
        private long _blaqprocessnum;
        private long _batchnum;
        /// <summary>
        /// Begins at the library's default string constant instead of null; the long fields begin
        /// at 0.
        /// </summary>
        private string _batchname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _status;
        private long _flags;
        /// <summary>
        /// Assigned once by initTableDef during static initialization. Columns reads this field, so
        /// using Columns first still runs this class's initializer before the handles are created.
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
            // Each setter passes the field by reference, the new value and nameof the property to
            // setFieldIfDifferent; writing _blaqprocessnum directly skips that call.
            set { setFieldIfDifferent(ref _blaqprocessnum,  value, nameof(blaqprocessnum)); }
        }

        public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent(ref _batchnum,  value, nameof(batchnum)); }
        }

        public string batchname
        {
            get { return _batchname; }
            set { setFieldIfDifferent(ref _batchname,  value, nameof(batchname)); }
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
                    // For this class the result is "blaqbatches", the same text initTableDef
                    // passes as the table name; renaming the class changes this value but not that
                    // literal.
                    _tableName = typeof(blaqbatches).Name;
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
                    // Adding a column takes three matching edits: a ColumnDefinition in
                    // initTableDef, a handle in Columns, and a MapColumn line here.
                    objectMapper.MapColumn(ref _blaqprocessnum, Columns.BLAQPROCESSNUM);
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                    objectMapper.MapColumn(ref _batchname, Columns.BATCHNAME);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                })
                ;
        }

        /// <summary>
        /// Empty, consistent with the definitions below, where every column has MaxNumKey 0 and
        /// IsIdentity false.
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
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[] {
                new ColumnDefinition("blaqprocessnum", DataType.Integer) {
                    // Property is the private field's name as a plain string, so renaming the
                    // field requires editing this text; this column and batchnum are the two
                    // flagged IsPrimary.
                    Property = "_blaqprocessnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("batchnum", DataType.Integer) {
                    Property = "_batchnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("batchname", DataType.Char, 200) {
                    Property = "_batchname",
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
            // The one index, blaqbatches1, covers only columns[0] (blaqprocessnum), not the
            // batchnum half of the primary pair.
            var indices = new IndexDefinition[] { new IndexDefinition("blaqbatches1", new ColumnDefinition[] {columns[0]}, DbSpace.Primary) };
            return new TableDefinition("blaqbatches", columns, indices, DbSpace.Primary, typeof(blaqbatches), "dranerel");
        }

        /// <summary>
        /// Each handle is created from _tableDef using nameof the property, which equals the column
        /// name written in initTableDef, e.g. "batchname"; All lists the five handles in definition
        /// order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BLAQPROCESSNUM = DatabaseColumn.Create<IntegerColumn>(nameof(blaqprocessnum), _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(nameof(batchnum), _tableDef);
            public static readonly CharColumn BATCHNAME = DatabaseColumn.Create<CharColumn>(nameof(batchname), _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(nameof(status), _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(nameof(flags), _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BLAQPROCESSNUM
				, BATCHNUM
				, BATCHNAME
				, STATUS
				, FLAGS
				});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants from nameof, so they follow property renames and can be used
            /// in attributes and switch labels.
            /// </summary>
            public const string BLAQPROCESSNUM = nameof(blaqprocessnum);
            public const string BATCHNUM = nameof(batchnum);
            public const string BATCHNAME = nameof(batchname);
            public const string STATUS = nameof(status);
            public const string FLAGS = nameof(flags);
        }
    }
}
