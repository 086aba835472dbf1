namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;

    /// <summary>
    /// Maps one row linking a community and a classification scheme to a coded value set. Keys are
    /// supplied by the caller, and SetMaxnumKey does nothing.
    /// </summary>
    [System.Serializable()]
    public sealed class ihecommunityxvalueset : DataObject
    {
        // INSTANCE DATA ELEMENTS BELOW THIS LINE
        // ------------------------------------------------------

        private long _ihecommunitynum;
        /// <summary>
        /// Together with ihecommunitynum, this names the index ihecommunityxvalueset1.
        /// </summary>
        private long _iheclassschemenum;
        /// <summary>
        /// The one non-key column. It holds the number of the coded value set.
        /// </summary>
        private long _ihecodedvalsetnum;

        /// <summary>
        /// 
        /// Primary Key: ihecommunityxvalueset1
        /// 
        /// </summary>
        public long ihecommunitynum
        {
            get { return _ihecommunitynum; }
            // Changing a key part through this setter is tracked like any other field change.
            set { setFieldIfDifferent(ref _ihecommunitynum, value, "ihecommunitynum"); }
        }
        /// <summary>
        /// 
        /// Primary Key: ihecommunityxvalueset1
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
        public long ihecodedvalsetnum
        {
            get { return _ihecodedvalsetnum; }
            set { setFieldIfDifferent(ref _ihecodedvalsetnum, value, "ihecodedvalsetnum"); }
        }

        /// <summary>
        /// ihecommunityxvalueset column helper class to assist with ihecommunityxvalueset dynamic database queries
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// ihecommunitynum column definition, use name ihecommunitynum in string literals
            /// </summary>
            public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECOMMUNITYNUM, _tableDef);
            /// <summary>
            /// iheclassschemenum column definition, use name iheclassschemenum in string literals
            /// </summary>
            public static readonly IntegerColumn IHECLASSSCHEMENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECLASSSCHEMENUM, _tableDef);
            /// <summary>
            /// ihecodedvalsetnum column definition, use name ihecodedvalsetnum in string literals
            /// </summary>
            public static readonly IntegerColumn IHECODEDVALSETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECODEDVALSETNUM, _tableDef);

            /// <summary>
            /// All column for use in ihecommunityxvalueset queries.
            /// Example usage: SELECT { Column.All } or SELECT { Column.This.All }
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IHECOMMUNITYNUM, IHECLASSSCHEMENUM, IHECODEDVALSETNUM });
        }

        /// <summary>
        /// ihecommunityxvalueset column constants, useful for maintenance on the table itself without instantiating object
        /// Not advised to use these in dynamic sql
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// ihecommunitynum column name constant
            /// </summary>
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            /// <summary>
            /// iheclassschemenum column name constant
            /// </summary>
            public const string IHECLASSSCHEMENUM = "iheclassschemenum";
            /// <summary>
            /// ihecodedvalsetnum column name constant
            /// </summary>
            public const string IHECODEDVALSETNUM = "ihecodedvalsetnum";
        }

        /// <summary>
        /// Initializes the object with values from existing database row. 
        /// Internal use only.
        /// </summary>
        public ihecommunityxvalueset()
        {
        }

        /// <summary>
        /// ihecommunityxvalueset table definition.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled lazily from the type name on first read of TableName.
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
                    _tableName = typeof(ihecommunityxvalueset).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Rows load directly into the backing fields, bypassing change tracking.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(DoMapping);

            void DoMapping(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // The mapping order follows Columns.All and the order of columnDefs.
                objectMapper.MapColumn(ref _ihecommunitynum, ihecommunityxvalueset.Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref _iheclassschemenum, ihecommunityxvalueset.Columns.IHECLASSSCHEMENUM);
                objectMapper.MapColumn(ref _ihecodedvalsetnum, ihecommunityxvalueset.Columns.IHECODEDVALSETNUM);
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
            // False keeps the standard key path. With no MaxNum column there is nothing for legacy
            // generation to fill.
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
            ColumnDefinition[] columnDefs = new ColumnDefinition[3];

            // IsPrimary is true on the two columns of the primary key index ihecommunityxvalueset1.
            columnDefs[0] = new ColumnDefinition("ihecommunitynum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_ihecommunitynum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[1] = new ColumnDefinition("iheclassschemenum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_iheclassschemenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[2] = new ColumnDefinition("ihecodedvalsetnum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_ihecodedvalsetnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            // Initialize the indexes
            IndexDefinition[] indexDefs = new IndexDefinition[1];

            // Primary Key constraint
            indexDefs[0] = new IndexDefinition("ihecommunityxvalueset1", new ColumnDefinition[] { columnDefs[0], columnDefs[1] }, DbSpace.Default);

            // Builds the single static definition shared by every instance, read through
            // GetTableDefinition.
            TableDefinition tDef = new TableDefinition(
                "ihecommunityxvalueset",  // Table Name
                columnDefs,
                indexDefs,
                DbSpace.Default,
                typeof(ihecommunityxvalueset),  // Class type defined by this TableDefinition
                "dranerel"  // Module name
                );

            return tDef;
        }
    }
}
