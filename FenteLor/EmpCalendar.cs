/*
 * Maps one row of the empcalendar table to an object with seventeen long fields: usernum, wcalnum,
 * a start and an end time column for each of the prefixes mon, tue, wed, thu, fri, sat and sun,
 * and flags. The static initTableDef builds the seventeen integer column definitions and one index
 * once, and GetTableDefinition returns that shared definition to the DataObject base. The nested
 * Columns class creates typed handles against the same definition, InitializeColumns binds each
 * private field to its handle, and each public setter passes its value through setFieldIfDifferent
 * with the matching ColumnNames constant. Each column name therefore appears in ColumnNames,
 * Columns, the fields, the map action and initTableDef, and all five places must change together.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class empcalendar : DataObject
    {
        /// <summary>
        /// Every instance returns the same static definition that initTableDef built when the type
        /// was first used.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// The column handles are static and shared by all instances; they are created the first
        /// time any member of Columns is touched.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here makes empcalendar's static initializer run first, so each
            /// handle is created against a finished definition.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.WCALNUM, _tableDef);
            /// <summary>
            /// Start and end columns come in a pair for each prefix from mon through sun, and each
            /// is an IntegerColumn backed by a long field.
            /// </summary>
            public static readonly IntegerColumn MONSTARTTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.MONSTARTTIME, _tableDef);
            public static readonly IntegerColumn MONENDTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.MONENDTIME, _tableDef);
            public static readonly IntegerColumn TUESTARTTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.TUESTARTTIME, _tableDef);
            public static readonly IntegerColumn TUEENDTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.TUEENDTIME, _tableDef);
            public static readonly IntegerColumn WEDSTARTTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.WEDSTARTTIME, _tableDef);
            public static readonly IntegerColumn WEDENDTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.WEDENDTIME, _tableDef);
            public static readonly IntegerColumn THUSTARTTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.THUSTARTTIME, _tableDef);
            public static readonly IntegerColumn THUENDTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.THUENDTIME, _tableDef);
            public static readonly IntegerColumn FRISTARTTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.FRISTARTTIME, _tableDef);
            public static readonly IntegerColumn FRIENDTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.FRIENDTIME, _tableDef);
            public static readonly IntegerColumn SATSTARTTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.SATSTARTTIME, _tableDef);
            public static readonly IntegerColumn SATENDTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.SATENDTIME, _tableDef);
            public static readonly IntegerColumn SUNSTARTTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.SUNSTARTTIME, _tableDef);
            public static readonly IntegerColumn SUNENDTIME = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.SUNENDTIME, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Holds the seventeen handles in the same order as the _cols array in initTableDef and
            /// the MapColumn calls, so a new column has to be added in all three places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, WCALNUM, MONSTARTTIME, MONENDTIME, TUESTARTTIME, TUEENDTIME, WEDSTARTTIME, WEDENDTIME, THUSTARTTIME, THUENDTIME, FRISTARTTIME, FRIENDTIME, SATSTARTTIME, SATENDTIME, SUNSTARTTIME, SUNENDTIME, FLAGS });
        }
        /// <summary>
        /// initTableDef writes these names out again as literals, so changing a constant here also
        /// needs the matching literal changed there.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string WCALNUM = "wcalnum";
            public const string MONSTARTTIME = "monstarttime";
            public const string MONENDTIME = "monendtime";
            public const string TUESTARTTIME = "tuestarttime";
            public const string TUEENDTIME = "tueendtime";
            public const string WEDSTARTTIME = "wedstarttime";
            public const string WEDENDTIME = "wedendtime";
            public const string THUSTARTTIME = "thustarttime";
            public const string THUENDTIME = "thuendtime";
            public const string FRISTARTTIME = "fristarttime";
            public const string FRIENDTIME = "friendtime";
            public const string SATSTARTTIME = "satstarttime";
            public const string SATENDTIME = "satendtime";
            public const string SUNSTARTTIME = "sunstarttime";
            public const string SUNENDTIME = "sunendtime";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// usernum is the leading column of the empcalendar1 index, with wcalnum after it.
        /// </summary>
        private long _usernum;
        public long usernum
        {
            get { return _usernum; }
            set
            {
                // The backing field goes by ref, with the new value and the column name, to the
                // base helper instead of being assigned directly; every setter in this class
                // follows the same pattern.
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
        }
        /// <summary>
        /// wcalnum is the second column of empcalendar1, after usernum.
        /// </summary>
        private long _wcalnum;
        public long wcalnum
        {
            get { return _wcalnum; }
            set
            {
                setFieldIfDifferent(ref _wcalnum, value, ColumnNames.WCALNUM);
            }
        }
        /// <summary>
        /// No setter compares a start value with its matching end value, so any pair of longs is
        /// accepted for a day.
        /// </summary>
        private long _monstarttime;
        public long monstarttime
        {
            get { return _monstarttime; }
            set
            {
                setFieldIfDifferent(ref _monstarttime, value, ColumnNames.MONSTARTTIME);
            }
        }
        private long _monendtime;
        public long monendtime
        {
            get { return _monendtime; }
            set
            {
                setFieldIfDifferent(ref _monendtime, value, ColumnNames.MONENDTIME);
            }
        }
        /// <summary>
        /// The tue pair follows the mon pair in Columns.All, in the map action and in _cols, and
        /// the later days keep that order.
        /// </summary>
        private long _tuestarttime;
        public long tuestarttime
        {
            get { return _tuestarttime; }
            set
            {
                setFieldIfDifferent(ref _tuestarttime, value, ColumnNames.TUESTARTTIME);
            }
        }
        private long _tueendtime;
        public long tueendtime
        {
            get { return _tueendtime; }
            set
            {
                setFieldIfDifferent(ref _tueendtime, value, ColumnNames.TUEENDTIME);
            }
        }
        private long _wedstarttime;
        public long wedstarttime
        {
            get { return _wedstarttime; }
            set
            {
                setFieldIfDifferent(ref _wedstarttime, value, ColumnNames.WEDSTARTTIME);
            }
        }
        private long _wedendtime;
        public long wedendtime
        {
            get { return _wedendtime; }
            set
            {
                setFieldIfDifferent(ref _wedendtime, value, ColumnNames.WEDENDTIME);
            }
        }
        private long _thustarttime;
        public long thustarttime
        {
            get { return _thustarttime; }
            set
            {
                setFieldIfDifferent(ref _thustarttime, value, ColumnNames.THUSTARTTIME);
            }
        }
        private long _thuendtime;
        public long thuendtime
        {
            get { return _thuendtime; }
            set
            {
                setFieldIfDifferent(ref _thuendtime, value, ColumnNames.THUENDTIME);
            }
        }
        private long _fristarttime;
        public long fristarttime
        {
            get { return _fristarttime; }
            set
            {
                setFieldIfDifferent(ref _fristarttime, value, ColumnNames.FRISTARTTIME);
            }
        }
        private long _friendtime;
        public long friendtime
        {
            get { return _friendtime; }
            set
            {
                setFieldIfDifferent(ref _friendtime, value, ColumnNames.FRIENDTIME);
            }
        }
        private long _satstarttime;
        public long satstarttime
        {
            get { return _satstarttime; }
            set
            {
                setFieldIfDifferent(ref _satstarttime, value, ColumnNames.SATSTARTTIME);
            }
        }
        private long _satendtime;
        public long satendtime
        {
            get { return _satendtime; }
            set
            {
                setFieldIfDifferent(ref _satendtime, value, ColumnNames.SATENDTIME);
            }
        }
        /// <summary>
        /// The sun pair is the last pair of day columns, and flags follows it in every ordered list
        /// in this class.
        /// </summary>
        private long _sunstarttime;
        public long sunstarttime
        {
            get { return _sunstarttime; }
            set
            {
                setFieldIfDifferent(ref _sunstarttime, value, ColumnNames.SUNSTARTTIME);
            }
        }
        private long _sunendtime;
        public long sunendtime
        {
            get { return _sunendtime; }
            set
            {
                setFieldIfDifferent(ref _sunendtime, value, ColumnNames.SUNENDTIME);
            }
        }
        /// <summary>
        /// Besides usernum and wcalnum, flags is the only column outside the day pairs, and nothing
        /// in this class reads its bits.
        /// </summary>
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
        /// Static fields are not part of an instance's serialized state, so deserialized objects
        /// still reach the same shared definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Filled on first read with the class name "empcalendar", which matches the table name
        /// given to TableDefinition; two concurrent first reads would both store that same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(empcalendar).Name;
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action uses this instance's fields by ref, so the mapper works on the
            // private fields directly and not through the public setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
                // Days are mapped in order, start before end, matching the column array in
                // initTableDef.
                objectMapper.MapColumn(ref _monstarttime, Columns.MONSTARTTIME);
                objectMapper.MapColumn(ref _monendtime, Columns.MONENDTIME);
                objectMapper.MapColumn(ref _tuestarttime, Columns.TUESTARTTIME);
                objectMapper.MapColumn(ref _tueendtime, Columns.TUEENDTIME);
                objectMapper.MapColumn(ref _wedstarttime, Columns.WEDSTARTTIME);
                objectMapper.MapColumn(ref _wedendtime, Columns.WEDENDTIME);
                objectMapper.MapColumn(ref _thustarttime, Columns.THUSTARTTIME);
                objectMapper.MapColumn(ref _thuendtime, Columns.THUENDTIME);
                objectMapper.MapColumn(ref _fristarttime, Columns.FRISTARTTIME);
                objectMapper.MapColumn(ref _friendtime, Columns.FRIENDTIME);
                objectMapper.MapColumn(ref _satstarttime, Columns.SATSTARTTIME);
                objectMapper.MapColumn(ref _satendtime, Columns.SATENDTIME);
                objectMapper.MapColumn(ref _sunstarttime, Columns.SUNSTARTTIME);
                objectMapper.MapColumn(ref _sunendtime, Columns.SUNENDTIME);
                // flags is mapped last because it is last in Columns.All and in _cols.
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because no column is set up as a max-number key: every MaxNumKey below is 0, and
        /// no column is primary or identity.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returns false, in keeping with the empty SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            // Property holds the private field's name, so when a field is renamed this string must
            // be updated to match.
            ColumnDefinition _colUSERNUM = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colWCALNUM = new ColumnDefinition("wcalnum", DataType.Integer) { Property = "_wcalnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // All the day columns use DataType.Integer with no length argument, unlike Char
            // columns, which take one.
            ColumnDefinition _colMONSTARTTIME = new ColumnDefinition("monstarttime", DataType.Integer) { Property = "_monstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colMONENDTIME = new ColumnDefinition("monendtime", DataType.Integer) { Property = "_monendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colTUESTARTTIME = new ColumnDefinition("tuestarttime", DataType.Integer) { Property = "_tuestarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colTUEENDTIME = new ColumnDefinition("tueendtime", DataType.Integer) { Property = "_tueendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colWEDSTARTTIME = new ColumnDefinition("wedstarttime", DataType.Integer) { Property = "_wedstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colWEDENDTIME = new ColumnDefinition("wedendtime", DataType.Integer) { Property = "_wedendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colTHUSTARTTIME = new ColumnDefinition("thustarttime", DataType.Integer) { Property = "_thustarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colTHUENDTIME = new ColumnDefinition("thuendtime", DataType.Integer) { Property = "_thuendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colFRISTARTTIME = new ColumnDefinition("fristarttime", DataType.Integer) { Property = "_fristarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colFRIENDTIME = new ColumnDefinition("friendtime", DataType.Integer) { Property = "_friendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colSATSTARTTIME = new ColumnDefinition("satstarttime", DataType.Integer) { Property = "_satstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colSATENDTIME = new ColumnDefinition("satendtime", DataType.Integer) { Property = "_satendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colSUNSTARTTIME = new ColumnDefinition("sunstarttime", DataType.Integer) { Property = "_sunstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colSUNENDTIME = new ColumnDefinition("sunendtime", DataType.Integer) { Property = "_sunendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colFLAGS = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // The explicit size 17 must equal the number of entries or the array will not compile,
            // so adding a column also means raising this count.
            ColumnDefinition[] _cols = new ColumnDefinition[17] { _colUSERNUM, _colWCALNUM, _colMONSTARTTIME, _colMONENDTIME, _colTUESTARTTIME, _colTUEENDTIME, _colWEDSTARTTIME, _colWEDENDTIME, _colTHUSTARTTIME, _colTHUENDTIME, _colFRISTARTTIME, _colFRIENDTIME, _colSATSTARTTIME, _colSATENDTIME, _colSUNSTARTTIME, _colSUNENDTIME, _colFLAGS};
            // The single index covers usernum and then wcalnum, so under the usual leading-column
            // rule it helps lookups by usernum alone or by both columns.
            IndexDefinition[] _indexes = new IndexDefinition[] { 
                new IndexDefinition("empcalendar1", new ColumnDefinition[] { _colUSERNUM, _colWCALNUM }, DbSpace.Default) }; 
            // Places the table in the "dranerel" schema or owner, with the default storage space for
            // both table and index.
            return new TableDefinition("empcalendar", _cols, _indexes, DbSpace.Default, typeof(empcalendar), "dranerel");
        }
    }
}
