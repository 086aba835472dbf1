/*
 * Maps one row of the hl7eventlogmsg table onto a serializable DataObject, with eight columns:
 * integers, a date and a 200-character text. initTableDef builds the static table definition once,
 * when the type is initialized. The nested Columns fields are created against that definition, so
 * every column object shares it. Each property reads its backing field and writes through the base
 * class's setFieldIfDifferent under the column name, while InitializeColumns gives the mapper a
 * ref to the same fields. No column is a primary or counter-generated key, so SetMaxnumKey does
 * nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class hl7eventlogmsg : DataObject
    {
        #region definition

        #region Column name constants
        /// <summary>
        /// Reading any of these first runs the outer type's static initializer, so _tableDef is
        /// already built when DatabaseColumn.Create receives it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7EVENTLOGNUM = DatabaseColumn.Create<IntegerColumn>("hl7eventlognum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly CharColumn HL7MESSAGETEXT = DatabaseColumn.Create<CharColumn>("hl7messagetext", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the eight columns in the same order as the definition array in
            /// initTableDef and the map action in InitializeColumns, so a column added in one place
            /// belongs in all three.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7EVENTLOGNUM, ITEMNUM, DOCREVNUM, FILETYPENUM, LOGDATE, STATUS, HL7MESSAGETEXT, FLAGS });
        }
        /// <summary>
        /// Compile-time string copies of the column names, usable where a constant is required;
        /// each must be spelled exactly as in the column objects and the ColumnDefinition entries.
        /// </summary>
        public static class ColumnNames
        {
            public const string HL7EVENTLOGNUM = "hl7eventlognum";
            public const string ITEMNUM = "itemnum";
            public const string DOCREVNUM = "docrevnum";
            public const string FILETYPENUM = "filetypenum";
            public const string LOGDATE = "logdate";
            public const string STATUS = "status";
            public const string HL7MESSAGETEXT = "hl7messagetext";
            public const string FLAGS = "flags";
        }
        #endregion

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _hl7eventlognum;
        private long _itemnum;
        private long _docrevnum;
        private long _filetypenum;
        /// <summary>
        /// The date and text fields start at the shared Common.Default constants rather than at
        /// DateTime.MinValue and null, so a new unsaved object already carries those values; the
        /// long fields start at zero.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _status;
        private String _hl7messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #region Contructors
        public hl7eventlogmsg()
        { }
        #endregion

        #region Public Access

        #region Type specifc access
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long hl7eventlognum
        {
            get { return _hl7eventlognum; }
            // Every setter passes a name string spelled the same as its column in initTableDef and
            // ColumnNames, so renaming a column means changing that string too.
            set { base.setFieldIfDifferent(ref _hl7eventlognum, value, "hl7eventlognum"); }
        }
        public long itemnum
        {
            get { return _itemnum; }
            set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        public long docrevnum
        {
            get { return _docrevnum; }
            set { base.setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
        }
        public long filetypenum
        {
            get { return _filetypenum; }
            set { base.setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }
        public DateTime logdate
        {
            get { return _logdate; }
            set { base.setFieldIfDifferent(ref _logdate, value, "logdate"); }
        }
        public long status
        {
            get { return _status; }
            set { base.setFieldIfDifferent(ref _status, value, "status"); }
        }
        public String hl7messagetext
        {
            get { return _hl7messagetext; }
            set { base.setFieldIfDifferent(ref _hl7messagetext, value, "hl7messagetext"); }
        }
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #region TableName
        private static String _tableName;
        /// <summary>
        /// Computed from the class name on the first read and then cached; the class name equals
        /// the table name passed to TableDefinition, so renaming the class would change this value
        /// but not the definition.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(hl7eventlogmsg).Name;
                return _tableName;
            }
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each backing field by ref, in Columns.All order, so whatever it
            // assigns lands in the field directly and bypasses setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _hl7eventlognum, Columns.HL7EVENTLOGNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _hl7messagetext, Columns.HL7MESSAGETEXT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        /// <summary>
        /// Empty because no column declares a MaxNumKey counter; hl7eventlognum keeps whatever the
        /// caller set, zero if never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {}

        public override Boolean UseNonStandardKeyGeneration
        { get { return false; } }

        #region Initialization
        /// <summary>
        /// Builds the table description, run once from the static initializer; each Property string
        /// names a private backing field, and positions 0 through 7 follow Columns.All.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[8];
            columns[0] = new ColumnDefinition("hl7eventlognum", DataType.Integer)
            {
                Property = "_hl7eventlognum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[1] = new ColumnDefinition("itemnum", DataType.Integer)
            {
                Property = "_itemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[2] = new ColumnDefinition("docrevnum", DataType.Integer)
            {
                Property = "_docrevnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[3] = new ColumnDefinition("filetypenum", DataType.Integer)
            {
                Property = "_filetypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[4] = new ColumnDefinition("logdate", DataType.DateTime)
            {
                Property = "_logdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[5] = new ColumnDefinition("status", DataType.Integer)
            {
                Property = "_status",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // The only sized column here, declared Char with length 200; the hl7messagetext setter
            // does not shorten longer text.
            columns[6] = new ColumnDefinition("hl7messagetext", DataType.Char, 200L)
            {
                Property = "_hl7messagetext",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[7] = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

        
            // A single index over hl7eventlognum and then logdate, with IsUnique left unset,
            // placed in the same DRANEREL space as the table.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("hl7eventlogmsg1",
            new ColumnDefinition[] { 
            columns[0],columns[4] }, DbSpace.DRANEREL);

            // Bundles the table name, columns, indexes, storage space, this class's type and the
            // "dranerel" string into the one definition that GetTableDefinition returns.
            return new TableDefinition("hl7eventlogmsg", columns, indexes,
            DbSpace.DRANEREL, typeof(hl7eventlogmsg), "dranerel");
        }
        #endregion
        #endregion
        #endregion
    }
}
