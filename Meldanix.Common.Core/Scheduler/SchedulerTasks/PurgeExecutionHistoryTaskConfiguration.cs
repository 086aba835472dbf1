using System;

namespace Meldanix.Common.Core.Scheduler.SchedulerTasks {
    public class PurgeExecutionHistoryTaskConfiguration {
        public PurgeExecutionHistoryTaskConfiguration(object arg1) { }
        public long TaskGroupID { get; set; }
        public object PurgeType { get; set; }
        public static object PurgeTypeEnum { get; set; }
    }
}
