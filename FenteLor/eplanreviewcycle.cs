/*
 * Maps one row of the eplanreviewcycle table onto a serializable DataObject: a cycle number, a
 * project number, a status, and start, end, due and reviewer due dates. initTableDef builds one
 * shared table definition that marks epreviewcyclenum as the primary key. It also defines a unique
 * index on that key and a second index on project and start date. GetTableDefinition returns that
 * definition, the Columns class builds typed handles from it, and InitializeColumns binds each
 * field to its handle. Unlike the other columns, the key is filled by SetMaxnumKey, which asks
 * KeyGenerator for a legacy key when the cycle number is still 0.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    #region DataObject
    [Serializable()]
    public sealed class eplanreviewcycle : DataObject
    {
        #region Table Definition Methods
        #region TableDefinition Initialization
        /// <summary>
        /// Built during type initialization and shared by all instances. The Columns handles read
        /// it, and that read triggers this initializer first, so it is never null when they use it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Column Definitions
        /// <summary>
        /// The long fields start at 0. For the cycle number, 0 is the value SetMaxnumKey treats as
        /// not yet assigned.
        /// </summary>
        private long _epreviewcyclenum;
        private long _epprojectnum;
        private long _status;
        #endregion

        #region Datatype-Specific Column Definitions
        /// <summary>
        /// All four dates start from the shared default date constant rather than the DateTime
        /// default, so an unset date carries that constant in every row.
        /// </summary>
        private DateTime _epdatestart = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _epdateend = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _epduedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _epreviewerduedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion
        #endregion

        #region Public Properties
        #region Column Properties
        #region Primitive-Typed Column Properties
        public long epreviewcyclenum
        {
            get { return _epreviewcyclenum; }
            // Passes the field by reference with the new value and column name, and leaves the
            // comparison to the base class. SetMaxnumKey also writes through this property, so a
            // generated key takes the same path.
            set { setFieldIfDifferent(ref _epreviewcyclenum, value, "epreviewcyclenum"); }
        }

        public long epprojectnum
        {
            get { return _epprojectnum; }
            set { setFieldIfDifferent(ref _epprojectnum, value, "epprojectnum"); }
        }

        public long status
        {
            get { return _status; }
            // Stored as a plain long. Nothing in this class limits its range or gives meaning to
            // particular values.
            set { setFieldIfDifferent(ref _status, value, "status"); }
        }
        #endregion

        #region DateTime Column Properties
        /// <summary>
        /// Start, end and both due dates are independent fields, and no code here checks their
        /// order against one another.
        /// </summary>
        public DateTime epdatestart
        {
            get { return _epdatestart; }
            set { setFieldIfDifferent(ref _epdatestart, value, "epdatestart"); }
        }

        public DateTime epdateend
        {
            get { return _epdateend; }
            set { setFieldIfDifferent(ref _epdateend, value, "epdateend"); }
        }

        public DateTime epduedate
        {
            get { return _epduedate; }
            set { setFieldIfDifferent(ref _epduedate, value, "epduedate"); }
        }

        public DateTime epreviewerduedate
        {
            get { return _epreviewerduedate; }
            set { setFieldIfDifferent(ref _epreviewerduedate, value, "epreviewerduedate"); }
        }
        #endregion
        #endregion

        #region Helpers
        private static string _tableName;
        /// <summary>
        /// Computed once from the class name. It equals the table name passed in initTableDef while
        /// the class and that string stay spelled alike.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanreviewcycle).Name;
                }
                return _tableName;
            }
        }
        #endregion
        #endregion

        #region Method Implementations
        #region InitializeColumns
        /// <remarks>
        /// This method should contain the logic of mapping column values to fields.
        /// This logic will be evaluated in both setting and getting the field values.
        /// 
        /// This method should not be called explicitly.
        /// </remarks>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder" /> to use to initialize the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping order follows the column array, with status placed between the date
            // pairs. Fields go by reference, so values the mapper writes bypass
            // setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _epreviewcyclenum, eplanreviewcycle.Columns.EPREVIEWCYCLENUM);
                objectMapper.MapColumn(ref _epprojectnum, eplanreviewcycle.Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref _epdatestart, eplanreviewcycle.Columns.EPDATESTART);
                objectMapper.MapColumn(ref _epdateend, eplanreviewcycle.Columns.EPDATEEND);
                objectMapper.MapColumn(ref _status, eplanreviewcycle.Columns.STATUS);
                objectMapper.MapColumn(ref _epduedate, eplanreviewcycle.Columns.EPDUEDATE);
                objectMapper.MapColumn(ref _epreviewerduedate, eplanreviewcycle.Columns.EPREVIEWERDUEDATE);
            });
        }
        #endregion

        #region SetMaxnumKey
        /// <summary>
        /// Fills the primary key only when it is still 0, so a preset or loaded number is kept and
        /// a second call does nothing. For example, a new object at 0 receives a generated key,
        /// while one already holding 42 stays at 42. The key comes from
        /// KeyGenerator.GenerateLegacyKey for the given data source with
        /// LegacyKeys.EPReviewCycleNum, and this must run before the key is needed.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (epreviewcyclenum == 0)
            {
                this.epreviewcyclenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPReviewCycleNum);
            }
        }

        /// <returns>If non-standard key set, this returns true, otherwise false.</returns>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false, leaving key generation to the standard path that calls SetMaxnumKey.
            get { return false; }
        }

        #endregion
        #endregion

        #region Static Methods


        #region initTableDef
        internal static TableDefinition initTableDef()
        {
            // Seven entries. The indexes below pick columns by position, so inserting or
            // reordering entries changes what they cover.
            ColumnDefinition[] columns = new ColumnDefinition[7];
            columns[0] = new ColumnDefinition("epreviewcyclenum", DataType.Long);
            columns[0].Property = "_epreviewcyclenum";
            // The only primary column in this table, and the only one with a nonzero MaxNumKey.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 725;
            columns[1] = new ColumnDefinition("epprojectnum", DataType.Long);
            columns[1].Property = "_epprojectnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("epdatestart", DataType.DateTime);
            columns[2].Property = "_epdatestart";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("epdateend", DataType.DateTime);
            columns[3].Property = "_epdateend";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("status", DataType.Long);
            columns[4].Property = "_status";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("epduedate", DataType.DateTime);
            columns[5].Property = "_epduedate";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("epreviewerduedate", DataType.DateTime);
            columns[6].Property = "_epreviewerduedate";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;

            IndexDefinition[] indexes = new IndexDefinition[2];
            // This unique index on the primary key means two rows can never share a cycle number,
            // which is why a duplicate generated key would be rejected.
            indexes[0] = new IndexDefinition("eplanreviewcycle1", new ColumnDefinition[] {columns[0]}, DbSpace.DATA);
            indexes[0].IsUnique = true;
            // Covers epprojectnum then epdatestart. It is left non-unique, so one project may have
            // several cycles with the same start date.
            indexes[1] = new IndexDefinition("eplanreviewcycle2", new ColumnDefinition[] {columns[1],columns[2]}, DbSpace.DATA);


            // The table name here must match TableName, the Columns handles and the ColumnNames
            // constants.
            return new TableDefinition("eplanreviewcycle", columns, indexes, DbSpace.DATA, typeof(eplanreviewcycle), "dranerel");
        }
        #endregion
        #endregion

        #region Constructors
        public eplanreviewcycle()
            : base() { }
        #endregion

        #region Columns and ColumnNames Implementation
        public static class Columns
        {
            /// <summary>
            /// Every handle is created from _tableDef by name, and each name must be one of the
            /// seven defined in initTableDef.
            /// </summary>
            public readonly static Meldanix.Data.IntegerColumn EPREVIEWCYCLENUM =
                DatabaseColumn.Create<IntegerColumn>("epreviewcyclenum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn EPPROJECTNUM =
                DatabaseColumn.Create<IntegerColumn>("epprojectnum", _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn EPDATESTART =
                DatabaseColumn.Create<DateTimeColumn>("epdatestart", _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn EPDATEEND =
                DatabaseColumn.Create<DateTimeColumn>("epdateend", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn STATUS =
                DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn EPDUEDATE =
                DatabaseColumn.Create<DateTimeColumn>("epduedate", _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn EPREVIEWERDUEDATE =
                DatabaseColumn.Create<DateTimeColumn>("epreviewerduedate", _tableDef);

            /// <summary>
            /// Lists the seven handles in the same order as the column array.
            /// </summary>
            public readonly static Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EPREVIEWCYCLENUM,
                EPPROJECTNUM,
                EPDATESTART,
                EPDATEEND,
                STATUS,
                EPDUEDATE,
                EPREVIEWERDUEDATE,
            });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// String constants with the same spellings, for code that needs a compile-time column
            /// name.
            /// </summary>
            public const string EPREVIEWCYCLENUM = "epreviewcyclenum";
            public const string EPPROJECTNUM = "epprojectnum";
            public const string EPDATESTART = "epdatestart";
            public const string EPDATEEND = "epdateend";
            public const string STATUS = "status";
            public const string EPDUEDATE = "epduedate";
            public const string EPREVIEWERDUEDATE = "epreviewerduedate";
        }

        #endregion
    }
    #endregion
}
