using System;

namespace Meldanix.Common.Core.Scheduler {
    public class ExecutionWindowItemInfo {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public object DaysOfWeekFlags { get; set; }
    }
}
