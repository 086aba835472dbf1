/*
 * Defines three serializable data objects, lockboxopts, domaincache and ealnstylesheet, and each
 * one binds one database table to private fields in the same way. Each class builds its
 * TableDefinition once in a static initializer and returns it from GetTableDefinition. Its nested
 * Columns class creates typed column objects against that definition, and InitializeColumns
 * registers a map action that ties each private field, by reference, to its column. Property
 * setters send every change through setFieldIfDifferent with the matching ColumnNames constant. No
 * table declares a primary key, identity column or index, and the key generation hooks are empty
 * or return false.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    //  This class is Serializable and can be serialized with a BinaryFormatter.
    //  Changing this class may affect the ability to serialize with this class. 
    //  Be careful!
    [Serializable()]
    public sealed class lockboxopts: DataObject {

        // Table definition.
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the definition that initTableDef builds once, when the class is first
        /// initialized, so every instance shares one TableDefinition object instead of building its
        /// own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        // Column names.
        public static class ColumnNames {
            /// <summary>
            /// These lower-case strings must equal the column names given in initTableDef and in
            /// Columns. The setters pass them to setFieldIfDifferent to name the column that
            /// changed.
            /// </summary>
            public const string PROCESSFLAG = "processflag";
            public const string LBITEMTYPENUM = "lbitemtypenum";
            public const string CUSTITEMTYPENUM = "custitemtypenum";
            public const string MANDATORYFLAGS = "mandatoryflags";
            public const string FLAGS = "flags";
            public const string KWCOANAME = "kwcoaname";
            public const string KWCOAADDRESS1 = "kwcoaaddress1";
            public const string KWCOAADDRESS2 = "kwcoaaddress2";
            public const string KWCOAADDRESS3 = "kwcoaaddress3";
            public const string KWCOACITY = "kwcoacity";
            public const string KWCOASTATE = "kwcoastate";
            public const string KWCOAZIPCODE = "kwcoazipcode";
            public const string KWCOACOUNTRY = "kwcoacountry";
            public const string KWCOACOMPLETED = "kwcoacompleted";
            public const string LBKEYTYPENUM = "lbkeytypenum";
            public const string BULKITEMTYPENUM = "bulkitemtypenum";
            public const string CDITEMTYPENUM = "cditemtypenum";
            public const string BATCHPRINTITNUM = "batchprintitnum";
            public const string BATCHPRINTLIMIT = "batchprintlimit";
        }

        // Column definitions.
        public static class Columns {
            /// <summary>
            /// Reading _tableDef here first triggers the static initialization of the outer class.
            /// That means initTableDef has already run, and these columns are created against the
            /// finished definition. Each one is an IntegerColumn because initTableDef declares
            /// every one of the nineteen columns as DataType.Integer.
            /// </summary>
            public static readonly IntegerColumn PROCESSFLAG = DatabaseColumn.Create<IntegerColumn>("processflag", _tableDef);
            public static readonly IntegerColumn LBITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("lbitemtypenum", _tableDef);
            public static readonly IntegerColumn CUSTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("custitemtypenum", _tableDef);
            public static readonly IntegerColumn MANDATORYFLAGS = DatabaseColumn.Create<IntegerColumn>("mandatoryflags", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// The kwcoa columns are Integer columns like the rest, and their backing fields below
            /// are long, not string.
            /// </summary>
            public static readonly IntegerColumn KWCOANAME = DatabaseColumn.Create<IntegerColumn>("kwcoaname", _tableDef);
            public static readonly IntegerColumn KWCOAADDRESS1 = DatabaseColumn.Create<IntegerColumn>("kwcoaaddress1", _tableDef);
            public static readonly IntegerColumn KWCOAADDRESS2 = DatabaseColumn.Create<IntegerColumn>("kwcoaaddress2", _tableDef);
            public static readonly IntegerColumn KWCOAADDRESS3 = DatabaseColumn.Create<IntegerColumn>("kwcoaaddress3", _tableDef);
            public static readonly IntegerColumn KWCOACITY = DatabaseColumn.Create<IntegerColumn>("kwcoacity", _tableDef);
            public static readonly IntegerColumn KWCOASTATE = DatabaseColumn.Create<IntegerColumn>("kwcoastate", _tableDef);
            public static readonly IntegerColumn KWCOAZIPCODE = DatabaseColumn.Create<IntegerColumn>("kwcoazipcode", _tableDef);
            public static readonly IntegerColumn KWCOACOUNTRY = DatabaseColumn.Create<IntegerColumn>("kwcoacountry", _tableDef);
            public static readonly IntegerColumn KWCOACOMPLETED = DatabaseColumn.Create<IntegerColumn>("kwcoacompleted", _tableDef);
            public static readonly IntegerColumn LBKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("lbkeytypenum", _tableDef);
            public static readonly IntegerColumn BULKITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("bulkitemtypenum", _tableDef);
            public static readonly IntegerColumn CDITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("cditemtypenum", _tableDef);
            public static readonly IntegerColumn BATCHPRINTITNUM = DatabaseColumn.Create<IntegerColumn>("batchprintitnum", _tableDef);
            /// <summary>
            /// The last of the nineteen typed columns. Its name string must match the
            /// BATCHPRINTLIMIT constant and the definition entry.
            /// </summary>
            public static readonly IntegerColumn BATCHPRINTLIMIT = DatabaseColumn.Create<IntegerColumn>("batchprintlimit", _tableDef);
            /// <summary>
            /// Collects all nineteen columns in the same order used by initTableDef and the map
            /// action. A column added to the table needs an entry here, and also in ColumnNames,
            /// the fields, the properties, InitializeColumns and initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    PROCESSFLAG,
                    LBITEMTYPENUM,
                    CUSTITEMTYPENUM,
                    MANDATORYFLAGS,
                    FLAGS,
                    KWCOANAME,
                    KWCOAADDRESS1,
                    KWCOAADDRESS2,
                    KWCOAADDRESS3,
                    KWCOACITY,
                    KWCOASTATE,
                    KWCOAZIPCODE,
                    KWCOACOUNTRY,
                    KWCOACOMPLETED,
                    LBKEYTYPENUM,
                    BULKITEMTYPENUM,
                    CDITEMTYPENUM,
                    BATCHPRINTITNUM,
                    BATCHPRINTLIMIT
                });
        }

        // Column fields.
        private long _processflag;
        /// <summary>
        /// Like _processflag above, these backing fields start at 0 until the map action or a
        /// setter changes them. Their names must equal the Property strings in initTableDef, such
        /// as "_lbitemtypenum".
        /// </summary>
        private long _lbitemtypenum;
        private long _custitemtypenum;
        private long _mandatoryflags;
        private long _flags;
        private long _kwcoaname;
        private long _kwcoaaddress1;
        private long _kwcoaaddress2;
        private long _kwcoaaddress3;
        private long _kwcoacity;
        private long _kwcoastate;
        private long _kwcoazipcode;
        private long _kwcoacountry;
        private long _kwcoacompleted;
        private long _lbkeytypenum;
        private long _bulkitemtypenum;
        private long _cditemtypenum;
        private long _batchprintitnum;
        private long _batchprintlimit;

        // Column properties.
        public long processflag { 
            // Getters return the field directly. Setters never assign the field themselves; they
            // hand it by reference to setFieldIfDifferent along with the column name constant, so
            // every change made through a property goes through the base class.
            get { return _processflag; }
            set { setFieldIfDifferent(ref _processflag, value, ColumnNames.PROCESSFLAG); }
        }
        public long lbitemtypenum { 
            get { return _lbitemtypenum; }
            set { setFieldIfDifferent(ref _lbitemtypenum, value, ColumnNames.LBITEMTYPENUM); }
        }
        public long custitemtypenum { 
            get { return _custitemtypenum; }
            set { setFieldIfDifferent(ref _custitemtypenum, value, ColumnNames.CUSTITEMTYPENUM); }
        }
        public long mandatoryflags { 
            get { return _mandatoryflags; }
            set { setFieldIfDifferent(ref _mandatoryflags, value, ColumnNames.MANDATORYFLAGS); }
        }
        public long flags { 
            get { return _flags; }
            // Each setter must pass the constant for its own column, because that string is the
            // only thing linking the field to a column name in the call.
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }
        public long kwcoaname { 
            get { return _kwcoaname; }
            set { setFieldIfDifferent(ref _kwcoaname, value, ColumnNames.KWCOANAME); }
        }
        public long kwcoaaddress1 { 
            get { return _kwcoaaddress1; }
            set { setFieldIfDifferent(ref _kwcoaaddress1, value, ColumnNames.KWCOAADDRESS1); }
        }
        public long kwcoaaddress2 { 
            get { return _kwcoaaddress2; }
            set { setFieldIfDifferent(ref _kwcoaaddress2, value, ColumnNames.KWCOAADDRESS2); }
        }
        public long kwcoaaddress3 { 
            get { return _kwcoaaddress3; }
            set { setFieldIfDifferent(ref _kwcoaaddress3, value, ColumnNames.KWCOAADDRESS3); }
        }
        public long kwcoacity { 
            get { return _kwcoacity; }
            set { setFieldIfDifferent(ref _kwcoacity, value, ColumnNames.KWCOACITY); }
        }
        public long kwcoastate { 
            get { return _kwcoastate; }
            set { setFieldIfDifferent(ref _kwcoastate, value, ColumnNames.KWCOASTATE); }
        }
        public long kwcoazipcode { 
            get { return _kwcoazipcode; }
            set { setFieldIfDifferent(ref _kwcoazipcode, value, ColumnNames.KWCOAZIPCODE); }
        }
        public long kwcoacountry { 
            get { return _kwcoacountry; }
            set { setFieldIfDifferent(ref _kwcoacountry, value, ColumnNames.KWCOACOUNTRY); }
        }
        public long kwcoacompleted { 
            get { return _kwcoacompleted; }
            set { setFieldIfDifferent(ref _kwcoacompleted, value, ColumnNames.KWCOACOMPLETED); }
        }
        public long lbkeytypenum { 
            get { return _lbkeytypenum; }
            set { setFieldIfDifferent(ref _lbkeytypenum, value, ColumnNames.LBKEYTYPENUM); }
        }
        public long bulkitemtypenum { 
            get { return _bulkitemtypenum; }
            set { setFieldIfDifferent(ref _bulkitemtypenum, value, ColumnNames.BULKITEMTYPENUM); }
        }
        public long cditemtypenum { 
            get { return _cditemtypenum; }
            set { setFieldIfDifferent(ref _cditemtypenum, value, ColumnNames.CDITEMTYPENUM); }
        }
        public long batchprintitnum { 
            get { return _batchprintitnum; }
            set { setFieldIfDifferent(ref _batchprintitnum, value, ColumnNames.BATCHPRINTITNUM); }
        }
        public long batchprintlimit { 
            get { return _batchprintlimit; }
            // The value is stored as a long with no range check here. Any value, including zero or
            // a negative number, is passed on to setFieldIfDifferent.
            set { setFieldIfDifferent(ref _batchprintlimit, value, ColumnNames.BATCHPRINTLIMIT); }
        }

    
        /// <summary>
        /// Cache for the table name, filled the first time TableName is read.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                // typeof(lockboxopts).Name gives "lockboxopts", the same string initTableDef
                // passes as the table name. Renaming the class would change this value but not the
                // definition.
                if (_tableName == null) {
                    _tableName = typeof(lockboxopts).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the column fields to their table columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda captures this instance, so MapColumn receives references to this object's
            // own fields. The base class decides when to run it, and each call pairs one field
            // with the column of the same name.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _processflag, Columns.PROCESSFLAG);
                objectMapper.MapColumn(ref _lbitemtypenum, Columns.LBITEMTYPENUM);
                objectMapper.MapColumn(ref _custitemtypenum, Columns.CUSTITEMTYPENUM);
                objectMapper.MapColumn(ref _mandatoryflags, Columns.MANDATORYFLAGS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _kwcoaname, Columns.KWCOANAME);
                objectMapper.MapColumn(ref _kwcoaaddress1, Columns.KWCOAADDRESS1);
                objectMapper.MapColumn(ref _kwcoaaddress2, Columns.KWCOAADDRESS2);
                objectMapper.MapColumn(ref _kwcoaaddress3, Columns.KWCOAADDRESS3);
                objectMapper.MapColumn(ref _kwcoacity, Columns.KWCOACITY);
                objectMapper.MapColumn(ref _kwcoastate, Columns.KWCOASTATE);
                objectMapper.MapColumn(ref _kwcoazipcode, Columns.KWCOAZIPCODE);
                objectMapper.MapColumn(ref _kwcoacountry, Columns.KWCOACOUNTRY);
                objectMapper.MapColumn(ref _kwcoacompleted, Columns.KWCOACOMPLETED);
                objectMapper.MapColumn(ref _lbkeytypenum, Columns.LBKEYTYPENUM);
                objectMapper.MapColumn(ref _bulkitemtypenum, Columns.BULKITEMTYPENUM);
                objectMapper.MapColumn(ref _cditemtypenum, Columns.CDITEMTYPENUM);
                objectMapper.MapColumn(ref _batchprintitnum, Columns.BATCHPRINTITNUM);
                // The last of the nineteen mappings, in the same order as Columns.All and the
                // column definitions.
                objectMapper.MapColumn(ref _batchprintlimit, Columns.BATCHPRINTLIMIT);
            });
        }

        //-----Implemented methods-----

        public override void SetMaxnumKey(string dataSourceName) {}

        /// <summary>
        /// Returning false keeps the standard key generation. SetMaxnumKey is empty and every
        /// column's MaxNumKey is 0, so this class adds no key handling of its own.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        // This function initializes the table on the first use so that
        // the results can be cached for use by the serialable data objects.
        internal static TableDefinition initTableDef() {
            // Builds the definition from the table name "lockboxopts", nineteen Integer columns
            // (none of them primary or identity), an empty index array, the Data space, the class
            // type and a final string argument. Each Property string names the private field that
            // holds the column, for example "_kwcoacity" for kwcoacity.
            TableDefinition result = new TableDefinition(
                "lockboxopts",
                new ColumnDefinition[] {
                    new ColumnDefinition("processflag", DataType.Integer) { Property = "_processflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("lbitemtypenum", DataType.Integer) { Property = "_lbitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("custitemtypenum", DataType.Integer) { Property = "_custitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("mandatoryflags", DataType.Integer) { Property = "_mandatoryflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoaname", DataType.Integer) { Property = "_kwcoaname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoaaddress1", DataType.Integer) { Property = "_kwcoaaddress1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoaaddress2", DataType.Integer) { Property = "_kwcoaaddress2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoaaddress3", DataType.Integer) { Property = "_kwcoaaddress3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoacity", DataType.Integer) { Property = "_kwcoacity", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoastate", DataType.Integer) { Property = "_kwcoastate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoazipcode", DataType.Integer) { Property = "_kwcoazipcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoacountry", DataType.Integer) { Property = "_kwcoacountry", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("kwcoacompleted", DataType.Integer) { Property = "_kwcoacompleted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("lbkeytypenum", DataType.Integer) { Property = "_lbkeytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("bulkitemtypenum", DataType.Integer) { Property = "_bulkitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("cditemtypenum", DataType.Integer) { Property = "_cditemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("batchprintitnum", DataType.Integer) { Property = "_batchprintitnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("batchprintlimit", DataType.Integer) { Property = "_batchprintlimit", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                },
                new IndexDefinition[] {
                },
                Meldanix.Data.DbSpace.Data,
                typeof(lockboxopts),
                "dranerel"
            );
            // The static initializer stores this result in _tableDef, so the definition is built
            // once, when the class is first initialized.
            return result;
        }
    }
}
namespace FenteLor {
    //  This class is Serializable and can be serialized with a BinaryFormatter.
    //  Changing this class may affect the ability to serialize with this class. 
    //  Be careful!
    [Serializable()]
    public sealed class domaincache: DataObject {

        // Table definition.
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns this class's own shared definition, which is separate from the definitions of
        /// the other two classes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        // Column names.
        public static class ColumnNames {
            /// <summary>
            /// emailarchivenum is an Integer column held in a long field, and domain is a Char
            /// column of length 255 held in a string.
            /// </summary>
            public const string EMAILARCHIVENUM = "emailarchivenum";
            public const string DOMAIN = "domain";
        }

        // Column definitions.
        public static class Columns {
            /// <summary>
            /// An IntegerColumn, to match the DataType.Integer entry for emailarchivenum in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn EMAILARCHIVENUM = DatabaseColumn.Create<IntegerColumn>("emailarchivenum", _tableDef);
            /// <summary>
            /// A CharColumn, to match DataType.Char in initTableDef. Creating it reads _tableDef,
            /// which forces initTableDef to run first.
            /// </summary>
            public static readonly CharColumn DOMAIN = DatabaseColumn.Create<CharColumn>("domain", _tableDef);
            /// <summary>
            /// Lists both columns in the same order as the definition and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    EMAILARCHIVENUM,
                    DOMAIN
                });
        }

        // Column fields.
        private long _emailarchivenum;

        // Column properties.
        public long emailarchivenum { 
            get { return _emailarchivenum; }
            // Passes the field by reference with the EMAILARCHIVENUM constant, like every setter
            // in these classes.
            set { setFieldIfDifferent(ref _emailarchivenum, value, ColumnNames.EMAILARCHIVENUM); }
        }

        // Column fields with display length and default values.

        private string _domain = Common.Default.ONBASE_DEFAULT_STRING;

       /// <summary>
       /// A new instance holds the shared default string from Common.Default for _domain, not null,
       /// until a mapped value or this setter replaces it.
       /// </summary>
       public string domain { 
            get { return _domain; }
            // The setter does not compare the length against the 255 declared in initTableDef. The
            // value goes unchanged to setFieldIfDifferent with the DOMAIN constant.
            set {setFieldIfDifferent(ref _domain, value, ColumnNames.DOMAIN); }
        }
        /// <summary>
        /// Holds the table name after TableName is first read.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                // Lazily set to "domaincache", which matches the table name passed in
                // initTableDef.
                if (_tableName == null) {
                    _tableName = typeof(domaincache).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the column fields to their table columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Maps the long field and the string field of this instance, in the same order as
            // Columns.All.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _emailarchivenum, Columns.EMAILARCHIVENUM);
                objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
            });
        }

        //-----Implemented methods-----

        public override void SetMaxnumKey(string dataSourceName) {}

        /// <summary>
        /// As in lockboxopts, false keeps standard key generation, and the empty SetMaxnumKey
        /// matches the MaxNumKey of 0 on both columns.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        // This function initializes the table on the first use so that
        // the results can be cached for use by the serialable data objects.
        internal static TableDefinition initTableDef() {
            // The Property strings "_emailarchivenum" and "_domain" must match the field names
            // exactly. The length 255 on domain applies to the Char column only.
            // No indexes or primary key are declared for this table.
            return new TableDefinition(
                "domaincache",
                new ColumnDefinition[] {
                    new ColumnDefinition("emailarchivenum", DataType.Integer) { Property = "_emailarchivenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("domain", DataType.Char, 255 ) { Property = "_domain", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                },
                new IndexDefinition[] {
                },
                Meldanix.Data.DbSpace.Data,
                typeof(domaincache),
                "dranerel"
            );
        }
    } // End domaincache
}
namespace FenteLor {
    //  This class is Serializable and can be serialized with a BinaryFormatter.
    //  Changing this class may affect the ability to serialize with this class. 
    //  Be careful!
    [Serializable()]
    public sealed class ealnstylesheet: DataObject {

        // Table definition.
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the definition built once for ealnstylesheet by its static initializer.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        // Column names.
        public static class ColumnNames {
            /// <summary>
            /// sspath is a Char column of length 255 and ssflags is an Integer column, as declared
            /// in initTableDef.
            /// </summary>
            public const string SSPATH = "sspath";
            public const string SSFLAGS = "ssflags";
        }

        // Column definitions.
        public static class Columns {
            /// <summary>
            /// Created in the order sspath then ssflags, the same order as initTableDef. The
            /// backing fields are declared in the opposite order, which does not matter, because
            /// MapColumn pairs each field with a column explicitly and not by position.
            /// </summary>
            public static readonly CharColumn SSPATH = DatabaseColumn.Create<CharColumn>("sspath", _tableDef);
            public static readonly IntegerColumn SSFLAGS = DatabaseColumn.Create<IntegerColumn>("ssflags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    SSPATH,
                    SSFLAGS
                });
        }

        // Column fields.
        private long _ssflags;

        // Column properties.
        public long ssflags { 
            get { return _ssflags; }
            // The long flags field is handed to setFieldIfDifferent with the SSFLAGS constant. No
            // range check is made here.
            set { setFieldIfDifferent(ref _ssflags, value, ColumnNames.SSFLAGS); }
        }

        // Column fields with display length and default values.

        private string _sspath = Common.Default.ONBASE_DEFAULT_STRING;

       /// <summary>
       /// sspath starts as the shared default string from Common.Default, not null. The setter
       /// passes any new value on unchanged, with no check against the 255 length.
       /// </summary>
       public string sspath { 
            get { return _sspath; }
            set {setFieldIfDifferent(ref _sspath, value, ColumnNames.SSPATH); }
        }
        /// <summary>
        /// Holds the table name after TableName is first read.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                // Lazily caches "ealnstylesheet", the class name, which equals the table name
                // passed in initTableDef.
                if (_tableName == null) {
                    _tableName = typeof(ealnstylesheet).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the column fields to their table columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Pairs _sspath with the CharColumn and _ssflags with the IntegerColumn for this
            // instance. The pairing is by reference, so it is unaffected by the order of the field
            // declarations.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _sspath, Columns.SSPATH);
                objectMapper.MapColumn(ref _ssflags, Columns.SSFLAGS);
            });
        }

        //-----Implemented methods-----

        public override void SetMaxnumKey(string dataSourceName) {}

        /// <summary>
        /// False selects standard key generation. Together with the empty SetMaxnumKey and a
        /// MaxNumKey of 0 on both columns, this table has no key handling of its own.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        // This function initializes the table on the first use so that
        // the results can be cached for use by the serialable data objects.
        internal static TableDefinition initTableDef() {
            // The Property strings "_sspath" and "_ssflags" must match the field names. Renaming a
            // field requires changing its string too.
            // No indexes or primary key are declared for this table.
            return new TableDefinition(
                "ealnstylesheet",
                new ColumnDefinition[] {
                    new ColumnDefinition("sspath", DataType.Char, 255 ) { Property = "_sspath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("ssflags", DataType.Integer) { Property = "_ssflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                },
                new IndexDefinition[] {
                },
                Meldanix.Data.DbSpace.Data,
                typeof(ealnstylesheet),
                "dranerel"
            );
        }
    } // End ealnstylesheet
}
