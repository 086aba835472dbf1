/*
 * Declares four persistent record types, each mapping private fields to the columns of one table
 * in the dranerel schema. Each class gets its layout from a static TableDefinition that
 * initTableDef builds once, when the type is first used. Its nested Columns class creates typed
 * column handles against that same definition. Property setters send writes through
 * setFieldIfDifferent, keyed by the ColumnNames constants, while InitializeColumns binds the same
 * fields by reference for reading and writing rows. Before a save, SetMaxnumKey fills a
 * single-column key that is still zero from a legacy key generator, while originalfilename leaves
 * its three-column key to the caller.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable()]
    public sealed partial class orgchart : DataObject
    {
        /// <summary>
        /// A zero key means no key has been drawn yet, and SetMaxnumKey then draws a fresh legacy
        /// key.
        /// </summary>
        private long _orgchartnum;
        private long _institution;
        /// <summary>
        /// A new orgchart that is saved before orgchartname is assigned stores the shared default
        /// string here, not null.
        /// </summary>
        private string _orgchartname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        /// <summary>
        /// This stays null until TableName is read for the first time.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Static field initializers run before any static field of the type is used, so this
        /// definition exists before an instance or the nested Columns class reads it. All instances
        /// share this single definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the same static definition, so all orgchart objects report
        /// identical columns and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The setter accepts any value, including after a key has been drawn. SetMaxnumKey only
        /// tests for zero, so a nonzero value written here is kept as the key.
        /// </summary>
        public long orgchartnum
        {
            get { return _orgchartnum; }
            // The third argument must equal the column's name in the table definition, because
            // change tracking records the field under that name. A value equal to the current one
            // is not recorded as a change.
            set { this.setFieldIfDifferent(ref _orgchartnum, value, ColumnNames.ORGCHARTNUM); }
        }

        public long institution
        {
            get { return _institution; }
            set { this.setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION); }
        }

        public string orgchartname
        {
            get { return _orgchartname; }
            set { this.setFieldIfDifferent(ref _orgchartname, value, ColumnNames.ORGCHARTNAME); }
        }

        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }


        public static string TableName
        {
            get
            {
                // The table name is taken from the class name. The table definition spells
                // "orgchart" literally, so renaming the class would make the two names disagree.
                if (_tableName == null)
                {
                    _tableName = typeof(orgchart).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper binds each field by reference to its column. Every field listed in
            // Columns.All needs a MapColumn line here, or that column is never read into or
            // written from the instance.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _orgchartnum, Columns.ORGCHARTNUM);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _orgchartname, Columns.ORGCHARTNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// A key is drawn only while orgchartnum is still zero. A key the caller has already set is
        /// kept, so a record that has been loaded is never given a new key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (orgchartnum == 0)
            {
                // The key is assigned through the property, so setFieldIfDifferent records it as a
                // change under ORGCHARTNUM. For example, a new record holding 0 receives the
                // generated value. A second call sees a nonzero key and returns without drawing
                // again.
                orgchartnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OrgChartNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Each handle is created from a literal column name, while initTableDef builds its
        /// definitions from the ColumnNames constants. A rename must therefore change the literal
        /// here and the constant together, or the lookup against _tableDef will not match.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// ORGCHARTNUM, INSTITUTION and FLAGS are IntegerColumn handles over long fields.
            /// ORGCHARTNAME is a CharColumn over a string field that the definition caps at 60
            /// characters.
            /// </summary>
            public static readonly IntegerColumn ORGCHARTNUM = DatabaseColumn.Create<IntegerColumn>("orgchartnum", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            public static readonly CharColumn ORGCHARTNAME = DatabaseColumn.Create<CharColumn>("orgchartname", _tableDef);
            public static readonly IntegerColumn FLAGS=DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All must be declared after the columns it lists. Static fields start in declaration
            /// order, so moving it higher would fill the array with nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ORGCHARTNUM,INSTITUTION,ORGCHARTNAME,FLAGS });
        }

        /// <summary>
        /// These constants are the names under which setFieldIfDifferent records changes. Because
        /// they are const, their values are compiled into every caller, so changing one means
        /// rebuilding every assembly that references it.
        /// </summary>
        public static class ColumnNames
        {
            public const string ORGCHARTNUM = "orgchartnum";
            public const string INSTITUTION = "institution";
            public const string ORGCHARTNAME = "orgchartname";
            public const string FLAGS = "flags";
        }
    }
    [Serializable()]
    [NonUnicode("Table contains an index too large for Unicode Databases.")]
    public sealed partial class originalfilename : DataObject
    {
        /// <summary>
        /// itemnum, itempagenum and filetypenum together form the primary key. A new instance holds
        /// zero in all three until the caller assigns them.
        /// </summary>
        private long _itemnum;
        private long _itempagenum;
        private long _filetypenum;
        /// <summary>
        /// String fields start at the shared default string instead of null, so an unset field is
        /// written as that value.
        /// </summary>
        private string _originalfilepath = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// ofilename is covered by two indexes: originalfilename3 on its own, and originalfilename4
        /// as the second column. A lookup by ofilename alone can use originalfilename3.
        /// </summary>
        private string _ofilename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemtypenum;
        private long _cadscopenum;
        private string _strippedpath = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        /// <summary>
        /// The name is computed from the type on the first read of TableName and then reused.
        /// </summary>
        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { this.setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
        }

        public long itempagenum
        {
            get { return _itempagenum; }
            set { this.setFieldIfDifferent(ref _itempagenum, value, ColumnNames.ITEMPAGENUM); }
        }

        public long filetypenum
        {
            get { return _filetypenum; }
            set { this.setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM); }
        }

        /// <summary>
        /// The definition limits this path to 255 characters, and index originalfilename2 covers it
        /// alone.
        /// </summary>
        public string originalfilepath
        {
            get { return _originalfilepath; }
            set { this.setFieldIfDifferent(ref _originalfilepath, value, ColumnNames.ORIGINALFILEPATH); }
        }

        public string ofilename
        {
            get { return _ofilename; }
            set { this.setFieldIfDifferent(ref _ofilename, value, ColumnNames.OFILENAME); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { this.setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
        }

        public long cadscopenum
        {
            get { return _cadscopenum; }
            set { this.setFieldIfDifferent(ref _cadscopenum, value, ColumnNames.CADSCOPENUM); }
        }

        public string strippedpath
        {
            get { return _strippedpath; }
            set { this.setFieldIfDifferent(ref _strippedpath, value, ColumnNames.STRIPPEDPATH); }
        }

        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }


        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The class name must stay equal to the literal "originalfilename" used in the
                    // table definition.
                    _tableName = typeof(originalfilename).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Nine fields are mapped here, one for each handle in Columns.All. Adding a column
            // means adding a field, a property, a MapColumn call, a handle and a definition entry.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _originalfilepath, Columns.ORIGINALFILEPATH);
                objectMapper.MapColumn(ref _ofilename, Columns.OFILENAME);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _cadscopenum, Columns.CADSCOPENUM);
                objectMapper.MapColumn(ref _strippedpath, Columns.STRIPPEDPATH);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No key is drawn here. The primary key is the combination of itemnum, itempagenum and
        /// filetypenum, and the caller must set all three before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Three of the nine handles are CharColumns: ORIGINALFILEPATH, OFILENAME and STRIPPEDPATH.
        /// Each is 255 characters wide in the definition. The other six are IntegerColumns over
        /// long fields.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly CharColumn ORIGINALFILEPATH = DatabaseColumn.Create<CharColumn>("originalfilepath", _tableDef);
            public static readonly CharColumn OFILENAME = DatabaseColumn.Create<CharColumn>("ofilename", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn CADSCOPENUM = DatabaseColumn.Create<IntegerColumn>("cadscopenum", _tableDef);
            public static readonly CharColumn STRIPPEDPATH = DatabaseColumn.Create<CharColumn>("strippedpath", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// This keeps the same column order as the definition array, with All declared last so
            /// every entry is already created.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMNUM,ITEMPAGENUM,FILETYPENUM,ORIGINALFILEPATH,OFILENAME,ITEMTYPENUM,CADSCOPENUM,STRIPPEDPATH,FLAGS });
        }

        /// <summary>
        /// Each value must equal the matching literal in Columns, because initTableDef names its
        /// definitions with these constants.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string FILETYPENUM = "filetypenum";
            public const string ORIGINALFILEPATH = "originalfilepath";
            public const string OFILENAME = "ofilename";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string CADSCOPENUM = "cadscopenum";
            public const string STRIPPEDPATH = "strippedpath";
            public const string FLAGS = "flags";
        }
    }
    [Serializable()]
    public sealed partial class packetcontents : DataObject
    {
        /// <summary>
        /// This is the only indexed column, and its index is unique.
        /// </summary>
        private long _packetcontentsnum;
        /// <summary>
        /// keykeytype, keynum and packetcontentsseq are not covered by any index in initTableDef.
        /// </summary>
        private long _keykeytype;
        private long _keynum;
        private long _packetcontentsseq;

        /// <summary>
        /// The table name is derived lazily from the class name and is cached after the first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// As in the other classes, this is built during type initialization, before Columns reads
        /// it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long packetcontentsnum
        {
            get { return _packetcontentsnum; }
            set { this.setFieldIfDifferent(ref _packetcontentsnum, value, ColumnNames.PACKETCONTENTSNUM); }
        }

        public long keykeytype
        {
            get { return _keykeytype; }
            set { this.setFieldIfDifferent(ref _keykeytype, value, ColumnNames.KEYKEYTYPE); }
        }

        public long keynum
        {
            get { return _keynum; }
            set { this.setFieldIfDifferent(ref _keynum, value, ColumnNames.KEYNUM); }
        }

        public long packetcontentsseq
        {
            get { return _packetcontentsseq; }
            set { this.setFieldIfDifferent(ref _packetcontentsseq, value, ColumnNames.PACKETCONTENTSSEQ); }
        }


        public static string TableName
        {
            get
            {
                // If two threads both find the field null, each stores the same string, because
                // typeof(packetcontents).Name never changes.
                if (_tableName == null)
                {
                    _tableName = typeof(packetcontents).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only long fields are mapped. packetcontents has no string column, so no field starts
            // at the shared default string.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _packetcontentsnum, Columns.PACKETCONTENTSNUM);
                objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
                objectMapper.MapColumn(ref _keynum, Columns.KEYNUM);
                objectMapper.MapColumn(ref _packetcontentsseq, Columns.PACKETCONTENTSSEQ);
            });
        }

        /// <summary>
        /// A key is drawn only when packetcontentsnum is zero, so zero cannot be stored as a real
        /// key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (packetcontentsnum == 0)
            {
                // For example, a record whose key was already set to 12 keeps 12, because this
                // branch is skipped. A record still holding 0 gets the drawn key through the
                // property setter.
                packetcontentsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PacketContentsNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// All lists the four handles in the same order as the column definitions, beginning with
        /// the key.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PACKETCONTENTSNUM = DatabaseColumn.Create<IntegerColumn>("packetcontentsnum", _tableDef);
            public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
            public static readonly IntegerColumn KEYNUM = DatabaseColumn.Create<IntegerColumn>("keynum", _tableDef);
            public static readonly IntegerColumn PACKETCONTENTSSEQ = DatabaseColumn.Create<IntegerColumn>("packetcontentsseq", _tableDef);
            /// <summary>
            /// All is declared last so that none of the columns it lists is null.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PACKETCONTENTSNUM,KEYKEYTYPE,KEYNUM,PACKETCONTENTSSEQ });
        }

        public static class ColumnNames
        {
            public const string PACKETCONTENTSNUM = "packetcontentsnum";
            public const string KEYKEYTYPE = "keykeytype";
            public const string KEYNUM = "keynum";
            public const string PACKETCONTENTSSEQ = "packetcontentsseq";
        }
    }
    [Serializable()]
    public sealed partial class packetinstance : DataObject
    {
        /// <summary>
        /// The unique index packetinstance1 covers this key, so two saved rows cannot share a
        /// value.
        /// </summary>
        private long _packetinstancenum;
        /// <summary>
        /// batchnum, usernum, instanceflags and instancestatus are plain long columns with no index
        /// of their own.
        /// </summary>
        private long _batchnum;
        private long _usernum;
        private long _instanceflags;
        /// <summary>
        /// This starts at the shared default string. It is indexed by packetinstance2, which is not
        /// marked unique, so several instances may hold the same instancekey.
        /// </summary>
        private string _instancekey = Common.Default.ONBASE_DEFAULT_STRING;
        private long _instancestatus;

        /// <summary>
        /// This is null until TableName first caches the class name in it.
        /// </summary>
        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The shared static definition is returned, so each instance describes the same six
        /// columns and two indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long packetinstancenum
        {
            get { return _packetinstancenum; }
            set { this.setFieldIfDifferent(ref _packetinstancenum, value, ColumnNames.PACKETINSTANCENUM); }
        }

        public long batchnum
        {
            get { return _batchnum; }
            set { this.setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { this.setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
        }

        public long instanceflags
        {
            get { return _instanceflags; }
            set { this.setFieldIfDifferent(ref _instanceflags, value, ColumnNames.INSTANCEFLAGS); }
        }

        public string instancekey
        {
            get { return _instancekey; }
            set { this.setFieldIfDifferent(ref _instancekey, value, ColumnNames.INSTANCEKEY); }
        }

        public long instancestatus
        {
            get { return _instancestatus; }
            set { this.setFieldIfDifferent(ref _instancestatus, value, ColumnNames.INSTANCESTATUS); }
        }


        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(packetinstance).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Six fields are mapped: five longs and the string instancekey. The list must match
            // Columns.All entry for entry, or an unmapped column is neither read nor written.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _packetinstancenum, Columns.PACKETINSTANCENUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _instanceflags, Columns.INSTANCEFLAGS);
                objectMapper.MapColumn(ref _instancekey, Columns.INSTANCEKEY);
                objectMapper.MapColumn(ref _instancestatus, Columns.INSTANCESTATUS);
            });
        }

        /// <summary>
        /// A key is drawn only when packetinstancenum is zero. A key set earlier is never replaced.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (packetinstancenum == 0)
            {
                // The drawn key passes through setFieldIfDifferent, so it is tracked as a change
                // under PACKETINSTANCENUM like any other write. A record whose key is already
                // nonzero keeps it.
                packetinstancenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PacketInstanceNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Every handle here reads _tableDef, which forces the outer type's static initialization
        /// to finish first. All is declared last, after the six handles it lists.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PACKETINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("packetinstancenum", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn INSTANCEFLAGS = DatabaseColumn.Create<IntegerColumn>("instanceflags", _tableDef);
            /// <summary>
            /// The table definition limits this column to 40 characters.
            /// </summary>
            public static readonly CharColumn INSTANCEKEY = DatabaseColumn.Create<CharColumn>("instancekey", _tableDef);
            public static readonly IntegerColumn INSTANCESTATUS = DatabaseColumn.Create<IntegerColumn>("instancestatus", _tableDef);
            /// <summary>
            /// All is declared last so that none of the columns it lists is null.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PACKETINSTANCENUM,BATCHNUM,USERNUM,INSTANCEFLAGS,INSTANCEKEY,INSTANCESTATUS });
        }

        /// <summary>
        /// These constants must equal the literals used in Columns above, because initTableDef
        /// names its column definitions with them and setFieldIfDifferent records changes under
        /// them.
        /// </summary>
        public static class ColumnNames
        {
            public const string PACKETINSTANCENUM = "packetinstancenum";
            public const string BATCHNUM = "batchnum";
            public const string USERNUM = "usernum";
            public const string INSTANCEFLAGS = "instanceflags";
            public const string INSTANCEKEY = "instancekey";
            public const string INSTANCESTATUS = "instancestatus";
        }
    }
}
