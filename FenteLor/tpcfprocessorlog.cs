/*
 * Maps a row of the tpcfprocessorlog table to a DataObject subclass. Each row is a timestamped
 * record of status, documents processed, duration, error count, scheduled task number and a
 * fail-queue count. initTableDef builds the static TableDefinition, placing the table and its
 * single index in DbSpace.ONBaseVeryBig. The nested Columns are created against that definition,
 * and InitializeColumns binds each backing field by reference. The table declares no primary key
 * and no unique index, so nothing declared here rejects identical rows, and SetMaxnumKey does
 * nothing.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Core;
using Microsoft.Extensions.Logging;
using Meldanix.Types;
using System.Data.Common;
using FenteLor.Common;

namespace FenteLor {
    /// <summary>
    // Data Object class for the database table TPCFProcessorLog.
    /// </summary>
    [Serializable]
    public sealed class tpcfprocessorlog : DataObject {
        #region Instance Variables

        /// <summary>
        /// Starts at Default.ONBASE_DEFAULT_DATETIME rather than DateTime's default value; the
        /// remaining fields are Int64 and start at 0.
        /// </summary>
        private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;

        private Int64 _status;

        private Int64 _docsprocessed;

        private Int64 _duration;

        private Int64 _numerrors;

        private Int64 _schedtasknum;

        private Int64 _numtofailqueue;

        #endregion Instance Variables

        #region Properties

        /// <summary>
        /// Gets/sets the database value of LOGDATE
        /// </summary>
        public DateTime logdate {
            get { return this._logdate; }
            // Every setter hands its field by reference, together with the lowercase column name,
            // to setFieldIfDifferent. That name is the same text as the matching ColumnNames
            // constant.
            set { setFieldIfDifferent(ref this._logdate, value, "logdate"); }
        }

        /// <summary>
        /// Gets/sets the database value of STATUS
        /// </summary>
        public Int64 status {
            get { return this._status; }
            set { setFieldIfDifferent(ref this._status, value, "status"); }
        }

        /// <summary>
        /// Gets/sets the database value of DOCSPROCESSED
        /// </summary>
        public Int64 docsprocessed {
            get { return this._docsprocessed; }
            set { setFieldIfDifferent(ref this._docsprocessed, value, "docsprocessed"); }
        }

        /// <summary>
        /// Gets/sets the database value of DURATION
        /// </summary>
        public Int64 duration {
            get { return this._duration; }
            set { setFieldIfDifferent(ref this._duration, value, "duration"); }
        }

        /// <summary>
        /// Gets/sets the database value of NUMERRORS
        /// </summary>
        public Int64 numerrors {
            get { return this._numerrors; }
            set { setFieldIfDifferent(ref this._numerrors, value, "numerrors"); }
        }

        /// <summary>
        /// Gets/sets the database value of SCHEDTASKNUM
        /// </summary>
        public Int64 schedtasknum {
            get { return this._schedtasknum; }
            set { setFieldIfDifferent(ref this._schedtasknum, value, "schedtasknum"); }
        }

        /// <summary>
        /// Gets/sets the database value of NUMTOFAILQUEUE
        /// </summary>
        public Int64 numtofailqueue {
            get { return this._numtofailqueue; }
            set { setFieldIfDifferent(ref this._numtofailqueue, value, "numtofailqueue"); }
        }

        
        /// <summary>
        /// Gets the name of the table this data object class represents.
        /// </summary>
        public static string TableName {
            get {
                if(null == _tableName) {
                    // Returns "tpcfprocessorlog", taken from the class name and used as the table
                    // name in initTableDef.
                    _tableName = typeof(tpcfprocessorlog).Name;
                }
                
                return _tableName;
            }
        }
        
        #endregion Properties

        
        #region Table Definitions
        /// <summary>
        /// Defines the columns in the database table
        /// </summary>
        public static class Columns {
            /// <summary>
            /// LOGDATE is a DateTimeColumn, matching DataType.TimeStamp in initTableDef; the rest
            /// are IntegerColumn. Every field reads _tableDef, so the first use of Columns runs the
            /// outer static initialization first.
            /// </summary>
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn DOCSPROCESSED = DatabaseColumn.Create<IntegerColumn>("docsprocessed", _tableDef);
            public static readonly IntegerColumn DURATION = DatabaseColumn.Create<IntegerColumn>("duration", _tableDef);
            public static readonly IntegerColumn NUMERRORS = DatabaseColumn.Create<IntegerColumn>("numerrors", _tableDef);
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
            public static readonly IntegerColumn NUMTOFAILQUEUE = DatabaseColumn.Create<IntegerColumn>("numtofailqueue", _tableDef);
            
            /// <summary>
            /// Seven columns, in colDefs order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(LOGDATE, STATUS, DOCSPROCESSED, DURATION, NUMERRORS, SCHEDTASKNUM, NUMTOFAILQUEUE);
        }

        /// <summary>
        /// The names of the columns in the table tpcfprocessorlog
        /// </summary>
        public static class ColumnNames {
            public const string LOGDATE = "logdate";
            public const string STATUS = "status";
            public const string DOCSPROCESSED = "docsprocessed";
            public const string DURATION = "duration";
            public const string NUMERRORS = "numerrors";
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string NUMTOFAILQUEUE = "numtofailqueue";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Static initializers run in declaration order. initTableDef has already stored the name
        /// by this point, so this line clears it and TableName recomputes the same string when next
        /// read.
        /// </summary>
        private static string _tableName = null;
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                // The map action lists fields in colDefs order. The ref arguments let the mapper
                // assign backing fields without going through the setters.
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _docsprocessed, Columns.DOCSPROCESSED);
                objectMapper.MapColumn(ref _duration, Columns.DURATION);
                objectMapper.MapColumn(ref _numerrors, Columns.NUMERRORS);
                objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref _numtofailqueue, Columns.NUMTOFAILQUEUE);
            });
        }

        internal static TableDefinition initTableDef() {
            // No column is primary and every MaxNumKey is 0, so none of these columns acts as a
            // row key. logdate is declared as TimeStamp, and all other columns as Integer.
            ColumnDefinition[] colDefs = {
                new ColumnDefinition(ColumnNames.LOGDATE, DataType.TimeStamp) { Property="_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.STATUS, DataType.Integer) { Property="_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.DOCSPROCESSED, DataType.Integer) { Property="_docsprocessed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.DURATION, DataType.Integer) { Property="_duration", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.NUMERRORS, DataType.Integer) { Property="_numerrors", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.SCHEDTASKNUM, DataType.Integer) { Property="_schedtasknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.NUMTOFAILQUEUE, DataType.Integer) { Property="_numtofailqueue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            
            // A single non-unique index on colDefs[0], logdate, also in ONBaseVeryBig, so two log
            // rows with the same timestamp are both allowed. Because the index names the column by
            // position, moving logdate within colDefs changes what gets indexed.
            IndexDefinition[] indexDefs = {
                new IndexDefinition("tpcfprocessorlog1", new ColumnDefinition[] { colDefs[0] }, DbSpace.ONBaseVeryBig)
            };

            return new TableDefinition(TableName, colDefs, indexDefs, DbSpace.ONBaseVeryBig, typeof(tpcfprocessorlog), "dranerel");
        }

        #endregion Table Definitions

        /// <summary>
        /// Empty: with no key column, there is nothing to assign.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }


    }
}
