/*
 * Defines the persisted form of one blaqitemlock row, keyed by three integer columns
 * (blaqprocessnum, batchnum, itemnum) and holding a user number, a date and a workstation number.
 * It has the same fields as blaqbatchlock plus itemnum, and follows the same pattern. initTableDef
 * fills the static TableDefinition at type initialization, the nested Columns class builds typed
 * handles from that definition by name, and InitializeColumns binds each private field to its
 * handle by reference. Setters write only through setFieldIfDifferent, and keys are not generated
 * here, since SetMaxnumKey is empty and each column has MaxNumKey 0.
 */
#pragma warning disable CS108
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class blaqitemlock : DataObject
    {
        private long _blaqprocessnum;
        private long _batchnum;
        /// <summary>
        /// Third of the three columns flagged IsPrimary in initTableDef.
        /// </summary>
        private long _itemnum;
        private long _usernum;
        /// <summary>
        /// Begins at the library's default DateTime constant; the long fields begin at 0.
        /// </summary>
        private DateTime _lockdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _workstationnum;
        /// <summary>
        /// Shared by all instances and assigned by initTableDef before any Columns handle is
        /// created, because Columns reads this field and so forces this class's static initializer
        /// to run first.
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
            // As in the other setters, the field is passed by reference with nameof(itemnum) to
            // setFieldIfDifferent rather than assigned.
            set { setFieldIfDifferent(ref _itemnum,  value, nameof(itemnum)); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum,  value, nameof(usernum)); }
        }

        public DateTime lockdate
        {
            get { return _lockdate; }
            set { setFieldIfDifferent(ref _lockdate,  value, nameof(lockdate)); }
        }

        public long workstationnum
        {
            get { return _workstationnum; }
            set { setFieldIfDifferent(ref _workstationnum,  value, nameof(workstationnum)); }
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
                    // Gives "blaqitemlock", the same text as the table name literal in
                    // initTableDef.
                    _tableName = typeof(blaqitemlock).Name;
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
                    // One MapColumn call per column definition; a column added to initTableDef
                    // also needs a Columns handle and a line here to be bound to a field.
                    objectMapper.MapColumn(ref _blaqprocessnum, Columns.BLAQPROCESSNUM);
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _lockdate, Columns.LOCKDATE);
                    objectMapper.MapColumn(ref _workstationnum, Columns.WORKSTATIONNUM);
                })
                ;
        }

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
            // Constant false; combined with MaxNumKey 0 on every column, this class supplies no
            // key values of its own.
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[] {
                new ColumnDefinition("blaqprocessnum", DataType.Integer) {
                    // The Property text names the private field as a literal, not via nameof, so a
                    // field rename leaves it stale; the first three columns here are flagged
                    // IsPrimary.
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
                new ColumnDefinition("itemnum", DataType.Integer) {
                    Property = "_itemnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("usernum", DataType.Integer) {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("lockdate", DataType.DateTime) {
                    Property = "_lockdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("workstationnum", DataType.Integer) {
                    Property = "_workstationnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // Index blaqitemlock1 lists columns[0], columns[1] and columns[2] by position, the
            // three IsPrimary columns in definition order; inserting a column earlier in the array
            // would shift which columns it covers.
            var indices = new IndexDefinition[] { new IndexDefinition("blaqitemlock1", new ColumnDefinition[] {columns[0]
					, columns[1]
					, columns[2]}, DbSpace.Primary) };
            // The table and its index are both placed in DbSpace.Primary; the type argument ties
            // the definition back to blaqitemlock.
            return new TableDefinition("blaqitemlock", columns, indices, DbSpace.Primary, typeof(blaqitemlock), "dranerel");
        }

        /// <summary>
        /// Handles are created from _tableDef with nameof each property, which equals the column
        /// name in initTableDef; for example, ITEMNUM is created for "itemnum".
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BLAQPROCESSNUM = DatabaseColumn.Create<IntegerColumn>(nameof(blaqprocessnum), _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(nameof(batchnum), _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(nameof(itemnum), _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(nameof(usernum), _tableDef);
            /// <summary>
            /// The DateTime column gets a DateTimeColumn handle; every other column is
            /// DataType.Integer and gets an IntegerColumn.
            /// </summary>
            public static readonly DateTimeColumn LOCKDATE = DatabaseColumn.Create<DateTimeColumn>(nameof(lockdate), _tableDef);
            public static readonly IntegerColumn WORKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>(nameof(workstationnum), _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BLAQPROCESSNUM
				, BATCHNUM
				, ITEMNUM
				, USERNUM
				, LOCKDATE
				, WORKSTATIONNUM
				});
        }

        /// <summary>
        /// Compile-time nameof constants, usable in attributes and switch labels, and identical to
        /// the property names.
        /// </summary>
        public static class ColumnNames
        {
            public const string BLAQPROCESSNUM = nameof(blaqprocessnum);
            public const string BATCHNUM = nameof(batchnum);
            public const string ITEMNUM = nameof(itemnum);
            public const string USERNUM = nameof(usernum);
            public const string LOCKDATE = nameof(lockdate);
            public const string WORKSTATIONNUM = nameof(workstationnum);
        }
    }
}
