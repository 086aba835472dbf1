namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;

    /// <summary>
    /// Maps one row of the ihecommunity table. Property setters record changes through
    /// setFieldIfDifferent, so assigning an unchanged value does not mark the field as modified.
    /// </summary>
    [System.Serializable()]
    public sealed class ihecommunity : DataObject
    {
        // INSTANCE DATA ELEMENTS BELOW THIS LINE
        // ------------------------------------------------------

        private long _ihecommunitynum;
        /// <summary>
        /// String columns start at the shared default string rather than null, so an unsaved object
        /// never holds null for these fields.
        /// </summary>
        private string _ihecommunityid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ihecommunityname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The long fields start at zero. Zero in ihecommunitynum is what SetMaxnumKey treats as
        /// having no key yet.
        /// </summary>
        private long _flags;
        private string _ihesourceid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _iherepositoryid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _hl7fldtemplatenum;

        /// <summary>
        /// 
        /// Primary Key: ihecommunity1
        /// 
        /// </summary>
        public long ihecommunitynum
        {
            get { return _ihecommunitynum; }
            // The string passed here must match the property name, because change tracking records
            // the field under this name.
            set { setFieldIfDifferent(ref _ihecommunitynum, value, "ihecommunitynum"); }
        }
        /// <summary>
        /// 
        /// Required: false
        /// 
        /// </summary>
        public string ihecommunityid
        {
            get { return _ihecommunityid; }
            set { setFieldIfDifferent(ref _ihecommunityid, value, "ihecommunityid"); }
        }
        /// <summary>
        /// 
        /// Required: false
        /// 
        /// </summary>
        public string ihecommunityname
        {
            get { return _ihecommunityname; }
            set { setFieldIfDifferent(ref _ihecommunityname, value, "ihecommunityname"); }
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
        /// 
        /// Required: false
        /// 
        /// </summary>
        public string ihesourceid
        {
            get { return _ihesourceid; }
            set { setFieldIfDifferent(ref _ihesourceid, value, "ihesourceid"); }
        }
        /// <summary>
        /// 
        /// Required: false
        /// 
        /// </summary>
        public string iherepositoryid
        {
            get { return _iherepositoryid; }
            set { setFieldIfDifferent(ref _iherepositoryid, value, "iherepositoryid"); }
        }
        /// <summary>
        /// 
        /// Required: false
        /// 
        /// </summary>
        public long hl7fldtemplatenum
        {
            get { return _hl7fldtemplatenum; }
            set { setFieldIfDifferent(ref _hl7fldtemplatenum, value, "hl7fldtemplatenum"); }
        }

        /// <summary>
        /// ihecommunity column helper class to assist with ihecommunity dynamic database queries
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// ihecommunitynum column definition, use name ihecommunitynum in string literals
            /// </summary>
            public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECOMMUNITYNUM, _tableDef);
            /// <summary>
            /// ihecommunityid column definition, use name ihecommunityid in string literals
            /// </summary>
            public static readonly CharColumn IHECOMMUNITYID = DatabaseColumn.Create<CharColumn>(ColumnNames.IHECOMMUNITYID, _tableDef);
            /// <summary>
            /// ihecommunityname column definition, use name ihecommunityname in string literals
            /// </summary>
            public static readonly CharColumn IHECOMMUNITYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.IHECOMMUNITYNAME, _tableDef);
            /// <summary>
            /// flags column definition, use name flags in string literals
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// ihesourceid column definition, use name ihesourceid in string literals
            /// </summary>
            public static readonly CharColumn IHESOURCEID = DatabaseColumn.Create<CharColumn>(ColumnNames.IHESOURCEID, _tableDef);
            /// <summary>
            /// iherepositoryid column definition, use name iherepositoryid in string literals
            /// </summary>
            public static readonly CharColumn IHEREPOSITORYID = DatabaseColumn.Create<CharColumn>(ColumnNames.IHEREPOSITORYID, _tableDef);
            /// <summary>
            /// hl7fldtemplatenum column definition, use name hl7fldtemplatenum in string literals
            /// </summary>
            public static readonly IntegerColumn HL7FLDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7FLDTEMPLATENUM, _tableDef);

            /// <summary>
            /// All column for use in ihecommunity queries.
            /// Example usage: SELECT { Column.All } or SELECT { Column.This.All }
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                IHECOMMUNITYNUM, IHECOMMUNITYID, IHECOMMUNITYNAME, FLAGS, IHESOURCEID, IHEREPOSITORYID, 
                HL7FLDTEMPLATENUM 
            });
        }

        /// <summary>
        /// ihecommunity column constants, useful for maintenance on the table itself without instantiating object
        /// Not advised to use these in dynamic sql
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// ihecommunitynum column name constant
            /// </summary>
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            /// <summary>
            /// ihecommunityid column name constant
            /// </summary>
            public const string IHECOMMUNITYID = "ihecommunityid";
            /// <summary>
            /// ihecommunityname column name constant
            /// </summary>
            public const string IHECOMMUNITYNAME = "ihecommunityname";
            /// <summary>
            /// flags column name constant
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// ihesourceid column name constant
            /// </summary>
            public const string IHESOURCEID = "ihesourceid";
            /// <summary>
            /// iherepositoryid column name constant
            /// </summary>
            public const string IHEREPOSITORYID = "iherepositoryid";
            /// <summary>
            /// hl7fldtemplatenum column name constant
            /// </summary>
            public const string HL7FLDTEMPLATENUM = "hl7fldtemplatenum";
        }

        /// <summary>
        /// Initializes the object with values from existing database row. 
        /// Internal use only.
        /// </summary>
        public ihecommunity()
        {
        }

        /// <summary>
        /// ihecommunity table definition.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled lazily by TableName. This is the CLR type name, which matches the table name
        /// given in initTableDef.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the shared static definition, so every instance of this class sees the same
        /// column and index metadata.
        /// </summary>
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
                // Without a lock, two threads may both compute the name on first use. They store
                // the same value, so the result is the same either way.
                if (_tableName == null)
                {
                    _tableName = typeof(ihecommunity).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The mapper copies values by ref straight into the backing fields. Row loading therefore
        /// bypasses setFieldIfDifferent and marks nothing as changed.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(DoMapping);

            void DoMapping(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // Each field must pair with a column of a matching type. The mapped set matches
                // Columns.All, and a column missing here would leave its field at its default
                // after a load.
                objectMapper.MapColumn(ref _ihecommunitynum, ihecommunity.Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref _ihecommunityid, ihecommunity.Columns.IHECOMMUNITYID);
                objectMapper.MapColumn(ref _ihecommunityname, ihecommunity.Columns.IHECOMMUNITYNAME);
                objectMapper.MapColumn(ref _flags, ihecommunity.Columns.FLAGS);
                objectMapper.MapColumn(ref _ihesourceid, ihecommunity.Columns.IHESOURCEID);
                objectMapper.MapColumn(ref _iherepositoryid, ihecommunity.Columns.IHEREPOSITORYID);
                objectMapper.MapColumn(ref _hl7fldtemplatenum, ihecommunity.Columns.HL7FLDTEMPLATENUM);
            }
        }

        /// <summary>
        /// Use only for legacy keygen on Table with MaxNum attribute. 
        /// This will trigger obtaining of key at time of call. 
        /// Only need to call this method if required to have primary key before saving. 
        /// If Save() is called without this and primary key not set, primary key will be set on save.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key gets a new one, so calling this again after a key is assigned does
            // not use up another legacy key.
            if (ihecommunitynum == 0)
            {
                // Takes the next key from the legacy counter for this table on the named data
                // source. Doing it now lets callers know the key before Save.
                // Goes through the property setter, so the new key counts as a change and is
                // written on save.
                this.ihecommunitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHECommunityNum);
            }
        }

        /// <summary>
        /// Gets whether or not use the simple key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // False keeps this table on the standard key path; the legacy MaxNum key comes
                // only from SetMaxnumKey or from save.
                return false;
            }
        }

        /// <summary>
        /// Initialize the module-level metadata of the object.  Done once when the class is first instantiated
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Initialize the columns
            ColumnDefinition[] columnDefs = new ColumnDefinition[7];

            // Column order here must match Columns and the mapping. MaxNumKey is nonzero only on
            // this primary key column, which ties it to legacy key generation; 922 is passed as
            // given.
            columnDefs[0] = new ColumnDefinition("ihecommunitynum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_ihecommunitynum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 922,
            };
            // The number after the type is the column width. Both id and name allow 200
            // characters, while the source and repository ids below allow 80.
            columnDefs[1] = new ColumnDefinition("ihecommunityid", Meldanix.Data.DataType.CHAR, 200)
            {
                Property = "_ihecommunityid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[2] = new ColumnDefinition("ihecommunityname", Meldanix.Data.DataType.CHAR, 200)
            {
                Property = "_ihecommunityname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[4] = new ColumnDefinition("ihesourceid", Meldanix.Data.DataType.CHAR, 80)
            {
                Property = "_ihesourceid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[5] = new ColumnDefinition("iherepositoryid", Meldanix.Data.DataType.CHAR, 80)
            {
                Property = "_iherepositoryid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            columnDefs[6] = new ColumnDefinition("hl7fldtemplatenum", Meldanix.Data.DataType.INTEGER)
            {
                Property = "_hl7fldtemplatenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            // Initialize the indexes
            IndexDefinition[] indexDefs = new IndexDefinition[1];

            // Primary Key constraint
            indexDefs[0] = new IndexDefinition("ihecommunity1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default)
            {
                // Only this table's primary key index is marked unique. The two cross-reference
                // tables below leave IsUnique unset on theirs.
                IsUnique = true,
            };

            // The table name must equal the class name for TableName to match. The module name
            // groups this table with the other two.
            TableDefinition tDef = new TableDefinition(
                "ihecommunity",  // Table Name
                columnDefs,
                indexDefs,
                DbSpace.Default,
                typeof(ihecommunity),  // Class type defined by this TableDefinition
                "dranerel"  // Module name
                );

            return tDef;
        }
    }
}
