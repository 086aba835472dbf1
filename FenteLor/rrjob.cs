/*
 * Maps one row of the rrjob table onto a DataObject with 28 typed fields, and describes that
 * table's schema to the data layer. Each public property reads its backing field and sends writes
 * through setFieldIfDifferent under a ColumnNames constant. InitializeColumns, in turn, hands the
 * same fields by reference to an object mapper, paired with the matching Columns entry, so the
 * mapper can fill them without the setters. The schema is built in initTableDef, held in one
 * static field and shared by all instances and by the Columns class, whose column objects are
 * created against it. Before an insert, SetMaxnumKey fills a zero jobnum from the legacy key
 * generator, and Columns, ColumnNames, InitializeColumns and initTableDef all list the same 28
 * columns in the same order, so they must be changed together.
 */
using System;
using System.Data.Common;
using System.Linq;
using Meldanix.Data;
using static System.FormattableString;

#nullable disable
namespace FenteLor
{
    /// <summary>
    /// Instance fields carry the row values, while the schema and the cached table name live in
    /// static fields, which serialization never includes, so a deserialized object still reports
    /// the schema held by this process.
    /// </summary>
    [Serializable]
    public sealed class
        rrjob : DataObject
    {
        /// <summary>
        /// Returns the one static schema, so every instance reports the same definition; it is set
        /// by the time it is read, because reading a static field first runs the type's static
        /// field initializers, including initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Primary key of the row; a new object starts at 0, the value SetMaxnumKey treats as not
        /// yet assigned.
        /// </summary>
        private long _jobnum;
        public long jobnum
        {
            get => _jobnum;
            // Every setter in this class follows this pattern: the backing field goes by reference
            // with its ColumnNames constant to setFieldIfDifferent, so the base class does the
            // comparison and assignment, and the name passed must match this column's name in
            // initTableDef.
            set => setFieldIfDifferent(ref _jobnum, value, ColumnNames.JOBNUM);
        }
        /// <summary>
        /// Date and string fields start at the shared defaults in Common.Default rather than at
        /// DateTime.MinValue or null, so a date never assigned on a new object still holds that
        /// default.
        /// </summary>
        private System.DateTime _datecompleted =
            Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime datecompleted
        {
            get => _datecompleted;
            set => setFieldIfDifferent(ref _datecompleted, value, ColumnNames.DATECOMPLETED);
        }
        private System.DateTime _daterequested =
            Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime daterequested
        {
            get => _daterequested;
            set => setFieldIfDifferent(ref _daterequested, value, ColumnNames.DATEREQUESTED);
        }
        /// <summary>
        /// Every DataType.Integer column in initTableDef is held in a long field like this one, and
        /// a new object leaves each of them at 0.
        /// </summary>
        private long _fromcolumn;
        public long fromcolumn
        {
            get => _fromcolumn;
            set => setFieldIfDifferent(ref _fromcolumn, value, ColumnNames.FROMCOLUMN);
        }
        private System.DateTime _fromdate =
            Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime fromdate
        {
            get => _fromdate;
            set => setFieldIfDifferent(ref _fromdate, value, ColumnNames.FROMDATE);
        }
        /// <summary>
        /// Defined in initTableDef as a CharBinary column 200 wide and used as the third key of the
        /// rrjob2 index; nothing in this class checks the length of what is assigned.
        /// </summary>
        private string _jobdescription =
            Common.Default.ONBASE_DEFAULT_STRING;
        public string jobdescription
        {
            get => _jobdescription;
            set => setFieldIfDifferent(ref _jobdescription, value, ColumnNames.JOBDESCRIPTION);
        }
        private long _jobqueuenum;
        public long jobqueuenum
        {
            get => _jobqueuenum;
            set => setFieldIfDifferent(ref _jobqueuenum, value, ColumnNames.JOBQUEUENUM);
        }
        /// <summary>
        /// Fourth and last key of the rrjob2 index.
        /// </summary>
        private long _jobparams;
        public long jobparams
        {
            get => _jobparams;
            set => setFieldIfDifferent(ref _jobparams, value, ColumnNames.JOBPARAMS);
        }
        /// <summary>
        /// Leading key of the rrjob2 index, so lookups by jobtype alone can use that index.
        /// </summary>
        private long _jobtype;
        public long jobtype
        {
            get => _jobtype;
            set => setFieldIfDifferent(ref _jobtype, value, ColumnNames.JOBTYPE);
        }
        private long _keycount;
        public long keycount
        {
            get => _keycount;
            set => setFieldIfDifferent(ref _keycount, value, ColumnNames.KEYCOUNT);
        }
        private long _printformatnum;
        public long printformatnum
        {
            get => _printformatnum;
            set => setFieldIfDifferent(ref _printformatnum, value, ColumnNames.PRINTFORMATNUM);
        }
        private long _procstat;
        public long procstat
        {
            get => _procstat;
            set => setFieldIfDifferent(ref _procstat, value, ColumnNames.PROCSTAT);
        }
        private long _statementnum;
        public long statementnum
        {
            get => _statementnum;
            set => setFieldIfDifferent(ref _statementnum, value, ColumnNames.STATEMENTNUM);
        }
        private long _tocolumn;
        public long tocolumn
        {
            get => _tocolumn;
            set => setFieldIfDifferent(ref _tocolumn, value, ColumnNames.TOCOLUMN);
        }
        private System.DateTime _todate =
            Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime todate
        {
            get => _todate;
            set => setFieldIfDifferent(ref _todate, value, ColumnNames.TODATE);
        }
        private long _usernum;
        public long usernum
        {
            get => _usernum;
            set => setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
        }
        private long _numbercopies;
        public long numbercopies
        {
            get => _numbercopies;
            set => setFieldIfDifferent(ref _numbercopies, value, ColumnNames.NUMBERCOPIES);
        }
        private long _registernum;
        public long registernum
        {
            get => _registernum;
            set => setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM);
        }
        private long _waitforjob;
        public long waitforjob
        {
            get => _waitforjob;
            set => setFieldIfDifferent(ref _waitforjob, value, ColumnNames.WAITFORJOB);
        }
        /// <summary>
        /// Second key of the rrjob2 index, after jobtype.
        /// </summary>
        private long _filetypenum;
        public long filetypenum
        {
            get => _filetypenum;
            set => setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM);
        }
        private long _docrevnum;
        public long docrevnum
        {
            get => _docrevnum;
            set => setFieldIfDifferent(ref _docrevnum, value, ColumnNames.DOCREVNUM);
        }
        private long _recipientnum;
        public long recipientnum
        {
            get => _recipientnum;
            set => setFieldIfDifferent(ref _recipientnum, value, ColumnNames.RECIPIENTNUM);
        }
        private long _distprocessnum;
        public long distprocessnum
        {
            get => _distprocessnum;
            set => setFieldIfDifferent(ref _distprocessnum, value, ColumnNames.DISTPROCESSNUM);
        }
        private long _stmtdelivinfonum;
        public long stmtdelivinfonum
        {
            get => _stmtdelivinfonum;
            set => setFieldIfDifferent(ref _stmtdelivinfonum, value, ColumnNames.STMTDELIVINFONUM);
        }
        private long _jobqueuenum2;
        public long jobqueuenum2
        {
            get => _jobqueuenum2;
            set => setFieldIfDifferent(ref _jobqueuenum2, value, ColumnNames.JOBQUEUENUM2);
        }
        /// <summary>
        /// CharBinary column 10 wide in initTableDef, the narrowest text column of the table;
        /// nothing in this class checks the length of what is assigned.
        /// </summary>
        private string _sitecode =
            Common.Default.ONBASE_DEFAULT_STRING;
        public string sitecode
        {
            get => _sitecode;
            set => setFieldIfDifferent(ref _sitecode, value, ColumnNames.SITECODE);
        }
        /// <summary>
        /// CharBinary column 40 wide in initTableDef, mapped and tracked like every other string
        /// field here.
        /// </summary>
        private string _cdpassword =
            Common.Default.ONBASE_DEFAULT_STRING;
        public string cdpassword
        {
            get => _cdpassword;
            set => setFieldIfDifferent(ref _cdpassword, value, ColumnNames.CDPASSWORD);
        }
        /// <summary>
        /// CharBinary column 200 wide, the same width as jobdescription, but, unlike it, part of
        /// neither index.
        /// </summary>
        private string _jobdescription2 =
            Common.Default.ONBASE_DEFAULT_STRING;
        public string jobdescription2
        {
            get => _jobdescription2;
            set => setFieldIfDifferent(ref _jobdescription2, value, ColumnNames.JOBDESCRIPTION2);
        }

        /// <summary>
        /// The table name on the database for this object
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(rrjob).Name);
        /// <summary>
        /// Filled on first read of TableName from typeof(rrjob).Name, which gives "rrjob" and
        /// matches the literal passed to TableDefinition in initTableDef; renaming the class would
        /// change this value but not that one. Concurrent first reads may each compute it, and both
        /// store the same string.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Naming _tableDef here reads rrjob's static field, so initTableDef has run before any of
        /// these columns are created. initTableDef must therefore not touch Columns, or this class
        /// would be initialized while _tableDef is still null and every column would be created
        /// against null.
        /// </summary>
        public static class Columns
        {
            
            /// <summary>
            /// Each column type follows the DataType given to the same column in initTableDef:
            /// IntegerColumn for Integer, DateTimeColumn for DateTime, CharColumn for CharBinary.
            /// </summary>
            public static readonly IntegerColumn JOBNUM
                = DatabaseColumn.Create<IntegerColumn>("jobnum", _tableDef);
            
            public static readonly DateTimeColumn DATECOMPLETED
                = DatabaseColumn.Create<DateTimeColumn>("datecompleted", _tableDef);
            
            public static readonly DateTimeColumn DATEREQUESTED
                = DatabaseColumn.Create<DateTimeColumn>("daterequested", _tableDef);
            
            public static readonly IntegerColumn FROMCOLUMN
                = DatabaseColumn.Create<IntegerColumn>("fromcolumn", _tableDef);
            
            public static readonly DateTimeColumn FROMDATE
                = DatabaseColumn.Create<DateTimeColumn>("fromdate", _tableDef);
            
            public static readonly CharColumn JOBDESCRIPTION
                = DatabaseColumn.Create<CharColumn>("jobdescription", _tableDef);
            
            public static readonly IntegerColumn JOBQUEUENUM
                = DatabaseColumn.Create<IntegerColumn>("jobqueuenum", _tableDef);
            
            public static readonly IntegerColumn JOBPARAMS
                = DatabaseColumn.Create<IntegerColumn>("jobparams", _tableDef);
            
            public static readonly IntegerColumn JOBTYPE
                = DatabaseColumn.Create<IntegerColumn>("jobtype", _tableDef);
            
            public static readonly IntegerColumn KEYCOUNT
                = DatabaseColumn.Create<IntegerColumn>("keycount", _tableDef);
            
            public static readonly IntegerColumn PRINTFORMATNUM
                = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
            
            public static readonly IntegerColumn PROCSTAT
                = DatabaseColumn.Create<IntegerColumn>("procstat", _tableDef);
            
            public static readonly IntegerColumn STATEMENTNUM
                = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
            
            public static readonly IntegerColumn TOCOLUMN
                = DatabaseColumn.Create<IntegerColumn>("tocolumn", _tableDef);
            
            public static readonly DateTimeColumn TODATE
                = DatabaseColumn.Create<DateTimeColumn>("todate", _tableDef);
            
            public static readonly IntegerColumn USERNUM
                = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            
            public static readonly IntegerColumn NUMBERCOPIES
                = DatabaseColumn.Create<IntegerColumn>("numbercopies", _tableDef);
            
            public static readonly IntegerColumn REGISTERNUM
                = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            
            public static readonly IntegerColumn WAITFORJOB
                = DatabaseColumn.Create<IntegerColumn>("waitforjob", _tableDef);
            
            public static readonly IntegerColumn FILETYPENUM
                = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            
            public static readonly IntegerColumn DOCREVNUM
                = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            
            public static readonly IntegerColumn RECIPIENTNUM
                = DatabaseColumn.Create<IntegerColumn>("recipientnum", _tableDef);
            
            public static readonly IntegerColumn DISTPROCESSNUM
                = DatabaseColumn.Create<IntegerColumn>("distprocessnum", _tableDef);
            
            public static readonly IntegerColumn STMTDELIVINFONUM
                = DatabaseColumn.Create<IntegerColumn>("stmtdelivinfonum", _tableDef);
            
            public static readonly IntegerColumn JOBQUEUENUM2
                = DatabaseColumn.Create<IntegerColumn>("jobqueuenum2", _tableDef);
            
            public static readonly CharColumn SITECODE
                = DatabaseColumn.Create<CharColumn>("sitecode", _tableDef);
            
            public static readonly CharColumn CDPASSWORD
                = DatabaseColumn.Create<CharColumn>("cdpassword", _tableDef);
            
            public static readonly CharColumn JOBDESCRIPTION2
                = DatabaseColumn.Create<CharColumn>("jobdescription2", _tableDef);

            /// <summary>
            /// Lists the 28 columns in the same order as the columns array in initTableDef,
            /// starting with the key; a column added to Columns but left out of this list is not
            /// part of All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        JOBNUM,
                        DATECOMPLETED,
                        DATEREQUESTED,
                        FROMCOLUMN,
                        FROMDATE,
                        JOBDESCRIPTION,
                        JOBQUEUENUM,
                        JOBPARAMS,
                        JOBTYPE,
                        KEYCOUNT,
                        PRINTFORMATNUM,
                        PROCSTAT,
                        STATEMENTNUM,
                        TOCOLUMN,
                        TODATE,
                        USERNUM,
                        NUMBERCOPIES,
                        REGISTERNUM,
                        WAITFORJOB,
                        FILETYPENUM,
                        DOCREVNUM,
                        RECIPIENTNUM,
                        DISTPROCESSNUM,
                        STMTDELIVINFONUM,
                        JOBQUEUENUM2,
                        SITECODE,
                        CDPASSWORD,
                        JOBDESCRIPTION2
            });
        }

        /// <summary>
        /// The setters pass these constants to setFieldIfDifferent, while the mapper pairs fields
        /// with Columns entries, so each constant must equal the name given to
        /// DatabaseColumn.Create and to ColumnDefinition for that column. Being const, they can
        /// also be used in attributes and switch cases.
        /// </summary>
        public static class ColumnNames
        {
            public const string JOBNUM = "jobnum";
            public const string DATECOMPLETED = "datecompleted";
            public const string DATEREQUESTED = "daterequested";
            public const string FROMCOLUMN = "fromcolumn";
            public const string FROMDATE = "fromdate";
            public const string JOBDESCRIPTION = "jobdescription";
            public const string JOBQUEUENUM = "jobqueuenum";
            public const string JOBPARAMS = "jobparams";
            public const string JOBTYPE = "jobtype";
            public const string KEYCOUNT = "keycount";
            public const string PRINTFORMATNUM = "printformatnum";
            public const string PROCSTAT = "procstat";
            public const string STATEMENTNUM = "statementnum";
            public const string TOCOLUMN = "tocolumn";
            public const string TODATE = "todate";
            public const string USERNUM = "usernum";
            public const string NUMBERCOPIES = "numbercopies";
            public const string REGISTERNUM = "registernum";
            public const string WAITFORJOB = "waitforjob";
            public const string FILETYPENUM = "filetypenum";
            public const string DOCREVNUM = "docrevnum";
            public const string RECIPIENTNUM = "recipientnum";
            public const string DISTPROCESSNUM = "distprocessnum";
            public const string STMTDELIVINFONUM = "stmtdelivinfonum";
            public const string JOBQUEUENUM2 = "jobqueuenum2";
            public const string SITECODE = "sitecode";
            public const string CDPASSWORD = "cdpassword";
            public const string JOBDESCRIPTION2 = "jobdescription2";
        }
        /// <summary>
        /// Leaves every field at its initializer value: longs at 0, including jobnum, and dates and
        /// strings at the Common.Default values.
        /// </summary>
        public rrjob()
        { }

        /// <summary>
        /// Registers how this object's fields line up with table columns; nothing is read or
        /// written here, the action only runs when the builder invokes it with a mapper.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, and passing each field by reference lets the
            // mapper read or write it in place without calling setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                // Order follows the columns array in initTableDef, index 0 through 27, and each
                // field appears once, paired with its own column, so a field left out here would
                // never be filled or read by the mapper.
                objectMapper.MapColumn(ref this._jobnum, Columns.JOBNUM);
                objectMapper.MapColumn(ref this._datecompleted, Columns.DATECOMPLETED);
                objectMapper.MapColumn(ref this._daterequested, Columns.DATEREQUESTED);
                objectMapper.MapColumn(ref this._fromcolumn, Columns.FROMCOLUMN);
                objectMapper.MapColumn(ref this._fromdate, Columns.FROMDATE);
                objectMapper.MapColumn(ref this._jobdescription, Columns.JOBDESCRIPTION);
                objectMapper.MapColumn(ref this._jobqueuenum, Columns.JOBQUEUENUM);
                objectMapper.MapColumn(ref this._jobparams, Columns.JOBPARAMS);
                objectMapper.MapColumn(ref this._jobtype, Columns.JOBTYPE);
                objectMapper.MapColumn(ref this._keycount, Columns.KEYCOUNT);
                objectMapper.MapColumn(ref this._printformatnum, Columns.PRINTFORMATNUM);
                objectMapper.MapColumn(ref this._procstat, Columns.PROCSTAT);
                objectMapper.MapColumn(ref this._statementnum, Columns.STATEMENTNUM);
                objectMapper.MapColumn(ref this._tocolumn, Columns.TOCOLUMN);
                objectMapper.MapColumn(ref this._todate, Columns.TODATE);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._numbercopies, Columns.NUMBERCOPIES);
                objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref this._waitforjob, Columns.WAITFORJOB);
                objectMapper.MapColumn(ref this._filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref this._docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref this._recipientnum, Columns.RECIPIENTNUM);
                objectMapper.MapColumn(ref this._distprocessnum, Columns.DISTPROCESSNUM);
                objectMapper.MapColumn(ref this._stmtdelivinfonum, Columns.STMTDELIVINFONUM);
                objectMapper.MapColumn(ref this._jobqueuenum2, Columns.JOBQUEUENUM2);
                objectMapper.MapColumn(ref this._sitecode, Columns.SITECODE);
                objectMapper.MapColumn(ref this._cdpassword, Columns.CDPASSWORD);
                objectMapper.MapColumn(ref this._jobdescription2, Columns.JOBDESCRIPTION2);
            });
        }

        /// <summary>
        /// Assigns a key only while jobnum is 0. For example, a new object at 0 gets the next
        /// legacy key for dataSourceName, while one already holding 57 keeps 57, so calling this
        /// twice does not draw a second key. Any nonzero value, negatives included, is left alone.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.jobnum == 0)
            {
                // The key comes from the legacy generator for the named data source, not from the
                // database, because the jobnum column is defined with IsIdentity false and the
                // database will not fill it in.
                // Going through the property rather than the field marks jobnum as changed, so the
                // new key is written with the insert.
                this.jobnum = KeyGenerator.GenerateLegacyKey(dataSourceName,
                                                          LegacyKeys.JobNum);
                
            }
            
        }
        
        /// <summary>
        /// Returns false for every instance of this type, so nothing per object can switch it.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; }}
        
        /// <summary>
        /// Set once when rrjob's static fields are initialized and then shared by
        /// GetTableDefinition, by every instance and by every entry in Columns.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Builds the schema: 28 column definitions, each naming the database column, its DataType
        /// and the backing field, with the primary key, identity and MaxNumKey flags, then two
        /// indexes and the table itself. Each call returns a new object distinct from _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The size must equal the number of columns defined below, and the indexes further
            // down pick columns by position in this array, so reordering entries changes which
            // columns those indexes cover.
            var columns = new ColumnDefinition[28];
            columns[0] = new ColumnDefinition("jobnum", DataType.Integer);
            // Property names the private backing field, not the public property, the same field
            // InitializeColumns maps for this column.
            columns[0].Property = "_jobnum";
            // The single primary column, and the only one with a nonzero MaxNumKey; every other
            // column sets IsPrimary false and MaxNumKey 0.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 19;
            columns[1] = new ColumnDefinition("datecompleted", DataType.DateTime);
            columns[1].Property = "_datecompleted";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("daterequested", DataType.DateTime);
            columns[2].Property = "_daterequested";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("fromcolumn", DataType.Integer);
            columns[3].Property = "_fromcolumn";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("fromdate", DataType.DateTime);
            columns[4].Property = "_fromdate";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // CharBinary columns take a third argument, the width: 200 here and for
            // jobdescription2, 10 for sitecode, 40 for cdpassword.
            columns[5] = new ColumnDefinition("jobdescription", DataType.CharBinary, 200);
            columns[5].Property = "_jobdescription";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("jobqueuenum", DataType.Integer);
            columns[6].Property = "_jobqueuenum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("jobparams", DataType.Integer);
            columns[7].Property = "_jobparams";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("jobtype", DataType.Integer);
            columns[8].Property = "_jobtype";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("keycount", DataType.Integer);
            columns[9].Property = "_keycount";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("printformatnum", DataType.Integer);
            columns[10].Property = "_printformatnum";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("procstat", DataType.Integer);
            columns[11].Property = "_procstat";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("statementnum", DataType.Integer);
            columns[12].Property = "_statementnum";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition("tocolumn", DataType.Integer);
            columns[13].Property = "_tocolumn";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new ColumnDefinition("todate", DataType.DateTime);
            columns[14].Property = "_todate";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new ColumnDefinition("usernum", DataType.Integer);
            columns[15].Property = "_usernum";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new ColumnDefinition("numbercopies", DataType.Integer);
            columns[16].Property = "_numbercopies";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            columns[17] = new ColumnDefinition("registernum", DataType.Integer);
            columns[17].Property = "_registernum";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            columns[18] = new ColumnDefinition("waitforjob", DataType.Integer);
            columns[18].Property = "_waitforjob";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            columns[19] = new ColumnDefinition("filetypenum", DataType.Integer);
            columns[19].Property = "_filetypenum";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;
            columns[20] = new ColumnDefinition("docrevnum", DataType.Integer);
            columns[20].Property = "_docrevnum";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;
            columns[21] = new ColumnDefinition("recipientnum", DataType.Integer);
            columns[21].Property = "_recipientnum";
            columns[21].IsPrimary = false;
            columns[21].IsIdentity = false;
            columns[21].MaxNumKey = 0;
            columns[22] = new ColumnDefinition("distprocessnum", DataType.Integer);
            columns[22].Property = "_distprocessnum";
            columns[22].IsPrimary = false;
            columns[22].IsIdentity = false;
            columns[22].MaxNumKey = 0;
            columns[23] = new ColumnDefinition("stmtdelivinfonum", DataType.Integer);
            columns[23].Property = "_stmtdelivinfonum";
            columns[23].IsPrimary = false;
            columns[23].IsIdentity = false;
            columns[23].MaxNumKey = 0;
            columns[24] = new ColumnDefinition("jobqueuenum2", DataType.Integer);
            columns[24].Property = "_jobqueuenum2";
            columns[24].IsPrimary = false;
            columns[24].IsIdentity = false;
            columns[24].MaxNumKey = 0;
            columns[25] = new ColumnDefinition("sitecode", DataType.CharBinary, 10);
            columns[25].Property = "_sitecode";
            columns[25].IsPrimary = false;
            columns[25].IsIdentity = false;
            columns[25].MaxNumKey = 0;
            columns[26] = new ColumnDefinition("cdpassword", DataType.CharBinary, 40);
            columns[26].Property = "_cdpassword";
            columns[26].IsPrimary = false;
            columns[26].IsIdentity = false;
            columns[26].MaxNumKey = 0;
            columns[27] = new ColumnDefinition("jobdescription2", DataType.CharBinary, 200);
            columns[27].Property = "_jobdescription2";
            columns[27].IsPrimary = false;
            columns[27].IsIdentity = false;
            columns[27].MaxNumKey = 0;
            // Two indexes, both referring to entries of the columns array above rather than to
            // names.
            var indexes = new IndexDefinition[2];
            // Covers only jobnum, columns[0], and is marked unique, in line with jobnum being the
            // primary key.
            indexes[0] = new IndexDefinition("rrjob1", new ColumnDefinition[] {columns[0]}, DbSpace.Index);
            indexes[0].IsUnique = true;
            // Covers, by position, jobtype (8), filetypenum (19), jobdescription (5) and jobparams
            // (7), in that order; IsUnique is not set for this index here.
            indexes[1] = new IndexDefinition("rrjob2", new ColumnDefinition[] {columns[8], columns[19], columns[5], columns[7]}, DbSpace.Index);
            // The table name "rrjob" is given literally, DbSpace.Index is passed for the table as
            // it was for both indexes, and typeof(rrjob) ties the definition back to this class.
            return new TableDefinition("rrjob", columns, indexes, DbSpace.Index, typeof(rrjob), "dranerel");
        }
    }
}
