namespace FenteLor
{
    using System;
    using Meldanix.Data;

    /// <summary>
    /// Maps the wkstndalocation table, which links workstations to data locations. It has three
    /// Integer columns and no primary key.
    /// </summary>
    [Serializable]
    public sealed class wkstndalocation : DataObject
    {
        /// <summary>Static table definition for this object.</summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// dalocnum is the only indexed column. registernum and flags are stored alongside it
        /// without an index.
        /// </summary>
        private long _dalocnum;
        private long _registernum;
        private long _flags;
        /// <summary>Static field to hold the table name for the class</summary>
        private static string _tableName;

        /// <summary>
        /// Get the table definition for the <see cref="wkstndalocation"/>.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties

        public long dalocnum
        {
            get
            {
                return _dalocnum;
            }
            set
            {
                setFieldIfDifferent(ref _dalocnum, value, nameof(dalocnum));
            }
        }

        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent(ref _registernum, value, nameof(registernum));
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }
        #endregion

        #region Table and Column Names
        /// <summary>Gets the descriptive table name that can be used for display.</summary>
        public static string TableName
        {
            get
            {
                // Lazy cache with no lock. Racing threads all store the same type name.
                if (_tableName == null)
                {
                    // Taken from the class name, so renaming the class renames the mapped table.
                    _tableName = typeof(wkstndalocation).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the column constants for each column in the database table.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Bind the table columns with the database object class member variables
            builder.SetMapAction(objectMapper => {
                // All three fields are bound here. A field that is left out would never be loaded
                // or saved, even though it is listed in initTableDef.
                objectMapper.MapColumn(ref _dalocnum, Columns.DALOCNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Sets the primary key for the table to its Max Num Key
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Indicates whether a valid primary key should be generated before or after
        /// creating a new instance of this DataObject. If true, the primary key will be generated 
        /// when the DataObject instance is created.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // No key is generated for this table: SetMaxnumKey is empty and no column is marked
            // primary, so the columns are saved exactly as they were set.
            get
            {
                return false;
            }
        }


        /// <summary>
        /// This method builds a table definition model for the table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // No column is primary and every MaxNumKey is 0, so nothing in this definition asks
            // for a generated key.
            ColumnDefinition[] cols = new ColumnDefinition[] {
                new ColumnDefinition("dalocnum", DataType.Integer) {Property = "_dalocnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("registernum", DataType.Integer) {Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}            };
            // cols[0] is dalocnum. Reordering the column array would move this index onto a
            // different column.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("wkstndalocation1", new ColumnDefinition[] {cols[0]}, DbSpace.Installation)};
            // The table is placed in DbSpace.Installation, while wkstmonitor uses DbSpace.Common.
            return new TableDefinition(TableName, cols
                , indexes, DbSpace.Installation, typeof(wkstndalocation), "dranerel");
        }
        #endregion
        /// <summary>
        /// Typed column handles for queries. They read _tableDef during static initialization, and
        /// each name must match a ColumnDefinition above.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DALOCNUM = DatabaseColumn.Create<IntegerColumn>("dalocnum", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            /// <summary>
            /// IntegerColumn for flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// AllColumns for this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {DALOCNUM, REGISTERNUM, FLAGS});
        }

        /// <summary>
        /// Defined column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// String constants that must stay identical to the column names in initTableDef and
            /// Columns.
            /// </summary>
            public const string DALOCNUM = "dalocnum";
            public const string REGISTERNUM = "registernum";
            public const string FLAGS = "flags";
        }

    }
}
