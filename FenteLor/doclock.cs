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
    public sealed class doclock : DataObject
    {
        /// <summary>
        /// The public constructor.
        /// </summary>
        public doclock() : base()
        {

        }

        #region internal fields
        /// <summary>
        /// All numeric fields start at 0. The declaration order here differs from the column order
        /// in initTableDef, which is the one that matters for index positions.
        /// </summary>
        private long _itemnum;
        private long _usernum;
        private long _foldernum;
        private long _lockreason;
        #endregion

        #region internal property backing fields
        /// <summary>
        /// A new lock row starts with the shared default date until datelocked is set.
        /// </summary>
        private global::System.DateTime _datelocked = Default.ONBASE_DEFAULT_DATETIME;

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
            // The definition is shared across all instances.
            return _tableDef;
        }

        /// <summary>
        /// Builds the TableDefinition with the columns and indexes of this table.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            // The column order is itemnum, datelocked, usernum, foldernum, lockreason. The index
            // below uses position 0, so itemnum must stay first or the index moves to another
            // column.
            global::Meldanix.Data.ColumnDefinition[] columns = new global::Meldanix.Data.ColumnDefinition[]
            {
                new global::Meldanix.Data.ColumnDefinition("itemnum", global::Meldanix.Data.DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("datelocked", global::Meldanix.Data.DataType.DateTime) { Property = "_datelocked", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("usernum", global::Meldanix.Data.DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("foldernum", global::Meldanix.Data.DataType.Integer) { Property = "_foldernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("lockreason", global::Meldanix.Data.DataType.Integer) { Property = "_lockreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // doclock1 covers itemnum alone and no column is primary. The definition does not stop
            // several rows from sharing one itemnum.
            global::Meldanix.Data.IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[]
            {
                new global::Meldanix.Data.IndexDefinition("doclock1", new global::Meldanix.Data.ColumnDefinition[] { columns[0] }, global::Meldanix.Data.DbSpace.Tables)
            };
            // The table name string and the class name must stay equal, because TableName derives
            // from the class name.
            return new global::Meldanix.Data.TableDefinition("doclock", columns, indexes, global::Meldanix.Data.DbSpace.Tables, typeof(doclock), "dranerel");
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets or sets the ITEMNUM database column
        /// </summary>
        public global::System.Int64 itemnum
        {
            get { return _itemnum; }
            set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        /// <summary>
        /// Gets or sets the DATELOCKED database column
        /// </summary>
        public global::System.DateTime datelocked
        {
            get { return _datelocked; }
            // The name argument must match the datelocked column name for the change to be
            // recorded against it.
            set  { base.setFieldIfDifferent(ref _datelocked, value, "datelocked"); }
        }
        /// <summary>
        /// Gets or sets the USERNUM database column
        /// </summary>
        public global::System.Int64 usernum
        {
            get { return _usernum; }
            set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        /// <summary>
        /// Gets or sets the FOLDERNUM database column
        /// </summary>
        public global::System.Int64 foldernum
        {
            get { return _foldernum; }
            set { base.setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
        }
        /// <summary>
        /// Gets or sets the LOCKREASON database column
        /// </summary>
        public global::System.Int64 lockreason
        {
            get { return _lockreason; }
            set { base.setFieldIfDifferent(ref _lockreason, value, "lockreason"); }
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
                // Lazy, unlocked fill. Racing first reads assign the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(doclock).Name;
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
            // The mapper writes the backing fields by ref, so loading does not pass through
            // setFieldIfDifferent.
            builder.SetMapAction((global::Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                // The mapping order follows the column definitions. Each field must pair with its
                // own Columns entry.
                objectMapper.MapColumn(ref _datelocked, Columns.DATELOCKED);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _lockreason, Columns.LOCKREASON);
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
            /// DATELOCKED database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn DATELOCKED = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("datelocked", _tableDef);

            /// <summary>
            /// USERNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn USERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usernum", _tableDef);

            /// <summary>
            /// FOLDERNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FOLDERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("foldernum", _tableDef);

            /// <summary>
            /// LOCKREASON database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn LOCKREASON = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("lockreason", _tableDef);

            /// <summary>
            /// All columns for this data object type. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { ITEMNUM, DATELOCKED, USERNUM, FOLDERNUM, LOCKREASON });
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
            /// The database column name for datelocked
            /// </summary>
            public const string DATELOCKED = "datelocked";
            /// <summary>
            /// The database column name for usernum
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// The database column name for foldernum
            /// </summary>
            public const string FOLDERNUM = "foldernum";
            /// <summary>
            /// The database column name for lockreason
            /// </summary>
            public const string LOCKREASON = "lockreason";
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
                // No primary key or identity column is defined, so there is nothing to generate
                // before an insert.
                return false;
            }
        }
        #endregion

    }
}
