namespace Meldanix.Common.Core.Scheduler.ProgressInfo {
    /// <summary>Progress of a scheduler report: the task being written up.</summary>
    public class TaskReportProgressInfo : ExecuteTaskProgressInfo {
        public TaskReportProgressInfo(string taskName) : base(taskName) {
            TaskName = taskName;
        }

        /// <summary>The name of the task the report has reached.</summary>
        public string TaskName { get; }
    }
}
