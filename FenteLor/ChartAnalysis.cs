/*
 * Maps one row of the chartanalysis table to an object with thirteen long, DateTime and string
 * fields. Each field sits behind a property whose setter calls setFieldIfDifferent with the
 * column's name. The static TableDefinition from initTableDef lists the columns and six indexes,
 * and both GetTableDefinition and the typed handles in Columns share it. Unlike chartaccessreq, no
 * column here is marked primary and SetMaxnumKey is empty, so nothing in this class assigns chtnum
 * or any other value before an insert. InitializeColumns binds each field to its handle by
 * reference, and the name literals in Columns, ColumnNames and initTableDef have to stay in step.
 */
using Meldanix.Data;
using Microsoft.Extensions.Logging;


namespace FenteLor
{
    /// <summary>
    ///
    /// ChART Analysis Table
    ///
    /// </summary>
    [System.Serializable]
    public sealed class chartanalysis : DataObject
    {
        /// <summary>
        /// Columns to allow easy access from code.
        /// These are basically copies of the class instance objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is built from a name literal and the shared _tableDef. Touching Columns
            /// runs chartanalysis's static initializer first, which works only because initTableDef
            /// does not itself read Columns.
            /// </summary>
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly IntegerColumn CHTSTATUS = DatabaseColumn.Create<IntegerColumn>("chtstatus", _tableDef);
            /// <summary>
            /// availablephys is typed as a DateTime column here, and its field, property and
            /// ColumnDefinition use DateTime as well.
            /// </summary>
            public static readonly DateTimeColumn AVAILABLEPHYS = DatabaseColumn.Create<DateTimeColumn>("availablephys", _tableDef);
            public static readonly IntegerColumn ANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("analystnum", _tableDef);
            public static readonly DateTimeColumn DATEANALYZED = DatabaseColumn.Create<DateTimeColumn>("dateanalyzed", _tableDef);
            public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
            public static readonly IntegerColumn REANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("reanalystnum", _tableDef);
            public static readonly DateTimeColumn DATEREANALYZED = DatabaseColumn.Create<DateTimeColumn>("datereanalyzed", _tableDef);
            public static readonly CharColumn HOLDREASON = DatabaseColumn.Create<CharColumn>("holdreason", _tableDef);
            public static readonly IntegerColumn PHYSUSERNUM = DatabaseColumn.Create<IntegerColumn>("physusernum", _tableDef);
            public static readonly IntegerColumn OPENDFCY = DatabaseColumn.Create<IntegerColumn>("opendfcy", _tableDef);
            public static readonly IntegerColumn CHTQUEUETXNUM = DatabaseColumn.Create<IntegerColumn>("chtqueuetxnum", _tableDef);
            public static readonly IntegerColumn MRCONTROLSYS = DatabaseColumn.Create<IntegerColumn>("mrcontrolsys", _tableDef);

            /// <summary>
            /// All lists the thirteen handles in the same order as the cols array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                CHTNUM,
                CHTSTATUS,
                AVAILABLEPHYS,
                ANALYSTNUM,
                DATEANALYZED,
                DATEADDED,
                REANALYSTNUM,
                DATEREANALYZED,
                HOLDREASON,
                PHYSUSERNUM,
                OPENDFCY,
                CHTQUEUETXNUM,
                MRCONTROLSYS);
        }

        /// <summary>
        /// Column names for the table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Setter calls pass these constants, so each must equal the literal used for the same
            /// column in Columns and initTableDef.
            /// </summary>
            public const string CHTNUM = "chtnum";
            public const string CHTSTATUS = "chtstatus";
            public const string AVAILABLEPHYS = "availablephys";
            public const string ANALYSTNUM = "analystnum";
            public const string DATEANALYZED = "dateanalyzed";
            public const string DATEADDED = "dateadded";
            public const string REANALYSTNUM = "reanalystnum";
            public const string DATEREANALYZED = "datereanalyzed";
            public const string HOLDREASON = "holdreason";
            public const string PHYSUSERNUM = "physusernum";
            public const string OPENDFCY = "opendfcy";
            public const string CHTQUEUETXNUM = "chtqueuetxnum";
            public const string MRCONTROLSYS = "mrcontrolsys";

        }

        #region mapped values
        /// <summary>
        /// chtnum is neither primary nor generated in this class, yet every one of the six indexes
        /// in initTableDef includes it. A new object holds 0 here until a value is set or mapped
        /// in.
        /// </summary>
        public long chtnum
        {
            get => _chtnum;
            set => setFieldIfDifferent(ref _chtnum, value, ColumnNames.CHTNUM);
        }
        public long chtstatus
        {
            get => _chtstatus;
            set => setFieldIfDifferent(ref _chtstatus, value, ColumnNames.CHTSTATUS);
        }
        public System.DateTime availablephys
        {
            get => _availablephys;
            set => setFieldIfDifferent(ref _availablephys, value, ColumnNames.AVAILABLEPHYS);
        }
        public long analystnum
        {
            get => _analystnum;
            set => setFieldIfDifferent(ref _analystnum, value, ColumnNames.ANALYSTNUM);
        }
        public System.DateTime dateanalyzed
        {
            get => _dateanalyzed;
            set => setFieldIfDifferent(ref _dateanalyzed, value, ColumnNames.DATEANALYZED);
        }
        public System.DateTime dateadded
        {
            get => _dateadded;
            set => setFieldIfDifferent(ref _dateadded, value, ColumnNames.DATEADDED);
        }
        public long reanalystnum
        {
            get => _reanalystnum;
            set => setFieldIfDifferent(ref _reanalystnum, value, ColumnNames.REANALYSTNUM);
        }
        public System.DateTime datereanalyzed
        {
            get => _datereanalyzed;
            set => setFieldIfDifferent(ref _datereanalyzed, value, ColumnNames.DATEREANALYZED);
        }
        public string holdreason
        {
            get => _holdreason;
            set => setFieldIfDifferent(ref _holdreason, value, ColumnNames.HOLDREASON);
        }
        public long physusernum
        {
            get => _physusernum;
            set => setFieldIfDifferent(ref _physusernum, value, ColumnNames.PHYSUSERNUM);
        }
        /// <summary>
        /// opendfcy appears in two indexes: last in chartanalysis5 and first in chartanalysis6.
        /// </summary>
        public long opendfcy
        {
            get => _opendfcy;
            set => setFieldIfDifferent(ref _opendfcy, value, ColumnNames.OPENDFCY);
        }
        public long chtqueuetxnum
        {
            get => _chtqueuetxnum;
            set => setFieldIfDifferent(ref _chtqueuetxnum, value, ColumnNames.CHTQUEUETXNUM);
        }
        public long mrcontrolsys
        {
            get => _mrcontrolsys;
            set => setFieldIfDifferent(ref _mrcontrolsys, value, ColumnNames.MRCONTROLSYS);
        }
        #endregion
        #region member variables
        /// <summary>
        /// The eight long fields start at the language default of 0.
        /// </summary>
        private long _chtnum;
        private long _chtstatus;
        private long _analystnum;
        private long _reanalystnum;
        private long _physusernum;
        private long _opendfcy;
        private long _chtqueuetxnum;
        private long _mrcontrolsys;
        /// <summary>
        /// The four DateTime fields and _holdreason start from the Common.Default constants rather
        /// than default(DateTime) or null.
        /// </summary>
        private System.DateTime _availablephys = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _dateanalyzed = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _datereanalyzed = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _holdreason = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        private static string _tableName = null;
        /// <summary>
        /// Lazily set to the class name, so it equals "chartanalysis" only while the class keeps
        /// that name. The table name passed to TableDefinition is a separate literal.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null) { _tableName = typeof(chartanalysis).Name; }
                return _tableName;
            }
        }
        /// <summary>
        /// Pairs each private field, by reference, with its Columns handle, in the same order as
        /// initTableDef. A column added to the table needs a call here as well as a field, property
        /// and definition.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _chtstatus, Columns.CHTSTATUS);
                objectMapper.MapColumn(ref _availablephys, Columns.AVAILABLEPHYS);
                objectMapper.MapColumn(ref _analystnum, Columns.ANALYSTNUM);
                objectMapper.MapColumn(ref _dateanalyzed, Columns.DATEANALYZED);
                objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
                objectMapper.MapColumn(ref _reanalystnum, Columns.REANALYSTNUM);
                objectMapper.MapColumn(ref _datereanalyzed, Columns.DATEREANALYZED);
                objectMapper.MapColumn(ref _holdreason, Columns.HOLDREASON);
                objectMapper.MapColumn(ref _physusernum, Columns.PHYSUSERNUM);
                objectMapper.MapColumn(ref _opendfcy, Columns.OPENDFCY);
                objectMapper.MapColumn(ref _chtqueuetxnum, Columns.CHTQUEUETXNUM);
                objectMapper.MapColumn(ref _mrcontrolsys, Columns.MRCONTROLSYS);
            });
        }

        /// <summary>
        ///
        /// Set the max num key before this object is inserted into the database.
        ///
        /// </summary>
        /// <param name="dataSourceName">name of the database that the keys will come from</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false here. With SetMaxnumKey left empty, no key value is assigned by this class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;


        /// <summary>
        /// Static and built once during type initialization, so instances and Columns handles share
        /// one TableDefinition.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // Positions in cols are referenced by the index definitions below, so inserting or
            // reordering entries changes which columns those indexes cover.
            ColumnDefinition[] cols = new ColumnDefinition[13];
            cols[0] = new ColumnDefinition("chtnum", DataType.Integer);
            // Property names the private field as a string literal, so renaming a backing field
            // means updating it here.
            cols[0].Property = "_chtnum";
            // No column in this table is marked primary or identity, and every MaxNumKey is 0,
            // which lines up with SetMaxnumKey doing nothing.
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("chtstatus", DataType.Integer);
            cols[1].Property = "_chtstatus";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("availablephys", DataType.DateTime);
            cols[2].Property = "_availablephys";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("analystnum", DataType.Integer);
            cols[3].Property = "_analystnum";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("dateanalyzed", DataType.DateTime);
            cols[4].Property = "_dateanalyzed";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new ColumnDefinition("dateadded", DataType.DateTime);
            cols[5].Property = "_dateadded";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            cols[6] = new ColumnDefinition("reanalystnum", DataType.Integer);
            cols[6].Property = "_reanalystnum";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            cols[7] = new ColumnDefinition("datereanalyzed", DataType.DateTime);
            cols[7].Property = "_datereanalyzed";
            cols[7].IsPrimary = false;
            cols[7].IsIdentity = false;
            cols[7].MaxNumKey = 0;
            // holdreason is a Char column of length 250, matching its CharColumn handle in
            // Columns.
            cols[8] = new ColumnDefinition("holdreason", DataType.Char, 250);
            cols[8].Property = "_holdreason";
            cols[8].IsPrimary = false;
            cols[8].IsIdentity = false;
            cols[8].MaxNumKey = 0;
            cols[9] = new ColumnDefinition("physusernum", DataType.Integer);
            cols[9].Property = "_physusernum";
            cols[9].IsPrimary = false;
            cols[9].IsIdentity = false;
            cols[9].MaxNumKey = 0;
            cols[10] = new ColumnDefinition("opendfcy", DataType.Integer);
            cols[10].Property = "_opendfcy";
            cols[10].IsPrimary = false;
            cols[10].IsIdentity = false;
            cols[10].MaxNumKey = 0;
            cols[11] = new ColumnDefinition("chtqueuetxnum", DataType.Integer);
            cols[11].Property = "_chtqueuetxnum";
            cols[11].IsPrimary = false;
            cols[11].IsIdentity = false;
            cols[11].MaxNumKey = 0;
            cols[12] = new ColumnDefinition("mrcontrolsys", DataType.Integer);
            cols[12].Property = "_mrcontrolsys";
            cols[12].IsPrimary = false;
            cols[12].IsIdentity = false;
            cols[12].MaxNumKey = 0;

            // Each index lists its columns in the order given. By position: chartanalysis1 is
            // chtnum alone; chartanalysis2 is chtstatus then chtnum; chartanalysis3 is analystnum,
            // chtstatus, chtnum; chartanalysis4 is reanalystnum, chtstatus, chtnum.
            IndexDefinition[] indexes = new IndexDefinition[6];
            indexes[0] = new IndexDefinition("chartanalysis1", new ColumnDefinition[] { cols[0] }, DbSpace.Default);
            indexes[1] = new IndexDefinition("chartanalysis2", new ColumnDefinition[] { cols[1], cols[0] }, DbSpace.Default);
            indexes[2] = new IndexDefinition("chartanalysis3", new ColumnDefinition[] { cols[3], cols[1], cols[0] }, DbSpace.Default);
            indexes[3] = new IndexDefinition("chartanalysis4", new ColumnDefinition[] { cols[6], cols[1], cols[0] }, DbSpace.Default);
            // chartanalysis5 runs physusernum, chtstatus, chtnum, opendfcy (cols[9], [1], [0],
            // [10]), and chartanalysis6 runs opendfcy then chtnum.
            indexes[4] = new IndexDefinition("chartanalysis5", new ColumnDefinition[] { cols[9], cols[1], cols[0], cols[10] }, DbSpace.Default);
            indexes[5] = new IndexDefinition("chartanalysis6", new ColumnDefinition[] { cols[10], cols[0] }, DbSpace.Default);

            // The "chartanalysis" literal, the typeof(chartanalysis) argument and TableName are
            // each set independently, so a rename of the class or table has to touch each of them.
            return new TableDefinition(
                "chartanalysis",
                cols,
                indexes,
                DbSpace.Default,
                typeof(chartanalysis),
                "dranerel");
        }
    }
}
