using System;
using Meldanix.Data;
using FenteLor.Common;
using LegacyKeys = FenteLor.LegacyKeys;

namespace FenteLor
{
    /// <summary>
    /// Defines a Scheduler Task Job
    ///
    /// </summary>
    [Serializable]
    public sealed class schedulerjob : DataObject
    {
        
        /// <summary>
        /// Provides a list of default PropertyNames and ColumnNames
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The schedjobnum column.
            /// </summary>
            public static readonly IntegerColumn SCHEDJOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDJOBNUM, _tableDef);
            
            /// <summary>
            /// The schedtasknum column.
            /// </summary>
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDTASKNUM, _tableDef);
            
            /// <summary>
            /// The schedulenum column.
            /// </summary>
            public static readonly IntegerColumn SCHEDULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDULENUM, _tableDef);
            
            /// <summary>
            /// The workerpoolnum column.
            /// </summary>
            public static readonly IntegerColumn WORKERPOOLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WORKERPOOLNUM, _tableDef);
            
            /// <summary>
            /// The execservicenum column.
            /// </summary>
            public static readonly IntegerColumn EXECSERVICENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXECSERVICENUM, _tableDef);
            
            /// <summary>
            /// The jobstatus column.
            /// </summary>
            public static readonly IntegerColumn JOBSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.JOBSTATUS, _tableDef);
            
            /// <summary>
            /// The jobpriority column.
            /// </summary>
            public static readonly IntegerColumn JOBPRIORITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.JOBPRIORITY, _tableDef);
            
            /// <summary>
            /// The latestexecutionstart column.
            /// </summary>
            public static readonly DateTimeColumn LATESTEXECUTIONSTART = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LATESTEXECUTIONSTART, _tableDef);
            
            /// <summary>
            /// The latestexecutionend column.
            /// </summary>
            public static readonly DateTimeColumn LATESTEXECUTIONEND = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LATESTEXECUTIONEND, _tableDef);
            
            /// <summary>
            /// The nextexecutionstart column.
            /// </summary>
            public static readonly DateTimeColumn NEXTEXECUTIONSTART = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.NEXTEXECUTIONSTART, _tableDef);
            
            /// <summary>
            /// The lastheartbeat column.
            /// </summary>
            public static readonly DateTimeColumn LASTHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTHEARTBEAT, _tableDef);
            
            /// <summary>
            /// The pulseservicenum column.
            /// </summary>
            public static readonly IntegerColumn PULSESERVICENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PULSESERVICENUM, _tableDef);
            
            /// <summary>
            /// The flags column.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            
            /// <summary>
            /// The deferjobstatus column.
            /// </summary>
            public static readonly IntegerColumn DEFERJOBSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFERJOBSTATUS, _tableDef);
            
            /// <summary>
            /// Used for searching - <see cref="Meldanix.Data.Queries.SelectQuery"/>
            /// </summary>
            ///  
            /// <example>
            ///  
            /// This example shows how to use this property to do Queries
            /// 
            ///     SelectQuery sq = new SelectQuery();
            ///     sq.Select(TableName.Columns.All);
            ///      
            /// </example>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            SCHEDJOBNUM,SCHEDTASKNUM,SCHEDULENUM,WORKERPOOLNUM,EXECSERVICENUM,JOBSTATUS,JOBPRIORITY,LATESTEXECUTIONSTART,
            LATESTEXECUTIONEND,NEXTEXECUTIONSTART,LASTHEARTBEAT,PULSESERVICENUM,FLAGS,DEFERJOBSTATUS);
        }
        /// <summary>
        /// Defines the ColumnNames for database table schedulerjob
        /// </summary>
        public static class ColumnNames
        {
            
            /// <summary>
            /// The non changeable name of the schedjobnum column.
            /// </summary>
            public const string SCHEDJOBNUM = "schedjobnum";
            
            /// <summary>
            /// The non changeable name of the schedtasknum column.
            /// </summary>
            public const string SCHEDTASKNUM = "schedtasknum";
            
            /// <summary>
            /// The non changeable name of the schedulenum column.
            /// </summary>
            public const string SCHEDULENUM = "schedulenum";
            
            /// <summary>
            /// The non changeable name of the workerpoolnum column.
            /// </summary>
            public const string WORKERPOOLNUM = "workerpoolnum";
            
            /// <summary>
            /// The non changeable name of the execservicenum column.
            /// </summary>
            public const string EXECSERVICENUM = "execservicenum";
            
            /// <summary>
            /// The non changeable name of the jobstatus column.
            /// </summary>
            public const string JOBSTATUS = "jobstatus";
            
            /// <summary>
            /// The non changeable name of the jobpriority column.
            /// </summary>
            public const string JOBPRIORITY = "jobpriority";
            
            /// <summary>
            /// The non changeable name of the latestexecutionstart column.
            /// </summary>
            public const string LATESTEXECUTIONSTART = "latestexecutionstart";
            
            /// <summary>
            /// The non changeable name of the latestexecutionend column.
            /// </summary>
            public const string LATESTEXECUTIONEND = "latestexecutionend";
            
            /// <summary>
            /// The non changeable name of the nextexecutionstart column.
            /// </summary>
            public const string NEXTEXECUTIONSTART = "nextexecutionstart";
            
            /// <summary>
            /// The non changeable name of the lastheartbeat column.
            /// </summary>
            public const string LASTHEARTBEAT = "lastheartbeat";
            
            /// <summary>
            /// The non changeable name of the pulseservicenum column.
            /// </summary>
            public const string PULSESERVICENUM = "pulseservicenum";
            
            /// <summary>
            /// The non changeable name of the flags column.
            /// </summary>
            public const string FLAGS = "flags";
            
            /// <summary>
            /// The non changeable name of the deferjobstatus column.
            /// </summary>
            public const string DEFERJOBSTATUS = "deferjobstatus";
        }

        /// <summary>
        /// Numeric fields start at zero. A zero schedjobnum is the signal SetMaxnumKey reads as "no
        /// key assigned yet", so it must not be given a non-zero default.
        /// </summary>
        private long _schedjobnum;
        private long _schedtasknum;
        private long _schedulenum;
        private long _workerpoolnum;
        private long _execservicenum;
        private long _jobstatus;
        private long _jobpriority;
        /// <summary>
        /// All four timestamps start at the shared default DateTime rather than DateTime.MinValue,
        /// so a job that has never run, been scheduled or sent a heartbeat holds that default
        /// value.
        /// </summary>
        private DateTime _latestexecutionstart = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _latestexecutionend = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _nextexecutionstart = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastheartbeat = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _pulseservicenum;
        private long _flags;
        private long _deferjobstatus;

        /// <summary>
        ///  Returns the TableDefinition for this object
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the single static definition built once by initTableDef, so every instance
            // shares it.
            return _tableDef;
        }

        /// <summary>
        /// Table designates a unique number for each scheduled job
        /// Primary Key.
        /// </summary>
        public long schedjobnum
        {
            // Each setter goes through setFieldIfDifferent with the matching column name, so
            // assigning the value a field already holds does not mark it as changed.
            get { return _schedjobnum; }
            set
            {setFieldIfDifferent(ref _schedjobnum, value, ColumnNames.SCHEDJOBNUM); }
        }

        /// <summary>
        /// Table designates a unique number for each scheduled task
        /// Foreign Key to schedtask(schedtasknum).
        /// </summary>
        public long schedtasknum
        {
            get { return _schedtasknum; }
            set
            {setFieldIfDifferent(ref _schedtasknum, value, ColumnNames.SCHEDTASKNUM); }
        }

        /// <summary>
        /// Table designates a unique number for each schedule
        /// Foreign Key to schedulerschedule(schedulerschedulenum).
        /// </summary>
        public long schedulenum
        {
            get { return _schedulenum; }
            set
            {setFieldIfDifferent(ref _schedulenum, value, ColumnNames.SCHEDULENUM); }
        }

        /// <summary>
        /// Table designates a unique number for each worker pool
        /// Foreign Key to schedworkerpool(schedworkerpoolnum).
        /// </summary>
        public long workerpoolnum
        {
            get { return _workerpoolnum; }
            set
            {setFieldIfDifferent(ref _workerpoolnum, value, ColumnNames.WORKERPOOLNUM); }
        }

        /// <summary>
        /// Designates a unique service that was run via task execution 
        /// Foreign Key to schedservice
        /// </summary>
        public long execservicenum
        {
            get { return _execservicenum; }
            set
            {setFieldIfDifferent(ref _execservicenum, value, ColumnNames.EXECSERVICENUM); }
        }

        /// <summary>
        /// Specifies current status of the job
        /// </summary>
        public long jobstatus
        {
            get { return _jobstatus; }
            set
            {setFieldIfDifferent(ref _jobstatus, value, ColumnNames.JOBSTATUS); }
        }

        /// <summary>
        /// Specifies the priority of the job
        /// </summary>
        public long jobpriority
        {
            get { return _jobpriority; }
            set
            {setFieldIfDifferent(ref _jobpriority, value, ColumnNames.JOBPRIORITY); }
        }

        /// <summary>
        /// The latest start time of job execution
        /// </summary>
        public DateTime latestexecutionstart
        {
            get { return _latestexecutionstart; }
            set
            {setFieldIfDifferent(ref _latestexecutionstart, value, ColumnNames.LATESTEXECUTIONSTART); }
        }

        /// <summary>
        /// The latest end time of job execution
        /// </summary>
        public DateTime latestexecutionend
        {
            get { return _latestexecutionend; }
            set
            {setFieldIfDifferent(ref _latestexecutionend, value, ColumnNames.LATESTEXECUTIONEND); }
        }

        /// <summary>
        /// The next start time of job execution
        /// </summary>
        public DateTime nextexecutionstart
        {
            get { return _nextexecutionstart; }
            set
            {setFieldIfDifferent(ref _nextexecutionstart, value, ColumnNames.NEXTEXECUTIONSTART); }
        }

        /// <summary>
        /// The last pulse time of job
        /// </summary>
        public DateTime lastheartbeat
        {
            get { return _lastheartbeat; }
            set
            {setFieldIfDifferent(ref _lastheartbeat, value, ColumnNames.LASTHEARTBEAT); }
        }

        /// <summary>
        /// Designates the unique pulse service responsible for the job
        /// Foreign Key to schedpulseservice(schedpulseservicenum)
        /// </summary>
        public long pulseservicenum
        {
            get { return _pulseservicenum; }
            set
            {setFieldIfDifferent(ref _pulseservicenum, value, ColumnNames.PULSESERVICENUM); }
        }

        /// <summary>
        /// Bits that indicate special behavior associated with the current state (specifically "endOnQuit").
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>
        /// The state that this job should go to after its "done".
        /// </summary>
        public long deferjobstatus
        {
            get { return _deferjobstatus; }
            set
            {setFieldIfDifferent(ref _deferjobstatus, value, ColumnNames.DEFERJOBSTATUS); }
        }

        #region DataObject

        /// <summary>
        /// Cached on first read. Two threads racing here would both assign the same type name, so
        /// the race is harmless.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                if( _tableName == null )
                {
                    // The table name comes from the class name, so renaming the class changes this
                    // value. It matches the "schedulerjob" passed to TableDefinition only while
                    // the two spellings agree.
                    _tableName = typeof(schedulerjob).Name;
                }
                return _tableName;
            }
        }


        /// <summary>
        /// Every field is paired with its column descriptor here. A field left out of this list is
        /// never read from or written to the database, even though it still has a ColumnDefinition
        /// below.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda takes each field by ref, so the mapper reads and writes the private
            // fields directly and does not go through the property setters.
            builder.SetMapAction(objectMapper=>{
                objectMapper.MapColumn( ref _schedjobnum,  Columns.SCHEDJOBNUM );
                objectMapper.MapColumn( ref _schedtasknum,  Columns.SCHEDTASKNUM );
                objectMapper.MapColumn( ref _schedulenum,  Columns.SCHEDULENUM );
                objectMapper.MapColumn( ref _workerpoolnum,  Columns.WORKERPOOLNUM );
                objectMapper.MapColumn( ref _execservicenum,  Columns.EXECSERVICENUM );
                objectMapper.MapColumn( ref _jobstatus,  Columns.JOBSTATUS );
                objectMapper.MapColumn( ref _jobpriority,  Columns.JOBPRIORITY );
                objectMapper.MapColumn( ref _latestexecutionstart,  Columns.LATESTEXECUTIONSTART );
                objectMapper.MapColumn( ref _latestexecutionend,  Columns.LATESTEXECUTIONEND );
                objectMapper.MapColumn( ref _nextexecutionstart,  Columns.NEXTEXECUTIONSTART );
                objectMapper.MapColumn( ref _lastheartbeat,  Columns.LASTHEARTBEAT );
                objectMapper.MapColumn( ref _pulseservicenum,  Columns.PULSESERVICENUM );
                objectMapper.MapColumn( ref _flags,  Columns.FLAGS );
                objectMapper.MapColumn( ref _deferjobstatus,  Columns.DEFERJOBSTATUS );
            }); 
        }

		/// <summary>
		/// Sets the old maxnum keyed primaries if not explicitly set
		/// </summary>
        public override void SetMaxnumKey(string dataSourceName)
		{
            // A key is generated only while the primary key is still zero. A caller that assigns
            // schedjobnum beforehand keeps that value, and calling this twice does not replace a
            // key already generated.
            if( this.schedjobnum == 0 )
			{
                // The legacy counter used is ScheduleJobNum. This is separate from the
                // schedulerschedule table, which uses ScheduleNum.
                // The assignment goes through the property setter, so the new key is recorded as a
                // change to the schedjobnum column.
                this.schedjobnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.ScheduleJobNum);
			}
		}

        /// <summary>
        /// Always false, so keys for this table come from the legacy maxnum path in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
		{
			get { return false; } 
		}
       

        /// <summary>
        ///  Return the Table Definition for this object
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Called by the static field initializer. The Columns class also reads _tableDef in its
        /// own static initializers, so this definition has to exist before those column descriptors
        /// are created.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition schedjobnum = new Meldanix.Data.ColumnDefinition("schedjobnum", Meldanix.Data.DataType.Integer);
            // Property must spell the private field name exactly, underscore included. A mismatch
            // breaks the link between this column and its backing field.
            schedjobnum.Property = "_schedjobnum";
            schedjobnum.IsPrimary = true;
            schedjobnum.IsIdentity = false;
            // Only the primary key has a non-zero MaxNumKey. The other columns use 0 and take no
            // part in legacy key generation.
            schedjobnum.MaxNumKey = 1014;

            Meldanix.Data.ColumnDefinition schedtasknum = new Meldanix.Data.ColumnDefinition("schedtasknum", Meldanix.Data.DataType.Integer);
            schedtasknum.Property = "_schedtasknum";
            schedtasknum.IsPrimary = false;
            schedtasknum.IsIdentity = false;
            schedtasknum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition schedulenum = new Meldanix.Data.ColumnDefinition("schedulenum", Meldanix.Data.DataType.Integer);
            schedulenum.Property = "_schedulenum";
            schedulenum.IsPrimary = false;
            schedulenum.IsIdentity = false;
            schedulenum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition workerpoolnum = new Meldanix.Data.ColumnDefinition("workerpoolnum", Meldanix.Data.DataType.Integer);
            workerpoolnum.Property = "_workerpoolnum";
            workerpoolnum.IsPrimary = false;
            workerpoolnum.IsIdentity = false;
            workerpoolnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition execservicenum = new Meldanix.Data.ColumnDefinition("execservicenum", Meldanix.Data.DataType.Integer);
            execservicenum.Property = "_execservicenum";
            execservicenum.IsPrimary = false;
            execservicenum.IsIdentity = false;
            execservicenum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition jobstatus = new Meldanix.Data.ColumnDefinition("jobstatus", Meldanix.Data.DataType.Integer);
            jobstatus.Property = "_jobstatus";
            jobstatus.IsPrimary = false;
            jobstatus.IsIdentity = false;
            jobstatus.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition jobpriority = new Meldanix.Data.ColumnDefinition("jobpriority", Meldanix.Data.DataType.Integer);
            jobpriority.Property = "_jobpriority";
            jobpriority.IsPrimary = false;
            jobpriority.IsIdentity = false;
            jobpriority.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition latestexecutionstart = new Meldanix.Data.ColumnDefinition("latestexecutionstart", Meldanix.Data.DataType.DateTime);
            latestexecutionstart.Property = "_latestexecutionstart";
            latestexecutionstart.IsPrimary = false;
            latestexecutionstart.IsIdentity = false;
            latestexecutionstart.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition latestexecutionend = new Meldanix.Data.ColumnDefinition("latestexecutionend", Meldanix.Data.DataType.DateTime);
            latestexecutionend.Property = "_latestexecutionend";
            latestexecutionend.IsPrimary = false;
            latestexecutionend.IsIdentity = false;
            latestexecutionend.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition nextexecutionstart = new Meldanix.Data.ColumnDefinition("nextexecutionstart", Meldanix.Data.DataType.DateTime);
            nextexecutionstart.Property = "_nextexecutionstart";
            nextexecutionstart.IsPrimary = false;
            nextexecutionstart.IsIdentity = false;
            nextexecutionstart.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition lastheartbeat = new Meldanix.Data.ColumnDefinition("lastheartbeat", Meldanix.Data.DataType.DateTime);
            lastheartbeat.Property = "_lastheartbeat";
            lastheartbeat.IsPrimary = false;
            lastheartbeat.IsIdentity = false;
            lastheartbeat.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition pulseservicenum = new Meldanix.Data.ColumnDefinition("pulseservicenum", Meldanix.Data.DataType.Integer);
            pulseservicenum.Property = "_pulseservicenum";
            pulseservicenum.IsPrimary = false;
            pulseservicenum.IsIdentity = false;
            pulseservicenum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition flags = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition deferjobstatus = new Meldanix.Data.ColumnDefinition("deferjobstatus", Meldanix.Data.DataType.Integer);
            deferjobstatus.Property = "_deferjobstatus";
            deferjobstatus.IsPrimary = false;
            deferjobstatus.IsIdentity = false;
            deferjobstatus.MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexArray_1 = new Meldanix.Data.IndexDefinition[3];
            // This unique index on the primary key is the only uniqueness rule declared on the
            // table. Two rows with the same key are rejected here.
            indexArray_1[0] = new Meldanix.Data.IndexDefinition("schedulerjob1", new Meldanix.Data.ColumnDefinition[] {schedjobnum}, Meldanix.Data.DbSpace.Scheduler);
            indexArray_1[0].IsUnique = true;
            // This is a non-unique index on the next start time, so many jobs can share the same
            // next execution time.
            indexArray_1[1] = new Meldanix.Data.IndexDefinition("schedulerjob2", new Meldanix.Data.ColumnDefinition[] {nextexecutionstart}, Meldanix.Data.DbSpace.Scheduler);
            // This composite index lists workerpoolnum before execservicenum. The column order in
            // this array is the order of the index.
            indexArray_1[2] = new Meldanix.Data.IndexDefinition("schedulerjob3", new Meldanix.Data.ColumnDefinition[] {workerpoolnum, execservicenum}, Meldanix.Data.DbSpace.Scheduler);
            // This order must match the Columns.All list and the order of MapColumn calls, so that
            // all three describe the same row layout.
            ColumnDefinition[] columns = {
                schedjobnum, 
                schedtasknum, 
                schedulenum, 
                workerpoolnum, 
                execservicenum, 
                jobstatus, 
                jobpriority, 
                latestexecutionstart, 
                latestexecutionend, 
                nextexecutionstart, 
                lastheartbeat, 
                pulseservicenum, 
                flags, 
                deferjobstatus
            };
            // The name, column list, indexes, space and owner passed here all have to agree with
            // TableName and the classes above.
            return new Meldanix.Data.TableDefinition("schedulerjob", columns, indexArray_1, Meldanix.Data.DbSpace.Scheduler, typeof(FenteLor.schedulerjob), "dranerel");
        }

        #endregion DataObject

        #region DataObject Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public schedulerjob() { }
        #endregion DataObject Constructors
    }
}
