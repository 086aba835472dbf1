using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents the persisted context for the raclaimtask data object
    /// </summary>
    [Serializable]
    public sealed class raclaimtask : DataObject
    {
        /// <summary>
        /// Static field initializers run in textual order, so this must precede the Columns class,
        /// whose factories read _tableDef and would see null if it came later.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region DatabaseColumn Static Definitions

        /// <summary>
        /// Typed column handles bound to this table's definition, for use when building queries
        /// against raclaimtask.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn RACCLAIMTASKNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("racclaimtasknum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RAOUTCOMECODENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("raoutcomecodenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RACCLAIMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("racclaimnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TASKCREATEDBYUSERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("taskcreatedbyusernum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn DATECREATED = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datecreated", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TASKASSIGNEDTOUSERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("taskassignedtousernum", _tableDef);
            public static readonly Meldanix.Data.CharColumn TASKDESC = DatabaseColumn.Create<Meldanix.Data.CharColumn>("taskdesc", _tableDef);
            public static readonly Meldanix.Data.CharColumn TASKDETAILS = DatabaseColumn.Create<Meldanix.Data.CharColumn>("taskdetails", _tableDef);
            public static readonly Meldanix.Data.CharColumn TASKOUTCOME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("taskoutcome", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TASKSTATUS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("taskstatus", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn EXPECTTASKCOMPLETEDDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("expecttaskcompleteddate", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn TASKCOMPLETEDDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("taskcompleteddate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CREATEDEFORMITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("createdeformitemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RATASKTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ratasktypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLAIMLEVEL = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("claimlevel", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// All must list every column, matching the order of the column definitions and the map
            /// action below.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RACCLAIMTASKNUM,
                RAOUTCOMECODENUM,
                RACCLAIMNUM,
                TASKCREATEDBYUSERNUM,
                DATECREATED,
                TASKASSIGNEDTOUSERNUM,
                TASKDESC,
                TASKDETAILS,
                TASKOUTCOME,
                TASKSTATUS,
                EXPECTTASKCOMPLETEDDATE,
                TASKCOMPLETEDDATE,
                CREATEDEFORMITEMNUM,
                RATASKTYPENUM,
                CLAIMLEVEL,
                SEQNUM
            });
        }

        /// <summary>
        /// Compile-time name constants; each must equal the string used in the column definitions.
        /// </summary>
        public static class ColumnNames
        {
            public const string RACCLAIMTASKNUM = "racclaimtasknum";
            public const string RAOUTCOMECODENUM = "raoutcomecodenum";
            public const string RACCLAIMNUM = "racclaimnum";
            public const string TASKCREATEDBYUSERNUM = "taskcreatedbyusernum";
            public const string DATECREATED = "datecreated";
            public const string TASKASSIGNEDTOUSERNUM = "taskassignedtousernum";
            public const string TASKDESC = "taskdesc";
            public const string TASKDETAILS = "taskdetails";
            public const string TASKOUTCOME = "taskoutcome";
            public const string TASKSTATUS = "taskstatus";
            public const string EXPECTTASKCOMPLETEDDATE = "expecttaskcompleteddate";
            public const string TASKCOMPLETEDDATE = "taskcompleteddate";
            public const string CREATEDEFORMITEMNUM = "createdeformitemnum";
            public const string RATASKTYPENUM = "ratasktypenum";
            public const string CLAIMLEVEL = "claimlevel";
            public const string SEQNUM = "seqnum";
        }

        #endregion
        
        #region Table Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        #region racclaimtasknum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _racclaimtasknum;

        /// <summary>
        /// Get/set for the racclaimtasknum column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is part of the unique key.</remarks>
        public long racclaimtasknum
        {
            get { return _racclaimtasknum;}
            set
            { setFieldIfDifferent(ref _racclaimtasknum, value, "racclaimtasknum"); }
        }

        #endregion
        #region raoutcomecodenum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _raoutcomecodenum;

        /// <summary>
        /// Get/set for the raoutcomecodenum column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long raoutcomecodenum
        {
            get { return _raoutcomecodenum;}
            set
            { setFieldIfDifferent(ref _raoutcomecodenum, value, "raoutcomecodenum"); }
        }

        #endregion
        #region racclaimnum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _racclaimnum;

        /// <summary>
        /// Get/set for the racclaimnum column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long racclaimnum
        {
            get { return _racclaimnum;}
            set
            { setFieldIfDifferent(ref _racclaimnum, value, "racclaimnum"); }
        }

        #endregion
        #region taskcreatedbyusernum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _taskcreatedbyusernum;

        /// <summary>
        /// Get/set for the taskcreatedbyusernum column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long taskcreatedbyusernum
        {
            get { return _taskcreatedbyusernum;}
            set
            { setFieldIfDifferent(ref _taskcreatedbyusernum, value, "taskcreatedbyusernum"); }
        }

        #endregion
        #region datecreated

        /// <seealso cref="Meldanix.Data.DateTimeColumn"/>
        private System.DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Get/set for the datecreated column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public System.DateTime datecreated
        {
            get { return _datecreated;}
            set
            { setFieldIfDifferent(ref _datecreated, value, "datecreated"); }
        }

        #endregion
        #region taskassignedtousernum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _taskassignedtousernum;

        /// <summary>
        /// Get/set for the taskassignedtousernum column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long taskassignedtousernum
        {
            get { return _taskassignedtousernum;}
            set
            { setFieldIfDifferent(ref _taskassignedtousernum, value, "taskassignedtousernum"); }
        }

        #endregion
        #region taskdesc

        /// <seealso cref="Meldanix.Data.CharColumn"/>
        private string _taskdesc = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Get/set for the taskdesc column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public string taskdesc
        {
            get { return _taskdesc;}
            set
            { setFieldIfDifferent(ref _taskdesc, value, "taskdesc"); }
        }

        #endregion
        #region taskdetails

        /// <seealso cref="Meldanix.Data.CharColumn"/>
        private string _taskdetails = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Get/set for the taskdetails column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public string taskdetails
        {
            get { return _taskdetails;}
            set
            { setFieldIfDifferent(ref _taskdetails, value, "taskdetails"); }
        }

        #endregion
        #region taskoutcome

        /// <seealso cref="Meldanix.Data.CharColumn"/>
        private string _taskoutcome = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Get/set for the taskoutcome column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public string taskoutcome
        {
            get { return _taskoutcome;}
            set
            { setFieldIfDifferent(ref _taskoutcome, value, "taskoutcome"); }
        }

        #endregion
        #region taskstatus

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _taskstatus;

        /// <summary>
        /// Get/set for the taskstatus column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long taskstatus
        {
            get { return _taskstatus;}
            set
            { setFieldIfDifferent(ref _taskstatus, value, "taskstatus"); }
        }

        #endregion
        #region expecttaskcompleteddate

        /// <seealso cref="Meldanix.Data.DateTimeColumn"/>
        private System.DateTime _expecttaskcompleteddate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Get/set for the expecttaskcompleteddate column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public System.DateTime expecttaskcompleteddate
        {
            get { return _expecttaskcompleteddate;}
            set
            { setFieldIfDifferent(ref _expecttaskcompleteddate, value, "expecttaskcompleteddate"); }
        }

        #endregion
        #region taskcompleteddate

        /// <seealso cref="Meldanix.Data.DateTimeColumn"/>
        private System.DateTime _taskcompleteddate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Get/set for the taskcompleteddate column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public System.DateTime taskcompleteddate
        {
            get { return _taskcompleteddate;}
            set
            { setFieldIfDifferent(ref _taskcompleteddate, value, "taskcompleteddate"); }
        }

        #endregion
        #region createdeformitemnum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _createdeformitemnum;

        /// <summary>
        /// Get/set for the createdeformitemnum column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long createdeformitemnum
        {
            get { return _createdeformitemnum;}
            set
            { setFieldIfDifferent(ref _createdeformitemnum, value, "createdeformitemnum"); }
        }

        #endregion
        #region ratasktypenum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _ratasktypenum;

        /// <summary>
        /// Get/set for the ratasktypenum column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long ratasktypenum
        {
            get { return _ratasktypenum;}
            set
            { setFieldIfDifferent(ref _ratasktypenum, value, "ratasktypenum"); }
        }

        #endregion
        #region claimlevel

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _claimlevel;

        /// <summary>
        /// Get/set for the claimlevel column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long claimlevel
        {
            get { return _claimlevel;}
            set
            { setFieldIfDifferent(ref _claimlevel, value, "claimlevel"); }
        }

        #endregion
        #region seqnum

        /// <seealso cref="Meldanix.Data.IntegerColumn"/>
        /// <seealso cref="DataColumnTypes.Int32"/>
        private long _seqnum;

        /// <summary>
        /// Get/set for the seqnum column of the raclaimtask table.
        /// </summary>
        /// <remarks>This column is not part of the unique key.</remarks>
        public long seqnum
        {
            get { return _seqnum;}
            set
            { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        #endregion
    
        /// <summary>
        /// Resolves to the class name, which equals the physical table name only while the type and
        /// the "raclaimtask" definition string stay alike.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(raclaimtask).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;
        #endregion

        /// <summary>
        /// Every persisted field is bound here by reference; a field left out of this map is
        /// neither loaded nor saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping order follows the column definitions, and each field's name must match
            // its Property string in initTableDef.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _racclaimtasknum, Columns.RACCLAIMTASKNUM);
                    objectMapper.MapColumn(ref _raoutcomecodenum, Columns.RAOUTCOMECODENUM);
                    objectMapper.MapColumn(ref _racclaimnum, Columns.RACCLAIMNUM);
                    objectMapper.MapColumn(ref _taskcreatedbyusernum, Columns.TASKCREATEDBYUSERNUM);
                    objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                    objectMapper.MapColumn(ref _taskassignedtousernum, Columns.TASKASSIGNEDTOUSERNUM);
                    objectMapper.MapColumn(ref _taskdesc, Columns.TASKDESC);
                    objectMapper.MapColumn(ref _taskdetails, Columns.TASKDETAILS);
                    objectMapper.MapColumn(ref _taskoutcome, Columns.TASKOUTCOME);
                    objectMapper.MapColumn(ref _taskstatus, Columns.TASKSTATUS);
                    objectMapper.MapColumn(ref _expecttaskcompleteddate, Columns.EXPECTTASKCOMPLETEDDATE);
                    objectMapper.MapColumn(ref _taskcompleteddate, Columns.TASKCOMPLETEDDATE);
                    objectMapper.MapColumn(ref _createdeformitemnum, Columns.CREATEDEFORMITEMNUM);
                    objectMapper.MapColumn(ref _ratasktypenum, Columns.RATASKTYPENUM);
                    objectMapper.MapColumn(ref _claimlevel, Columns.CLAIMLEVEL);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                });
        }

        #region Maxnumkey Methods
        /// <summary>
        /// Assigns a new key only when racclaimtasknum is still 0, so a key that is already set is
        /// never overwritten and calling this again does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero stands for "not yet assigned"; a record that must really keep key 0 would be
            // given a new key here.
            if (this.racclaimtasknum == 0)
            {
                // The key comes from the legacy generator under LegacyKeys.RACClaimtaskNum, per
                // data source, so the primary key is never an identity column.
                // Assigned through the property so setFieldIfDifferent can record the change
                // before the row is written.
                this.racclaimtasknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RACClaimtaskNum);
            }
        }
                

		/// <summary>
        /// Gets a value to indicate if the dataobject uses non-standard maxnum key generation
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False means the standard flow, which calls SetMaxnumKey before insert, applies to
            // this type.
            get { return false; }
        }
        #endregion

        #region Table Definition

        /// <summary>
        /// Called once, from the static _tableDef initializer; the column order set here is what
        /// the index definitions below refer to by position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // racclaimtasknum is the only primary column, and its MaxNumKey value ties it to
            // legacy key generation; every other column uses 0.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
                {
                    new ColumnDefinition("racclaimtasknum", DataType.Int32) { Property = "_racclaimtasknum", IsPrimary=true, IsIdentity=false, MaxNumKey = 441 },
                    new ColumnDefinition("raoutcomecodenum", DataType.Int32) { Property = "_raoutcomecodenum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("racclaimnum", DataType.Int32) { Property = "_racclaimnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("taskcreatedbyusernum", DataType.Int32) { Property = "_taskcreatedbyusernum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("datecreated", DataType.DateTime) { Property = "_datecreated", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("taskassignedtousernum", DataType.Int32) { Property = "_taskassignedtousernum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("taskdesc", DataType.Char, 125) { Property = "_taskdesc", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("taskdetails", DataType.Char, 255) { Property = "_taskdetails", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("taskoutcome", DataType.Char, 255) { Property = "_taskoutcome", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("taskstatus", DataType.Int32) { Property = "_taskstatus", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("expecttaskcompleteddate", DataType.DateTime) { Property = "_expecttaskcompleteddate", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("taskcompleteddate", DataType.DateTime) { Property = "_taskcompleteddate", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("createdeformitemnum", DataType.Int32) { Property = "_createdeformitemnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("ratasktypenum", DataType.Int32) { Property = "_ratasktypenum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("claimlevel", DataType.Int32) { Property = "_claimlevel", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                    new ColumnDefinition("seqnum", DataType.Int32) { Property = "_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0 },
                };

            // The indexes use array positions: 0 is racclaimtasknum, 2 is racclaimnum and 5 is
            // taskassignedtousernum. Inserting or reordering a column definition silently shifts
            // these.
            IndexDefinition[] indexDefs = new IndexDefinition[]
                {
                    new IndexDefinition("raclaimtask1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default) { IsUnique = true }, // racclaimtasknum
                    new IndexDefinition("raclaimtask2", new ColumnDefinition[] { columnDefs[2] }, DbSpace.Default), // racclaimnum
                    new IndexDefinition("raclaimtask3", new ColumnDefinition[] { columnDefs[5] }, DbSpace.Default), // taskassignedtousernum
                };
            // "dranerel" is passed the same way as in the other table definition in this module.
            return new TableDefinition(
                "raclaimtask",
                columnDefs,
                indexDefs,
                DbSpace.Default,
                typeof(raclaimtask),
                "dranerel");
        }
        #endregion
    }
}
