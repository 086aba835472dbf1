using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Instances of this class represent rows of data
    /// in the database.
    /// </summary>
    [global::System.Serializable]
    public sealed class doclocationstatus : DataObject
    {
        /// <summary>
        /// The public constructor.
        /// </summary>
        public doclocationstatus() : base()
        {

        }

        #region internal fields
        /// <summary>
        /// None of these columns is a primary key and the table has no index, so nothing in the
        /// definition marks two rows as duplicates of each other.
        /// </summary>
        private long _itemnum;
        private long _docrevnum;
        private long _filetypenum;
        private long _pmlocationnum;
        /// <summary>
        /// Starts at 0, like every field here. The class has no non-numeric column and therefore no
        /// shared defaults.
        /// </summary>
        private long _status;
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
            // The single definition built at type initialization is returned for every instance.
            return _tableDef;
        }

        /// <summary>
        /// Builds the TableDefinition with the columns of this table.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            // No column is primary, identity or key-numbered. Updates and deletes have no declared
            // key to locate a single row.
            global::Meldanix.Data.ColumnDefinition[] columns = new global::Meldanix.Data.ColumnDefinition[]
            {
                new global::Meldanix.Data.ColumnDefinition("itemnum", global::Meldanix.Data.DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("docrevnum", global::Meldanix.Data.DataType.Integer) { Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("filetypenum", global::Meldanix.Data.DataType.Integer) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("pmlocationnum", global::Meldanix.Data.DataType.Integer) { Property = "_pmlocationnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("status", global::Meldanix.Data.DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // An empty index array is passed rather than null, so callers iterating the indexes
            // see zero entries. The table name must keep matching the class name, because
            // TableName uses typeof(doclocationstatus).Name.
            return new global::Meldanix.Data.TableDefinition("doclocationstatus", columns, new global::Meldanix.Data.IndexDefinition[0], global::Meldanix.Data.DbSpace.Tables, typeof(doclocationstatus), "dranerel");
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets or sets the ITEMNUM database column
        /// </summary>
        public global::System.Int64 itemnum
        {
            get { return _itemnum; }
            // The name argument must equal the column name used in the definition and in
            // ColumnNames.
            set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        /// <summary>
        /// Gets or sets the DOCREVNUM database column
        /// </summary>
        public global::System.Int64 docrevnum
        {
            get { return _docrevnum; }
            set { base.setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
        }
        /// <summary>
        /// Gets or sets the FILETYPENUM database column
        /// </summary>
        public global::System.Int64 filetypenum
        {
            get { return _filetypenum; }
            set { base.setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }
        /// <summary>
        /// Gets or sets the PMLOCATIONNUM database column
        /// </summary>
        public global::System.Int64 pmlocationnum
        {
            get { return _pmlocationnum; }
            set { base.setFieldIfDifferent(ref _pmlocationnum, value, "pmlocationnum"); }
        }
        /// <summary>
        /// Gets or sets the STATUS database column
        /// </summary>
        public global::System.Int64 status
        {
            get { return _status; }
            set { base.setFieldIfDifferent(ref _status, value, "status"); }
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
                // Not thread-safe by locking, but concurrent first reads write the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(doclocationstatus).Name;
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
            // The fields are written by ref, which bypasses the setters, so a freshly loaded row
            // has no recorded changes.
            builder.SetMapAction((global::Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _pmlocationnum, Columns.PMLOCATIONNUM);
                // Each line here must have a matching field, ColumnDefinition and Columns entry. A
                // column missing from this list is never filled from the row.
                objectMapper.MapColumn(ref _status, Columns.STATUS);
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
            /// ITEMNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn ITEMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// DOCREVNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn DOCREVNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("docrevnum", _tableDef);

            /// <summary>
            /// FILETYPENUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FILETYPENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("filetypenum", _tableDef);

            /// <summary>
            /// PMLOCATIONNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn PMLOCATIONNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("pmlocationnum", _tableDef);

            /// <summary>
            /// STATUS database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn STATUS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("status", _tableDef);

            /// <summary>
            /// All columns for this data object type. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { ITEMNUM, DOCREVNUM, FILETYPENUM, PMLOCATIONNUM, STATUS });
        }

        /// <summary>
        /// A collection of database column names for this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The database column name for itemnum
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// The database column name for docrevnum
            /// </summary>
            public const string DOCREVNUM = "docrevnum";
            /// <summary>
            /// The database column name for filetypenum
            /// </summary>
            public const string FILETYPENUM = "filetypenum";
            /// <summary>
            /// The database column name for pmlocationnum
            /// </summary>
            public const string PMLOCATIONNUM = "pmlocationnum";
            /// <summary>
            /// The database column name for status
            /// </summary>
            public const string STATUS = "status";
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
                // No primary key or identity column exists, so no key generation step applies.
                return false;
            }
        }
        #endregion

    }
}
