/*
 * Maps rows of the eismsgitemtrnsfrm table onto a serializable data object with six columns, where
 * eismsgitemtrfmnum is the primary key under a unique index. Two integer columns hold a source and
 * a target type number, and two more hold a blob name and number alongside a flags value. A static
 * TableDefinition, built once by initTableDef, serves GetTableDefinition and the nested Columns
 * descriptors. InitializeColumns binds each private field to its descriptor by reference, while
 * property writes go through setFieldIfDifferent. SetMaxnumKey draws a primary key from a legacy
 * key generator only when the current key is zero.
 */
using Meldanix.Data;
using System;


namespace FenteLor
{
    [Serializable()]
    public sealed class eismsgitemtrnsfrm : DataObject
    {
        #region Table definition
        protected internal override TableDefinition GetTableDefinition()
        {
            // Hands back the single static definition, the same for every instance.
            return _tableDef;
        }
        #endregion
        #region Columns
        private long _eismsgitemtrfmnum;
        public long eismsgitemtrfmnum
        {
            get { return _eismsgitemtrfmnum; }
            // Column name text differs from the class name, so the string passed to the helper
            // must follow ColumnNames.EISMSGITEMTRFMNUM, not the type name.
            set { setFieldIfDifferent(ref _eismsgitemtrfmnum, value, "eismsgitemtrfmnum"); }
        }
        private long _eismsgitemtypenum;
        public long eismsgitemtypenum
        {
            get { return _eismsgitemtypenum; }
            set { setFieldIfDifferent(ref _eismsgitemtypenum, value, "eismsgitemtypenum"); }
        }
        private long _targeteismsgitemtypenum;
        public long targeteismsgitemtypenum
        {
            get { return _targeteismsgitemtypenum; }
            set { setFieldIfDifferent(ref _targeteismsgitemtypenum, value, "targeteismsgitemtypenum"); }
        }
        /// <summary>
        /// Starts at the shared default string rather than null, so an object that was never loaded
        /// still holds that default.
        /// </summary>
        private string _xsltblobname = Common.Default.ONBASE_DEFAULT_STRING;
        public string xsltblobname
        {
            get { return _xsltblobname; }
            set { setFieldIfDifferent(ref _xsltblobname, value, "xsltblobname"); }
        }
        private long _xsltblobnum;
        public long xsltblobnum
        {
            get { return _xsltblobnum; }
            set { setFieldIfDifferent(ref _xsltblobnum, value, "xsltblobnum"); }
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
                // Built from the class name, so it returns "eismsgitemtrnsfrm", equal to the table
                // name given to TableDefinition, not the shorter spelling used in the key column.
                if (_tableName == null)
                    _tableName = typeof(eismsgitemtrnsfrm).Name;
                return _tableName;
            }
        }
        #region Column fields
        public static class Columns
        {
            /// <summary>
            /// Accessing eismsgitemtrnsfrm._tableDef triggers the outer static initializer, so
            /// initTableDef completes before these descriptors exist.
            /// </summary>
            public static readonly IntegerColumn EISMSGITEMTRFMNUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemtrfmnum", eismsgitemtrnsfrm._tableDef);
            public static readonly IntegerColumn EISMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemtypenum", eismsgitemtrnsfrm._tableDef);
            public static readonly IntegerColumn TARGETEISMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("targeteismsgitemtypenum", eismsgitemtrnsfrm._tableDef);
            /// <summary>
            /// CharColumn here mirrors DataType.Char with length 250 in the definition; the two
            /// should change together.
            /// </summary>
            public static readonly CharColumn XSLTBLOBNAME = DatabaseColumn.Create<CharColumn>("xsltblobname", eismsgitemtrnsfrm._tableDef);
            public static readonly IntegerColumn XSLTBLOBNUM = DatabaseColumn.Create<IntegerColumn>("xsltblobnum", eismsgitemtrnsfrm._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", eismsgitemtrnsfrm._tableDef);
            /// <summary>
            /// Collects the six descriptors in definition order for code that works on all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISMSGITEMTRFMNUM, EISMSGITEMTYPENUM, TARGETEISMSGITEMTYPENUM, XSLTBLOBNAME, XSLTBLOBNUM, FLAGS });
        }
        #endregion
        #region Column names
        public static class ColumnNames {
            public const string EISMSGITEMTRFMNUM = "eismsgitemtrfmnum";
            public const string EISMSGITEMTYPENUM = "eismsgitemtypenum";
            public const string TARGETEISMSGITEMTYPENUM = "targeteismsgitemtypenum";
            public const string XSLTBLOBNAME = "xsltblobname";
            public const string XSLTBLOBNUM = "xsltblobnum";
            public const string FLAGS = "flags";
        }
        #endregion
        #endregion
        #region Constructors
        public eismsgitemtrnsfrm()
        {
        }
        #endregion
        #region Table definition methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each backing field is mapped by ref, so values loaded from a row skip
                // setFieldIfDifferent.
                objectMapper.MapColumn(ref _eismsgitemtrfmnum, Columns.EISMSGITEMTRFMNUM);
                objectMapper.MapColumn(ref _eismsgitemtypenum, Columns.EISMSGITEMTYPENUM);
                objectMapper.MapColumn(ref _targeteismsgitemtypenum, Columns.TARGETEISMSGITEMTYPENUM);
                objectMapper.MapColumn(ref _xsltblobname, Columns.XSLTBLOBNAME);
                objectMapper.MapColumn(ref _xsltblobnum, Columns.XSLTBLOBNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet: with eismsgitemtrfmnum 0 a key comes from GenerateLegacyKey
            // for this data source, while a preset value such as 7 is left untouched.
            if (eismsgitemtrfmnum == 0)
            {
                // Uses the transform key from LegacyKeys rather than the mapping table's key, and
                // writes through the property setter.
                eismsgitemtrfmnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISMessageItemTransformNum);
            }
        }

        /// <summary>
        /// Returns false like the other tables, so key assignment for this class comes only from
        /// SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Table definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[] { 
                new ColumnDefinition("eismsgitemtrfmnum", DataType.Int32 ) { 
                    // Sole primary column and the only one with a nonzero MaxNumKey; Property must
                    // name the field _eismsgitemtrfmnum exactly.
                    Property = "_eismsgitemtrfmnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1246
                },
                new ColumnDefinition("eismsgitemtypenum", DataType.Int32 ) { 
                    Property = "_eismsgitemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("targeteismsgitemtypenum", DataType.Int32 ) { 
                    Property = "_targeteismsgitemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("xsltblobname", DataType.Char, 250) { 
                    Property = "_xsltblobname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("xsltblobnum", DataType.Int32 ) { 
                    Property = "_xsltblobnum",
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

            // Unique index on columnDefs[0], the primary key, so duplicate eismsgitemtrfmnum
            // values collide; reordering the array would index another column.
            IndexDefinition[] indices = new IndexDefinition[] { 
                new IndexDefinition("eismsgitemtrnsfrm1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Onbase){IsUnique = true}
            };

            // Table and index both use DbSpace.Onbase; a change of space should touch both
            // arguments.
            return new TableDefinition("eismsgitemtrnsfrm", columnDefs, indices, DbSpace.Onbase, typeof(eismsgitemtrnsfrm), "dranerel");
        }
        #endregion
        #endregion
    }
}
