/*
 * Maps one row of the empoutofoffice table to an object with a user number, an event date, begin
 * and end day-time values and two flags values. initTableDef builds the six column definitions and
 * one index once, when the type is first used, and GetTableDefinition returns that shared
 * definition to the DataObject base. Columns creates typed handles against the same definition,
 * InitializeColumns binds the private fields to them, and each setter routes its value through
 * setFieldIfDifferent with its ColumnNames constant.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class empoutofoffice : DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public static class Columns
        {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.USERNUM, _tableDef);
            /// <summary>
            /// eventdate is the only DateTimeColumn here; the other five handles are IntegerColumn
            /// instances backed by long fields.
            /// </summary>
            public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>
                (ColumnNames.EVENTDATE, _tableDef);
            public static readonly IntegerColumn BEGINDAYTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.BEGINDAYTIME, _tableDef);
            public static readonly IntegerColumn ENDDAYTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.ENDDAYTIME, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn FLAGS2 = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.FLAGS2, _tableDef);
            /// <summary>
            /// Same order as _cols in initTableDef and the MapColumn calls, so a new column belongs
            /// in all three.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, EVENTDATE, BEGINDAYTIME, ENDDAYTIME, FLAGS, FLAGS2 });
        }
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string EVENTDATE = "eventdate";
            public const string BEGINDAYTIME = "begindaytime";
            public const string ENDDAYTIME = "enddaytime";
            public const string FLAGS = "flags";
            public const string FLAGS2 = "flags2";
        }

        private long _usernum;
        public long usernum
        {
            get { return _usernum; }
            set
            {
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
        }
        /// <summary>
        /// Initialized from the shared Common.Default date-time value instead of being left at
        /// default(DateTime).
        /// </summary>
        private DateTime _eventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime eventdate
        {
            get { return _eventdate; }
            set
            {
                setFieldIfDifferent(ref _eventdate, value, ColumnNames.EVENTDATE);
            }
        }
        /// <summary>
        /// No setter compares begindaytime with enddaytime, so any pair of longs is accepted.
        /// </summary>
        private long _begindaytime;
        public long begindaytime
        {
            get { return _begindaytime; }
            set
            {
                setFieldIfDifferent(ref _begindaytime, value, ColumnNames.BEGINDAYTIME);
            }
        }
        private long _enddaytime;
        public long enddaytime
        {
            get { return _enddaytime; }
            set
            {
                setFieldIfDifferent(ref _enddaytime, value, ColumnNames.ENDDAYTIME);
            }
        }
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        /// <summary>
        /// flags2 is a separate column from flags, and neither is interpreted anywhere in this
        /// class.
        /// </summary>
        private long _flags2;
        public long flags2
        {
            get { return _flags2; }
            set
            {
                setFieldIfDifferent(ref _flags2, value, ColumnNames.FLAGS2);
            }
        }

        /// <summary>
        /// Static, so it is not part of an instance's serialized state, and deserialized objects
        /// still use the same shared definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Filled on first read with the class name "empoutofoffice", the same text initTableDef
        /// passes as the table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(empoutofoffice).Name;
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The by-ref mapping lets the mapper work on the private fields directly and not
            // through the public setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
                objectMapper.MapColumn(ref _begindaytime, Columns.BEGINDAYTIME);
                objectMapper.MapColumn(ref _enddaytime, Columns.ENDDAYTIME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _flags2, Columns.FLAGS2);
            });
        }

        /// <summary>
        /// Empty, consistent with every MaxNumKey below being 0 and UseNonStandardKeyGeneration
        /// returning false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition _colUSERNUM = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // DataType.DateTime takes no length, matching the DateTime backing field; each
            // Property string must stay equal to its field's name.
            ColumnDefinition _colEVENTDATE = new ColumnDefinition("eventdate", DataType.DateTime) { Property = "_eventdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colBEGINDAYTIME = new ColumnDefinition("begindaytime", DataType.Integer) { Property = "_begindaytime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colENDDAYTIME = new ColumnDefinition("enddaytime", DataType.Integer) { Property = "_enddaytime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colFLAGS = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colFLAGS2 = new ColumnDefinition("flags2", DataType.Integer) { Property = "_flags2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // The size 6 must equal the number of initializers, or the array will not compile.
            ColumnDefinition[] _cols = new ColumnDefinition[6] { _colUSERNUM, _colEVENTDATE, _colBEGINDAYTIME, _colENDDAYTIME, _colFLAGS, _colFLAGS2};
            // The one index runs usernum and then eventdate, grouping each user's rows by date.
            IndexDefinition[] _indexes = new IndexDefinition[] { 
                new IndexDefinition("empoutofoffice1", new ColumnDefinition[] { _colUSERNUM, _colEVENTDATE }, DbSpace.Default) }; 
            // Uses the same "dranerel" owner and default space as the other tables in this schema.
            return new TableDefinition("empoutofoffice", _cols, _indexes, DbSpace.Default, typeof(empoutofoffice), "dranerel");
        }

        /// <summary>
        /// Only chains to the base constructor; _eventdate gets its default from its field
        /// initializer.
        /// </summary>
        public empoutofoffice()
            : base()
        {
        }
    }
}
