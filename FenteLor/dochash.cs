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
    public sealed class dochash : DataObject
    {
        /// <summary>
        /// The public constructor.
        /// </summary>
        public dochash() : base()
        {

        }

        #region internal fields
        /// <summary>
        /// itemnum, docrevnum and filetypenum together form the primary key. Their 0 defaults are
        /// not generated, so callers must set all three before saving.
        /// </summary>
        private long _itemnum;
        private long _docrevnum;
        private long _filetypenum;
        private long _usernum;
        #endregion

        #region internal property backing fields
        /// <summary>
        /// A new row starts with the shared default date, not DateTime.MinValue.
        /// </summary>
        private global::System.DateTime _hashdate = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Starts with the shared default string rather than null, so reading hashdata on a new
        /// instance does not return null unless null is assigned.
        /// </summary>
        private string _hashdata = Default.ONBASE_DEFAULT_STRING;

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
            // The definition is shared by all instances of the type.
            return _tableDef;
        }

        /// <summary>
        /// Builds the TableDefinition with the columns and indexes of this table.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            // Three columns are flagged IsPrimary, making the key composite. None is an identity
            // and MaxNumKey is 0 on all of them, so no key value is produced automatically.
            global::Meldanix.Data.ColumnDefinition[] columns = new global::Meldanix.Data.ColumnDefinition[]
            {
                new global::Meldanix.Data.ColumnDefinition("itemnum", global::Meldanix.Data.DataType.Integer) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("docrevnum", global::Meldanix.Data.DataType.Integer) { Property = "_docrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("filetypenum", global::Meldanix.Data.DataType.Integer) { Property = "_filetypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("usernum", global::Meldanix.Data.DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("hashdate", global::Meldanix.Data.DataType.DateTime) { Property = "_hashdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("hashdata", global::Meldanix.Data.DataType.Char, 250L) { Property = "_hashdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // The index repeats the primary key columns in the same order: positions 0, 1 and 2
            // (itemnum, docrevnum, filetypenum). Reordering the columns array above would change
            // what this index covers.
            global::Meldanix.Data.IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[]
            {
                new global::Meldanix.Data.IndexDefinition("dochash1", new global::Meldanix.Data.ColumnDefinition[] { columns[0], columns[1], columns[2] }, global::Meldanix.Data.DbSpace.Tables)
            };
            // The table name matches the class name, and TableName relies on that. Renaming the
            // class would make the two disagree.
            return new global::Meldanix.Data.TableDefinition("dochash", columns, indexes, global::Meldanix.Data.DbSpace.Tables, typeof(dochash), "dranerel");
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets or sets the ITEMNUM database column
        /// </summary>
        public global::System.Int64 itemnum
        {
            get { return _itemnum; }
            // The name argument must match the column name exactly, because it identifies which
            // column is recorded as changed.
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
        /// Gets or sets the USERNUM database column
        /// </summary>
        public global::System.Int64 usernum
        {
            get { return _usernum; }
            set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        /// <summary>
        /// Gets or sets the HASHDATE database column
        /// </summary>
        public global::System.DateTime hashdate
        {
            get { return _hashdate; }
            set  { base.setFieldIfDifferent(ref _hashdate, value, "hashdate"); }
        }
        /// <summary>
        /// Gets or sets the HASHDATA database column
        /// </summary>
        public string hashdata
        {
            get { return _hashdata; }
            // hashdata is declared as Char with length 250. This setter does not check the length,
            // so longer values reach the data layer unchanged.
            set  { base.setFieldIfDifferent(ref _hashdata, value, "hashdata"); }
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
                // Unsynchronised lazy fill. A race only repeats the same assignment.
                if (_tableName == null)
                {
                    _tableName = typeof(dochash).Name;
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
            // The fields are bound by ref, so values loaded from a row skip setFieldIfDifferent
            // and are not recorded as changes.
            builder.SetMapAction((global::Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _hashdate, Columns.HASHDATE);
                // The order here follows the column list. Keep each field paired with its own
                // Columns entry when adding or removing columns.
                objectMapper.MapColumn(ref _hashdata, Columns.HASHDATA);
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
            /// USERNUM database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn USERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usernum", _tableDef);

            /// <summary>
            /// HASHDATE database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn HASHDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("hashdate", _tableDef);

            /// <summary>
            /// HASHDATA database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.CharColumn HASHDATA = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("hashdata", _tableDef);

            /// <summary>
            /// All columns for this data object type. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { ITEMNUM, DOCREVNUM, FILETYPENUM, USERNUM, HASHDATE, HASHDATA });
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
            /// The database column name for usernum
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// The database column name for hashdate
            /// </summary>
            public const string HASHDATE = "hashdate";
            /// <summary>
            /// The database column name for hashdata
            /// </summary>
            public const string HASHDATA = "hashdata";
        }

        #endregion
        #region NumKey method
        /// <summary>
        /// Sets all primary keys (without an identity column)
        /// that are defined as not-null in the table; none need to be set here.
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
                // Although the table has primary key columns, none needs a generated value here.
                // Callers supply the key values.
                return false;
            }
        }
        #endregion

    }
}
