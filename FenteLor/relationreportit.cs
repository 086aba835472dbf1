using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object that represents the rows in the relationreportit database table.
    /// </summary>
    [Serializable]
    public sealed class relationreportit : DataObject
    {
        private long _itemtypenum;
        private long _reportnum;
        private long _tickdays;
        private long _waitdays;
        private static string _tableName = null;

        /// <summary>
        /// The table definition is built once when the class is first initialized and shared by
        /// every instance; it is excluded from serialization so only row values are carried.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the definition of the table associated with this item.
        /// </summary>
        /// <returns>The table for this item.</returns>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Gets or sets the itemtypenum.
        /// </summary>
        /// <value>
        /// The itemtypenum.
        /// </value>
        public long itemtypenum
        {
            get { return _itemtypenum; }
            // setFieldIfDifferent takes the property name, so renaming the property changes the
            // field name the base class is told about.
            set { setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum)); }
        }

        /// <summary>
        /// Gets or sets the reportnum.
        /// </summary>
        /// <value>
        /// The reportnum.
        /// </value>
        public long reportnum
        {
            get { return _reportnum; }
            set { setFieldIfDifferent(ref _reportnum, value, nameof(reportnum)); }
        }

        /// <summary>
        /// Gets or sets the tickdays.
        /// </summary>
        /// <value>
        /// The tickdays.
        /// </value>
        public long tickdays
        {
            get { return _tickdays; }
            set { setFieldIfDifferent(ref _tickdays, value, nameof(tickdays)); }
        }

        /// <summary>
        /// Gets or sets the waitdays.
        /// </summary>
        /// <value>
        /// The waitdays.
        /// </value>
        public long waitdays
        {
            get { return _waitdays; }
            set { setFieldIfDifferent(ref _waitdays, value, nameof(waitdays)); }
        }

        /// <summary>
        /// String fields start from the shared default rather than null, so a new row has a defined
        /// value before anything is assigned.
        /// </summary>
        string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the keyvaluechar.
        /// </summary>
        /// <value>
        /// The keyvaluechar.
        /// </value>
        public string keyvaluechar
        {
            get { return _keyvaluechar; }
            set { setFieldIfDifferent(ref _keyvaluechar, value, nameof(keyvaluechar)); }
        }

        /// <summary>
        /// Gets the name of the table to store the data object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name comes from the class name, so renaming the class changes the
                    // table this object maps to.
                    _tableName = typeof(relationreportit).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the columns of a data object.  Expects a <see cref="DatabaseColumnBuilder"/>
        /// as a parameter to provide the database columns.
        /// </summary>
        /// <param name="builder">Object used to create the database column.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each mapping pairs a backing field by reference with its column; a field missing
            // here is neither read from nor written to the database.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _reportnum, Columns.REPORTNUM);
                objectMapper.MapColumn(ref _tickdays, Columns.TICKDAYS);
                objectMapper.MapColumn(ref _waitdays, Columns.WAITDAYS);
                // keyvaluechar is mapped like the numeric fields even though it is declared apart
                // from them.
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
            });
        }

        /// <summary>
        /// Sets the maximum numerical key for the data object.
        /// </summary>
        /// <param name="dataSourceName">Data source name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating whether or not to bypass the default key generation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if use non standard key generation; otherwise, <c>false</c>.
        /// </value>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs during static initialization, before the Columns class can read _tableDef.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // itemtypenum and reportnum are both marked primary, so together they form the key;
            // neither is an identity column and MaxNumKey stays 0, so no key is generated for
            // them.
            var itemtypenum = new ColumnDefinition(@"itemtypenum", Meldanix.Data.DataType.Integer)
            {
                Property = @"_itemtypenum",
                IsPrimary = true
                , IsIdentity = false
                , MaxNumKey = 0
            };
            var reportnum = new ColumnDefinition(@"reportnum", Meldanix.Data.DataType.Integer)
            {
                Property = @"_reportnum",
                IsPrimary = true
                , IsIdentity = false
                , MaxNumKey = 0
            };
            var tickdays = new ColumnDefinition(@"tickdays", Meldanix.Data.DataType.Integer)
            {
                Property = @"_tickdays",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };
            var waitdays = new ColumnDefinition(@"waitdays", Meldanix.Data.DataType.Integer)
            {
                Property = @"_waitdays",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };
            // Character column sized 250; values longer than this do not fit the column.
            var keyvaluechar = new ColumnDefinition(@"keyvaluechar", Meldanix.Data.DataType.Char, 250L)
            {
                Property = @"_keyvaluechar",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };

            ColumnDefinition[] columns = { itemtypenum, reportnum, tickdays, waitdays, keyvaluechar };
            IndexDefinition[] indexDefs = {
                new IndexDefinition(@"relationreportit1", new[] { reportnum, itemtypenum, keyvaluechar }, DbSpace.DRANEREL) };
            // Table and index are both placed in the DRANEREL space.
            return new TableDefinition(@"relationreportit", columns, indexDefs, DbSpace.DRANEREL, typeof(relationreportit), "dranerel");
        }

        /// <summary>
        /// The columns associated with the <see cref="relationreportit"/> dataobject.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the itemtypenum column field.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(@"itemtypenum", _tableDef);

            /// <summary>
            /// Gets the reportnum column field.
            /// </summary>
            public static readonly IntegerColumn REPORTNUM = DatabaseColumn.Create<IntegerColumn>(@"reportnum", _tableDef);

            /// <summary>
            /// Gets the tickdays column field.
            /// </summary>
            public static readonly IntegerColumn TICKDAYS = DatabaseColumn.Create<IntegerColumn>(@"tickdays", _tableDef);

            /// <summary>
            /// Gets the waitdays column field.
            /// </summary>
            public static readonly IntegerColumn WAITDAYS = DatabaseColumn.Create<IntegerColumn>(@"waitdays", _tableDef);

            /// <summary>
            /// Gets the keyvaluechar column field.
            /// </summary>
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>(@"keyvaluechar", _tableDef);

            /// <summary>
            /// Gets all database columns as a <see cref="AllColumns"/> object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, REPORTNUM, TICKDAYS, WAITDAYS, KEYVALUECHAR });
        }

        /// <summary>
        /// The column names associated with the <see cref="relationreportit"/> data object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The column name for <see cref="relationreportit.itemtypenum"/>.
            /// </summary>
            public const string ITEMTYPENUM = @"itemtypenum";

            /// <summary>
            /// The column name for <see cref="relationreportit.reportnum"/>.
            /// </summary>
            public const string REPORTNUM = @"reportnum";

            /// <summary>
            /// The column name for <see cref="relationreportit.tickdays"/>.
            /// </summary>
            public const string TICKDAYS = @"tickdays";

            /// <summary>
            /// The column name for <see cref="relationreportit.waitdays"/>.
            /// </summary>
            public const string WAITDAYS = @"waitdays";

            /// <summary>
            /// The column name for <see cref="relationreportit.keyvaluechar"/>.
            /// </summary>
            public const string KEYVALUECHAR = @"keyvaluechar";
        }
    }
}
