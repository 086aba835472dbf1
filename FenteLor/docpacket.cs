using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Instances of this class represent rows of data
    /// in the database.
    /// </summary>
    [global::System.Serializable]
    public sealed class docpacket : DataObject
    {
        /// <summary>
        /// The public constructor.
        /// </summary>
        public docpacket() : base()
        {

        }

        #region internal fields
        /// <summary>
        /// None of these columns is a primary key. Both indexes below are single-column and are not
        /// marked unique in the definition.
        /// </summary>
        private long _packetitemnum;
        private long _primaryitemnum;
        private long _docpackettmplnum;
        private long _flags;
        #endregion

        #region internal property backing fields
        /// <summary>
        /// A new packet row starts with the shared default date until timestamp is set.
        /// </summary>
        private global::System.DateTime _timestamp = Default.ONBASE_DEFAULT_DATETIME;

#endregion

        #region TableDefinition access method
        // backing field for TableDefinition property

        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the TableDefinition object of this df object
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Every instance returns the same shared definition.
            return _tableDef;
        }

        /// <summary>
        /// Builds the TableDefinition with the columns and indexes of this table.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            // Positions matter. packetitemnum is 0 and docpackettmplnum is 2, and the indexes
            // below refer to those positions, so inserting or reordering columns would redirect
            // them.
            global::Meldanix.Data.ColumnDefinition[] columns = new global::Meldanix.Data.ColumnDefinition[]
            {
                new global::Meldanix.Data.ColumnDefinition("packetitemnum", global::Meldanix.Data.DataType.Integer) { Property = "_packetitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("primaryitemnum", global::Meldanix.Data.DataType.Integer) { Property = "_primaryitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("docpackettmplnum", global::Meldanix.Data.DataType.Integer) { Property = "_docpackettmplnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("timestamp", global::Meldanix.Data.DataType.DateTime) { Property = "_timestamp", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // There are two separate single-column indexes, one on packetitemnum and one on
            // docpackettmplnum, rather than a composite key. primaryitemnum has no index here.
            global::Meldanix.Data.IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[]
            {
                new global::Meldanix.Data.IndexDefinition("docpacket1", new global::Meldanix.Data.ColumnDefinition[] { columns[0] }, global::Meldanix.Data.DbSpace.Tables),
                new global::Meldanix.Data.IndexDefinition("docpacket2", new global::Meldanix.Data.ColumnDefinition[] { columns[2] }, global::Meldanix.Data.DbSpace.Tables)
            };
            // The table name must match the class name, because TableName comes from
            // typeof(docpacket).Name.
            return new global::Meldanix.Data.TableDefinition("docpacket", columns, indexes, global::Meldanix.Data.DbSpace.Tables, typeof(docpacket), "dranerel");
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets or sets the PACKETITEMNUM database column
        /// </summary>
        public global::System.Int64 packetitemnum
        {
            get { return _packetitemnum; }
            set { base.setFieldIfDifferent(ref _packetitemnum, value, "packetitemnum"); }
        }
        /// <summary>
        /// Gets or sets the PRIMARYITEMNUM database column
        /// </summary>
        public global::System.Int64 primaryitemnum
        {
            get { return _primaryitemnum; }
            set { base.setFieldIfDifferent(ref _primaryitemnum, value, "primaryitemnum"); }
        }
        /// <summary>
        /// Gets or sets the DOCPACKETTMPLNUM database column
        /// </summary>
        public global::System.Int64 docpackettmplnum
        {
            get { return _docpackettmplnum; }
            set { base.setFieldIfDifferent(ref _docpackettmplnum, value, "docpackettmplnum"); }
        }
        /// <summary>
        /// Gets or sets the TIMESTAMP database column
        /// </summary>
        public global::System.DateTime timestamp
        {
            get { return _timestamp; }
            set  { base.setFieldIfDifferent(ref _timestamp, value, "timestamp"); }
        }
        /// <summary>
        /// Gets or sets the FLAGS database column
        /// </summary>
        public global::System.Int64 flags
        {
            get { return _flags; }
            // flags is held as a 64-bit integer and stored whole. This setter does not interpret
            // or check individual bits.
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion

        #region TableName property
        private static string _tableName = null;
        /// <summary>
        /// The name of the database table mapped to this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Unsynchronised lazy fill. Concurrent first reads store the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(docpacket).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns method
        /// <summary>
        /// Initializes the <see cref="DatabaseColumn"/>s of this <see cref="DataObject"/> type.
        /// </summary>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder"/></param>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The fields are written by ref, which skips the change-tracking setters when a row is
            // loaded.
            builder.SetMapAction((global::Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _packetitemnum, Columns.PACKETITEMNUM);
                objectMapper.MapColumn(ref _primaryitemnum, Columns.PRIMARYITEMNUM);
                objectMapper.MapColumn(ref _docpackettmplnum, Columns.DOCPACKETTMPLNUM);
                // timestamp is mapped through a DateTimeColumn. Its Columns entry must stay a
                // DateTimeColumn to match the DateTime field passed by ref.
                objectMapper.MapColumn(ref _timestamp, Columns.TIMESTAMP);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        #region Columns class

        /// <summary>
        /// A collection of all <see cref="DatabaseColumn"/>s for this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// PACKETITEMNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn PACKETITEMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("packetitemnum", _tableDef);

            /// <summary>
            /// PRIMARYITEMNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn PRIMARYITEMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("primaryitemnum", _tableDef);

            /// <summary>
            /// DOCPACKETTMPLNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn DOCPACKETTMPLNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("docpackettmplnum", _tableDef);

            /// <summary>
            /// TIMESTAMP database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn TIMESTAMP = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("timestamp", _tableDef);

            /// <summary>
            /// FLAGS database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All columns for this data object type. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { PACKETITEMNUM, PRIMARYITEMNUM, DOCPACKETTMPLNUM, TIMESTAMP, FLAGS });
        }

        /// <summary>
        /// A collection of database column names for this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The database column name for packetitemnum
            /// </summary>
            public const string PACKETITEMNUM = "packetitemnum";
            /// <summary>
            /// The database column name for primaryitemnum
            /// </summary>
            public const string PRIMARYITEMNUM = "primaryitemnum";
            /// <summary>
            /// The database column name for docpackettmplnum
            /// </summary>
            public const string DOCPACKETTMPLNUM = "docpackettmplnum";
            /// <summary>
            /// The database column name for timestamp
            /// </summary>
            public const string TIMESTAMP = "timestamp";
            /// <summary>
            /// The database column name for flags
            /// </summary>
            public const string FLAGS = "flags";
        }

        #endregion
        #region NumKey method
        /// <summary>
        /// Sets all primary keys (without an identity column)
        /// that are defined as not-null in the table; this table has none.
        /// </summary>
        /// <param name="dataSourceName">The DataSource name of the Database to obtain key from</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false since there are no not-null non-identity keys in the table
        /// that need to be initialized
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // No column is primary or identity, so no key value is generated for this table.
                return false;
            }
        }
        #endregion

    }
}
