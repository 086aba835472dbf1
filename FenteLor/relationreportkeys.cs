using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object that represents the rows in the relationreportkeys database table.
    /// </summary>
    [Serializable]
    public sealed class relationreportkeys : DataObject
    {
        private long _itemtypenum;
        private long _keytypenum;
        private long _reportnum;
        private long _reportflags;
        private long _seqnum;
        private static string _tableName = null;

        /// <summary>
        /// Shared, non-serialized table definition built at type load.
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
            // The property name given here identifies which field changed.
            set { setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum)); }
        }

        /// <summary>
        /// Gets or sets the keytypenum.
        /// </summary>
        /// <value>
        /// The keytypenum.
        /// </value>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, nameof(keytypenum)); }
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
        /// Gets or sets the reportflags.
        /// </summary>
        /// <value>
        /// The reportflags.
        /// </value>
        public long reportflags
        {
            get { return _reportflags; }
            set { setFieldIfDifferent(ref _reportflags, value, nameof(reportflags)); }
        }

        /// <summary>
        /// Gets or sets the seqnum.
        /// </summary>
        /// <value>
        /// The seqnum.
        /// </value>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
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
                    // The table name follows the class name.
                    _tableName = typeof(relationreportkeys).Name;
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
            // Maps each backing field to its column; fields left out here are not persisted.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _reportnum, Columns.REPORTNUM);
                objectMapper.MapColumn(ref _reportflags, Columns.REPORTFLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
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
        /// Four columns are primary here, so a row is identified by itemtypenum, keytypenum,
        /// reportnum and reportflags together; seqnum is the only non-key column.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var itemtypenum = new ColumnDefinition(@"itemtypenum", Meldanix.Data.DataType.Integer)
            {
                Property = @"_itemtypenum",
                IsPrimary = true
                , IsIdentity = false
                , MaxNumKey = 0
            };
            var keytypenum = new ColumnDefinition(@"keytypenum", Meldanix.Data.DataType.Integer)
            {
                Property = @"_keytypenum",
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
            // reportflags is part of the primary key, so two rows that differ only in flags are
            // separate rows.
            var reportflags = new ColumnDefinition(@"reportflags", Meldanix.Data.DataType.Integer)
            {
                Property = @"_reportflags",
                IsPrimary = true
                , IsIdentity = false
                , MaxNumKey = 0
            };
            var seqnum = new ColumnDefinition(@"seqnum", Meldanix.Data.DataType.Integer)
            {
                Property = @"_seqnum",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };

            ColumnDefinition[] columns = { itemtypenum, keytypenum, reportnum, reportflags, seqnum };
            IndexDefinition[] indexDefs = {
                new IndexDefinition(@"relationreportkeys1", new[] { reportnum }, DbSpace.DRANEREL) };
            // Stored in the DRANEREL space.
            return new TableDefinition(@"relationreportkeys", columns, indexDefs, DbSpace.DRANEREL, typeof(relationreportkeys), "dranerel");
        }

        /// <summary>
        /// The columns associated with the <see cref="relationreportkeys"/> dataobject.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the itemtypenum column field.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(@"itemtypenum", _tableDef);

            /// <summary>
            /// Gets the keytypenum column field.
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(@"keytypenum", _tableDef);

            /// <summary>
            /// Gets the reportnum column field.
            /// </summary>
            public static readonly IntegerColumn REPORTNUM = DatabaseColumn.Create<IntegerColumn>(@"reportnum", _tableDef);

            /// <summary>
            /// Gets the reportflags column field.
            /// </summary>
            public static readonly IntegerColumn REPORTFLAGS = DatabaseColumn.Create<IntegerColumn>(@"reportflags", _tableDef);

            /// <summary>
            /// Gets the seqnum column field.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(@"seqnum", _tableDef);

            /// <summary>
            /// Gets all database columns as a <see cref="AllColumns"/> object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, KEYTYPENUM, REPORTNUM, REPORTFLAGS, SEQNUM });
        }

        /// <summary>
        /// The column names associated with the <see cref="relationreportkeys"/> data object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The column name for <see cref="relationreportkeys.itemtypenum"/>.
            /// </summary>
            public const string ITEMTYPENUM = @"itemtypenum";

            /// <summary>
            /// The column name for <see cref="relationreportkeys.keytypenum"/>.
            /// </summary>
            public const string KEYTYPENUM = @"keytypenum";

            /// <summary>
            /// The column name for <see cref="relationreportkeys.reportnum"/>.
            /// </summary>
            public const string REPORTNUM = @"reportnum";

            /// <summary>
            /// The column name for <see cref="relationreportkeys.reportflags"/>.
            /// </summary>
            public const string REPORTFLAGS = @"reportflags";

            /// <summary>
            /// The column name for <see cref="relationreportkeys.seqnum"/>.
            /// </summary>
            public const string SEQNUM = @"seqnum";
        }
    }
}
