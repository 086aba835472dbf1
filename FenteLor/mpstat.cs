/*
 * Maps the mpstat table: six columns with no primary key, made up of three long identifiers, a log
 * date, and the two long values mpstatvalue and mpstatvaluehigh. Properties write through
 * setFieldIfDifferent, and InitializeColumns binds the private fields to the Columns entries. The
 * static table definition supplies both the column list and one composite index. SetMaxnumKey is
 * empty, so every value, identifiers included, comes from the caller or from loaded rows.
 */
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable]
    public sealed class mpstat : DataObject
    {
        private long _mppublishernum;
        private long _mpmedianum;
        private long _mpstattypenum;
        /// <summary>
        /// Starts at the shared default date from Default; logdate is also the leading column of
        /// the table's only index.
        /// </summary>
        private System.DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
        private long _mpstatvalue;
        private long _mpstatvaluehigh;
        private static string _tableName;

        /// <summary>
        /// The shared static definition, returned to the base class for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long mppublishernum 
        {
            get { return this._mppublishernum; }
            set { this.setFieldIfDifferent<long>(ref this._mppublishernum, value, nameof(mppublishernum)); }
        }

        public long mpmedianum 
        {
            get { return this._mpmedianum; }
            set { this.setFieldIfDifferent<long>(ref this._mpmedianum, value, nameof(mpmedianum)); }
        }

        public long mpstattypenum 
        {
            get { return this._mpstattypenum; }
            set { this.setFieldIfDifferent<long>(ref this._mpstattypenum, value, nameof(mpstattypenum)); }
        }

        public System.DateTime logdate
        {
            get { return this._logdate; }
            set { this.setFieldIfDifferent<System.DateTime>(ref _logdate, value, nameof(logdate)); }
        }

        public long mpstatvalue 
        {
            get { return this._mpstatvalue; }
            set { this.setFieldIfDifferent<long>(ref this._mpstatvalue, value, nameof(mpstatvalue)); }
        }

        /// <summary>
        /// A column separate from mpstatvalue; nothing in this class combines the two, and each is
        /// read and written on its own.
        /// </summary>
        public long mpstatvaluehigh 
        {
            get { return this._mpstatvaluehigh; }
            set { this.setFieldIfDifferent<long>(ref this._mpstatvaluehigh, value, nameof(mpstatvaluehigh)); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "mpstat", matching the name given to TableDefinition.
                    _tableName = typeof(mpstat).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this object's fields; its six calls line up one-to-one with
            // the six ColumnDefinitions.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _mppublishernum, Columns.MPPUBLISHERNUM);
                objectMapper.MapColumn(ref _mpmedianum, Columns.MPMEDIANUM);
                objectMapper.MapColumn(ref _mpstattypenum, Columns.MPSTATTYPENUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _mpstatvalue, Columns.MPSTATVALUE);
                objectMapper.MapColumn(ref _mpstatvaluehigh, Columns.MPSTATVALUEHIGH);
            });
        }

        /// <summary>
        /// Empty because no column is primary and every MaxNumKey is 0, leaving nothing to
        /// generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            #region Initialization
            // Property strings name the backing fields and are not checked by the compiler, so
            // they must follow any field rename.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
            new ColumnDefinition("mppublishernum", Meldanix.Data.DataType.NumUint4) { Property="_mppublishernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("mpmedianum", Meldanix.Data.DataType.NumUint4) { Property="_mpmedianum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("mpstattypenum", Meldanix.Data.DataType.NumUint4) { Property="_mpstattypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("logdate", Meldanix.Data.DataType.DateTime) { Property="_logdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("mpstatvalue", Meldanix.Data.DataType.NumUint4) { Property="_mpstatvalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("mpstatvaluehigh", Meldanix.Data.DataType.NumUint4) { Property="_mpstatvaluehigh", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            };

            IndexDefinition[] indexes = new IndexDefinition[]
            {
            new IndexDefinition("mpstat1", new ColumnDefinition[] { columns[3], columns[0] }, DbSpace.PUBLIC), 
            };

            return new Meldanix.Data.TableDefinition("mpstat", columns, indexes, DbSpace.PUBLIC, typeof(mpstat), "dranerel");
            #endregion
        }

        public mpstat()
        {
            #region Initialize Non-Default Fields
            #endregion
        }
        /// <summary>
        /// These fields read _tableDef, and that read runs mpstat's static initializers first, so
        /// the definition is already built.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn MPPUBLISHERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mppublishernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MPMEDIANUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpmedianum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MPSTATTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpstattypenum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MPSTATVALUE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpstatvalue", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MPSTATVALUEHIGH = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpstatvaluehigh", _tableDef);
            /// <summary>
            /// Follows the fields it lists, since static initializers run in order and an earlier
            /// placement would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
            ((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				mpstat.Columns.MPPUBLISHERNUM                   /* 0*/,
				mpstat.Columns.MPMEDIANUM                       /* 1*/,
				mpstat.Columns.MPSTATTYPENUM                    /* 2*/,
				mpstat.Columns.LOGDATE                          /* 3*/,
				mpstat.Columns.MPSTATVALUE                      /* 4*/,
				mpstat.Columns.MPSTATVALUEHIGH                  /* 5*/
            });
        }
        /// <summary>
        /// Compile-time copies of the column names, usable where a constant is required.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPPUBLISHERNUM = "mppublishernum";
            public const string MPMEDIANUM = "mpmedianum";
            public const string MPSTATTYPENUM = "mpstattypenum";
            public const string LOGDATE = "logdate";
            public const string MPSTATVALUE = "mpstatvalue";
            public const string MPSTATVALUEHIGH = "mpstatvaluehigh";
        }
    }
}
