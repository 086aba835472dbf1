using Schema = FenteLor;
using Meldanix.Data;
using Meldanix.Types;
using System;
using System.Net.NetworkInformation;

// ReSharper disable once CheckNamespace
namespace Meldanix.Core.Scheduler
{
    using System.Collections.Generic;
    using Common.Core.Scheduler.Flags;
    using Meldanix.Core.Scheduler.Flags;
    using Common;
    using Meldanix.Core.AdvancedAdmin.Common;
    using Meldanix.Core.Scheduler.Data;
    using Microsoft.Extensions.Logging;
    using SchemaSchedulerService = Schema.schedulerservice;

    /// <summary>
    /// Describes a service owning a task group
    /// </summary>
    public class SchedulerService : IEquatable<SchedulerService>
    {
        private readonly DatabaseContext _dbContext;
        private bool? _institutional;

        /// <summary>
        /// Create a new Scheduler Service 
        /// </summary>
        /// <param name="session">Session information that identifies the calling user</param>
        /// <param name="servicename">Service Name (in this data source)</param>
        /// <param name="taskgroupid">Primary Task Group ID claimed by this service (in this data source)</param>
        /// <param name="servicedatasourcename">Service Data Source Name - task group executed in this data source</param>
        /// <param name="institution">Institution for an institutional data source (or null for a non-institutional data source)</param>
        /// <param name="service">(out) The newly created service (if successful)</param>
        /// <returns>True if successful</returns>
        public static bool TryCreateSchedulerService(Session session, string servicename, long taskgroupid, string servicedatasourcename, long institution, out SchedulerService service)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrEmpty(servicename, nameof(servicename));
            Guard.StringIsNotNullOrEmpty(servicedatasourcename, nameof(servicedatasourcename));
            var props = IPGlobalProperties.GetIPGlobalProperties();
            // An empty domain name, such as on a host outside any domain, falls back to the host
            // name, so the domain check in the constructor still passes.
            service = new SchedulerService(
                session, servicename, props.HostName,
                string.IsNullOrEmpty(props.DomainName) ? props.HostName : props.DomainName,
                taskgroupid, servicedatasourcename, institution);
            SchedulerDataAccess access = new SchedulerDataAccess(session);
            // The out parameter is already assigned before the insert, so the caller receives the
            // service object even when this returns false.
            return access.InsertSchedulerService(service);
        }

        /// <summary>
        /// Enumerate the running services for a task group 
        /// </summary>
        /// <remarks>Used for validating the sure assignment rules: that a particular Task Group is only serviced by one service at a time</remarks>
        /// <param name="context">Data Source context</param>
        /// <param name="taskgroupid">Primary Task Group ID claimed by this service (in this data source)</param>
        /// <param name="timespan">Maximum amount of heartbeat time to use to determine if a service is "running"</param>
        /// <returns>The set of running services</returns>
        internal static IEnumerable<SchedulerService> GetActiveServicesForTaskGroup(DatabaseContext context,
            long taskgroupid, TimeSpan timespan)
        {
            Guard.VerifyArgumentNotNull(context, nameof(context));
            SchedulerDataAccess da = new SchedulerDataAccess(context);
            // A service counts as running when its last heartbeat falls within the given timespan.
            return da.GetActiveServicesForTaskGroup(taskgroupid, timespan);
        }

        private readonly object _lock = new object();
        private SchemaSchedulerService dataObject = new SchemaSchedulerService();

        /// <summary>
        /// Builds an instance around a row that already exists, with the context it was read
        /// through.
        /// </summary>
        internal SchedulerService(DatabaseContext context, SchemaSchedulerService dataobject)
        {
            Guard.VerifyArgumentNotNull(context, nameof(context));
            Guard.VerifyArgumentNotNull(dataobject, nameof(dataobject));
            dataObject = dataobject;
            _dbContext = context;
            // A service loaded from an existing row takes both data source names from the context
            // it was read through.
            DataSourceName = ServiceDataSourceName = context.DataSourceName;
        }

        /// <summary>
        /// Builds a new, not yet inserted service; its ID stays at the data object's default until
        /// the insert assigns it.
        /// </summary>
        internal SchedulerService(Session session, string servicename,
            string servername, string domain, long taskgroupid, string servicedatasourcename, long institution)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrEmpty(servicename, nameof(servicename));
            Guard.StringIsNotNullOrEmpty(servicename, nameof(servername));
            Guard.StringIsNotNullOrEmpty(domain, nameof(domain));
            Guard.StringIsNotNullOrEmpty(servicedatasourcename, nameof(servicedatasourcename));
            ServiceName = servicename;
            ServerName = servername;
            Domain = domain;
            DataSourceName = ServiceDataSourceName = servicedatasourcename;
            _dbContext = new DatabaseContext(servicedatasourcename);
            TaskGroupID = taskgroupid;
            // The Institution setter reads system properties through _dbContext, so _dbContext
            // must be assigned above before this line runs.
            Institution = institution;

            UserId = session.User.ID;
        }

        /// <summary>
        /// Get the Data Object
        /// </summary>
        public SchemaSchedulerService DataObject => dataObject;

        public string DataSourceName { get; set; }

        /// <summary>
        /// Gets the service identifier
        /// </summary>
        public long ID => dataObject.schedservicenum;

        /// <summary>
        /// Gets the service name
        /// </summary>
        public string ServiceName
        {
            // The name, server, domain and data source properties all read and write the data
            // object directly, so it always holds the current values for insert and update.
            get => dataObject.schedservicename;
            private set => dataObject.schedservicename = value;
        }

        /// <summary>
        /// Gets the server name
        /// </summary>
        public string ServerName
        {
            get => dataObject.servername;
            private set => dataObject.servername = value;
        }

        /// <summary>
        /// Gets the domain name
        /// </summary>
        public string Domain
        {
            get => dataObject.domain;
            private set => dataObject.domain = value;
        }

        /// <summary>
        /// Gets or sets the primary task group managed by this service
        /// </summary>
        public long TaskGroupID
        {
            // The task group is stored in the data object's workerpoolnum field.
            get => dataObject.workerpoolnum;
            set => dataObject.workerpoolnum = value;
        }

        /// <summary>
        /// Gets the odbc name
        /// </summary>
        public string ServiceDataSourceName
        {
            // The data source name is stored in the data object's odbcname field.
            get => dataObject.odbcname;
            private set => dataObject.odbcname = value;
        }

        /// <summary>
        /// Gets or sets the heartbeat time of this service
        /// </summary>
        public DateTime Heartbeat
        {
            get => dataObject.lastheartbeat;
            set => dataObject.lastheartbeat = value;
        }

        /// <summary>
        /// Gets the OnBase user id associated with this service
        /// </summary>
        public long UserId
        {
            get => dataObject.usernum;
            set => dataObject.usernum = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this service has been marked for deactivation by the administrator
        /// This will trigger a service stop
        /// This will turn off Immediate Mode Jobs assigned to this service, but the jobs will remain active and will be reassigned
        /// at the next check-in
        /// Scheduled Jobs will abort if long-running; otherwise they are considered to be valid until the next expected occurrence
        /// </summary>
        public bool Deactivated
        {
            // Deactivation is one bit in the shared flags field. Setting it keeps the other bits,
            // such as the institutional flag, as they are.
            get => dataObject.flags.IsFlagSet(SchedulerServiceFlags.SCHEDULER_SERVICE_FLAG_DEACTIVATED);
            set => dataObject.flags =
                dataObject.flags.SetFlag(SchedulerServiceFlags.SCHEDULER_SERVICE_FLAG_DEACTIVATED, value);
        }

        private bool isInstitutional
        {
            get
            {
                // Double-checked lazy load. The unlocked read skips the lock once the value is
                // cached. The second check inside the lock stops two threads from both querying
                // the system properties.
                if (_institutional.HasValue) return _institutional.Value;
                lock (_lock)
                {
                    if (_institutional != null) return _institutional.Value;
                    // The institution level is read once per instance from this service's own data
                    // source. A later change to the data source's institution level is not seen by
                    // this instance.
                    SystemProperties props = SystemProperties.GetSystemProperties(_dbContext.DataSourceName);
                    _institutional = props.InstitutionLevel != InstitutionLevel.NonInstitutional;
                    // The institutional flag is written into the data object's flags only as a
                    // side effect of this first evaluation. Flags saved before Institution or this
                    // property is read will not carry the institutional bit.
                    dataObject.flags =
                        dataObject.flags.SetFlag(SchedulerServiceFlags.SCHEDULER_SERVICE_FLAG_INSTITUTIONAL,
                            _institutional.Value);
                }

                return _institutional.Value;
            }
        }

        /// <summary>
        /// Gets or sets the treatment "type" or "service level" with which this service is associate
        /// </summary>
        public long Institution
        {
            // A non-institutional system always reports 0, whatever value is stored in the data
            // object.
            get => !isInstitutional ? 0 : dataObject.institution;
            set
            {
                // On a non-institutional system only 0 is accepted. On an institutional system any
                // value of 0 or more is accepted. Anything else throws before the data object is
                // touched.
                if (!isInstitutional && value != 0)
                    throw new ApplicationException($"Can't set Institution={value} for non-institutional system");
                if (isInstitutional && value < 0)
                    throw new ApplicationException($"Can't set Institution={value} for institutional system");
                dataObject.institution = value;
            }
        }

        /// <summary>
        /// Equally Equality
        /// </summary>
        public bool Equals(SchedulerService other)
        {
            // Identity is the service number alone. Names, host and task group are not compared,
            // so two instances loaded separately for the same row are equal.
            return other != null && ID.Equals(other.ID);
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            return $@"{ID} Service '{ServiceName}': Data Source '{ServiceDataSourceName}' (Server '{ServerName}' Domain '{Domain}' Pool {TaskGroupID})";
        }

        /// <summary>
        /// Update database from memory
        /// </summary>
        /// <param name="session">Session with System ownership rights</param>
        /// <returns>True if success</returns>
        public bool UpdateDatabase(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            SchedulerDataAccess da = new SchedulerDataAccess(session);
            // Succeeds only when exactly one row is updated. No matching row, for example an ID
            // that was never inserted, returns false, and so would more than one row.
            return da.UpdateSchedulerService(this) == 1;
        }

        /// <summary>
        /// Update database from memory
        /// </summary>
        /// <returns>True if success</returns>
        public bool UpdateDatabase()
        {
            // Opens a fresh context on the service's data source instead of reusing _dbContext or
            // a caller's session.
            SchedulerDataAccess da = new SchedulerDataAccess(new DatabaseContext(ServiceDataSourceName));
            return da.UpdateSchedulerService(this) == 1;
        }

        /// <summary>
        /// Update jobs that are considered to be orphaned due to this service having previously terminated before acting upon an edit 
        /// </summary>
        /// <returns>The number of jobs that were updated</returns>
        public long UpdateOrphanedJobs()
        {
            // All four steps below run against the same context, in this order: executing,
            // cancelling, disabling, then deleting inactive jobs.
            SchedulerDataAccess access = new SchedulerDataAccess(_dbContext);
            var executing = access.UpdateExecutingJobsForService(ID);
            // Each count is logged only when non-zero, so an idle restart writes nothing.
            if (executing > 0) Utilities.Log(LogLevel.Trace,
                "{0}: Updated {1} Orphaned Jobs", ToString(), executing);
            var cancelling = access.UpdateCancellingJobsForService(ID);
            if (cancelling > 0) Utilities.Log(LogLevel.Trace,
                "{0}: Updated {1} Canceled Jobs", ToString(), cancelling);
            var disabling = access.UpdateDisablingJobsForService(ID);
            if (disabling > 0) Utilities.Log(LogLevel.Trace,
                "{0}: Updated {1} Disabled Jobs", ToString(), disabling);
            var deleted = access.DeleteInactiveJobsForService(ID);
            if (deleted > 0) Utilities.Log(LogLevel.Trace,
                "{0}: Deleted {1} Inactive Jobs", ToString(), deleted);
            // The total counts cancelling, disabling and deleted jobs. For example 2 cancelled, 1
            // disabled and 3 deleted returns 6; the executing count is only logged.
            return cancelling + disabling + deleted;
        }

        /// <summary>
        /// Gets the scheduler jobs that are disabling or cancelling
        /// </summary>
        public IEnumerable<SchedulerJob> GetDisablingAndCancellingJobs()
        {
            // The query is scoped to this service's ID through its own context.
            SchedulerDataAccess da = new SchedulerDataAccess(_dbContext);
            return da.GetDisablingAndCancellingJobsForService(ID);
        }

        /// <summary>
        /// Gets all locked jobs
        /// </summary>
        public IEnumerable<SchedulerJob> GetAllLockedJobs()
        {
            // Returns only locked jobs owned by this service's ID.
            SchedulerDataAccess da = new SchedulerDataAccess(_dbContext);
            return da.GetAllLockedJobsForService(ID);
        }
    }
}
