/*
 * Maps one row of the rmcalendarview table, in the InformationManagement database space, onto an
 * object with five private fields. A single static TableDefinition from initTableDef declares
 * calendarviewid as the primary key, plus one index on that column. GetTableDefinition returns
 * that shared definition, and the nested Columns class builds its typed columns from it.
 * InitializeColumns links each backing field to its column, and the properties route every write
 * through setFieldIfDifferent.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Provides table/columns information and CRUD operations for rmcalendarview
    /// </summary>
    [Serializable]
    public sealed class rmcalendarview : DataObject
    {
        /// <summary>
        /// Set by the static initializer before Columns reads it. Columns touches rmbatch's sibling
        /// type here, rmcalendarview, whose static initializer runs first, so Columns never sees a
        /// null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// All instances share this one definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// This is the primary key per initTableDef. It is not an identity, and SetMaxnumKey is
        /// empty, so no code in this class assigns it.
        /// </summary>
        private long _calendarviewid;
        /// <summary>
        /// Starts at the shared default string. The column allows 100 characters, and nothing in
        /// this class checks that limit.
        /// </summary>
        private string _calendarname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// bsharable is a long stored as INTEGER. This class adds no range check, so any long value
        /// reaches setFieldIfDifferent.
        /// </summary>
        private long _bsharable;
        private long _defaultperiod;
        private long _usernum;

        /// <summary>
        /// Initializes a new instance of the rmcalendarview class
        /// </summary>
        public rmcalendarview() : base()
        {
        }

        #region Properties

        /// <summary>Value of rmcalendarview.calendarviewid</summary>
        public long calendarviewid
        {
            get => _calendarviewid;
            // Each setter passes the backing field by ref and the property name through nameof, so
            // renaming a property changes the name passed along.
            set => this.setFieldIfDifferent(ref _calendarviewid, value, nameof(calendarviewid));
        }

        /// <summary>Value of rmcalendarview.calendarname</summary>
        public string calendarname
        {
            get => _calendarname;
            set => this.setFieldIfDifferent(ref _calendarname, value, nameof(calendarname));
        }

        /// <summary>Value of rmcalendarview.bsharable</summary>
        public long bsharable
        {
            get => _bsharable;
            set => this.setFieldIfDifferent(ref _bsharable, value, nameof(bsharable));
        }

        /// <summary>Value of rmcalendarview.defaultperiod</summary>
        public long defaultperiod
        {
            get => _defaultperiod;
            set => this.setFieldIfDifferent(ref _defaultperiod, value, nameof(defaultperiod));
        }

        /// <summary>Value of rmcalendarview.usernum</summary>
        public long usernum
        {
            get => _usernum;
            set => this.setFieldIfDifferent(ref _usernum, value, nameof(usernum));
        }

        #endregion

        /// <summary>
        /// Table name
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Table name
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled on the first read. A race between first reads only computes the same type
                // name twice.
                if (_tableName == null)
                {
                    // Matches the "rmcalendarview" literal in initTableDef only while the class
                    // keeps that exact name.
                    _tableName = typeof(rmcalendarview).Name;
                }

                return _tableName;
            }
        }



        /// <summary>
        /// Sets up column definitions
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The builder keeps the action. The ref arguments let the mapper write into the fields
            // directly, bypassing the setters.
            builder.SetMapAction(objectMapper =>
            {
                // The five calls follow the order of defs1 and Columns.All. Each new column needs
                // a line here as well.
                objectMapper.MapColumn(ref _calendarviewid, rmcalendarview.Columns.CALENDARVIEWID);
                objectMapper.MapColumn(ref _calendarname, rmcalendarview.Columns.CALENDARNAME);
                objectMapper.MapColumn(ref _bsharable, rmcalendarview.Columns.BSHARABLE);
                objectMapper.MapColumn(ref _defaultperiod, rmcalendarview.Columns.DEFAULTPERIOD);
                objectMapper.MapColumn(ref _usernum, rmcalendarview.Columns.USERNUM);
            });
        }

        /// <summary>
        /// Updates the table and sets max num keys in primary column
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary> Whether or not non-standard key generation is used </summary>
        public override bool UseNonStandardKeyGeneration => true;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] defs1 = new ColumnDefinition[5];
            ColumnDefinition[] columnDefinitionArray25;
            defs1[0] = new ColumnDefinition("calendarviewid", DataType.INTEGER);
            defs1[0].Property = "_calendarviewid";
            // Unlike rmbatch, the id column here is flagged primary.
            defs1[0].IsPrimary = true;
            defs1[0].IsIdentity = false;
            defs1[0].MaxNumKey = 0;
            // 100 is the column length for calendarname.
            defs1[1] = new ColumnDefinition("calendarname", DataType.CHAR, 100);
            defs1[1].Property = "_calendarname";
            defs1[1].IsPrimary = false;
            defs1[1].IsIdentity = false;
            defs1[1].MaxNumKey = 0;
            defs1[2] = new ColumnDefinition("bsharable", DataType.INTEGER);
            defs1[2].Property = "_bsharable";
            defs1[2].IsPrimary = false;
            defs1[2].IsIdentity = false;
            defs1[2].MaxNumKey = 0;
            defs1[3] = new ColumnDefinition("defaultperiod", DataType.INTEGER);
            defs1[3].Property = "_defaultperiod";
            defs1[3].IsPrimary = false;
            defs1[3].IsIdentity = false;
            defs1[3].MaxNumKey = 0;
            defs1[4] = new ColumnDefinition("usernum", DataType.INTEGER);
            defs1[4].Property = "_usernum";
            defs1[4].IsPrimary = false;
            defs1[4].IsIdentity = false;
            defs1[4].MaxNumKey = 0;
            IndexDefinition[] indices3 = new IndexDefinition[1];
            // The index reuses the defs1[0] object itself, so it always describes the same
            // calendarviewid column.
            columnDefinitionArray25 = new ColumnDefinition[] { defs1[0] };
            // IsUnique is not set on this index, so it keeps whatever IndexDefinition sets by
            // default.
            indices3[0] = new IndexDefinition(("rmcalendarview1"), 
            columnDefinitionArray25, DbSpace.InformationManagement);
            // The table and its index both live in the InformationManagement space, not in
            // WorkFlow as rmbatch does.
            return new TableDefinition( "rmcalendarview", defs1, indices3,  DbSpace.InformationManagement, typeof(rmcalendarview), "dranerel");
        }

        /// <summary>
        /// Database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn CALENDARVIEWID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CALENDARVIEWID, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static CharColumn CALENDARNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CALENDARNAME, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn BSHARABLE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BSHARABLE, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn DEFAULTPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFAULTPERIOD, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            // field for use by external classes to access all columns
            /// <summary>
            /// Access all columns
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CALENDARVIEWID, CALENDARNAME, BSHARABLE, DEFAULTPERIOD, USERNUM });
        }

        /// <summary>
        /// Database column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>Name of column rmcalendarview.calendarviewid </summary>
            public const string CALENDARVIEWID = "calendarviewid";
            /// <summary>Name of column rmcalendarview.calendarname </summary>
            public const string CALENDARNAME = "calendarname";
            /// <summary>Name of column rmcalendarview.bsharable </summary>
            public const string BSHARABLE = "bsharable";
            /// <summary>Name of column rmcalendarview.defaultperiod </summary>
            public const string DEFAULTPERIOD = "defaultperiod";
            /// <summary>Name of column rmcalendarview.usernum </summary>
            public const string USERNUM = "usernum";
        }
    }

}
