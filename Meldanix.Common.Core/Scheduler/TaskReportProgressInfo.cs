using System;

namespace Meldanix.Common.Core.Scheduler {
    public class TaskReportProgressInfo {
        public TaskReportProgressInfo(object arg1) { }
    }
}
