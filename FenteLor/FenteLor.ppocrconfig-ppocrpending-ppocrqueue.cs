/*
 * Maps three database tables of an OCR preprocessing stage onto serializable data objects.
 * ppocrconfig holds settings such as paths, logs, notification values, block size and item type
 * numbers. ppocrpending holds job rows keyed by a ppjobnum that SetMaxnumKey generates while it is
 * still 0. ppocrqueue holds input-file rows that are unique per ppjobnum and registernum pair.
 * Each class builds one static TableDefinition when the type initializes and exposes typed column
 * handles through its nested Columns class. Property setters pass writes to the base class's
 * setFieldIfDifferent, while InitializeColumns gives the mapper direct ref access to the same
 * backing fields.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    /// <summary>
    /// Holds the settings for the OCR preprocessing stage: polling, working, output and backup
    /// locations, logs, notification, block size and item types. These three classes all use the
    /// "dranerel" schema.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class ppocrconfig : Meldanix.Data.DataObject {
        /// <summary>
        /// Typed handles for this table's columns, each built from its ColumnNames constant and the
        /// outer class's _tableDef. Reading _tableDef here forces the outer type's static
        /// initialization to run first, so the definition exists before any handle is created.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.CharColumn POLLPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.POLLPATH, _tableDef);

            public static readonly Meldanix.Data.CharColumn POLLSPEC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.POLLSPEC, _tableDef);

            public static readonly Meldanix.Data.CharColumn WORKPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.WORKPATH, _tableDef);

            public static readonly Meldanix.Data.CharColumn OUTPUTPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.OUTPUTPATH, _tableDef);

            public static readonly Meldanix.Data.CharColumn SUCCESSLOG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.SUCCESSLOG, _tableDef);

            public static readonly Meldanix.Data.CharColumn ERRORLOGFILE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ERRORLOGFILE, _tableDef);

            public static readonly Meldanix.Data.CharColumn NOTIFYEMAIL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.NOTIFYEMAIL, _tableDef);

            public static readonly Meldanix.Data.CharColumn BACKUPPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.BACKUPPATH, _tableDef);

            /// <summary>
            /// The integer settings use IntegerColumn handles, matching the Integer DataType that
            /// initTableDef gives them. The string settings above use CharColumn, matching Char.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn BLOCKSIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.BLOCKSIZE, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ARCHITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ARCHITEMTYPENUM, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn CONFIGITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CONFIGITEMTYPENUM, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn NOTIFYFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.NOTIFYFLAGS, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn OCRSETTINGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OCRSETTINGS, _tableDef);

            public static readonly Meldanix.Data.CharColumn PROCESSNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.PROCESSNAME, _tableDef);

            public static readonly Meldanix.Data.CharColumn EXCLUDECHARS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.EXCLUDECHARS, _tableDef);

            /// <summary>
            /// All holds the fifteen handles in the same order that initTableDef declares its
            /// columns. A new column has to be added to ColumnNames, to this class, to initTableDef
            /// and to InitializeColumns together.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { POLLPATH, POLLSPEC, WORKPATH, OUTPUTPATH, SUCCESSLOG, ERRORLOGFILE, NOTIFYEMAIL, BACKUPPATH, BLOCKSIZE, ARCHITEMTYPENUM, CONFIGITEMTYPENUM, NOTIFYFLAGS, OCRSETTINGS, PROCESSNAME, EXCLUDECHARS });
        }
        /// <summary>
        /// Lowercase database names shared by the Columns handles and the ColumnDefinition entries.
        /// Changing one constant renames the column for both at once.
        /// </summary>
        public static class ColumnNames {
            public const string POLLPATH = "pollpath";

            public const string POLLSPEC = "pollspec";

            public const string WORKPATH = "workpath";

            public const string OUTPUTPATH = "outputpath";

            public const string SUCCESSLOG = "successlog";

            public const string ERRORLOGFILE = "errorlogfile";

            public const string NOTIFYEMAIL = "notifyemail";

            public const string BACKUPPATH = "backuppath";

            public const string BLOCKSIZE = "blocksize";

            public const string ARCHITEMTYPENUM = "architemtypenum";

            public const string CONFIGITEMTYPENUM = "configitemtypenum";

            public const string NOTIFYFLAGS = "notifyflags";

            public const string OCRSETTINGS = "ocrsettings";

            public const string PROCESSNAME = "processname";

            public const string EXCLUDECHARS = "excludechars";
        }
        /// <summary>
        /// Built by initTableDef when the type initializes. Static initializers run in textual
        /// order, so this runs before the _tableName initializer further down.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// String settings start from the shared default string rather than null. A new object
        /// therefore carries that default in each text column until it is set or mapped.
        /// </summary>
        private string _pollpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _pollspec = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _workpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _outputpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _successlog = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _errorlogfile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _notifyemail = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _backuppath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Integer settings are held as long and start at 0. The column type declared for them in
        /// initTableDef is Integer.
        /// </summary>
        private long _blocksize;
        private long _architemtypenum;
        private long _configitemtypenum;
        private long _notifyflags;
        private long _ocrsettings;
        private string _processname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _excludechars = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName. initTableDef has already filled it while building _tableDef, and
        /// this later initializer sets it back to null. The next read then simply computes the same
        /// class name again.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Every field value of a new object comes from the field initializers above.
        /// </summary>
        public ppocrconfig() : 
                base() {
        }
        /// <summary>
        /// Returns the single static definition, so all instances of this class share one
        /// TableDefinition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// 
        ///             pollpath: "workpath/ppjqnum.ocr/polled" = regsiter = "inputroot/registerfile" for majority of entries
        ///             pollspec:  : "spec = spec;itemrange;qupath;timeout;stabletimeout;filemask;" for majority of entries
        ///             workpath: location of MIfCOL working directory & location of Meldanix.PrepOCR.exe
        ///             outputpath : "outputroot/%s/ppjqnum-number.hpf"
        ///             successlog : "workpath/passed.log"
        ///             errorlogfile : "workpath/error.log"
        ///             
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string pollpath {
            get {
                return this._pollpath;
            }
            set {
                // Instead of assigning directly, the setter passes the field by ref, the new value
                // and the column name to the base class's setFieldIfDifferent. Every property in
                // this file is written the same way.
                base.setFieldIfDifferent(ref this._pollpath, value, "pollpath");
            }
        }
        /// <summary>
        /// 
        ///             pollspec:  : "spec = spec;itemrange;qupath;timeout;stabletimeout;filemask;" for majority of entries
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 50
        /// </remarks>
        public string pollspec {
            get {
                return this._pollspec;
            }
            set {
                // initTableDef limits this column to 50 characters, shorter than the 255 given to
                // the path columns around it.
                base.setFieldIfDifferent(ref this._pollspec, value, "pollspec");
            }
        }
        /// <summary>
        /// 
        ///             register = "inputroot/registerfile" for majority of entries
        ///             pollspec:  : "spec = spec;itemrange;qupath;timeout;stabletimeout;filemask;" for majority of entries
        ///             workpath: location of MIfCOL working directory & location of Meldanix.PrepOCR.exe
        ///             outputpath : "outputroot/%s/ppjqnum-number.hpf"
        ///             successlog : "workpath/passed.log"
        ///             errorlogfile : "workpath/error.log"
        ///             
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string workpath {
            get {
                return this._workpath;
            }
            set {
                // The 255-character limit for this column is set in initTableDef next to the other
                // path columns.
                base.setFieldIfDifferent(ref this._workpath, value, "workpath");
            }
        }
        /// <summary>
        /// 
        ///             outputpath : "outputroot/%s/ppjqnum-number.hpf"
        ///             workpath: location of MIfCOL working directory & location of Meldanix.PrepOCR.exe
        ///             successlog : "workpath/passed.log"
        ///             errorlogfile : "workpath/error.log"
        ///             
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string outputpath {
            get {
                return this._outputpath;
            }
            set {
                // This config-level outputpath is a separate field and column from the outputpath
                // columns of ppocrpending and ppocrqueue. Only their names are the same.
                base.setFieldIfDifferent(ref this._outputpath, value, "outputpath");
            }
        }
        /// <summary>
        /// 
        ///             successlog : "workpath/passed.log"
        ///             workpath: location of MIfCOL working directory & location of Meldanix.PrepOCR.exe
        ///             errorlogfile : "workpath/error.log"
        ///             
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string successlog {
            get {
                return this._successlog;
            }
            set {
                // Like errorlogfile, this is a 255-character Char column.
                base.setFieldIfDifferent(ref this._successlog, value, "successlog");
            }
        }
        /// <summary>
        /// 
        ///             errorlogfile : "workpath/error.log"
        ///             workpath: location of MIfCOL working directory & location of Meldanix.PrepOCR.exe
        ///             
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string errorlogfile {
            get {
                return this._errorlogfile;
            }
            set {
                // Written the same way as successlog, through setFieldIfDifferent with its own
                // column name.
                base.setFieldIfDifferent(ref this._errorlogfile, value, "errorlogfile");
            }
        }
        /// <summary>
        /// 
        ///             notifyemail : email address to notify
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 80
        /// </remarks>
        public string notifyemail {
            get {
                return this._notifyemail;
            }
            set {
                // initTableDef limits this column to 80 characters.
                base.setFieldIfDifferent(ref this._notifyemail, value, "notifyemail");
            }
        }
        /// <summary>
        /// 
        ///             backuppath : "backuproot/%s/ppjqnum-number.hpf"
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string backuppath {
            get {
                return this._backuppath;
            }
            set {
                // A 255-character Char column, like the other path settings.
                base.setFieldIfDifferent(ref this._backuppath, value, "backuppath");
            }
        }
        /// <summary>
        /// 
        ///             blocksize : the same value as in the box.ini + 1 e.g 7850
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long blocksize {
            get {
                return this._blocksize;
            }
            set {
                // The field is a long, while the remarks give the column the Int32 range. Values
                // beyond that range fit the field but lie outside the column's declared range.
                base.setFieldIfDifferent(ref this._blocksize, value, "blocksize");
            }
        }
        /// <summary>
        /// 
        ///             architemtypenum : >0 if archive item is to be created for each output file of regsiter is to be archived e.g 123
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long architemtypenum {
            get {
                return this._architemtypenum;
            }
            set {
                // Holds 0 from the field default until it is set or mapped.
                base.setFieldIfDifferent(ref this._architemtypenum, value, "architemtypenum");
            }
        }
        /// <summary>
        /// 
        ///             configitemtypenum : >0 if configuration item is to be created e.g 0
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long configitemtypenum {
            get {
                return this._configitemtypenum;
            }
            set {
                // Holds 0 from the field default until it is set or mapped, like architemtypenum.
                base.setFieldIfDifferent(ref this._configitemtypenum, value, "configitemtypenum");
            }
        }
        /// <summary>
        /// An Integer column held in a long field. It starts at 0 and has no summary of its own.
        /// </summary>
        public long notifyflags {
            get {
                return this._notifyflags;
            }
            set {
                base.setFieldIfDifferent(ref this._notifyflags, value, "notifyflags");
            }
        }
        /// <summary>
        /// Another Integer column held in a long field that starts at 0. It is mapped and persisted
        /// like notifyflags.
        /// </summary>
        public long ocrsettings {
            get {
                return this._ocrsettings;
            }
            set {
                base.setFieldIfDifferent(ref this._ocrsettings, value, "ocrsettings");
            }
        }
        /// <summary>
        /// 
        ///             processname : the process name e.g "ondocumenthub.exe x x x x"
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 100
        /// </remarks>
        public string processname {
            get {
                return this._processname;
            }
            set {
                // initTableDef limits this column to 100 characters.
                base.setFieldIfDifferent(ref this._processname, value, "processname");
            }
        }
        /// <summary>
        /// 
        ///             excludechars : chars to be exclueded e.g ~!@
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string excludechars {
            get {
                return this._excludechars;
            }
            set {
                // initTableDef limits this column to 255 characters.
                base.setFieldIfDifferent(ref this._excludechars, value, "excludechars");
            }
        }
        /// <summary>
        /// Uses the class's own type name, "ppocrconfig", as the table name, so renaming the class
        /// renames the table. No lock is taken here. Concurrent first reads all compute and store
        /// the same string.
        /// </summary>
        public static string TableName {
            get {
                // _tableName is null on the first read and again just after static initialization,
                // because of the initializer order described above. Either case recomputes the
                // same name.
                if ((_tableName == null)) {
                    _tableName = typeof(ppocrconfig).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers a single delegate with the builder. The delegate captures this, so it always
        /// acts on the instance it was built for. Each backing field goes to the mapper by ref, so
        /// the mapper can read or assign the field directly without the property setters. Mapping
        /// follows the same column order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._pollpath, Columns.POLLPATH);
                        objectMapper.MapColumn(ref this._pollspec, Columns.POLLSPEC);
                        objectMapper.MapColumn(ref this._workpath, Columns.WORKPATH);
                        objectMapper.MapColumn(ref this._outputpath, Columns.OUTPUTPATH);
                        objectMapper.MapColumn(ref this._successlog, Columns.SUCCESSLOG);
                        objectMapper.MapColumn(ref this._errorlogfile, Columns.ERRORLOGFILE);
                        objectMapper.MapColumn(ref this._notifyemail, Columns.NOTIFYEMAIL);
                        objectMapper.MapColumn(ref this._backuppath, Columns.BACKUPPATH);
                        objectMapper.MapColumn(ref this._blocksize, Columns.BLOCKSIZE);
                        objectMapper.MapColumn(ref this._architemtypenum, Columns.ARCHITEMTYPENUM);
                        objectMapper.MapColumn(ref this._configitemtypenum, Columns.CONFIGITEMTYPENUM);
                        objectMapper.MapColumn(ref this._notifyflags, Columns.NOTIFYFLAGS);
                        objectMapper.MapColumn(ref this._ocrsettings, Columns.OCRSETTINGS);
                        objectMapper.MapColumn(ref this._processname, Columns.PROCESSNAME);
                        objectMapper.MapColumn(ref this._excludechars, Columns.EXCLUDECHARS);
                    });
        }
        /// <summary>
        /// Assigns nothing. No column of this table is marked primary, and no key is generated for
        /// it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        /// <summary>
        /// Returns false, as the other two classes in this file also do.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        /// <summary>
        /// Builds the fifteen column definitions that define this table. Each Property names its
        /// private backing field as a plain string, so renaming a field also requires editing that
        /// string. No column is primary, the index array is empty, and the table goes in
        /// DbSpace.Data, whereas the other two tables use DbSpace.Index. Calling TableName from
        /// here works because TableName computes the name whenever its cache is null.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // Char columns carry an explicit length, while Integer columns omit it. Every column
            // here has MaxNumKey 0.
            return new TableDefinition(TableName, new ColumnDefinition[] {
                            new ColumnDefinition(
                                ColumnNames.POLLPATH, Meldanix.Data.DataType.Char, 255) { Property = "_pollpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.POLLSPEC, Meldanix.Data.DataType.Char, 50) { Property = "_pollspec", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.WORKPATH, Meldanix.Data.DataType.Char, 255) { Property = "_workpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.OUTPUTPATH, Meldanix.Data.DataType.Char, 255) { Property = "_outputpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.SUCCESSLOG, Meldanix.Data.DataType.Char, 255) { Property = "_successlog", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.ERRORLOGFILE, Meldanix.Data.DataType.Char, 255) { Property = "_errorlogfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.NOTIFYEMAIL, Meldanix.Data.DataType.Char, 80) { Property = "_notifyemail", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.BACKUPPATH, Meldanix.Data.DataType.Char, 255) { Property = "_backuppath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.BLOCKSIZE, Meldanix.Data.DataType.Integer) { Property = "_blocksize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.ARCHITEMTYPENUM, Meldanix.Data.DataType.Integer) { Property = "_architemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.CONFIGITEMTYPENUM, Meldanix.Data.DataType.Integer) { Property = "_configitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.NOTIFYFLAGS, Meldanix.Data.DataType.Integer) { Property = "_notifyflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.OCRSETTINGS, Meldanix.Data.DataType.Integer) { Property = "_ocrsettings", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.PROCESSNAME, Meldanix.Data.DataType.Char, 100) { Property = "_processname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.EXCLUDECHARS, Meldanix.Data.DataType.Char, 255) { Property = "_excludechars", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }}, new IndexDefinition[0], DbSpace.Data, typeof(ppocrconfig), "dranerel");
        }
    }
    
    /// <summary>
    /// Persists job rows. ppjobnum is the primary key and is filled by SetMaxnumKey when it is 0.
    /// registernum has its own non-unique index. itemnum, itemrange, outputpath, flags and
    /// inputroot carry the job's details. The static definition, caching and mapping pattern is the
    /// same as in ppocrconfig.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class ppocrpending : Meldanix.Data.DataObject {
        public static class Columns {
            /// <summary>
            /// Reading _tableDef forces ppocrpending's static initialization before these handles
            /// are built, as in ppocrconfig.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PPJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PPJOBNUM, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ITEMRANGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMRANGE, _tableDef);

            public static readonly Meldanix.Data.CharColumn OUTPUTPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.OUTPUTPATH, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly Meldanix.Data.CharColumn INPUTROOT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.INPUTROOT, _tableDef);

            /// <summary>
            /// The seven handles follow the order of initTableDef's columns array. That array's
            /// positions also decide which columns the two indexes cover.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { PPJOBNUM, REGISTERNUM, ITEMNUM, ITEMRANGE, OUTPUTPATH, FLAGS, INPUTROOT });
        }
        /// <summary>
        /// These names are also used as the column names in initTableDef. ppocrqueue declares
        /// ppjobnum, registernum, outputpath and flags under the same strings.
        /// </summary>
        public static class ColumnNames {
            public const string PPJOBNUM = "ppjobnum";

            public const string REGISTERNUM = "registernum";

            public const string ITEMNUM = "itemnum";

            public const string ITEMRANGE = "itemrange";

            public const string OUTPUTPATH = "outputpath";

            public const string FLAGS = "flags";

            public const string INPUTROOT = "inputroot";
        }
        /// <summary>
        /// Built when the type initializes, before the _tableName initializer below runs.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// A value of 0 means no key has been assigned yet. SetMaxnumKey depends on this to decide
        /// whether to generate one.
        /// </summary>
        private long _ppjobnum;
        private long _registernum;
        private long _itemnum;
        private long _itemrange;
        /// <summary>
        /// Text columns start from the shared default string and integer columns start from 0.
        /// </summary>
        private string _outputpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private string _inputroot = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName. Its initializer runs after _tableDef's and clears the value cached
        /// during initTableDef, so the next read recomputes it.
        /// </summary>
        private static string _tableName = null;
        public ppocrpending() : 
                base() {
        }
        /// <summary>
        /// Every instance shares the one static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// 
        ///             ppjobnum : primary key of pending entry
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long ppjobnum {
            get {
                return this._ppjobnum;
            }
            set {
                // SetMaxnumKey also assigns through this setter. A generated key therefore reaches
                // setFieldIfDifferent the same way a caller-supplied key does.
                base.setFieldIfDifferent(ref this._ppjobnum, value, "ppjobnum");
            }
        }
        /// <summary>
        /// 
        ///             registernum : FK to Register index
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long registernum {
            get {
                return this._registernum;
            }
            set {
                // registernum is covered by the non-unique index ppocrpending2, so several pending
                // rows may share one registernum.
                base.setFieldIfDifferent(ref this._registernum, value, "registernum");
            }
        }
        /// <summary>
        /// 
        ///             itemnum : itemnum from register
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long itemnum {
            get {
                return this._itemnum;
            }
            set {
                // A plain Integer column held in a long. No index covers it.
                base.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }
        /// <summary>
        /// 
        ///             itemrange : range of itemnums in quqe file for this job
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long itemrange {
            get {
                return this._itemrange;
            }
            set {
                // Starts at 0 until it is set or mapped.
                base.setFieldIfDifferent(ref this._itemrange, value, "itemrange");
            }
        }
        /// <summary>
        /// 
        ///             outputpath : full path to output folder
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string outputpath {
            get {
                return this._outputpath;
            }
            set {
                // initTableDef limits this column to 255 characters.
                base.setFieldIfDifferent(ref this._outputpath, value, "outputpath");
            }
        }
        public long flags {
            get {
                return this._flags;
            }
            set {
                // An Integer column that starts at 0. Like the other integers here it is held in a
                // long.
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        /// <summary>
        /// 
        ///             inputroot : root part of input file to strip
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 50
        /// </remarks>
        public string inputroot {
            get {
                return this._inputroot;
            }
            set {
                // initTableDef limits this column to 50 characters, while outputpath gets 255.
                base.setFieldIfDifferent(ref this._inputroot, value, "inputroot");
            }
        }
        /// <summary>
        /// Yields "ppocrpending", the class's own type name.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(ppocrpending).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// The delegate captures this and passes the seven backing fields by ref, in the same order
        /// as Columns.All. The mapper can therefore assign fields without going through
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._ppjobnum, Columns.PPJOBNUM);
                        objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
                        objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                        objectMapper.MapColumn(ref this._itemrange, Columns.ITEMRANGE);
                        objectMapper.MapColumn(ref this._outputpath, Columns.OUTPUTPATH);
                        objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                        objectMapper.MapColumn(ref this._inputroot, Columns.INPUTROOT);
                    });
        }
        /// <summary>
        /// Generates a key only while ppjobnum is 0. A new object at 0 receives a key from the
        /// generator. An object that already holds 42, whether set by a caller or loaded by the
        /// mapper, keeps 42. Calling the method a second time changes nothing once the first call
        /// has stored a nonzero key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.ppjobnum == 0)) {
                long t;
                // Passes the caller's dataSourceName and the PPJobNum legacy key to the generator,
                // so the key comes from that data source's sequence.
                t = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PPJobNum);
                // The assignment goes through the property rather than the field, so
                // setFieldIfDifferent receives the new key under the name "ppjobnum".
                this.ppjobnum = t;
            }
        }
        /// <summary>
        /// Returns false, the same as ppocrconfig and ppocrqueue.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        /// <summary>
        /// Builds the column array before the TableDefinition, so that the index definitions can
        /// refer to entries of the same array.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // Only ppjobnum is primary and has a nonzero MaxNumKey (205). Every other column has
            // IsPrimary false and MaxNumKey 0.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                            new ColumnDefinition(
                                ColumnNames.PPJOBNUM, Meldanix.Data.DataType.Integer) { Property = "_ppjobnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 205 },
                            new ColumnDefinition(
                                ColumnNames.REGISTERNUM, Meldanix.Data.DataType.Integer) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.ITEMNUM, Meldanix.Data.DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.ITEMRANGE, Meldanix.Data.DataType.Integer) { Property = "_itemrange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.OUTPUTPATH, Meldanix.Data.DataType.Char, 255) { Property = "_outputpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.FLAGS, Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.INPUTROOT, Meldanix.Data.DataType.Char, 50) { Property = "_inputroot", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // ppocrpending1 is a unique index on columns[0] (ppjobnum). ppocrpending2 is a
            // non-unique index on columns[1] (registernum). Both refer to the columns by position,
            // so reordering the array changes which columns are indexed. The table and both
            // indexes are placed in DbSpace.Index.
            return new TableDefinition(TableName, columns, new IndexDefinition[] {
                            new IndexDefinition("ppocrpending1",
                                new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Index) { IsUnique = true },
                            new IndexDefinition("ppocrpending2",
                                new ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Index)}, DbSpace.Index, typeof(ppocrpending), "dranerel");
        }
    }
    
    /// <summary>
    /// Persists rows that pair a ppjobnum and registernum with an input file, an output path and
    /// flags. No column is primary and no key is generated, so callers supply both numbers. The
    /// unique index ppocrqueue1 allows one row per pair. The static definition and mapping pattern
    /// is the same as in the other two classes.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class ppocrqueue : Meldanix.Data.DataObject {
        public static class Columns {
            /// <summary>
            /// Reading _tableDef forces ppocrqueue's type initialization before these handles are
            /// built.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PPJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PPJOBNUM, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);

            public static readonly Meldanix.Data.CharColumn INPUTFILE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.INPUTFILE, _tableDef);

            public static readonly Meldanix.Data.CharColumn OUTPUTPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.OUTPUTPATH, _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// The five handles follow the order of initTableDef's columns array.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { PPJOBNUM, REGISTERNUM, INPUTFILE, OUTPUTPATH, FLAGS });
        }
        /// <summary>
        /// ppjobnum and registernum use the same column names and Integer type as in ppocrpending.
        /// </summary>
        public static class ColumnNames {
            public const string PPJOBNUM = "ppjobnum";

            public const string REGISTERNUM = "registernum";

            public const string INPUTFILE = "inputfile";

            public const string OUTPUTPATH = "outputpath";

            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Built once when the type initializes, before the _tableName initializer below runs.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Both key numbers start at 0 and stay 0 unless a caller or the mapper sets them, because
        /// SetMaxnumKey here assigns nothing.
        /// </summary>
        private long _ppjobnum;
        private long _registernum;
        /// <summary>
        /// The two path columns start from the shared default string rather than null.
        /// </summary>
        private string _inputfile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _outputpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// Cleared by its own initializer after initTableDef has cached a value, so the next
        /// TableName read recomputes it.
        /// </summary>
        private static string _tableName = null;
        public ppocrqueue() : 
                base() {
        }
        /// <summary>
        /// All instances share the one static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// 
        ///             ppjobnum :  ppjob entry mumber
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long ppjobnum {
            get {
                return this._ppjobnum;
            }
            set {
                // Nothing in this class generates this number. A value of 0 is stored as 0 and
                // becomes part of the unique pair.
                base.setFieldIfDifferent(ref this._ppjobnum, value, "ppjobnum");
            }
        }
        /// <summary>
        /// 
        ///             registernum :   registger number
        /// 
        /// </summary>
        /// <remarks>
        /// 
        ///         Type: System.Int32
        ///         Minimum: -2,147,483,648
        ///         Maximum: 2,147,483,647
        ///         Fixed Precision: False
        ///         
        /// </remarks>
        public long registernum {
            get {
                return this._registernum;
            }
            set {
                // Forms the ppocrqueue1 unique pair together with ppjobnum.
                base.setFieldIfDifferent(ref this._registernum, value, "registernum");
            }
        }
        /// <summary>
        /// 
        ///             inputfile : input file to be OCR e.g. 100-208526.tif
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string inputfile {
            get {
                return this._inputfile;
            }
            set {
                // initTableDef limits this column to 255 characters.
                base.setFieldIfDifferent(ref this._inputfile, value, "inputfile");
            }
        }
        /// <summary>
        /// 
        ///             outputpath : location of output path e.g. c:/output
        /// 
        /// </summary>
        /// <remarks>
        /// Type: System.Char | Length: 255
        /// </remarks>
        public string outputpath {
            get {
                return this._outputpath;
            }
            set {
                // initTableDef limits this column to 255 characters, the same as inputfile.
                base.setFieldIfDifferent(ref this._outputpath, value, "outputpath");
            }
        }
        public long flags {
            get {
                return this._flags;
            }
            set {
                // An Integer column held in a long that starts at 0.
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        /// <summary>
        /// Yields "ppocrqueue", the class's own type name.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(ppocrqueue).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Passes the five backing fields to the mapper by ref, in Columns.All order, on the
        /// instance the delegate captured.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._ppjobnum, Columns.PPJOBNUM);
                        objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
                        objectMapper.MapColumn(ref this._inputfile, Columns.INPUTFILE);
                        objectMapper.MapColumn(ref this._outputpath, Columns.OUTPUTPATH);
                        objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    });
        }
        /// <summary>
        /// Assigns nothing. Both parts of the unique pair come from the caller, and a second row
        /// with an existing (ppjobnum, registernum) pair conflicts with the unique index
        /// ppocrqueue1.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        /// <summary>
        /// Returns false, like the other two classes.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        /// <summary>
        /// No column is marked primary, and every MaxNumKey is 0. Uniqueness comes only from the
        /// index built below.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                            new ColumnDefinition(
                                ColumnNames.PPJOBNUM, Meldanix.Data.DataType.Integer) { Property = "_ppjobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.REGISTERNUM, Meldanix.Data.DataType.Integer) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.INPUTFILE, Meldanix.Data.DataType.Char, 255) { Property = "_inputfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.OUTPUTPATH, Meldanix.Data.DataType.Char, 255) { Property = "_outputpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                            new ColumnDefinition(
                                ColumnNames.FLAGS, Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // ppocrqueue1 is one unique index over columns[0] and columns[1], ppjobnum and
            // registernum, picked by position in the array. For example, rows (7, 3) and (7, 4)
            // may coexist, but a second (7, 3) may not.
            return new TableDefinition(TableName, columns, new IndexDefinition[] {
                            new IndexDefinition("ppocrqueue1",
                                new ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.Index) { IsUnique = true }}, DbSpace.Index, typeof(ppocrqueue), "dranerel");
        }
    }
}
