using Meldanix.Data;
using System;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// DataObject for eismbmsgtypemapping
    /// </summary>
    [Serializable()]
    public sealed class eismbmsgtypemapping : DataObject
    {
        #region Static Members

        /// <summary>
        /// The Columns class below reads _tableDef, so the field initializer on the next line must
        /// stay in place. It builds the definition before any column is created from it.
        /// </summary>
        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column constants for eismbmsgtypemapping
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Defines the IntegerColumn eismbmsgtypmapnum in table "eismbmsgtypemapping" that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public static readonly IntegerColumn EISMBMSGTYPMAPNUM = DatabaseColumn.Create<IntegerColumn>("eismbmsgtypmapnum", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn eismsgtypenum in table "eismbmsgtypemapping" that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public static readonly IntegerColumn EISMSGTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgtypenum", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn mapdatablobnum in table "eismbmsgtypemapping" that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public static readonly IntegerColumn MAPDATABLOBNUM = DatabaseColumn.Create<IntegerColumn>("mapdatablobnum", _tableDef);

            /// <summary>
            /// Defines the CharColumn mappingname in table "eismbmsgtypemapping" that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public static readonly CharColumn MAPPINGNAME = DatabaseColumn.Create<CharColumn>("mappingname", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn flags in table "eismbmsgtypemapping" that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// AllColumns struct used to get all columns for an object
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EISMBMSGTYPMAPNUM, EISMSGTYPENUM, MAPDATABLOBNUM, MAPPINGNAME, FLAGS
            });
        }

        /// <summary>
        /// ColumnNames constants for eismbmsgtypemapping
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Defines the string eismbmsgtypmapnum in table eismbmsgtypemapping that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public const string EISMBMSGTYPMAPNUM = "eismbmsgtypmapnum";

            /// <summary>
            /// Defines the string eismsgtypenum in table eismbmsgtypemapping that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public const string EISMSGTYPENUM = "eismsgtypenum";

            /// <summary>
            /// Defines the string mapdatablobnum in table eismbmsgtypemapping that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public const string MAPDATABLOBNUM = "mapdatablobnum";

            /// <summary>
            /// Defines the string mappingname in table eismbmsgtypemapping that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public const string MAPPINGNAME = "mappingname";

            /// <summary>
            /// Defines the string flags in table eismbmsgtypemapping that is one of the columns for object "eismbmsgtypemapping"
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// TableName constant for table eismbmsgtypemapping
        /// </summary>
        public static string TableName
        {
            get
            {
                // The cached name equals the class name. It matches the "eismbmsgtypemapping"
                // string in initTableDef only while both are kept the same.
                if(_tableName == null){ _tableName = typeof(eismbmsgtypemapping).Name; }
                return _tableName;
            }
        }

        #endregion Static Members

        #region Database Setup

        /// <summary>
        /// Builds the table definition for the object eismbmsgtypemapping
        /// </summary>
        /// <returns></returns>
        internal static TableDefinition initTableDef()
        {
            // The key column must stay first, because the unique index is built from columns[0].
            // Each second argument must name a declared private field exactly. The eismsgtypenum
            // column holds the number of an eismbmsgtype row, but no index or constraint here
            // enforces that link.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                DefineColumn(new ColumnDefinition("eismbmsgtypmapnum", DataType.Integer), "_eismbmsgtypmapnum", true, 1121),
                DefineColumn(new ColumnDefinition("eismsgtypenum", DataType.Integer), "_eismsgtypenum"),
                DefineColumn(new ColumnDefinition("mapdatablobnum", DataType.Integer), "_mapdatablobnum"),
                DefineColumn(new ColumnDefinition("mappingname", DataType.Char, 250L), "_mappingname"),
                DefineColumn(new ColumnDefinition("flags", DataType.Integer), "_flags")
            };

            // Uniqueness applies only to eismbmsgtypmapnum. Several mappings may point at the same
            // eismsgtypenum, and even the same mappingname is not rejected here.
            IndexDefinition primaryIndex = new IndexDefinition("eismbmsgtypemapping1", new ColumnDefinition[] { columns[0] }, DbSpace.Configuration);
            primaryIndex.IsUnique = true;

            // The table and its index both live in DbSpace.Configuration, matching eismbmsgtype.
            // The trailing "dranerel" argument is passed through unchanged.
            return new TableDefinition("eismbmsgtypemapping", columns, new IndexDefinition[] { primaryIndex }, DbSpace.Configuration, typeof(eismbmsgtypemapping), "dranerel");
        }

        /// <summary>
        /// Sets the mapping details of a column definition
        /// </summary>
        private static ColumnDefinition DefineColumn(ColumnDefinition column, string property, bool isPrimary = false, int maxNumKey = 0)
        {
            column.Property = property;
            column.IsPrimary = isPrimary;
            // Identity is always off, so the key must be set by SetMaxnumKey before insert.
            column.IsIdentity = false;
            column.MaxNumKey = maxNumKey;
            return column;
        }

        /// <summary>
        /// Returns the table definition for the object eismbmsgtypemapping
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Defines which properties of this object are mapped to columns in the table
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are mapped by ref, which bypasses setFieldIfDifferent on load. Each
            // column defined above needs a line here.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _eismbmsgtypmapnum, Columns.EISMBMSGTYPMAPNUM);
                objectMapper.MapColumn(ref _eismsgtypenum, Columns.EISMSGTYPENUM);
                objectMapper.MapColumn(ref _mapdatablobnum, Columns.MAPDATABLOBNUM);
                objectMapper.MapColumn(ref _mappingname, Columns.MAPPINGNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generates primary keys for an object based on what database these values are being saved to
        /// This functionally has been moved to the KeyGenerator class, but this was left for legacy purposes
        /// </summary>
        /// <param name="dataSourceName">The database these values are being saved to</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero key means unassigned, and a set key is never replaced. Repeated calls before
            // saving therefore use only one generated key.
            if(eismbmsgtypmapnum == 0)
            {
                // This uses its own legacy key counter, separate from the one eismbmsgtype uses.
                // The two tables' numbers are independent and may overlap.
                eismbmsgtypmapnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISMessageBrokerMessageTypeMapNum);
            }
        }

        /// <summary>
        /// True if the primary key for this table is not an increasing int.
        /// This functionally has been moved to the KeyGenerator class, but this was left for legacy purposes
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        { 
            // Always false, so this table uses ordinary increasing integer keys.
            get{ return false; }
        }

        #endregion Database Setup

        #region Table Definition Variables

        /// <summary>
        /// All numbers start at 0. For the key, that means "generate on save". For eismsgtypenum
        /// and mapdatablobnum, it is stored as is when left unset.
        /// </summary>
        private long _eismbmsgtypmapnum;
        private long _eismsgtypenum;
        private long _mapdatablobnum;
        private long _flags;
        /// <summary>
        /// mappingname starts at the library default string rather than null.
        /// </summary>
        private string _mappingname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion Table Defaults

        #region Properties

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long eismbmsgtypmapnum
        {
            get { return _eismbmsgtypmapnum; }
            set { setFieldIfDifferent(ref _eismbmsgtypmapnum, value, "eismbmsgtypmapnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long eismsgtypenum
        {
            get { return _eismsgtypenum; }
            set { setFieldIfDifferent(ref _eismsgtypenum, value, "eismsgtypenum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long mapdatablobnum
        {
            get { return _mapdatablobnum; }
            set { setFieldIfDifferent(ref _mapdatablobnum, value, "mapdatablobnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public string mappingname
        {
            get { return _mappingname; }
            set { setFieldIfDifferent(ref _mappingname, value, "mappingname"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Default constructor for a eismbmsgtypemapping
        /// </summary>
        public eismbmsgtypemapping()
        {
        }

        #endregion // Constructors
    }
}
