/*
 * Tuning values for running jobs: pauses and the retry interval in milliseconds, and caps on
 * simultaneous jobs and system jobs.
 */
using System;

namespace Meldanix.Common.Core.Scheduler {
    public interface ISchedulerExecutionProps {
        int MaxPauseBetweenJobsMilliSec { get; set; }
        int RetryIntervalMilliSec { get; set; }
        int MaxSimultaneousJobs { get; set; }
        bool AllowAnySystemJobs { get; set; }
        int MaxSimultaneousSystemJobs { get; set; }
        int PauseIfNoDueJobsMilliSec { get; set; }
        int MinPauseBetweenJobsMilliSec { get; set; }
    }
}
