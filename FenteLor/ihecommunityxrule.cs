namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;

    /// <summary>
    /// Maps one row linking a community to a rule and a classification scheme. Its key is composite
    /// and never generated.
    /// </summary>
    [System.Serializable()]
    public sealed class ihecommunityxrule : DataObject
    {
        // INSTANCE DATA ELEMENTS BELOW THIS LINE
        // ------------------------------------------------------

        private long _ihecommunitynum;
        /// <summary>
        /// Starts at zero like the other numeric fields. No code in this class assigns keys, so the
        /// caller must set all key parts before saving.
        /// </summary>
        private long _iherulenum;
        private long _iheclassschemenum;
        /// <summary>
        /// Declared as a plain integer column, not part of the key.
        /// </summary>
        private long _seqnum;
        private long _flags;

        /// <summary>
        /// 
        /// Primary Key: ihecommunityxrule1
        /// 
        /// </summary>
        public long ihecommunitynum
        {
            get { return _ihecommunitynum; }
            // Marked as a primary key column in its doc comment and in initTableDef, yet not
            // included in the index built there.
            set { setFieldIfDifferent(ref _ihecommunitynum, value, "ihecommunitynum"); }
        }
        /// <summary>
        /// 
        /// Primary Key: ihecommunityxrule1
        /// 
        /// </summary>
        public long iherulenum
        {
            get { return _iherulenum; }
            set { setFieldIfDifferent(ref _iherulenum, value, "iherulenum"); }
        }
        /// <summary>
        /// 
        /// Primary Key: ihecommunityxrule1
        /// 
        /// </summary>
        public long iheclassschemenum
        {
            get { return _iheclassschemenum; }
            set { setFieldIfDifferent(ref _iheclassschemenum, value, "iheclassschemenum"); }
        }
        /// <summary>
        /// 
        /// Required: false
        /// 
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        /// <summary>
        /// 
        /// Required: false
        /// 
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// ihecommunityxrule column helper class to assist with ihecommunityxrule dynamic database queries
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// ihecommunitynum column definition, use name ihecommunitynum in string literals
            /// </summary>
            public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECOMMUNITYNUM, _tableDef);
            /// <summary>
            /// iherulenum column definition, use name iherulenum in string literals
            /// </summary>
            public static readonly IntegerColumn IHERULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHERULENUM, _tableDef);
            /// <summary>
            /// iheclassschemenum column definition, use name iheclassschemenum in string literals
            /// </summary>
            public static readonly IntegerColumn IHECLASSSCHEMENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECLASSSCHEMENUM, _tableDef);
            /// <summary>
            /// seqnum column definition, use name seqnum in string literals
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// flags column definition, use name flags in string literals
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// All column for use in ihecommunityxrule queries.
            /// Example usage: SELECT { Column.All } or SELECT { Column.This.All }
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IHECOMMUNITYNUM, IHERULENUM, IHECLASSSCHEMENUM, SEQNUM, FLAGS });
        }

        /// <summary>
        /// ihecommunityxrule column constants, useful for maintenance on the table itself without instantiating object
        /// Not advised to use these in dynamic sql
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// ihecommunitynum column name constant
            /// </summary>
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            /// <summary>
            /// iherulenum column name constant
            /// </summary>
            public const string IHERULENUM = "iherulenum";
            /// <summary>
            /// iheclassschemenum column name constant
            /// </summary>
            public const string IHECLASSSCHEMENUM = "iheclassschemenum";
            /// <summary>
            /// seqnum column name constant
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// flags column name constant
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Initializes the object with values from existing database row. 
        /// Internal use only.
        /// </summary>
        public ihecommunityxrule()
        {
        }

        /// <summary>
        /// ihecommunityxrule table definition.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled lazily by TableName from the type name, which matches the table name passed to
        /// TableDefinition.
        /// </summary>
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Table name on database.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ihecommunityxrule).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The mapper writes straight into the fields by ref, so rows loaded from the database
        /// start with no tracked changes.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(DoMapping);

            void DoMapping(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // The five mappings cover the same columns, in the same order, as Columns.All.
                objectMapper.MapColumn(ref _ihecommunitynum, ihecommunityxrule.Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref _iherulenum, ihecommunityxrule.Columns.IHERULENUM);
                objectMapper.MapColumn(ref _iheclassschemenum, ihecommunityxrule.Columns.IHECLASSSCHEMENUM);
                objectMapper.MapColumn(ref _seqnum, ihecommunityxrule.Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, ihecommunityxrule.Columns.FLAGS);
            }
        }

        /// <summary>
        /// Do not use - There is no MaxNum Key for this table. 
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets whether or not use the simple key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False keeps the standard key path. This table has no MaxNum column, so no generated
            // key ever comes from it.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Initialize the module-level metadata of the object.  Done once when the class is first instantiated
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Initialize the columns
            ColumnDefinition[] columnDefs = new ColumnDefinition[5];

            // All three key parts carry IsPrimary with MaxNumKey zero, so none of them is filled
            // by legacy key generation.
            columnDefs[0] = new ColumnDefinition("ihecommunitynum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_ihecommunitynum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // iherulenum is flagged primary in this column definition.
            columnDefs[1] = new ColumnDefinition("iherulenum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_iherulenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[2] = new ColumnDefinition("iheclassschemenum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_iheclassschemenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // seqnum and flags are ordinary columns and default to zero when not set.
            columnDefs[3] = new ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_seqnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[4] = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            // Initialize the indexes
            IndexDefinition[] indexDefs = new IndexDefinition[1];

            // Primary Key constraint
            indexDefs[0] = new IndexDefinition("ihecommunityxrule1", new ColumnDefinition[] { columnDefs[0], columnDefs[2] }, DbSpace.Default);

            // The column array, index array and class type here feed the static _tableDef that
            // every Columns member reads.
            TableDefinition tDef = new TableDefinition(
                "ihecommunityxrule",  // Table Name
                columnDefs,
                indexDefs,
                DbSpace.Default,
                typeof(ihecommunityxrule),  // Class type defined by this TableDefinition
                "dranerel"  // Module name
                );

            return tDef;
        }
    }
}
