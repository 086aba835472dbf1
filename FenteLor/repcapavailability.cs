using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object that represents the rows in the repcapavailability database table.
    /// </summary>
    [Serializable]
    public sealed class repcapavailability : DataObject
    {
        private long _availabilityid;
        private static string _tableName = null;

        /// <summary>
        /// Built once at type load and left out of serialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the definition of the table associated with this item.
        /// </summary>
        /// <returns>The table for this item.</returns>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Gets or sets the availabilityid.
        /// </summary>
        /// <value>
        /// The availabilityid.
        /// </value>
        public long availabilityid
        {
            get { return _availabilityid; }
            set { setFieldIfDifferent(ref _availabilityid, value, nameof(availabilityid)); }
        }

        /// <summary>
        /// Starts from the shared default string rather than null.
        /// </summary>
        string _availabilitydescription = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the availabilitydescription.
        /// </summary>
        /// <value>
        /// The availabilitydescription.
        /// </value>
        public string availabilitydescription
        {
            get { return _availabilitydescription; }
            set { setFieldIfDifferent(ref _availabilitydescription, value, nameof(availabilitydescription)); }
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
                    _tableName = typeof(repcapavailability).Name;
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
            // Maps both fields for reading and writing.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _availabilityid, Columns.AVAILABILITYID);
                objectMapper.MapColumn(ref _availabilitydescription, Columns.AVAILABILITYDESCRIPTION);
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

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // No column is primary, so the definition declares no key; the index below is the only
            // lookup path.
            var availabilityid = new ColumnDefinition(@"availabilityid", Meldanix.Data.DataType.Integer)
            {
                Property = @"_availabilityid",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };
            // Descriptions are limited to 200 characters.
            var availabilitydescription = new ColumnDefinition(@"availabilitydescription", Meldanix.Data.DataType.Char, 200L)
            {
                Property = @"_availabilitydescription",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };

            ColumnDefinition[] columns = { availabilityid, availabilitydescription };
            IndexDefinition[] indexDefs = {
                new IndexDefinition(@"repcapavailability1", new[] { availabilityid }, DbSpace.TXT) };
            // Table and index are in the TXT space, with "dranerel" as the last argument as in the
            // other tables.
            return new TableDefinition(@"repcapavailability", columns, indexDefs, DbSpace.TXT, typeof(repcapavailability), "dranerel");
        }

        /// <summary>
        /// The columns associated with the <see cref="repcapavailability"/> dataobject.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the availabilityid column field.
            /// </summary>
            public static readonly IntegerColumn AVAILABILITYID = DatabaseColumn.Create<IntegerColumn>(@"availabilityid", _tableDef);

            /// <summary>
            /// Gets the availabilitydescription column field.
            /// </summary>
            public static readonly CharColumn AVAILABILITYDESCRIPTION = DatabaseColumn.Create<CharColumn>(@"availabilitydescription", _tableDef);

            /// <summary>
            /// Gets all database columns as a <see cref="AllColumns"/> object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AVAILABILITYID, AVAILABILITYDESCRIPTION });
        }

        /// <summary>
        /// The column names associated with the <see cref="repcapavailability"/> data object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The column name for <see cref="repcapavailability.availabilityid"/>.
            /// </summary>
            public const string AVAILABILITYID = @"availabilityid";

            /// <summary>
            /// The column name for <see cref="repcapavailability.availabilitydescription"/>.
            /// </summary>
            public const string AVAILABILITYDESCRIPTION = @"availabilitydescription";
        }
    }
}
