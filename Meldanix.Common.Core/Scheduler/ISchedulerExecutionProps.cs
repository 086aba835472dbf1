using System;

namespace Meldanix.Common.Core.Scheduler {
    public interface ISchedulerExecutionProps {
        object MaxPauseBetweenJobsMilliSec { get; set; }
        object RetryIntervalMilliSec { get; set; }
        int MaxSimultaneousJobs { get; set; }
        bool AllowAnySystemJobs { get; set; }
        object MaxSimultaneousSystemJobs { get; set; }
        object PauseIfNoDueJobsMilliSec { get; set; }
        object MinPauseBetweenJobsMilliSec { get; set; }
    }
}
