/*
 * Maps rows of the eismsgitemmapping table onto a serializable data object with five columns,
 * where eismsgitemmapnum is the primary key backed by a unique index. A static TableDefinition,
 * built once by initTableDef, supplies column types and sizes to GetTableDefinition and to the
 * nested Columns descriptors. InitializeColumns binds each private field to its descriptor by
 * reference, and the public properties send their writes through setFieldIfDifferent. SetMaxnumKey
 * fills in the primary key from a legacy key generator only when the object has none, so a caller
 * may either preset the key or leave it at zero.
 */
using Meldanix.Data;
using System;


namespace FenteLor
{
    [Serializable()]
    public sealed class eismsgitemmapping : DataObject
    {
        #region Table definition
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, built when the class is first
            // initialized.
            return _tableDef;
        }
        #endregion
        #region Columns
        private long _eismsgitemmapnum;
        public long eismsgitemmapnum
        {
            get { return _eismsgitemmapnum; }
            // Uses the helper with the column name rather than a direct write; the name string
            // must match ColumnNames.EISMSGITEMMAPNUM.
            set { setFieldIfDifferent(ref _eismsgitemmapnum, value, "eismsgitemmapnum"); }
        }
        private long _eismsgitemtypenum;
        public long eismsgitemtypenum
        {
            get { return _eismsgitemtypenum; }
            set { setFieldIfDifferent(ref _eismsgitemtypenum, value, "eismsgitemtypenum"); }
        }
        /// <summary>
        /// Begins at the shared default string instead of null, so an unloaded object still carries
        /// that default.
        /// </summary>
        private string _mappingname = Common.Default.ONBASE_DEFAULT_STRING;
        public string mappingname
        {
            get { return _mappingname; }
            set { setFieldIfDifferent(ref _mappingname, value, "mappingname"); }
        }
        private long _mapdatablobnum;
        public long mapdatablobnum
        {
            get { return _mapdatablobnum; }
            set { setFieldIfDifferent(ref _mapdatablobnum, value, "mapdatablobnum"); }
        }
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion
        #region Table and column aliases
        // Gets the table name referenced by these data objects
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Cached from the class name, which gives "eismsgitemmapping", equal to the table
                // name passed to the TableDefinition below.
                if (_tableName == null)
                    _tableName = typeof(eismsgitemmapping).Name;
                return _tableName;
            }
        }
        #region Column fields
        public static class Columns
        {
            /// <summary>
            /// Touching eismsgitemmapping._tableDef forces the outer static initializer to run, so
            /// initTableDef has finished before these descriptors are built.
            /// </summary>
            public static readonly IntegerColumn EISMSGITEMMAPNUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemmapnum", eismsgitemmapping._tableDef);
            public static readonly IntegerColumn EISMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemtypenum", eismsgitemmapping._tableDef);
            /// <summary>
            /// CharColumn here corresponds to DataType.Char in the definition; the descriptor type
            /// and the DataType should change together.
            /// </summary>
            public static readonly CharColumn MAPPINGNAME = DatabaseColumn.Create<CharColumn>("mappingname", eismsgitemmapping._tableDef);
            public static readonly IntegerColumn MAPDATABLOBNUM = DatabaseColumn.Create<IntegerColumn>("mapdatablobnum", eismsgitemmapping._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", eismsgitemmapping._tableDef);
            /// <summary>
            /// Holds the five descriptors in definition order, for code that needs every column at
            /// once.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISMSGITEMMAPNUM, EISMSGITEMTYPENUM, MAPPINGNAME, MAPDATABLOBNUM, FLAGS });
        }
        #endregion
        #region Column names
        public static class ColumnNames {
            public const string EISMSGITEMMAPNUM = "eismsgitemmapnum";
            public const string EISMSGITEMTYPENUM = "eismsgitemtypenum";
            public const string MAPPINGNAME = "mappingname";
            public const string MAPDATABLOBNUM = "mapdatablobnum";
            public const string FLAGS = "flags";
        }
        #endregion
        #endregion
        #region Constructors
        public eismsgitemmapping()
        {
        }
        #endregion
        #region Table definition methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Fields go by ref so loaded values land directly in the backing fields without
                // passing through the property setters.
                objectMapper.MapColumn(ref _eismsgitemmapnum, Columns.EISMSGITEMMAPNUM);
                objectMapper.MapColumn(ref _eismsgitemtypenum, Columns.EISMSGITEMTYPENUM);
                objectMapper.MapColumn(ref _mappingname, Columns.MAPPINGNAME);
                objectMapper.MapColumn(ref _mapdatablobnum, Columns.MAPDATABLOBNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only zero counts as unassigned: a new object with eismsgitemmapnum 0 gets a key from
            // GenerateLegacyKey for this data source, while one already set to, say, 42 keeps 42.
            if (eismsgitemmapnum == 0)
            {
                // Assigns through the property, so the new key also passes through
                // setFieldIfDifferent like any other write.
                eismsgitemmapnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISMessageItemMappingNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Table definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[] { 
                new ColumnDefinition("eismsgitemmapnum", DataType.Int32 ) { 
                    // The primary column is the only one with a nonzero MaxNumKey; the Property
                    // string must match the field name _eismsgitemmapnum.
                    Property = "_eismsgitemmapnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1245
                },
                new ColumnDefinition("eismsgitemtypenum", DataType.Int32 ) { 
                    Property = "_eismsgitemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("mappingname", DataType.Char, 250) { 
                    Property = "_mappingname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("mapdatablobnum", DataType.Int32 ) { 
                    Property = "_mapdatablobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Int32 ) { 
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The unique index sits on columnDefs[0], the primary key, so two rows with the same
            // eismsgitemmapnum collide; reordering the array would move the index to another
            // column.
            IndexDefinition[] indices = new IndexDefinition[] { 
                new IndexDefinition("eismsgitemmapping1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Onbase){IsUnique = true}
            };

            // Table name, column array, index array, storage space and the mapped type are passed
            // together; the space matches the one given to the index.
            return new TableDefinition("eismsgitemmapping", columnDefs, indices, DbSpace.Onbase, typeof(eismsgitemmapping), "dranerel");
        }
        #endregion
        #endregion
    }
}
