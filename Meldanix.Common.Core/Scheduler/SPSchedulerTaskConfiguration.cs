using System;

namespace Meldanix.Common.Core.Scheduler {
    public class SPSchedulerTaskConfiguration {
        public int TimerID { get; set; }
    }
}
