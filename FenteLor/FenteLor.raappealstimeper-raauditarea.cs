using System;
using Meldanix.Data;
using FenteLor;
using Microsoft.Extensions.Logging;
using SqlServer = Meldanix.Data.SqlServer;
using Oracle = Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of raappealstimeper, the time limits for each appeal stage over a date range
    /// from effectivestartdate to enddate. Adding a column means adding it in six places in step:
    /// initTableDef, Columns, Columns.All, ColumnNames, a property with its field, and the map
    /// action.
    /// </summary>
    [Serializable()]
    public sealed class raappealstimeper : DataObject
    {
        /// <summary>
        /// The table definition is built once per process and shared by every instance. The nested
        /// Columns class reads it in its own static initializers, so initTableDef must never read
        /// Columns, or those columns would be created against a null definition.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Columns in the RaAppealsTimePer table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column of the raappealtimenum column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn RAAPPEALTIMENUM = DatabaseColumn.Create<IntegerColumn>("raappealtimenum", _tableDef);
            /// <summary>
            /// Column of the effectivestartdate column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly DateTimeColumn EFFECTIVESTARTDATE = DatabaseColumn.Create<DateTimeColumn>("effectivestartdate", _tableDef);
            /// <summary>
            /// Column of the enddate column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
            /// <summary>
            /// Column of the medrecrequestperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn MEDRECREQUESTPERIOD = DatabaseColumn.Create<IntegerColumn>("medrecrequestperiod", _tableDef);
            /// <summary>
            /// Column of the medrecreqdecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn MEDRECREQDECISIONPERIOD = DatabaseColumn.Create<IntegerColumn>("medrecreqdecisionperiod", _tableDef);
            /// <summary>
            /// Column of the rebuttalletterperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn REBUTTALLETTERPERIOD = DatabaseColumn.Create<IntegerColumn>("rebuttalletterperiod", _tableDef);
            /// <summary>
            /// Column of the appealrecoupsuspperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn APPEALRECOUPSUSPPERIOD = DatabaseColumn.Create<IntegerColumn>("appealrecoupsuspperiod", _tableDef);
            /// <summary>
            /// Column of the fiappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn FIAPPEALPERIOD = DatabaseColumn.Create<IntegerColumn>("fiappealperiod", _tableDef);
            /// <summary>
            /// Column of the fidecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn FIDECISIONPERIOD = DatabaseColumn.Create<IntegerColumn>("fidecisionperiod", _tableDef);
            /// <summary>
            /// Column of the postfiapprecoupsusper column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn POSTFIAPPRECOUPSUSPER = DatabaseColumn.Create<IntegerColumn>("postfiapprecoupsusper", _tableDef);
            /// <summary>
            /// Column of the qicappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn QICAPPEALPERIOD = DatabaseColumn.Create<IntegerColumn>("qicappealperiod", _tableDef);
            /// <summary>
            /// Column of the qicdecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn QICDECISIONPERIOD = DatabaseColumn.Create<IntegerColumn>("qicdecisionperiod", _tableDef);
            /// <summary>
            /// Column of the aljappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn ALJAPPEALPERIOD = DatabaseColumn.Create<IntegerColumn>("aljappealperiod", _tableDef);
            /// <summary>
            /// Column of the aljdecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn ALJDECISIONPERIOD = DatabaseColumn.Create<IntegerColumn>("aljdecisionperiod", _tableDef);
            /// <summary>
            /// Column of the acrappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn ACRAPPEALPERIOD = DatabaseColumn.Create<IntegerColumn>("acrappealperiod", _tableDef);
            /// <summary>
            /// Column of the acrdecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn ACRDECISIONPERIOD = DatabaseColumn.Create<IntegerColumn>("acrdecisionperiod", _tableDef);
            /// <summary>
            /// Column of the usdcappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public static readonly IntegerColumn USDCAPPEALPERIOD = DatabaseColumn.Create<IntegerColumn>("usdcappealperiod", _tableDef);
            /// <summary>
            /// All columns in the RaAppealsTimePer table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    RAAPPEALTIMENUM, EFFECTIVESTARTDATE, ENDDATE, MEDRECREQUESTPERIOD, MEDRECREQDECISIONPERIOD, REBUTTALLETTERPERIOD, APPEALRECOUPSUSPPERIOD, FIAPPEALPERIOD, FIDECISIONPERIOD, POSTFIAPPRECOUPSUSPER, QICAPPEALPERIOD, QICDECISIONPERIOD, ALJAPPEALPERIOD, ALJDECISIONPERIOD, ACRAPPEALPERIOD, ACRDECISIONPERIOD, USDCAPPEALPERIOD
                });
        }
        /// <summary>
        /// Column names for the RaAppealsTimePer table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name of the raappealtimenum column in the RaAppealsTimePer table.
            /// </summary>
            public const string RAAPPEALTIMENUM = "raappealtimenum";
            /// <summary>
            /// Column name of the effectivestartdate column in the RaAppealsTimePer table.
            /// </summary>
            public const string EFFECTIVESTARTDATE = "effectivestartdate";
            /// <summary>
            /// Column name of the enddate column in the RaAppealsTimePer table.
            /// </summary>
            public const string ENDDATE = "enddate";
            /// <summary>
            /// Column name of the medrecrequestperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string MEDRECREQUESTPERIOD = "medrecrequestperiod";
            /// <summary>
            /// Column name of the medrecreqdecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string MEDRECREQDECISIONPERIOD = "medrecreqdecisionperiod";
            /// <summary>
            /// Column name of the rebuttalletterperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string REBUTTALLETTERPERIOD = "rebuttalletterperiod";
            /// <summary>
            /// Column name of the appealrecoupsuspperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string APPEALRECOUPSUSPPERIOD = "appealrecoupsuspperiod";
            /// <summary>
            /// Column name of the fiappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string FIAPPEALPERIOD = "fiappealperiod";
            /// <summary>
            /// Column name of the fidecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string FIDECISIONPERIOD = "fidecisionperiod";
            /// <summary>
            /// Column name of the postfiapprecoupsusper column in the RaAppealsTimePer table.
            /// </summary>
            public const string POSTFIAPPRECOUPSUSPER = "postfiapprecoupsusper";
            /// <summary>
            /// Column name of the qicappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string QICAPPEALPERIOD = "qicappealperiod";
            /// <summary>
            /// Column name of the qicdecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string QICDECISIONPERIOD = "qicdecisionperiod";
            /// <summary>
            /// Column name of the aljappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string ALJAPPEALPERIOD = "aljappealperiod";
            /// <summary>
            /// Column name of the aljdecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string ALJDECISIONPERIOD = "aljdecisionperiod";
            /// <summary>
            /// Column name of the acrappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string ACRAPPEALPERIOD = "acrappealperiod";
            /// <summary>
            /// Column name of the acrdecisionperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string ACRDECISIONPERIOD = "acrdecisionperiod";
            /// <summary>
            /// Column name of the usdcappealperiod column in the RaAppealsTimePer table.
            /// </summary>
            public const string USDCAPPEALPERIOD = "usdcappealperiod";
        }
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table, columns
        /// and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        /// <summary>
        /// This accesses the private variable for raappealtimenum which is mapped to the column raappealstimeper.raappealtimenum. 
        /// </summary>
        public long raappealtimenum
        {
            get { return _raappealtimenum; }
            // Writes go through setFieldIfDifferent with the column name as a string. That string
            // must stay equal to the ColumnNames constant, or the change is recorded against the
            // wrong column.
            set { this.setFieldIfDifferent(ref this._raappealtimenum, value, "raappealtimenum"); }
        }
        /// <summary>
        /// Zero is the unassigned key. SetMaxnumKey only replaces the key while it is still zero,
        /// so a row can never keep zero as its real key.
        /// </summary>
        private long _raappealtimenum;

        /// <summary>
        /// This accesses the private variable for effectivestartdate which is mapped to the column raappealstimeper.effectivestartdate. 
        /// </summary>
        public DateTime effectivestartdate
        {
            get { return _effectivestartdate; }
            set { this.setFieldIfDifferent(ref this._effectivestartdate, value, "effectivestartdate"); }
        }
        /// <summary>
        /// Starts from the shared default date rather than default(DateTime), so a row that never
        /// had this set holds the same value as other unset dates.
        /// </summary>
        private DateTime _effectivestartdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// This accesses the private variable for enddate which is mapped to the column raappealstimeper.enddate. 
        /// </summary>
        public DateTime enddate
        {
            get { return _enddate; }
            set { this.setFieldIfDifferent(ref this._enddate, value, "enddate"); }
        }
        /// <summary>
        /// Same shared default as effectivestartdate. Nothing here checks that enddate falls on or
        /// after effectivestartdate.
        /// </summary>
        private DateTime _enddate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// This accesses the private variable for medrecrequestperiod which is mapped to the column raappealstimeper.medrecrequestperiod. 
        /// </summary>
        public long medrecrequestperiod
        {
            get { return _medrecrequestperiod; }
            set { this.setFieldIfDifferent(ref this._medrecrequestperiod, value, "medrecrequestperiod"); }
        }
        /// <summary>
        /// Every period is a long, although its column is declared DataType.Integer and mapped
        /// through an IntegerColumn. The map action pairs each one with that column by ref.
        /// </summary>
        private long _medrecrequestperiod;

        /// <summary>
        /// This accesses the private variable for medrecreqdecisionperiod which is mapped to the column raappealstimeper.medrecreqdecisionperiod. 
        /// </summary>
        public long medrecreqdecisionperiod
        {
            get { return _medrecreqdecisionperiod; }
            set { this.setFieldIfDifferent(ref this._medrecreqdecisionperiod, value, "medrecreqdecisionperiod"); }
        }
        private long _medrecreqdecisionperiod;

        /// <summary>
        /// This accesses the private variable for rebuttalletterperiod which is mapped to the column raappealstimeper.rebuttalletterperiod. 
        /// </summary>
        public long rebuttalletterperiod
        {
            get { return _rebuttalletterperiod; }
            set { this.setFieldIfDifferent(ref this._rebuttalletterperiod, value, "rebuttalletterperiod"); }
        }
        private long _rebuttalletterperiod;

        /// <summary>
        /// This accesses the private variable for appealrecoupsuspperiod which is mapped to the column raappealstimeper.appealrecoupsuspperiod. 
        /// </summary>
        public long appealrecoupsuspperiod
        {
            get { return _appealrecoupsuspperiod; }
            set { this.setFieldIfDifferent(ref this._appealrecoupsuspperiod, value, "appealrecoupsuspperiod"); }
        }
        private long _appealrecoupsuspperiod;

        /// <summary>
        /// This accesses the private variable for fiappealperiod which is mapped to the column raappealstimeper.fiappealperiod. 
        /// </summary>
        public long fiappealperiod
        {
            get { return _fiappealperiod; }
            set { this.setFieldIfDifferent(ref this._fiappealperiod, value, "fiappealperiod"); }
        }
        private long _fiappealperiod;

        /// <summary>
        /// This accesses the private variable for fidecisionperiod which is mapped to the column raappealstimeper.fidecisionperiod. 
        /// </summary>
        public long fidecisionperiod
        {
            get { return _fidecisionperiod; }
            set { this.setFieldIfDifferent(ref this._fidecisionperiod, value, "fidecisionperiod"); }
        }
        private long _fidecisionperiod;

        /// <summary>
        /// This accesses the private variable for postfiapprecoupsusper which is mapped to the column raappealstimeper.postfiapprecoupsusper. 
        /// </summary>
        public long postfiapprecoupsusper
        {
            get { return _postfiapprecoupsusper; }
            set { this.setFieldIfDifferent(ref this._postfiapprecoupsusper, value, "postfiapprecoupsusper"); }
        }
        private long _postfiapprecoupsusper;

        /// <summary>
        /// This accesses the private variable for qicappealperiod which is mapped to the column raappealstimeper.qicappealperiod. 
        /// </summary>
        public long qicappealperiod
        {
            get { return _qicappealperiod; }
            set { this.setFieldIfDifferent(ref this._qicappealperiod, value, "qicappealperiod"); }
        }
        private long _qicappealperiod;

        /// <summary>
        /// This accesses the private variable for qicdecisionperiod which is mapped to the column raappealstimeper.qicdecisionperiod. 
        /// </summary>
        public long qicdecisionperiod
        {
            get { return _qicdecisionperiod; }
            set { this.setFieldIfDifferent(ref this._qicdecisionperiod, value, "qicdecisionperiod"); }
        }
        private long _qicdecisionperiod;

        /// <summary>
        /// This accesses the private variable for aljappealperiod which is mapped to the column raappealstimeper.aljappealperiod. 
        /// </summary>
        public long aljappealperiod
        {
            get { return _aljappealperiod; }
            set { this.setFieldIfDifferent(ref this._aljappealperiod, value, "aljappealperiod"); }
        }
        private long _aljappealperiod;

        /// <summary>
        /// This accesses the private variable for aljdecisionperiod which is mapped to the column raappealstimeper.aljdecisionperiod. 
        /// </summary>
        public long aljdecisionperiod
        {
            get { return _aljdecisionperiod; }
            set { this.setFieldIfDifferent(ref this._aljdecisionperiod, value, "aljdecisionperiod"); }
        }
        private long _aljdecisionperiod;

        /// <summary>
        /// This accesses the private variable for acrappealperiod which is mapped to the column raappealstimeper.acrappealperiod. 
        /// </summary>
        public long acrappealperiod
        {
            get { return _acrappealperiod; }
            set { this.setFieldIfDifferent(ref this._acrappealperiod, value, "acrappealperiod"); }
        }
        private long _acrappealperiod;

        /// <summary>
        /// This accesses the private variable for acrdecisionperiod which is mapped to the column raappealstimeper.acrdecisionperiod. 
        /// </summary>
        public long acrdecisionperiod
        {
            get { return _acrdecisionperiod; }
            set { this.setFieldIfDifferent(ref this._acrdecisionperiod, value, "acrdecisionperiod"); }
        }
        private long _acrdecisionperiod;

        /// <summary>
        /// This accesses the private variable for usdcappealperiod which is mapped to the column raappealstimeper.usdcappealperiod. 
        /// </summary>
        public long usdcappealperiod
        {
            get { return _usdcappealperiod; }
            set { this.setFieldIfDifferent(ref this._usdcappealperiod, value, "usdcappealperiod"); }
        }
        private long _usdcappealperiod;

        /// <summary>
        /// Filled on first read and cached. Two threads racing on the first read both write the
        /// same string, so the result is the same either way.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Name of the underlying table in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Taken from the class name, so renaming the class changes TableName. The name
                    // given to the TableDefinition in initTableDef stays a separate literal and
                    // would not follow.
                    _tableName = typeof(raappealstimeper).Name;
                }
                return _tableName;
            }
        }

        #endregion

        /// <summary>
        /// The delegate takes each private field by ref, so the mapper reads and writes the fields
        /// directly, bypassing setFieldIfDifferent. Each field must be paired with the column of
        /// the same name, and every column in Columns.All needs a line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _raappealtimenum, Columns.RAAPPEALTIMENUM);
                    objectMapper.MapColumn(ref _effectivestartdate, Columns.EFFECTIVESTARTDATE);
                    objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
                    objectMapper.MapColumn(ref _medrecrequestperiod, Columns.MEDRECREQUESTPERIOD);
                    objectMapper.MapColumn(ref _medrecreqdecisionperiod, Columns.MEDRECREQDECISIONPERIOD);
                    objectMapper.MapColumn(ref _rebuttalletterperiod, Columns.REBUTTALLETTERPERIOD);
                    objectMapper.MapColumn(ref _appealrecoupsuspperiod, Columns.APPEALRECOUPSUSPPERIOD);
                    objectMapper.MapColumn(ref _fiappealperiod, Columns.FIAPPEALPERIOD);
                    objectMapper.MapColumn(ref _fidecisionperiod, Columns.FIDECISIONPERIOD);
                    objectMapper.MapColumn(ref _postfiapprecoupsusper, Columns.POSTFIAPPRECOUPSUSPER);
                    objectMapper.MapColumn(ref _qicappealperiod, Columns.QICAPPEALPERIOD);
                    objectMapper.MapColumn(ref _qicdecisionperiod, Columns.QICDECISIONPERIOD);
                    objectMapper.MapColumn(ref _aljappealperiod, Columns.ALJAPPEALPERIOD);
                    objectMapper.MapColumn(ref _aljdecisionperiod, Columns.ALJDECISIONPERIOD);
                    objectMapper.MapColumn(ref _acrappealperiod, Columns.ACRAPPEALPERIOD);
                    objectMapper.MapColumn(ref _acrdecisionperiod, Columns.ACRDECISIONPERIOD);
                    objectMapper.MapColumn(ref _usdcappealperiod, Columns.USDCAPPEALPERIOD);
                }
            );
        }
        /// <summary>
        /// Assigns a primary key only when none is set. Calling it again on a row that already has
        /// a key does nothing, so it never draws a second key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.raappealtimenum == 0)
            {
                // The key comes from the legacy key counter for RAAppealTimeNum in the named data
                // source, not from an identity column. This matches IsIdentity = false on the key
                // column.
                long key = KeyGenerator.GenerateLegacyKey(dataSourceName: dataSourceName, key: LegacyKeys.RAAppealTimeNum);
                this.raappealtimenum = (long)key;
            }
        }
        /// <summary>
        /// False keeps this table on the standard key path, which is the legacy key that
        /// SetMaxnumKey draws.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Builds the definition that _tableDef holds. The array size of 17 must equal the number
        /// of columns filled below, because any slot left unfilled stays null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[17];
            colDefs[0] = new ColumnDefinition("raappealtimenum", DataType.Integer);
            // Each Property string must name the private field that backs the column. A field
            // renamed without changing this string no longer matches it.
            colDefs[0].Property = "_raappealtimenum";
            // raappealtimenum is the sole primary key column. Its value is supplied by
            // SetMaxnumKey, not by the database.
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey. Every other column keeps zero.
            colDefs[0].MaxNumKey = 449;
            colDefs[1] = new ColumnDefinition("effectivestartdate", DataType.Datetime);
            colDefs[1].Property = "_effectivestartdate";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            colDefs[2] = new ColumnDefinition("enddate", DataType.Datetime);
            colDefs[2].Property = "_enddate";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition("medrecrequestperiod", DataType.Integer);
            colDefs[3].Property = "_medrecrequestperiod";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition("medrecreqdecisionperiod", DataType.Integer);
            colDefs[4].Property = "_medrecreqdecisionperiod";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;
            colDefs[5] = new ColumnDefinition("rebuttalletterperiod", DataType.Integer);
            colDefs[5].Property = "_rebuttalletterperiod";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;
            colDefs[6] = new ColumnDefinition("appealrecoupsuspperiod", DataType.Integer);
            colDefs[6].Property = "_appealrecoupsuspperiod";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = 0;
            colDefs[7] = new ColumnDefinition("fiappealperiod", DataType.Integer);
            colDefs[7].Property = "_fiappealperiod";
            colDefs[7].IsPrimary = false;
            colDefs[7].IsIdentity = false;
            colDefs[7].MaxNumKey = 0;
            colDefs[8] = new ColumnDefinition("fidecisionperiod", DataType.Integer);
            colDefs[8].Property = "_fidecisionperiod";
            colDefs[8].IsPrimary = false;
            colDefs[8].IsIdentity = false;
            colDefs[8].MaxNumKey = 0;
            colDefs[9] = new ColumnDefinition("postfiapprecoupsusper", DataType.Integer);
            colDefs[9].Property = "_postfiapprecoupsusper";
            colDefs[9].IsPrimary = false;
            colDefs[9].IsIdentity = false;
            colDefs[9].MaxNumKey = 0;
            colDefs[10] = new ColumnDefinition("qicappealperiod", DataType.Integer);
            colDefs[10].Property = "_qicappealperiod";
            colDefs[10].IsPrimary = false;
            colDefs[10].IsIdentity = false;
            colDefs[10].MaxNumKey = 0;
            colDefs[11] = new ColumnDefinition("qicdecisionperiod", DataType.Integer);
            colDefs[11].Property = "_qicdecisionperiod";
            colDefs[11].IsPrimary = false;
            colDefs[11].IsIdentity = false;
            colDefs[11].MaxNumKey = 0;
            colDefs[12] = new ColumnDefinition("aljappealperiod", DataType.Integer);
            colDefs[12].Property = "_aljappealperiod";
            colDefs[12].IsPrimary = false;
            colDefs[12].IsIdentity = false;
            colDefs[12].MaxNumKey = 0;
            colDefs[13] = new ColumnDefinition("aljdecisionperiod", DataType.Integer);
            colDefs[13].Property = "_aljdecisionperiod";
            colDefs[13].IsPrimary = false;
            colDefs[13].IsIdentity = false;
            colDefs[13].MaxNumKey = 0;
            colDefs[14] = new ColumnDefinition("acrappealperiod", DataType.Integer);
            colDefs[14].Property = "_acrappealperiod";
            colDefs[14].IsPrimary = false;
            colDefs[14].IsIdentity = false;
            colDefs[14].MaxNumKey = 0;
            colDefs[15] = new ColumnDefinition("acrdecisionperiod", DataType.Integer);
            colDefs[15].Property = "_acrdecisionperiod";
            colDefs[15].IsPrimary = false;
            colDefs[15].IsIdentity = false;
            colDefs[15].MaxNumKey = 0;
            colDefs[16] = new ColumnDefinition("usdcappealperiod", DataType.Integer);
            colDefs[16].Property = "_usdcappealperiod";
            colDefs[16].IsPrimary = false;
            colDefs[16].IsIdentity = false;
            colDefs[16].MaxNumKey = 0;
            // A single unique index covers the key column alone, so no two rows may share a
            // raappealtimenum. Rows with overlapping date ranges are not prevented here.
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            idxDefs[0] = new IndexDefinition("raappealstimeper1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index);
            idxDefs[0].IsUnique = true;
            // The table is placed in DbSpace.Index and tied back to this class by its type.
            return new TableDefinition("raappealstimeper", colDefs, idxDefs, DbSpace.Index, typeof(raappealstimeper), "dranerel");
        }
    }
    /// <summary>
    /// Maps one row of raauditarea, a named audit area. It follows the same rules as
    /// raappealstimeper: zero means no key yet, and adding a column means changing every list in
    /// step.
    /// </summary>
    [Serializable()]
    public sealed class raauditarea : DataObject
    {
        /// <summary>
        /// Built once and shared, just as in raappealstimeper. initTableDef must not read Columns,
        /// because Columns reads this field while it initializes.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Columns in the RaAuditArea table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column of the raauditareanum column in the RaAuditArea table.
            /// </summary>
            public static readonly IntegerColumn RAAUDITAREANUM = DatabaseColumn.Create<IntegerColumn>("raauditareanum", _tableDef);
            /// <summary>
            /// Column of the raauditareaname column in the RaAuditArea table.
            /// </summary>
            public static readonly CharColumn RAAUDITAREANAME = DatabaseColumn.Create<CharColumn>("raauditareaname", _tableDef);
            /// <summary>
            /// Column of the ractrac column in the RaAuditArea table.
            /// </summary>
            public static readonly IntegerColumn RACTRAC = DatabaseColumn.Create<IntegerColumn>("ractrac", _tableDef);
            /// <summary>
            /// All columns in the RaAuditArea table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    RAAUDITAREANUM, RAAUDITAREANAME, RACTRAC
                });
        }
        /// <summary>
        /// Column names for the RaAuditArea table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name of the raauditareanum column in the RaAuditArea table.
            /// </summary>
            public const string RAAUDITAREANUM = "raauditareanum";
            /// <summary>
            /// Column name of the raauditareaname column in the RaAuditArea table.
            /// </summary>
            public const string RAAUDITAREANAME = "raauditareaname";
            /// <summary>
            /// Column name of the ractrac column in the RaAuditArea table.
            /// </summary>
            public const string RACTRAC = "ractrac";
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        /// <summary>
        /// This accesses the private variable for raauditareanum which is mapped to the column raauditarea.raauditareanum. 
        /// </summary>
        public long raauditareanum
        {
            get { return _raauditareanum; }
            set { this.setFieldIfDifferent(ref this._raauditareanum, value, "raauditareanum"); }
        }
        private long _raauditareanum;

        /// <summary>
        /// This accesses the private variable for raauditareaname which is mapped to the column raauditarea.raauditareaname. 
        /// </summary>
        public string raauditareaname
        {
            get { return _raauditareaname; }
            // The column name passed as a string must match ColumnNames.RAAUDITAREANAME.
            set { this.setFieldIfDifferent(ref this._raauditareaname, value, "raauditareaname"); }
        }
        /// <summary>
        /// Starts from the shared default string rather than null. The column holds at most 100
        /// characters, as set in initTableDef.
        /// </summary>
        private string _raauditareaname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// This accesses the private variable for ractrac which is mapped to the column raauditarea.ractrac. 
        /// </summary>
        public long ractrac
        {
            get { return _ractrac; }
            set { this.setFieldIfDifferent(ref this._ractrac, value, "ractrac"); }
        }
        /// <summary>
        /// Declared as DataType.Integer and held as a long, like the other numeric columns.
        /// </summary>
        private long _ractrac;

        private static string _tableName;
        /// <summary>
        /// Name of the underlying table in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Derived from the class name, so it matches the "raauditarea" literal in
                    // initTableDef only while both names stay the same.
                    _tableName = typeof(raauditarea).Name;
                }
                return _tableName;
            }
        }

        #endregion

        /// <summary>
        /// Binds the three fields by ref to their columns. The mapper writes the fields directly,
        /// without going through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _raauditareanum, Columns.RAAUDITAREANUM);
                    objectMapper.MapColumn(ref _raauditareaname, Columns.RAAUDITAREANAME);
                    objectMapper.MapColumn(ref _ractrac, Columns.RACTRAC);
                }
            );
        }
        /// <summary>
        /// Draws a key from the RAAuditAreaNum legacy counter, and only when raauditareanum is
        /// still zero. Keys that are already set are kept as they are.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.raauditareanum == 0)
            {
                long key = KeyGenerator.GenerateLegacyKey(dataSourceName: dataSourceName, key: LegacyKeys.RAAuditAreaNum);
                this.raauditareanum = (long)key;
            }
        }
        /// <summary>
        /// False keeps this table on the standard legacy key path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            // The array size of 3 must equal the number of columns filled below.
            ColumnDefinition[] colDefs = new ColumnDefinition[3];
            colDefs[0] = new ColumnDefinition("raauditareanum", DataType.Integer);
            colDefs[0].Property = "_raauditareanum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 458;
            // Fixed-width character column of length 100. This is the bound on raauditareaname.
            colDefs[1] = new ColumnDefinition("raauditareaname", DataType.Char, 100);
            colDefs[1].Property = "_raauditareaname";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            colDefs[2] = new ColumnDefinition("ractrac", DataType.Integer);
            colDefs[2].Property = "_ractrac";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            // Indexes the key column only. Unlike raappealstimeper1, this index sets no IsUnique.
            idxDefs[0] = new IndexDefinition("raauditarea1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index);
            return new TableDefinition("raauditarea", colDefs, idxDefs, DbSpace.Index, typeof(raauditarea), "dranerel");
        }
    }
}
