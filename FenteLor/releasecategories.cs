using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object that represents the rows in the releasecategories database table.
    /// </summary>
    [Serializable]
    public sealed class releasecategories : DataObject
    {
        private long _relcategorynum;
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
        /// Gets or sets the relcategorynum.
        /// </summary>
        /// <value>
        /// The relcategorynum.
        /// </value>
        public long relcategorynum
        {
            get { return _relcategorynum; }
            set { setFieldIfDifferent(ref _relcategorynum, value, nameof(relcategorynum)); }
        }

        /// <summary>
        /// Starts from the shared default string rather than null.
        /// </summary>
        string _relcategoryname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the relcategoryname.
        /// </summary>
        /// <value>
        /// The relcategoryname.
        /// </value>
        public string relcategoryname
        {
            get { return _relcategoryname; }
            set { setFieldIfDifferent(ref _relcategoryname, value, nameof(relcategoryname)); }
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
                    _tableName = typeof(releasecategories).Name;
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
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _relcategorynum, Columns.RELCATEGORYNUM);
                // Both fields are mapped; an unmapped field would not round-trip.
                objectMapper.MapColumn(ref _relcategoryname, Columns.RELCATEGORYNAME);
            });
        }

        /// <summary>
        /// Sets the maximum numerical key for the data object.
        /// </summary>
        /// <param name="dataSourceName">Data source name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a key that was already assigned is kept and calling
            // this again does nothing.
            if (relcategorynum == 0)
            {
                // The key is drawn from the legacy counter for the given data source instead of
                // the default generator.
                relcategorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RelCategoryNum);
            }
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
            // MaxNumKey is non-zero only on this column, matching the legacy key generation in
            // SetMaxnumKey.
            var relcategorynum = new ColumnDefinition(@"relcategorynum", Meldanix.Data.DataType.Integer)
            {
                Property = @"_relcategorynum",
                IsPrimary = true
                , IsIdentity = false
                , MaxNumKey = 165
            };
            // Names are limited to 50 characters.
            var relcategoryname = new ColumnDefinition(@"relcategoryname", Meldanix.Data.DataType.Char, 50L)
            {
                Property = @"_relcategoryname",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };

            ColumnDefinition[] columns = { relcategorynum, relcategoryname };
            IndexDefinition[] indexDefs = { };
            return new TableDefinition(@"releasecategories", columns, indexDefs, DbSpace.DRANEREL, typeof(releasecategories), "dranerel");
        }

        /// <summary>
        /// The columns associated with the <see cref="releasecategories"/> dataobject.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the relcategorynum column field.
            /// </summary>
            public static readonly IntegerColumn RELCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>(@"relcategorynum", _tableDef);

            /// <summary>
            /// Gets the relcategoryname column field.
            /// </summary>
            public static readonly CharColumn RELCATEGORYNAME = DatabaseColumn.Create<CharColumn>(@"relcategoryname", _tableDef);

            /// <summary>
            /// Gets all database columns as a <see cref="AllColumns"/> object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RELCATEGORYNUM, RELCATEGORYNAME });
        }

        /// <summary>
        /// The column names associated with the <see cref="releasecategories"/> data object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The column name for <see cref="releasecategories.relcategorynum"/>.
            /// </summary>
            public const string RELCATEGORYNUM = @"relcategorynum";

            /// <summary>
            /// The column name for <see cref="releasecategories.relcategoryname"/>.
            /// </summary>
            public const string RELCATEGORYNAME = @"relcategoryname";
        }
    }
}
