/*
 * Maps one processclass row to a serializable object whose ten fields, three of them strings,
 * mirror the ten columns in initTableDef. The type keeps a single static table definition that the
 * nested Columns handles, the map action in InitializeColumns and GetTableDefinition all refer to.
 * Property setters pass each change to the base class with the column name. SetMaxnumKey gives
 * processclassnum a legacy key while it is zero. The table also declares two indexes, one of them
 * unique on the key.
 */
namespace FenteLor
{
    using Meldanix.ADCU;
    using Meldanix.Data;
    using Meldanix.Types;
    using System;
    using System.Linq;

    [Serializable]
    public sealed class processclass : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Returns the shared definition, so every instance agrees on the columns, the primary key
        /// and both indexes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key, also covered by the unique index processclass2; for example, new
        /// processclass().processclassnum is 0 and becomes the generated value after SetMaxnumKey,
        /// while a value of 7 assigned beforehand survives that call.
        /// </summary>
        private long _processclassnum;

        /// <summary>
        /// String fields start from the shared default string instead of null; processclassname and
        /// externalclassname are CHAR 60, and sitecode is CHAR 10.
        /// </summary>
        private string _processclassname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _institution;

        /// <summary>
        /// Covered by the non-unique index processclass1, so many rows can share one
        /// distprocessnum.
        /// </summary>
        private long _distprocessnum;

        /// <summary>
        /// Held as a plain long; this class only stores and maps the value and never reads or sets
        /// individual bits of it.
        /// </summary>
        private long _distributionflags;

        private long _stmtdelivinfonum;

        private long _statementnum;

        private long _stmtformatnum;

        private string _externalclassname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _sitecode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Leaves the numbers at 0 and the strings at the default, so a new instance has no key
        /// until processclassnum is assigned or SetMaxnumKey runs.
        /// </summary>
        public processclass()
        {
        }

        /// <summary>
        /// Each property reads its field directly and writes through setFieldIfDifferent with the
        /// column name as a literal; that literal, the ColumnNames constant and the name in
        /// initTableDef must stay identical.
        /// </summary>
        public long processclassnum
        {
            get
            {
                return _processclassnum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _processclassnum, value, "processclassnum");
            }
        }

        public string processclassname
        {
            get
            {
                return _processclassname;
            }

            set
            {
                base.setFieldIfDifferent<String>(ref _processclassname, value, "processclassname");
            }
        }

        public long institution
        {
            get
            {
                return _institution;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _institution, value, "institution");
            }
        }

        public long distprocessnum
        {
            get
            {
                return _distprocessnum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _distprocessnum, value, "distprocessnum");
            }
        }

        public long distributionflags
        {
            get
            {
                return _distributionflags;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _distributionflags, value, "distributionflags");
            }
        }

        public long stmtdelivinfonum
        {
            get
            {
                return _stmtdelivinfonum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _stmtdelivinfonum, value, "stmtdelivinfonum");
            }
        }

        public long statementnum
        {
            get
            {
                return _statementnum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _statementnum, value, "statementnum");
            }
        }

        public long stmtformatnum
        {
            get
            {
                return _stmtformatnum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _stmtformatnum, value, "stmtformatnum");
            }
        }

        public string externalclassname
        {
            get
            {
                return _externalclassname;
            }

            set
            {
                base.setFieldIfDifferent<String>(ref _externalclassname, value, "externalclassname");
            }
        }

        public string sitecode
        {
            get
            {
                return _sitecode;
            }

            set
            {
                base.setFieldIfDifferent<String>(ref _sitecode, value, "sitecode");
            }
        }

        /// <summary>
        /// Created by initTableDef during type initialization; the Columns handles are built from
        /// this same instance.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the name of this processclass's table in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Cached lazily from typeof(processclass).Name, which gives "processclass"; this
                // equals the literal table name in initTableDef, but nothing in the code links the
                // two.
                if (_tableName == null) _tableName = typeof(processclass).Name;
                return _tableName;
            }
        }

        private static string _tableName;

        /// <summary>
        /// Each handle is created from its column name and _tableDef, so touching any of them first
        /// runs the outer static initializer; the handle class, IntegerColumn or CharColumn,
        /// matches the DataType chosen in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PROCESSCLASSNUM = DatabaseColumn.Create<IntegerColumn>("processclassnum", _tableDef);
            public static readonly CharColumn PROCESSCLASSNAME = DatabaseColumn.Create<CharColumn>("processclassname", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            public static readonly IntegerColumn DISTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("distprocessnum", _tableDef);
            public static readonly IntegerColumn DISTRIBUTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("distributionflags", _tableDef);
            public static readonly IntegerColumn STMTDELIVINFONUM = DatabaseColumn.Create<IntegerColumn>("stmtdelivinfonum", _tableDef);
            public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
            public static readonly IntegerColumn STMTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("stmtformatnum", _tableDef);
            /// <summary>
            /// externalclassname and sitecode are CHAR columns and so get CharColumn handles;
            /// sitecode is the narrowest, at 10 characters.
            /// </summary>
            public static readonly CharColumn EXTERNALCLASSNAME = DatabaseColumn.Create<CharColumn>("externalclassname", _tableDef);
            public static readonly CharColumn SITECODE = DatabaseColumn.Create<CharColumn>("sitecode", _tableDef);

            /// <summary>
            /// All holds the ten handles in initTableDef order; when a column changes, keep this
            /// array, the handles above, the map action and initTableDef in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { 
                    PROCESSCLASSNUM,
                    PROCESSCLASSNAME,
                    INSTITUTION,
                    DISTPROCESSNUM,
                    DISTRIBUTIONFLAGS,
                    STMTDELIVINFONUM,
                    STATEMENTNUM,
                    STMTFORMATNUM,
                    EXTERNALCLASSNAME,
                    SITECODE});
        }
        /// <summary>
        /// Compile-time constants that repeat the column names for code that needs a const; they
        /// are independent of _tableDef, so a mismatch here would not be detected by the
        /// definition.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROCESSCLASSNUM = "processclassnum";
            public const string PROCESSCLASSNAME = "processclassname";
            public const string INSTITUTION = "institution";
            public const string DISTPROCESSNUM = "distprocessnum";
            public const string DISTRIBUTIONFLAGS = "distributionflags";
            public const string STMTDELIVINFONUM = "stmtdelivinfonum";
            public const string STATEMENTNUM = "statementnum";
            public const string STMTFORMATNUM = "stmtformatnum";
            public const string EXTERNALCLASSNAME = "externalclassname";
            public const string SITECODE = "sitecode";
        }

        /// <summary>
        /// Initializes the mapping used by the DataObjectManager to retrieve, insert, update, and delete this
        /// processclass from/to the database.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound by ref to its handle, so the mapper works on the fields
            // themselves rather than through the setFieldIfDifferent setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _processclassnum, processclass.Columns.PROCESSCLASSNUM);
                objectMapper.MapColumn(ref _processclassname, processclass.Columns.PROCESSCLASSNAME);
                objectMapper.MapColumn(ref _institution, processclass.Columns.INSTITUTION);
                objectMapper.MapColumn(ref _distprocessnum, processclass.Columns.DISTPROCESSNUM);
                objectMapper.MapColumn(ref _distributionflags, processclass.Columns.DISTRIBUTIONFLAGS);
                objectMapper.MapColumn(ref _stmtdelivinfonum, processclass.Columns.STMTDELIVINFONUM);
                objectMapper.MapColumn(ref _statementnum, processclass.Columns.STATEMENTNUM);
                objectMapper.MapColumn(ref _stmtformatnum, processclass.Columns.STMTFORMATNUM);
                objectMapper.MapColumn(ref _externalclassname, processclass.Columns.EXTERNALCLASSNAME);
                objectMapper.MapColumn(ref _sitecode, processclass.Columns.SITECODE);
            });
        }
        /// <summary>
        /// Set KEY (# KEY) types, max num, etc on this object
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Set KEY types if field not populated
            if (this.processclassnum == 0)
            {
                // Only runs while the key is still zero, so an existing processclassnum is never
                // replaced.
                // Assigning through the property marks the key field as changed.
                this.processclassnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ProcessClass);
            }
        }

        /// <summary>
        /// Returns false for every instance; within this class the key is assigned only in
        /// SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the schema for the type: ten columns, with processclassnum as the only primary
        /// key and no identity column, so the database does not generate keys on its own.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cs = {
                new ColumnDefinition("processclassnum", DataType.INTEGER) {
                    // Only this key column has a nonzero MaxNumKey; every other column carries 0.
                    Property = "_processclassnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 100 },
                new ColumnDefinition("processclassname", DataType.CHAR, 60) {
                    Property = "_processclassname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("institution", DataType.INTEGER) {
                    Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("distprocessnum", DataType.INTEGER) {
                    Property = "_distprocessnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("distributionflags", DataType.INTEGER) {
                    Property = "_distributionflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("stmtdelivinfonum", DataType.INTEGER) {
                    Property = "_stmtdelivinfonum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("statementnum", DataType.INTEGER) {
                    Property = "_statementnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("stmtformatnum", DataType.INTEGER) {
                    Property = "_stmtformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("externalclassname", DataType.CHAR, 60) {
                    Property = "_externalclassname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("sitecode", DataType.CHAR, 10) {
                    Property = "_sitecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // cs[3] is distprocessnum and cs[0] is processclassnum, so processclass1 is a
            // non-unique index on distprocessnum and processclass2 is a unique index on the key;
            // reordering the cs array would silently move both indexes to other columns.
            IndexDefinition[] idxs = {
                new IndexDefinition("processclass1", new ColumnDefinition[] { cs[3] }, DbSpace.USERTABLE),
                new IndexDefinition("processclass2", new ColumnDefinition[] { cs[0] }, DbSpace.USERTABLE) { IsUnique = true },
            };
            // Table "processclass" owned by "dranerel", in the user table space.
            return new TableDefinition("processclass", cs, idxs, DbSpace.USERTABLE, typeof(processclass), "dranerel");
        }

    }
}
