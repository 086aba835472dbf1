using System;

namespace Meldanix.Common.Core.Scheduler.Workflow {
    public class WFSchedulerTaskConfiguration {
        public int QueueID { get; set; }
    }
}
