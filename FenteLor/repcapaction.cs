using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object that represents the rows in the repcapaction database table.
    /// </summary>
    [Serializable]
    public sealed class repcapaction : DataObject
    {
        private long _useractionid;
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
        /// Gets or sets the useractionid.
        /// </summary>
        /// <value>
        /// The useractionid.
        /// </value>
        public long useractionid
        {
            get { return _useractionid; }
            set { setFieldIfDifferent(ref _useractionid, value, nameof(useractionid)); }
        }

        /// <summary>
        /// Starts from the shared default string rather than null.
        /// </summary>
        string _actiondescription = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the actiondescription.
        /// </summary>
        /// <value>
        /// The actiondescription.
        /// </value>
        public string actiondescription
        {
            get { return _actiondescription; }
            set { setFieldIfDifferent(ref _actiondescription, value, nameof(actiondescription)); }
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
                    _tableName = typeof(repcapaction).Name;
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
                objectMapper.MapColumn(ref _useractionid, Columns.USERACTIONID);
                objectMapper.MapColumn(ref _actiondescription, Columns.ACTIONDESCRIPTION);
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
            // No column in this table is primary, so the definition declares no key.
            var useractionid = new ColumnDefinition(@"useractionid", Meldanix.Data.DataType.Integer)
            {
                Property = @"_useractionid",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };
            // Descriptions are limited to 200 characters.
            var actiondescription = new ColumnDefinition(@"actiondescription", Meldanix.Data.DataType.Char, 200L)
            {
                Property = @"_actiondescription",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };

            ColumnDefinition[] columns = { useractionid, actiondescription };
            IndexDefinition[] indexDefs = {
                new IndexDefinition(@"repcapaction1", new[] { useractionid }, DbSpace.TXT) };
            // Placed in the TXT space rather than DRANEREL, while still passing "dranerel" as the last
            // argument.
            return new TableDefinition(@"repcapaction", columns, indexDefs, DbSpace.TXT, typeof(repcapaction), "dranerel");
        }

        /// <summary>
        /// The columns associated with the <see cref="repcapaction"/> dataobject.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the useractionid column field.
            /// </summary>
            public static readonly IntegerColumn USERACTIONID = DatabaseColumn.Create<IntegerColumn>(@"useractionid", _tableDef);

            /// <summary>
            /// Gets the actiondescription column field.
            /// </summary>
            public static readonly CharColumn ACTIONDESCRIPTION = DatabaseColumn.Create<CharColumn>(@"actiondescription", _tableDef);

            /// <summary>
            /// Gets all database columns as a <see cref="AllColumns"/> object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERACTIONID, ACTIONDESCRIPTION });
        }

        /// <summary>
        /// The column names associated with the <see cref="repcapaction"/> data object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The column name for <see cref="repcapaction.useractionid"/>.
            /// </summary>
            public const string USERACTIONID = @"useractionid";

            /// <summary>
            /// The column name for <see cref="repcapaction.actiondescription"/>.
            /// </summary>
            public const string ACTIONDESCRIPTION = @"actiondescription";
        }
    }
}
