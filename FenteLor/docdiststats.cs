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
    public sealed class docdiststats : DataObject
    {
        /// <summary>
        /// The public constructor.
        /// </summary>
        public docdiststats() : base()
        {

        }


        #region internal fields
        /// <summary>
        /// All numeric fields start at 0 until set or mapped from a row.
        /// </summary>
        private long _distributiontype;
        private long _institution;
        private long _totaldocuments;
        #endregion

        #region internal property backing fields
        /// <summary>
        /// Starts at the shared default rather than DateTime.MinValue, so a new unsaved row carries
        /// that value into processdate until it is assigned.
        /// </summary>
        private global::System.DateTime _processdate = Default.ONBASE_DEFAULT_DATETIME;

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
            // Every instance returns the one shared definition built when the type is first
            // initialized.
            return _tableDef;
        }

        /// <summary>
        /// Builds the TableDefinition with the columns and indexes of this table.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            // Array positions matter. The index below refers to columns by position, so reordering
            // this list silently changes which columns the index covers.
            global::Meldanix.Data.ColumnDefinition[] columns = new global::Meldanix.Data.ColumnDefinition[]
            {
                new global::Meldanix.Data.ColumnDefinition("distributiontype", global::Meldanix.Data.DataType.Integer) { Property = "_distributiontype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("institution", global::Meldanix.Data.DataType.Integer) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("processdate", global::Meldanix.Data.DataType.DateTime) { Property = "_processdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new global::Meldanix.Data.ColumnDefinition("totaldocuments", global::Meldanix.Data.DataType.Integer) { Property = "_totaldocuments", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // Key order is processdate, institution, distributiontype (positions 2, 1, 0), which
            // reverses the declaration order. A lookup by date and institution can use the leading
            // part of this key.
            global::Meldanix.Data.IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[]
            {
                new global::Meldanix.Data.IndexDefinition("docdiststats1", new global::Meldanix.Data.ColumnDefinition[] { columns[2], columns[1], columns[0] }, global::Meldanix.Data.DbSpace.Statistics)
            };
            // Both the table and its index are placed in the Statistics space, unlike the other
            // document tables, which use Tables. The table name must stay equal to the class name,
            // because TableName derives from typeof(docdiststats).Name.
            return new global::Meldanix.Data.TableDefinition("docdiststats", columns, indexes, global::Meldanix.Data.DbSpace.Statistics, typeof(docdiststats), "dranerel");
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets or sets the DISTRIBUTIONTYPE database column
        /// </summary>
        public global::System.Int64 distributiontype
        {
            get { return _distributiontype; }
            // The string passed here must match the column name in ColumnDefinition and
            // ColumnNames. A mismatch would record the change under a name no column has.
            set { base.setFieldIfDifferent(ref _distributiontype, value, "distributiontype"); }
        }
        /// <summary>
        /// Gets or sets the INSTITUTION database column
        /// </summary>
        public global::System.Int64 institution
        {
            get { return _institution; }
            set { base.setFieldIfDifferent(ref _institution, value, "institution"); }
        }
        /// <summary>
        /// Gets or sets the PROCESSDATE database column
        /// </summary>
        public global::System.DateTime processdate
        {
            get { return _processdate; }
            set  { base.setFieldIfDifferent(ref _processdate, value, "processdate"); }
        }

        /// <summary>
        /// Gets or sets the TOTALDOCUMENTS database column
        /// </summary>
        public global::System.Int64 totaldocuments
        {
            get { return _totaldocuments; }
            set { base.setFieldIfDifferent(ref _totaldocuments, value, "totaldocuments"); }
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
                // This lazy fill is not locked. Concurrent first reads may each assign, but they
                // all write the same string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(docdiststats).Name;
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
            // The mapper writes the backing fields directly by ref. Loading a row therefore
            // bypasses setFieldIfDifferent and does not mark the fields as changed.
            builder.SetMapAction((global::Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                // Each MapColumn call pairs a field with its Columns entry. Adding a column needs
                // a field, a ColumnDefinition, a Columns entry and a line here, all kept in step.
                objectMapper.MapColumn(ref _distributiontype, Columns.DISTRIBUTIONTYPE);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _processdate, Columns.PROCESSDATE);
                objectMapper.MapColumn(ref _totaldocuments, Columns.TOTALDOCUMENTS);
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
            /// DISTRIBUTIONTYPE database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn DISTRIBUTIONTYPE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("distributiontype", _tableDef);

            /// <summary>
            /// INSTITUTION database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn INSTITUTION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("institution", _tableDef);

            /// <summary>
            /// PROCESSDATE database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn PROCESSDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("processdate", _tableDef);

            /// <summary>
            /// TOTALDOCUMENTS database column. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn TOTALDOCUMENTS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("totaldocuments", _tableDef);

            /// <summary>
            /// All columns for this data object type. Shared instance.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { DISTRIBUTIONTYPE, INSTITUTION, PROCESSDATE, TOTALDOCUMENTS });
        }

        /// <summary>
        /// A collection of database column names for this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The database column name for distributiontype
            /// </summary>
            public const string DISTRIBUTIONTYPE = "distributiontype";
            /// <summary>
            /// The database column name for institution
            /// </summary>
            public const string INSTITUTION = "institution";
            /// <summary>
            /// The database column name for processdate
            /// </summary>
            public const string PROCESSDATE = "processdate";
            /// <summary>
            /// The database column name for totaldocuments
            /// </summary>
            public const string TOTALDOCUMENTS = "totaldocuments";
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
                // No column is an identity or a primary key, so the data layer has no key for this
                // table to fill in before an insert.
                return false;
            }
        }
        #endregion

    }
}
