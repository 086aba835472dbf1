/*
 * Defines the persisted form of one blaqbatchlock row, keyed by the pair blaqprocessnum and
 * batchnum and holding a user number, a date and a workstation number. initTableDef builds the
 * shared TableDefinition when the type is initialized. The nested Columns class derives typed
 * handles from that definition, and InitializeColumns gives the data layer a map action tying each
 * private field to its handle by reference. All setters pass through setFieldIfDifferent, and the
 * class computes no keys: SetMaxnumKey is empty, UseNonStandardKeyGeneration is false and every
 * MaxNumKey is 0, so nothing here fills in the key fields.
 */
#pragma warning disable CS108
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class blaqbatchlock : DataObject
    {
        private long _blaqprocessnum;
        private long _batchnum;
        private long _usernum;
        /// <summary>
        /// lockdate begins at the library's default DateTime constant; the four long fields begin
        /// at 0.
        /// </summary>
        private DateTime _lockdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _workstationnum;
        /// <summary>
        /// Created by initTableDef in the static initializer and handed out by GetTableDefinition,
        /// so every instance shares this one definition.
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
            // Each property reads its backing field directly but writes only through
            // setFieldIfDifferent, passing nameof the property as the name.
            set { setFieldIfDifferent(ref _blaqprocessnum,  value, nameof(blaqprocessnum)); }
        }

        public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent(ref _batchnum,  value, nameof(batchnum)); }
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
                    // Yields "blaqbatchlock", matching the table name literal in initTableDef; the
                    // cached string is reused on later reads.
                    _tableName = typeof(blaqbatchlock).Name;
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
                    // Each call names its handle from Columns, so a field is paired with its
                    // column by handle, not by its position in this list.
                    objectMapper.MapColumn(ref _blaqprocessnum, Columns.BLAQPROCESSNUM);
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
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
            // A constant false; with no identity column and no MaxNumKey set, nothing in this
            // class computes a key value.
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[] {
                new ColumnDefinition("blaqprocessnum", DataType.Integer) {
                    // Property holds the backing field's name as text, which a rename of
                    // _blaqprocessnum would not update; this column and batchnum are both flagged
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
            // Index blaqbatchlock1 spans columns[0] and columns[1], the two IsPrimary columns, by
            // array position; reordering the columns array would change which columns it covers.
            var indices = new IndexDefinition[] { new IndexDefinition("blaqbatchlock1", new ColumnDefinition[] {columns[0]
					, columns[1]}, DbSpace.Primary) };
            // The table name literal equals TableName's computed value; the table and its index
            // both use DbSpace.Primary.
            return new TableDefinition("blaqbatchlock", columns, indices, DbSpace.Primary, typeof(blaqbatchlock), "dranerel");
        }

        public static class Columns
        {
            public static readonly IntegerColumn BLAQPROCESSNUM = DatabaseColumn.Create<IntegerColumn>(nameof(blaqprocessnum), _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(nameof(batchnum), _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(nameof(usernum), _tableDef);
            /// <summary>
            /// LOCKDATE is a DateTimeColumn to match DataType.DateTime in the definition, while the
            /// long fields use IntegerColumn for DataType.Integer.
            /// </summary>
            public static readonly DateTimeColumn LOCKDATE = DatabaseColumn.Create<DateTimeColumn>(nameof(lockdate), _tableDef);
            public static readonly IntegerColumn WORKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>(nameof(workstationnum), _tableDef);
            /// <summary>
            /// All repeats the five handles in the same order as the column definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BLAQPROCESSNUM
				, BATCHNUM
				, USERNUM
				, LOCKDATE
				, WORKSTATIONNUM
				});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Constants produced by nameof, equal to the property and column names, e.g. LOCKDATE
            /// is "lockdate".
            /// </summary>
            public const string BLAQPROCESSNUM = nameof(blaqprocessnum);
            public const string BATCHNUM = nameof(batchnum);
            public const string USERNUM = nameof(usernum);
            public const string LOCKDATE = nameof(lockdate);
            public const string WORKSTATIONNUM = nameof(workstationnum);
        }
    }
}
