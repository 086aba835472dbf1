using System;

using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// <para type="table">used to hold information about a job to be processed by ILADM.EXE</para>
    /// </summary>
    [Serializable]
    public sealed class autodeljob
        : DataObject
    {

        #region Properties

        private long _autodeljobnum;
        private long _autodelrulenum;
        private long _diskgroupnum;
        private long _logicalplatternum;
        private long _physicalplatternum;
        private DateTime _timequeued = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastattempt = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _lastabortreason;
        private long _disabled;
        private long _jobstate;
        private long _usernum;
        private DateTime _holduntil = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _jobstatereason = Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        /// <summary>
        /// <para>Autodeljob identifier. PK, not null</para>
        /// </summary>
        /// <value name="autodeljobnum" parentid="_autodeljobnum" />
        /// <value name="defaultColumnWidth" parentid="autodeljobnum" />
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long autodeljobnum
        {
            get { return _autodeljobnum; }
            set { setFieldIfDifferent<long>( ref _autodeljobnum, value, ColumnNames.AUTODELJOBNUM ); }
        }

        /// <summary>
        /// <para>Auto del rule FK, not null</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long autodelrulenum
        {
            get { return _autodelrulenum; }
            set { setFieldIfDifferent<long>( ref _autodelrulenum, value, ColumnNames.AUTODELRULENUM ); }
        }

        /// <summary>
        /// <para>DiskGroup FK</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent<long>( ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM ); }
        }

        /// <summary>
        /// <para>Item data object ParentPlatterNum</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long logicalplatternum
        {
            get { return _logicalplatternum; }
            set { setFieldIfDifferent<long>( ref _logicalplatternum, value, ColumnNames.LOGICALPLATTERNUM ); }
        }

        /// <summary>
        /// <para>DocPage.ParentPlatterNum or Filedata.ParentPlatterNum</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long physicalplatternum
        {
            get { return _physicalplatternum; }
            set { setFieldIfDifferent<long>( ref _physicalplatternum, value, ColumnNames.PHYSICALPLATTERNUM ); }
        }

        /// <summary>
        /// <para>Anchor setup column / Job Creation column</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.DATETIME.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.DATETIME.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.DATETIME.isNullable" />
        /// <value name="isUnique" parentid="Column.DATETIME.isUnique" />
        /// <value name="isAscii" parentid="Column.DATETIME.isAscii" />
        /// <value name="defaultValue" parentid="Column.DATETIME.defaultValue" />
        /// <value name="source" parentid="Column.DATETIME.source" />
        /// <value name="requirementSource" parentid="Column.DATETIME.requirementSource" />
        public DateTime timequeued
        {
            get { return _timequeued; }
            set { setFieldIfDifferent<DateTime>( ref _timequeued, value, ColumnNames.TIMEQUEUED ); }
        }

        /// <summary>
        /// <para>Anchor setup column / Time of the last processing attempt</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.DATETIME.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.DATETIME.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.DATETIME.isNullable" />
        /// <value name="isUnique" parentid="Column.DATETIME.isUnique" />
        /// <value name="isAscii" parentid="Column.DATETIME.isAscii" />
        /// <value name="defaultValue" parentid="Column.DATETIME.defaultValue" />
        /// <value name="source" parentid="Column.DATETIME.source" />
        /// <value name="requirementSource" parentid="Column.DATETIME.requirementSource" />
        public DateTime lastattempt
        {
            get { return _lastattempt; }
            set { setFieldIfDifferent<DateTime>( ref _lastattempt, value, ColumnNames.LASTATTEMPT ); }
        }

        /// <summary>
        /// <para>Foreign Key to Enumerations.AbortErrors</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long lastabortreason
        {
            get { return _lastabortreason; }
            set { setFieldIfDifferent<long>( ref _lastabortreason, value, ColumnNames.LASTABORTREASON ); }
        }

        /// <summary>
        /// <para>Normally set to True. Abort processing sets this to False so it will not repeatedly try to delete a file that is known to be problematic.</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long disabled
        {
            get { return _disabled; }
            set { setFieldIfDifferent<long>( ref _disabled, value, ColumnNames.DISABLED ); }
        }

        /// <summary>
        /// <para>ADCU job operation to perform.</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long jobstate
        {
            get { return _jobstate; }
            set { setFieldIfDifferent<long>( ref _jobstate, value, ColumnNames.JOBSTATE ); }
        }

        /// <summary>
        /// <para>Last User updating row</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
        /// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
        /// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
        /// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
        /// <value name="source" parentid="Column.INTEGER.source" />
        /// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent<long>( ref _usernum, value, ColumnNames.USERNUM ); }
        }

        /// <summary>
        /// <para>For DB2, the date column maps to a timestamp and not a date, so that we can better control the time semantics when comparing dates to stored timestamps (e.g. we sometimes need system time with &gt; 1 second precision).</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.DATETIME.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.DATETIME.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.DATETIME.isNullable" />
        /// <value name="isUnique" parentid="Column.DATETIME.isUnique" />
        /// <value name="isAscii" parentid="Column.DATETIME.isAscii" />
        /// <value name="defaultValue" parentid="Column.DATETIME.defaultValue" />
        /// <value name="source" parentid="Column.DATETIME.source" />
        /// <value name="requirementSource" parentid="Column.DATETIME.requirementSource" />
        public DateTime holduntil
        {
            get { return _holduntil; }
            set { setFieldIfDifferent<DateTime>( ref _holduntil, value, ColumnNames.HOLDUNTIL ); }
        }

        /// <summary>
        /// <para>Reason for a job being placed on hold.</para>
        /// </summary>
        /// <value name="sqlType" parentid="Column.VARCHAR.sqlType" />
        /// <value name="isPrimaryKey" parentid="Column.VARCHAR.isPrimaryKey" />
        /// <value name="isNullable" parentid="Column.VARCHAR.isNullable" />
        /// <value name="isUnique" parentid="Column.VARCHAR.isUnique" />
        /// <value name="isAscii" parentid="Column.VARCHAR.isAscii" />
        /// <value name="defaultValue" parentid="Column.VARCHAR.defaultValue" />
        /// <value name="source" parentid="Column.VARCHAR.source" />
        /// <value name="requirementSource" parentid="Column.VARCHAR.requirementSource" />
        public string jobstatereason
        {
            get { return _jobstatereason; }
            set { setFieldIfDifferent<string>( ref _jobstatereason, value, ColumnNames.JOBSTATEREASON ); }
        }

        /// <summary>
        /// <para>the table name on which the data object is based.</para>
        /// </summary>
        public static string TableName
        { get { return _tableName ?? ( _tableName = typeof( autodeljob ).Name ); } }
        [NonSerialized]
        private static string _tableName = null;
        #endregion

        #region Column init
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction(
                ( objectMapper ) =>
                {
                    objectMapper.MapColumn( ref _autodeljobnum, Columns.AUTODELJOBNUM );
                    objectMapper.MapColumn( ref _autodelrulenum, Columns.AUTODELRULENUM );
                    objectMapper.MapColumn( ref _diskgroupnum, Columns.DISKGROUPNUM );
                    objectMapper.MapColumn( ref _logicalplatternum, Columns.LOGICALPLATTERNUM );
                    objectMapper.MapColumn( ref _physicalplatternum, Columns.PHYSICALPLATTERNUM );
                    objectMapper.MapColumn( ref _timequeued, Columns.TIMEQUEUED );
                    objectMapper.MapColumn( ref _lastattempt, Columns.LASTATTEMPT );
                    objectMapper.MapColumn( ref _lastabortreason, Columns.LASTABORTREASON );
                    objectMapper.MapColumn( ref _disabled, Columns.DISABLED );
                    objectMapper.MapColumn( ref _jobstate, Columns.JOBSTATE );
                    objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
                    objectMapper.MapColumn( ref _holduntil, Columns.HOLDUNTIL );
                    objectMapper.MapColumn( ref _jobstatereason, Columns.JOBSTATEREASON );
                }
            );
        }

        /// <summary>
        /// Optimistic concurrency key generation.
        /// </summary>
        /// <param name="dataSourceName">Known DataSource name</param>
        public override void SetMaxnumKey( string dataSourceName )
        {
            if( autodeljobnum == 0 )
            {
                // Note: Uses legacy maxnum generation (done directly in the database)
                autodeljobnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.AutoDeleteJobNum );
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; } // No Maxnum generation for autodeljob
        }

        #region Column Definitions
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] coldefs = new ColumnDefinition[]
            {
                new ColumnDefinition( ColumnNames.AUTODELJOBNUM, DataType.Integer ){ Property = "_" + ColumnNames.AUTODELJOBNUM , IsPrimary = true,  MaxNumKey = (int) LegacyKeys.AutoDeleteJobNum },
                new ColumnDefinition( ColumnNames.AUTODELRULENUM, DataType.Integer ){ Property = "_" + ColumnNames.AUTODELRULENUM , IsPrimary = false},
                new ColumnDefinition( ColumnNames.DISKGROUPNUM, DataType.Integer ){ Property = "_" + ColumnNames.DISKGROUPNUM , IsPrimary = false},
                new ColumnDefinition( ColumnNames.LOGICALPLATTERNUM, DataType.Integer ){ Property = "_" + ColumnNames.LOGICALPLATTERNUM , IsPrimary = false},
                new ColumnDefinition( ColumnNames.PHYSICALPLATTERNUM, DataType.Integer ){ Property = "_" + ColumnNames.PHYSICALPLATTERNUM , IsPrimary = false},
                new ColumnDefinition( ColumnNames.TIMEQUEUED, DataType.DateTime ){ Property = "_" + ColumnNames.TIMEQUEUED , IsPrimary = false},
                new ColumnDefinition( ColumnNames.LASTATTEMPT, DataType.DateTime ){ Property = "_" + ColumnNames.LASTATTEMPT , IsPrimary = false},
                new ColumnDefinition( ColumnNames.LASTABORTREASON, DataType.Integer ){ Property = "_" + ColumnNames.LASTABORTREASON , IsPrimary = false},
                new ColumnDefinition( ColumnNames.DISABLED, DataType.Integer ){ Property = "_" + ColumnNames.DISABLED , IsPrimary = false},
                new ColumnDefinition( ColumnNames.JOBSTATE, DataType.Integer ){ Property = "_" + ColumnNames.JOBSTATE , IsPrimary = false},
                new ColumnDefinition( ColumnNames.USERNUM, DataType.Integer ){ Property = "_" + ColumnNames.USERNUM , IsPrimary = false},
                new ColumnDefinition( ColumnNames.HOLDUNTIL, DataType.DateTime ){ Property = "_" + ColumnNames.HOLDUNTIL , IsPrimary = false},
                new ColumnDefinition( ColumnNames.JOBSTATEREASON, DataType.Char, 255 ){ Property = "_" + ColumnNames.JOBSTATEREASON , IsPrimary = false},
            };

            ColumnDefinition timequeuedAscending = (ColumnDefinition) coldefs[ 5 ].Clone();
            timequeuedAscending.IndexSortDirection = OrderType.ASC;

            IndexDefinition[] inddefs = new IndexDefinition[]
            {
                new IndexDefinition( "autodeljob1", new ColumnDefinition[]{coldefs[ 0 ], }, DbSpace.Default ) {IsUnique = true},  // INDEX1
                new IndexDefinition( "autodeljob2", new ColumnDefinition[]{coldefs[ 2 ], coldefs[ 3 ], }, DbSpace.Default ),  // INDEX2
                new IndexDefinition( "autodeljob3", new ColumnDefinition[]{timequeuedAscending, }, DbSpace.Default ),  // INDEX3
            };

            return new TableDefinition( "autodeljob", coldefs, inddefs, DbSpace.Default, typeof( autodeljob ), "dranerel" );
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region Database Columns
        /// <summary>
        /// Easy access to DatabaseColumn without using the DataIndex.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn AUTODELJOBNUM = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.AUTODELJOBNUM, _tableDef );
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn AUTODELRULENUM = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.AUTODELRULENUM, _tableDef );
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.DISKGROUPNUM, _tableDef );
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.LOGICALPLATTERNUM, _tableDef );
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.PHYSICALPLATTERNUM, _tableDef );
            /// <summary>
            /// DATETIME
            /// </summary>
            public static readonly DateTimeColumn TIMEQUEUED = DatabaseColumn.Create<DateTimeColumn>( autodeljob.ColumnNames.TIMEQUEUED, _tableDef );
            /// <summary>
            /// DATETIME
            /// </summary>
            public static readonly DateTimeColumn LASTATTEMPT = DatabaseColumn.Create<DateTimeColumn>( autodeljob.ColumnNames.LASTATTEMPT, _tableDef );
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn LASTABORTREASON = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.LASTABORTREASON, _tableDef );
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn DISABLED = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.DISABLED, _tableDef );
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn JOBSTATE = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.JOBSTATE, _tableDef );
            /// <summary>
            /// INTEGER
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( autodeljob.ColumnNames.USERNUM, _tableDef );
            /// <summary>
            /// DATETIME
            /// </summary>
            public static readonly DateTimeColumn HOLDUNTIL = DatabaseColumn.Create<DateTimeColumn>( autodeljob.ColumnNames.HOLDUNTIL, _tableDef );
            /// <summary>
            /// CHAR
            /// </summary>
            public static readonly CharColumn JOBSTATEREASON = DatabaseColumn.Create<CharColumn>( autodeljob.ColumnNames.JOBSTATEREASON, _tableDef );
            /// <summary>
            /// All Columns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                AUTODELJOBNUM,
                AUTODELRULENUM,
                DISKGROUPNUM,
                LOGICALPLATTERNUM,
                PHYSICALPLATTERNUM,
                TIMEQUEUED,
                LASTATTEMPT,
                LASTABORTREASON,
                DISABLED,
                JOBSTATE,
                USERNUM,
                HOLDUNTIL,
                JOBSTATEREASON
            );

        }

        public static class ColumnNames
        {
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string AUTODELJOBNUM = "autodeljobnum";
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string AUTODELRULENUM = "autodelrulenum";
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string DISKGROUPNUM = "diskgroupnum";
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
            /// <summary>
            /// DATETIME
            /// </summary>
            public const string TIMEQUEUED = "timequeued";
            /// <summary>
            /// DATETIME
            /// </summary>
            public const string LASTATTEMPT = "lastattempt";
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string LASTABORTREASON = "lastabortreason";
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string DISABLED = "disabled";
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string JOBSTATE = "jobstate";
            /// <summary>
            /// INTEGER
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// DATETIME
            /// </summary>
            public const string HOLDUNTIL = "holduntil";
            /// <summary>
            /// CHAR
            /// </summary>
            public const string JOBSTATEREASON = "jobstatereason";
        }
        #endregion

        #endregion
        #region Constructor, Destructor

        public autodeljob( )
        { }

        #endregion
    }
}
