using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// The run state of one job of a task (one schedule of it): when it last ran, when it runs
    /// next, and where. The service is null for a user who may not see service names.
    /// </summary>
    public class TaskRuntimeInfo {
        public TaskRuntimeInfo(schedulerservice service, schedulerschedule schedule, schedulerworkerpool taskGroup, schedulerjob job, bool isMonitored) {
            if (job == null) {
                throw new ArgumentNullException(nameof(job));
            }
            JobID = job.schedjobnum;
            ScheduleID = job.schedulenum;
            TaskGroupID = job.workerpoolnum;
            JobStatus = (JobStatus)job.jobstatus;
            LastExecutionStart = job.latestexecutionstart;
            LastExecutionEnd = job.latestexecutionend;
            NextExecution = job.nextexecutionstart;
            ServiceName = service == null ? string.Empty : service.schedservicename;
            ScheduleName = schedule == null ? string.Empty : schedule.schedulename;
            TaskGroupName = taskGroup == null ? string.Empty : taskGroup.workerpoolname;
            IsMonitored = isMonitored;
        }

        public long JobID { get; }
        public long ScheduleID { get; }
        public string ScheduleName { get; }
        public long TaskGroupID { get; }
        public string TaskGroupName { get; }
        public string ServiceName { get; }
        public JobStatus JobStatus { get; }
        /// <summary>Start of the last run, in UTC; the empty date when it never ran.</summary>
        public DateTime LastExecutionStart { get; }
        /// <summary>End of the last run, in UTC; the empty date while it runs or when it never ran.</summary>
        public DateTime LastExecutionEnd { get; }
        /// <summary>Start of the next run, in UTC.</summary>
        public DateTime NextExecution { get; }
        /// <summary>False when the job's service has not sent a heartbeat for too long.</summary>
        public bool IsMonitored { get; }
    }
}
