/*
 * Maps a person row: the integer key eppersonnum plus first, middle and last names, each a Char
 * column 64 wide. initTableDef builds the definition once at static initialization, and
 * GetTableDefinition and the nested Columns class share that instance. InitializeColumns registers
 * the four backing fields with the row mapper in the same order as Columns.All. Unlike the link
 * tables beside it, eppersonnum is the primary key, and SetMaxnumKey fills it from a key generator
 * while it is still 0. Setters route each change through setFieldIfDifferent with that column's
 * name.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class eplanperson : DataObject
    {
        private long _eppersonnum;
        /// <summary>
        /// Each name field starts at the shared FenteLor.Common.Default.ONBASE_DEFAULT_STRING
        /// instead of the language default for string, so a new object that never sets a name still
        /// carries that value.
        /// </summary>
        private string _epfirstname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _epmiddlename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _eplastname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long eppersonnum
        {
            get
            {
                return _eppersonnum;
            }
            set
            {
                setFieldIfDifferent(ref _eppersonnum, value, ColumnNames.EPPERSONNUM);
            }
        }
        public string epfirstname
        {
            get
            {
                return _epfirstname;
            }
            set
            {
                setFieldIfDifferent(ref _epfirstname, value, ColumnNames.EPFIRSTNAME);
            }
        }
        public string epmiddlename
        {
            get
            {
                return _epmiddlename;
            }
            set
            {
                setFieldIfDifferent(ref _epmiddlename, value, ColumnNames.EPMIDDLENAME);
            }
        }
        public string eplastname
        {
            get
            {
                return _eplastname;
            }
            set
            {
                setFieldIfDifferent(ref _eplastname, value, ColumnNames.EPLASTNAME);
            }
        }
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Lazily set from the type's name, "eplanperson", the same text initTableDef
                    // gives the table.
                    _tableName = typeof(eplanperson).Name;
                }
                return _tableName;
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn EPPERSONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPERSONNUM, _tableDef);
            public static readonly CharColumn EPFIRSTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EPFIRSTNAME, _tableDef);
            public static readonly CharColumn EPMIDDLENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EPMIDDLENAME, _tableDef);
            public static readonly CharColumn EPLASTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EPLASTNAME, _tableDef);
            /// <summary>
            /// Kept below the four column fields because static initializers run top to bottom;
            /// placed earlier it would collect nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPPERSONNUM, EPFIRSTNAME, EPMIDDLENAME, EPLASTNAME });
        }
        public static class ColumnNames
        {
            public const string EPPERSONNUM = "eppersonnum";
            public const string EPFIRSTNAME = "epfirstname";
            public const string EPMIDDLENAME = "epmiddlename";
            public const string EPLASTNAME = "eplastname";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Hands the mapper each backing field by ref, in the order key, first, middle, last,
            // matching tblCols and Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _eppersonnum, Columns.EPPERSONNUM);
                objectMapper.MapColumn(ref _epfirstname, Columns.EPFIRSTNAME);
                objectMapper.MapColumn(ref _epmiddlename, Columns.EPMIDDLENAME);
                objectMapper.MapColumn(ref _eplastname, Columns.EPLASTNAME);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced: an object with eppersonnum 0 draws a new value, while
            // one already holding, say, 57 keeps it, so a second call on the same object draws
            // nothing more.
            if (eppersonnum == 0L)
            {
                // Draws the next value from the legacy key generator for the given data source,
                // under the EPPersonNum counter.
                // Goes through the property setter, so the new key is tracked as a changed field.
                eppersonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPPersonNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] tblCols = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.EPPERSONNUM, DataType.Integer) {
                    // The only column in these tables marked primary and the only one with a
                    // nonzero MaxNumKey; SetMaxnumKey is what fills it for new rows.
                    Property = "_eppersonnum",
                    IsPrimary = true, 
                    IsIdentity = false,
                    MaxNumKey = 732
                },
                new ColumnDefinition(ColumnNames.EPFIRSTNAME, DataType.Char, 64) {
                    Property = "_epfirstname",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EPMIDDLENAME, DataType.Char, 64) {
                    Property = "_epmiddlename",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EPLASTNAME, DataType.Char, 64) {
                    Property = "_eplastname",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Three indexes: one on the key, one on first name (tblCols[1]) and one on last name
            // (tblCols[3]); middle name has none, and reordering tblCols would change which
            // columns these positions pick up.
            IndexDefinition[] tableIndex = new IndexDefinition[] {
                new IndexDefinition("eplanperson1", new ColumnDefinition[] { 
                    tblCols[0]
                }, DbSpace.Default)
                {
                    // Declares the key index unique; the two name indexes leave IsUnique unset, so
                    // the definition allows repeated names.
                    IsUnique = true
                },
                new IndexDefinition("eplanperson2", new ColumnDefinition[] { 
                    tblCols[1]
                }, DbSpace.Default),
                new IndexDefinition("eplanperson3", new ColumnDefinition[] { 
                    tblCols[3]
                }, DbSpace.Default)
            };

            return new TableDefinition("eplanperson", tblCols, tableIndex, DbSpace.Default, typeof(eplanperson), "dranerel");
        }
    }
}
