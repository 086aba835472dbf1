/*
 * Plain settable values for one entry of a task's execution history; nothing here checks or
 * derives them.
 */
using System;

namespace Meldanix.Common.Core.Scheduler {
    public class TaskHistoryInfo {
        public string DataSourceName { get; set; }
        /// <summary>
        /// The run times are typed object, so any value, including null, can be stored; readers
        /// must cast.
        /// </summary>
        public object ExecutionEnd { get; set; }
        public object ExecutionStart { get; set; }
        public bool IsManual { get; set; }
        public long ProcessedCount { get; set; }
        public long ScheduleID { get; set; }
        public string ScheduleName { get; set; }
        public string ServerName { get; set; }
        public string ServiceName { get; set; }
        public string TaskGroupName { get; set; }
    }
}
