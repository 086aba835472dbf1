/*
 * Reads and writes the scheduler's database rows (jobs, tasks, schedules, schedule items,
 * execution windows, services, worker pools and task history) through one DatabaseContext. Fixed
 * lookups are built once as static queries, and the arguments passed to Execute fill their Value
 * placeholders in order. Each row is wrapped in a domain object, and most wrappers receive the
 * same context. Every time stamp the class writes or compares is taken from the database clock in
 * UTC, not the local machine. Service-level methods move a service's jobs between statuses, and
 * GetDueJobs picks up orphaned and failed-below-threshold jobs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scheduler.Data
{
    /// <summary>
    /// Class to support scheduler data library methods
    /// </summary>
    internal class SchedulerDataAccess
    {
        #region Fields
        /// <summary>
        /// Every query runs on this context. It is also handed to most wrapper objects built from
        /// rows, so those wrappers work on the same context as this class.
        /// </summary>
        private readonly DatabaseContext _dbContext;
        /// <summary>
        /// This stays null when the DatabaseContext constructor is used. UpdateSchedulerService
        /// checks for that before reading the user from it.
        /// </summary>
        private readonly Session _session;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for SchedulerDataAccess that takes a session object as a parameter
        /// </summary>
        public SchedulerDataAccess( Session session )
        {
            // The context is opened on the session's own data source, so session has to be
            // non-null here. The session is kept so that service updates can be stamped with its
            // user.
            _dbContext = new DatabaseContext( session.DataSourceName );
            _session = session;
        }

        /// <summary>
        /// Constructor for SchedulerDataAccess that takes a DatabaseContext as a parameter
        /// </summary>
        public SchedulerDataAccess( DatabaseContext databaseContext )
        {
            // Only the context is set here, which leaves _session, and therefore Session, null.
            _dbContext = databaseContext;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Get the UserSecurity Session used by the scheduler service
        /// </summary>
        internal Session Session
        {
            get { return _session; }
        }
        #endregion

        #region GetSchedulerJob Methods

        /// <summary>
        /// Has a single Value placeholder, which is bound to the job number passed to Execute.
        /// </summary>
        private static readonly IQuery _getSchedulerJobForJobID = Select
            .From<schedulerjob>()
                .Where.Column( schedulerjob.Columns.SCHEDJOBNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Query to get the scheduler job with the given Scheduler Job Id
        /// </summary>
        internal SchedulerJob GetSchedulerJobForJobID( long jobid )
        {
            // Only the first row is used. An unknown job number gives null rather than an
            // exception.
            AggregateDataObject adoJob = _dbContext.Execute( _getSchedulerJobForJobID, jobid ).FirstOrDefault();
            if( adoJob == null )
            {
                return null;
            }
            return new SchedulerJob( _dbContext, adoJob.GetDataObject<schedulerjob>() );
        }

        /// <summary>
        /// Compares the argument with the task number column, so the long passed to
        /// GetSchedulerJobsForTaskID is matched against SCHEDTASKNUM.
        /// </summary>
        private static readonly IQuery _getSchedulerJobsForTaskID = Select.From<schedulerjob>()
            .Where.Column( schedulerjob.Columns.SCHEDTASKNUM ).Equals.Value
            .EndQuery;
        /// <summary>
        /// Query to get the scheduler jobs for the given Scheduler Task ID
        /// </summary>
        internal IEnumerable<SchedulerJob> GetSchedulerJobsForTaskID( long jobid )
        {
            // Select is deferred, so each enumeration of the returned sequence builds fresh
            // SchedulerJob wrappers from the query results.
            return _dbContext.Execute( _getSchedulerJobsForTaskID, jobid ).Select( x => new SchedulerJob( _dbContext, x.GetDataObject<schedulerjob>() ) );
        }

        /// <summary>
        /// Joins job to task on the task number and selects the columns of both tables, so one row
        /// carries the task belonging to the given job number.
        /// </summary>
        private static readonly IQuery _getSchedulerTaskForJobID = Select
            .Columns( schedulertask.Columns.All, schedulerjob.Columns.All )
            .From<schedulerjob>()
                .InnerJoin<schedulertask>()
                    .On.Column( schedulerjob.Columns.SCHEDTASKNUM ).Equals.Column( schedulertask.Columns.SCHEDTASKNUM )
                .Where.Column( schedulerjob.Columns.SCHEDJOBNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Query to get the scheduler task for the given Scheduler Job ID
        /// </summary>
        internal SchedulerTask GetSchedulerTaskForJobID( long jobid )
        {
            AggregateDataObject adoTask = _dbContext.Execute( _getSchedulerTaskForJobID, jobid ).FirstOrDefault();

            // Unlike the plain lookups, a job without a task counts as an error. Having no row
            // throws InvalidOperationException with the job id in the message.
            if( adoTask == null )
            {
                throw new InvalidOperationException( string.Format( "No Scheduler Task found for job id {0}", jobid ) );
            }

            // Only the schedulertask part of the joined row is wrapped. The job columns are not
            // used.
            return new SchedulerTask( _dbContext, adoTask.GetDataObject<schedulertask>() );
        }

        /// <summary>
        /// Joins job to schedule on the schedule number, so the result holds the schedule the job
        /// points at.
        /// </summary>
        private static readonly IQuery _getScheduleForJobID = Select.Columns( schedulerschedule.Columns.All, schedulerjob.Columns.All )
            .From<schedulerjob>()
                .InnerJoin<schedulerschedule>()
                    .On.Column( schedulerjob.Columns.SCHEDULENUM ).Equals.Column( schedulerschedule.Columns.SCHEDULENUM )
                .Where.Column( schedulerjob.Columns.SCHEDJOBNUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Query to get the Scheduler Schedule for the given Scheduler Job ID
        /// </summary>
        internal Schedule GetScheduleForJobID( long jobid )
        {
            AggregateDataObject adoSchedule = _dbContext.Execute( _getScheduleForJobID, jobid ).FirstOrDefault();
            // Throws when no joined row exists. This covers both an unknown job number and a job
            // whose schedule number matches no schedule row.
            if( adoSchedule == null )
            {
                throw new InvalidOperationException( string.Format( "No Schedule found for job id {0}", jobid ) );
            }
            return new Schedule( _dbContext, adoSchedule.GetDataObject<schedulerschedule>() );
        }

        private static readonly IQuery _getScheduleByID = Select
            .From<schedulerschedule>()
                .Where.Column( schedulerschedule.Columns.SCHEDULENUM ).Equals.Value
                .EndQuery;
        /// <summary>
        /// Query to get the Scheduler Schedule for the given Scheduler Schedule ID
        /// </summary>
        internal Schedule GetScheduleByID( long scheduleId )
        {
            var scheduleAdo = _dbContext.Execute( _getScheduleByID, scheduleId ).FirstOrDefault();
            // Both steps guard for a missing row. In that case this returns null, whereas
            // GetScheduleForJobID throws.
            schedulerschedule scheduleDo = scheduleAdo != null ? scheduleAdo.GetDataObject<schedulerschedule>() : null;

            return scheduleDo == null ? null : new Schedule( _dbContext, scheduleDo );
        }

        /// <summary>
        /// Selects a worker pool's jobs whose next start is at or before the cutoff and whose
        /// status is SCHEDULED, ORPHANED or FAILED_BELOW_THRESHOLD. Rows are sorted by earliest
        /// start first, and ties go to the higher priority. For example, jobs at 09:00 priority 1,
        /// 09:00 priority 5 and 08:30 priority 0 come back as 08:30, then 09:00/5, then 09:00/1.
        /// </summary>
        private static readonly IQuery _getDueJobs = Select
            .From<schedulerjob>()
            .Where.Column( schedulerjob.Columns.WORKERPOOLNUM ).Equals.Value.And.Column( schedulerjob.Columns.NEXTEXECUTIONSTART ).LessThanEquals.Value.And.BeginScope
                .Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.SCHEDULED )
            .Or.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.ORPHANED )
            .Or.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.FAILED_BELOW_THRESHOLD )
            .EndScope
            .OrderAscendingBy.Column( schedulerjob.Columns.NEXTEXECUTIONSTART )
            .OrderDescendingBy.Column( schedulerjob.Columns.JOBPRIORITY )
            .EndQuery;

        /// <summary>
        /// Query to get all due jobs for a given taskgroup (worker pool). This includes jobs in Scheduled, Orphaned, and Failed
        /// Below Threshold status
        /// </summary>
        /// <remarks>
        /// This query uses the Next Execution start date to determine when the job is due. However, because today's date is
        /// compared, it is possible that if the cutoff is set at 3 AM, an event might not be due again until tomorrow at 3 AM.
        /// (All events in this case must also be on a daily schedule, though; otherwise the next execution would be today).
        /// </remarks>
        internal IEnumerable<SchedulerJob> GetDueJobs( long taskGroupID )
        {
            // The cutoff is taken from the database clock in UTC, so whether a job is due does not
            // depend on the clock of the machine running the service.
            var now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            // Arguments follow the placeholder order: the worker pool number, then the cutoff.
            // Because the comparison is LessThanEquals, a job whose start equals the cutoff
            // exactly is included.
            return _dbContext.Execute( _getDueJobs, taskGroupID, now ).Select( x => new SchedulerJob( _dbContext, x.GetDataObject<schedulerjob>() ) );
        }

        private static readonly IQuery _getExecutingJobsForService = Select
            .From<schedulerjob>()
            .Where.Column( schedulerjob.Columns.EXECSERVICENUM ).Equals.Value.And.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.EXECUTING )
            .OrderAscendingBy.Column( schedulerjob.Columns.LATESTEXECUTIONSTART )
            .EndQuery;

        /// <summary>
        /// Inner-joins each job to lockkeys where the key number equals the job number, limited to
        /// scheduler-job lock keys. A job with no such lock row is left out.
        /// </summary>
        private static readonly IQuery _getAllLockedJobsForService = Select
            .From<schedulerjob>().InnerJoin<lockkeys>().On.Column( schedulerjob.Columns.SCHEDJOBNUM ).Equals.Column( lockkeys.Columns.KEYNUM )
            .Where.Column( schedulerjob.Columns.EXECSERVICENUM ).Equals.Value.And.Column( lockkeys.Columns.KEYKEYTYPE ).Equals.ConstantValue( LockType.KeyType_LOCK_SCHEDULER_JOB )
            .EndQuery;

        private static readonly IQuery _getJobsExecutingOnSpecificServer = Select
            .Columns( schedulerservice.Columns.All, schedulerjob.Columns.All )
            .From<schedulerjob>()
                .InnerJoin<schedulerservice>()
                    .On.Column( schedulerjob.Columns.EXECSERVICENUM ).Equals.Column( schedulerservice.Columns.SCHEDSERVICENUM )
                .Where.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.EXECUTING )
                .OrderAscendingBy.Column( schedulerjob.Columns.LATESTEXECUTIONSTART )
            .EndQuery;

        /// <summary>
        /// Query to get all the locked scheduler jobs for the given service
        /// </summary>
        internal IEnumerable<SchedulerJob> GetAllLockedJobsForService( long serviceid )
        {
            // The results are copied into a list, so the query runs once here and callers can
            // enumerate the result repeatedly. A job with several matching lock rows appears once
            // per row.
            List<SchedulerJob> joblist = new List<SchedulerJob>();
            foreach( AggregateDataObject schedulerJob in _dbContext.Execute( _getAllLockedJobsForService, serviceid ) )
            {
                var job = new SchedulerJob( _dbContext, schedulerJob.GetDataObject<schedulerjob>() );
                joblist.Add( job );
            }

            return joblist;
        }

        #endregion

        #region Update Methods

        /// <summary>
        /// The SET values come before the WHERE values, so Execute receives the end time first and
        /// then the service number.
        /// </summary>
        private static readonly IModifierQuery<schedulerjob> _updateExecutingJobsForService = Update<schedulerjob>
            .Set
                .Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.ORPHANED )
                .Column( schedulerjob.Columns.LATESTEXECUTIONEND ).Equals.Value
            .Where.Column( schedulerjob.Columns.EXECSERVICENUM ).Equals.Value.And.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.EXECUTING )
            .EndQuery;

        /// <summary>
        /// Query to mark the executing jobs of the given service as orphaned
        /// </summary>
        internal long UpdateExecutingJobsForService( long serviceid )
        {
            // Only jobs still EXECUTING on this service change. Once they are ORPHANED they match
            // GetDueJobs again when their pool and next start qualify. The returned long is the
            // count reported by Execute.
            var now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            return _dbContext.Execute( _updateExecutingJobsForService, now, serviceid );
        }

        /// <summary>
        /// The scope groups the two statuses, so the service number must match in both cases rather
        /// than binding to only the first status.
        /// </summary>
        private static readonly IQuery _getDisablingAndCancellingJobsForService = Select
            .From<schedulerjob>()
            .Where
                .Column( schedulerjob.Columns.EXECSERVICENUM ).Equals.Value.And.BeginScope
                    .Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.DISABLING )
                    .Or.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.CANCELLING )
                .EndScope
            .EndQuery;

        /// <summary>
        /// Cancelling jobs become FAILED_BELOW_THRESHOLD, which is one of the statuses GetDueJobs
        /// selects. A cancelled run is therefore due again rather than stopped for good.
        /// </summary>
        private static readonly IModifierQuery<schedulerjob> _updateCancellingJobsForService = Update<schedulerjob>
            .Set
            .Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.FAILED_BELOW_THRESHOLD )
            .Column( schedulerjob.Columns.LATESTEXECUTIONEND ).Equals.Value
            .Where.Column( schedulerjob.Columns.EXECSERVICENUM ).Equals.Value.And.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.CANCELLING )
            .EndQuery;

        /// <summary>
        /// Disabling jobs become DISABLED. GetDueJobs does not select that status, so these jobs
        /// stop being picked up.
        /// </summary>
        private static readonly IModifierQuery<schedulerjob> _updateDisablingJobsForService = Update<schedulerjob>
            .Set
            .Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.DISABLED )
            .Column( schedulerjob.Columns.LATESTEXECUTIONEND ).Equals.Value
            .Where.Column( schedulerjob.Columns.EXECSERVICENUM ).Equals.Value.And.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.DISABLING )
            .EndQuery;

        /// <summary>
        /// Query to get the disabling and cancelling jobs for the given service
        /// </summary>
        internal IEnumerable<SchedulerJob> GetDisablingAndCancellingJobsForService( long serviceid )
        {
            return _dbContext.Execute( _getDisablingAndCancellingJobsForService, serviceid ).Select( x => new SchedulerJob( _dbContext, x.GetDataObject<schedulerjob>() ) );
        }

        internal long UpdateCancellingJobsForService( long serviceid )
        {
            // Stamps the end time from the database clock. Only rows still CANCELLING for this
            // service change, so a repeated call after all are moved returns zero.
            var now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            return _dbContext.Execute( _updateCancellingJobsForService, now, serviceid );
        }

        internal long UpdateDisablingJobsForService( long serviceid )
        {
            // Works the same way for DISABLING rows, passing the end time first and the service
            // number second to match the placeholder order.
            var now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            return _dbContext.Execute( _updateDisablingJobsForService, now, serviceid );
        }
        #endregion

        #region Delete methods

        /// <summary>
        /// Removes this service's INACTIVE jobs. Jobs in any other status, and jobs of other
        /// services, stay in place.
        /// </summary>
        private static readonly IModifierQuery<schedulerjob> _deleteInactiveJobsForService = Delete<schedulerjob>
            .Where.Column( schedulerjob.Columns.EXECSERVICENUM ).Equals.Value.And.Column( schedulerjob.Columns.JOBSTATUS ).Equals.ConstantValue( JobStatus.INACTIVE )
            .EndQuery;

        internal long DeleteInactiveJobsForService( long serviceid )
        {
            return _dbContext.Execute( _deleteInactiveJobsForService, serviceid );
        }

        #endregion

        #region Get method for Execution Window

        /// <summary>
        /// Window items for a template come back ordered by their start, earliest first.
        /// </summary>
        private static readonly IQuery _getExecutionWindowItemsForTemplateID = Select.From<schedexecutionwindow>()
            .Where.Column( schedexecutionwindow.Columns.EXECWINDTEMPLNUM ).Equals.Value
            .OrderAscendingBy.Column( schedexecutionwindow.Columns.SCHEDEXECUTIONSTART )
            .EndQuery;

        /// <summary>
        /// Query to get a collection of ExecutionWindowItems for a given template ID
        /// </summary>
        /// <remarks>
        /// Not null is returned even if no windowItems are returned from the query
        /// </remarks>
        internal IEnumerable<ExecutionWindowItem> GetExecutionWindowItemsForTemplateID( long templateid )
        {
            // ExecutionWindowItem is built from the row alone, without the context, unlike most
            // other wrappers in this class.
            return _dbContext.Execute( _getExecutionWindowItemsForTemplateID, templateid ).Select( x => new ExecutionWindowItem( x.GetDataObject<schedexecutionwindow>() ) );
        }

        private static readonly IQuery _getExecutionWindowTemplateByTemplateID = Select.From<schedexecwindtemplate>()
            .Where.Column( schedexecwindtemplate.Columns.EXECWINDTEMPLNUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query to get the Execution Window Template with the given template ID
        /// </summary>
        internal ExecutionWindowTemplate GetExecutionWindowTemplate( long templateid )
        {
            AggregateDataObject adoTemplate = _dbContext.Execute( _getExecutionWindowTemplateByTemplateID, templateid ).FirstOrDefault();
            // An unknown template id gives null. Otherwise the template is wrapped together with
            // the shared context.
            return adoTemplate == null ? null : new ExecutionWindowTemplate( _dbContext, adoTemplate.GetDataObject<schedexecwindtemplate>() );
        }
        #endregion

        #region Update Methods SchedulerJob
        /// <summary>
        /// Method to update a schedulerjob with a given job
        /// </summary>
        internal bool UpdateSchedulerJob( SchedulerJob job )
        {
            Guard.VerifyArgumentNotNull( job, nameof( job ) );
            // The query is built on every call because the SET clause binds this particular job's
            // data object. Every column is written from it, and the WHERE placeholder takes
            // job.ID.
            IModifierQuery query = Update<schedulerjob>.Set.DataObject( job.DataObject )
                .Where.Column( schedulerjob.Columns.SCHEDJOBNUM ).Equals.Value
                .EndQuery;
            // Returns false when no row has that job number, and true when at least one row was
            // updated.
            return _dbContext.Execute( query, job.ID ) != 0;
        }

        /// <summary>
        /// Method to delete a schedulerjob with a given job
        /// </summary>
        internal bool DeleteSchedulerJob( SchedulerJob job )
        {
            Guard.VerifyArgumentNotNull( job, nameof( job ) );
            // The delete matches on the job number alone, so the job's other values play no part
            // in which row is removed.
            IModifierQuery query = Delete<schedulerjob>.Where.Column( schedulerjob.Columns.SCHEDJOBNUM )
                .Equals.Value
                .EndQuery;
            // Returns false when no row with that number existed.
            return _dbContext.Execute( query, job.ID ) != 0;
        }
        #endregion

        #region Methods for Histories
        /// <summary>
        /// Inserts an entry into the scheduler task history table and returns whether the insert succeeded.
        /// </summary>
        internal bool CreateSchedulerTaskHistoryEntry( SchedulerTaskHistory entry )
        {
            Guard.VerifyArgumentNotNull( entry, nameof( entry ) );

            // Returns Insert's result directly, with no read-back of the stored row.
            return _dbContext.Insert( entry.DataObject, false );
        }
        internal bool UpdateSchedulerTaskHistoryEntry( SchedulerTaskHistory entry )
        {
            Guard.VerifyArgumentNotNull( entry, nameof( entry ) );
            // Whole-row update keyed by the entry's ID. It returns false when no history row has
            // that number.
            IModifierQuery query = Update<schedulertaskhistory>.Set.DataObject( entry.DataObject )
                .Where.Column( schedulertaskhistory.Columns.STHISTENTRYNUM ).Equals.Value
                .EndQuery;

            return _dbContext.Execute( query, entry.ID ) != 0;
        }
        #endregion

        #region Methods for Scheduler Task

        /// <summary>
        /// Selects a task directly by its task number, without going through a job.
        /// </summary>
        private static readonly IQuery _getSchedulerTaskForTaskID = Select
    .From<schedulertask>()
        .Where.Column( schedulertask.Columns.SCHEDTASKNUM ).Equals.Value
        .EndQuery;

        internal SchedulerTask GetSchedulerTask( long taskid )
        {
            AggregateDataObject adoTask = _dbContext.Execute( _getSchedulerTaskForTaskID, taskid ).FirstOrDefault();
            // Returns null for an unknown task, unlike GetSchedulerTaskForJobID, which throws.
            return adoTask == null ? null : new SchedulerTask( _dbContext, adoTask.GetDataObject<schedulertask>() );
        }
        #endregion

        #region Methods for Task Services

        /// <summary>
        /// All four columns must match exactly, so a service is identified by its name, domain,
        /// server and data source name together.
        /// </summary>
        private static readonly IQuery _getSchedulerService = Select
            .From<schedulerservice>()
            .Where.Column( schedulerservice.Columns.SCHEDSERVICENAME ).Equals.Value
            .And.Column( schedulerservice.Columns.DOMAIN ).Equals.Value
            .And.Column( schedulerservice.Columns.SERVERNAME ).Equals.Value
            .And.Column( schedulerservice.Columns.ODBCNAME ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query to get the Scheduler Service with the given ODBC Name, Domain, Server Name and Service Name
        /// </summary>
        public SchedulerService GetSchedulerService(
            string servicename,
            string domain,
            string servername,
            string servicedatasourcename )
        {
            Guard.StringIsNotNullOrEmpty( servicename, nameof( servicename ) );
            Guard.StringIsNotNullOrEmpty( domain, nameof( domain ) );
            Guard.StringIsNotNullOrEmpty( servicename, nameof( servername ) );
            Guard.StringIsNotNullOrEmpty( servicedatasourcename, nameof( servicedatasourcename ) );

            // The arguments go in placeholder order: service name, domain, server name, data
            // source name. Having no matching row returns null.
            AggregateDataObject adoService = _dbContext.Execute( _getSchedulerService, servicename, domain, servername, servicedatasourcename ).FirstOrDefault();
            return adoService == null
                ? null
                : new SchedulerService( _dbContext, adoService.GetDataObject<schedulerservice>() );
        }

        internal bool InsertSchedulerService( SchedulerService schedulerservice )
        {
            Guard.VerifyArgumentNotNull( schedulerservice, nameof( schedulerservice ) );

            // The heartbeat is stamped from the database clock before the insert, so a newly
            // registered service already counts as active in GetActiveServicesForTaskGroup for the
            // caller's interval.
            schedulerservice.Heartbeat = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            return _dbContext.Insert( schedulerservice.DataObject, false );
        }

        /// <summary>
        /// Update a scheduler service
        /// </summary>
        internal long UpdateSchedulerService( SchedulerService schedulerservice )
        {
            Guard.VerifyArgumentNotNull( schedulerservice, nameof( schedulerservice ) );

            // Each update refreshes the heartbeat, which keeps the service inside the active
            // window that GetActiveServicesForTaskGroup checks.
            schedulerservice.Heartbeat = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;

            // A Session exists only when the session constructor was used. Otherwise the stored
            // user id is left as the data object already holds it.
            if( Session != null )
            {
                schedulerservice.UserId = Session.User.ID;
            }

            // Writes the whole data object and returns the long that Update reports.
            return _dbContext.Update( schedulerservice.DataObject );
        }

        #endregion

        #region Methods for Schedule Item

        /// <summary>
        /// Matches items by schedule number. The item type is resolved afterwards, item by item.
        /// </summary>
        private static readonly IQuery _getScheduleItemsForSchedule = Select.From<scheduleitem>()
            .Where.Column( scheduleitem.Columns.SCHEDULENUM ).Equals.Value
            .EndQuery;

        internal IEnumerable<ScheduleItem> GetScheduleItemsForSchedule( long scheduleid )
        {
            IEnumerable<AggregateDataObject> scheduleItemCollection = _dbContext.Execute( _getScheduleItemsForSchedule, scheduleid );
            List<ScheduleItem> scheduleItemList = new List<ScheduleItem>();

            foreach( AggregateDataObject scheduleItem in scheduleItemCollection )
            {
                ScheduleItem schItem = new ScheduleItem(scheduleItem.GetDataObject<scheduleitem>());
                
                Type classtype;
                // The item's ScheduleType picks a concrete class from the map. An unknown type is
                // logged as a warning and skipped, so the list can be shorter than the number of
                // rows read.
                if( !ScheduleItem._scheduleTypeClasses.TryGetValue( schItem.ScheduleType, out classtype ) )
                {
                    Utilities.Log( Microsoft.Extensions.Logging.LogLevel.Warning, "Schedule ID {0}: invalid Item type {1}", schItem.ScheduleID, schItem.ScheduleType );
                    continue;
                }
                // The base item is passed to the constructor of the mapped type, and the resulting
                // object replaces the base item in the list.
                schItem = Activator.CreateInstance( classtype, new object[ ] { schItem } ) as ScheduleItem;
                scheduleItemList.Add( schItem );
            }
            // The result is a filled list rather than a deferred sequence, so the type lookup runs
            // only once per row.
            return scheduleItemList;
        }

        #endregion

        #region Methods for Scheduler Job
        /// <summary>
        /// Insert a SchedulerJob's DataObject into the database
        /// </summary>
        internal bool CreateSchedulerJob( SchedulerJob job )
        {
            Guard.VerifyArgumentNotNull( job, nameof( job ) );
            return _dbContext.Insert( job.DataObject, false );
        }
        #endregion

        #region Job Heartbeat Methods

        /// <summary>
        /// The WHERE clause filters on worker pool only. Every job in the pool gets the new
        /// heartbeat and this service's number as its pulse service, whichever service runs it.
        /// </summary>
        private static readonly IModifierQuery<schedulerjob> _updateSchedulerJobHeartbeat = Update<schedulerjob>
            .Set.Column( schedulerjob.Columns.LASTHEARTBEAT ).Equals.Value
            .Column( schedulerjob.Columns.PULSESERVICENUM ).Equals.Value
            .Where.Column( schedulerjob.Columns.WORKERPOOLNUM ).Equals.Value
            .EndQuery;

        internal long UpdateSchedulerJobsHeartbeats( long serviceid, long workerpoolid )
        {
            // The timestamp comes from the database clock, and the arguments follow placeholder
            // order: heartbeat, service number, then worker pool number.
            DateTime now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            return _dbContext.Execute( _updateSchedulerJobHeartbeat, now, serviceid, workerpoolid );
        }

        #endregion

        #region Methods for Worker Pool

        /// <summary>
        /// Looks up a worker pool by name. Only the first matching row is used by
        /// GetTaskGroupByName.
        /// </summary>
        private static readonly IQuery _getTaskGroupByName = Select.From<schedulerworkerpool>()
            .Where.Column( schedulerworkerpool.Columns.WORKERPOOLNAME ).Equals.Value
            .EndQuery;

        private static readonly IQuery _getTaskGroupByID = Select.From<schedulerworkerpool>()
            .Where.Column( schedulerworkerpool.Columns.WORKERPOOLNUM ).Equals.Value
            .EndQuery;

        internal TaskGroup GetTaskGroupByID( long taskgroupid )
        {
            AggregateDataObject adoTaskGroup = _dbContext.Execute( _getTaskGroupByID, taskgroupid ).FirstOrDefault();
            // An unknown id gives null. TaskGroup is built from the row alone, without the
            // context.
            return adoTaskGroup == null ? null : new TaskGroup( adoTaskGroup.GetDataObject<schedulerworkerpool>() );
        }

        internal TaskGroup GetTaskGroupByName( string taskgroupname )
        {
            AggregateDataObject adoTaskGroup = _dbContext.Execute( _getTaskGroupByName, taskgroupname ).FirstOrDefault();
            return adoTaskGroup == null ? null : new TaskGroup( adoTaskGroup.GetDataObject<schedulerworkerpool>() );
        }

        /// <summary>
        /// Creates a task group and returns the the created configuration object
        /// </summary>
        internal TaskGroup CreateTaskGroup( string taskgroupname )
        {
            // Only the name is set before the insert. Any other columns keep the data object's
            // defaults.
            schedulerworkerpool dataobject = new schedulerworkerpool { workerpoolname = taskgroupname };
            // A failed insert returns null. Otherwise the same data object that was inserted is
            // wrapped.
            if( !_dbContext.Insert( dataobject, false ) )
            {
                return null;
            }
            return new TaskGroup( dataobject );
        }

        /// <summary>
        /// The heartbeat test is strictly greater than the cutoff, so a service exactly on the
        /// boundary is not counted as active.
        /// </summary>
        private static readonly IQuery _getActiveServicesForTaskGroup = Select.From<schedulerservice>()
            .Where.Column( schedulerservice.Columns.WORKERPOOLNUM ).Equals.Value
                .And.Column( schedulerservice.Columns.LASTHEARTBEAT ).GreaterThan.Value
            .EndQuery;

        /// <summary>
        /// Get all services that have a heartbeat within a specified interval, indicating that they are active.
        /// </summary>
        internal IEnumerable<SchedulerService> GetActiveServicesForTaskGroup( long workerpoolid, TimeSpan interval )
        {
            // The cutoff is the database's UTC now minus the interval. For example, at 12:00:00
            // with a 30-second interval, services in the pool whose last heartbeat is after
            // 11:59:30 are returned, and one at exactly 11:59:30 is not.
            return _dbContext.Execute( _getActiveServicesForTaskGroup, 
                workerpoolid,
                _dbContext.GetDatabaseDateTimeOffset().UtcDateTime - interval
            ).Select( x => new SchedulerService( _dbContext, x.GetDataObject<schedulerservice>() ) );
        }

        #endregion

    }

}
