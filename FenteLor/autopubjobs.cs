/*
 * Maps each automated publishing job to one row of the autopubjobs table. A row holds a scheduled
 * order number, a from/to date range, a processing date, a status and an envelope number. The
 * static _tableDef is built once by initTableDef during type initialization, and the nested
 * Columns handles, the InitializeColumns map action and the property setters all refer to the
 * column names it defines. Property setters report changes to the DataObject base through
 * setFieldIfDifferent, while InitializeColumns binds each backing field by reference for loading
 * and saving. SetMaxnumKey fills autopubjobnum from a legacy key sequence only while it is still
 * 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps one automated publishing job row, keyed by autopubjobnum. That key can be generated in
    /// SetMaxnumKey.
    /// </summary>
    [Serializable()]
    public sealed class autopubjobs : DataObject
    {
        /// <summary>
        /// Typed handles for the seven columns, one per ColumnDefinition; these are the handles
        /// that the map action in InitializeColumns binds the backing fields to.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Names must match initTableDef; each lookup reads the static _tableDef, which forces
            /// the outer type's static initialization first.
            /// </summary>
            public static readonly IntegerColumn AUTOPUBJOBNUM = DatabaseColumn.Create<IntegerColumn>("autopubjobnum", _tableDef);
            public static readonly IntegerColumn SCHEDORDERNUM = DatabaseColumn.Create<IntegerColumn>("schedordernum", _tableDef);
            /// <summary>
            /// The three date handles are created as DateTimeColumn to match the DataType.DateTime
            /// columns of the same names in initTableDef.
            /// </summary>
            public static readonly DateTimeColumn FROMDATE = DatabaseColumn.Create<DateTimeColumn>("fromdate", _tableDef);
            public static readonly DateTimeColumn TODATE = DatabaseColumn.Create<DateTimeColumn>("todate", _tableDef);
            public static readonly DateTimeColumn PROCESSINGDATE = DatabaseColumn.Create<DateTimeColumn>("processingdate", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>("envelopenum", _tableDef);

            /// <summary>
            /// Same order as oCols in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(AUTOPUBJOBNUM, SCHEDORDERNUM, FROMDATE, TODATE, PROCESSINGDATE, STATUS, ENVELOPENUM);
        }

        /// <summary>
        /// Being const, these strings are copied into calling code at compile time, so changing one
        /// also needs its callers rebuilt; each must equal the name used in Columns and
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string AUTOPUBJOBNUM = "autopubjobnum";
            public const string SCHEDORDERNUM = "schedordernum";
            public const string FROMDATE = "fromdate";
            public const string TODATE = "todate";
            public const string PROCESSINGDATE = "processingdate";
            public const string STATUS = "status";
            public const string ENVELOPENUM = "envelopenum";
        }

        #region members

        /// <summary>
        /// The default 0 also acts as the "no key yet" marker that SetMaxnumKey tests.
        /// </summary>
        private long _autopubjobnum;
        private long _schedordernum;
        /// <summary>
        /// Date fields start at ONBASE_DEFAULT_DATETIME rather than DateTime.MinValue, so an unset
        /// date persists as that default.
        /// </summary>
        private DateTime _fromdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _todate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _processingdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// status starts at 0, which is what an unset job stores; no range of values is checked in
        /// this class.
        /// </summary>
        private long _status;
        private long _envelopenum;
        /// <summary>
        /// Filled lazily by TableName on first read.
        /// </summary>
        private static string _tableName;

        #endregion

        #region static methods

        /// <summary>
        /// Returns the static definition shared by all rows of this type rather than building one
        /// per instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return autopubjobs._tableDef;
        }

        #endregion

        #region properties

        public long autopubjobnum
        {
            get
            {
                return _autopubjobnum;
            }
            set
            {
                // Setting any non-zero value here before SetMaxnumKey runs stops a key from being
                // generated for this row.
                setFieldIfDifferent<long>(ref _autopubjobnum, value, "autopubjobnum");
            }
        }

        public long schedordernum
        {
            get
            {
                return _schedordernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _schedordernum, value, "schedordernum");
            }
        }

        public DateTime fromdate
        {
            get
            {
                return _fromdate;
            }
            set
            {
                // Neither fromdate nor todate checks the other, so a range whose start is after
                // its end is accepted.
                setFieldIfDifferent<DateTime>(ref _fromdate, value, "fromdate");
            }
        }

        public DateTime todate
        {
            get
            {
                return _todate;
            }
            set
            {
                setFieldIfDifferent<DateTime>(ref _todate, value, "todate");
            }
        }

        public DateTime processingdate
        {
            get
            {
                return _processingdate;
            }
            set
            {
                // processingdate is the column behind the autopubjobs2 index.
                setFieldIfDifferent<DateTime>(ref _processingdate, value, "processingdate");
            }
        }

        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent<long>(ref _status, value, "status");
            }
        }

        public long envelopenum
        {
            get
            {
                return _envelopenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _envelopenum, value, "envelopenum");
            }
        }

        public static string TableName
        {
            get
            {
                // typeof(autopubjobs).Name yields "autopubjobs", the same string passed as the
                // table name to TableDefinition, so the two stay in step only while the class and
                // table names match.
                if (null == _tableName)
                {
                    _tableName = typeof(autopubjobs).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region constructors

        public autopubjobs()
        {
        }

        #endregion

        #region subroutines

        /// <summary>
        /// The map action binds all seven backing fields by reference to the handles in Columns; a
        /// field left out here is neither loaded nor saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _autopubjobnum, Columns.AUTOPUBJOBNUM);
                objectMapper.MapColumn(ref _schedordernum, Columns.SCHEDORDERNUM);
                objectMapper.MapColumn(ref _fromdate, Columns.FROMDATE);
                objectMapper.MapColumn(ref _todate, Columns.TODATE);
                objectMapper.MapColumn(ref _processingdate, Columns.PROCESSINGDATE);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
            });
        }

        /// <summary>
        /// A key of 0 means "not yet assigned": only then is a new legacy key drawn for this data
        /// source. A caller-supplied non-zero key is kept as is, so reusing one existing row's key
        /// is not caught here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a fresh autopubjobs() has autopubjobnum 0, so a key is drawn and stored
            // through the property setter; if the caller had set 42, the call does nothing and 42
            // is kept.
            if (autopubjobnum == 0)
            {
                // Draws from the AutoPubJob legacy sequence for this data source. Calling this
                // once per insert avoids using up keys for rows that already have one.
                autopubjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AutoPubJob);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Object definitions

        internal static TableDefinition initTableDef()
        {
            // Seven slots, one per column; the order here is the order that All uses in Columns.
            ColumnDefinition[] oCols = new ColumnDefinition[7];

            oCols[0] = new ColumnDefinition("autopubjobnum", DataType.Integer);
            oCols[0].Property = "_autopubjobnum";
            oCols[0].IsPrimary = true;
            oCols[0].IsIdentity = false;
            // A non-zero MaxNumKey marks autopubjobnum as a generated key, matching the generation
            // done in SetMaxnumKey.
            oCols[0].MaxNumKey = 113;

            // schedordernum is a plain integer column, neither key nor generated, and no index is
            // declared on it.
            oCols[1] = new ColumnDefinition("schedordernum", DataType.Integer);
            oCols[1].Property = "_schedordernum";
            oCols[1].IsPrimary = false;
            oCols[1].IsIdentity = false;
            oCols[1].MaxNumKey = 0;

            // All three date columns use DataType.DateTime with no length argument, unlike the
            // Char columns.
            oCols[2] = new ColumnDefinition("fromdate", DataType.DateTime);
            oCols[2].Property = "_fromdate";
            oCols[2].IsPrimary = false;
            oCols[2].IsIdentity = false;
            oCols[2].MaxNumKey = 0;

            oCols[3] = new ColumnDefinition("todate", DataType.DateTime);
            oCols[3].Property = "_todate";
            oCols[3].IsPrimary = false;
            oCols[3].IsIdentity = false;
            oCols[3].MaxNumKey = 0;

            oCols[4] = new ColumnDefinition("processingdate", DataType.DateTime);
            oCols[4].Property = "_processingdate";
            oCols[4].IsPrimary = false;
            oCols[4].IsIdentity = false;
            oCols[4].MaxNumKey = 0;

            oCols[5] = new ColumnDefinition("status", DataType.Integer);
            oCols[5].Property = "_status";
            oCols[5].IsPrimary = false;
            oCols[5].IsIdentity = false;
            oCols[5].MaxNumKey = 0;

            oCols[6] = new ColumnDefinition("envelopenum", DataType.Integer);
            oCols[6].Property = "_envelopenum";
            oCols[6].IsPrimary = false;
            oCols[6].IsIdentity = false;
            oCols[6].MaxNumKey = 0;

            // The array length must match the two entries filled in below.
            IndexDefinition[] oIndexes = new IndexDefinition[2];

            // Index on the primary key column.
            oIndexes[0] = new IndexDefinition("autopubjobs1", new ColumnDefinition[] {oCols[0]}, DbSpace.Transaction);

            // Index on processingdate, for lookups of jobs by processing time.
            oIndexes[1] = new IndexDefinition("autopubjobs2", new ColumnDefinition[] {oCols[4]}, DbSpace.Transaction);

            // Table and indexes sit in the Transaction space, unlike the other tables here.
            return new TableDefinition("autopubjobs", oCols, oIndexes, DbSpace.Transaction, typeof(autopubjobs), "dranerel");
        }

        /// <summary>
        /// _tableDef must be assigned before Columns or GetTableDefinition use it; static
        /// initialization of autopubjobs runs initTableDef before either can read the field.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
    }

}
