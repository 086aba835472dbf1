/*
 * Maps one row of the ftcatalog table onto a serializable object that holds each column in a long
 * or string field. A static TableDefinition from initTableDef describes the columns, the primary
 * key and the index. The nested Columns class builds column objects from that definition, and
 * InitializeColumns binds each private field to its column for the mapper. Setters pass every
 * change to the base class along with its column name, and SetMaxnumKey fills catalognum from a
 * legacy key generator while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable()]
    public sealed class ftcatalog : DataObject
    {
        /// <summary>
        /// Gets the table definition
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// Built once, when the class is first used. The Columns fields below read it, and reading
        /// an ftcatalog static from the nested class runs ftcatalog's static initializer first, so
        /// those fields never see a null definition.
        /// </summary>
        [NonSerialized]
        static private TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Class that contains only column references
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each name string here is the same as the ColumnDefinition name in initTableDef and
            /// the constant in ColumnNames. Renaming a column means changing all three, plus the
            /// Property string that names its backing field.
            /// </summary>
            public static readonly IntegerColumn CATALOGNUM = DatabaseColumn.Create<IntegerColumn>("catalognum", _tableDef);
            public static readonly CharColumn CATALOGNAME = DatabaseColumn.Create<CharColumn>("catalogname", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly CharColumn BHILITE = DatabaseColumn.Create<CharColumn>("bhilite", _tableDef);
            public static readonly CharColumn EHILITE = DatabaseColumn.Create<CharColumn>("ehilite", _tableDef);
            public static readonly CharColumn FTSERVERNAME = DatabaseColumn.Create<CharColumn>("ftservername", _tableDef);
            public static readonly CharColumn VIRTUALDIR = DatabaseColumn.Create<CharColumn>("virtualdir", _tableDef);
            public static readonly IntegerColumn FTCATFLAGS = DatabaseColumn.Create<IntegerColumn>("ftcatflags", _tableDef);
            /// <summary>
            /// Lists all eight columns in the same order as the definition array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CATALOGNUM, CATALOGNAME, 
                DISKGROUPNUM, BHILITE, EHILITE, FTSERVERNAME, VIRTUALDIR, FTCATFLAGS });
        }

        /// <summary>
        /// Class that contains all the posisble names for columns.  Optimization so that we don't have to use reflection or if(TableDef.Columns.Contains())
        /// </summary>
        public static class ColumnNames
        {
            public const string CATALOGNUM = "catalognum";
            public const string CATALOGNAME = "catalogname";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string BHILITE = "bhilite";
            public const string EHILITE = "ehilite";
            public const string FTSERVERNAME = "ftservername";
            public const string VIRTUALDIR = "virtualdir";
            public const string FTCATFLAGS = "ftcatflags";
        }
        /// <summary>
        /// Integer columns are held in long fields. catalognum stays 0 until it is set, loaded or
        /// assigned by SetMaxnumKey.
        /// </summary>
        private long _catalognum;
        public long catalognum
        {
            get { return _catalognum; }
            // Passes the field by reference with its column name, so the base class performs the
            // assignment rather than the setter writing the field directly.
            set { base.setFieldIfDifferent(ref _catalognum, value, ColumnNames.CATALOGNUM); }
        }
        /// <summary>
        /// String fields start from a shared default value rather than null.
        /// </summary>
        private string _catalogname = Common.Default.ONBASE_DEFAULT_STRING;
        public string catalogname
        {
            get { return _catalogname; }
            set { base.setFieldIfDifferent(ref _catalogname, value, ColumnNames.CATALOGNAME); }
        }
        private long _diskgroupnum;
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { base.setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
        }
        private string _bhilite = Common.Default.ONBASE_DEFAULT_STRING;
        public string bhilite
        {
            get { return _bhilite; }
            set { base.setFieldIfDifferent(ref _bhilite, value, ColumnNames.BHILITE); }
        }
        private string _ehilite = Common.Default.ONBASE_DEFAULT_STRING;
        public string ehilite
        {
            get { return _ehilite; }
            set { base.setFieldIfDifferent(ref _ehilite, value, ColumnNames.EHILITE); }
        }
        private string _ftservername = Common.Default.ONBASE_DEFAULT_STRING;
        public string ftservername
        {
            get { return _ftservername; }
            set { base.setFieldIfDifferent(ref _ftservername, value, ColumnNames.FTSERVERNAME); }
        }
        private string _virtualdir = Common.Default.ONBASE_DEFAULT_STRING;
        public string virtualdir
        {
            get { return _virtualdir; }
            set { base.setFieldIfDifferent(ref _virtualdir, value, ColumnNames.VIRTUALDIR); }
        }
        private long _ftcatflags;
        public long ftcatflags
        {
            get { return _ftcatflags; }
            set { base.setFieldIfDifferent(ref _ftcatflags, value, ColumnNames.FTCATFLAGS); }
        }

        private static string _tableName;
        /// <summary>
        /// Computed from the type name on first read and then cached. It yields "ftcatalog", the
        /// same string passed as the table name in initTableDef, so renaming the class changes this
        /// value.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ftcatalog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes all columns for the database.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so the mapper reads and writes this object's
            // private fields through the refs. Each long field is paired with an IntegerColumn and
            // each string field with a CharColumn.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _catalognum, Columns.CATALOGNUM);
                objectMapper.MapColumn(ref _catalogname, Columns.CATALOGNAME);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _bhilite, Columns.BHILITE);
                objectMapper.MapColumn(ref _ehilite, Columns.EHILITE);
                objectMapper.MapColumn(ref _ftservername, Columns.FTSERVERNAME);
                objectMapper.MapColumn(ref _virtualdir, Columns.VIRTUALDIR);
                objectMapper.MapColumn(ref _ftcatflags, Columns.FTCATFLAGS);
            });
        }

        /// <summary>
        /// Assigns a legacy catalog key when none is set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet. For example, a new object with catalognum 0 gets a generated
            // key, while one loaded with catalognum 12 keeps 12 and the generator is not called.
            if (catalognum == 0)
            {
                // Assigning through the property rather than the field sends the generated key
                // through setFieldIfDifferent like any other change.
                catalognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CatalogNum);
            }
        }

        /// <summary>
        /// Gets whether non-standard key generation is used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Always false for this table.
            get { return false; }
        }


        /// <summary>
        /// Initialize columns
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Char lengths are 50, except virtualdir at 250. catalognum is the only primary column
            // and the only one with a nonzero MaxNumKey, and no column is an identity column.
            ColumnDefinition[] cols =  new ColumnDefinition[]{
                new ColumnDefinition("catalognum", DataType.Integer) {Property="_catalognum", IsPrimary = true, IsIdentity=false, MaxNumKey=83},
                new ColumnDefinition("catalogname", DataType.Char, 50){Property="_catalogname", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("diskgroupnum", DataType.Integer) {Property="_diskgroupnum", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("bhilite", DataType.Char, 50){Property="_bhilite", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("ehilite", DataType.Char, 50){Property="_ehilite", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("ftservername", DataType.Char, 50){Property="_ftservername", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("virtualdir", DataType.Char, 250){Property="_virtualdir", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("ftcatflags", DataType.Integer) {Property="_ftcatflags", IsPrimary = false, IsIdentity=false, MaxNumKey=0}
                };
            // The single index covers only catalognum, the primary key column.
            IndexDefinition[] idxs = new IndexDefinition[]{
                    new IndexDefinition("ftcatalog1",  new ColumnDefinition[] { cols[0] }, DbSpace.Schema),
                };
            // The table sits in DbSpace.Schema like its index, and typeof(ftcatalog) ties the
            // definition back to this class.
            return new TableDefinition("ftcatalog", cols, idxs, DbSpace.Schema, typeof(ftcatalog), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ftcatalog"/> class.
        /// </summary>
        public ftcatalog()
        {
        }

    }
}
