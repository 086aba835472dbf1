/*
 * Maps three database tables, s3dgajobhist, s3dgarepairhist and s3dgarule, to serializable
 * DataObject subclasses that all follow one pattern. Each class builds a static TableDefinition
 * once through initTableDef. Its nested Columns fields and GetTableDefinition then hand that same
 * definition to the data layer. Property setters pass every write to setFieldIfDifferent along
 * with the column name, and InitializeColumns registers a map action that binds each backing field
 * by ref to its typed column. Column order in initTableDef, Columns.All, ColumnNames and the map
 * action is kept in step by hand. Only s3dgarule fills its key in SetMaxnumKey; the two history
 * classes leave that method empty.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.Types;
using Common=FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Holds one row of s3dgajobhist. It has thirteen columns: the unique key s3dgajobnum, eight
    /// other integer columns and four DateTime columns. The class is sealed, so the whole mapping
    /// lives here.
    /// </summary>
    [Serializable()]
    public sealed class s3dgajobhist: DataObject
    {
        /// <summary>
        /// Returns the static definition that initTableDef built when the class was first
        /// initialized, rather than building a new one on each call.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// These fields are created against _tableDef. Reading any of them first runs the outer
        /// class's static initializers, so _tableDef is already built. initTableDef must not read
        /// these fields, or they would be created while _tableDef is still null.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The column type follows the definition: DataType.Integer columns become
            /// IntegerColumn and DataType.DateTime columns become DateTimeColumn. The name string
            /// is the same one given in initTableDef.
            /// </summary>
            public static readonly IntegerColumn S3DGAJOBNUM = DatabaseColumn.Create<IntegerColumn>("s3dgajobnum", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly DateTimeColumn STARTCRITERIA = DatabaseColumn.Create<DateTimeColumn>("startcriteria", _tableDef);
            public static readonly DateTimeColumn ENDCRITERIA = DatabaseColumn.Create<DateTimeColumn>("endcriteria", _tableDef);
            public static readonly IntegerColumn ANALYSISTYPE = DatabaseColumn.Create<IntegerColumn>("analysistype", _tableDef);
            public static readonly IntegerColumn ANALYSISFLAGS = DatabaseColumn.Create<IntegerColumn>("analysisflags", _tableDef);
            public static readonly DateTimeColumn JOBSTARTED = DatabaseColumn.Create<DateTimeColumn>("jobstarted", _tableDef);
            public static readonly DateTimeColumn JOBENDED = DatabaseColumn.Create<DateTimeColumn>("jobended", _tableDef);
            public static readonly IntegerColumn COMPLETIONSTATUS = DatabaseColumn.Create<IntegerColumn>("completionstatus", _tableDef);
            public static readonly IntegerColumn FILESPROCESSED = DatabaseColumn.Create<IntegerColumn>("filesprocessed", _tableDef);
            public static readonly IntegerColumn BADFILESFOUND = DatabaseColumn.Create<IntegerColumn>("badfilesfound", _tableDef);
            public static readonly IntegerColumn KBYTESDOWNLOADED = DatabaseColumn.Create<IntegerColumn>("kbytesdownloaded", _tableDef);
            public static readonly IntegerColumn MISSINGCHECKSUMS = DatabaseColumn.Create<IntegerColumn>("missingchecksums", _tableDef);
            /// <summary>
            /// The order in All matches the column definitions. Add any new column here as well as
            /// in Columns, ColumnNames, initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(S3DGAJOBNUM, DISKGROUPNUM, STARTCRITERIA, ENDCRITERIA, ANALYSISTYPE, ANALYSISFLAGS, JOBSTARTED, JOBENDED, COMPLETIONSTATUS, FILESPROCESSED, BADFILESFOUND, KBYTESDOWNLOADED, MISSINGCHECKSUMS);
        }
        /// <summary>
        /// These are compile-time constants, so their text is copied into calling code when it is
        /// compiled, and a changed value only reaches other assemblies after they are rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string S3DGAJOBNUM = "s3dgajobnum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string STARTCRITERIA = "startcriteria";
            public const string ENDCRITERIA = "endcriteria";
            public const string ANALYSISTYPE = "analysistype";
            public const string ANALYSISFLAGS = "analysisflags";
            public const string JOBSTARTED = "jobstarted";
            public const string JOBENDED = "jobended";
            public const string COMPLETIONSTATUS = "completionstatus";
            public const string FILESPROCESSED = "filesprocessed";
            public const string BADFILESFOUND = "badfilesfound";
            public const string KBYTESDOWNLOADED = "kbytesdownloaded";
            public const string MISSINGCHECKSUMS = "missingchecksums";
        }
        /// <summary>
        /// Backing field for the primary key. The map action binds it by ref, so any value the
        /// mapper stores there bypasses the setter.
        /// </summary>
        long _s3dgajobnum;
        /// <summary>
        /// Each setter passes the field by ref, the new value and the column name as a string
        /// literal. The literal has the same text as the matching ColumnNames constant, so renaming
        /// a column means editing the setter as well.
        /// </summary>
        public long s3dgajobnum
        {
            get { return this._s3dgajobnum; }
            set { setFieldIfDifferent<long>(ref _s3dgajobnum, value, "s3dgajobnum"); }
        }
        /// <summary>
        /// diskgroupnum leads the composite index s3dgajobhist2, followed by startcriteria, so
        /// lookups by disk group, with or without a start date, match that index's leading column.
        /// </summary>
        long _diskgroupnum;
        public long diskgroupnum
        {
            get { return this._diskgroupnum; }
            set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
        }
        /// <summary>
        /// The backing field is declared further down, where it is given the shared default date
        /// instead of DateTime.MinValue.
        /// </summary>
        public DateTime startcriteria
        {
            get { return this._startcriteria; }
            set { setFieldIfDifferent<DateTime>(ref _startcriteria, value, "startcriteria"); }
        }
        public DateTime endcriteria
        {
            get { return this._endcriteria; }
            set { setFieldIfDifferent<DateTime>(ref _endcriteria, value, "endcriteria"); }
        }
        /// <summary>
        /// analysistype and analysisflags have the same names and integer type as the columns in
        /// s3dgarule. Values are stored as given, and no check of the flag bits is made here.
        /// </summary>
        long _analysistype;
        public long analysistype
        {
            get { return this._analysistype; }
            set { setFieldIfDifferent<long>(ref _analysistype, value, "analysistype"); }
        }
        long _analysisflags;
        public long analysisflags
        {
            get { return this._analysisflags; }
            set { setFieldIfDifferent<long>(ref _analysisflags, value, "analysisflags"); }
        }
        public DateTime jobstarted
        {
            get { return this._jobstarted; }
            set { setFieldIfDifferent<DateTime>(ref _jobstarted, value, "jobstarted"); }
        }
        public DateTime jobended
        {
            get { return this._jobended; }
            set { setFieldIfDifferent<DateTime>(ref _jobended, value, "jobended"); }
        }
        /// <summary>
        /// The status code is kept as a plain long, and no set of allowed values is enforced by
        /// this class.
        /// </summary>
        long _completionstatus;
        public long completionstatus
        {
            get { return this._completionstatus; }
            set { setFieldIfDifferent<long>(ref _completionstatus, value, "completionstatus"); }
        }
        /// <summary>
        /// These counters are held as long in memory but declared DataType.Integer in the
        /// definition. No range or sign check is made before a value is stored.
        /// </summary>
        long _filesprocessed;
        public long filesprocessed
        {
            get { return this._filesprocessed; }
            set { setFieldIfDifferent<long>(ref _filesprocessed, value, "filesprocessed"); }
        }
        long _badfilesfound;
        public long badfilesfound
        {
            get { return this._badfilesfound; }
            set { setFieldIfDifferent<long>(ref _badfilesfound, value, "badfilesfound"); }
        }
        long _kbytesdownloaded;
        public long kbytesdownloaded
        {
            get { return this._kbytesdownloaded; }
            set { setFieldIfDifferent<long>(ref _kbytesdownloaded, value, "kbytesdownloaded"); }
        }
        long _missingchecksums;
        public long missingchecksums
        {
            get { return this._missingchecksums; }
            set { setFieldIfDifferent<long>(ref _missingchecksums, value, "missingchecksums"); }
        }
        /// <summary>
        /// Runs once, from the static initializer of _tableDef. The Property strings name the
        /// private backing fields, not the public properties, and the compiler does not check them,
        /// so renaming a field means editing its string too.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array order sets the positions used by the fields[i] references in the index
            // definitions below. Reordering the entries silently changes which columns are
            // indexed.
            ColumnDefinition[] fields = new ColumnDefinition[13] 
            {
                new ColumnDefinition("s3dgajobnum", DataType.Integer) { Property = "_s3dgajobnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("diskgroupnum", DataType.Integer) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("startcriteria", DataType.DateTime) { Property = "_startcriteria", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("endcriteria", DataType.DateTime) { Property = "_endcriteria", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("analysistype", DataType.Integer) { Property = "_analysistype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("analysisflags", DataType.Integer) { Property = "_analysisflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("jobstarted", DataType.DateTime) { Property = "_jobstarted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("jobended", DataType.DateTime) { Property = "_jobended", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("completionstatus", DataType.Integer) { Property = "_completionstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("filesprocessed", DataType.Integer) { Property = "_filesprocessed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("badfilesfound", DataType.Integer) { Property = "_badfilesfound", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("kbytesdownloaded", DataType.Integer) { Property = "_kbytesdownloaded", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("missingchecksums", DataType.Integer) { Property = "_missingchecksums", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // Only s3dgajobhist1, on the key, is unique, so the other two indexes allow
            // duplicates. startcriteria is indexed twice: alone in s3dgajobhist3, and second after
            // diskgroupnum in s3dgajobhist2.
            IndexDefinition[] indexes = new IndexDefinition[3] 
            {
                new IndexDefinition("s3dgajobhist1", new ColumnDefinition[1] { fields[0] }, DbSpace.Index) { IsUnique = true },
                new IndexDefinition("s3dgajobhist2", new ColumnDefinition[2] { fields[1], fields[2] }, DbSpace.Index) ,
                new IndexDefinition("s3dgajobhist3", new ColumnDefinition[1] { fields[2] }, DbSpace.Index) 
            };
            // Table rows are placed in DbSpace.Table and indexes in DbSpace.Index. The class type
            // is passed along with the table name, and the last string is passed through
            // unchanged.
            return new TableDefinition("s3dgajobhist", fields, indexes, DbSpace.Table, typeof(s3dgajobhist), "dranerel");
        }
        /// <summary>
        /// Returns the class name, which matches the table name given to TableDefinition only while
        /// the two are spelled the same. Renaming the class would change this value but not the
        /// definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is cached on first read. Concurrent first reads may both assign it,
                // which is harmless because they store the same type name.
                if (_tableName == null)
                {
                    _tableName = typeof(s3dgajobhist).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// These DateTime fields start at the shared default instead of DateTime.MinValue. An unset
        /// date is therefore stored as that default value, and checks for "not set" must compare
        /// against Common.Default.ONBASE_DEFAULT_DATETIME.
        /// </summary>
        DateTime _startcriteria = Common.Default.ONBASE_DEFAULT_DATETIME;
        DateTime _endcriteria = Common.Default.ONBASE_DEFAULT_DATETIME;
        DateTime _jobstarted = Common.Default.ONBASE_DEFAULT_DATETIME;
        DateTime _jobended = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Fields keep their initializers: the key and all counters start at 0, and the four dates
        /// start at the shared default.
        /// </summary>
        public s3dgajobhist()
        {
        }

        /// <summary>
        /// Each mapped field must be a backing field declared above and bound to the column of the
        /// same name. A column left out here is neither read nor written.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda refers to instance fields, so it captures this object, and the refs it
            // passes always point at this instance's fields whenever the builder runs it.
            builder.SetMapAction(objectMapper =>
            {
                // There is one MapColumn call per column, in the same order as Columns.All and the
                // fields array in initTableDef.
                objectMapper.MapColumn(ref _s3dgajobnum, Columns.S3DGAJOBNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _startcriteria, Columns.STARTCRITERIA);
                objectMapper.MapColumn(ref _endcriteria, Columns.ENDCRITERIA);
                objectMapper.MapColumn(ref _analysistype, Columns.ANALYSISTYPE);
                objectMapper.MapColumn(ref _analysisflags, Columns.ANALYSISFLAGS);
                objectMapper.MapColumn(ref _jobstarted, Columns.JOBSTARTED);
                objectMapper.MapColumn(ref _jobended, Columns.JOBENDED);
                objectMapper.MapColumn(ref _completionstatus, Columns.COMPLETIONSTATUS);
                objectMapper.MapColumn(ref _filesprocessed, Columns.FILESPROCESSED);
                objectMapper.MapColumn(ref _badfilesfound, Columns.BADFILESFOUND);
                objectMapper.MapColumn(ref _kbytesdownloaded, Columns.KBYTESDOWNLOADED);
                objectMapper.MapColumn(ref _missingchecksums, Columns.MISSINGCHECKSUMS);
            });
        }
        /// <summary>
        /// The definition is built here during static initialization, before any Columns field or
        /// GetTableDefinition call can read it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        [NonSerialized()]
        private static String _tableName;

        /// <summary>
        /// This is left empty because rows in this table get no generated key. The caller must set
        /// s3dgajobnum before insert, or every new row will collide on 0 in the unique index
        /// s3dgajobhist1.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returning false keeps the standard key path for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Holds one row of s3dgarepairhist, with six columns. Its s3dgajobnum column has the same name
    /// and type as the key of s3dgajobhist, but nothing in this class checks that a matching job
    /// row exists.
    /// </summary>
    [Serializable()]
    public sealed class s3dgarepairhist: DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// S3DGAJOBNUM here is a separate column object, bound to this table's definition and not
        /// to the job table's.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FILENUM = DatabaseColumn.Create<IntegerColumn>("filenum", _tableDef);
            public static readonly IntegerColumn S3DGAJOBNUM = DatabaseColumn.Create<IntegerColumn>("s3dgajobnum", _tableDef);
            public static readonly DateTimeColumn DATEFOUND = DatabaseColumn.Create<DateTimeColumn>("datefound", _tableDef);
            public static readonly IntegerColumn ERRORTYPE = DatabaseColumn.Create<IntegerColumn>("errortype", _tableDef);
            public static readonly DateTimeColumn DATEREPAIRED = DatabaseColumn.Create<DateTimeColumn>("daterepaired", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// The order matches the fields array in initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(FILENUM, S3DGAJOBNUM, DATEFOUND, ERRORTYPE, DATEREPAIRED, USERNUM);
        }
        public static class ColumnNames
        {
            public const string FILENUM = "filenum";
            public const string S3DGAJOBNUM = "s3dgajobnum";
            public const string DATEFOUND = "datefound";
            public const string ERRORTYPE = "errortype";
            public const string DATEREPAIRED = "daterepaired";
            public const string USERNUM = "usernum";
        }
        /// <summary>
        /// filenum is indexed alone by s3dgarepairhist1, which is not unique, so one file can have
        /// several repair rows.
        /// </summary>
        long _filenum;
        public long filenum
        {
            get { return this._filenum; }
            set { setFieldIfDifferent<long>(ref _filenum, value, "filenum"); }
        }
        /// <summary>
        /// No index in this definition covers s3dgajobnum, so finding every row for one job has no
        /// listed index to use.
        /// </summary>
        long _s3dgajobnum;
        public long s3dgajobnum
        {
            get { return this._s3dgajobnum; }
            set { setFieldIfDifferent<long>(ref _s3dgajobnum, value, "s3dgajobnum"); }
        }
        /// <summary>
        /// datefound is indexed alone by s3dgarepairhist2.
        /// </summary>
        public DateTime datefound
        {
            get { return this._datefound; }
            set { setFieldIfDifferent<DateTime>(ref _datefound, value, "datefound"); }
        }
        long _errortype;
        public long errortype
        {
            get { return this._errortype; }
            set { setFieldIfDifferent<long>(ref _errortype, value, "errortype"); }
        }
        /// <summary>
        /// daterepaired is indexed alone by s3dgarepairhist3. Rows not yet repaired all share the
        /// default date in this column.
        /// </summary>
        public DateTime daterepaired
        {
            get { return this._daterepaired; }
            set { setFieldIfDifferent<DateTime>(ref _daterepaired, value, "daterepaired"); }
        }
        /// <summary>
        /// usernum is a plain long with no index and no default beyond 0.
        /// </summary>
        long _usernum;
        public long usernum
        {
            get { return this._usernum; }
            set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
        }
        /// <summary>
        /// Every column here has MaxNumKey 0 and IsIdentity false, as in s3dgajobhist. Only
        /// s3dgarule sets a nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // fields[0], fields[2] and fields[4] in the indexes below refer to filenum, datefound
            // and daterepaired by position. Keep this order in sync with them.
            ColumnDefinition[] fields = new ColumnDefinition[6] 
            {
                new ColumnDefinition("filenum", DataType.Integer) { Property = "_filenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("s3dgajobnum", DataType.Integer) { Property = "_s3dgajobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("datefound", DataType.DateTime) { Property = "_datefound", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("errortype", DataType.Integer) { Property = "_errortype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("daterepaired", DataType.DateTime) { Property = "_daterepaired", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // All three indexes sit in DbSpace.Index, and none sets IsUnique, so duplicate values
            // are allowed in every indexed column.
            IndexDefinition[] indexes = new IndexDefinition[3] 
            {
                new IndexDefinition("s3dgarepairhist1", new ColumnDefinition[1] { fields[0] }, DbSpace.Index) ,
                new IndexDefinition("s3dgarepairhist2", new ColumnDefinition[1] { fields[2] }, DbSpace.Index) ,
                new IndexDefinition("s3dgarepairhist3", new ColumnDefinition[1] { fields[4] }, DbSpace.Index) 
            };
            // Uses the same table and index spaces as s3dgajobhist.
            return new TableDefinition("s3dgarepairhist", fields, indexes, DbSpace.Table, typeof(s3dgarepairhist), "dranerel");
        }
        /// <summary>
        /// Uses the same lazy caching as s3dgajobhist.TableName and yields the class name
        /// s3dgarepairhist.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(s3dgarepairhist).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// An unset datefound or daterepaired holds the shared default date. A row not yet repaired
        /// is recognised by comparing daterepaired with that default, not with DateTime.MinValue.
        /// </summary>
        DateTime _datefound = Common.Default.ONBASE_DEFAULT_DATETIME;
        DateTime _daterepaired = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Fields keep their initializers: numbers start at 0, and both dates start at the shared
        /// default.
        /// </summary>
        public s3dgarepairhist()
        {
        }

        /// <summary>
        /// Binds all six backing fields by ref. The two DateTime fields are mapped the same way as
        /// the longs, starting from the default date.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _filenum, Columns.FILENUM);
                objectMapper.MapColumn(ref _s3dgajobnum, Columns.S3DGAJOBNUM);
                objectMapper.MapColumn(ref _datefound, Columns.DATEFOUND);
                objectMapper.MapColumn(ref _errortype, Columns.ERRORTYPE);
                objectMapper.MapColumn(ref _daterepaired, Columns.DATEREPAIRED);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            });
        }
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        [NonSerialized()]
        private static String _tableName;

        /// <summary>
        /// This is left empty because this table has no primary key and no generated column. Every
        /// value, including filenum, comes from the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, as in s3dgajobhist. Since SetMaxnumKey is empty, this class produces no
        /// key value itself.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Holds one row of s3dgarule: an integer key, a name of up to 50 characters and six integer
    /// settings. Unlike the two history classes it has no DateTime column, and it places both table
    /// and index in DbSpace.Rule. It is the only one of the three that fills its own key.
    /// </summary>
    [Serializable()]
    public sealed class s3dgarule: DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public static class Columns
        {
            /// <summary>
            /// RULENAME is a CharColumn, matching the DataType.Char definition with width 50. All
            /// other columns are IntegerColumn.
            /// </summary>
            public static readonly IntegerColumn S3DGARULENUM = DatabaseColumn.Create<IntegerColumn>("s3dgarulenum", _tableDef);
            public static readonly CharColumn RULENAME = DatabaseColumn.Create<CharColumn>("rulename", _tableDef);
            public static readonly IntegerColumn AGETHRESHOLD = DatabaseColumn.Create<IntegerColumn>("agethreshold", _tableDef);
            public static readonly IntegerColumn RECURRENCEDAYS = DatabaseColumn.Create<IntegerColumn>("recurrencedays", _tableDef);
            /// <summary>
            /// disabled is an integer column, not a boolean, so any long value can be stored in it.
            /// </summary>
            public static readonly IntegerColumn DISABLED = DatabaseColumn.Create<IntegerColumn>("disabled", _tableDef);
            public static readonly IntegerColumn ANALYSISTYPE = DatabaseColumn.Create<IntegerColumn>("analysistype", _tableDef);
            public static readonly IntegerColumn ANALYSISFLAGS = DatabaseColumn.Create<IntegerColumn>("analysisflags", _tableDef);
            public static readonly IntegerColumn STOPTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("stopthreshold", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(S3DGARULENUM, RULENAME, AGETHRESHOLD, RECURRENCEDAYS, DISABLED, ANALYSISTYPE, ANALYSISFLAGS, STOPTHRESHOLD);
        }
        public static class ColumnNames
        {
            public const string S3DGARULENUM = "s3dgarulenum";
            public const string RULENAME = "rulename";
            public const string AGETHRESHOLD = "agethreshold";
            public const string RECURRENCEDAYS = "recurrencedays";
            public const string DISABLED = "disabled";
            public const string ANALYSISTYPE = "analysistype";
            public const string ANALYSISFLAGS = "analysisflags";
            public const string STOPTHRESHOLD = "stopthreshold";
        }
        /// <summary>
        /// The key starts at 0, the value SetMaxnumKey treats as not yet assigned. Setting it to a
        /// nonzero value before insert stops a key from being generated.
        /// </summary>
        long _s3dgarulenum;
        public long s3dgarulenum
        {
            get { return this._s3dgarulenum; }
            set { setFieldIfDifferent<long>(ref _s3dgarulenum, value, "s3dgarulenum"); }
        }
        /// <summary>
        /// The rule name starts as the shared default string instead of null, so a new rule never
        /// maps a null into the 50-character column.
        /// </summary>
        string _rulename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The setter accepts any string, including null or one longer than 50 characters, because
        /// no length or null check happens in this class.
        /// </summary>
        public string rulename
        {
            get { return this._rulename; }
            set { setFieldIfDifferent<string>(ref _rulename, value, "rulename"); }
        }
        /// <summary>
        /// agethreshold, recurrencedays and stopthreshold are stored as given. No range check and
        /// no relation between them is enforced here.
        /// </summary>
        long _agethreshold;
        public long agethreshold
        {
            get { return this._agethreshold; }
            set { setFieldIfDifferent<long>(ref _agethreshold, value, "agethreshold"); }
        }
        long _recurrencedays;
        public long recurrencedays
        {
            get { return this._recurrencedays; }
            set { setFieldIfDifferent<long>(ref _recurrencedays, value, "recurrencedays"); }
        }
        long _disabled;
        public long disabled
        {
            get { return this._disabled; }
            set { setFieldIfDifferent<long>(ref _disabled, value, "disabled"); }
        }
        long _analysistype;
        public long analysistype
        {
            get { return this._analysistype; }
            set { setFieldIfDifferent<long>(ref _analysistype, value, "analysistype"); }
        }
        long _analysisflags;
        public long analysisflags
        {
            get { return this._analysisflags; }
            set { setFieldIfDifferent<long>(ref _analysisflags, value, "analysisflags"); }
        }
        long _stopthreshold;
        public long stopthreshold
        {
            get { return this._stopthreshold; }
            set { setFieldIfDifferent<long>(ref _stopthreshold, value, "stopthreshold"); }
        }
        /// <summary>
        /// Only the key column has a nonzero MaxNumKey, and the value is passed through as given.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // rulename is the only column given a width, 50, through the third constructor
            // argument.
            ColumnDefinition[] fields = new ColumnDefinition[8] 
            {
                new ColumnDefinition("s3dgarulenum", DataType.Integer) { Property = "_s3dgarulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1394 },
                new ColumnDefinition("rulename", DataType.Char, 50) { Property = "_rulename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("agethreshold", DataType.Integer) { Property = "_agethreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("recurrencedays", DataType.Integer) { Property = "_recurrencedays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("disabled", DataType.Integer) { Property = "_disabled", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("analysistype", DataType.Integer) { Property = "_analysistype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("analysisflags", DataType.Integer) { Property = "_analysisflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("stopthreshold", DataType.Integer) { Property = "_stopthreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // There is one unique index, on the key, placed in DbSpace.Rule like the table. No
            // index covers rulename, so two rules may share a name.
            IndexDefinition[] indexes = new IndexDefinition[1] 
            {
                new IndexDefinition("s3dgarule1", new ColumnDefinition[1] { fields[0] }, DbSpace.Rule) { IsUnique = true }
            };
            // Passes DbSpace.Rule for the table, where both history tables pass DbSpace.Table.
            return new TableDefinition("s3dgarule", fields, indexes, DbSpace.Rule, typeof(s3dgarule), "dranerel");
        }
        /// <summary>
        /// Uses the same lazy caching as the other classes and yields the class name s3dgarule.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(s3dgarule).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// A new rule has key 0, the shared default string as its name and 0 in every setting until
        /// the caller or SetMaxnumKey changes them.
        /// </summary>
        public s3dgarule()
        {
        }

        /// <summary>
        /// The string field is bound by ref in the same way as the long fields, so a value the
        /// mapper stores there also bypasses the setter.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _s3dgarulenum, Columns.S3DGARULENUM);
                objectMapper.MapColumn(ref _rulename, Columns.RULENAME);
                objectMapper.MapColumn(ref _agethreshold, Columns.AGETHRESHOLD);
                objectMapper.MapColumn(ref _recurrencedays, Columns.RECURRENCEDAYS);
                objectMapper.MapColumn(ref _disabled, Columns.DISABLED);
                objectMapper.MapColumn(ref _analysistype, Columns.ANALYSISTYPE);
                objectMapper.MapColumn(ref _analysisflags, Columns.ANALYSISFLAGS);
                objectMapper.MapColumn(ref _stopthreshold, Columns.STOPTHRESHOLD);
            });
        }
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        [NonSerialized()]
        private static String _tableName;

        /// <summary>
        /// Unlike the two history classes, this one fills its own key. The assignment goes through
        /// the s3dgarulenum setter like any other property write, using the dataSourceName the
        /// caller passes.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is generated only when the key is still 0, so a caller that already set
            // s3dgarulenum keeps its value. Calling this again after a key is assigned does
            // nothing.
            if (s3dgarulenum == 0)
            {
                // Each call with a zero key draws a new value from the legacy key counter for this
                // data source. A failed insert after this step leaves that number unused, and a
                // later retry keeps the key already assigned because it is no longer 0.
                s3dgarulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.S3DGARuleNum);
            }
        }

        /// <summary>
        /// Returns false as in the history classes, even though this class fills its key in
        /// SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    }
}
