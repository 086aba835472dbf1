using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object that represents the rows in the relcategoryxug database table.
    /// </summary>
    [Serializable]
    public sealed class relcategoryxug : DataObject
    {
        private long _relcategorynum;
        private long _usergroupnum;
        private long _flags;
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
            // The property name passed here identifies which field changed.
            set { setFieldIfDifferent(ref _relcategorynum, value, nameof(relcategorynum)); }
        }

        /// <summary>
        /// Gets or sets the usergroupnum.
        /// </summary>
        /// <value>
        /// The usergroupnum.
        /// </value>
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, nameof(usergroupnum)); }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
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
                    _tableName = typeof(relcategoryxug).Name;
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
            // Only the three fields mapped here are loaded and saved.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _relcategorynum, Columns.RELCATEGORYNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
            // relcategorynum and usergroupnum together form the key, so each category and user
            // group pair has one flags value.
            var relcategorynum = new ColumnDefinition(@"relcategorynum", Meldanix.Data.DataType.Integer)
            {
                Property = @"_relcategorynum",
                IsPrimary = true
                , IsIdentity = false
                , MaxNumKey = 0
            };
            var usergroupnum = new ColumnDefinition(@"usergroupnum", Meldanix.Data.DataType.Integer)
            {
                Property = @"_usergroupnum",
                IsPrimary = true
                , IsIdentity = false
                , MaxNumKey = 0
            };
            var flags = new ColumnDefinition(@"flags", Meldanix.Data.DataType.Integer)
            {
                Property = @"_flags",
                IsPrimary = false
                , IsIdentity = false
                , MaxNumKey = 0
            };

            ColumnDefinition[] columns = { relcategorynum, usergroupnum, flags };
            // No secondary indexes; access relies on the primary key.
            IndexDefinition[] indexDefs = { };
            return new TableDefinition(@"relcategoryxug", columns, indexDefs, DbSpace.DRANEREL, typeof(relcategoryxug), "dranerel");
        }

        /// <summary>
        /// The columns associated with the <see cref="relcategoryxug"/> dataobject.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the relcategorynum column field.
            /// </summary>
            public static readonly IntegerColumn RELCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>(@"relcategorynum", _tableDef);

            /// <summary>
            /// Gets the usergroupnum column field.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(@"usergroupnum", _tableDef);

            /// <summary>
            /// Gets the flags column field.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(@"flags", _tableDef);

            /// <summary>
            /// Gets all database columns as a <see cref="AllColumns"/> object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RELCATEGORYNUM, USERGROUPNUM, FLAGS });
        }

        /// <summary>
        /// The column names associated with the <see cref="relcategoryxug"/> data object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The column name for <see cref="relcategoryxug.relcategorynum"/>.
            /// </summary>
            public const string RELCATEGORYNUM = @"relcategorynum";

            /// <summary>
            /// The column name for <see cref="relcategoryxug.usergroupnum"/>.
            /// </summary>
            public const string USERGROUPNUM = @"usergroupnum";

            /// <summary>
            /// The column name for <see cref="relcategoryxug.flags"/>.
            /// </summary>
            public const string FLAGS = @"flags";
        }
    }
}
