/*
 * Maps the three-column mpstatlog table, which is placed in DbSpace.STATIC together with its
 * index, whereas mpsegment, mpsegmentset, mpsettings and mpstat use DbSpace.PUBLIC. Properties
 * write through setFieldIfDifferent, and InitializeColumns binds the private fields to the Columns
 * entries. No column is primary, so SetMaxnumKey has nothing to do.
 */
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable]
    public sealed class mpstatlog : DataObject
    {
        private long _mpresourcenum;
        private long _mpstattypenum;
        /// <summary>
        /// Starts at the shared default date from Default until it is set or loaded.
        /// </summary>
        private System.DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            // Same static definition for every instance.
            return _tableDef;
        }
        
        public long mpresourcenum 
        {
            get { return this._mpresourcenum; }
            set { this.setFieldIfDifferent<long>(ref this._mpresourcenum, value, nameof(mpresourcenum)); }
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

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "mpstatlog", the same string passed to TableDefinition.
                    _tableName = typeof(mpstatlog).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Three MapColumn calls for the three columns; the delegate captures this instance's
            // fields by reference.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _mpresourcenum, Columns.MPRESOURCENUM);
                objectMapper.MapColumn(ref _mpstattypenum, Columns.MPSTATTYPENUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
            });
        }

        /// <summary>
        /// Empty: all three columns have IsPrimary=false and MaxNumKey=0, so no key is generated.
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
            // Property strings must match the private field names exactly, and the compiler does
            // not check them.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
            new ColumnDefinition("mpresourcenum", Meldanix.Data.DataType.NumUint4) { Property="_mpresourcenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("mpstattypenum", Meldanix.Data.DataType.NumUint4) { Property="_mpstattypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("logdate", Meldanix.Data.DataType.DateTime) { Property="_logdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            };

            IndexDefinition[] indexes = new IndexDefinition[]
            {
            new IndexDefinition("mpstatlog1", new ColumnDefinition[] { columns[0] }, DbSpace.STATIC), 
            };

            // The table and its index each name DbSpace.STATIC separately, so changing one without
            // the other would put them in different spaces.
            return new Meldanix.Data.TableDefinition("mpstatlog", columns, indexes, DbSpace.STATIC, typeof(mpstatlog), "dranerel");
            #endregion
        }

        public mpstatlog()
        {
            #region Initialize Non-Default Fields
            #endregion
        }
        public static class Columns
        {
            /// <summary>
            /// Created from _tableDef, which mpstatlog's static setup builds before these fields
            /// can read it.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MPRESOURCENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpresourcenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MPSTATTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpstattypenum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", _tableDef);
            /// <summary>
            /// Placed after the three column fields so that, with static initialization in textual
            /// order, its entries are not null.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
            ((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				mpstatlog.Columns.MPRESOURCENUM                 /* 0*/,
				mpstatlog.Columns.MPSTATTYPENUM                 /* 1*/,
				mpstatlog.Columns.LOGDATE                       /* 2*/
            });
        }
        /// <summary>
        /// Constant copies of the names, kept in step with initTableDef and Columns by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPRESOURCENUM = "mpresourcenum";
            public const string MPSTATTYPENUM = "mpstattypenum";
            public const string LOGDATE = "logdate";
        }
    }
}
