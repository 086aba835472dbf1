/*
 * Reads the scheduler's seven timings and limits from a settings collection. Each key is the
 * property's own name, taken with nameof, so renaming a property also renames the setting it
 * expects.
 */
using System.Collections.Specialized;
using Meldanix.Common.Core.Scheduler;

namespace Meldanix.SchedulerHost
{
    /// <summary>The execution manager's timings and limits, each read from the setting of its name.</summary>
    public class SchedulerExecutionProps : ISchedulerExecutionProps
    {
        public SchedulerExecutionProps(NameValueCollection settings)
        {
            // int.Parse throws on a missing or non-numeric value, so every key must be present. No
            // range check is made, and each value is taken as given.
            MaxPauseBetweenJobsMilliSec = int.Parse(settings[nameof(MaxPauseBetweenJobsMilliSec)]);
            MinPauseBetweenJobsMilliSec = int.Parse(settings[nameof(MinPauseBetweenJobsMilliSec)]);
            RetryIntervalMilliSec = int.Parse(settings[nameof(RetryIntervalMilliSec)]);
            PauseIfNoDueJobsMilliSec = int.Parse(settings[nameof(PauseIfNoDueJobsMilliSec)]);
            MaxSimultaneousJobs = int.Parse(settings[nameof(MaxSimultaneousJobs)]);
            MaxSimultaneousSystemJobs = int.Parse(settings[nameof(MaxSimultaneousSystemJobs)]);
            // bool.Parse accepts only "true" or "false", in any case, so "1" or "yes" throws a
            // FormatException.
            AllowAnySystemJobs = bool.Parse(settings[nameof(AllowAnySystemJobs)]);
        }

        public int MaxPauseBetweenJobsMilliSec { get; set; }
        public int RetryIntervalMilliSec { get; set; }
        public int MaxSimultaneousJobs { get; set; }
        public bool AllowAnySystemJobs { get; set; }
        public int MaxSimultaneousSystemJobs { get; set; }
        public int PauseIfNoDueJobsMilliSec { get; set; }
        public int MinPauseBetweenJobsMilliSec { get; set; }
    }
}
