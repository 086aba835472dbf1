/*
 * Maps rows of the xmldataport configuration table, holding portfmtnum, a portfmtname string,
 * diskgroupnum, uniditemtypenum and flags, every column but the name stored as a long integer. The
 * static TableDefinition from initTableDef backs both GetTableDefinition and the typed Columns
 * handles, while InitializeColumns binds the mapper to the private fields. The primary key
 * portfmtnum is drawn from the PortFmtNum legacy key sequence by SetMaxnumKey only while it is
 * zero. The key and the name column each get their own index.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class xmldataport : DataObject {
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; zero marks an object that SetMaxnumKey has not numbered yet.
        /// </summary>
        private long _portfmtnum;
        public long portfmtnum {
            get { return _portfmtnum; }
            set { setFieldIfDifferent(ref _portfmtnum, value, "portfmtnum"); }
        }
        
        /// <summary>
        /// Starts at the shared default string constant rather than null.
        /// </summary>
        private string _portfmtname = Common.Default.ONBASE_DEFAULT_STRING;
        public string portfmtname {
            get { return _portfmtname; }
            set { setFieldIfDifferent(ref _portfmtname, value, "portfmtname"); }
        }
        
        private long _diskgroupnum;
        public long diskgroupnum {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum"); }
        }
        
        private long _uniditemtypenum;
        public long uniditemtypenum {
            get { return _uniditemtypenum; }
            set { setFieldIfDifferent(ref _uniditemtypenum, value, "uniditemtypenum"); }
        }
        
        /// <summary>
        /// Stored as a plain integer column; this class defines no bit meanings for it.
        /// </summary>
        private long _flags;
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        /// <summary>
        /// Handles resolve by name against _tableDef, which the outer static initializer sets
        /// before any of them is created.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn PORTFMTNUM = DatabaseColumn.Create<IntegerColumn>("portfmtnum", _tableDef);
            public static readonly CharColumn PORTFMTNAME = DatabaseColumn.Create<CharColumn>("portfmtname", _tableDef);
            /// <summary>
            /// The numeric non-key columns use IntegerColumn, matching their DataType.Integer
            /// definitions below.
            /// </summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn UNIDITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("uniditemtypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All keeps the same five-column order as the definitions in initTableDef.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    PORTFMTNUM, PORTFMTNAME, DISKGROUPNUM, UNIDITEMTYPENUM, FLAGS);
        }

        public static class ColumnNames {
            public const string PORTFMTNUM = "portfmtnum";
            public const string PORTFMTNAME = "portfmtname";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string UNIDITEMTYPENUM = "uniditemtypenum";
            public const string FLAGS = "flags";
        }
            
        private static string _tableName;
        /// <summary>
        /// Cached on first read from the type name, which equals the "xmldataport" literal given to
        /// TableDefinition.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(xmldataport).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Provides all columns for the object.
        /// </summary>
        /// <param name="builder">Builder to use in creating validation columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Field references go to the mapper, so mapped values bypass the property setters and
            // setFieldIfDifferent.
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _portfmtnum, Columns.PORTFMTNUM);
                    objectMapper.MapColumn(ref _portfmtname, Columns.PORTFMTNAME);
                    objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                    objectMapper.MapColumn(ref _uniditemtypenum, Columns.UNIDITEMTYPENUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }
        
        public override void SetMaxnumKey(string dataSourceName) {
            // For example, a new format with portfmtnum 0 receives a key for the given data
            // source, while a nonzero value is left untouched and no key is generated.
            if (portfmtnum == 0) {
                portfmtnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PortFmtNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        
        [NonSerialized]
        private static TableDefinition _tableDef = xmldataport.initTableDef();

        internal static TableDefinition initTableDef() {
            // The index list below refers to array positions: columns[0] is portfmtnum and
            // columns[1] is portfmtname.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("portfmtnum", DataType.Integer )
                    {
                        // Only the key column carries a nonzero MaxNumKey, 287; portfmtname is the
                        // only Char column, with length 100.
                        Property = "_portfmtnum",
                        IsPrimary = true,
                        IsIdentity = false,
                    MaxNumKey = 287
                    },
                    new ColumnDefinition("portfmtname", DataType.Char, 100 )
                    {
                        Property = "_portfmtname",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("diskgroupnum", DataType.Integer )
                    {
                        Property = "_diskgroupnum",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("uniditemtypenum", DataType.Integer )
                    {
                        Property = "_uniditemtypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("flags", DataType.Integer )
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
            };
    
            // Two single-column indexes, xmldataport1 on the key and xmldataport2 on portfmtname,
            // so reordering the columns array would move them onto other columns.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("xmldataport1", new ColumnDefinition[] { columns[0] }, DbSpace.Configuration),
                new IndexDefinition("xmldataport2", new ColumnDefinition[] { columns[1] }, DbSpace.Configuration)
            };

            //Set table name with no prefix, since prefix will be applied at run-time.
            return new TableDefinition("xmldataport", columns, indexes, DbSpace.Configuration, typeof(xmldataport), "dranerel");
        }
            
        #region Constructors
        /// <summary>
        /// Leaves portfmtnum at 0 so that SetMaxnumKey will number the object.
        /// </summary>
        public xmldataport() {
            
        }
        #endregion
    }
}
