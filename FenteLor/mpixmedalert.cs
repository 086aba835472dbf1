/*
 * Maps a row of the mpixmedalert table, eleven columns of integers, dates and strings, onto a
 * DataObject. The static initTableDef builds the schema once into _tableDef, and the nested
 * Columns class builds typed column handles against that same definition. InitializeColumns hands
 * the mapper each backing field by reference, so mapped values bypass the public setters. Writes
 * made through those setters go through setFieldIfDifferent along with the column's name. Each
 * column name appears in the field, Columns, ColumnNames, the map action and initTableDef, so
 * adding or renaming a column means changing all five together.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class mpixmedalert : DataObject
    {
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same schema object
        /// instead of building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// mpinum and medalertnum are the two columns covered by the table's only index; neither is
        /// marked primary in initTableDef.
        /// </summary>
        private long _mpinum;
        public long mpinum
        {
            get { return _mpinum; }
            set { setFieldIfDifferent<long>(ref _mpinum, value, "mpinum"); }
        }

        private long _medalertnum;
        public long medalertnum
        {
            get { return _medalertnum; }
            set { setFieldIfDifferent<long>(ref _medalertnum, value, "medalertnum"); }
        }

        private long _observationid;
        public long observationid
        {
            get { return _observationid; }
            set { setFieldIfDifferent<long>(ref _observationid, value, "observationid"); }
        }

        /// <summary>
        /// abnormalflag is held as a long, so its type does not limit it to 0 and 1; nothing in
        /// this class interprets its value.
        /// </summary>
        private long _abnormalflag;
        public long abnormalflag
        {
            get { return _abnormalflag; }
            set { setFieldIfDifferent<long>(ref _abnormalflag, value, "abnormalflag"); }
        }

        /// <summary>
        /// The DateTime and string fields start at the shared defaults from FenteLor.Common.Default
        /// rather than DateTime.MinValue or null, so an instance that was never mapped still holds
        /// those values; the long fields start at 0.
        /// </summary>
        private System.DateTime _daterecognized = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime daterecognized
        {
            get { return _daterecognized; }
            set { setFieldIfDifferent<System.DateTime>(ref _daterecognized, value, "daterecognized"); }
        }

        /// <summary>
        /// responsibleobserver, remarks and updatereason are declared as 200-character Char columns
        /// in initTableDef.
        /// </summary>
        private string _responsibleobserver = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string responsibleobserver
        {
            get { return _responsibleobserver; }
            set { setFieldIfDifferent<string>(ref _responsibleobserver, value, "responsibleobserver"); }
        }

        /// <summary>
        /// startdate and enddate are independent columns; nothing in this class checks that enddate
        /// falls after startdate.
        /// </summary>
        private System.DateTime _startdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime startdate
        {
            get { return _startdate; }
            set { setFieldIfDifferent<System.DateTime>(ref _startdate, value, "startdate"); }
        }

        private System.DateTime _enddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime enddate
        {
            get { return _enddate; }
            set { setFieldIfDifferent<System.DateTime>(ref _enddate, value, "enddate"); }
        }

        private string _remarks = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string remarks
        {
            get { return _remarks; }
            set { setFieldIfDifferent<string>(ref _remarks, value, "remarks"); }
        }

        private string _updatereason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string updatereason
        {
            get { return _updatereason; }
            set { setFieldIfDifferent<string>(ref _updatereason, value, "updatereason"); }
        }

        /// <summary>
        /// flags is stored in an integer column as a plain long; no bits are read or set anywhere
        /// in this class.
        /// </summary>
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Cached result of TableName, null until the first read.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            // Lazily fills the cache from the type's name, giving "mpixmedalert", the same string
            // passed as the table name in initTableDef; renaming the class would make the two
            // differ.
            get
            {
                if (_tableName == null)
                    _tableName = typeof(mpixmedalert).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Each handle is created against _tableDef. Reading that static field from this nested
        /// class forces the outer class to finish its static initialization first, so the handles
        /// are built against the completed definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly IntegerColumn MEDALERTNUM = DatabaseColumn.Create<IntegerColumn>("medalertnum", _tableDef);
            public static readonly IntegerColumn OBSERVATIONID = DatabaseColumn.Create<IntegerColumn>("observationid", _tableDef);
            public static readonly IntegerColumn ABNORMALFLAG = DatabaseColumn.Create<IntegerColumn>("abnormalflag", _tableDef);
            public static readonly DateTimeColumn DATERECOGNIZED = DatabaseColumn.Create<DateTimeColumn>("daterecognized", _tableDef);
            public static readonly CharColumn RESPONSIBLEOBSERVER = DatabaseColumn.Create<CharColumn>("responsibleobserver", _tableDef);
            public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
            public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
            public static readonly CharColumn REMARKS = DatabaseColumn.Create<CharColumn>("remarks", _tableDef);
            public static readonly CharColumn UPDATEREASON = DatabaseColumn.Create<CharColumn>("updatereason", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All collects the eleven handles in the same order as initTableDef and the map
            /// action; a new column must be added here too before it is part of All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MPINUM,
                MEDALERTNUM,
                OBSERVATIONID,
                ABNORMALFLAG,
                DATERECOGNIZED,
                RESPONSIBLEOBSERVER,
                STARTDATE,
                ENDDATE,
                REMARKS,
                UPDATEREASON,
                FLAGS
            });
        }

        /// <summary>
        /// Plain const copies of the column names. Callers compile these strings into their own
        /// code, so a rename here must also be made in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPINUM = "mpinum";
            public const string MEDALERTNUM = "medalertnum";
            public const string OBSERVATIONID = "observationid";
            public const string ABNORMALFLAG = "abnormalflag";
            public const string DATERECOGNIZED = "daterecognized";
            public const string RESPONSIBLEOBSERVER = "responsibleobserver";
            public const string STARTDATE = "startdate";
            public const string ENDDATE = "enddate";
            public const string REMARKS = "remarks";
            public const string UPDATEREASON = "updatereason";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Registers a map action instead of mapping right away. The lambda captures this and
        /// passes each backing field by ref, so whenever the builder runs it, values land directly
        /// in this instance's fields without passing through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref this._medalertnum, Columns.MEDALERTNUM);
                objectMapper.MapColumn(ref this._observationid, Columns.OBSERVATIONID);
                objectMapper.MapColumn(ref this._abnormalflag, Columns.ABNORMALFLAG);
                objectMapper.MapColumn(ref this._daterecognized, Columns.DATERECOGNIZED);
                objectMapper.MapColumn(ref this._responsibleobserver, Columns.RESPONSIBLEOBSERVER);
                objectMapper.MapColumn(ref this._startdate, Columns.STARTDATE);
                objectMapper.MapColumn(ref this._enddate, Columns.ENDDATE);
                objectMapper.MapColumn(ref this._remarks, Columns.REMARKS);
                objectMapper.MapColumn(ref this._updatereason, Columns.UPDATEREASON);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No column in this table has a nonzero MaxNumKey and this override assigns nothing, so
        /// mpinum and medalertnum keep whatever the caller set, or 0 if they were never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the schema once, when the type is initialized. Each ColumnDefinition names its
        /// backing field by a string in Property, which the compiler does not check, so a renamed
        /// field needs its string updated too.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var _mpinumCol = new ColumnDefinition("mpinum", DataType.Integer) { Property = "_mpinum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _medalertnumCol = new ColumnDefinition("medalertnum", DataType.Integer) { Property = "_medalertnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _observationidCol = new ColumnDefinition("observationid", DataType.Integer) { Property = "_observationid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _abnormalflagCol = new ColumnDefinition("abnormalflag", DataType.Integer) { Property = "_abnormalflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _daterecognizedCol = new ColumnDefinition("daterecognized", DataType.DateTime) { Property = "_daterecognized", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _responsibleobserverCol = new ColumnDefinition("responsibleobserver", DataType.Char, 200) { Property = "_responsibleobserver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _startdateCol = new ColumnDefinition("startdate", DataType.DateTime) { Property = "_startdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _enddateCol = new ColumnDefinition("enddate", DataType.DateTime) { Property = "_enddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _remarksCol = new ColumnDefinition("remarks", DataType.Char, 200) { Property = "_remarks", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _updatereasonCol = new ColumnDefinition("updatereason", DataType.Char, 200) { Property = "_updatereason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _flagsCol = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The single index mpixmedalert1 spans mpinum then medalertnum and sets no IsUnique
            // flag. Because no column is primary, it is the only key structure this definition
            // declares.
            var indices = new IndexDefinition[]{new IndexDefinition("mpixmedalert1", new ColumnDefinition[]{_mpinumCol,_medalertnumCol}, DbSpace.Main)};

            // Passes the eleven columns in declared order, along with the index list, DbSpace.Main
            // and the mapped type.
            return new TableDefinition("mpixmedalert", new ColumnDefinition[]{_mpinumCol,_medalertnumCol,_observationidCol,_abnormalflagCol,_daterecognizedCol,_responsibleobserverCol,_startdateCol,_enddateCol,_remarksCol,_updatereasonCol,_flagsCol}, indices, DbSpace.Main, typeof(mpixmedalert), "dranerel");
        }

        /// <summary>
        /// Static, so all instances and the Columns handles share the one definition built by
        /// initTableDef.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        public mpixmedalert() : base() { }
    }
}
